using System;
using System.Collections;

namespace Dalsato.Sample
{
	/// <summary>
	/// Collection of data objects held once each by ID. Add and Remove raise CollectionChanged and are
	/// remembered as added or removed items until SynchPoint (an item added then removed is neither);
	/// Replace loads the contents silently and forgets both lists.
	/// </summary>
	[Serializable]
	public abstract class DataObjectCollection : CollectionBase
	{
		private ArrayList added = new ArrayList();
		private ArrayList removed = new ArrayList();

		[field: NonSerialized]
		public event CollectionEventHandler CollectionChanged;

		private static int Find(IList list, object item)
		{
			object id = ((IDataObject)item).GetID();
			for (int i = 0; i < list.Count; i++)
				if (((IDataObject)list[i]).GetID().Equals(id))
					return i;
			return -1;
		}

		protected bool ContainsItem(IDataObject item) { return Find(InnerList, item) != -1; }

		/// <summary>
		/// An item whose ID is already held is not added again; its index is returned.
		/// </summary>
		protected int AddItem(IDataObject item)
		{
			int i = Find(InnerList, item);
			return i != -1 ? i : List.Add(item);
		}

		protected void RemoveItem(IDataObject item)
		{
			int i = Find(InnerList, item);
			if (i != -1)
				List.RemoveAt(i);
		}

		/// <summary>
		/// Removes the items one by one, so each removal is remembered and raises its event.
		/// </summary>
		public new void Clear()
		{
			while (Count > 0)
				List.RemoveAt(Count - 1);
		}

		protected void ReplaceItems(ICollection items)
		{
			InnerList.Clear();
			InnerList.AddRange(items);
			SynchPoint();
		}

		protected Array ToArray(Type t) { return InnerList.ToArray(t); }
		protected Array Added(Type t) { return added.ToArray(t); }
		protected Array Removed(Type t) { return removed.ToArray(t); }

		public bool Changed
		{
			get { return added.Count > 0 || removed.Count > 0; }
		}

		/// <summary>
		/// Marks the current contents as written.
		/// </summary>
		public void SynchPoint()
		{
			added.Clear();
			removed.Clear();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			int i = Find(removed, value);
			if (i != -1)
				removed.RemoveAt(i);
			else
				added.Add(value);
			Raise(CollectionOperationType.INSERT, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			int i = Find(added, value);
			if (i != -1)
				added.RemoveAt(i);
			else
				removed.Add(value);
			Raise(CollectionOperationType.DELETE, value);
		}

		private void Raise(CollectionOperationType t, object value)
		{
			if (CollectionChanged != null)
			{
				CollectionEventArgs e = new CollectionEventArgs();
				e.optyp = t;
				e.data = value;
				CollectionChanged(this, e);
			}
		}

		/// <summary>
		/// Equal when both hold the same IDs, in any order.
		/// </summary>
		public override bool Equals(object obj)
		{
			DataObjectCollection c = obj as DataObjectCollection;
			if (c == null || c.GetType() != GetType() || c.Count != Count)
				return false;
			foreach (object item in InnerList)
				if (Find(c.InnerList, item) == -1)
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			return Count;
		}
	}

	[Serializable]
	public class ProductCollection : DataObjectCollection
	{
		public Product this[int index] { get { return (Product)List[index]; } }
		public int Add(Product value) { return AddItem(value); }
		public bool Contains(Product value) { return ContainsItem(value); }
		public void Remove(Product value) { RemoveItem(value); }
		public void Replace(Product[] items) { ReplaceItems(items); }
		public Product[] GetAll() { return (Product[])ToArray(typeof(Product)); }
		public Product[] AddedItems { get { return (Product[])Added(typeof(Product)); } }
		public Product[] RemovedItems { get { return (Product[])Removed(typeof(Product)); } }
	}

	[Serializable]
	public class SupplierCollection : DataObjectCollection
	{
		public Supplier this[int index] { get { return (Supplier)List[index]; } }
		public int Add(Supplier value) { return AddItem(value); }
		public bool Contains(Supplier value) { return ContainsItem(value); }
		public void Remove(Supplier value) { RemoveItem(value); }
		public void Replace(Supplier[] items) { ReplaceItems(items); }
		public Supplier[] GetAll() { return (Supplier[])ToArray(typeof(Supplier)); }
		public Supplier[] AddedItems { get { return (Supplier[])Added(typeof(Supplier)); } }
		public Supplier[] RemovedItems { get { return (Supplier[])Removed(typeof(Supplier)); } }
	}

	[Serializable]
	public class OrderLineCollection : DataObjectCollection
	{
		public OrderLine this[int index] { get { return (OrderLine)List[index]; } }
		public int Add(OrderLine value) { return AddItem(value); }
		public void Replace(OrderLine[] items) { ReplaceItems(items); }
		public OrderLine[] GetAll() { return (OrderLine[])ToArray(typeof(OrderLine)); }
	}
}
