/*
 * Declares the product categories, with _NULL as the first, zero-valued member.
 */
using System.Data.SqlClient;

namespace Dalsato{
      namespace Sample{
            public enum ProductCategory {
                  _NULL,
                  SW,
                  HW,
                  SVCS,
            }
      }
}
