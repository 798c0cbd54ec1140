/*
 * Derives C# identifiers for classes and fields from free-text names and remembers each choice
 * across runs in CSHelper.dat in the working directory. ds maps lookup keys to identifiers, and an
 * records the identifiers taken per scope so GenerateName can add "_1", "_2" suffixes. Both tables
 * are static and are loaded on the first lookup. The changed flag is per instance, and EndTemplate
 * writes only when this instance added a name.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using DALSATO.GEN;  

namespace DALSATO.UTIL
{
    public class CSHelper: TemplateHelper
    {
        static Hashtable ds = null;
        static Hashtable an = null;
        static Random rgen = new Random();
        bool changed = false;
        const string filename = "CSHelper.dat";

        /// <summary>
        /// Any failure, including a missing file, starts both tables empty.
        /// </summary>
        void LoadData()
        {
            try
            {
                Stream s = File.Open(filename, FileMode.Open, FileAccess.Read);
                IFormatter f = new BinaryFormatter();
                ds = (Hashtable)f.Deserialize(s);
                an = (Hashtable)f.Deserialize(s);
                s.Close();
            }
            catch
            {
                ds = new Hashtable();
                an = new Hashtable();
            }
            changed = false;
        }

        void SaveData()
        {
            if (changed)
            {
				System.Console.WriteLine("Saving 'CSHelper.dat'");
                // FileMode.Create replaces the file with the current tables.
                Stream s = File.Open(filename, FileMode.Create, FileAccess.Write);
                IFormatter f = new BinaryFormatter();
                f.Serialize(s, ds);
                f.Serialize(s, an);
                s.Close();
                changed = false;
            }
        }

        public string ClassName(string name)
        {
            string nsname = "C#" + name;
            if (ds == null)
            {
                LoadData();
            }
            if (!ds.ContainsKey(nsname))
            {
                ds[nsname] = GenerateName("NAMESPACE", name);
                // The class identifier is also reserved in its own scope, so a field looked up
                // with the generated class name as its scope cannot take the same identifier.
                an[ds[nsname] + "#" + ds[nsname]] = ds[nsname];
                changed = true;
            }
            return (string)ds[nsname];
        }

        public string FieldName(string classname, string name)
        {
            // Field keys are scoped by class, so the same field name in two classes gets separate
            // entries.
            string fieldKey = "F#" + classname + "#" + name;
            if (ds == null)
            {
                LoadData();
            }
            if (!ds.ContainsKey(fieldKey))
            {
                ds[fieldKey] = GenerateName(classname, name);
                changed = true;
            }
            return (string)ds[fieldKey];
        }


        /// <summary>
        /// All-caps names are lowercased first, so "ORDER DATE" gives "OrderDate". Each word then
        /// starts upper-case, whitespace is dropped and other symbols become "_". With class
        /// "Order" reserved in scope "Order", field "order" first yields "Order", which is taken,
        /// so the loop retries and returns "Order_1".
        /// </summary>
        private string GenerateName(string scope, string name)
        {
            string result = "ERROR";
            bool accept;
            bool unique = false;
            string suffix = "";
            int seq = 1;

            bool iscaps = true;
            for (int i = 0; iscaps && i < name.Length; i++)
            {
                if (Char.IsLower(name[i]))
                {
                    iscaps = false;
                }
            }
            if (iscaps)
            {
                name = name.ToLower();
            }

            while (!unique)
            {
                result = "";
                accept = true;
                for (int i = 0; i < name.Length; i++)
                {
                    if (Char.IsLetterOrDigit(name[i]))
                    {
                        if (accept)
                            result += Char.ToUpper(name[i]);
                        else
                            result += name[i];
                        accept = false;
                    }
                    else if (Char.IsWhiteSpace(name[i]))
                    {
                        accept = true;
                    }
                    else
                    {
                        result += "_";
                    }
                }
                result += suffix;
                if (an.ContainsKey(scope + "#" + result))
                {
                    suffix = "_" + seq.ToString();
                    seq++;
                }
                else
                {
                    an[scope + "#" + result] = result;
                    unique = true;
                }
            }
            return result;
        }
        public override void EndTemplate()
        {
            SaveData();
        }
    }
}
