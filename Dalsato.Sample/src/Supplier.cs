/*
 * Maps rows of the SUPPLIER table to Supplier objects over OleDb and links suppliers to products
 * through the SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS join table. The public Insert, Update, Save and
 * Delete methods only queue the object on a DataAccessTransaction; the SQL runs in _Insert,
 * _Update and _Delete, and each of these throws when the affected row count is not the one
 * expected. A SEQUENCE column gives optimistic concurrency: updates and deletes match both ID and
 * the sequence last read, and each update raises it by one. Products loads lazily, and its change
 * event copies each link added or removed onto the product's Suppliers collection. Changed link
 * collections are passed to Product.UpdateReference_Suppliers in _FinalizeReferences.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Diagnostics;

using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Dalsato.Sample {
/// <summary>
/// Holds three nullable string columns, an id, the sequence last seen in the database and a set of
/// flags that record whether the object has a row and whether it changed. It also keeps the
/// transaction it belongs to and a snapshot that Cancel restores from.
/// </summary>
[Serializable]
public class Supplier : IDataObject, ISerializable, ICloneable
{
    /// <summary>
    /// The property setters below set __changed when they assign these fields. Direct writes from
    /// _Load, _CopyTo and the deserialization constructor do not set it.
    /// </summary>
    protected string _CompanyName_;
    protected string _Address_;
    protected string _PhoneNumber_;

    /// <summary>
    /// _CopyTo never copies this id and Equals never compares it. Read it through _ID, which
    /// creates an id when none is defined.
    /// </summary>
    protected SupplierID __id;

public string CompanyName {
	get { return _CompanyName_; }
	set { _CompanyName_ = value; __changed = true; }
}

public string Address {
	get { return _Address_; }
	set { _Address_ = value; __changed = true; }
}

public string PhoneNumber {
	get { return _PhoneNumber_; }
	set { _PhoneNumber_ = value; __changed = true; }
}

/// <summary>
/// -1 means no database row is known for the object: this is the starting value and the value after
/// _Delete. _Load, _Insert and _Update set it to the row's SEQUENCE, which _Update and _Delete then
/// match in their WHERE clauses.
/// </summary>
protected internal int __sequence = -1;
/// <summary>
/// Cancel, Refresh, _Insert and _Update clear this flag again.
/// </summary>
protected bool __changed = false;
/// <summary>
/// Changed_Products sets this on every change event from Products. Cancel and Refresh clear it.
/// </summary>
protected bool __referencechanged = false;
/// <summary>
/// Stops _LoadData from walking Products more than once. Refresh clears it, so the next _LoadData
/// walks the collection again.
/// </summary>
protected bool __refsloaded = false;
protected bool __displayloaded = false;
/// <summary>
/// True once the object matches a stored row. _Load, _Insert and _Update set it; _Delete clears it,
/// and so do Refresh and SynchOriginal when the row is gone or its sequence moved. _Save uses it to
/// choose INSERT or UPDATE, and Products uses it to decide whether to fetch links.
/// </summary>
protected bool __database = false;

/// <summary>
/// Set by _SetTransaction. Products and AddField_Products/RemoveField_Products use it to read
/// related rows.
/// </summary>
protected DataAccessTransaction __trn = null;
/// <summary>
/// Snapshot taken the first time _SetTransaction binds a transaction. Cancel copies it back, and
/// _Delete drops it.
/// </summary>
protected Supplier __base = null;

protected ProductCollection _Products_ = new ProductCollection();

protected bool _Products_Loaded = false;

/// <summary>
/// The first read fetches the linked products only when the object came from the database. That
/// fetch needs an active transaction, otherwise the getter throws. For a new object the flag is set
/// without a query, so the collection stays whatever was added in memory.
/// </summary>
public ProductCollection Products {
	get {
		if (__database && !_Products_Loaded) {
			if (__trn == null || !__trn.Active)
				throw new ApplicationException ("Can't load referenced Product for field Products in Supplier - no transaction");

			_Products_.Replace (Product.FetchReference_Suppliers (__trn, __id));
		}

		_Products_Loaded = true;
		return _Products_;
	}
}
private Supplier __original { get { return __base; } set { __base = value; } }

public object Clone () { return GetCopy (); }

/// <summary>
/// new Supplier() draws a fresh id from DataAccessController.NextID, and _CopyTo does not copy
/// __id, so the copy carries a different id from this object.
/// </summary>
internal virtual object GetCopy ()
{
	Supplier _copy = new Supplier ();
	_CopyTo (_copy);
	return _copy;
}

/// <summary>
/// Copies the three fields, the product links, the loaded flag and the sequence. The id,
/// __database, the change flags and the transaction stay as they were on the target, which lets
/// Cancel use this to restore values in place.
/// </summary>
protected virtual void _CopyTo (object cx)
{
	Supplier _copy = (Supplier)cx;
	_copy._CompanyName_ = _CompanyName_;
	_copy._Address_ = _Address_;
	_copy._PhoneNumber_ = _PhoneNumber_;

	// Replace keeps the copy's own collection instance, which its constructor already wired to its
	// own Changed_Products handler.
	_copy._Products_.Replace (_Products_.GetAll ());
	_copy._Products_Loaded = _Products_Loaded;

	_copy.__sequence = __sequence;
}

	// * * *
	// * * * SERIALISATION IMPLEMENTATION
	// * * *

void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
{
	// Writes only the sequence, the __database flag, the id, the three fields and the product
	// collection. The transaction, snapshot and change flags are not written, so a deserialized
	// object starts unbound and unchanged.
	info.AddValue ("_sequence", __sequence);
	info.AddValue ("_database", __database);
	info.AddValue ("_id", __id);
	info.AddValue ("_CompanyName_", _CompanyName_);
	info.AddValue ("_Address_", _Address_);
	info.AddValue ("_PhoneNumber_", _PhoneNumber_);
	info.AddValue ("_Products_", _Products_);
}

private Supplier(SerializationInfo info, StreamingContext context)
{
	// These resets give the same starting state as a new object, except that no id is drawn; the
	// stored id is read below.
	__sequence = -1;
	__changed = false;
	__referencechanged = false;
	__refsloaded = false;
	__displayloaded = false;
	__database = false;
	__trn = null;
	__base = null;
	_Products_ = new ProductCollection ();
	_Products_Loaded = false;
	_errors = new ValidationErrorCollection ();

	__sequence = (int)info.GetValue ("_sequence", typeof(int));
	__database = (bool)info.GetValue ("_database", typeof(bool));
	__id = (SupplierID)info.GetValue ("_id", typeof(SupplierID));
	_CompanyName_ = (string)info.GetValue ("_CompanyName_", typeof(string));
	_Address_ = (string)info.GetValue ("_Address_", typeof(string));
	_PhoneNumber_ = (string)info.GetValue ("_PhoneNumber_", typeof(string));
	// _Products_Loaded stays false here. If the stored __database flag is true, the first Products
	// read with an active transaction therefore refetches links and replaces these deserialized
	// ones.
	_Products_ = (ProductCollection)info.GetValue ("_Products_", typeof(ProductCollection));
}

	/// <summary>
	/// Compares data only: the three strings with ordinal ==, then the product collections. Id and
	/// sequence are ignored, so two suppliers with equal fields but different ids compare equal.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (!(obj is Supplier))
			return false;

		Supplier _item = (Supplier)obj;
		if (_CompanyName_ != _item._CompanyName_)
			return false;
		if (_Address_ != _item._Address_)
			return false;
		if (_PhoneNumber_ != _item._PhoneNumber_)
			return false;
		// Returns false when exactly one side has a null collection. When both are null the check
		// passes and the next test is skipped.
		if (_Products_ == null && _item._Products_ != null || 
		    _Products_ != null && _item._Products_ == null)
			return false;
		if (_Products_ != null && !_Products_.Equals(_item._Products_))
			return false;

		return true;
	}

	public override int GetHashCode () {
		return base.GetHashCode ();
	}

/// <summary>
/// Both public constructors call this so that every insert or delete on Products reaches
/// Changed_Products.
/// </summary>
private void Initialise ()
{
	_Products_.CollectionChanged += new CollectionEventHandler (Changed_Products);
}

/// <summary>
/// Always allocates a new id, so calling this constructor uses up a value from
/// DataAccessController.NextID.
/// </summary>
public Supplier ()
{
	Initialise ();
	_CreateId ();
}

/// <summary>
/// Used by Load with the row's ID. No new id is drawn.
/// </summary>
public Supplier (SupplierID id)
{
	Initialise ();
	__id = id;
}

protected virtual void _CreateId()
{
	__id = new SupplierID(DataAccessController.NextID);
}

[XmlIgnore]
public SupplierID _ID {
	// Creates an id on first access when __id is null or reports IsDefined false, so _Insert and
	// the link SQL always get an integer value.
	get {
		if (__id == null || !__id.IsDefined)
			_CreateId();
		return __id;
	}
	set { __id = value; }
}

public object GetID() { return _ID; }

/// <summary>
/// Passing null or the current transaction does nothing. Moving to a new transaction while the old
/// one is still active throws. The snapshot is taken only once, so Cancel returns to the state from
/// the first binding, not the latest one.
/// </summary>
public void _SetTransaction (DataAccessTransaction trn)
{
	if (trn == null || __trn == trn)
		return;

	if (__trn != null && __trn.Active)
		throw new ApplicationException ("Supplier instance already belongs to an active transaction: " + trn);

	// keep a copy of the object state before any changes made
	// - may be some changes before the transaction was set
	if (__original == null)
		__original = (Supplier)Clone ();

	__trn = trn;
}

public bool HasBeenRead() { return __database; }
public bool Changed() { return __changed; }
public bool ReferenceChanged() { return __referencechanged; }

/// <summary>
/// Restores the fields, links and sequence from the snapshot when one exists, then clears both
/// change flags. Without a snapshot only the flags are cleared.
/// </summary>
public void Cancel()
{
	if (__original != null)
		__original._CopyTo (this);

	__changed = false;
	__referencechanged = false;
}

/// <summary>
/// For a stored object with no snapshot yet, reads the current row as the snapshot. If that row's
/// sequence differs from ours, someone else changed it, so the object is marked as having no row
/// and the method throws. For example, we hold sequence 2 and the row has 3. It always ends by
/// queuing the object for READ.
/// </summary>
protected virtual void SynchOriginal (DataAccessTransaction trn)
{
	if (__database && __original == null)
	{
		__original = Read (trn, __id);
		if (__sequence != __original.__sequence)
		{
			__database = false;
			throw new ApplicationException ("'Supplier' has been changed");
		}
	}
	
	trn.QueueDataObject (this, OperationType.READ);
}

/// <summary>
/// Reloads this object's row in place. A missing row marks the object as having no row and throws.
/// The row is loaded into a temporary Supplier and copied over, so this object keeps its id,
/// transaction and snapshot. Every change and load flag is then reset.
/// </summary>
public virtual void Refresh (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Refresh()"));
	trn.QueueDataObject (this, OperationType.READ);

	DataRowCollection rows = _Read (trn, __id);
	if (rows.Count == 0)
	{
		__database = false;
		throw new ApplicationException ("'Supplier' has been deleted");
	}

	Supplier _obj = new Supplier ();
	_obj._Load (rows[0]);
	_obj._CopyTo (this);

	__refsloaded = false;
	__changed = false;
	__referencechanged = false;
	__displayloaded = false;
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Refresh()"));
}

/// <summary>
/// Replaced by a fresh collection on each Validate, _Validate or public ValidateReferences call.
/// ValidationErrors and the exception messages report the latest run.
/// </summary>
private ValidationErrorCollection _errors = new ValidationErrorCollection ();

/// <summary>
/// Runs the full validation into a new collection and returns it without throwing. Callers decide
/// what to do with the errors.
/// </summary>
public ValidationErrorCollection Validate (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Validate()"));
	_errors = new ValidationErrorCollection ();
	_Validate (trn, _errors);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Validate()"));
	return _errors;
}

public ValidationErrorCollection ValidationErrors {
	get { return _errors; }
}

protected bool _Validate (DataAccessTransaction trn)
{
	_errors = new ValidationErrorCollection ();
	return _Validate (trn, _errors);
}

/// <summary>
/// Class, field and reference checks all run and append to the same collection. An error in one
/// does not skip the others. The result is true only when the collection ends up empty.
/// </summary>
protected virtual bool _Validate (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	ValidateClass(trn, errors);
	ValidateFields(trn, errors);

	ValidateReferences (trn, errors);

	if (errors.Count == 0)
		return true;
	return false;
}

protected virtual void ValidateFields (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	// The limits 32, 120 and 16 match the VarWChar sizes used for the parameters in _Insert and
	// _Update. A value of exactly the limit passes: a 33-character company name adds one error and
	// a 32-character one adds none. A null value is never an error.
	if ((_CompanyName_ != null) && (_CompanyName_.Length > 32)) errors.Add ("Field 'CompanyName' must be less than 32 characters long");
	if ((_Address_ != null) && (_Address_.Length > 120)) errors.Add ("Field 'Address' must be less than 120 characters long");
	if ((_PhoneNumber_ != null) && (_PhoneNumber_.Length > 16)) errors.Add ("Field 'PhoneNumber' must be less than 16 characters long");

}

/// <summary>
/// Unlike Validate, this throws as soon as any reference error is found.
/// </summary>
public void ValidateReferences (DataAccessTransaction trn)
{
	_errors = new ValidationErrorCollection ();
	ValidateReferences (trn, _errors);
	if (_errors.Count > 0)
		throw new ApplicationException ("Supplier reference validation error: " + ValidationErrors);
}

protected virtual void ValidateReferences (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	ValidateReference_Products (trn, errors);
}

/// <summary>
/// Has an empty body, so reference validation never adds an error.
/// </summary>
internal void ValidateReference_Products (DataAccessTransaction trn, ValidationErrorCollection errors)
{
}

protected virtual void ValidateClass (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	// User-defined class validation goes here
}

/// <summary>
/// The getter returns ToString(). The setter accepts a value and discards it.
/// </summary>
public string _ToString {
	get { return ToString(); }
	set { /* value returned by ToString below */ }
}

