/*
 * Maps a HardwareProduct, a Product whose own field is an optional decimal weight, to rows of the
 * PRODUCT table whose TYPE1 is 'HardwareProduct', through OleDb. The public Read methods query
 * through the transaction, and Load turns each row into an object and registers it with the
 * transaction as READ. Insert, Update, Save and Delete only queue the object on the transaction;
 * the SQL lives in _Insert, _Update and the base _Delete. Updates use a SEQUENCE column for
 * optimistic concurrency: each write requires the stored sequence to match the in-memory one and
 * then increments it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Dalsato.Sample
{		
	[Serializable]
	public class HardwareProduct : Product, IDataObject, ISerializable, ICloneable
	{		
		protected decimal _Weight_;
		/// <summary>
		/// Any assignment marks the weight as specified and the object as changed, so a weight of 0
		/// is still written to the database rather than stored as NULL.
		/// </summary>
		public decimal Weight
		{
			get { return _Weight_; }
			set { _Weight_ = value; _Weight_Specified = true; __changed = true; }
		}
		/// <summary>
		/// When this is false, _Insert and _Update send DBNull for HARDWARE_PRODUCT_WEIGHT whatever
		/// _Weight_ holds.
		/// </summary>
		public bool WeightSpecified { get { return _Weight_Specified; } set { _Weight_Specified = value; __changed = true; } }
		
		/// <summary>
		/// Returns the first instance of this data object that was read from the database
		/// Returns null if this is the first instance
		/// </summary>
		private HardwareProduct __original
		{
			get { return (HardwareProduct)__base; }
			set { __base = value; }
		}

		/// <summary>
		/// Builds a fresh HardwareProduct through the parameterless constructor, which gives it its
		/// own new id; _CopyTo then overwrites the fields, including those copied by the base.
		/// </summary>
		internal override object GetCopy()
		{
			HardwareProduct _c = new HardwareProduct ();
			_CopyTo (_c);
			return _c;
		}

		/// <summary>
		/// Copies the weight pair first, then lets the base copy its fields; any new field added
		/// here must be copied here too, or GetCopy and Refresh will drop it.
		/// </summary>
		protected override void _CopyTo(object cx)
		{
			HardwareProduct _c = (HardwareProduct)cx;
			_c._Weight_ = _Weight_;
			_c._Weight_Specified = _Weight_Specified;
			base._CopyTo(cx);
		}

		// Serialization support
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Only the id and the two weight fields are written; the deserializing constructor
			// reads back exactly these three keys, so the key names must stay the same in both
			// places.
			info.AddValue("_id", __id);
			info.AddValue("_Weight_", _Weight_);
			info.AddValue("_Weight_Specified", _Weight_Specified);
		}

		// Serialization support
		private HardwareProduct(SerializationInfo info, StreamingContext context) 
		{
			// This constructor does not call Initialise or _CreateId; the id comes only from the
			// serialized data.
			_Weight_Specified = false;
			__id = (HardwareProductID)info.GetValue("_id", typeof(HardwareProductID));
			_Weight_ = (decimal)info.GetValue("_Weight_", typeof(decimal));
			_Weight_Specified = (bool)info.GetValue("_Weight_Specified", typeof(bool));
		}	

		/// <summary>
		/// Objects of another type are never equal; the weight is compared only after the flag,
		/// then the base decides on the remaining fields.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is HardwareProduct))
				return false;
			HardwareProduct other = (HardwareProduct)obj;
			if (this._Weight_Specified != other._Weight_Specified)
				return false;
			if (this._Weight_ != other._Weight_)
				return false;
			return base.Equals(obj);
		}

		/// <summary>
		/// The hash comes from the base alone; the weight is compared in Equals but does not feed
		/// the hash.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

    #region General plumbing

        // Constructors
        public HardwareProduct()
        {
            // Every object built this way takes a new id from DataAccessController.NextID, even if
            // it is later overwritten by _CopyTo or by the _ID setter.
            Initialise();
            _CreateId();
        }

        public HardwareProduct(HardwareProductID id)
        {
            // No new id is drawn here; the given id is used as is, which is how Load and
            // CreateFromID build objects for existing rows.
            Initialise();
            __id = id;
        }

		private void Initialise()
		{
		}

        protected override void _CreateId()
        {
            __id = new HardwareProductID(DataAccessController.NextID);
        }

		/// <summary>
		/// Starts false, so a new object writes NULL for the weight until Weight or WeightSpecified
		/// is set.
		/// </summary>
		protected bool _Weight_Specified = false;			
			
		/// <summary>
		/// Get a reference to the primary key for this object.
		/// </summary>
		[XmlIgnore]
		public HardwareProductID _ID
		{
			get
			{
				// Reading _ID can change the object: a null or undefined id is replaced by a new
				// one before it is returned.
				if (__id == null || !__id.IsDefined)
					_CreateId();
				return (HardwareProductID)__id;
			}
			set
			{
				__id = value;
			}
		}
		
        protected override void SynchOriginal(DataAccessTransaction trn)
        {
            // Only objects that came from the database and have no original yet are checked; the
            // original is fetched through Read, which may return the transaction's cached
            // instance.
            if (__database && __original == null)
            {
                __original = (HardwareProduct)Read(trn, __id);
                // A differing sequence means the stored row moved on since this object was loaded;
                // __database is cleared before throwing.
                if (__sequence != __original.__sequence)
                {
                    __database = false;
                    throw new ApplicationException("'HardwareProduct' has been changed");
                }
            }

            // The object is registered as READ whether or not the check ran.
            trn.QueueDataObject(this, OperationType.READ);
        }

		public override void Refresh(DataAccessTransaction trn)
		{
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Refresh()"));
			// The object is queued as READ before the row is fetched, so it is registered even if
			// the row turns out to be missing.
			trn.QueueDataObject(this, OperationType.READ);
			DataRowCollection _schema_HardwareProduct_ = _Read(trn, __id);
			// No row means the record is gone; __database is cleared so a later Save queues an
			// INSERT instead of an UPDATE.
			if (_schema_HardwareProduct_.Count == 0)
			{
				__database = false;
				throw new ApplicationException("'HardwareProduct' has been deleted");
			}
			// The row is loaded into a temporary object and copied over this one, so callers
			// holding this reference see the new values.
			HardwareProduct _temp = new HardwareProduct();
			_temp._Load(_schema_HardwareProduct_[0]);
			_temp._CopyTo(this);
			// Clearing __refsloaded makes the next _LoadData call load the base references again;
			// clearing __changed marks the fresh values as unedited.
			__refsloaded = false;
			__changed = false;
			__referencechanged = false;
			__displayloaded = false;
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Refresh()"));
		}
		
		protected override void ValidateFields(DataAccessTransaction trn, ValidationErrorCollection errors)
		{
			base.ValidateFields (trn, errors);
		}
		
		protected override void ValidateReferences(DataAccessTransaction trn, ValidationErrorCollection errors)
		{
			base.ValidateReferences (trn, errors);
		}
		
		protected override void ValidateClass(DataAccessTransaction trn, ValidationErrorCollection errors)
		{
			base.ValidateClass (trn, errors);
		}
		 
		public override string ToString()
		{
			string _template = "HW {0}";
			// A null Name gives "HW " with nothing after the space.
			string _temp = string.Format (_template, (Name == null ? "":Name));
			return _temp;
		}

		internal override void LoadToString(DataAccessTransaction trn)
		{
            // Always ends with __displayloaded set to true.
            if (!__displayloaded)
                __displayloaded = true;
            
            // Only an id that exists but is not defined gets this object's text as its
            // description; a null or defined id is left as it is.
            if (__id != null && !__id.IsDefined)
				__id.Description = this.ToString ();
		}
		
    #endregion

   #region  Static data access methods

        public static HardwareProduct Read(DataAccessTransaction trn, HardwareProductID id)
        {
			// The transaction cache is consulted first; a hit returns the cached object without
			// touching the database.
			CacheEntry _c = trn.CacheGet (id);
			if (_c != null)
				return (HardwareProduct) _c.obj;
			DataRowCollection _schema_HardwareProduct_ = _Read (trn, id);
			HardwareProduct[] _objects = Load (trn, _schema_HardwareProduct_);
			// _Read already throws on more than one row, so in practice only the empty case
			// reaches here as null.
			if (_objects.Length > 1)
				throw new ApplicationException ("Found more than one matching row");
			if (_objects.Length == 0)
				return null;
			return _objects[0];
        }

        public static HardwareProduct[] ReadAll(DataAccessTransaction trn)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.ReadAll()"));
			// Unlike Read, the list queries call trn.Flush before querying and do not consult the
			// transaction cache.
			trn.Flush ();
			DataRowCollection _schema_HardwareProduct_ = _ReadAll (trn);
			HardwareProduct[] _objects = Load (trn, _schema_HardwareProduct_);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.ReadAll()"));
			return _objects;
        }

        public static HardwareProduct ReadProductCode(DataAccessTransaction trn, string _Code)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.ReadProductCode()"));
			// Returns null when no product has this code and throws when more than one does.
			trn.Flush ();
			DataRowCollection _schema_HardwareProduct_ = _ReadProductCode (trn, _Code);
			HardwareProduct[] _objects = Load (trn, _schema_HardwareProduct_);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.ReadProductCode()"));
			if (_objects.Length > 1)
				throw new ApplicationException ("Found more than one matching row");
			if (_objects.Length == 0)
				return null;
			return _objects[0];
        }

        public static HardwareProduct[] ReadNameSearch(DataAccessTransaction trn, string _Name)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.ReadNameSearch()"));
			// Returns an empty array when nothing matches; see _ReadNameSearch for how the pattern
			// is built.
			trn.Flush ();
			DataRowCollection _schema_HardwareProduct_ = _ReadNameSearch (trn, _Name);
			HardwareProduct[] _objects = Load (trn, _schema_HardwareProduct_);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.ReadNameSearch()"));
			return _objects;
        }

        public static void LoadData(DataAccessTransaction trn, HardwareProduct obj)
        {
            obj._LoadData(trn);
        }
        
        public override void LoadData(DataAccessTransaction trn)
        {
            _LoadData(trn);
        }
		
        public static void Insert(DataAccessTransaction trn, HardwareProduct obj)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Insert()"));
			// Only queues the object; the INSERT statement itself runs in _Insert.
			trn.QueueDataObject (obj, OperationType.INSERT);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Insert()"));
        }
		
        public override void Insert(DataAccessTransaction trn)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Insert()"));
			trn.QueueDataObject (this, OperationType.INSERT);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Insert()"));
        }
		
        public static void Update(DataAccessTransaction trn, HardwareProduct obj)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Update()"));
			trn.QueueDataObject (obj, OperationType.UPDATE);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Update()"));
        }
		
        public override void Update(DataAccessTransaction trn)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Update()"));
			trn.QueueDataObject (this, OperationType.UPDATE);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Update()"));
        }
		
        public static void Save(DataAccessTransaction trn, HardwareProduct obj)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Save()"));
			// Save chooses INSERT or UPDATE in _Save by whether the object is already in the
			// database.
			obj._Save(trn);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Save()"));
        }
		
        public override void Save(DataAccessTransaction trn)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Save()"));
			_Save(trn);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Save()"));
        }
		
        public static void Delete(DataAccessTransaction trn, HardwareProduct obj)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Delete()"));
			trn.QueueDataObject (obj, OperationType.DELETE);
			// The object is queued for deletion before its references are handled.
			obj._DeleteReferences(trn);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Delete()"));
        }
		
		public override void Delete(DataAccessTransaction trn)
        {
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("HardwareProduct.Delete()"));
			trn.QueueDataObject (this, OperationType.DELETE);
			_DeleteReferences(trn);
			Trace.WriteLineIf(DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("HardwareProduct.Delete()"));
        }
        #endregion

		
		internal static HardwareProduct[] Load(DataAccessTransaction trn, DataRowCollection rows)
		{
			ArrayList _array = new ArrayList ();
			foreach (DataRow _row in rows)
			{
				// Rows with a null ID or TYPE1 stop the whole load; no partial array is returned.
				if (_row.IsNull("ID"))
					throw new ApplicationException("ID must be specified");
				
				if (_row.IsNull("TYPE1"))
					throw new ApplicationException("Type must be specified");
				
				HardwareProduct _data = null;
				// TYPE1 is trimmed before matching; any value other than "HardwareProduct", such
				// as another subtype's row, throws.
				switch (Convert.ToString(_row["TYPE1"]).Trim())
				{
					case "HardwareProduct":
						_data = new HardwareProduct(new HardwareProductID(Convert.ToInt32(_row["ID"])));
						_data._Load(_row);
						// The array holds the object that QueueDataObject returns, not necessarily
						// the one built from the row.
						_data = (HardwareProduct) trn.QueueDataObject(_data, OperationType.READ);
						break;
					default:
						throw new ApplicationException("Unrecognised type '" + Convert.ToString(_row["TYPE1"]).Trim() + "'");
				}
				if (_data == null)
					throw new ApplicationException("Load result cannot be null");
				_array.Add (_data);
			}
			
			// Copy from an array list to an array
			HardwareProduct[] _result = new HardwareProduct[_array.Count];
			// Copies the list into a typed array in the order the rows arrived.
			for (int _i = 0; _i != _result.Length; _i++)
				_result[_i] = (HardwareProduct)_array[_i];
			return _result;
		}
		
        /// <summary>
        /// Constructs and executes an OleDb Command that reads from the database
        /// </summary>
        protected static DataRowCollection _Read (DataAccessTransaction _transaction, HardwareProductID id)
        {
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _Cmd = new OleDbCommand();  
			// OleDb binds parameters by position, not name, so each Add must match the order of
			// the ? marks in the command text.
			_Cmd.Parameters.Add("@ID", OleDbType.Integer).Value = id.IntegerValue;;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			_Cmd.CommandText = @"SELECT * FROM [PRODUCT]  WHERE [ID] = ?";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			OleDbDataAdapter _adp = new OleDbDataAdapter (_Cmd);
			DataSet _ds = new DataSet ();
			_adp.Fill (_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception("Table not returned");
			// More than one row for one ID throws; zero rows are returned as an empty collection.
			if (_ds.Tables[0].Rows.Count > 1)
				throw new Exception("Too many rows returned (BUGCHECK)");
			return _ds.Tables[0].Rows;
        }

        /// <summary>
        /// Constructs and executes an OleDb Command that reads from the database
        /// </summary>
        protected static DataRowCollection _ReadAll (DataAccessTransaction _transaction)
        {
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _Cmd = new OleDbCommand();  
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			// Only rows whose TYPE1 is 'HardwareProduct' are returned, so Load never meets another
			// type from this query.
			_Cmd.CommandText = @"SELECT * FROM [PRODUCT] WHERE ([TYPE1] IN ( 'HardwareProduct'))";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			OleDbDataAdapter _adp = new OleDbDataAdapter (_Cmd);
			DataSet _ds = new DataSet ();
			_adp.Fill (_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception("Table not returned");
			return _ds.Tables[0].Rows;
        }

        /// <summary>
        /// Constructs and executes an OleDb Command that reads from the database
        /// </summary>
        private static DataRowCollection _ReadProductCode (DataAccessTransaction _transaction, string _Code)
        {
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _Cmd = new OleDbCommand();  
			// The parameter is capped at 8 characters, the same size _Insert and _Update use for
			// CODE; a null code is sent as DBNull.
			_Cmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code == null ? (object)System.DBNull.Value : _Code;;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			_Cmd.CommandText = @"SELECT [PRODUCT].* FROM [PRODUCT] WHERE [PRODUCT].[CODE] = ? AND ([PRODUCT].[TYPE1] IN ( 'HardwareProduct' ))";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			OleDbDataAdapter _adp = new OleDbDataAdapter (_Cmd);
			DataSet _ds = new DataSet ();
			_adp.Fill (_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception("Table not returned");
			return _ds.Tables[0].Rows;
        }

        /// <summary>
        /// Constructs and executes an OleDb Command that reads from the database
        /// </summary>
        private static DataRowCollection _ReadNameSearch (DataAccessTransaction _transaction, string _Name)
        {
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			OleDbCommand _Cmd = new OleDbCommand();  
			// A name with no * or ? is turned into a contains search, then * and ? become the SQL
			// LIKE wildcards % and _. Example: "drill" becomes "*drill*" and then "%drill%", while
			// "dr?ll" gets no wrapping and becomes "dr_ll".
			if (_Name.IndexOf ('*') == -1 && _Name.IndexOf ('?') == -1)
				_Name = "*" + _Name + "*";
			_Cmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name == null ? (object)System.DBNull.Value : _Name.Replace ('*', '%').Replace('?', '_');;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			_Cmd.CommandText = @"SELECT [PRODUCT].* FROM [PRODUCT] WHERE [PRODUCT].[NAME1] LIKE ? AND ([PRODUCT].[TYPE1] IN ( 'HardwareProduct' ))";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			OleDbDataAdapter _adp = new OleDbDataAdapter (_Cmd);
			DataSet _ds = new DataSet ();
			_adp.Fill (_ds);
			if (_ds.Tables.Count == 0)
				throw new Exception("Table not returned");
			return _ds.Tables[0].Rows;
        }

		protected override void _LoadData(DataAccessTransaction trn)
		 {
			// The object is queued as READ on every call, but the base references load only once
			// until Refresh clears __refsloaded.
			trn.QueueDataObject(this, OperationType.READ);
			if (!__refsloaded)
			{
				base._LoadData(trn);
				__refsloaded = true;
			}
		 }

        public override void _Insert(DataAccessTransaction _transaction)
        {
			// Validation failures throw before any command is built, so nothing is written.
			if (!_Validate(_transaction))
				throw new ApplicationException("HardwareProduct validation errors: " + ValidationErrors);
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
            OleDbCommand _Cmd = new OleDbCommand();
			// Parameters are added in the order of the ? marks in the INSERT; null strings and
			// unspecified numbers go in as DBNull.
			_Cmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code_ == null ? (object)System.DBNull.Value : Convert.ToString(_Code_);;
			_Cmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)System.DBNull.Value : Convert.ToString(_Name_);;
			_Cmd.Parameters.Add("@BUY_PRICE", OleDbType.Currency).Value = _BuyPrice_Specified ? Convert.ToDecimal(_BuyPrice_) : (object)System.DBNull.Value;;
			_Cmd.Parameters.Add("@SELL_PRICE", OleDbType.Currency).Value = _SellPrice_Specified ? Convert.ToDecimal(_SellPrice_) : (object)System.DBNull.Value;;
			_Cmd.Parameters.Add("@HARDWARE_PRODUCT_WEIGHT", OleDbType.Decimal).Value = _Weight_Specified ? Convert.ToDecimal(_Weight_) : (object)System.DBNull.Value;;
			_Cmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			// TYPE1 and SEQUENCE are literals in the SQL, so every new row is typed
			// 'HardwareProduct' and starts at sequence 0.
			_Cmd.CommandText = @"INSERT INTO [PRODUCT] ([CODE],[NAME1],[BUY_PRICE],[SELL_PRICE],[HARDWARE_PRODUCT_WEIGHT],[ID],[TYPE1],[SEQUENCE] ) VALUES ( ?,?,?,?,?,?,'HardwareProduct',0)";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			int _RowsAffected = _Cmd.ExecuteNonQuery ();
			if (_RowsAffected != 1)
				throw new ApplicationException ("Expected row to be added to 'HardwareProduct'");
			// No scope identity to deal with
			__sequence = 0;
			// Matching the literal 0 written above, after which Save will queue UPDATE for this
			// object.
			__database = true;
			__changed = false;
        }

        public override void _Delete(DataAccessTransaction _transaction)
        {
			// Only objects known to be in the database can be deleted; the row removal itself is
			// done by the base.
			if (!__database)
				throw new ApplicationException("HardwareProduct has not been read, or has already been deleted");
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
			base._Delete (_transaction);
        }
		
		protected override void _Save(DataAccessTransaction _transaction)
		{
			// The choice rests on __database alone: an object never inserted or read gets INSERT,
			// one that was inserted or loaded gets UPDATE.
			if (!__database)
				_transaction.QueueDataObject(this, OperationType.INSERT);
			else
				_transaction.QueueDataObject(this, OperationType.UPDATE);
		}

        public override void _Update(DataAccessTransaction _transaction)
        {
			if (!_Validate(_transaction))
				throw new ApplicationException("HardwareProduct validation errors: " + ValidationErrors);
			OleDbDataAccessTransaction _t = (OleDbDataAccessTransaction)_transaction;
            OleDbCommand _Cmd = new OleDbCommand();
			_Cmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code_ == null ? (object)System.DBNull.Value : Convert.ToString(_Code_);;
			_Cmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)System.DBNull.Value : Convert.ToString(_Name_);;
			_Cmd.Parameters.Add("@BUY_PRICE", OleDbType.Currency).Value = _BuyPrice_Specified ? Convert.ToDecimal(_BuyPrice_) : (object)System.DBNull.Value;;
			_Cmd.Parameters.Add("@SELL_PRICE", OleDbType.Currency).Value = _SellPrice_Specified ? Convert.ToDecimal(_SellPrice_) : (object)System.DBNull.Value;;
			_Cmd.Parameters.Add("@HARDWARE_PRODUCT_WEIGHT", OleDbType.Decimal).Value = _Weight_Specified ? Convert.ToDecimal(_Weight_) : (object)System.DBNull.Value;;
			// Two sequence parameters are bound: the new value for SET and the current one for
			// WHERE. Example: with __sequence at 3, SEQUENCE is set to 4 only where the stored
			// value is still 3.
			_Cmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer).Value = __sequence + 1;;
			_Cmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;;
			_Cmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;;
			_Cmd.Connection = _t.Connection;
			_Cmd.Transaction = _t.Transaction;
			// The order of the ? marks is CODE, NAME1, BUY_PRICE, SELL_PRICE, weight, new
			// sequence, ID, old sequence, matching the Add calls above.
			_Cmd.CommandText = @"UPDATE [PRODUCT] SET [CODE] = ?, [NAME1] = ?, [BUY_PRICE] = ?, [SELL_PRICE] = ?, [HARDWARE_PRODUCT_WEIGHT] = ?, [SEQUENCE] = ?  WHERE [ID] = ? AND [SEQUENCE] = ?";
			Trace.WriteLineIf(DalsatoTrace.SQL, _Cmd.CommandText);
			int _RowsAffected = _Cmd.ExecuteNonQuery ();
			// Zero rows means the ID is gone or its sequence moved on since this object was read,
			// and the update is rejected.
			if (_RowsAffected != 1)
				throw new ApplicationException ("Expected row to be updated to 'HardwareProduct'");
			// The in-memory sequence follows the stored one, so the next update from this object
			// matches.
			__sequence = __sequence + 1;
			__database = true;
			__changed = false;
        }

        public override void _UpdateReferences(DataAccessTransaction _transaction)
        {
			base._UpdateReferences(_transaction);
			return;
			
        }


        public override void _DeleteReferences(DataAccessTransaction _transaction)
        {
			base._DeleteReferences(_transaction);
			return;
			
        }

		public override void _GetDependencies (ArrayList result)
		{			
			base._GetDependencies(result);
		}

		/// <summary>
		/// Does nothing here and does not call the base.
		/// </summary>
		public override void _FinalizeReferences(DataAccessTransaction _transaction)
		{
		}

        /// <summary>
        /// Loads the object given a row returned from the database
        /// </summary>
		protected override void _Load (DataRow row)
		{
			base._Load (row);
			// The base fields are loaded first; a NULL weight clears the flag but leaves _Weight_
			// unchanged.
			if (row.IsNull("HARDWARE_PRODUCT_WEIGHT"))
				_Weight_Specified = false;
			else
			{
				_Weight_ = Convert.ToDecimal(row["HARDWARE_PRODUCT_WEIGHT"]);
				_Weight_Specified = true;
			}
		}
    }
}
