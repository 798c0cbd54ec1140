/*
 * Maps one PRODUCT table row to an editable object over OleDb, keeping a current field set for
 * edits and an original snapshot of the last database read or write. Static Read methods run a
 * SELECT and pass the rows to Load, which builds objects and snapshots them. Insert, Update and
 * Delete validate where needed, write within the caller's transaction, then refresh the snapshot.
 * UpdateOriginal and _Delete store the prior state in that transaction and subscribe to
 * TransactionComplete, so a rollback puts the object back as it was. Changed compares current with
 * original, and Cancel copies original back over current.
 */
using Dalsato.Sample;
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Runtime.Serialization;


namespace Dalsato.Sample
{
#region Product - object for holding database entries for PRODUCT
/// <summary>
/// Every field value sits in a nested _Product instance, so snapshotting, cancelling and restoring
/// swap or copy whole instances instead of single fields.
/// </summary>
[Serializable()]
public class Product : ISerializable
{

#region Private variables & object initialisation
// Extended data
protected ProductID _id = null;

public override int GetHashCode()
{
    return current.GetHashCode();
}

/// <summary>
/// Two products are equal when their ids pass the check below and their current field sets match
/// under _Product.Equals, which ignores the row sequence number.
/// </summary>
public override bool Equals(object obj)
{
    if(!(obj is Product)) return false;
    Product o = (Product)obj;
    if(_id != o._id) return false;
    return current.Equals(o.current);
}

// Private variables for field storage
private _Product _current = null;
/// <summary>
/// Copy of the field values as last read from or written to the database; null for an object that
/// was never loaded or saved, or was deleted.
/// </summary>
private _Product _original = null;

// State information for this object
protected bool _HasBeenRead = false;  // Has the object been read from database?

/// <summary>
/// A handle from DataAccessTransaction.SaveData for the pre-transaction snapshot, or -1 when none
/// is held; it doubles as the flag that the TransactionComplete handler is attached.
/// </summary>
private int trndata = -1;       // used to store 'original' in case of rollback
/// <summary>
/// Replaced by the parameterless _Validate overload, which Insert and Update call, so it holds the
/// errors of the last write attempt.
/// </summary>
private ValidationErrorCollection _errors = new ValidationErrorCollection(); // contains last _Validate() set of errors

protected bool _ToStringLoaded = false; // Is the ToString value loaded
protected bool _DataLoaded = false;     // Is the LoadData method called

// For restoring the object if a delete is rolled back
private int tdel_original = -1; 
/// <summary>
/// Each holds a SaveData handle, -1 meaning nothing saved; _Delete fills all three together and
/// DeleteRollback clears them together.
/// </summary>
private int tdel_current = -1;
private int tdel_id = -1;            

// Object initialisation
public Product()
{
    original = null;        // ??? important to use property reference
    // A new object starts with an empty field set and no original, so Changed reports true until
    // it is inserted.
    current = new _Product();
    }

public Product(ProductID id)
{
    original = null;        // ??? important to use property reference
    current = new _Product();
    // The id is taken as given; it is not checked against the database until a read or write uses
    // it.
    _id = id;
}

// ID Creator method (overide this)
protected virtual void _CreateId()
{
    // Default id source for new objects; a derived class can override this to supply ids another
    // way.
    _id = new ProductID( DataAccessController.NextID );
}

// ID property
[System.Xml.Serialization.XmlIgnoreAttribute()]
public ProductID _ID
{
    get 
    {
        // Reading _ID on an object with no defined id assigns a fresh one, so _Insert, which reads
        // _ID, always sends a defined id.
        if(_id == null || _id.IsNotDefined) _CreateId();
        return _id;
    }
    set
    {
        _id = value;
    }
}          

#endregion
/// <summary>
/// Plain accessors over the backing fields; other code may replace the whole instance through them,
/// so any cached reference to the old instance stops tracking the object.
/// </summary>
protected _Product current
    {
    get
        {
        return this._current;
        }
    set
        {
        this._current = value;
        }
    }

protected _Product original
    {
    get
        {
        return this._original;
        }
    set
        {
        this._original = value;
        }
    }

#region Cancel/Refresh/IsChanged support

/// <summary> 
/// Return a value indicating whether the data has been read from the database
/// </summary>
public bool HasBeenRead()
{
    return this._HasBeenRead;
}

/// <summary> 
/// Return a value indicating whether the data has been changed since the last database read/write operation
/// </summary>
public bool Changed()
{
    // Null on exactly one side counts as a change, for example a new object whose original is
    // still null.
    if(current == null) {
        if(original != null) return true;
    } else {
        if(original == null) return true;
    }
    if(current == null && original == null) return false;
    // Both sides non-null here; _Product.Equals skips __sequence, so a differing sequence alone
    // does not mark the object changed.
    return (!current.Equals(original));
}

