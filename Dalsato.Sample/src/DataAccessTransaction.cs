/*
 * Declares the handler signature used for transaction events, such as completion.
 */
using System.Data.SqlClient;

namespace Dalsato.Sample {
      public delegate void DataAccessTransactionEventHandler(object sender,DataAccessTransactionEventArgs e);
}
