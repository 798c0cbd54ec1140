/*
 * Assigns stable generated identifiers to source names per scope and keeps them in one binary file
 * per scope. GenerateName asks LocateName, which loads the file on first use. On a miss,
 * CreateName tries NameGenerator candidates until one is neither reserved nor taken, then
 * RegisterName records it both ways. Saving happens through Close or CloseAll, and only after new
 * registrations.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DALSATO.GEN;  

namespace DALSATO.APPGEN
{
	public class NameMapper
	{
		/// <summary>
		/// Keyed by scope; reopening a scope replaces the earlier instance, so CloseAll saves only
		/// the latest one.
		/// </summary>
		static Hashtable MapperTable = new Hashtable();
		NameGenerator ng;
		string ns;
		/// <summary>
		/// Forward table from NameKey(source name, scope) to the generated name; null until
		/// LoadData runs.
		/// </summary>
		Hashtable ds = null;
		/// <summary>
		/// Reverse table from NameKey(generated name, scope) to the source name, with the generated
		/// name upper-cased when case is ignored; it marks names as taken.
		/// </summary>
		Hashtable xs = null;
		Hashtable reserved = null;
		bool changed = false;
		static string basedir = null;

		public static string BaseDirectory { set { basedir = value; } }

		private NameMapper(NameGenerator g, string s)
		{
			ng = g;
			ns = s;
			reserved = new Hashtable();
			// Reserved words are keyed upper-case when case is ignored, matching the upper-case
			// test in CreateName.
			foreach(string r in ng.ReservedWords)
			{
				if (ng.IgnoreCase)
				{
					reserved[r.ToUpper()] = r;
				}
				else
				{
					reserved[r] = r;
				}
			}
		}

		public static NameMapper Open(NameGenerator ng, string ns)
		{
			NameMapper m = new NameMapper(ng, ns);
			MapperTable[ns] = m;
			return m;
		}

		public static void CloseAll()
		{
			foreach (NameMapper m in MapperTable.Values)
				m.SaveData();
		}

		public void Close()
		{
			SaveData();
		}

		/// <summary>
		/// The language key must match a scope already passed to Open, or an exception is thrown.
		/// </summary>
		static string GenerateNameForLanguage(string name, string ns, string lang)
		{
			if (!MapperTable.ContainsKey(lang))
			{
				throw new ApplicationException("NameMapper '" + lang + "' is not initialised");
			}
			return ((NameMapper)MapperTable[lang]).GenerateName(name, ns);
		}

		public void RegisterName(string name, string ns, string newname)
		{
			// ds and xs stay null until LocateName has loaded them, so a lookup must come before
			// any registration.
			ds[NameKey(name, ns)] = newname;
			if (ng.IgnoreCase)
			{
				xs[NameKey(newname.ToUpper(), ns)] = name;
			}
			else
			{
				xs[NameKey(newname, ns)] = name;
			}
			changed = true;
		}
        /// <summary>
        /// Candidates come from sequence 0, 1, 2 and on; the first that passes every check is
        /// registered and returned.
        /// </summary>
        public string CreateName(string name, string ns, bool excl, bool exns)
        {
            bool unique = false;
            string result = "";
            int seq = 0;
            while (!unique)
            {
                unique = true;
                result = ng.GenerateUniqueName(name, seq++);
                if (ng.IgnoreCase && reserved.ContainsKey(result.ToUpper()))
                {
                    unique = false;
                }
                else if (reserved.ContainsKey(result))
                {
                    unique = false;
                }
                else if (ng.IgnoreCase && xs.ContainsKey(NameKey(result.ToUpper(), ns)))
                {
                    unique = false;
                }
                else if (xs.ContainsKey(NameKey(result, ns)))
                {
                    unique = false;
                }
                if ((excl || exns))
                {
                    int offset;
                    string nsname = ns;
                    // Walks outward through the scope split at "//": for "A//B" it rejects a
                    // candidate equal to "B" (exns) or already used in scope "A" (excl), then
                    // stops because "A" has no "//".
                    while (unique && (offset = nsname.LastIndexOf("//")) != -1)
                    {
                        string simplens = nsname.Substring(offset + 2);
                        nsname = nsname.Substring(0, offset);
                        if (exns)
                        {
                            if (ng.IgnoreCase && result.ToUpper() == simplens)
                            {
                                unique = false;
                            }
                            else if (result == simplens)
                            {
                                unique = false;
                            }
                        }
                        if (excl)
                        {
							if (ng.IgnoreCase && xs.ContainsKey(NameKey(result.ToUpper(), nsname)))
                            {
                                unique = false;
                            }
                            else if (xs.ContainsKey(NameKey(result, nsname)))
                            {
                                unique = false;
                            }
                        }
                    }
                }
            }
            RegisterName(name, ns, result);
            return result;
        }
        /// <summary>
        /// Returns null when the name has no mapping yet.
        /// </summary>
        public string LocateName(string name, string ns)
        {
            if (ds == null)
            {
                LoadData();
            }
            if (ds.ContainsKey(NameKey(name, ns)))
            {
                return (string)ds[NameKey(name, ns)];
            }
            return null;
        }
		public string GenerateName(string name, string ns)
		{
			return GenerateName(name, ns, false, false);
		}
        /// <summary>
        /// An existing mapping is returned as is, so excl and exns matter only for names generated
        /// for the first time.
        /// </summary>
        public string GenerateName(string name, string ns, bool excl, bool exns)
        {
            string result = LocateName(name, ns);
            if (result != null)
            {
                return result;
            }
            result = CreateName(name, ns, excl, exns);
            return result;
        }

        /// <summary>
        /// Scope "java" and name "Order" give the key "java#Order".
        /// </summary>
        string NameKey(string name, string ns)
        {
            return ns + "#" + name;
        }
        /// <summary>
        /// Scope "java" gives "NM_JAVA.dat", placed under BaseDirectory when one is set.
        /// </summary>
        string FileName
		{
			get
			{
				string s = "NM_" + ns.ToUpper() + ".dat";
				if (basedir != null)
				{
					s = Path.Combine(basedir, s);
				}
				return s;
			}
		}
        /// <summary>
        /// Reads ds and then xs, matching the order SaveData writes them; any failure, including a
        /// missing file, starts both tables empty.
        /// </summary>
        void LoadData()
        {
            try
            {
                Stream s = File.Open(FileName, FileMode.Open, FileAccess.Read);
                IFormatter f = new BinaryFormatter();
                ds = (Hashtable)f.Deserialize(s);
                xs = (Hashtable)f.Deserialize(s);
                s.Close();
            }
            catch
            {
                ds = new Hashtable();
                xs = new Hashtable();
            }
            changed = false;
        }

        void SaveData()
        {
            if (changed)
            {
                Stream s = File.Open(FileName, FileMode.Create, FileAccess.Write);
                IFormatter f = new BinaryFormatter();
                f.Serialize(s, ds);
                f.Serialize(s, xs);
                s.Close();
                changed = false;
            }
        }

		/// <summary>
		/// Prints the forward (DS) and reverse (XS) entries of the data file named by the first
		/// argument.
		/// </summary>
		public static void Main(string[] args)
		{
			string db = args[0];
			try
			{
				Stream s = File.Open(db, FileMode.Open, FileAccess.Read);
				IFormatter f = new BinaryFormatter();
				Hashtable ds = (Hashtable)f.Deserialize(s);
				Hashtable xs = (Hashtable)f.Deserialize(s);
				s.Close();
				Console.WriteLine("DS");
				foreach (string k in ds.Keys)
				{
					Console.WriteLine("{0}:{1}", k, ds[k]);
				}
				Console.WriteLine("XS");
				foreach (string k in xs.Keys)
				{
					Console.WriteLine("{0}:{1}", k, xs[k]);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
		}
	}
}