/// <summary>
/// Null parts become empty strings. CompanyName "Acme" with PhoneNumber "555 0100" gives "Acme (555
/// 0100)", and a null name with phone "12" gives " (12)".
/// </summary>
public override string ToString ()
{
		string _formatstring = "{0} ({1})";
		string _result = String.Format(_formatstring, ((CompanyName == null) ? "" : CompanyName), ((PhoneNumber == null) ? "" : PhoneNumber));
		return _result;
}

/// <summary>
/// When the id is not defined, stores the display text in the id's Description.
/// </summary>
internal virtual void LoadToString (DataAccessTransaction trn)
{
	if (!__displayloaded)
		__displayloaded = true;
	if (__id != null && !__id.IsDefined)
		__id.Description = ToString();
}

/// <summary>
/// Returns the transaction's cached object when there is one, without touching the database or
/// flushing. Otherwise it queries by id and returns null when no row exists.
/// </summary>
public static Supplier Read (DataAccessTransaction trn, SupplierID id)
{
	CacheEntry _centry = trn.CacheGet (id);
	if (_centry != null)
		return (Supplier)_centry.obj;

	DataRowCollection _rows = _Read (trn, id);
	Supplier[] _obj = Load (trn, _rows);
	if (_obj.Length > 1)
		throw new ApplicationException ("Found more than one matching row");
	if (_obj.Length == 0)
		return null;
	Supplier _result = _obj[0];
	return _result;
}

