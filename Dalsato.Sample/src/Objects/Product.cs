/*
 * Maps a PRODUCT table row, and the HardwareProduct and SoftwareProduct rows in the same table, to
 * objects through OLE DB commands run on a DataAccessTransaction's connection. Reads go from Read,
 * ReadAll or ReadProductCode through a SELECT helper and _Fill into Load, which builds the class
 * that TYPE1 names and passes each object to the transaction as a READ. Insert, Update, Save and
 * Delete only queue the object; _Insert, _Update, _Delete and _FinalizeReferences run the SQL. The
 * SEQUENCE column gives optimistic concurrency: insert writes 0, and update and delete match the
 * row only if SEQUENCE equals __sequence. Supplier links are kept in step on both sides through
 * collection change events.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Dalsato.Sample {
/// <summary>
/// One PRODUCT row; TYPE1 tells the class ('Product', 'HardwareProduct', 'SoftwareProduct'), and the
/// subclasses keep their own columns in the same table. Suppliers is many-to-many through
/// SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS.
/// </summary>
[Serializable]
public class Product : IDataObject, ICloneable
{
    protected string _Code_;
    protected string _Name_;
    protected decimal _BuyPrice_;
    /// <summary>
    /// A false _Specified flag means the price was never set. Insert and update then write DBNull
    /// rather than 0.
    /// </summary>
    protected bool _BuyPrice_Specified = false;
    protected decimal _SellPrice_;
    protected bool _SellPrice_Specified = false;

    protected ProductID __id;

public string Code {
	get { return _Code_; }
	set { _Code_ = value; __changed = true; }
}

public string Name {
	get { return _Name_; }
	set { _Name_ = value; __changed = true; }
}

public decimal BuyPrice {
	get { return _BuyPrice_; }
	set { _BuyPrice_ = value; _BuyPrice_Specified = true; __changed = true; }
}

public decimal SellPrice {
	get { return _SellPrice_; }
	set { _SellPrice_ = value; _SellPrice_Specified = true; __changed = true; }
}

/// <summary>
/// Mirrors the row's SEQUENCE column and is -1 while the object is not in the database. _Load sets
/// it, _Insert sets it to 0, _Update increments it and _Delete sets it back to -1.
/// </summary>
protected internal int __sequence = -1;
protected bool __changed = false;
protected bool __referencechanged = false;
protected bool __refsloaded = false;
protected bool __displayloaded = false;
/// <summary>
/// True after _Load, _Insert or _Update. _Delete clears it, and so do Refresh and SynchOriginal
/// when they find the row gone or changed.
/// </summary>
protected bool __database = false;

/// <summary>
/// Set by _SetTransaction. It is needed to fetch Suppliers lazily and to resolve supplier
/// references in AddField_Suppliers and RemoveField_Suppliers.
/// </summary>
protected DataAccessTransaction __trn = null;
/// <summary>
/// Snapshot taken on the first _SetTransaction. Cancel restores from it and SynchOriginal fills it.
/// </summary>
protected Product __base = null;

protected SupplierCollection _Suppliers_ = new SupplierCollection();

protected bool _Suppliers_Loaded = false;

public SupplierCollection Suppliers {
	get {
		// Loaded lazily, once, and only for instances read from the database.
		if (__database && !_Suppliers_Loaded) {
			if (__trn == null || !__trn.Active)
				throw new ApplicationException ("Can't load referenced Supplier for field Suppliers in Product - no transaction");

			_Suppliers_.Replace (Supplier.FetchReference_Products (__trn, __id));
		}

		// Set even when nothing was fetched, so once the getter has run, the in-memory collection
		// is never replaced by a fetch.
		_Suppliers_Loaded = true;
		return _Suppliers_;
	}
}
private Product __original { get { return __base; } set { __base = value; } }

public object Clone () { return GetCopy (); }

internal virtual object GetCopy ()
{
	Product _copy = new Product ();
	_CopyTo (_copy);
	return _copy;
}

/// <summary>
/// Copies field values, the supplier contents and __sequence. It does not copy the ID, transaction,
/// snapshot or __database/__changed flags, so Cancel and Refresh keep the target's identity.
/// </summary>
protected virtual void _CopyTo (object cx)
{
	Product _copy = (Product)cx;
	_copy._Code_ = _Code_;
	_copy._Name_ = _Name_;
	_copy._BuyPrice_ = _BuyPrice_;
	_copy._BuyPrice_Specified = _BuyPrice_Specified;
	_copy._SellPrice_ = _SellPrice_;
	_copy._SellPrice_Specified = _SellPrice_Specified;
	_copy._Suppliers_.Replace (_Suppliers_.GetAll ());
	_copy._Suppliers_Loaded = _Suppliers_Loaded;
	_copy.__sequence = __sequence;
}

	/// <summary>
	/// Compares field values and supplier collections but not ID or sequence. A price matches only
	/// when both its Specified flag and its value match, so an unset price differs from a price set
	/// to 0.
	/// </summary>
	public override bool Equals (object obj)
	{
		if (!(obj is Product))
			return false;

		Product _item = (Product)obj;
		if (_Code_ != _item._Code_ || _Name_ != _item._Name_)
			return false;
		if (_BuyPrice_Specified != _item._BuyPrice_Specified || _BuyPrice_ != _item._BuyPrice_)
			return false;
		if (_SellPrice_Specified != _item._SellPrice_Specified || _SellPrice_ != _item._SellPrice_)
			return false;
		return _Suppliers_.Equals (_item._Suppliers_);
	}

	public override int GetHashCode () {
		return base.GetHashCode ();
	}

/// <summary>
/// Both constructors call this, so every instance routes supplier collection changes to
/// Changed_Suppliers.
/// </summary>
private void Initialise ()
{
	_Suppliers_.CollectionChanged += new CollectionEventHandler (Changed_Suppliers);
}

public Product ()
{
	Initialise ();
	_CreateId ();
}

/// <summary>
/// Used by Load with the ID taken from the row, so no new ID is drawn for a read.
/// </summary>
public Product (ProductID id)
{
	Initialise ();
	__id = id;
}

/// <summary>
/// Virtual so that subclasses can create their own ID type.
/// </summary>
protected virtual void _CreateId()
{
	__id = new ProductID(DataAccessController.NextID);
}

[XmlIgnore]
public ProductID _ID {
	get {
		// An ID that is missing or not defined is replaced on first access, so _Insert always has
		// a value to write.
		if (__id == null || !__id.IsDefined)
			_CreateId();
		return __id;
	}
	set { __id = value; }
}

public object GetID() { return _ID; }

/// <summary>
/// Passing null or the current transaction does nothing. Joining another transaction while the
/// current one is still active throws. The first join clones the object into __original, so Cancel
/// can return to the values held at that point.
/// </summary>
public void _SetTransaction (DataAccessTransaction trn)
{
	if (trn == null || __trn == trn)
		return;

	if (__trn != null && __trn.Active)
		throw new ApplicationException ("Product instance already belongs to an active transaction: " + trn);

	if (__original == null)
		__original = (Product)Clone ();

	__trn = trn;
}

public bool HasBeenRead() { return __database; }
public bool Changed() { return __changed; }
public bool ReferenceChanged() { return __referencechanged; }

/// <summary>
/// The snapshot is kept after Cancel, so calling Cancel again returns to the same values. Without a
/// snapshot, only the change flags are cleared.
/// </summary>
public void Cancel()
{
	if (__original != null)
		__original._CopyTo (this);

	__changed = false;
	__referencechanged = false;
}

/// <summary>
/// Read looks in the transaction cache first, so the comparison is against whatever instance the
/// cache holds for this id. For example, loaded at sequence 3 while the row now has 4: __database
/// is cleared and the call throws.
/// </summary>
protected virtual void SynchOriginal (DataAccessTransaction trn)
{
	if (__database && __original == null)
	{
		__original = Read (trn, __id);
		if (__sequence != __original.__sequence)
		{
			__database = false;
			throw new ApplicationException ("'Product' has been changed");
		}
	}

	trn.QueueDataObject (this, OperationType.READ);
}

/// <summary>
/// The READ is queued before the row is fetched. No row means the product was deleted, and
/// __database is cleared before the throw.
/// </summary>
public virtual void Refresh (DataAccessTransaction trn)
{
	trn.QueueDataObject (this, OperationType.READ);
	DataRowCollection rows = _Read (trn, __id);
	if (rows.Count == 0)
	{
		__database = false;
		throw new ApplicationException ("'Product' has been deleted");
	}

	// _obj is a plain Product, so only Product's fields and SEQUENCE are copied into this. Its
	// supplier collection is not loaded, so the next Suppliers access fetches again.
	Product _obj = new Product ();
	_obj._Load (rows[0]);
	_obj._CopyTo (this);

	__refsloaded = false;
	__changed = false;
	__referencechanged = false;
	__displayloaded = false;
}

private ValidationErrorCollection _errors = new ValidationErrorCollection ();

public ValidationErrorCollection ValidationErrors {
	get { return _errors; }
}

protected bool _Validate (DataAccessTransaction trn)
{
	// A fresh collection each pass, so ValidationErrors reports only the latest run.
	_errors = new ValidationErrorCollection ();
	return _Validate (trn, _errors);
}

/// <summary>
/// Class, field and reference checks all run even after an earlier failure. The result is true only
/// if none of them added an error.
/// </summary>
protected virtual bool _Validate (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	ValidateClass(trn, errors);
	ValidateFields(trn, errors);

	ValidateReferences (trn, errors);

	return errors.Count == 0;
}

protected virtual void ValidateFields (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	// The limits match the VarWChar parameter sizes used on insert and update.
	if ((_Code_ != null) && (_Code_.Length > 8)) errors.Add ("Field 'Code' must be less than 8 characters long");
	// For example, a 9-character Code is reported, while 8 characters passes and fits the 8-wide
	// parameter.
	if ((_Name_ != null) && (_Name_.Length > 64)) errors.Add ("Field 'Name' must be less than 64 characters long");
}

public void ValidateReferences (DataAccessTransaction trn)
{
	_errors = new ValidationErrorCollection ();
	ValidateReferences (trn, _errors);
	// Uses the same _errors field that ValidationErrors exposes, replacing any earlier results.
	if (_errors.Count > 0)
		throw new ApplicationException ("Product reference validation error: " + ValidationErrors);
}

protected virtual void ValidateReferences (DataAccessTransaction trn, ValidationErrorCollection errors)
{
}

protected virtual void ValidateClass (DataAccessTransaction trn, ValidationErrorCollection errors)
{
	// User-defined class validation goes here
}

public override string ToString ()
{
	// Nulls become empty strings. For example, Code "AB12" with a null Name gives "AB12 " with a
	// trailing space.
	return String.Format("{0} {1}", ((Code == null) ? "" : Code), ((Name == null) ? "" : Name));
}

internal virtual void LoadToString (DataAccessTransaction trn)
{
	if (!__displayloaded)
		__displayloaded = true;
	// Only an undefined ID gets its Description set from ToString.
	if (__id != null && !__id.IsDefined)
		__id.Description = ToString();
}

/// <summary>
/// A cached instance is returned as is; otherwise the row is read and built as the class its TYPE1
/// names; no row gives null.
/// </summary>
public static Product Read (DataAccessTransaction trn, ProductID id)
{
	// No Flush happens here, unlike ReadAll and ReadProductCode. A cache hit skips the query
	// entirely.
	CacheEntry _centry = trn.CacheGet (id);
	if (_centry != null)
		return (Product)_centry.obj;

	Product[] _obj = Load (trn, _Read (trn, id));
	if (_obj.Length > 1)
		throw new ApplicationException ("Found more than one matching row");
	if (_obj.Length == 0)
		return null;
	return _obj[0];
}

public static Product[] ReadAll (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Product.ReadAll()"));
	// Flush runs before the SELECT so that the query comes after the transaction's queued work.
	trn.Flush ();
	Product[] _result = Load (trn, _ReadAll (trn));
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Product.ReadAll()"));
	return _result;
}

public static Product ReadProductCode (DataAccessTransaction trn, string _Code)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Product.ReadProductCode()"));
	trn.Flush ();
	// A null code is sent as DBNull, and in SQL "CODE = NULL" matches no row, so the method then
	// returns null.
	Product[] obj = Load (trn, _ReadProductCode (trn, _Code));
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Product.ReadProductCode()"));

	if (obj.Length > 1)
		throw new ApplicationException ("Found more than one matching row");
	if (obj.Length == 0)
		return null;
	return obj[0];
}

public virtual void LoadData (DataAccessTransaction trn)
{
	_LoadData (trn);
}

public virtual void Insert (DataAccessTransaction trn)
{
	trn.QueueDataObject(this, OperationType.INSERT);
}

public virtual void Update (DataAccessTransaction trn)
{
	trn.QueueDataObject(this, OperationType.UPDATE);
}

public virtual void Save (DataAccessTransaction trn)
{
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod("Product.Save()"));
	_Save (trn);
	Trace.WriteLineIf (DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod("Product.Save()"));
}

public virtual void Delete (DataAccessTransaction trn)
{
	trn.QueueDataObject(this, OperationType.DELETE);
	// _DeleteReferences clears Suppliers after the DELETE is queued. _Delete itself removes every
	// link row that has this product's ID.
	_DeleteReferences(trn);
}

//
// Accessor methods for referenced object(s)
//

internal static Product[] FetchReference_Suppliers(DataAccessTransaction _transaction, SupplierID refid)
{
	// Returns the products linked to one supplier through the join table. Each one goes through
	// Load, so it is built by TYPE1 and handed to the transaction.
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	OleDbCommand _olecmd = new OleDbCommand ();
	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;

	string _sql = "SELECT [PRODUCT].* " +
		"FROM [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " +
		"INNER JOIN [PRODUCT] " +
		" ON [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[PRODUCT] = [PRODUCT].[ID] " +
		" WHERE ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[SUPPLIER] = ?)";
	_olecmd.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);

	// OLE DB binds ? parameters by position, so the name "@ID" plays no part in matching.
	_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = refid.IntegerValue;

	OleDbDataAdapter _oleda = new OleDbDataAdapter (_olecmd);
	DataSet _ds = new DataSet ();
	_oleda.Fill(_ds);
	if (_ds.Tables.Count == 0)
		throw new Exception ("Table not returned (Product, Suppliers)");

	return Load (_transaction, _ds.Tables[0].Rows);
}

/// <summary>
/// Keeps both sides of the many-to-many link in step, as Supplier.Changed_Products does.
/// </summary>
private void Changed_Suppliers (object sender, CollectionEventArgs e)
{
	// Only INSERT and DELETE operations touch the supplier side. The Contains checks below stop
	// the exchange when the supplier's handler mirrors the change back and finds the link already
	// in place.
	__referencechanged = true;
	SupplierReference _item = new SupplierReference ((Supplier)e.data);

	if (e.optyp == CollectionOperationType.INSERT)
		AddField_Suppliers (_item);
	else if (e.optyp == CollectionOperationType.DELETE)
		RemoveField_Suppliers (_item);
}

internal void AddField_Suppliers (SupplierReference item)
{
	// With no Data and no transaction, nothing is resolved and the supplier side is left as it
	// was.
	if (item.Data == null && __trn != null)
		item.Data = Supplier.Read (__trn, item.ID);

	if (item.Data != null)
	{
		// Binds the supplier to this product's transaction, which also snapshots it for Cancel.
		item.Data._SetTransaction (__trn);
		if (!item.Data.Products.Contains(this))
			item.Data.Products.Add (this);
	}
}

internal void RemoveField_Suppliers (SupplierReference item)
{
	if (item.Data == null && __trn != null)
		item.Data = Supplier.Read (__trn, item.ID);

	if (item.Data != null)
	{
		item.Data._SetTransaction (__trn);
		if (item.Data.Products.Contains(this))
			item.Data.Products.Remove (this);
	}
}

/// <summary>
/// Writes the link rows for the products added to or removed from a supplier's Products. Only the
/// side that entered the transaction later writes a link, so a link made from both sides is
/// written once.
/// </summary>
internal static void UpdateReference_Suppliers (DataAccessTransaction _transaction,
	    ProductCollection items, SupplierID refid)
{
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	// For example, with the supplier's cache entry sequence at 5 and the product's at 3, this side
	// writes the link (5 > 3). The product side's UpdateReference_Products makes the reverse
	// comparison, which fails, so it skips the link. Removals are written before additions.
	foreach (Product _ref in items.RemovedItems)
		if (_olext.CacheEntrySequence (refid) > _olext.CacheEntrySequence (_ref._ID))
			WriteLink (_olext, "DELETE FROM [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " +
				" WHERE ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[SUPPLIER] = ?) AND " +
				"       ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[PRODUCT] = ?)", refid, _ref._ID, "deleted");

	foreach (Product _ref in items.AddedItems)
		if (_olext.CacheEntrySequence (refid) > _olext.CacheEntrySequence (_ref._ID))
			WriteLink (_olext, "INSERT INTO [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] " +
				" ( [SUPPLIER], [PRODUCT] ) VALUES ( ?, ?)", refid, _ref._ID, "inserted");
}

/// <summary>
/// Parameters are added supplier first, then product, matching the order of ? in both the DELETE
/// and the INSERT text. Any count other than one affected row throws.
/// </summary>
private static void WriteLink (OleDbDataAccessTransaction _olext, string _sql, SupplierID supplier, ProductID product, string done)
{
	OleDbCommand _oleins = new OleDbCommand ();
	_oleins.Connection = _olext.Connection;
	_oleins.Transaction = _olext.Transaction;
	_oleins.CommandText = _sql;
	Trace.WriteLineIf (DalsatoTrace.SQL, _sql);
	_oleins.Parameters.Add("@SUPPLIER", OleDbType.Integer).Value = supplier.IntegerValue;
	_oleins.Parameters.Add("@PRODUCT", OleDbType.Integer).Value = product.IntegerValue;
	if (_oleins.ExecuteNonQuery() != 1)
		throw new ApplicationException ("Expected exactly one row in 'Supplier_Products_Product_Suppliers' to be " + done + " (" +
			supplier + ", " + product + ")");
}

//
// Write each retrieved row into a data object of the class TYPE1 names
// Check to see whether the data object already exists in the in-memory cache
//
internal static Product[] Load (DataAccessTransaction trn, DataRowCollection rows)
{
	ArrayList _result = new ArrayList();
	foreach (DataRow _row in rows)
	{
		// ID and TYPE1 are both needed before an object can be built, so a row missing either
		// throws and stops the whole load.
		if (_row.IsNull("ID"))
			throw new ApplicationException ("ID must be specified");
		if (_row.IsNull("TYPE1"))
			throw new ApplicationException ("Type must be specified");

		int _id = Convert.ToInt32(_row["ID"]);
		Product _obj;
		// Trim lets a space-padded TYPE1 value still match one of the three names.
		switch (Convert.ToString(_row["TYPE1"]).Trim())
		{
			case "Product":
				_obj = new Product (new ProductID (_id));
				break;
			case "HardwareProduct":
				_obj = new HardwareProduct (new HardwareProductID (_id));
				break;
			case "SoftwareProduct":
				_obj = new SoftwareProduct (new SoftwareProductID (_id));
				break;
			default:
				throw new ApplicationException ("Unrecognised type '" +
					Convert.ToString(_row["TYPE1"]).Trim() + "'");
		}
		_obj._Load (_row);
		// The array holds what QueueDataObject returns rather than _obj itself.
		_result.Add (trn.QueueDataObject(_obj, OperationType.READ));
	}
	// The typed array can hold subclass instances because each one is a Product.
	return (Product[])_result.ToArray (typeof(Product));
}

/// <summary>
/// Callers set only the command text and parameters. The connection, transaction and trace are
/// added here, and only the first returned table is used.
/// </summary>
private static DataRowCollection _Fill (DataAccessTransaction _transaction, OleDbCommand _olecmd)
{
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;
	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;
	Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);

	OleDbDataAdapter _olda = new OleDbDataAdapter (_olecmd);
	DataSet _ds = new DataSet ();
	_olda.Fill(_ds);
	if (_ds.Tables.Count == 0)
		throw new Exception ("Table not returned");
	return _ds.Tables[0].Rows;
}

protected static DataRowCollection _Read (DataAccessTransaction _transaction, ProductID id)
{
	OleDbCommand _olecmd = new OleDbCommand ();
	_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = id.IntegerValue;
	// Unlike _ReadAll, this matches any TYPE1, so Load's type switch decides what to build or
	// throws.
	_olecmd.CommandText = "SELECT * FROM [PRODUCT] WHERE [ID] = ?";
	DataRowCollection _rows = _Fill (_transaction, _olecmd);
	if (_rows.Count > 1)
		throw new Exception ("Too many rows returned (BUGCHECK)");
	return _rows;
}

protected static DataRowCollection _ReadAll (DataAccessTransaction _transaction)
{
	OleDbCommand _olecmd = new OleDbCommand ();
	// Rows with other TYPE1 values are filtered out, so Load's default case is not reached from
	// here.
	_olecmd.CommandText = "SELECT * FROM [PRODUCT] WHERE " +
		"([TYPE1] IN ( 'Product', 'HardwareProduct', 'SoftwareProduct'))";
	return _Fill (_transaction, _olecmd);
}

private static DataRowCollection _ReadProductCode (DataAccessTransaction _transaction, string _Code)
{
	OleDbCommand _olecmd = new OleDbCommand ();
	// The width of 8 matches the Code limit in ValidateFields.
	_olecmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code == null ? (object)DBNull.Value : _Code;
	_olecmd.CommandText = "SELECT [PRODUCT].* FROM [PRODUCT] WHERE [PRODUCT].[CODE] = ?" +
		" AND ([PRODUCT].[TYPE1] IN ( 'Product', 'HardwareProduct', 'SoftwareProduct' ))";
	return _Fill (_transaction, _olecmd);
}

protected virtual void _LoadData (DataAccessTransaction trn)
{
	trn.QueueDataObject (this, OperationType.READ);

	// Iterating Suppliers triggers the lazy fetch. Refresh clears __refsloaded so this runs again
	// afterwards.
	if (!__refsloaded)
	{
		foreach (Supplier _fld in Suppliers)
			_fld.LoadToString (trn);
		__refsloaded = true;
	}
}

public virtual void _Insert (DataAccessTransaction _transaction)
{
	// Validation runs first, so an invalid object never reaches the database.
	if (!_Validate (_transaction))
		throw new ApplicationException ("Product validation errors: " + ValidationErrors);
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	OleDbCommand _olecmd = new OleDbCommand ();
	_olecmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code_ == null ? (object)DBNull.Value : _Code_;
	_olecmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)DBNull.Value : _Name_;
	_olecmd.Parameters.Add("@BUY_PRICE", OleDbType.Currency).Value = _BuyPrice_Specified ? (object)_BuyPrice_ : DBNull.Value;
	_olecmd.Parameters.Add("@SELL_PRICE", OleDbType.Currency).Value = _SellPrice_Specified ? (object)_SellPrice_ : DBNull.Value;
	// Parameters are in the same order as the ? marks in VALUES. Reading _ID can create an ID if
	// none is defined.
	_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;

	// TYPE1 is written as the literal 'Product', and SEQUENCE starts at 0, matching the __sequence
	// set after success.
	_olecmd.CommandText = "INSERT INTO [PRODUCT] ([CODE],[NAME1],[BUY_PRICE],[SELL_PRICE],[ID],[TYPE1],[SEQUENCE] ) " +
		"VALUES ( ?,?,?,?,?,'Product',0)";
	Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);

	if (_olecmd.ExecuteNonQuery() != 1)
		throw new ApplicationException ("Expected row to be added to 'Product'");
	__sequence = 0;
	__database = true;
	__changed = false;
}

/// <summary>
/// Deletes the product's supplier links, then its row if SEQUENCE still matches.
/// </summary>
public virtual void _Delete (DataAccessTransaction _transaction)
{
	if (!__database)
		throw new ApplicationException("Product has not been read, or has already been deleted");
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	OleDbCommand _oleins = new OleDbCommand ();
	_oleins.Connection = _olext.Connection;
	_oleins.Transaction = _olext.Transaction;
	_oleins.CommandText = "DELETE FROM [SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS] WHERE ([SUPPLIER_PRODUCTS_PRODUCT_SUPPLIERS].[PRODUCT] = ?)";
	Trace.WriteLineIf (DalsatoTrace.SQL, _oleins.CommandText);
	_oleins.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
	// The count is not checked because a product may have no links.
	_oleins.ExecuteNonQuery();

	_oleins = new OleDbCommand ();
	_oleins.Connection = _olext.Connection;
	_oleins.Transaction = _olext.Transaction;
	// For example, with __sequence 2 and the row's SEQUENCE at 3 after another update, no row
	// matches and the call throws.
	_oleins.CommandText = "DELETE FROM [PRODUCT] WHERE [ID] = ? AND [SEQUENCE] = ?";
	Trace.WriteLineIf (DalsatoTrace.SQL, _oleins.CommandText);
	_oleins.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
	_oleins.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
	if (_oleins.ExecuteNonQuery() != 1)
		throw new ApplicationException ("Expected Product to be deleted (" + _ID.IntegerValue + ")'");
	// With __database false, a later _Save queues an INSERT.
	__database = false;
	__original = null;
	__sequence = -1;
}

protected virtual void _Save (DataAccessTransaction _transaction)
{
	// The choice rests only on __database, not on __changed.
	if (!__database)
		_transaction.QueueDataObject (this, OperationType.INSERT);
	else
		_transaction.QueueDataObject (this, OperationType.UPDATE);
}

public virtual void _Update (DataAccessTransaction _transaction)
{
	if (!_Validate (_transaction))
		throw new ApplicationException ("Product validation errors: " + ValidationErrors);
	OleDbDataAccessTransaction _olext = (OleDbDataAccessTransaction)_transaction;

	OleDbCommand _olecmd = new OleDbCommand ();
	_olecmd.Parameters.Add("@CODE", OleDbType.VarWChar, 8).Value = _Code_ == null ? (object)DBNull.Value : _Code_;
	_olecmd.Parameters.Add("@NAME1", OleDbType.VarWChar, 64).Value = _Name_ == null ? (object)DBNull.Value : _Name_;
	_olecmd.Parameters.Add("@BUY_PRICE", OleDbType.Currency).Value = _BuyPrice_Specified ? (object)_BuyPrice_ : DBNull.Value;
	_olecmd.Parameters.Add("@SELL_PRICE", OleDbType.Currency).Value = _SellPrice_Specified ? (object)_SellPrice_ : DBNull.Value;
	// Parameter order follows the SET list, then the WHERE clause. For example, __sequence 4
	// writes SEQUENCE 5 WHERE SEQUENCE = 4.
	_olecmd.Parameters.Add("@NEW_SEQUENCE", OleDbType.Integer).Value = __sequence + 1;
	_olecmd.Parameters.Add("@ID", OleDbType.Integer).Value = _ID.IntegerValue;
	_olecmd.Parameters.Add("@SEQUENCE", OleDbType.Integer).Value = __sequence;
	_olecmd.Connection = _olext.Connection;
	_olecmd.Transaction = _olext.Transaction;

	_olecmd.CommandText = "UPDATE [PRODUCT] SET [CODE] = ?, [NAME1] = ?, [BUY_PRICE] = ?, [SELL_PRICE] = ?, [SEQUENCE] = ? " +
		" WHERE [ID] = ? AND [SEQUENCE] = ?";
	Trace.WriteLineIf (DalsatoTrace.SQL, _olecmd.CommandText);
	// No matching row, because the row was changed or deleted elsewhere, throws and leaves
	// __sequence unchanged.
	if (_olecmd.ExecuteNonQuery() != 1)
		throw new ApplicationException ("Expected row to be updated to 'Product'");
	// Keeps __sequence equal to the value just written, so the next update or delete matches the
	// row.
	__sequence++;
	__database = true;
	__changed = false;
}

public virtual void _UpdateReferences (DataAccessTransaction _transaction)
{
}

public virtual void _DeleteReferences (DataAccessTransaction _transaction)
{
	Suppliers.Clear ();
}

public virtual void _GetDependencies (ArrayList result)
{
	// No duty DependsOn fields defined for class 'Product'
}

// Finalize references - e.g. write out collection data
public virtual void _FinalizeReferences (DataAccessTransaction _transaction)
{
	// Link rows are written through the supplier side's UpdateReference_Products with this
	// product's ID. SynchPoint is called only after that write completes.
	if (_Suppliers_ != null && _Suppliers_.Changed)
	{
		Supplier.UpdateReference_Products (_transaction, _Suppliers_, _ID);
		_Suppliers_.SynchPoint();
	}
}

/// <summary>
/// Fields are set directly, bypassing the setters, so loading does not mark the object as changed.
/// A null price clears its Specified flag and leaves the old value in place.
/// </summary>
protected virtual void _Load (DataRow row)
{
	_Code_ = row.IsNull("CODE") ? null : Convert.ToString(row["CODE"]);
	_Name_ = row.IsNull("NAME1") ? null : Convert.ToString(row["NAME1"]);
	_BuyPrice_Specified = !row.IsNull("BUY_PRICE");
	if (_BuyPrice_Specified)
		_BuyPrice_ = Convert.ToDecimal(row["BUY_PRICE"]);
	_SellPrice_Specified = !row.IsNull("SELL_PRICE");
	if (_SellPrice_Specified)
		_SellPrice_ = Convert.ToDecimal(row["SELL_PRICE"]);
	// SEQUENCE must be present because the update and delete checks depend on it.
	if (row.IsNull("SEQUENCE"))
		throw new ApplicationException ("SEQUENCE column is null");
	__sequence = Convert.ToInt32(row["SEQUENCE"]);
	__database = true;
}

}
}