    /// <summary>
    /// Updates 'original' property from current, also ensure we will update 'original'
    /// if we abort a transaction - eg reset the current object back to the original.
    /// </summary>
    protected virtual void UpdateOriginal(DataAccessTransaction trn)
    {
        // Trndata guards against needlessly making copies on multiple UpdateOriginals
        // per transaction - also is used to indicate that the event has been added
        // TransactionComplete: Look after rollbacks, and transaction cleanliness
        if(trndata == -1) {
            // With no original yet, the current values are stored as the rollback state; otherwise
            // the existing original is, so a rollback goes back to the state before this
            // transaction's first write.
            if(original == null) {
                trndata = trn.SaveData(current.GetCopy());
            } else { 
                trndata = trn.SaveData(original);
            }
            // Attached once per transaction thanks to the trndata guard, so several writes in one
            // transaction add one handler and one saved copy.
            trn.TransactionComplete += new DataAccessTransactionEventHandler( TransactionComplete );
        }
        // A copy, not the same instance, so later edits to current leave the snapshot untouched
        // and Changed can detect them.
        original = current.GetCopy();
    }

    /// <summary>
    /// On commit the saved handle is dropped; on rollback original is reloaded from the transaction
    /// and current becomes a copy of it, then the handler detaches in both cases.
    /// </summary>
    private void TransactionComplete(object sender, DataAccessTransactionEventArgs e)
    {
        if(e.commit) {
            trndata = -1;
            ((DataAccessTransaction)sender).TransactionComplete -= new DataAccessTransactionEventHandler( TransactionComplete );
        } else {
            if(trndata != -1) {
                // If the saved state was null, both original and current end up null after
                // rollback.
                original = (_Product)((DataAccessTransaction)sender).LoadData(trndata);
                if(original != null) {
                    current = original.GetCopy();
                } else {
                    current = null;
                }
                trndata = -1;
            }
            ((DataAccessTransaction)sender).TransactionComplete -= new DataAccessTransactionEventHandler( TransactionComplete );
        }
    }

/// <summary>
/// Cancel any changes to this object since the last database read/write operation
/// The 'current' property will be set to 'original'
/// You may call Refresh() to force a database reload
/// </summary>
public void Cancel()
    {
    // With no snapshot there is nothing to go back to, so current is reset to an empty field set
    // rather than null.
    if(original == null) {
        current = new _Product();
    } else {
        current = original.GetCopy();
    }
}

/// <summary> 
/// Re-read the data from the database, abort any current changes, Changed will be false after this call
/// </summary>
public virtual void Refresh(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Refresh()" ));

    // Unsaved edits block a refresh; an object whose original is null and whose id is set skips
    // the check, since it holds no loaded state to protect.
    if(original != null || _id == null) {
        if(Changed()) throw new ApplicationException("'Product' data has been changed, cannot refresh - call Cancel() first");
    }

    // Both sets are cleared before reading so _Load fills a fresh instance and UpdateOriginal
    // treats the reloaded values as the rollback state.
    original = null;
    current = new _Product();
    
    DataRowCollection rows = _Read(trn,_id);
    // _Read returns at most one row; an empty result means the row no longer exists, and the
    // object is left with empty fields and no original.
    if(rows.Count == 0) { _HasBeenRead = false; throw new ApplicationException("'Product' has been deleted");}
    _Load(rows[0]);
    // Makes original equal to the reloaded values, so Changed is false after a successful refresh.
    UpdateOriginal(trn);
    
    _DataLoaded = false; _ToStringLoaded = false;   // Refresh any data loaded
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Refresh()" ));
}
#endregion
#region Serialisable support
// Serialisable support
void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
{
    // Only the two field sets, the id and the read flag are written; transaction handles and
    // loaded flags are left out.
    info.AddValue("current", current);
    info.AddValue("original", original);
    info.AddValue("id", _id);
    info.AddValue("readflag", _HasBeenRead);
}
private Product(SerializationInfo info, StreamingContext context)
{
    // Every field is reset first because a serialization constructor skips field initialisers; a
    // deserialized object holds no transaction handles and is not subscribed to any transaction.
    _current = null;
    _original = null;
    _HasBeenRead = false;
    trndata = -1;
    _errors = new ValidationErrorCollection();
    _ToStringLoaded = false;
    _DataLoaded = false;
    tdel_original = -1;
    tdel_current = -1;
    tdel_id = -1;
    // The stored field sets are rebuilt through _Product's own serialization constructor.
    current = (_Product)info.GetValue("current", typeof(_Product));
    original = (_Product)info.GetValue("original", typeof(_Product));
    _id = (ProductID)info.GetValue("id", typeof(ProductID));
    _HasBeenRead = (bool)info.GetValue("readflag", typeof(bool));
}
#endregion
#region Generated fields - Variables 
#region Generated fields - Properties
/// <summary>Gets or sets the 'Name' property</summary>
public string Name
{
    get
    {
        return current._Name;
    }
    set
    {
        // Name has no Specified flag; a null name is written to the database as NULL.
        current._Name = value;
    }
}


/// <summary>Gets or sets the 'Category' property</summary>
public ProductCategory Category
{
    get
    {
        return current._Category;
    }
    set
    {
        // Assigning a category also marks it specified, which Validate requires before insert or
        // update.
        current._Category = value;
        current._CategorySpecified = true;
    }
}

/// <summary>
/// Tells whether a value has been specified for the property Category - this can be set 
/// to false to change value to null in the database
/// </summary>
public bool CategorySpecified
{
    get
    {
        return current._CategorySpecified;
    }
    set
    {
        // Setting this to false makes Validate report a missing category and makes Insert and
        // Update throw, since the column must not be NULL.
        current._CategorySpecified = value;
    }
}

/// <summary>Gets or sets the 'Price' property</summary>
public decimal Price
{
    get
    {
        return current._Price;
    }
    set
    {
        current._Price = value;
        // Assigning a price marks it specified; with the flag false, Insert and Update write NULL
        // for PRICE.
        current._PriceSpecified = true;
    }
}

/// <summary>
/// Tells whether a value has been specified for the property Price - this can be set 
/// to false to change value to null in the database
/// </summary>
public bool PriceSpecified
{
    get
    {
        return current._PriceSpecified;
    }
    set
    {
        current._PriceSpecified = value;
    }
}

/// <summary>Gets or sets the 'Description' property</summary>
public string Description
{
    get
    {
        return current._Description;
    }
    set
    {
        current._Description = value;
    }
}

#endregion
#endregion
#region Validation methods
/// <summary>Validate all fields within the object</summary>
public ValidationErrorCollection Validate(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Validate()" ));
    // Errors go into a new collection; the stored ValidationErrors are not updated by this
    // overload.
    ValidationErrorCollection errors = new ValidationErrorCollection();
    _Validate(trn, errors);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Validate()" ));
    return errors;
}

/// <summary>Validate all fields within the object, store the last set of validate errors</summary>
public bool Validate(DataAccessTransaction trn, ValidationErrorCollection errors)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Validate()" ));
    // Errors are appended to the caller's collection, and the result is false if that collection
    // already held entries before this call.
    bool r = _Validate(trn, errors);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Validate()" ));
    return r;
}

/// <summary>Returns the last set of ValidateErrors (only set for editable fields)</summary>
public ValidationErrorCollection ValidationErrors
{
    get
    {
        return _errors;
    }
}

/// <summary>
/// Insert and Update come through here, which replaces the stored ValidationErrors with this run's
/// results.
/// </summary>
protected bool _Validate(DataAccessTransaction trn)
{
    _errors = new ValidationErrorCollection();
    return _Validate(trn, _errors);
}

protected virtual bool _Validate(DataAccessTransaction trn, ValidationErrorCollection errors)
{
    ValidateFields(trn, errors);
    // True only when the collection is empty after field checks, counting entries added before the
    // call.
    if(errors.Count == 0) return true;
    return false;
}

private void ValidateFields(DataAccessTransaction trn, ValidationErrorCollection errors)
{
    // Null Name and Description pass; the limits of 32 and 1024 match the sizes given to the
    // matching SQL parameters.
    if(current._Name != null && current._Name.Length > 32)        errors.Add("Field 'Name' must be less than 32 characters long");

    // Category is the one required field; Price may stay unspecified.
    if(!current._CategorySpecified)        errors.Add("Field 'Category' must have a value");

    if(current._Description != null && current._Description.Length > 1024)        errors.Add("Field 'Description' must be less than 1024 characters long");

}
#endregion
#region ToString, _ToString support
// ToString support method
public string _ToString
{
    get
    {
        return ToString();
    }
    set
    {
    }
}
public override string ToString()
{
    // Name is left-aligned in 32 characters and the price uses a literal dollar sign with grouping
    // and two decimals; for example Name "Bolt" and Price 1234.5 give "Bolt" padded to 32
    // characters, then " $1,234.50".
    string tsfmt = "{0,-32} {1:$#,##0.00}";
    string re = String.Format(tsfmt, Name==null?"":Name, Price );
    return re;
}

internal virtual void LoadToString(DataAccessTransaction trn)
{
    // Stores the formatted text in the id's Description when the id is defined, so code holding
    // only the id can show the product.
    if(!_ToStringLoaded) _ToStringLoaded = true;
    if(_id != null && !_id.IsNotDefined) _id.Description = ToString();
}
#endregion
#region Various support methods
public static Product Read(DataAccessTransaction trn, ProductID id)
{
    DataRowCollection rows = _Read(trn, id);
    Product[] pp = Load(trn, rows);
    // _Read already rejects more than one row, so this mainly guards Load; an empty result returns
    // null instead of throwing.
    if(pp.Length > 1) throw new ApplicationException("Found more than one matching row");
    if(pp.Length == 0) return null;
    return pp[0];
}

public static Product[] ReadAll(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.ReadAll()" ));
    DataRowCollection rows = _ReadAll(trn);
    Product[] re = Load(trn, rows);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.ReadAll()" ));
    return re;
}

public static Product ReadName(DataAccessTransaction trn, string _Name)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.ReadName()" ));
    DataRowCollection rows = _ReadName(trn, _Name);
    Product[] oo = Load(trn, rows);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.ReadName()" ));
    if(oo.Length > 1) throw new ApplicationException("Found more than one matching row");
    if(oo.Length == 0) return null;
    return oo[0];
}

