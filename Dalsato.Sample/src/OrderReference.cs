/*
 * Refers to an Order either by its ID alone or by a loaded Order, reading it through a
 * DataAccessTransaction only when Get or LoadData finds it missing. A copy of the first ID and
 * Order is kept so Changed can tell whether the reference moved. UpdateOriginal makes the current
 * values the new originals and saves the old ones with the transaction, which puts them back if it
 * ends without commit.
 */
namespace Dalsato.Sample {
using System;


public class OrderReference{

  private Order _Order;
  private OrderID id;
  private Order original_Order;
  private OrderID original_id;
  /// <summary>
  /// When true, Set, Clear and UpdateOriginal throw instead of changing anything.
  /// </summary>
  private bool _ReadOnly=false;

  /// <summary>
  /// Slots returned by trn.SaveData for the saved originals; -1 means nothing is saved yet.
  /// </summary>
  private int tdata1=-1;
  private int tdata2=-1;

  internal OrderReference(bool ReadOnly)
  {
    _ReadOnly=ReadOnly;
  }
  public OrderReference(Order v,bool ReadOnly)
  {
    _Order=v;
    id=v._ID;

    original_Order=v;
    original_id=v._ID;
    _ReadOnly=ReadOnly;
  }

  public OrderReference(OrderID i,bool ReadOnly) 
  {
    id=i;
    original_id=i;
    _ReadOnly=ReadOnly;
  }

  /// <summary>
  /// Only id and _Order are copied; the originals are left unset.
  /// </summary>
  public OrderReference(OrderReference c,bool ReadOnly) 
  {
    id=c.id; 
    _Order=c._Order;
    _ReadOnly=ReadOnly;
  }

  public void Set(OrderReference c) 
  {
    if (_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
    id=c.id;
    _Order=c._Order; 
  }
  public bool IsNullReference 
  {
    get 
    {
      if (id==null || id.IsNotDefined) return true;
      else return false;
    }
  }

  public void Clear() 
  {
    if (_ReadOnly) throw new System.ApplicationException("Cannot clear read-only reference");
    id=null;_Order=null;
  }

  public void Set(OrderID b) {
    if (_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
    id=b;_Order=null;
  }
  public void Set(Order b) {
    if (_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");
    // The statement after else runs in both cases, so _Order also becomes null when b is null.
    if (b==null) id=null;
    else id=b._ID;_Order=b;
  }

  internal Order GetOriginal(DataAccessTransaction t) 
  {
    if (original_id!=null && original_id.IsDefined && original_Order==null) 
      original_Order=Order.Read(t,original_id);
    return original_Order;
  }

  public Order Get(DataAccessTransaction t) 
  {
    LoadData(t);return _Order;
  }

  public void LoadData(DataAccessTransaction t) 
  {
    // A read happens only once: later calls skip it while _Order is set.
    if (id!=null && id.IsDefined && _Order==null) _Order=Order.Read(t,id);
  }

  public Order Get() {return _Order;}

    public override string ToString()
    {
      if (_Order==null)
        if (id==null)
          return "";
        else
          return id.ToString();
      else
        return _Order.ToString();
    }

  public OrderID _ID { 
    get 
    {
      // A loaded Order's own ID wins over the stored id.
      if (_Order==null) return id;
      else return _Order._ID;
    }
  }

  public Boolean Changed
  {
    get 
    {
      if (id!=original_id) 
	return true;
      else return false;
    }
  }

  internal void UpdateOriginal(DataAccessTransaction trn)
  {
    if (_ReadOnly) throw new System.ApplicationException("Cannot set read-only reference");

    // Only the first call in a transaction saves, so a rollback restores the originals from before
    // that first call.
    if (tdata1==-1 && tdata2==-1) {
      tdata1=trn.SaveData(original_id);
      tdata2=trn.SaveData(original_Order);

      trn.TransactionComplete+=new DataAccessTransactionEventHandler(this.TransactionComplete);
    }

    original_id=id;
    original_Order=_Order;
  } 

  private void TransactionComplete(Object sender, DataAccessTransactionEventArgs e)
  {
    if (e.commit) {
      tdata1=-1;
      tdata2=-1;
      ((DataAccessTransaction)sender).TransactionComplete-=
        new DataAccessTransactionEventHandler(this.TransactionComplete);
    }
    else {
      if (tdata1!=-1 && tdata2!=-1) {
	// Without a commit, the originals are restored from the saved slots.
	original_id=(OrderID) ((DataAccessTransaction)sender).LoadData(tdata1);
	original_Order=(Order) ((DataAccessTransaction)sender).LoadData(tdata2);
      

	tdata1=-1;
	tdata2=-1;
      }

      ((DataAccessTransaction)sender).TransactionComplete-=
        new DataAccessTransactionEventHandler(this.TransactionComplete);
    }
  }

}
}
