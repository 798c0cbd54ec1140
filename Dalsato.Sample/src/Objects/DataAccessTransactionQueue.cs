using System;
using System.Collections;

namespace Dalsato.Sample
{
	/// <summary>
	/// The transaction's object cache: each object read or queued is kept once per ID, in the order
	/// it first came; queued writes run at Flush (and so at commit), in dependency order.
	/// </summary>
	public abstract partial class DataAccessTransaction
	{
		private Hashtable entries = new Hashtable();
		private int sequence = 0;

		/// <summary>
		/// True until the transaction is committed or rolled back.
		/// </summary>
		public bool Active
		{
			get { return !this.complete; }
		}

		internal CacheEntry CacheGet(object id)
		{
			return (CacheEntry)this.entries[id];
		}

		/// <summary>
		/// The order in which the object with this ID entered the cache, -1 if it is not there.
		/// </summary>
		public int CacheEntrySequence(object id)
		{
			CacheEntry e = CacheGet(id);
			return e == null ? -1 : e.Sequence;
		}

		/// <summary>
		/// Puts an object in the cache for the given operation. A READ of an ID already held returns
		/// the held instance unchanged; a write replaces the held operation, except that an update of
		/// a not yet written insert stays an insert.
		/// </summary>
		public IDataObject QueueDataObject(IDataObject obj, OperationType op)
		{
			if (!Active)
				throw new ApplicationException("The transaction is no longer active");
			object id = obj.GetID();
			CacheEntry e = CacheGet(id);
			if (e == null)
			{
				obj._SetTransaction(this);
				this.entries[id] = new CacheEntry(obj, op, this.sequence++);
				return obj;
			}
			if (op == OperationType.READ)
				return e.obj;
			if (!e.SameInstance(obj))
				obj._SetTransaction(this);
			if (op == OperationType.UPDATE && e.State == OperationType.INSERT && !e.Processed)
				op = OperationType.INSERT;
			e.Update(obj, op);
			e.Processed = false;
			return obj;
		}

		/// <summary>
		/// Writes every queued insert, update and delete, and every read object changed since, each
		/// after the objects it depends on (deletes in the reverse order); then the references
		/// (link rows) of all objects in the cache.
		/// </summary>
		public void Flush()
		{
			ArrayList all = new ArrayList(this.entries.Values);
			all.Sort(new SequenceOrder());
			ArrayList pending = new ArrayList();
			foreach (CacheEntry e in all)
				if (IsPending(e))
					pending.Add(e);

			ArrayList ordered = new ArrayList();
			foreach (CacheEntry e in pending)
				Visit(e, pending, ordered, new ArrayList());

			foreach (CacheEntry e in ordered)
				if (e.State != OperationType.DELETE)
					Write(e);
			for (int i = ordered.Count - 1; i >= 0; i--)
				if (((CacheEntry)ordered[i]).State == OperationType.DELETE)
					Write((CacheEntry)ordered[i]);

			foreach (CacheEntry e in all)
				if (e.State != OperationType.DELETE && e.obj.ReferenceChanged())
					e.obj._FinalizeReferences(this);
		}

		private static bool IsPending(CacheEntry e)
		{
			if (e.State == OperationType.READ || e.Processed)
				return e.State != OperationType.DELETE && e.obj.Changed();
			return true;
		}

		private void Visit(CacheEntry e, ArrayList pending, ArrayList ordered, ArrayList visiting)
		{
			if (ordered.Contains(e) || visiting.Contains(e))
				return;
			visiting.Add(e);
			ArrayList deps = new ArrayList();
			e.obj._GetDependencies(deps);
			foreach (IDataObject d in deps)
			{
				CacheEntry de = CacheGet(d.GetID());
				if (de != null && pending.Contains(de))
					Visit(de, pending, ordered, visiting);
			}
			ordered.Add(e);
		}

		private void Write(CacheEntry e)
		{
			if (e.State == OperationType.DELETE)
				e.obj._Delete(this);
			else
			{
				if (e.State == OperationType.INSERT && !e.Processed)
					e.obj._Insert(this);
				else
					e.obj._Update(this);
				e.obj._UpdateReferences(this);
			}
			e.Processed = true;
		}

		private class SequenceOrder : IComparer
		{
			public int Compare(object a, object b)
			{
				return ((CacheEntry)a).Sequence - ((CacheEntry)b).Sequence;
			}
		}
	}

	public partial class OleDbDataAccessTransaction
	{
		partial void FlushQueue()
		{
			Flush();
		}
	}
}