public static Product[] ReadCategorySearch(DataAccessTransaction trn, ProductCategory _Category)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.ReadCategorySearch()" ));
    DataRowCollection rows = _ReadCategorySearch(trn, _Category);
    Product[] oo = Load(trn, rows);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.ReadCategorySearch()" ));
    return oo;
}

public static Product[] ReadProductSearch(DataAccessTransaction trn, string _Description)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.ReadProductSearch()" ));
    DataRowCollection rows = _ReadProductSearch(trn, _Description);
    Product[] oo = Load(trn, rows);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.ReadProductSearch()" ));
    return oo;
}

public static void LoadData(DataAccessTransaction trn, Product obj)
{
    obj._LoadData(trn); 
}

public virtual void LoadData(DataAccessTransaction trn)
{
    _LoadData(trn);
}

public static void Insert(DataAccessTransaction trn, Product obj)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Insert()" ));
    obj._Insert(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Insert()" ));
}

public virtual void Insert(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Insert()" ));
    _Insert(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Insert()" ));
}

public static void Update(DataAccessTransaction trn, Product obj)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Update()" ));
    obj._Update(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Update()" ));
}

public virtual void Update(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Update()" ));
    _Update(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Update()" ));
}

public static void Delete(DataAccessTransaction trn, Product obj)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Delete()" ));
    obj._Delete(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Delete()" ));
}

public virtual void Delete(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Product.Delete()" ));
    _Delete(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Product.Delete()" ));
}

#region Internal support methods
internal static Product[] Load(DataAccessTransaction trn, DataRowCollection rows)
{
    ArrayList ll = new ArrayList();
    foreach(DataRow row in rows)
    {
        // Every row must carry _ID and _TYPE, since the type picks the class to build and the id
        // becomes the object's ProductID.
        if(row.IsNull("_ID")) throw new ApplicationException("ID must be specified");
        if(row.IsNull("_TYPE")) throw new ApplicationException("Type must be specified");
        Product re = null;

        // Only the "Product" type value is accepted after trimming; any other value stops the
        // whole load with an exception.
        switch(Convert.ToString(row["_TYPE"]).Trim())
        {
            case "Product":
                Product c_PRODUCT = new Product(new ProductID(Convert.ToInt32(row["_ID"])));
                c_PRODUCT._Load(row);
                // The object is snapshotted at once so Changed is false for freshly read rows;
                // this also stores rollback data in the transaction and subscribes each loaded
                // object to its TransactionComplete.
                c_PRODUCT.UpdateOriginal(trn);
                re = c_PRODUCT;
                break;
            default:
                throw new ApplicationException("Unrecognised type '" + Convert.ToString(row["_TYPE"]).Trim() + "'"); 
        }
        if(re == null) throw new ApplicationException("Load result cannot be null");
        ll.Add(re);
    }
    // Copies the ArrayList into a typed array; an empty row collection gives an empty array.
    Product[] pp = new Product[ll.Count];
    for(int n=0;n<pp.Length;n++) pp[n] = (Product)ll[n];
    return pp;
}

protected static DataRowCollection _Read(DataAccessTransaction _transaction, ProductID id)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    // The transaction must be an OleDbDataAccessTransaction or the cast throws; commands run on
    // its connection and transaction so reads see uncommitted writes made in it.
    OleDbCommand sl_Product__Read = new OleDbCommand("SELECT * FROM [PRODUCT]  WHERE [_ID] = ?", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, sl_Product__Read.CommandText );
    OleDbParameter job1 = sl_Product__Read.Parameters.Add("@_ID",OleDbType.Integer );
    job1.Value = id.IntegerValue;
    OleDbDataAdapter da = new OleDbDataAdapter(sl_Product__Read);
    DataSet ds = new DataSet();
    da.Fill(ds);
    // An id lookup yields zero or one row; more than one is treated as an error instead of picking
    // one.
    if(ds.Tables.Count == 0) throw new Exception("Table not returned");
    // shouldnt happen for reads by ID, if there are more than one row then something is wrong
    if(ds.Tables[0].Rows.Count > 1) throw new Exception("Too many rows returned (BUGCHECK)");
    return ds.Tables[0].Rows;
}

protected static DataRowCollection _ReadAll(DataAccessTransaction _transaction)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    OleDbCommand sl_Product__ReadAll = new OleDbCommand("SELECT * FROM [PRODUCT] WHERE ([_TYPE] IN ( 'Product' ))", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, sl_Product__ReadAll.CommandText );
    OleDbDataAdapter da = new OleDbDataAdapter(sl_Product__ReadAll);
    DataSet ds = new DataSet();
    da.Fill(ds);
    if(ds.Tables.Count == 0) throw new Exception("Table not returned");
    return ds.Tables[0].Rows;
}

private static DataRowCollection _ReadName(DataAccessTransaction _transaction, string _Name)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    // Matches NAME1 exactly and only rows whose type is Product; ReadName throws if several rows
    // share the name.
    OleDbCommand sl_Product__ReadName = new OleDbCommand("SELECT [PRODUCT].* FROM [PRODUCT] WHERE [PRODUCT].[NAME1] = ? AND ([PRODUCT].[_TYPE] IN ( 'Product' ))", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, sl_Product__ReadName.CommandText );
    // A null name is sent as DBNull; with SQL equality that matches no rows.
    OleDbParameter job1 = sl_Product__ReadName.Parameters.Add("@NAME1",OleDbType.VarWChar ,32);
    if(_Name == null) job1.Value = System.DBNull.Value;
    else job1.Value = _Name;
    OleDbDataAdapter da = new OleDbDataAdapter(sl_Product__ReadName);
    DataSet ds = new DataSet();
    da.Fill(ds);
    if(ds.Tables.Count == 0) throw new Exception("Table not returned");
    return ds.Tables[0].Rows;
}

