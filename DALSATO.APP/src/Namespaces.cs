// Namespaces named by using lines whose own classes are not part of this product.
namespace DALSATO.APP.CTL {}
namespace DALSATO.APP.DB {}
namespace DALSATO.UTL {}
namespace MagicLibrary {}