/// <summary>
/// Calls trn.Flush before querying, unlike Read. It returns only rows whose TYPE1 is 'Supplier',
/// and an empty array when there are none.
/// </summary>
public static Supplier[] ReadAll (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.ReadAll()"));
	trn.Flush ();
	DataRowCollection rows = _ReadAll (trn);
	Supplier[] _result = Load (trn, rows);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.ReadAll()"));
	return _result;
}

/// <summary>
/// Flushes first, then looks up by exact company name. Zero rows gives null, and more than one row
/// throws.
/// </summary>
public static Supplier ReadName (DataAccessTransaction trn, string _CompanyName)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.ReadName()"));
	trn.Flush ();
	DataRowCollection rows = _ReadName (trn, _CompanyName);
	Supplier[] obj = Load (trn, rows);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.ReadName()"));

	if (obj.Length > 1)
		throw new ApplicationException ("Found more than one matching row");
	if (obj.Length == 0)
		return null;
	else
		return obj[0];
}

/// <summary>
/// Both overloads call _LoadData, the virtual one, so subclasses change the behaviour in a single
/// place.
/// </summary>
public static void LoadData (DataAccessTransaction trn, Supplier obj)
{
	obj._LoadData(trn);
}

public virtual void LoadData (DataAccessTransaction trn)
{
	_LoadData (trn);
}