private static DataRowCollection _ReadCategorySearch(DataAccessTransaction _transaction, ProductCategory _Category)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    OleDbCommand sl_Product__ReadCategorySearch = new OleDbCommand("SELECT [PRODUCT].* FROM [PRODUCT] WHERE [PRODUCT].[CATEGORY] = ? AND ([PRODUCT].[_TYPE] IN ( 'Product' ))", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, sl_Product__ReadCategorySearch.CommandText );
    OleDbParameter job1 = sl_Product__ReadCategorySearch.Parameters.Add("@CATEGORY",OleDbType.VarWChar );
    job1.Value = _Category;
    OleDbDataAdapter da = new OleDbDataAdapter(sl_Product__ReadCategorySearch);
    DataSet ds = new DataSet();
    da.Fill(ds);
    if(ds.Tables.Count == 0) throw new Exception("Table not returned");
    return ds.Tables[0].Rows;
}

private static DataRowCollection _ReadProductSearch(DataAccessTransaction _transaction, string _Description)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
        OleDbCommand sl_Product__ReadProductSearch = new OleDbCommand("SELECT [PRODUCT].* FROM [PRODUCT] WHERE [PRODUCT].[DESCRIPTION1] LIKE ? AND ([PRODUCT].[_TYPE] IN ( 'Product' ))", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, sl_Product__ReadProductSearch.CommandText );
    OleDbParameter job1 = sl_Product__ReadProductSearch.Parameters.Add("@DESCRIPTION1",OleDbType.VarWChar ,1024);
    // A search string with no * or ? is wrapped to match anywhere, then * and ? become SQL % and
    // _; for example "bolt" becomes "%bolt%", while "b?lt*" becomes "b_lt%".
    if(_Description != null && _Description.IndexOf('*') == -1 && _Description.IndexOf('?') == -1)  _Description = "*" + _Description + "*";
    if(_Description == null) job1.Value = System.DBNull.Value;
    else job1.Value = _Description.Replace('*','%').Replace('?','_');
    OleDbDataAdapter da = new OleDbDataAdapter(sl_Product__ReadProductSearch);
    DataSet ds = new DataSet();
    da.Fill(ds);
    if(ds.Tables.Count == 0) throw new Exception("Table not returned");
    return ds.Tables[0].Rows;
}

