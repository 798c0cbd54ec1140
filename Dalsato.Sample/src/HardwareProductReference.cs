using System;
using System.Xml.Serialization;

namespace Dalsato.Sample
{
	public class HardwareProductReference
	{
		private HardwareProduct data;
		private HardwareProductID id;
		
		internal HardwareProductReference (HardwareProduct v)
		{
			data = v;
			id = v._ID;
		}
		
		internal HardwareProductReference (HardwareProductID i)
		{
			id = i;
			data = null;
		}
		
		internal HardwareProductReference (HardwareProductReference c)
		{
			id = c.id;
			data = c.data;
		}
		
		/// <summary>
		/// When an ID is defined but no object is attached this returns null; nothing is fetched
		/// from the database.
		/// </summary>
		internal HardwareProduct Data
		{
			get
			{
				if (data == null)
					if (id == null || !id.IsDefined)
						return null;
				return data;
			}
			set
			{
				if (value == null)
					data = null;
				else if (id == null || !id.IsDefined)
					id = value._ID;
				else if (id != value._ID)
					throw new ApplicationException("Cannot change the ID of a reference");
				data = value;
			}
		}
		
		internal HardwareProductID ID
		{
			get
			{
				return id;
			}
		}
		
		/// <summary>
		/// Returns true if the reference does not point to an object
		/// </summary>
		internal bool IsNullReference
		{
			get
			{
				if (id == null || !id.IsDefined)
					return true;
				return false;
			}
		}
			
		/// <summary>
		/// Two references are equal when both are null or their IDs compare equal with the ID's ==
		/// operator.
		/// </summary>
		public static bool operator== (HardwareProductReference a, HardwareProductReference b)
		{
			// null references are equal
			if ((object)a == null && (object)b == null)
				return true;
				
			// equal types but only one null
			else if ((object)a == null || (object)b == null)
				return false;
				
			// not null, compare id
			else
				return a.ID == b.ID;
		}
		
		public static bool operator!= (HardwareProductReference a, HardwareProductReference b)
		{
			// null references are equal
			if ((object)a == null && (object)b == null)
				return false;
				
			// equal types but only one null
			else if ((object)a == null || (object)b == null)
				return true;
				
			// not null, compare id
			else
				return a.ID != b.ID;
		}
		
		/// <summary>
		/// A reference with a null ID throws here, even though == and Equals accept it.
		/// </summary>
		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}

		public override bool Equals (object obj)
		{
			if (obj != null && obj is HardwareProductReference && ((HardwareProductReference)obj).ID == ID)
				return true;
			else
				return false;
		}
	}
}