/// <summary>
/// This and the matching instance, update and delete methods only queue the object with an
/// operation type. No SQL runs here.
/// </summary>
public static void Insert (DataAccessTransaction trn, Supplier obj)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Insert()"));
	trn.QueueDataObject(obj, OperationType.INSERT);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Insert()"));
}

public virtual void Insert (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Insert()"));
	trn.QueueDataObject(this, OperationType.INSERT);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Insert()"));
}

public static void Update (DataAccessTransaction trn, Supplier obj)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Update()"));
	trn.QueueDataObject(obj, OperationType.UPDATE);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Update()"));
}

public virtual void Update (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Update()"));
	trn.QueueDataObject(this, OperationType.UPDATE);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Update()"));
}

/// <summary>
/// Queues INSERT or UPDATE depending on whether the object already has a database row; see _Save.
/// </summary>
public static void Save (DataAccessTransaction trn, Supplier obj)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Save()"));
	obj._Save(trn);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Save()"));
}

public virtual void Save (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Save()"));
	_Save (trn);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Save()"));
}

/// <summary>
/// Queues the delete first and then clears the object's product links. Clearing goes through
/// Products, so it may first fetch the links and needs an active transaction to do that.
/// </summary>
public static void Delete (DataAccessTransaction trn, Supplier obj)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Delete()"));
	trn.QueueDataObject(obj, OperationType.DELETE);
	obj._DeleteReferences(trn);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Delete()"));
}

public virtual void Delete (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Supplier.Delete()"));
	trn.QueueDataObject(this, OperationType.DELETE);
	_DeleteReferences(trn);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Supplier.Delete()"));
}

//
// Accessor methods for referenced object(s)
//

internal static Supplier[] FetchReference_Products(DataAccessTransaction _transaction, ProductID refid)
{
		// Returns every supplier linked to the given product through the join table. Rows go
		// through Load, so the transaction's cache handling applies to each one.
		OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

		OleDbCommand _olecmd = new OleDbCommand ();
		_olecmd.Connection = _olext.Connection;
		_olecmd.Transaction = _olext.Transaction;

		string _sql = "SELECT [SUPPLIER].* " +
	 		"FROM [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " +
	 		"INNER JOIN [SUPPLIER] " +
	 		" ON [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[SUPPLIER] = [SUPPLIER].[ID] " +
	 		" WHERE ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[PRODUCT] = ?)";
		_olecmd.CommandText = _sql;
		Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

		// OleDb binds parameters by position, so the name is not matched; the single value fills
		// the only "?".
		OleDbParameter _oleparam_ref = _olecmd.Parameters.Add("@ID", OleDbType.Integer);
		_oleparam_ref.Value = refid.IntegerValue;

		OleDbDataAdapter _oleda = new OleDbDataAdapter (_olecmd);
		DataSet _ds = new DataSet ();
		_oleda.Fill(_ds);
		if (_ds.Tables.Count == 0)
			throw new Exception ("Table not returned (Supplier, Products, 2070)");

		return Load (_transaction, _ds.Tables[0].Rows);
}

