/*
 * Wraps an integer supplier key, with 0 meaning undefined. The key has value equality and a
 * "Supplier:n" text form that Parse reads back. SupplierIDCollection stores ids as those strings
 * and converts them to SupplierID only through its indexer. SupplierReference pairs an id with an
 * optional loaded Supplier and compares by id alone. IDataObject and the enums declare the
 * operations and kinds that other data objects share.
 */
using System;
using System.Collections;

#pragma warning disable 1591

namespace Dalsato.Sample
{
	public class SupplierID
	{
		/// <summary>
		/// Zero marks an id with no value; the parameterless constructor leaves value here, so
		/// IsDefined is false until Parse or the Value setter assigns one.
		/// </summary>
		protected const int NotDefined = 0;
		/// <summary>
		/// Holds an override for Description; while it is null, Description returns the same text
		/// as Value.
		/// </summary>
		protected string _ToString;
		protected int value = 0;

		public SupplierID()
		{}

		internal SupplierID (int v)
		{
			value = v;
		}

		public bool IsDefined
		{
			get { return (value != NotDefined); }
		}

		protected internal int IntegerValue
		{
			get { return value; }
		}

		/// <summary>
		/// The hash is the raw integer, matching Equals and ==, which compare only value, so every
		/// undefined id hashes to 0.
		/// </summary>
		public override int GetHashCode() 
		{
			return value;
		}

		public override bool Equals(object obj)
		{
			if (obj != null && (obj is SupplierID) && 
				((SupplierID) obj).value == value)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Casting to object keeps these null checks from calling this operator again; two nulls
		/// are equal and a single null is not.
		/// </summary>
		public static bool operator == (SupplierID a, SupplierID b)
		{
			if ((object)a == null && (object) b == null)
				return true;
			else if ((object)a == null || (object)b == null)
				return false;

			return a.value == b.value;
		}

		public static bool operator != (SupplierID a, SupplierID b)
		{
			if ((object)a == null && (object) b == null)
				return false;
			else if ((object)a == null || (object)b == null)
				return true;

			return !(a.value == b.value);
		}


		/// <summary>
		/// MemberwiseClone copies value and _ToString into a new object of the same runtime type,
		/// so a derived id stays derived.
		/// </summary>
		public SupplierID Copy 
		{
			get {
				return (SupplierID) this.MemberwiseClone();
			}
		}

		/// <summary>
		/// Splits at the first colon; "Supplier:12" yields 12. No colon, a prefix other than
		/// "Supplier", or a non-numeric tail other than "NotDefined" throws, the last from Convert.ToInt32.
		/// </summary>
		public static SupplierID Parse(string s)
		{
			int i = s.IndexOf (":");
			if (i == -1)
				throw new ApplicationException("Invalid id");

			string tail = s.Substring (i+1);
			int v = tail == "NotDefined" ? NotDefined : Convert.ToInt32 (tail);
			string n = s.Substring (0, i);
			switch (n)
			{
			case "Supplier": return new SupplierID (v);
			default: throw new ApplicationException ("Invalid id '" + n + "'");
			}
		}

		/// <summary>
		/// Goes through the virtual _CreateFromID, so a subclass override takes effect; the
		/// instance CreateFromID below builds a Supplier directly.
		/// </summary>
		public static Supplier CreateFromID(string s)
		{
			SupplierID r = Parse (s);
			return r._CreateFromID ();
		}

		public Supplier CreateFromID ()
		{
			return new Supplier (this);
		}

		protected virtual Supplier _CreateFromID ()
		{
			return new Supplier (this);
		}

		public virtual string Value
		{
			get 
			{ 
				// An undefined id prints as "Supplier:NotDefined", which Parse reads back as 0.
				return "Supplier:" + (value == NotDefined ? "NotDefined" : value.ToString()); 
			}
			// Parses the incoming text and keeps only its integer; "Supplier:7" sets value to 7
			// and leaves _ToString as it was.
			set 
			{
				SupplierID r = Parse (value);
				this.value = r.IntegerValue;
			}
		}

		public virtual string Description
		{
			get 
			{ 
				if (_ToString == null)
					return "Supplier:" + (value == NotDefined ? "NotDefined" : value.ToString()); 
				else
					return _ToString;
			}
			set 
			{
				_ToString = value;
			}
		}


		/// <summary>
		/// Static form of ToString, returning the same Value text.
		/// </summary>
		public static string ToString (SupplierID i)
		{
			return i.Value;
		}

		public override string ToString ()
		{
			return Value;
		}
	}
	
	[Serializable]
	public class SupplierIDCollection : System.Collections.CollectionBase 
	{
		public SupplierIDCollection()
		{
		}

		/// <summary>
		/// The indexer converts between SupplierID and the id strings that Add, Insert, Contains
		/// and Remove store.
		/// </summary>
		public SupplierID this[int index] 
		{
			// Each read parses the stored string again, so an entry added through Add that Parse
			// rejects throws only when read here; null entries read back as null.
			get {  return List[index] == null ? null : SupplierID.Parse ((string) List[index]); }
			set {  List[index] = value == null ? null : value.Value; }
		}

