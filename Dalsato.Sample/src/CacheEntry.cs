namespace Dalsato.Sample
{
	internal class CacheEntry
	{
		private IDataObject _d;
		private OperationType _t;
		private bool _p;
		private int _s;

		/// <summary>
		/// Every entry starts unprocessed; the sequence number is fixed at construction and never
		/// changes, even when Update swaps the object or operation.
		/// </summary>
		internal CacheEntry(IDataObject d, OperationType t, int s)
		{
			_d = d;
			_t = t;
			_p = false;
			_s = s;
		}

		internal int Sequence { get { return _s; } }
		internal bool Processed { get { return _p; } set { _p = value; } }
		internal OperationType State { get { return _t; } set { _t = value; } }
		internal IDataObject obj { get { return _d; } }

		internal void Update (IDataObject d, OperationType t)
		{
			_d = d;
			_t = t;
		}

		/// <summary>
		/// Compares references, not values, so an equal but separate copy of the object does not
		/// count as the same instance.
		/// </summary>
		internal bool SameInstance(IDataObject o)
		{
			if (_d == o)
				return true;
			return false;
		}
	}
}