protected virtual void _LoadData(DataAccessTransaction trn)
{
    // Only sets the flag here; overrides can load extra data, and Refresh clears the flag so that
    // data is loaded again.
    _DataLoaded = true;
    }

// Write methods
protected virtual void _Insert(DataAccessTransaction _transaction)
{
    // Validation runs before any SQL, so an invalid object never reaches the database and
    // ValidationErrors explains the failure.
    if(!_Validate(_transaction)) throw new ApplicationException("Product validation errors: " + ValidationErrors);

    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    // The type column is fixed to 'Product' and the sequence starts at 0, which is the default
    // __sequence of a new field set, so later updates can match it.
    OleDbCommand il_Product__Add = new OleDbCommand("INSERT INTO [PRODUCT] ([_ID],[_TYPE],[_SEQUENCE],[NAME1],[CATEGORY],[PRICE],[DESCRIPTION1] ) VALUES ( ?,'Product',0,?,?,?,?)", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, il_Product__Add.CommandText );
    OleDbParameter job1 = il_Product__Add.Parameters.Add("@_ID",OleDbType.Integer );
    // Reading _ID here creates an id when none is defined yet.
    job1.Value = _ID.IntegerValue;
    OleDbParameter job2 = il_Product__Add.Parameters.Add("@NAME1",OleDbType.VarWChar ,32);
    if(current._Name == null) job2.Value = System.DBNull.Value;
    else job2.Value = Convert.ToString(current._Name);
    OleDbParameter job3 = il_Product__Add.Parameters.Add("@CATEGORY",OleDbType.VarWChar );
    // A repeat of the validation rule, since the column must not be NULL.
    if(!current._CategorySpecified) throw new ApplicationException("Field 'Category' in 'Product' must not be null");
    job3.Value = Convert.ToString(current._Category);
    OleDbParameter job4 = il_Product__Add.Parameters.Add("@PRICE",OleDbType.Currency );
    // An unspecified price is written as NULL, whatever value _Price holds.
    if(!current._PriceSpecified) job4.Value = System.DBNull.Value;
    else job4.Value = Convert.ToDecimal(current._Price);
    OleDbParameter job5 = il_Product__Add.Parameters.Add("@DESCRIPTION1",OleDbType.VarWChar ,1024);
    if(current._Description == null) job5.Value = System.DBNull.Value;
    else job5.Value = Convert.ToString(current._Description);
    // Anything other than one affected row is treated as a failed insert.
    int rows = il_Product__Add.ExecuteNonQuery();
    if(rows != 1) throw new ApplicationException("Expected row to be added to 'Product'");
    // Hook for dependent writes, run before the snapshot so a failure there leaves original
    // unchanged.
    _UpdateReferences(_transaction);
    UpdateOriginal(_transaction);
    _HasBeenRead = true;
}

