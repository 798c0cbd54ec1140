/*
 * Maps publishers to PUBLISHER rows through OLE DB. Read looks in the transaction cache before
 * querying and puts a fetched publisher there as a read. Save queues it, and the transaction's
 * flush calls _Insert, _Update or _Delete. Name is checked against 64 characters before any insert
 * or update, and SEQUENCE must match the value read for each update or delete. Unlike the other
 * keys, PublisherID also defines == and !=, and a publisher's ID is made on demand when it is
 * missing or zero.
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
	/// Publisher key, "Publisher:&lt;int&gt;"; 0 means not defined.
	/// </summary>
	public class PublisherID
	{
		protected const int NotDefined = 0;
		protected int value = 0;

		internal PublisherID (int v)
		{
			value = v;
		}

		public bool IsDefined
		{
			get { return (value != NotDefined); }
		}

		protected internal int IntegerValue
		{
			get { return value; }
		}

		/// <summary>
		/// Hashing and equality by the integer let PublisherIDs key the transaction cache.
		/// </summary>
		public override int GetHashCode()
		{
			return value;
		}

		public override bool Equals(object obj)
		{
			return obj is PublisherID && ((PublisherID) obj).value == value;
		}

		/// <summary>
		/// Two null IDs are equal and a null and a non-null one are not; otherwise the integers
		/// compare. The casts to object keep these null checks from calling this operator again.
		/// </summary>
		public static bool operator == (PublisherID a, PublisherID b)
		{
			if ((object)a == null || (object)b == null)
				return (object)a == (object)b;
			return a.value == b.value;
		}

		public static bool operator != (PublisherID a, PublisherID b)
		{
			return !(a == b);
		}

		public override string ToString ()
		{
			return "Publisher:" + (value == NotDefined ? "NotDefined" : value.ToString());
		}
	}

	/// <summary>
	/// One PUBLISHER row.
	/// </summary>
	[Serializable]
	public class Publisher : IDataObject
	{
		protected string _Name_;
		protected PublisherID __id;
		protected internal int __sequence = -1;
		protected bool __changed = false;
		protected bool __database = false;
		protected DataAccessTransaction __trn = null;
		private Publisher __original = null;

		public string Name {
			get { return _Name_; }
			set { _Name_ = value; __changed = true; }
		}

		public Publisher ()
		{
			_CreateId ();
		}

		/// <summary>
		/// An ID that is null or zero here is replaced by a new one when _ID is first read.
		/// </summary>
		public Publisher (PublisherID id)
		{
			__id = id;
		}

		/// <summary>
		/// Virtual, so a subclass can supply the ID another way; both the default constructor and
		/// _ID call it.
		/// </summary>
		protected virtual void _CreateId()
		{
			__id = new PublisherID(DataAccessController.NextID);
		}

		[XmlIgnore]
		public PublisherID _ID {
			get {
				// For example, new Publisher(new PublisherID(0)) holds an undefined ID; its first
				// _ID read creates a fresh one, and later reads return that same one.
				if (__id == null || !__id.IsDefined)
					_CreateId();
				return __id;
			}
		}

		public object GetID() { return _ID; }

		public void _SetTransaction (DataAccessTransaction trn)
		{
			if (trn == null || __trn == trn)
				return;
			if (__trn != null && __trn.Active)
				throw new ApplicationException ("Publisher instance already belongs to an active transaction: " + trn);
			// Only the first transaction takes the snapshot that Cancel restores.
			if (__original == null)
				__original = (Publisher)MemberwiseClone ();
			__trn = trn;
		}

		public bool HasBeenRead() { return __database; }
		public bool Changed() { return __changed; }
		public bool ReferenceChanged() { return false; }

		public void Cancel()
		{
			if (__original != null)
			{
				_Name_ = __original._Name_;
				__sequence = __original.__sequence;
			}
			__changed = false;
		}

		public void ValidateReferences (DataAccessTransaction trn)
		{
		}

		public override string ToString ()
		{
			// A publisher without a name prints as an empty string.
			return (Name == null) ? "" : Name;
		}

		public static Publisher Read (DataAccessTransaction trn, PublisherID id)
		{
			// A cached publisher is returned as it is, without a query or a flush, so an unwritten
			// insert or change made in this transaction is still seen.
			CacheEntry _centry = trn.CacheGet (id);
			if (_centry != null)
				return (Publisher)_centry.obj;

			OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)trn;
			OleDbCommand _olecmd = new OleDbCommand ("SELECT * FROM [PUBLISHER] WHERE [ID] = ?", _olext.Connection, _olext.Transaction);
			Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = id.IntegerValue;
			DataSet _ds = new DataSet ();
			new OleDbDataAdapter (_olecmd).Fill(_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception ("Table not returned");
			// No row for the ID gives null rather than an exception.
			if (_ds.Tables[0].Rows.Count == 0)
				return null;

			DataRow _row = _ds.Tables[0].Rows[0];
			// A row with any other TYPE1 is refused rather than built as a Publisher.
			if (Convert.ToString(_row["TYPE1"]).Trim() != "Publisher")
				throw new ApplicationException ("Unrecognised type '" + Convert.ToString(_row["TYPE1"]).Trim() + "'");
			Publisher _obj = new Publisher (new PublisherID (Convert.ToInt32(_row["ID"])));
			_obj._Name_ = _row.IsNull("NAME1") ? null : Convert.ToString(_row["NAME1"]);
			_obj.__sequence = Convert.ToInt32(_row["SEQUENCE"]);
			_obj.__database = true;
			// The cache was checked above, so this adds a new READ entry and returns the object
			// just built.
			return (Publisher)trn.QueueDataObject (_obj, OperationType.READ);
		}

		public virtual void Save (DataAccessTransaction trn)
		{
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
			// The length rule runs before any command, so a 65-character name throws and the row
			// is untouched, while 64 passes. A null name is allowed and stored as DBNull.
			if (_Name_ != null && _Name_.Length > 64)
				throw new ApplicationException ("Publisher validation errors: Field 'Name' must be less than 64 characters long");
			OleDbCommand _olecmd = Command (_transaction, "INSERT INTO [PUBLISHER] ([NAME1],[ID],[TYPE1],[SEQUENCE] ) VALUES ( ?,?,'Publisher',0)");
			_olecmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)DBNull.Value : _Name_;
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected row to be added to 'Publisher'");
			__sequence = 0;
			__database = true;
			__changed = false;
		}

		public virtual void _Update (DataAccessTransaction _transaction)
		{
			if (_Name_ != null && _Name_.Length > 64)
				throw new ApplicationException ("Publisher validation errors: Field 'Name' must be less than 64 characters long");
			// With sequence 5 the row gets 6 only if it still holds 5; otherwise no row matches
			// and the check below throws.
			OleDbCommand _olecmd = Command (_transaction, "UPDATE [PUBLISHER] SET [NAME1] = ?, [SEQUENCE] = ? WHERE [ID] = ? AND [SEQUENCE] = ?");
			_olecmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)DBNull.Value : _Name_;
			_olecmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer).Value = __sequence + 1;
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected row to be updated to 'Publisher'");
			__sequence++;
			__changed = false;
		}

		public virtual void _Delete (DataAccessTransaction _transaction)
		{
			// Also throws when this instance was already deleted, since a successful delete clears
			// the flag.
			if (!__database)
				throw new ApplicationException("Publisher has not been read, or has already been deleted");
			OleDbCommand _olecmd = Command (_transaction, "DELETE FROM [PUBLISHER] WHERE [ID] = ? AND [SEQUENCE] = ?");
			_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			if (_olecmd.ExecuteNonQuery() != 1)
				throw new ApplicationException ("Expected Publisher to be deleted (" + _ID.IntegerValue + ")'");
			__database = false;
			__sequence = -1;
		}

		public virtual void _UpdateReferences (DataAccessTransaction _transaction) {}
		public virtual void _DeleteReferences (DataAccessTransaction _transaction) {}
		public virtual void _FinalizeReferences (DataAccessTransaction _transaction) {}
		/// <summary>
		/// Publishers name no other object, so nothing must be written before one.
		/// </summary>
		public virtual void _GetDependencies (ArrayList result) {}
	}
}