/// <summary>
/// Every change marks the links as changed. The event's data must be a Product, otherwise the cast
/// throws. Only INSERT and DELETE operations are copied to the other side; other operation types
/// only set the flag.
/// </summary>
private void Changed_Products (object sender, CollectionEventArgs e)
{
	__referencechanged = true;
	ProductReference _item = new ProductReference ((Product)e.data);

	if (e.optyp == CollectionOperationType.INSERT)
		AddField_Products (_item);
	else if (e.optyp == CollectionOperationType.DELETE)
		RemoveField_Products (_item);
}

/// <summary>
/// When the reference has no loaded Product and a transaction is bound, the product is read by id.
/// Without a transaction and without data, nothing is added to the other side. The product is bound
/// to our transaction before its Suppliers collection is touched.
/// </summary>
internal void AddField_Products (ProductReference item)
{
	if (item == null)
		throw new ApplicationException ("Did not expect (null) item in collection");

	if (item.Data == null && __trn != null)
		item.Data = Product.Read (__trn, item.ID);

	if (item.Data != null)
	{
		item.Data._SetTransaction (__trn);
		// The Contains check means a link already present on the product side is not added a
		// second time.
		if (!item.Data.Suppliers.Contains(this))
			item.Data.Suppliers.Add (this);
	}
}

/// <summary>
/// Mirror of AddField_Products: loads the product the same way and removes this supplier from its
/// Suppliers only if it is there.
/// </summary>
internal void RemoveField_Products (ProductReference item)
{
	if (item == null)
		throw new ApplicationException ("Did not expect (null) item in collection");

	if (item.Data == null && __trn != null)
		item.Data = Product.Read (__trn, item.ID);

	if (item.Data != null)
	{
		item.Data._SetTransaction (__trn);
		if (item.Data.Suppliers.Contains(this))
			item.Data.Suppliers.Remove (this);
	}
}

/// <summary>
/// Writes join-table rows for suppliers removed from or added to a product's Suppliers collection
/// since its last sync.
/// </summary>
internal static void UpdateReference_Products (DataAccessTransaction _transaction,
	    SupplierCollection items, ProductID refid)
{
	Supplier[] _removed = items.RemovedItems;
	Supplier[] _added = items.AddedItems;

	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	// A pair is written only when refid's cache entry sequence is greater than the supplier's.
	// Pairs that fail the comparison are skipped here.
	foreach (Supplier _ref in _removed)
		if (_olext.CacheEntrySequence (refid) > _olext.CacheEntrySequence (_ref._ID))
		{
			OleDbCommand _oleins = new OleDbCommand ();
			_oleins.Connection = _olext.Connection;
			_oleins.Transaction = _olext.Transaction;

			// Exercise some care here - only delete Supplier_Products_Product_Suppliers
			// if referenced objects haven't been deleted
			string _sql = "DELETE FROM [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " +
			 " WHERE ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[SUPPLIER] = ?) AND " +
			"       ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[PRODUCT] = ?)";
			_oleins.CommandText = _sql;
			Trace.WriteLineIf (DalsatoTrace.SQL, _sql);
			// Parameters are positional. The first "?" is the SUPPLIER column and takes the
			// supplier id, and the second is PRODUCT and takes refid.
			OleDbParameter _oleparamthis = _oleins.Parameters.Add("@THIS_ID", OleDbType.Integer);
			_oleparamthis.Value = _ref._ID.IntegerValue;
			OleDbParameter _oleparamrem = _oleins.Parameters.Add("@OTHER_ID", OleDbType.Integer);
			_oleparamrem.Value = refid.IntegerValue;
			int _rowsaffected = _oleins.ExecuteNonQuery();
			// Any count other than one throws, including zero rows when the link was already gone.
			if (_rowsaffected != 1)
				throw new ApplicationException ("Expected exactly one row in 'Supplier_Products_Product_Suppliers' to be deleted (" +
				 refid + ", " + _ref._ID + ")");
		}

	// Same comparison and parameter order as the delete loop. A duplicate or failed insert
	// surfaces as a row count other than one.
	foreach (Supplier _ref in _added)
		if (_olext.CacheEntrySequence (refid) > _olext.CacheEntrySequence (_ref._ID))
		{
			OleDbCommand _oleins = new OleDbCommand ();
			_oleins.Connection = _olext.Connection;
			_oleins.Transaction = _olext.Transaction;
			string _sql = "INSERT INTO [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " +
		          " ( [SUPPLIER], [PRODUCT] ) " +
		          " VALUES " +
		          " ( ?, ?)";
			_oleins.CommandText = _sql;
			Trace.WriteLineIf (DalsatoTrace.SQL, _sql);
			OleDbParameter _oleparamthis = _oleins.Parameters.Add("@THIS_ID", OleDbType.Integer);
			_oleparamthis.Value = _ref._ID.IntegerValue;
			OleDbParameter _oleparamrem = _oleins.Parameters.Add("@OTHER_ID", OleDbType.Integer);
			_oleparamrem.Value = refid.IntegerValue;
			int _rowsaffected = _oleins.ExecuteNonQuery();
			if (_rowsaffected != 1)
				throw new ApplicationException ("Expected exactly one row in 'Supplier_Products_Product_Suppliers' to be inserted (" +
				  refid + ", " + _ref._ID + ")");
		}
}

