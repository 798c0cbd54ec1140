/*
 * Holds a publisher reference as an ID, optionally paired with the loaded Publisher object. The
 * object can be attached later without changing the ID. Equality works through the ID alone.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Reflection;

namespace Dalsato.Sample
{
	public class PublisherReference
	{
		Publisher data;
		PublisherID id;
		internal PublisherReference(Publisher v)
		{
			data = v;
			id = v._ID;
		}
		internal PublisherReference(PublisherID i)
		{
			id = i;
			data = null;
		}
		internal PublisherReference(PublisherReference c)
		{
			id = c.id;
			data = c.data;
		}
		internal Publisher Data
		{
			get
			{
				// Returns null whenever no object is attached, even when a defined ID is held.
				if (data == null) if (id == null || !id.IsDefined) return null;
				return data;
			}
			set
			{
				// Null clears only the object and keeps the ID. An object is accepted when no ID
				// is defined (its ID is adopted) or when its ID matches; a different ID throws.
				if (value == null) data = null;
				else if (id == null || !id.IsDefined) id = value._ID;
				else if (id != value._ID) throw new ApplicationException("Cannot change the ID of a reference");
				data = value;
			}
		}
		internal PublisherID ID
		{
			get { return id; }
		}
		internal bool IsNullReference
		{
			get { if (id == null || !id.IsDefined) return true; else return false; }
		}
		public static bool operator == (PublisherReference a,PublisherReference b)
		{
			// Casts to object so these null checks do not call this operator again.
			if (((object)a) == null && ((object)b) == null) return true;
			if (((object)a) == null || ((object)b) == null) return false;
			return (a.ID == b.ID);
		}
		public static bool operator != (PublisherReference a,PublisherReference b)
		{
			if (((object)a) == null && ((object)b) == null) return false;
			if (((object)a) == null || ((object)b) == null) return true;
			return (a.ID != b.ID);
		}
		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}
		public override bool Equals(object obj)
		{ 
			if (obj != null && obj is PublisherReference && ((PublisherReference)obj).ID == this.ID) return true;
			return false;
		}
	}
}