protected internal virtual void _Delete(DataAccessTransaction _transaction)
{
    if(!_HasBeenRead) throw new ApplicationException("Product has not been read, or has already been deleted");
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    {
        // Any ORDER_LINE row that points at this product blocks the delete, and the message
        // reports how many such rows exist.
        OleDbCommand dl__Product__Exists_OrderLine = new OleDbCommand("SELECT [PRODUCT] FROM [ORDER_LINE] WHERE [PRODUCT] = ?", _trn.Connection, _trn.Transaction);
        Trace.WriteLineIf( DalsatoTrace.SQL, dl__Product__Exists_OrderLine.CommandText );
        OleDbParameter job1 = dl__Product__Exists_OrderLine.Parameters.Add("@ID",OleDbType.Integer );
        job1.Value = _ID.IntegerValue;
        OleDbDataAdapter dl = new OleDbDataAdapter(dl__Product__Exists_OrderLine);
        DataSet ds = new DataSet();
        dl.Fill(ds);
        if(ds.Tables.Count == 0) throw new Exception("Table not returned");
        if(ds.Tables[0].Rows.Count > 0) throw new ApplicationException("There is a reference from 'Product in OrderLine' - cannot delete (" + ds.Tables[0].Rows.Count + ")");
    }
    // The row is matched by id and by the sequence last read, so a row changed by another writer
    // since then is not deleted and the row-count check below throws.
    OleDbCommand dl_Product__Delete = new OleDbCommand("DELETE FROM [PRODUCT]  WHERE [_ID] = ? AND [_SEQUENCE] = ?", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, dl_Product__Delete.CommandText );
    OleDbParameter job2 = dl_Product__Delete.Parameters.Add("@ID",OleDbType.Integer );
    job2.Value = _ID.IntegerValue;
    OleDbParameter job3 = dl_Product__Delete.Parameters.Add("@SEQUENCE",OleDbType.Integer );
    job3.Value = original.__sequence;
    int rows = dl_Product__Delete.ExecuteNonQuery();
    if(rows != 1) throw new ApplicationException("Expected Product to be deleted (" + _ID.IntegerValue + ")'");
    // Saved once per transaction: the values, field set and id are kept so DeleteRollback can
    // bring the object back if the transaction aborts.
    if(tdel_original == -1) {
        tdel_original = _transaction.SaveData(original);
        tdel_current = _transaction.SaveData(current);
        tdel_id = _transaction.SaveData(_id);
        _transaction.TransactionComplete += new DataAccessTransactionEventHandler( DeleteRollback );
    }
    // The object is emptied after deleting: no id, no original and a fresh field set, so a second
    // delete fails the read check at the top.
    _HasBeenRead = false;
    original = null;
    current = new _Product();   // Mark object as empty
    _id = null;
}

