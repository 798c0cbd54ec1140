/*
 * Maps orders onto ORDER1 rows and keeps each object in step with the transaction it is used in.
 * OrderID wraps the integer key, with 0 meaning not yet assigned. An Order holds its editable
 * fields in 'current' and the last state read or written in 'original'. Load and _Insert call
 * UpdateOriginal, which saves a snapshot in the transaction once and restores it through
 * TransactionComplete on rollback. _Delete removes the order's ORDER_LINE rows and then its own
 * row, checked against the stored _SEQUENCE, and DeleteRollback brings the object back if that
 * transaction rolls back.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;

namespace Dalsato.Sample
{
#region OrderID - key of an ORDER1 row
public class OrderID
{
    /// <summary>
    /// 0 is the not-defined value; IsNotDefined, IsDefined and ToString all test for it.
    /// </summary>
    protected int value = 0;

    public OrderID() {}
    internal OrderID(int v) { value = v; }

    public bool IsNotDefined { get { return value == 0; } }
    public bool IsDefined { get { return value != 0; } }
    protected internal int IntegerValue { get { return value; } }

    /// <summary>
    /// The hash is the key itself, consistent with Equals comparing only value.
    /// </summary>
    public override int GetHashCode() { return value; }
    public override bool Equals(object obj) { return obj is OrderID && ((OrderID)obj).value == value; }
    public static bool operator ==(OrderID a, OrderID b)
    {
        // Two nulls are equal and a null never equals an ID. The casts to object keep this test
        // from calling the operator again.
        if((object)a == null || (object)b == null) return (object)a == (object)b;
        return a.value == b.value;
    }
    public static bool operator !=(OrderID a, OrderID b) { return !(a == b); }
    /// <summary>
    /// Gives "Order:17" for key 17, or "Order:NotDefined" for 0.
    /// </summary>
    public override string ToString() { return "Order:" + (value == 0 ? "NotDefined" : value.ToString()); }
}
#endregion

#region Order - object for holding database entries for ORDER1
/// <summary>
/// Persistence object for one ORDER1 row, in the pattern of Product: 'current' holds edits and
/// 'original' the last state read or written; every call takes the caller's transaction. Its lines
/// are the ORDER_LINE rows that name it, read by LoadData.
/// </summary>
[Serializable()]
public class Order
{
protected OrderID _id = null;
/// <summary>
/// The property setters change 'current'. 'original' mirrors the row as last read or written and
/// supplies the _SEQUENCE that _Delete checks.
/// </summary>
private _Order current = new _Order();
private _Order original = null;
protected bool _HasBeenRead = false;
protected bool _DataLoaded = false;
/// <summary>
/// Handle from trn.SaveData for the pre-transaction snapshot, or -1 while no transaction is being
/// tracked.
/// </summary>
private int trndata = -1;
private OrderLineCollection _OrderLines;

// For restoring the object if a delete is rolled back
private int tdel_original = -1;
/// <summary>
/// Handles of the state and ID saved by _Delete; -1 when no delete is waiting for its transaction
/// to end.
/// </summary>
private int tdel_id = -1;

public Order()
{
    // The collection keeps this order as owner, so Add can point each new line at it.
    _OrderLines = new OrderLineCollection(this);
}

public Order(OrderID id) : this()
{
    _id = id;
}

protected virtual void _CreateId()
{
    _id = new OrderID( DataAccessController.NextID );
}

[System.Xml.Serialization.XmlIgnoreAttribute()]
public OrderID _ID
{
    get
    {
        // Reading _ID on an order with no key draws one from DataAccessController.NextID, so a new
        // order gets its key on first use.
        if(_id == null || _id.IsNotDefined) _CreateId();
        return _id;
    }
}

/// <summary>Gets or sets the 'Code' property</summary>
public int Code
{
    get { return current._Code; }
    // Only 'current' changes; 'original' stays as it was until UpdateOriginal copies current into
    // it.
    set { current._Code = value; }
}

/// <summary>The order's lines; those of a stored order are read by LoadData.</summary>
public OrderLineCollection OrderLines
{
    get { return _OrderLines; }
}

/// <summary>
/// Sum over the lines of quantity times the product's price, plus the line's shipping; the lines'
/// products must be loaded (LoadData).
/// </summary>
public decimal Total
{
    get
    {
        decimal total = 0;
        // An order with no lines totals 0.
        foreach(OrderLine line in _OrderLines)
        {
            Product p = line.Product.Get();
            // LoadData loads each line's product; a line whose Get returns null stops the sum with
            // an exception.
            if(p == null) throw new ApplicationException("Product of order line not loaded - call LoadData first");
            // Shipping is added once per line, not per unit: quantity 2 at price 10.00 with
            // shipping 1.50 adds 21.50.
            total += line.Quantity * p.Price + line.Shipping;
        }
        return total;
    }
}

public override string ToString()
{
    return Code.ToString();
}

protected virtual void UpdateOriginal(DataAccessTransaction trn)
{
    // The state before the transaction is kept once, and restored if it rolls back.
    if(trndata == -1) {
        // If there is no original yet, a copy of current is saved instead. The handler is attached
        // once, together with this first snapshot.
        trndata = trn.SaveData(original == null ? current.GetCopy() : original);
        trn.TransactionComplete += new DataAccessTransactionEventHandler( TransactionComplete );
    }
    // Every call refreshes original to match current, which is now the stored state.
    original = current.GetCopy();
}

private void TransactionComplete(object sender, DataAccessTransactionEventArgs e)
{
    DataAccessTransaction trn = (DataAccessTransaction)sender;
    // Only a rollback restores the snapshot. On commit or rollback the handle is cleared and the
    // handler removed, so the next transaction saves a new snapshot.
    if(!e.commit && trndata != -1) {
        original = (_Order)trn.LoadData(trndata);
        current = original.GetCopy();
    }
    trndata = -1;
    // A new delegate for the same method and target compares equal to the one added earlier, so
    // this removes it.
    trn.TransactionComplete -= new DataAccessTransactionEventHandler( TransactionComplete );
}

public static Order Read(DataAccessTransaction trn, OrderID id)
{
    // _Read already refuses more than one row; no row gives null.
    Order[] oo = Load(trn, _Read(trn, id));
    if(oo.Length > 1) throw new ApplicationException("Found more than one matching row");
    if(oo.Length == 0) return null;
    return oo[0];
}

public static Order[] ReadAll(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Order.ReadAll()" ));
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)trn;
    // Only rows typed 'Order' are read, because Load would throw on any other type.
    OleDbCommand sl_Order__ReadAll = new OleDbCommand("SELECT * FROM [ORDER1] WHERE ([_TYPE] IN ( 'Order' ))", _trn.Connection, _trn.Transaction);
    Order[] re = Load(trn, Fill(sl_Order__ReadAll));
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Order.ReadAll()" ));
    return re;
}

/// <summary>
/// Reads the order's lines and each line's product.
/// </summary>
public virtual void LoadData(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Order.LoadData()" ));
    // Replaces the collection with the ORDER_LINE rows naming this order's ID, so lines added but
    // not stored drop out. An order without a key gets one from _ID and finds no lines.
    _OrderLines.Replace(OrderLine.ReadOrder(trn, _ID));
    // Each line's product is loaded as well, which Total needs.
    foreach(OrderLine line in _OrderLines) line.Product.LoadData(trn);
    _DataLoaded = true;
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Order.LoadData()" ));
}

public virtual void Insert(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Order.Insert()" ));
    _Insert(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Order.Insert()" ));
}

public virtual void Delete(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "Order.Delete()" ));
    _Delete(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "Order.Delete()" ));
}

internal static Order[] Load(DataAccessTransaction trn, DataRowCollection rows)
{
    ArrayList ll = new ArrayList();
    foreach(DataRow row in rows)
    {
        if(row.IsNull("_ID")) throw new ApplicationException("ID must be specified");
        if(row.IsNull("_TYPE")) throw new ApplicationException("Type must be specified");
        // Trim makes a space-padded 'Order' still match.
        if(Convert.ToString(row["_TYPE"]).Trim() != "Order")
            throw new ApplicationException("Unrecognised type '" + Convert.ToString(row["_TYPE"]).Trim() + "'");
        Order re = new Order(new OrderID(Convert.ToInt32(row["_ID"])));
        re._Load(row);
        // Registers the new object with trn, so a rollback puts it back to the row as read.
        re.UpdateOriginal(trn);
        ll.Add(re);
    }
    return (Order[])ll.ToArray(typeof(Order));
}

internal static DataRowCollection Fill(OleDbCommand cmd)
{
    Trace.WriteLineIf( DalsatoTrace.SQL, cmd.CommandText );
    DataSet ds = new DataSet();
    new OleDbDataAdapter(cmd).Fill(ds);
    // A command that returns no result set throws here; an empty table gives an empty collection.
    if(ds.Tables.Count == 0) throw new Exception("Table not returned");
    return ds.Tables[0].Rows;
}

protected static DataRowCollection _Read(DataAccessTransaction _transaction, OrderID id)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    OleDbCommand sl_Order__Read = new OleDbCommand("SELECT * FROM [ORDER1]  WHERE [_ID] = ?", _trn.Connection, _trn.Transaction);
    sl_Order__Read.Parameters.Add("@_ID",OleDbType.Integer ).Value = id.IntegerValue;
    DataRowCollection rows = Fill(sl_Order__Read);
    // More than one row for one _ID is treated as a broken database.
    if(rows.Count > 1) throw new Exception("Too many rows returned (BUGCHECK)");
    return rows;
}

protected virtual void _Insert(DataAccessTransaction _transaction)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    // The row starts at _SEQUENCE 0 with type 'Order'. No lines are written here; each OrderLine
    // is inserted on its own.
    OleDbCommand il_Order__Add = new OleDbCommand("INSERT INTO [ORDER1] ([_ID],[_TYPE],[_SEQUENCE],[CODE] ) VALUES ( ?,'Order',0,?)", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, il_Order__Add.CommandText );
    // Bound by position: _ID, then CODE, in the order of the ?s.
    il_Order__Add.Parameters.Add("@_ID",OleDbType.Integer ).Value = _ID.IntegerValue;
    il_Order__Add.Parameters.Add("@CODE",OleDbType.Integer ).Value = current._Code;
    if(il_Order__Add.ExecuteNonQuery() != 1) throw new ApplicationException("Expected row to be added to 'Order'");
    current.__sequence = 0;
    // current, with sequence 0, becomes original, and the pre-insert state is saved for rollback.
    // _HasBeenRead then allows _Delete.
    UpdateOriginal(_transaction);
    _HasBeenRead = true;
}

/// <summary>
/// Deletes the order's lines, then the order if its row is unchanged since read.
/// </summary>
protected internal virtual void _Delete(DataAccessTransaction _transaction)
{
    // An order that was neither read nor inserted, or is already deleted, has no row to remove.
    if(!_HasBeenRead) throw new ApplicationException("Order has not been read, or has already been deleted");
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    // Lines go first, with no row count check, so an order without lines deletes without error.
    OleDbCommand dl_OrderLine__Delete = new OleDbCommand("DELETE FROM [ORDER_LINE] WHERE [ORDER1] = ?", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, dl_OrderLine__Delete.CommandText );
    dl_OrderLine__Delete.Parameters.Add("@ID",OleDbType.Integer ).Value = _ID.IntegerValue;
    dl_OrderLine__Delete.ExecuteNonQuery();

    OleDbCommand dl_Order__Delete = new OleDbCommand("DELETE FROM [ORDER1]  WHERE [_ID] = ? AND [_SEQUENCE] = ?", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, dl_Order__Delete.CommandText );
    dl_Order__Delete.Parameters.Add("@ID",OleDbType.Integer ).Value = _ID.IntegerValue;
    // Using the original sequence makes the delete fail if the row changed since it was read. By
    // then the line delete above has already run in the same transaction.
    dl_Order__Delete.Parameters.Add("@SEQUENCE",OleDbType.Integer ).Value = original.__sequence;
    if(dl_Order__Delete.ExecuteNonQuery() != 1) throw new ApplicationException("Expected Order to be deleted (" + _ID.IntegerValue + ")'");
    // State and ID are saved only on the first delete in a transaction; DeleteRollback puts them
    // back if that transaction rolls back.
    if(tdel_original == -1) {
        tdel_original = _transaction.SaveData(original);
        tdel_id = _transaction.SaveData(_id);
        _transaction.TransactionComplete += new DataAccessTransactionEventHandler( DeleteRollback );
    }
    _HasBeenRead = false;
    // The object is emptied and _id cleared, so a later read of _ID would assign a new key.
    original = null;
    current = new _Order();
    _OrderLines.Replace(new OrderLine[0]);
    _id = null;
}

private void DeleteRollback(object sender, DataAccessTransactionEventArgs e)
{
    DataAccessTransaction trn = (DataAccessTransaction)sender;
    // On rollback the row exists again, so state, ID and _HasBeenRead return. The lines cleared by
    // _Delete are not put back; LoadData reads them again.
    if(!e.commit && tdel_original != -1) {
        original = (_Order)trn.LoadData(tdel_original);
        current = original.GetCopy();
        _id = (OrderID)trn.LoadData(tdel_id);
        _HasBeenRead = true;
    }
    // Cleared on commit too, so a later delete saves afresh.
    tdel_original = -1;
    tdel_id = -1;
    trn.TransactionComplete -= new DataAccessTransactionEventHandler( DeleteRollback );
}

protected virtual void _Load(DataRow row)
{
    // A NULL CODE loads as 0.
    current._Code = row.IsNull("CODE") ? 0 : Convert.ToInt32(row["CODE"]);
    // _SEQUENCE is required because _Delete checks it.
    if(row.IsNull("_SEQUENCE")) throw new ApplicationException("SEQUENCE column is null");
    current.__sequence = Convert.ToInt32(row["_SEQUENCE"]);
    _HasBeenRead = true;
}

/// <summary>
/// Plain field holder, copied for 'original' and for rollback.
/// </summary>
[Serializable()]
protected class _Order
{
    protected internal int __sequence;
    protected internal int _Code;

    internal _Order GetCopy()
    {
        // A shallow copy is a full copy here, since every field is an int.
        return (_Order)MemberwiseClone();
    }
}
}
#endregion
}
