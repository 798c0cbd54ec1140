/*
 * Maps orders to rows of the ORDER1 table through OLE DB, inside a DataAccessTransaction. ReadAll
 * flushes queued writes, selects the rows and hands each built order to the transaction cache as a
 * read. Save only queues the order; the transaction's Flush later calls _Insert, _Update or
 * _Delete on it. Each row carries a SEQUENCE counter that every update or delete must match and
 * that an update raises by one, so a row changed elsewhere since it was read makes the statement
 * touch no row and throw. The first transaction an order joins takes a snapshot, which Cancel
 * restores.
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
	/// Order key, "Order:&lt;int&gt;"; 0 means not defined.
	/// </summary>
	public class OrderID
	{
		protected int value = 0;

		internal OrderID (int v) { value = v; }

		public bool IsDefined { get { return value != 0; } }
		protected internal int IntegerValue { get { return value; } }

		/// <summary>
		/// Hashing and equality use the integer alone, which lets an OrderID key the transaction
		/// cache's Hashtable: a new OrderID(5) finds the entry stored under another OrderID(5).
		/// </summary>
		public override int GetHashCode() { return value; }
		public override bool Equals(object obj) { return obj is OrderID && ((OrderID) obj).value == value; }
		public override string ToString () { return "Order:" + (value == 0 ? "NotDefined" : value.ToString()); }
	}

	/// <summary>
	/// One ORDER1 row; its lines are the ORDER_LINE rows that name it.
	/// </summary>
	[Serializable]
	public class Order : IDataObject
	{
		protected int _Code_;
		protected decimal _Shipping_;
		protected OrderID __id;
		/// <summary>
		/// -1 while the order has no row; the row's SEQUENCE once read, 0 after insert, and one
		/// more after each update.
		/// </summary>
		protected internal int __sequence = -1;
		/// <summary>
		/// Set by each property setter and cleared by a successful insert or update; Flush writes a
		/// read or already written order only while this is true.
		/// </summary>
		protected bool __changed = false;
		/// <summary>
		/// True once the order is known to have a row; Save chooses UPDATE or INSERT from it, and
		/// _Delete refuses to run without it.
		/// </summary>
		protected bool __database = false;
		protected DataAccessTransaction __trn = null;
		/// <summary>
		/// Shallow copy taken when the order first joins a transaction; Cancel restores fields from
		/// it.
		/// </summary>
		private Order __original = null;

		protected OrderLineCollection _OrderLines_ = new OrderLineCollection();
		/// <summary>
		/// Set on first access of OrderLines, so the lines are fetched at most once per instance.
		/// </summary>
		protected bool _OrderLines_Loaded = false;

		public int Code {
			get { return _Code_; }
			set { _Code_ = value; __changed = true; }
		}

		public decimal Shipping {
			get { return _Shipping_; }
			set { _Shipping_ = value; __changed = true; }
		}

		/// <summary>
		/// Read from the database once, for an order read from there, within its transaction.
		/// </summary>
		public OrderLineCollection OrderLines {
			get {
				// A new order has no rows to read, so its collection starts empty and is only
				// marked loaded. Replace loads fetched lines silently, so they count as neither
				// added nor removed.
				if (__database && !_OrderLines_Loaded) {
					if (__trn == null || !__trn.Active)
						throw new ApplicationException ("Can't load referenced OrderLine for field OrderLines in Order - no transaction");
					_OrderLines_.Replace (OrderLine.FetchReference_Order (__trn, this));
				}
				// Not reached if the fetch throws, so the next access tries again.
				_OrderLines_Loaded = true;
				return _OrderLines_;
			}
		}

		public Order ()
		{
			__id = new OrderID(DataAccessController.NextID);
		}

		internal Order (OrderID id)
		{
			__id = id;
		}

		[XmlIgnore]
		public OrderID _ID {
			get { return __id; }
		}

		public object GetID() { return _ID; }

		public void _SetTransaction (DataAccessTransaction trn)
		{
			// Joining the same transaction again, or none, changes nothing.
			if (trn == null || __trn == trn)
				return;
			if (__trn != null && __trn.Active)
				throw new ApplicationException ("Order instance already belongs to an active transaction: " + trn);
			// Only the first transaction takes the snapshot; later ones keep it.
			if (__original == null)
				__original = (Order)MemberwiseClone ();
			__trn = trn;
		}

		public bool HasBeenRead() { return __database; }
		public bool Changed() { return __changed; }
		/// <summary>
		/// Orders hold no link rows, so Flush never calls _FinalizeReferences on them.
		/// </summary>
		public bool ReferenceChanged() { return false; }

		/// <summary>
		/// Restores code, shipping and sequence from the snapshot; without one it only clears the
		/// changed flag.
		/// </summary>
		public void Cancel()
		{
			if (__original != null)
			{
				_Code_ = __original._Code_;
				_Shipping_ = __original._Shipping_;
				__sequence = __original.__sequence;
			}
			__changed = false;
		}

		public void ValidateReferences (DataAccessTransaction trn)
		{
		}

		public override string ToString ()
		{
			return String.Format ("Order {0}, shipping {1:0.00}", Code, Shipping);
		}

		public static Order[] ReadAll (DataAccessTransaction trn)
		{
			// Queued writes run first so the SELECT sees them, for example an order inserted
			// earlier in this transaction.
			trn.Flush ();
			OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)trn;
			OleDbCommand _olecmd = new OleDbCommand ("SELECT * FROM [ORDER1] WHERE ([TYPE1] IN ( 'Order'))", _olext.Connection, _olext.Transaction);
			Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);
			DataSet _ds = new DataSet ();
			new OleDbDataAdapter (_olecmd).Fill(_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception ("Table not returned");

			ArrayList _result = new ArrayList ();
			foreach (DataRow _row in _ds.Tables[0].Rows)
			{
				// A row with any other TYPE1 is refused rather than built as an Order.
				if (Convert.ToString(_row["TYPE1"]).Trim() != "Order")
					throw new ApplicationException ("Unrecognised type '" + Convert.ToString(_row["TYPE1"]).Trim() + "'");
				Order _obj = new Order (new OrderID (Convert.ToInt32(_row["ID"])));
				_obj._Code_ = Convert.ToInt32(_row["CODE"]);
				// A null SHIPPING reads as 0.
				_obj._Shipping_ = _row.IsNull("SHIPPING") ? 0 : Convert.ToDecimal(_row["SHIPPING"]);
				_obj.__sequence = Convert.ToInt32(_row["SEQUENCE"]);
				_obj.__database = true;
				// If this ID is already cached the cached instance comes back instead, so changes
				// made to it in this transaction survive the re-read.
				_result.Add (trn.QueueDataObject (_obj, OperationType.READ));
			}
			return (Order[])_result.ToArray (typeof(Order));
		}

		public virtual void Save (DataAccessTransaction trn)
		{
			// Nothing is written here; the queued operation runs when the transaction flushes.
			trn.QueueDataObject (this, __database ? OperationType.UPDATE : OperationType.INSERT);
		}

		private OleDbCommand Command (DataAccessTransaction _transaction, string _sql)
		{
			OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;
			Trace.WriteLineIf (DalsatoTrace.SQL, _sql);
			return new OleDbCommand (_sql, _olext.Connection, _olext.Transaction);
		}

		public virtual void _Insert (DataAccessTransaction _transaction)
		{
			// OLE DB binds ? placeholders by position, so parameters are added in column order:
			// code, shipping, ID. TYPE1 and SEQUENCE are literals.
			OleDbCommand _olecmd = Command (_transaction, "INSERT INTO [ORDER1] ([CODE],[SHIPPING],[ID],[TYPE1],[SEQUENCE] ) VALUES ( ?,?,?,'Order',0)");
			_olecmd.Parameters.Add("@CODE", OleDbType.Integer).Value = _Code_;
			_olecmd.Parameters.Add("@SHIPPING", OleDbType.Currency).Value = _Shipping_;
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected row to be added to 'Order'");
			__sequence = 0;
			__database = true;
			__changed = false;
		}

		public virtual void _Update (DataAccessTransaction _transaction)
		{
			// With sequence 3 the row is set to 4 only if it still holds 3; otherwise no row
			// changes and the check below throws.
			OleDbCommand _olecmd = Command (_transaction, "UPDATE [ORDER1] SET [CODE] = ?, [SHIPPING] = ?, [SEQUENCE] = ? WHERE [ID] = ? AND [SEQUENCE] = ?");
			_olecmd.Parameters.Add("@CODE", OleDbType.Integer).Value = _Code_;
			_olecmd.Parameters.Add("@SHIPPING", OleDbType.Currency).Value = _Shipping_;
			// Parameters follow the placeholders: the two SET values, the new sequence, then ID
			// and the old sequence.
			_olecmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer).Value = __sequence + 1;
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected row to be updated to 'Order'");
			__sequence++;
			__changed = false;
		}

		/// <summary>
		/// The order's lines go with it.
		/// </summary>
		public virtual void _Delete (DataAccessTransaction _transaction)
		{
			if (!__database)
				throw new ApplicationException("Order has not been read, or has already been deleted");
			// The lines go first, so no ORDER_LINE row is left naming a removed order. Their count
			// is not checked, so an order with no lines deletes too.
			OleDbCommand _olecmd = Command (_transaction, "DELETE FROM [ORDER_LINE] WHERE [ORDER1] = ?");
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.ExecuteNonQuery();
			_olecmd = Command (_transaction, "DELETE FROM [ORDER1] WHERE [ID] = ? AND [SEQUENCE] = ?");
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected Order to be deleted (" + _ID.IntegerValue + ")'");
			// Clearing the flag makes a second _Delete on this instance throw.
			__database = false;
			__sequence = -1;
		}

		public virtual void _UpdateReferences (DataAccessTransaction _transaction) {}
		public virtual void _DeleteReferences (DataAccessTransaction _transaction) {}
		public virtual void _FinalizeReferences (DataAccessTransaction _transaction) {}
		/// <summary>
		/// Orders name no other object, so nothing must be written before one.
		/// </summary>
		public virtual void _GetDependencies (ArrayList result) {}
	}
}
