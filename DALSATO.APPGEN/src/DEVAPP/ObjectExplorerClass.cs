/*
 * Keeps a per-type registry of how objects appear in an explorer tree: a label, an image index and
 * a display name built from a format string and chosen properties. Add configures an entry, while
 * Get, GetElements and the constructor create default entries on demand. GetElements lists an
 * object's child slots by reflection over properties that carry XmlElementAttribute. The other
 * lookups read the registry by exact runtime type.
 */
using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace DALSATO.DEVAPP
{
	/// <summary>
	/// Pairs a child property with the registry entry for its element type.
	/// </summary>
	struct ObjectExplorerClassRef
	{
		internal ObjectExplorerClass View;
		internal PropertyInfo Prop;
		internal ObjectExplorerClassRef(ObjectExplorerClass v, PropertyInfo p)
		{
			View = v;
			Prop = p;
		}
	}
	public struct ObjectDefinition
	{
		public Type ElementType;
		public string TypeName;
		public string NameFormat;
		public string[] NameFields;
		public int ImageIndex;
		public ObjectDefinition(Type t, string x, string n, string[] d, int i)
		{
			ElementType = t;
			TypeName = x;
			NameFormat = n;
			NameFields = d;
			ImageIndex = i;
		}
	}

	class ObjectExplorerClass
	{
		private static Hashtable TypeView = new Hashtable();
		internal Type type;
		internal string TypeName;
		private string NameFormat;
		private PropertyInfo[] NameFields;
		internal int ImageIndex;
		/// <summary>
		/// The entry registers itself before Init, so a default entry has the type name as its
		/// label and format, no name fields and image 0.
		/// </summary>
		internal ObjectExplorerClass(Type t)
		{
			type = t;
			TypeView[t] = this;
			Init(t.Name , t.Name, null, 0);
		}
		internal static void Add(ObjectDefinition c)
		{
			Add(c.ElementType, c.TypeName, c.NameFormat, c.NameFields, c.ImageIndex);
		}
		internal static void Add(Type t, string x, string f, string[] d,  int i)
		{
			ObjectExplorerClass v = (ObjectExplorerClass)TypeView[t];
			if (v == null)
			{
				v = new ObjectExplorerClass(t);
			}
			v.Init(x, f, d, i);
		}
		/// <summary>
		/// Each name in d must match a public property exactly; for d = {"Name", "Id"} NameFields
		/// becomes those two properties in that order, and a missing one throws.
		/// </summary>
		private void Init(string x, string f, string[] d, int i)
		{
			NameFormat = f;
			TypeName = x;
			if (d == null)
			{
				NameFields = new PropertyInfo[0];
			}
			else
			{
				NameFields = new PropertyInfo[d.Length];
			}
			ImageIndex = i;
			foreach (PropertyInfo p in type.GetProperties())
			{
				for (int n = 0; d != null && n < d.Length; n++)
				{
					if (p.Name == d[n])
					{
						NameFields[n] = p;
					}
				}
			}
			for (int n = 0; n < NameFields.Length; n++)
			{
				if (NameFields[n] == null)
				{
					throw new ApplicationException("Field '" + d[n] + "' not found in type '" + type + "'");
				}
			}
		}

		internal static ObjectExplorerClass Get(Type t)
		{
			if (t == null)
			{
				return null;
			}
			ObjectExplorerClass v = (ObjectExplorerClass)TypeView[t];
			if (v == null)
			{
				v = new ObjectExplorerClass(t);
			}
			return v;
		}
		/// <summary>
		/// With array true it lists array-typed properties; with false it lists only non-array ones
		/// whose current value is null. Properties marked Browsable(true) are left out.
		/// </summary>
		internal static ObjectExplorerClassRef[] GetElements(object o, bool array)
		{
			if (o == null)
			{
				return new ObjectExplorerClassRef[0];
			}
			ObjectExplorerClass v = (ObjectExplorerClass)TypeView[o.GetType()];
			if (v == null)
			{
				v = new ObjectExplorerClass(o.GetType());
			}
			ArrayList result = new ArrayList();
			Type t = v.type;
			foreach (PropertyInfo p in t.GetProperties())
			{
				object[] hooks = p.GetCustomAttributes(typeof(System.Xml.Serialization.XmlElementAttribute), true);
				if (hooks != null && hooks.Length > 0)
				{
					if (array && p.PropertyType.IsArray || !array && !p.PropertyType.IsArray)
					{
						BrowsableAttribute[] notes = (BrowsableAttribute[])p.GetCustomAttributes(typeof(BrowsableAttribute), true);
						if (notes == null || notes.Length == 0 || !notes[0].Browsable)
						{
							Type et;
							// Arrays contribute their element type, so the registry entry created
							// below describes one element rather than the array.
							if (array)
							{
								et = p.PropertyType.GetElementType();
							}
							else
							{
								et = p.PropertyType.UnderlyingSystemType;
							}
							ObjectExplorerClass ev = (ObjectExplorerClass)TypeView[et];
							if (ev == null)
							{
								ev = new ObjectExplorerClass(et);
							}
							if (array || p.GetValue(o, null) == null)
							{
								result.Add(new ObjectExplorerClassRef(ev, p));
							}
						}
					}
				}
			}
			return (ObjectExplorerClassRef[])result.ToArray(typeof(ObjectExplorerClassRef));
		}
		/// <summary>
		/// Falls back to the runtime type name when no entry exists or its label is empty.
		/// </summary>
		internal static string GetTypeName(object o)
		{
			if (o == null)
			{
				return "(null)";
			}
			ObjectExplorerClass v = (ObjectExplorerClass)TypeView[o.GetType()];
			if (v == null || v.TypeName == null || v.TypeName.Length == 0)
			{
				return o.GetType().Name;
			}
			return v.TypeName;
		}
		internal static int GetImageIndex(object o)
		{
			if (o == null)
			{
				return 0;
			}
			ObjectExplorerClass v = (ObjectExplorerClass)TypeView[o.GetType()];
			if (v == null)
			{
				return 0;
			}
			return v.ImageIndex;
		}
		/// <summary>
		/// Null property values become empty strings before formatting. Format "{0} ({1})" with
		/// Name "Id" and a null second field gives "Id ()"; a default entry yields the type name.
		/// </summary>
		internal static string DisplayName(object o)
		{
			if (o == null)
			{
				return "(null)";
			}
			ObjectExplorerClass v = (ObjectExplorerClass)TypeView[o.GetType()];
			if (v == null)
			{
				return o.GetType().Name;
			}
			if (v.NameFields == null)
			{
				return o.GetType().Name;
			}
			object[] args = new object[v.NameFields.Length];
			for (int n = 0; n < args.Length; n++)
			{
				object x = v.NameFields[n].GetValue(o, null);
				if (x == null)
				{
					args[n] = "";
				}
				else
				{
					args[n] = x;
				}
			}
			return String.Format(v.NameFormat, args);
		}
	}
}