		public int Add(string value) 
		{
			return List.Add (value);
		}

		public bool Contains(string value)
		{
			return List.Contains (value);
		}

		public int IndexOf(string value) 
		{
			return List.IndexOf (value);
		}

		public void Insert(int index, string value)
		{
			List.Insert (index, value);
		}

		public SupplierIDEnumerator GetEnumerator()
		{
			return new SupplierIDEnumerator (this);
		}

		public void Remove(string value)
		{
			List.Remove (value);
		}

		/// <summary>
		/// Yields the stored strings, not SupplierID objects as the indexer does.
		/// </summary>
		public class SupplierIDEnumerator : IEnumerator 
		{
			IEnumerator baseEnumerator;
			/// <summary>
			/// Keeps the collection that baseEnumerator walks.
			/// </summary>
			IEnumerable temp;

			public SupplierIDEnumerator(SupplierIDCollection mappings) 
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public string Current
			{
				get {
					return (string) baseEnumerator.Current; 
				}
			}

			object IEnumerator.Current
			{
				get {
					return baseEnumerator.Current; 
				}
			}

			public bool MoveNext() 
			{
				return baseEnumerator.MoveNext();
			}

			bool IEnumerator.MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				baseEnumerator.Reset();
			}

			void IEnumerator.Reset()
			{
				baseEnumerator.Reset();
			}
		}
	}

	public class SupplierReference
	{
		Supplier data;
		SupplierID id;

		/// <summary>
		/// Takes its id from the supplier's _ID.
		/// </summary>
		internal SupplierReference (Supplier v)
		{
			data = v;
			id = v._ID;
		}

		internal SupplierReference (SupplierID i)
		{
			id = i;
			data = null;
		}

		internal SupplierReference (SupplierReference c)
		{
			id = c.id;
			data = c.data;
		}

		internal Supplier Data
		{
			get {
				if (data == null)
					if (id == null || !id.IsDefined)
						return null;
				return data;
			}
			// A null value clears data but keeps the id. With no defined id, the reference adopts
			// the supplier's _ID. With a defined id, only a supplier whose _ID is equal by value
			// is accepted, and any other supplier throws.
			set {
				if (value == null)
					data = null;
				else if (id == null || !id.IsDefined)
					id = value._ID;
				else if (id != value._ID)
					throw new ApplicationException ("Cannot change the ID of a reference");

				data = value;
			}
		}

		internal SupplierID ID
		{
			get { return id; }
		}

		/// <summary>
		/// True when id is missing or its value is 0, whatever data holds.
		/// </summary>
		internal bool IsNullReference
		{
			get { 
				if (id == null || !id.IsDefined)
					return true;
				return false;
			}
		}


		/// <summary>
		/// Compares the ids with SupplierID ==, so two references to the same key are equal whether
		/// or not either has data loaded.
		/// </summary>
		public static bool operator == (SupplierReference a, SupplierReference b)
		{
			if ((object)a == null && (object)b == null)
				return true;
			else if ((object)a == null || (object)b == null)
				return false;

			return a.ID == b.ID;
		}

		public static bool operator != (SupplierReference a, SupplierReference b)
		{
			if ((object)a == null && (object)b == null)
				return false;
			else if ((object)a == null || (object)b == null)
				return true;

			return a.ID != b.ID;
		}

		public override int GetHashCode() 
		{
			return ID.GetHashCode ();
		}

		public override bool Equals(object obj)
		{
			if (obj != null && (obj is SupplierReference) && 
				((SupplierReference) obj).ID == ID)
				return true;
			else
				return false;
		}
	}

	public delegate void CollectionEventHandler (object sender, CollectionEventArgs e);

    public enum CollectionOperationType
    {
        INSERT,
        DELETE,
    }

	/// <summary>
	/// Every method that changes stored data takes the DataAccessTransaction it runs in;
	/// _GetDependencies fills the caller's ArrayList instead of returning a list.
	/// </summary>
	public interface IDataObject
	{
		bool HasBeenRead ();
		bool Changed ();
		bool ReferenceChanged ();
		void Cancel ();
		void _Insert (DataAccessTransaction trn);
		void _Update (DataAccessTransaction trn);
		void _Delete (DataAccessTransaction trn);
		void _UpdateReferences (DataAccessTransaction trn);
		void _DeleteReferences (DataAccessTransaction trn);
		void _FinalizeReferences (DataAccessTransaction trn);
		void _GetDependencies (ArrayList result);
		object GetID ();
		void _SetTransaction (DataAccessTransaction trn);
		void ValidateReferences (DataAccessTransaction trn);
	}

    public enum OperatingSystemType
    {
        /// <summary>
        /// As the first member, _NULL is the enum's default value 0.
        /// </summary>
        _NULL,
        WinXP,
        Win2K,
        WinMe,
        Linux,
        Windows,
    }

    public enum OperationType
    {
        UPDATE,
        DELETE,
        INSERT,
        READ,
    }
}
