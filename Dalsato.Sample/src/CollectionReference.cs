/*
 * Declares a read strategy with two choices and three internal delegates, each filling an array of
 * orders, order lines or products from a transaction, position, count and key.
 */
using System.Data.SqlClient;

namespace Dalsato.Sample {
      public enum CollectionReadStrategy {
            ReadOne,
            ReadAll
      };
      internal delegate Order[] OrderFillMethod(DataAccessTransaction trn,int posn,int count,object[] key);
      internal delegate OrderLine[] OrderLineFillMethod(DataAccessTransaction trn,int posn,int count,object[] key);
      internal delegate Product[] ProductFillMethod(DataAccessTransaction trn,int posn,int count,object[] key);
}