//
// Write each retrieved row into a data object
// Check to see whether the data object already exists in the in-memory cache
//
internal static Supplier[] Load (DataAccessTransaction trn, DataRowCollection rows)
{
	// Rejects rows without ID or TYPE1. It builds one object per row, keeping row order, and
	// returns an empty array for no rows.
	ArrayList _result = new ArrayList();
	foreach (DataRow _row in rows)
	{
		if (_row.IsNull("ID"))
			throw new ApplicationException ("ID must be specified");
		if (_row.IsNull("TYPE1"))
			throw new ApplicationException ("Type must be specified");

		Supplier _obj = null;
		// TYPE1 is trimmed before matching. Only "Supplier" is accepted, and any other value
		// throws.
		switch (Convert.ToString(_row["TYPE1"]).Trim())
		{
			case "Supplier": {
				Supplier _tobj = new Supplier (new SupplierID (Convert.ToInt32(_row["ID"])));
				_tobj._Load (_row);
				// The instance returned by QueueDataObject is kept rather than the freshly built
				// one. The result holds whatever object the transaction hands back for that id.
				_tobj = (Supplier)trn.QueueDataObject(_tobj, OperationType.READ);
				_obj = _tobj;
				break;
			}
			default:
				throw new ApplicationException ("Unrecognised type '" +
					Convert.ToString(_row["TYPE1"]).Trim() + "'");
		}
		if (_obj == null)
			throw new ApplicationException ("Load result cannot be null");
		_result.Add (_obj);
	}
	Supplier[] _sresult = new Supplier[_result.Count];
	for (int i=0; i<_sresult.Length; i++)
		_sresult[i] = (Supplier)_result[i];
	return _sresult;
}

/// <summary>
/// Selects by ID without filtering on TYPE1. Load later rejects rows of any other type.
/// </summary>
protected static DataRowCollection _Read (DataAccessTransaction _transaction, SupplierID id)
{
		OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

		// Add parameters
		OleDbCommand _olecmd = new OleDbCommand ();
		OleDbParameter _oleparamID = _olecmd.Parameters.Add("@ID", OleDbType.Integer);
		_oleparamID.Value = id.IntegerValue;

		_olecmd.Connection = _olext.Connection;
		_olecmd.Transaction = _olext.Transaction;


		string _sql = "SELECT * FROM [SUPPLIER] " +
			 " WHERE [ID] = ?";

		_olecmd.CommandText = _sql;
		Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

		OleDbDataAdapter _olda = new OleDbDataAdapter (_olecmd);
		DataSet _ds = new DataSet ();
		_olda.Fill(_ds);
		if (_ds.Tables.Count == 0)
			throw new Exception ("Table not returned");
		// ID is expected to identify at most one row, so more than one row throws.
		if (_ds.Tables[0].Rows.Count > 1)
			throw new Exception ("Too many rows returned (BUGCHECK)");
		return _ds.Tables[0].Rows;
}

protected static DataRowCollection _ReadAll (DataAccessTransaction _transaction)
{
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	OleDbCommand _olecmd = new OleDbCommand ();
	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;

	string _sql = "SELECT * FROM [SUPPLIER] WHERE " +
		 "([TYPE1] IN ( 'Supplier'))";
	_olecmd.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

	OleDbDataAdapter _olda = new OleDbDataAdapter (_olecmd);
	DataSet _ds = new DataSet ();
	_olda.Fill(_ds);
	if (_ds.Tables.Count == 0)
		throw new Exception ("Table not returned");

	return _ds.Tables[0].Rows;
}

/// <summary>
/// COMPANY_NAME is compared by equality, and a null argument is sent as DBNull. Under standard SQL,
/// "= NULL" matches no rows, so ReadName then returns null.
/// </summary>
private static DataRowCollection _ReadName (DataAccessTransaction _transaction, string _CompanyName)
{
		OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

		// Add parameters
		OleDbCommand _olecmd = new OleDbCommand ();
		OleDbParameter _oleparamCompanyName = _olecmd.Parameters.Add("@COMPANY_NAME", 
			OleDbType.VarWChar, 32);
		if (_CompanyName == null)
			_oleparamCompanyName.Value = DBNull.Value;
		else
			_oleparamCompanyName.Value = _CompanyName;
		_olecmd.Connection = _olext.Connection;
		_olecmd.Transaction = _olext.Transaction;

		string _sql = "SELECT [SUPPLIER].* FROM [SUPPLIER] WHERE " +
		 "[SUPPLIER].[COMPANY_NAME] = ?" + " AND ([SUPPLIER].[TYPE1] IN ( 'Supplier' ))";
		_olecmd.CommandText = _sql;
		Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

		OleDbDataAdapter _olda = new OleDbDataAdapter (_olecmd);
		DataSet _ds = new DataSet ();
		_olda.Fill(_ds);
		if (_ds.Tables.Count == 0)
			throw new Exception ("Table not returned");

		return _ds.Tables[0].Rows;
}

