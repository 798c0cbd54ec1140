/*
 * Assigns each input name a random replacement of the form "R" plus a number, and keeps the
 * mapping in a file that is loaded on the first lookup. At EndTemplate the table is written back,
 * but only when a lookup added an entry.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.IO;
using DALSATO.GEN;

namespace DALSATO.UTIL
{
	public class NameMapper : DALSATO.GEN.TemplateHelper
	{
		private const string filename = "NameMapper.dat";
		private static Hashtable ds = null;
		private static Random rgen = new Random();
		
		/// <summary>
		/// Lets deserialization produce only Hashtable and string; any other type in the file
		/// throws, and LoadData catches that and starts with an empty table.
		/// </summary>
		private sealed class HashtableBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Hashtable).FullName) return typeof(Hashtable);
				if (typeName == typeof(string).FullName) return typeof(string);
				throw new SerializationException("Unexpected type '" + typeName + "'");
			}
		}
		
		private void LoadData()
		{
			try {
				Stream s = File.Open(filename, FileMode.Open, FileAccess.Read);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new HashtableBinder();
				ds = (Hashtable) bf.Deserialize(s);
				s.Close();
			} catch {
				ds = new Hashtable();
			}
			
			changed = false;
		}

		private void SaveData()
		{
			if (changed)
			{
				Console.WriteLine("Saving '" + filename + "'");
				Stream s = File.Open(filename, FileMode.Create, FileAccess.ReadWrite);
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(s, ds);
				s.Close();
				changed = false;
			}
		}
		
		public string GenerateName(string name)
		{
			if (ds == null) LoadData();
			
			if ( ! ds.ContainsKey(name))
			{
				// Entries are never removed, so a name keeps its replacement for later calls and
				// later saved runs.
				ds[name] = "R" + rgen.Next();
				changed = true;
			}
			
			return (string) ds[name];
		}

		private bool changed = false;

		public override void	EndTemplate() 
		{
			SaveData();
		}
	}
}
