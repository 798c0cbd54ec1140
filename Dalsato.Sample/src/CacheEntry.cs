/*
 * Holds one data object with its pending operation type, a processed flag and a sequence number
 * fixed at construction; Update swaps object and operation but keeps the sequence, and
 * SameInstance tests reference identity.
 */
namespace Dalsato.Sample
{
	internal class CacheEntry
	{
		private IDataObject _obj;
		private OperationType _state;
		private bool _processed;
		private int _sequence;

		internal CacheEntry(IDataObject d, OperationType t, int s)
		{
			_obj = d;
			_state = t;
			_processed = false;
			_sequence = s;
		}

		internal int Sequence { get { return _sequence; } }
		internal bool Processed { get { return _processed; } set { _processed = value; } }
		internal OperationType State { get { return _state; } set { _state = value; } }
		internal IDataObject obj { get { return _obj; } }

		/// <summary>
		/// Replaces the object and its operation but leaves Sequence and Processed as they are.
		/// </summary>
		internal void Update (IDataObject d, OperationType t)
		{
			_obj = d;
			_state = t;
		}

		internal bool SameInstance(IDataObject o)
		{
			// The operands are typed as the interface, so == compares references, not contents.
			if (_obj == o)
				return true;
			return false;
		}
	}
}
