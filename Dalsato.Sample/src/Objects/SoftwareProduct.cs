/*
 * Maps a product that has a publisher and an operating system onto rows of the shared PRODUCT
 * table, with the literal 'SoftwareProduct' written to TYPE1. SoftwareProductID links an ID back
 * to this class through _CreateFromID. Rows come in through _Load, which keeps the publisher as an
 * ID only, and the Publisher getter reads it later inside the object's still-active transaction.
 * _Insert and _Update share AddParameters, whose parameter order must match the question marks of
 * both statements. Both use SEQUENCE as a row version, so a stale update fails instead of
 * overwriting. _GetDependencies lets a loaded publisher be written before the product.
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
	/// ID of a software product; the base ProductID holds the number.
	/// </summary>
	public class SoftwareProductID : ProductID
	{
		internal SoftwareProductID (int v) : base(v)
		{
		}

		/// <summary>
		/// Builds the SoftwareProduct this ID names and passes the ID itself, so the new object
		/// keeps it.
		/// </summary>
		protected override Product _CreateFromID()
		{
			return new SoftwareProduct (this);
		}

		public override string Value
		{
			// Prefixes the class name: ID 42 gives "SoftwareProduct:42", and a value equal to the
			// base's NotDefined gives "SoftwareProduct:NotDefined".
			get { return "SoftwareProduct:" + (value == NotDefined ? "NotDefined" : value.ToString()); }
		}

		public override string ToString ()
		{
			return this.Value;
		}
	}

	/// <summary>
	/// A product with a publisher (PUBLISHER row, by ID) and an operating system, kept in the
	/// SOFTWARE_PRODUCT_ columns of PRODUCT.
	/// </summary>
	[Serializable]
	public class SoftwareProduct : Product, IDataObject, ICloneable
	{
		/// <summary>
		/// Null means no publisher. A reference may also be a null reference (IsNullReference), or
		/// hold only an ID until Data is read.
		/// </summary>
		protected PublisherReference _Publisher_ = null;
		protected OperatingSystemType _OperatingSystem_;

		/// <summary>
		/// A publisher known only by ID is read when first asked for, within the object's transaction.
		/// </summary>
		public Publisher Publisher
		{
			get
			{
				if (_Publisher_ == null)
					return null;
				// A query runs only when a real ID is held and no data is loaded yet. The result
				// stays in the reference, so later calls make no query.
				if (_Publisher_.Data == null && !_Publisher_.IsNullReference)
				{
					// Without an active transaction nothing can be read, so an unloaded publisher
					// throws instead of returning null.
					if (__trn == null || !__trn.Active)
						throw new ApplicationException ("Can't load referenced Publisher for field Publisher in SoftwareProduct - no transaction");
					_Publisher_.Data = Publisher.Read (__trn, _Publisher_.ID);
				}
				return _Publisher_.Data;
			}
			// Setting null drops the reference entirely. In either case __changed marks the
			// product for writing.
			set { _Publisher_ = value == null ? null : new PublisherReference (value); __changed = true; }
		}

		public OperatingSystemType OperatingSystem
		{
			get { return _OperatingSystem_; }
			set { _OperatingSystem_ = value; __changed = true; }
		}

		internal override object GetCopy()
		{
			SoftwareProduct _c = new SoftwareProduct ();
			_CopyTo (_c);
			return _c;
		}

		protected override void _CopyTo(object cx)
		{
			SoftwareProduct _c = (SoftwareProduct)cx;
			// The copy gets its own PublisherReference instead of sharing this one.
			_c._Publisher_ = _Publisher_ == null ? null : new PublisherReference (_Publisher_);
			_c._OperatingSystem_ = _OperatingSystem_;
			// Product's own fields are copied after this class's two.
			base._CopyTo(cx);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is SoftwareProduct))
				return false;
			SoftwareProduct other = (SoftwareProduct)obj;
			// Both fields must match before base.Equals compares the Product fields.
			if (this._Publisher_ != other._Publisher_ || this._OperatingSystem_ != other._OperatingSystem_)
				return false;
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			// Only the base fields feed the hash, so products that differ only in publisher or
			// operating system share a hash code.
			return base.GetHashCode ();
		}

		public SoftwareProduct()
		{
		}

		public SoftwareProduct(SoftwareProductID id) : base(id)
		{
		}

		protected override void _CreateId()
		{
			// The _ID getter calls this whenever the ID is missing or undefined, so reading _ID on
			// a new object assigns its key from DataAccessController.NextID.
			__id = new SoftwareProductID(DataAccessController.NextID);
		}

		[XmlIgnore]
		public new SoftwareProductID _ID
		{
			get
			{
				if (__id == null || !__id.IsDefined)
					_CreateId();
				return (SoftwareProductID)__id;
			}
		}

		public override string ToString()
		{
			// A null Name prints as "SW " with nothing after it.
			return string.Format ("SW {0}", (Name == null ? "" : Name));
		}

		public override void _Insert(DataAccessTransaction _transaction)
		{
			// An invalid object throws before any SQL is sent, with ValidationErrors in the
			// message.
			if (!_Validate(_transaction))
				throw new ApplicationException("SoftwareProduct validation errors: " + ValidationErrors);
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _Cmd = new OleDbCommand();
			AddParameters (_Cmd);
			// OleDb binds parameters by position, so @ID must follow the six from AddParameters to
			// fill the seventh ?. TYPE1 and SEQUENCE are literals in the statement.
			_Cmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			_Cmd.CommandText = @"INSERT INTO [PRODUCT] ([CODE],[NAME1],[BUY_PRICE],[SELL_PRICE],[SOFTWARE_PRODUCT_PUBLISHER],[SOFTWARE_PRODUCT_OPERATING_SYSTEM],[ID],[TYPE1],[SEQUENCE] ) VALUES ( ?,?,?,?,?,?,?,'SoftwareProduct',0)";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			// Any row count other than one is an error.
			if (_Cmd.ExecuteNonQuery () != 1)
				throw new ApplicationException ("Expected row to be added to 'SoftwareProduct'");
			// A new row starts at sequence 0, matching the literal. __database records that the
			// row exists and __changed is cleared.
			__sequence = 0;
			__database = true;
			__changed = false;
		}

		public override void _Update(DataAccessTransaction _transaction)
		{
			if (!_Validate(_transaction))
				throw new ApplicationException("SoftwareProduct validation errors: " + ValidationErrors);
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _Cmd = new OleDbCommand();
			AddParameters (_Cmd);
			// Order is positional: the six columns, then the new sequence for SET, then ID and the
			// old sequence for WHERE. With __sequence 3, the row gets SEQUENCE 4 only if it still
			// holds 3.
			_Cmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer).Value = __sequence + 1;
			_Cmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
			_Cmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			_Cmd.CommandText = @"UPDATE [PRODUCT] SET [CODE] = ?, [NAME1] = ?, [BUY_PRICE] = ?, [SELL_PRICE] = ?, [SOFTWARE_PRODUCT_PUBLISHER] = ?, [SOFTWARE_PRODUCT_OPERATING_SYSTEM] = ?, [SEQUENCE] = ?  WHERE [ID] = ? AND [SEQUENCE] = ?";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			// Zero rows means the row was deleted or its SEQUENCE moved on since this object read
			// it, so the update is refused.
			if (_Cmd.ExecuteNonQuery () != 1)
				throw new ApplicationException ("Expected row to be updated to 'SoftwareProduct'");
			// Keeps the in-memory sequence equal to the stored one, so the next update matches.
			__sequence = __sequence + 1;
			__database = true;
			__changed = false;
		}

		// Parameters for the columns, in the order both statements name them.
		private void AddParameters(OleDbCommand _Cmd)
		{
			// Null strings are stored as NULL. 8, 64 and 16 are the declared parameter lengths.
			_Cmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code_ == null ? (object)DBNull.Value : _Code_;
			_Cmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)DBNull.Value : _Name_;
			// A price is sent only when its Specified flag is set; otherwise NULL is sent.
			_Cmd.Parameters.Add("@BUY_PRICE", OleDbType.Currency).Value = _BuyPrice_Specified ? (object)_BuyPrice_ : DBNull.Value;
			_Cmd.Parameters.Add("@SELL_PRICE", OleDbType.Currency).Value = _SellPrice_Specified ? (object)_SellPrice_ : DBNull.Value;
			// Only the publisher's ID is stored. No reference and a null reference both give NULL.
			_Cmd.Parameters.Add("@SOFTWARE_PRODUCT_PUBLISHER", OleDbType.Integer).Value =
				_Publisher_ == null || _Publisher_.IsNullReference ? (object)DBNull.Value : _Publisher_.ID.IntegerValue;
			// The operating system is always stored by its enum name, never as NULL; _NULL is
			// written as its name and parses back to itself in _Load.
			_Cmd.Parameters.Add("@SOFTWARE_PRODUCT_OPERATING_SYSTEM", OleDbType.VarWChar, 16).Value = _OperatingSystem_.ToString();
		}

		/// <summary>
		/// The publisher must be written before the product that refers to it.
		/// </summary>
		public override void _GetDependencies (ArrayList result)
		{
			base._GetDependencies(result);
			// A publisher held only by ID, with no loaded data, is not added.
			if (_Publisher_ != null && _Publisher_.Data != null)
				result.Add (_Publisher_.Data);
		}

		protected override void _Load (DataRow row)
		{
			// Base columns are loaded first.
			base._Load (row);
			// Only the ID is kept here; the Publisher getter reads the row on first use.
			_Publisher_ = row.IsNull("SOFTWARE_PRODUCT_PUBLISHER") ? null :
				new PublisherReference (new PublisherID (Convert.ToInt32(row["SOFTWARE_PRODUCT_PUBLISHER"])));
			// NULL gives _NULL. Any other text is parsed as an OperatingSystemType name, and text
			// that is neither a member name nor a number makes Enum.Parse throw.
			_OperatingSystem_ = row.IsNull("SOFTWARE_PRODUCT_OPERATING_SYSTEM") ? OperatingSystemType._NULL :
				(OperatingSystemType)Enum.Parse(typeof(OperatingSystemType), Convert.ToString(row["SOFTWARE_PRODUCT_OPERATING_SYSTEM"]));
		}
	}
}
