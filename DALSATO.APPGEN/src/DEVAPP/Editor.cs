/*
 * Holds the editor's shared application model and two helpers over it: per-type counters that
 * produce default object names, and a search for the class in that model that owns a given object.
 */
using System;
using System.Collections;
using DALSATO.APPGEN.STD;

namespace DALSATO.DEVAPP
{
	public class Editor
	{
		public static DALSATO.APPGEN.STD.AppGen app;
		internal static ObjectExplorer notify = null;

		static Hashtable seqtable = new Hashtable();

		/// <summary>
		/// Counts per runtime type: the first two calls for an AppField give "appField1" and then
		/// "appField2".
		/// </summary>
		public static string NextName(object o)
		{
			int seq = 0;
			if (seqtable.ContainsKey(o.GetType()))
			{
				seq = (int)seqtable[o.GetType()];
			}
			seq++;
			seqtable[o.GetType()] = seq;
			return o.GetType().Name.Substring(0,1).ToLower() + o.GetType().Name.Substring(1) + seq.ToString();
		}
		/// <summary>
		/// Matches by reference against each class and its fields, keys, key fields, display and
		/// display fields; returns null when nothing matches or app.Class is null.
		/// </summary>
		public static AppClass FindClassContainingObject(object o)
		{
			if (app.Class != null)
			{
				foreach (AppClass c in app.Class)
				{
					if (c == o)
					{
						return c;
					}
					if (c.Field != null)
					{
						foreach (AppField f in c.Field)
						{
							if (f == o)
							{
								return c;
							}
						}
					}
					if (c.Key != null)
					{
						foreach (AppClassKey k in c.Key)
						{
							if (k == o)
							{
								return c;
							}
							if (k.KeyField != null)
							{
								foreach (AppClassKeyField f in k.KeyField)
								{
									if (f == o)
									{
										return c;
									}
								}
							}
						}
					}
					if (c.Display != null)
					{
						if (c.Display == o)
						{
							return c;
						}
						if (c.Display.DisplayField != null)
						{
							foreach (AppClassDisplayField f in c.Display.DisplayField)
							{
								if (f == o)
								{
									return c;
								}
							}
						}
					}
				}
			}
			return null;
		}
	}
}