private void DeleteRollback(object sender, DataAccessTransactionEventArgs e)
{
    DataAccessTransaction trn = (DataAccessTransaction)sender;
    // On rollback the saved state comes back and the object counts as read again; on commit
    // nothing is restored.
    if(!e.commit && tdel_original != -1) {
        original = (_Product)trn.LoadData(tdel_original);
        current = (_Product)trn.LoadData(tdel_current);
        _id = (ProductID)trn.LoadData(tdel_id);
        _HasBeenRead = true;
        tdel_original = -1;
        tdel_current = -1;
        tdel_id = -1;
    }
    // Detaches in both outcomes so the handler runs at most once per transaction.
    trn.TransactionComplete -= new DataAccessTransactionEventHandler( DeleteRollback );
}

protected virtual void _Update(DataAccessTransaction _transaction)
{
    // Like Insert, validation failures throw before any SQL and leave ValidationErrors set.
    if(!_Validate(_transaction)) throw new ApplicationException("Product validation errors: " + ValidationErrors);
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    OleDbCommand ul_Product__Update = new OleDbCommand("UPDATE [PRODUCT] SET [_SEQUENCE] = ? ,[NAME1] = ? ,[CATEGORY] = ? ,[PRICE] = ? ,[DESCRIPTION1] = ?  WHERE [_ID] = ? AND [_SEQUENCE] = ?", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, ul_Product__Update.CommandText );
    // Optimistic concurrency: the new sequence is one more than the snapshot's, and checked
    // arithmetic throws OverflowException at int.MaxValue; for example a snapshot sequence of 4
    // writes 5 where the stored sequence is still 4.
    current.__sequence = checked(original.__sequence + 1);
    OleDbParameter job1 = ul_Product__Update.Parameters.Add("@_NEW_SEQUENCE",OleDbType.Integer );
    job1.Value = current.__sequence;
    OleDbParameter job2 = ul_Product__Update.Parameters.Add("@NAME1",OleDbType.VarWChar ,32);
    if(current._Name == null) job2.Value = System.DBNull.Value;
    else job2.Value = Convert.ToString(current._Name);
    OleDbParameter job3 = ul_Product__Update.Parameters.Add("@CATEGORY",OleDbType.VarWChar );
    if(!current._CategorySpecified) throw new ApplicationException("Field 'Category' in 'Product' must not be null");
    job3.Value = Convert.ToString(current._Category);
    OleDbParameter job4 = ul_Product__Update.Parameters.Add("@PRICE",OleDbType.Currency );
    if(!current._PriceSpecified) job4.Value = System.DBNull.Value;
    else job4.Value = Convert.ToDecimal(current._Price);
    OleDbParameter job5 = ul_Product__Update.Parameters.Add("@DESCRIPTION1",OleDbType.VarWChar ,1024);
    if(current._Description == null) job5.Value = System.DBNull.Value;
    else job5.Value = Convert.ToString(current._Description);
    OleDbParameter job6 = ul_Product__Update.Parameters.Add("@_ID",OleDbType.Integer );
    job6.Value = _ID.IntegerValue;
    // The WHERE clause uses the old sequence, so if another writer updated the row since it was
    // read, no row matches and the count check throws.
    OleDbParameter job7 = ul_Product__Update.Parameters.Add("@_OLD_SEQUENCE",OleDbType.Integer );
    job7.Value = original.__sequence;
    // Parameters bind by position in OleDb, so they are added in the order of the question marks
    // in the SQL text.
    int rows = ul_Product__Update.ExecuteNonQuery();
    if(rows != 1) throw new ApplicationException("Expected row to be updated to 'Product'");
    _UpdateReferences(_transaction);
    UpdateOriginal(_transaction);
    _HasBeenRead = true;
}

