/*
 * Maps order lines onto ORDER_LINE rows; each row names its order in ORDER1 and its product in
 * PRODUCT. OrderLineID wraps the key as OrderID does, with 0 for not defined. OrderLineCollection
 * holds an order's lines: Add points a new line at the owning order, while Replace swaps in a
 * whole set as given. OrderLine keeps shipping and quantity in 'current' and 'original', as Order
 * does, and saves a snapshot in each transaction it joins so a rollback can restore it. Lines are
 * read by ID or by order through Load, and Insert writes them one at a time.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;

namespace Dalsato.Sample
{
#region OrderLineID - key of an ORDER_LINE row
public class OrderLineID
{
    /// <summary>
    /// 0 is the not-defined value tested by IsDefined, IsNotDefined and ToString.
    /// </summary>
    protected int value = 0;

    public OrderLineID() {}
    internal OrderLineID(int v) { value = v; }

    public bool IsNotDefined { get { return value == 0; } }
    public bool IsDefined { get { return value != 0; } }
    protected internal int IntegerValue { get { return value; } }

    public override int GetHashCode() { return value; }
    public override bool Equals(object obj) { return obj is OrderLineID && ((OrderLineID)obj).value == value; }
    public static bool operator ==(OrderLineID a, OrderLineID b)
    {
        // Two nulls are equal and a null never equals an ID. The casts to object keep this
        // operator from calling itself.
        if((object)a == null || (object)b == null) return (object)a == (object)b;
        return a.value == b.value;
    }
    public static bool operator !=(OrderLineID a, OrderLineID b) { return !(a == b); }
    public override string ToString() { return "OrderLine:" + (value == 0 ? "NotDefined" : value.ToString()); }
}
#endregion

#region OrderLineCollection - the lines of one order
/// <summary>
/// A line added here becomes a line of the owning order.
/// </summary>
[Serializable()]
public class OrderLineCollection : CollectionBase
{
    /// <summary>
    /// The order whose lines these are; Add writes it into each new line.
    /// </summary>
    private Order owner;

    internal OrderLineCollection(Order owner) { this.owner = owner; }

    public OrderLine this[int index] { get { return (OrderLine)List[index]; } }

    public int Add(OrderLine value)
    {
        // The line's order reference is set before the line is added. A null line throws here when
        // _Order is read.
        value._Order.Set(owner);
        return List.Add(value);
    }

    internal void Replace(OrderLine[] lines)
    {
        // Works on InnerList, so the lines' order references are left as they are and
        // CollectionBase's OnClear and OnInsert hooks do not run.
        InnerList.Clear();
        InnerList.AddRange(lines);
    }
}
#endregion

#region OrderLine - object for holding database entries for ORDER_LINE
/// <summary>
/// Persistence object for one ORDER_LINE row, in the pattern of Product: a quantity of a product,
/// with its shipping, in an order.
/// </summary>
[Serializable()]
public class OrderLine
{
protected OrderLineID _id = null;
/// <summary>
/// 'current' takes the setters; 'original' mirrors the row as last read or written.
/// </summary>
private _OrderLine current = new _OrderLine();
private _OrderLine original = null;
protected bool _HasBeenRead = false;
/// <summary>
/// Handle of this transaction's snapshot, or -1 when none is held.
/// </summary>
private int trndata = -1;
/// <summary>
/// _Insert refuses the line while either reference IsNullReference.
/// </summary>
private ProductReference _Product = new ProductReference(false);
/// <summary>
/// Internal so that OrderLineCollection.Add can set it.
/// </summary>
internal OrderReference _Order = new OrderReference(false);

public OrderLine()
{
}

public OrderLine(OrderLineID id)
{
    _id = id;
}

protected virtual void _CreateId()
{
    _id = new OrderLineID( DataAccessController.NextID );
}

[System.Xml.Serialization.XmlIgnoreAttribute()]
public OrderLineID _ID
{
    get
    {
        // A line without a key gets one from DataAccessController.NextID on first read.
        if(_id == null || _id.IsNotDefined) _CreateId();
        return _id;
    }
}

/// <summary>The product ordered</summary>
public ProductReference Product
{
    get { return _Product; }
}

/// <summary>Gets or sets the 'Shipping' property</summary>
public decimal Shipping
{
    get { return current._Shipping; }
    set { current._Shipping = value; }
}

/// <summary>Gets or sets the 'Quantity' property</summary>
public decimal Quantity
{
    get { return current._Quantity; }
    set { current._Quantity = value; }
}

public override string ToString()
{
    // Shipping always shows two decimals: quantity 2 and shipping 1.5 give "2 x … shipping 1.50",
    // with the product reference's text in the middle.
    return String.Format("{0} x {1} shipping {2:0.00}", Quantity, _Product, Shipping);
}

protected virtual void UpdateOriginal(DataAccessTransaction trn)
{
    if(trndata == -1) {
        // The pre-transaction state is saved once, with a copy of current if nothing was stored
        // yet.
        trndata = trn.SaveData(original == null ? current.GetCopy() : original);
        trn.TransactionComplete += new DataAccessTransactionEventHandler( TransactionComplete );
    }
    original = current.GetCopy();
}

private void TransactionComplete(object sender, DataAccessTransactionEventArgs e)
{
    DataAccessTransaction trn = (DataAccessTransaction)sender;
    // A rollback restores both copies; after a commit or a rollback the handle is cleared and the
    // handler removed.
    if(!e.commit && trndata != -1) {
        original = (_OrderLine)trn.LoadData(trndata);
        current = original.GetCopy();
    }
    trndata = -1;
    trn.TransactionComplete -= new DataAccessTransactionEventHandler( TransactionComplete );
}

public static OrderLine Read(DataAccessTransaction trn, OrderLineID id)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)trn;
    OleDbCommand sl_OrderLine__Read = new OleDbCommand("SELECT * FROM [ORDER_LINE]  WHERE [_ID] = ?", _trn.Connection, _trn.Transaction);
    sl_OrderLine__Read.Parameters.Add("@_ID",OleDbType.Integer ).Value = id.IntegerValue;
    // This query has no type filter, so Load throws on a row whose _TYPE is not 'OrderLine'.
    OrderLine[] oo = Load(trn, Order.Fill(sl_OrderLine__Read));
    if(oo.Length > 1) throw new ApplicationException("Found more than one matching row");
    if(oo.Length == 0) return null;
    return oo[0];
}

/// <summary>The lines of one order</summary>
internal static OrderLine[] ReadOrder(DataAccessTransaction trn, OrderID order)
{
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)trn;
    // Only 'OrderLine' rows of the given order are read; an order with none gives an empty array.
    OleDbCommand sl_OrderLine__ReadOrder = new OleDbCommand("SELECT [ORDER_LINE].* FROM [ORDER_LINE] WHERE [ORDER_LINE].[ORDER1] = ? AND ([ORDER_LINE].[_TYPE] IN ( 'OrderLine' ))", _trn.Connection, _trn.Transaction);
    sl_OrderLine__ReadOrder.Parameters.Add("@ORDER1",OleDbType.Integer ).Value = order.IntegerValue;
    return Load(trn, Order.Fill(sl_OrderLine__ReadOrder));
}

public virtual void Insert(DataAccessTransaction trn)
{
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.EnterMethod( "OrderLine.Insert()" ));
    _Insert(trn);
    Trace.WriteLineIf( DalsatoTrace.DataAccess, DalsatoTrace.LeaveMethod( "OrderLine.Insert()" ));
}

internal static OrderLine[] Load(DataAccessTransaction trn, DataRowCollection rows)
{
    ArrayList ll = new ArrayList();
    foreach(DataRow row in rows)
    {
        if(row.IsNull("_ID")) throw new ApplicationException("ID must be specified");
        if(row.IsNull("_TYPE")) throw new ApplicationException("Type must be specified");
        // Trim makes a space-padded type name still match.
        if(Convert.ToString(row["_TYPE"]).Trim() != "OrderLine")
            throw new ApplicationException("Unrecognised type '" + Convert.ToString(row["_TYPE"]).Trim() + "'");
        OrderLine re = new OrderLine(new OrderLineID(Convert.ToInt32(row["_ID"])));
        re._Load(row);
        // Registers the line with trn so a rollback restores it.
        re.UpdateOriginal(trn);
        ll.Add(re);
    }
    return (OrderLine[])ll.ToArray(typeof(OrderLine));
}

/// <summary>
/// The line's order and product must be set; the order must have been written first.
/// </summary>
protected virtual void _Insert(DataAccessTransaction _transaction)
{
    // Both references must be set before anything is sent.
    if(_Order.IsNullReference) throw new ApplicationException("Field 'Order' in 'OrderLine' must not be null");
    if(_Product.IsNullReference) throw new ApplicationException("Field 'Product' in 'OrderLine' must not be null");
    OleDbDataAccessTransaction _trn = (OleDbDataAccessTransaction)_transaction;
    OleDbCommand il_OrderLine__Add = new OleDbCommand("INSERT INTO [ORDER_LINE] ([_ID],[_TYPE],[_SEQUENCE],[ORDER1],[PRODUCT],[SHIPPING],[QUANTITY] ) VALUES ( ?,'OrderLine',0,?,?,?,?)", _trn.Connection, _trn.Transaction);
    Trace.WriteLineIf( DalsatoTrace.SQL, il_OrderLine__Add.CommandText );
    // Bound by position: _ID, ORDER1, PRODUCT, SHIPPING, QUANTITY fill the ?s around the literal
    // type and sequence.
    il_OrderLine__Add.Parameters.Add("@_ID",OleDbType.Integer ).Value = _ID.IntegerValue;
    il_OrderLine__Add.Parameters.Add("@ORDER1",OleDbType.Integer ).Value = _Order._ID.IntegerValue;
    il_OrderLine__Add.Parameters.Add("@PRODUCT",OleDbType.Integer ).Value = _Product._ID.IntegerValue;
    il_OrderLine__Add.Parameters.Add("@SHIPPING",OleDbType.Currency ).Value = current._Shipping;
    il_OrderLine__Add.Parameters.Add("@QUANTITY",OleDbType.Decimal ).Value = current._Quantity;
    if(il_OrderLine__Add.ExecuteNonQuery() != 1) throw new ApplicationException("Expected row to be added to 'OrderLine'");
    current.__sequence = 0;
    // The order and product references record their state in this transaction, then the line
    // records its own.
    _Order.UpdateOriginal(_transaction);
    _Product.UpdateOriginal(_transaction);
    UpdateOriginal(_transaction);
    _HasBeenRead = true;
}

protected virtual void _Load(DataRow row)
{
    // The references read from the row replace those set at construction and hold IDs only. A NULL
    // ORDER1 or PRODUCT makes Convert.ToInt32 throw.
    _Order = new OrderReference(new OrderID(Convert.ToInt32(row["ORDER1"])), false);
    // The product's data is not read here; Order.LoadData loads it through Product.LoadData.
    _Product = new ProductReference(new ProductID(Convert.ToInt32(row["PRODUCT"])), false);
    // A NULL shipping or quantity loads as 0.
    current._Shipping = row.IsNull("SHIPPING") ? 0 : Convert.ToDecimal(row["SHIPPING"]);
    current._Quantity = row.IsNull("QUANTITY") ? 0 : Convert.ToDecimal(row["QUANTITY"]);
    // _SEQUENCE must be present, as in Order.
    if(row.IsNull("_SEQUENCE")) throw new ApplicationException("SEQUENCE column is null");
    current.__sequence = Convert.ToInt32(row["_SEQUENCE"]);
    _HasBeenRead = true;
}

/// <summary>
/// Plain field holder, copied for 'original' and for rollback.
/// </summary>
[Serializable()]
protected class _OrderLine
{
    protected internal int __sequence;
    protected internal decimal _Shipping;
    protected internal decimal _Quantity;

    internal _OrderLine GetCopy()
    {
        // A shallow copy is complete, since every field is a value type.
        return (_OrderLine)MemberwiseClone();
    }
}
}
#endregion
}