/// <summary>
/// Queues the object for READ. On the first call, or after Refresh, it walks Products and fills
/// each product's display text. Reading Products here may fetch links and needs an active
/// transaction.
/// </summary>
protected virtual void _LoadData (DataAccessTransaction trn)
{
	trn.QueueDataObject (this, OperationType.READ);

	if (!__refsloaded)
	{
		foreach (Product _fld in Products)
			_fld.LoadToString (trn);
		__refsloaded = true;
	}
}

/// <summary>
/// Validation runs before any SQL, and failures throw with the collected errors.
/// </summary>
public virtual void _Insert (DataAccessTransaction _transaction)
{
	// Validate class (insert)
	if (!_Validate (_transaction))
		throw new ApplicationException ("Supplier validation errors: " + ValidationErrors);
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	// Add parameters
	OleDbCommand _olecmd = new OleDbCommand ();
	OleDbParameter _oleparam_COMPANY_NAME = _olecmd.Parameters.Add("@COMPANY_NAME", 
		OleDbType.VarWChar, 32);
	if (_CompanyName_ == null)
		_oleparam_COMPANY_NAME.Value = DBNull.Value;
	else _oleparam_COMPANY_NAME.Value = Convert.ToString(_CompanyName_);
	OleDbParameter _oleparam_ADDRESS = _olecmd.Parameters.Add("@ADDRESS", 
		OleDbType.VarWChar, 120);
	if (_Address_ == null)
		_oleparam_ADDRESS.Value = DBNull.Value;
	else _oleparam_ADDRESS.Value = Convert.ToString(_Address_);
	OleDbParameter _oleparam_PHONE_NUMBER = _olecmd.Parameters.Add("@PHONE_NUMBER", 
		OleDbType.VarWChar, 16);
	if (_PhoneNumber_ == null)
		_oleparam_PHONE_NUMBER.Value = DBNull.Value;
	else _oleparam_PHONE_NUMBER.Value = Convert.ToString(_PhoneNumber_);
	// Parameters are added in the order of the "?" marks: company name, address, phone and then
	// ID. TYPE1 and SEQUENCE are literals in the statement.
	OleDbParameter _oleparam_ID = _olecmd.Parameters.Add("@ID", OleDbType.Integer);
	_oleparam_ID.Value = _ID.IntegerValue;
	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;

	string _sql = "INSERT INTO " +
		 "[SUPPLIER] (" +
		 "[COMPANY_NAME]," + "[ADDRESS]," + "[PHONE_NUMBER]," + "[ID],[TYPE1],[SEQUENCE] ) " +
		 "VALUES ( " +
		 "?,?,?,?,'Supplier',0)";
	_olecmd.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

	int _rowsaffected = _olecmd.ExecuteNonQuery();
	if (_rowsaffected != 1)
		throw new ApplicationException ("Expected row to be added to 'Supplier'");
	// Matches the literal 0 written to SEQUENCE, so the next _Update or _Delete finds the row.
	__sequence = 0;
	__database = true;
	__changed = false;
}

/// <summary>
/// Only an object with a database row can be deleted.
/// </summary>
public virtual void _Delete (DataAccessTransaction _transaction)
{
	if (!__database)
		throw new ApplicationException("Supplier has not been read, or has already been deleted");
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	OleDbCommand _oleins = new OleDbCommand ();
	_oleins.Connection = _olext.Connection;
	_oleins.Transaction = _olext.Transaction;
	// Delete Supplier_Products_Product_Suppliers entries first, otherwise MS Access complains
	string _sql = "DELETE FROM [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " + " WHERE ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[SUPPLIER] = ?)";
	_oleins.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

	_oleins.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
	// The row count is not checked here, so a supplier with no product links deletes nothing from
	// the join table and continues.
	_oleins.ExecuteNonQuery();


	_oleins = new OleDbCommand ();
	_oleins.Connection = _olext.Connection;
	_oleins.Transaction = _olext.Transaction;

	// The delete also matches the sequence. If another writer updated the row since we read it, no
	// row matches and the count check throws.
	_sql = "DELETE FROM [SUPPLIER] " +
		 " WHERE [ID] = ?" + " AND [SEQUENCE] = ?";
	_oleins.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

	_oleins.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue; 
	_oleins.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence; 
	int _rowsaffected = _oleins.ExecuteNonQuery();
	if (_rowsaffected != 1)
		throw new ApplicationException ("Expected Supplier to be deleted (" + _ID.IntegerValue + ")'");
	// After deletion the object holds no row and no snapshot, so a later _Save queues INSERT.
	__database = false;
	__original = null;
	__sequence = -1;
}

