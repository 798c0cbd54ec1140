/*
 * Maps order lines to ORDER_LINE rows through OLE DB. Lines of a stored order are fetched by
 * FetchReference_Order when the order's OrderLines is first read; each goes into the transaction
 * cache as a read, with its product kept only as an ID until Product is asked for. Save queues a
 * line. At flush, _GetDependencies makes its order, and a cached pending product, be written
 * before it. Command validates the references and binds order, product and quantity for both
 * insert and update. As with orders, SEQUENCE must match for each update or delete.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Dalsato.Sample
{
	/// <summary>
	/// Order line key, "OrderLine:&lt;int&gt;"; 0 means not defined.
	/// </summary>
	public class OrderLineID
	{
		protected int value = 0;

		internal OrderLineID (int v) { value = v; }

		public bool IsDefined { get { return value != 0; } }
		protected internal int IntegerValue { get { return value; } }

		/// <summary>
		/// Hashing and equality by the integer let OrderLineIDs key the transaction cache.
		/// </summary>
		public override int GetHashCode() { return value; }
		public override bool Equals(object obj) { return obj is OrderLineID && ((OrderLineID) obj).value == value; }
		public override string ToString () { return "OrderLine:" + (value == 0 ? "NotDefined" : value.ToString()); }
	}

	/// <summary>
	/// One ORDER_LINE row: a quantity of a product, in an order.
	/// </summary>
	[Serializable]
	public class OrderLine : IDataObject
	{
		/// <summary>
		/// Set by the constructors; it supplies ORDER1 on every insert and update.
		/// </summary>
		protected Order _Order_;
		/// <summary>
		/// Null when no product is set; otherwise a reference that may hold only the product's ID
		/// until Product reads it.
		/// </summary>
		protected ProductReference _Product_ = null;
		protected decimal _Quantity_;
		protected OrderLineID __id;
		protected internal int __sequence = -1;
		protected bool __changed = false;
		protected bool __database = false;
		protected DataAccessTransaction __trn = null;
		private OrderLine __original = null;

		/// <summary>
		/// The line belongs to the order and is one of its OrderLines.
		/// </summary>
		public OrderLine (Order order)
		{
			__id = new OrderLineID(DataAccessController.NextID);
			_Order_ = order;
			// On a stored order this access first fetches its lines, so the new line joins them.
			// The collection skips an ID it already holds and remembers the addition as added.
			order.OrderLines.Add (this);
		}

		/// <summary>
		/// Used when reading rows. It does not add the line to the order, because Replace then
		/// fills the collection with the whole fetched set.
		/// </summary>
		private OrderLine (Order order, OrderLineID id)
		{
			__id = id;
			_Order_ = order;
		}

		/// <summary>
		/// A product known only by ID is read when first asked for, within the line's transaction.
		/// </summary>
		public Product Product {
			get {
				if (_Product_ == null)
					return null;
				// A reference holding only an ID is resolved once, through Product.Read in the
				// line's transaction, and the result is kept in the reference.
				if (_Product_.Data == null && !_Product_.IsNullReference)
				{
					if (__trn == null || !__trn.Active)
						throw new ApplicationException ("Can't load referenced Product for field Product in OrderLine - no transaction");
					_Product_.Data = Product.Read (__trn, _Product_.ID);
				}
				return _Product_.Data;
			}
			// Setting wraps the product in a new reference, so its data is already present and
			// needs no read; null clears the product.
			set { _Product_ = value == null ? null : new ProductReference (value); __changed = true; }
		}

		public decimal Quantity {
			get { return _Quantity_; }
			set { _Quantity_ = value; __changed = true; }
		}

		[XmlIgnore]
		public OrderLineID _ID {
			get { return __id; }
		}

		public object GetID() { return _ID; }

		public void _SetTransaction (DataAccessTransaction trn)
		{
			if (trn == null || __trn == trn)
				return;
			if (__trn != null && __trn.Active)
				throw new ApplicationException ("OrderLine instance already belongs to an active transaction: " + trn);
			if (__original == null)
				__original = (OrderLine)MemberwiseClone ();
			__trn = trn;
		}

		public bool HasBeenRead() { return __database; }
		public bool Changed() { return __changed; }
		public bool ReferenceChanged() { return false; }

		public void Cancel()
		{
			if (__original != null)
			{
				// The snapshot is shallow, so the restored reference is the same object the line
				// held when it joined its first transaction.
				_Product_ = __original._Product_;
				_Quantity_ = __original._Quantity_;
				__sequence = __original.__sequence;
			}
			__changed = false;
		}

		public void ValidateReferences (DataAccessTransaction trn)
		{
			// Reached before every insert and update through Command, so a line without an order
			// or product throws before any SQL runs.
			if (_Order_ == null || _Product_ == null || _Product_.IsNullReference)
				throw new ApplicationException ("OrderLine reference validation error: an order line needs an order and a product");
		}

		public override string ToString ()
		{
			return String.Format ("{0} x {1}", Quantity, Product);
		}

		/// <summary>
		/// The lines of an order, in the order's transaction.
		/// </summary>
		internal static OrderLine[] FetchReference_Order (DataAccessTransaction trn, Order order)
		{
			// No flush comes first; only rows already in the database are selected.
			OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)trn;
			OleDbCommand _olecmd = new OleDbCommand ("SELECT * FROM [ORDER_LINE] WHERE [ORDER1] = ?", _olext.Connection, _olext.Transaction);
			Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);
			_olecmd.Parameters.Add("@ORDER1", OleDbType.Integer).Value = order._ID.IntegerValue;
			DataSet _ds = new DataSet ();
			new OleDbDataAdapter (_olecmd).Fill(_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception ("Table not returned");

			ArrayList _result = new ArrayList ();
			foreach (DataRow _row in _ds.Tables[0].Rows)
			{
				OrderLine _obj = new OrderLine (order, new OrderLineID (Convert.ToInt32(_row["ID"])));
				// Only the product ID is kept; the product is read when Product is first used.
				_obj._Product_ = new ProductReference (new ProductID (Convert.ToInt32(_row["PRODUCT"])), false);
				_obj._Quantity_ = Convert.ToDecimal(_row["QUANTITY"]);
				_obj.__sequence = Convert.ToInt32(_row["SEQUENCE"]);
				_obj.__database = true;
				// An ID already cached yields the cached instance, which Replace then puts in the
				// order's collection.
				_result.Add (trn.QueueDataObject (_obj, OperationType.READ));
			}
			return (OrderLine[])_result.ToArray (typeof(OrderLine));
		}

		public virtual void Save (DataAccessTransaction trn)
		{
			trn.QueueDataObject (this, __database ? OperationType.UPDATE : OperationType.INSERT);
		}

		private OleDbCommand Command (DataAccessTransaction _transaction, string _sql)
		{
			// Validation comes first so a broken line fails before a command is built.
			ValidateReferences (_transaction);
			OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;
			Trace.WriteLineIf (DalsatoTrace.SQL, _sql);
			OleDbCommand _olecmd = new OleDbCommand (_sql, _olext.Connection, _olext.Transaction);
			// These three are bound first because ORDER1, PRODUCT and QUANTITY are the first three
			// placeholders in both the INSERT and the UPDATE; callers add the rest after them.
			_olecmd.Parameters.Add("@ORDER1", OleDbType.Integer).Value = _Order_._ID.IntegerValue;
			_olecmd.Parameters.Add("@PRODUCT", OleDbType.Integer).Value = _Product_.ID.IntegerValue;
			_olecmd.Parameters.Add("@QUANTITY", OleDbType.Decimal).Value = _Quantity_;
			return _olecmd;
		}

		public virtual void _Insert (DataAccessTransaction _transaction)
		{
			OleDbCommand _olecmd = Command (_transaction, "INSERT INTO [ORDER_LINE] ([ORDER1],[PRODUCT],[QUANTITY],[ID],[TYPE1],[SEQUENCE] ) VALUES ( ?,?,?,?,'OrderLine',0)");
			// ID is the fourth placeholder, after the three common values; TYPE1 and SEQUENCE are
			// literals.
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected row to be added to 'OrderLine'");
			__sequence = 0;
			__database = true;
			__changed = false;
		}

		public virtual void _Update (DataAccessTransaction _transaction)
		{
			// The order and product columns are rewritten too. With sequence 2 the row gets 3 only
			// if it still holds 2; otherwise no row matches and the check below throws.
			OleDbCommand _olecmd = Command (_transaction, "UPDATE [ORDER_LINE] SET [ORDER1] = ?, [PRODUCT] = ?, [QUANTITY] = ?, [SEQUENCE] = ? WHERE [ID] = ? AND [SEQUENCE] = ?");
			_olecmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer).Value = __sequence + 1;
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected row to be updated to 'OrderLine'");
			__sequence++;
			__changed = false;
		}

		public virtual void _Delete (DataAccessTransaction _transaction)
		{
			if (!__database)
				throw new ApplicationException("OrderLine has not been read, or has already been deleted");
			// Command is not used here: its three bound values would not fit the two placeholders,
			// and a delete needs no valid order or product.
			OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _olecmd = new OleDbCommand ("DELETE FROM [ORDER_LINE] WHERE [ID] = ? AND [SEQUENCE] = ?", _olext.Connection, _olext.Transaction);
			Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected OrderLine to be deleted (" + _ID.IntegerValue + ")'");
			// Clearing the flag makes a second _Delete on this instance throw.
			__database = false;
			__sequence = -1;
		}

		public virtual void _UpdateReferences (DataAccessTransaction _transaction) {}
		public virtual void _DeleteReferences (DataAccessTransaction _transaction) {}
		public virtual void _FinalizeReferences (DataAccessTransaction _transaction) {}

		/// <summary>
		/// The order, and a product not yet written, go to the database before the line.
		/// </summary>
		public virtual void _GetDependencies (ArrayList result)
		{
			// Flush follows only dependencies that are cached and pending, so an order already
			// written or a product outside the cache does not hold the line back. Deletes run in
			// reverse, so a line is removed before its order.
			if (_Order_ != null)
				result.Add (_Order_);
			if (_Product_ != null && _Product_.Data != null)
				result.Add (_Product_.Data);
		}
	}
}
