/*
 * Holds a reference to a product as an ID with an optionally loaded Product, and loads it on
 * demand through a transaction. It also keeps the last saved ID and product as originals, which
 * Changed compares against. UpdateOriginal makes the current values the originals and saves the
 * previous ones in the transaction, so a rollback restores them. Read-only references reject every
 * mutating call.
 */
namespace Dalsato.Sample {
      public class ProductReference {
            private Product _Product;
            private ProductID id;
            private Product original_Product;
            private ProductID original_id;
            /// <summary>
            /// When set, Set, Clear and UpdateOriginal throw.
            /// </summary>
            private bool _ReadOnly = false;

            /// <summary>
            /// Slots returned by the transaction's SaveData; -1 means nothing has been saved for
            /// the current transaction.
            /// </summary>
            private int tdata1 = -1;
            private int tdata2 = -1;

            // The following statements are included to make references
            // valid if they point to objects inside collections
            // So the actual backref here is irrelevant.
            internal ProductReference(bool ReadOnly) {
                  // Leaves ID and product null, so IsNullReference is true.
                  _ReadOnly = ReadOnly;
            }

            public ProductReference(Product v,bool ReadOnly) {
                  _Product = v;
                  id = v._ID;
                  original_Product = v;
                  original_id = v._ID;
                  _ReadOnly = ReadOnly;
            }

            internal ProductReference(Product v) : this(v,false) {
            }

            public ProductReference(ProductID i,bool ReadOnly) {
                  id = i;
                  original_id = i;
                  _ReadOnly = ReadOnly;
            }

            public ProductReference(ProductReference c,bool ReadOnly) {
                  // Only the current values are copied; the originals stay null, and Changed is
                  // computed against that null original.
                  id = c.id;
                  _Product = c._Product;
                  _ReadOnly = ReadOnly;
            }

            public void Set(ProductReference c) {
                  if(_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
                  id = c.id;
                  _Product = c._Product;
            }

            public bool IsNullReference {
                  get {
                        // A missing ID and an ID that is not defined both count as a null
                        // reference.
                        if (id == null || id.IsNotDefined)
                              return true;
                        else
                              return false;
                  }
            }

            public void Clear() {
                  if(_ReadOnly) throw new System.ApplicationException("Cannot clear read-only reference");
                  id = null;
                  _Product = null;
            }

            public void Set(ProductID b) {
                  if(_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
                  id = b;
                  // Drops any loaded product so the next Get with a transaction reads the product
                  // for the new ID.
                  _Product = null;
            }

            public void Set(Product b) {
                  if(_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
                  // Setting null clears both the ID and the product.
                  if(b == null)
                        id = null;
                  else
                        id = b._ID;

                  _Product = b;
            }
            
            /// <summary>
            /// The loaded product, null while only the ID is known; null clears the product and keeps the ID.
            /// </summary>
            internal Product Data {
                  get { return _Product; }
                  set { if(value == null) _Product = null; else Set(value); }
            }

            internal ProductID ID {
                  get { return id; }
            }

            internal Product GetOriginal(DataAccessTransaction t) {
                // Reads the original product lazily, once, and only when the original ID is
                // defined.
                if(original_id != null && original_id.IsDefined && original_Product == null) original_Product = Product.Read(t,original_id);
                return original_Product;
            }

            public Product Get(DataAccessTransaction t) {
                  this.LoadData(t);
                  return _Product;
            }

            public void LoadData(DataAccessTransaction t) {
		  // Reads only when the ID is defined and nothing is loaded yet, so repeated calls hit the
		  // database at most once.
		  if(id != null && id.IsDefined && _Product == null) _Product = Product.Read(t,id);
            }

            public Product Get() {
                  // Never loads; returns null if no product has been loaded yet.
                  return _Product;
            }

            public override string ToString() {
                  // Prefers the loaded product's text, then the ID's, then an empty string.
                  if(_Product == null)
                        if (id == null)
                              return "";
                        else
                              return id.ToString();
                  else
                        return _Product.ToString();
            }

            public ProductID _ID {
                  get {
                        // Once a product is loaded, its own ID is used rather than the one stored
                        // here.
                        if(_Product == null)
                              return id;
                        else 
                              return _Product._ID;
                  }
            }


            public bool Changed {
                  get {
                        // Uses ProductID's != operator between the current and the last saved ID.
                        if(id != original_id)
                              return true;
                        else
                              return false;
                  }
            }


            internal void UpdateOriginal(DataAccessTransaction trn) {		  
                  if(_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
                  // Remember original incase transaction rolls-back
                  if(tdata1 == -1 && tdata2 == -1) {
                        tdata1 = trn.SaveData(original_id);
                        tdata2 = trn.SaveData(original_Product);
                        trn.TransactionComplete += new DataAccessTransactionEventHandler(TransactionComplete);
                  }
                  // These assignments come after SaveData, so the values saved are the previous
                  // originals.
                  original_id = id;
                  original_Product = _Product;
            }

            private void TransactionComplete(object sender,DataAccessTransactionEventArgs e) {
                  // On commit the saved slots are discarded and the updated originals stay.
                  if(e.commit) {
                        // No changes to previous values
                        tdata1 = -1;
                        tdata2 = -1;
                        ((DataAccessTransaction)sender).TransactionComplete -= new DataAccessTransactionEventHandler(TransactionComplete);
                  } else {
                        if(tdata1 != -1 && tdata2 != -1) {
                              // On rollback the originals saved by the first UpdateOriginal are
                              // restored.
                              original_id = (ProductID)((DataAccessTransaction)sender).LoadData(tdata1);
                              original_Product = (Product)((DataAccessTransaction)sender).LoadData(tdata2);
                              tdata1 = -1;
                              tdata2 = -1;
                        }
                        ((DataAccessTransaction)sender).TransactionComplete -= new DataAccessTransactionEventHandler(TransactionComplete);
                  }
            }
      }

}