protected virtual void _Save (DataAccessTransaction _transaction)
{
	if (!__database)
		_transaction.QueueDataObject (this, OperationType.INSERT);
	else
		_transaction.QueueDataObject (this, OperationType.UPDATE);
}

/// <summary>
/// Optimistic update. If we hold sequence 3, the statement sets SEQUENCE to 4 where ID matches and
/// SEQUENCE is 3. A concurrent change leaves 0 rows affected and throws, and the local sequence
/// becomes 4 only on success.
/// </summary>
public virtual void _Update (DataAccessTransaction _transaction)
{
	if (!_Validate (_transaction))
		throw new ApplicationException ("Supplier validation errors: " + ValidationErrors);
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	// Add parameters
	OleDbCommand _olecmd = new OleDbCommand ();
	OleDbParameter _oleparam_COMPANY_NAME = _olecmd.Parameters.Add("@COMPANY_NAME", 
		OleDbType.VarWChar, 32);
	if (_CompanyName_ == null)
		_oleparam_COMPANY_NAME.Value = DBNull.Value;
	else _oleparam_COMPANY_NAME.Value = Convert.ToString(_CompanyName_);
	OleDbParameter _oleparam_ADDRESS = _olecmd.Parameters.Add("@ADDRESS", 
		OleDbType.VarWChar, 120);
	if (_Address_ == null)
		_oleparam_ADDRESS.Value = DBNull.Value;
	else _oleparam_ADDRESS.Value = Convert.ToString(_Address_);
	OleDbParameter _oleparam_PHONE_NUMBER = _olecmd.Parameters.Add("@PHONE_NUMBER", 
		OleDbType.VarWChar, 16);
	if (_PhoneNumber_ == null)
		_oleparam_PHONE_NUMBER.Value = DBNull.Value;
	else _oleparam_PHONE_NUMBER.Value = Convert.ToString(_PhoneNumber_);
	// The parameter order must follow the "?" marks: the three fields, the new sequence, then ID
	// and the old sequence for the WHERE clause.
	OleDbParameter _oleparam_NEW_SEQUENCE = _olecmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer);
	_oleparam_NEW_SEQUENCE.Value = __sequence+1;

	OleDbParameter _oleparam_ID = _olecmd.Parameters.Add("@ID", OleDbType.Integer);
	_oleparam_ID.Value = _ID.IntegerValue;
	OleDbParameter _oleparam_SEQUENCE = _olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer);
	_oleparam_SEQUENCE.Value = __sequence;

	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;

	string _sql = "UPDATE [SUPPLIER] SET " +
		 "[COMPANY_NAME] = ?, " + "[ADDRESS] = ?, " + "[PHONE_NUMBER] = ?, " + "[SEQUENCE] = ? " +
		 " WHERE [ID] = ?" + " AND [SEQUENCE] = ?";
	_olecmd.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);
	int _rowsaffected = _olecmd.ExecuteNonQuery();
	if (_rowsaffected != 1)
		throw new ApplicationException ("Expected row to be updated to 'Supplier'");
	__sequence++;
	__database = true;
	__changed = false;
}

public virtual void _UpdateReferences (DataAccessTransaction _transaction)
{
}

/// <summary>
/// Goes through the Products property, so links may be fetched before they are cleared.
/// </summary>
public virtual void _DeleteReferences (DataAccessTransaction _transaction)
{
	Products.Clear ();
}

public virtual void _GetDependencies (ArrayList result)
{
	// No duty DependsOn fields defined for class 'Supplier'
}



// Finalize references - e.g. write out collection data
public virtual void _FinalizeReferences (DataAccessTransaction _transaction)
{
	// Skipped when the collection reports no change. After the join rows are written, SynchPoint
	// is called on the collection.
	if (_Products_ != null && _Products_.Changed)
	{
		Product.UpdateReference_Suppliers (_transaction, _Products_, _ID);
		_Products_.SynchPoint();
	}
}

/// <summary>
/// Fills the fields and sequence from a row. It does not set the id, which the caller supplies
/// through the constructor. Marking __database true here is what makes Products fetch links lazily.
/// </summary>
protected virtual void _Load (DataRow row)
{
	if (row.IsNull("COMPANY_NAME"))
		_CompanyName_ = null;
	else
		_CompanyName_ = Convert.ToString(row["COMPANY_NAME"]);
	if (row.IsNull("ADDRESS"))
		_Address_ = null;
	else
		_Address_ = Convert.ToString(row["ADDRESS"]);
	if (row.IsNull("PHONE_NUMBER"))
		_PhoneNumber_ = null;
	else
		_PhoneNumber_ = Convert.ToString(row["PHONE_NUMBER"]);
	// A row without SEQUENCE throws, because _Update and _Delete depend on that value.
	if (row.IsNull("SEQUENCE"))
		throw new ApplicationException ("SEQUENCE column is null");
	__sequence = Convert.ToInt32(row["SEQUENCE"]);
	__database = true;
}

}
}