/// <summary>
/// Empty hook run after each successful insert or update, before the snapshot is refreshed.
/// </summary>
protected virtual void _UpdateReferences(DataAccessTransaction _transaction)
{
}

protected virtual void _Load(System.Data.DataRow row)
{
    if(row.IsNull("NAME1")) current._Name = null; else current._Name = Convert.ToString(row["NAME1"]);
    // CATEGORY must hold text that Enum.Parse accepts for ProductCategory; a NULL column becomes
    // an empty string, and Enum.Parse throws on it.
    current._Category = (ProductCategory)Enum.Parse(typeof(ProductCategory),Convert.ToString(row["CATEGORY"]));
    current._CategorySpecified = true;
    // A NULL PRICE leaves _Price at its previous value but unspecified, so it is written back as
    // NULL.
    if(row.IsNull("PRICE")) current._PriceSpecified = false;
    else {
        current._Price = Convert.ToDecimal(row["PRICE"]);
        current._PriceSpecified = true;
    }
    if(row.IsNull("DESCRIPTION1")) current._Description = null; else current._Description = Convert.ToString(row["DESCRIPTION1"]);
    // The sequence is required because Update and Delete match rows on it.
    if(row.IsNull("_SEQUENCE")) throw new ApplicationException("SEQUENCE column is null");
    current.__sequence = Convert.ToInt32(row["_SEQUENCE"]);
    _HasBeenRead = true;

}
#endregion
#endregion


#region Copy & Serialisation support
/// <summary>
/// Plain field container for one product row; Product keeps two of these, current and original, and
/// compares or copies them to track edits.
/// </summary>
[Serializable()]
protected class _Product : ISerializable
{
/// <summary>
/// Row version read from _SEQUENCE; copied and serialized but not compared by Equals.
/// </summary>
protected internal int    __sequence;

protected internal string _Name;
/// <summary>
/// Each Specified flag records whether the paired value-type field counts as set, which lets a
/// non-nullable field stand for a database NULL.
/// </summary>
protected internal bool   _CategorySpecified = false;
protected internal ProductCategory _Category;
protected internal bool   _PriceSpecified = false;
protected internal decimal _Price;
protected internal string _Description;


internal _Product()
{}

internal _Product GetCopy()
{
    _Product re = new _Product();
    _GetCopy(re);
    return re;
}

protected void _GetCopy(_Product cp)
{
   cp._Name = this._Name;
   cp._Category = this._Category;
   cp._CategorySpecified = this._CategorySpecified;
   cp._Price = this._Price;
   cp._PriceSpecified = this._PriceSpecified;
   cp._Description = this._Description;
   // Every field is copied, so a copy matches its source under Equals and keeps the same sequence
   // for later updates.
   cp.__sequence = this.__sequence;
}

#region ISerializable support
void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
{
    info.AddValue("_sequence", __sequence);
    info.AddValue("Name", _Name);
    info.AddValue("Category", _Category);
    info.AddValue("CategorySpecified", _CategorySpecified);
    info.AddValue("Price", _Price);
    info.AddValue("PriceSpecified", _PriceSpecified);
    info.AddValue("Description", _Description);
}

/// <summary>
/// Fields are read back under the same names GetObjectData writes.
/// </summary>
private _Product(SerializationInfo info, StreamingContext context)
{
    // Flags are reset before reading because a serialization constructor skips field initialisers.
    _CategorySpecified = false;
    _PriceSpecified = false;
    __sequence = (int)info.GetValue("_sequence", typeof(int));
    _Name = (string)info.GetValue("Name", typeof(string));
    _Category = (ProductCategory)info.GetValue("Category", typeof(ProductCategory));
    _CategorySpecified = (bool)info.GetValue("CategorySpecified", typeof(bool));
    _Price = (decimal)info.GetValue("Price", typeof(decimal));
    _PriceSpecified = (bool)info.GetValue("PriceSpecified", typeof(bool));
    _Description = (string)info.GetValue("Description", typeof(string));
}
#endregion
public override bool Equals(object obj)
{
    if(!(obj is _Product)) return false;
    _Product o = (_Product)obj;
    // Field-by-field comparison that leaves out __sequence; Product.Changed relies on it.
    if(_Name != o._Name) return false;
    if(_CategorySpecified != o._CategorySpecified) return false;
    if(_Category != o._Category) return false;
    if(_PriceSpecified != o._PriceSpecified) return false;
    if(_Price != o._Price) return false;
    if(_Description != o._Description) return false;
    return true;
}

public override int GetHashCode()
{
    return base.GetHashCode ();
}

}
#endregion

}
#endregion
}
