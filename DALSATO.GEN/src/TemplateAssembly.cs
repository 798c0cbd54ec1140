using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;

namespace DALSATO.GEN
{
	/// <summary>
	/// Summary description for TemplateAssembly.
	/// </summary>
	public class TemplateAssembly
	{
		public TemplateAssembly()
		{
		}

		private static TemplateDefinitionCache cache = new TemplateDefinitionCache();
	
		/// <summary>
		/// Flushes the in-memory cache of template definitions and compiled generators,
		/// so that the next use of these objects will force the files to be read from disk again.
		/// Essential for ASP.NET generator (which caches them) if you want to use a newly build
		/// version of an AssemblyTemplate without having to restart the ASP.NET application.
		/// </summary>
		public static void Reset()
		{
			cache.ResetCache();
		}
		
		public static void Reset(string filename)
		{
		}

		/// <summary>
		/// Files that fail to load, or that have no definition, are silently skipped.
		/// </summary>
		private static ArrayList ListTemplatesDirectory( string DirectoryPath )
		{
			string [] atcfiles = Directory.GetFiles( DirectoryPath, "*.atc" );

			ArrayList al = new ArrayList();
			foreach( string filename in atcfiles )
			{
				try
				{
					TemplateDefinition tdef = GetTemplateDefinition( filename );
					if( tdef != null )
					{
						tdef.Filename = filename;
						al.Add( tdef );
					}
				}
				catch
				{
					// skip
				}
			}
			return al;
		}

		public static TemplateDefinition [] ListTemplates( string DirectoryList )
		{
			TemplateDefinition [] ret = new TemplateDefinition[0];
			try
			{
				// Several directories are separated by the platform path separator, for example
				// "a;b" on Windows. A directory that cannot be read, such as a missing one, is
				// skipped; with a single directory this returns an empty array.
				string [] DirectoryPaths = DirectoryList.Split(Path.PathSeparator);

				ArrayList al;
				if( DirectoryPaths.Length == 1 )
				{
					al = ListTemplatesDirectory( DirectoryPaths[0] );
				}
				else
				{
					al = new ArrayList();
					foreach( string DirectoryPath in DirectoryPaths )
					{
						try
						{
							al.AddRange( ListTemplatesDirectory( DirectoryPath ));
						}
						catch
						{
							// skip
						}
					}
				}

				ret = new TemplateDefinition[al.Count];
				for( int i = 0; i < ret.Length; i++ )
					ret[i] = (TemplateDefinition) al[i];
			}
			catch
			{
				// skip
			}
			return ret;
		}

		/// <summary>
		/// Definitions are cached by the file string exactly as passed, so different spellings of
		/// the same path are cached separately. Any failure, including an assembly with no
		/// definition, returns null.
		/// </summary>
		public static TemplateDefinition GetTemplateDefinition(string file)
		{
			try
			{
				TemplateDefinition td = cache.GetTemplateDefinition(file);
				if( td == null )
				{
					byte[] fileBytes = Utilities.LoadAssemblyFile(Path.GetFullPath(file));
					Assembly assembly = Assembly.Load(fileBytes);
					td = GetTemplateDefinition(assembly);
					td.Filename = file;
					cache.AddTemplateDefinition(file, td);
				}
				return td;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the XML string stored under "TemplateDefinition" in the "DalsatoTemplate"
		/// resource, and returns null on any failure. Filename is not part of the XML, so callers
		/// set it.
		/// </summary>
		public static TemplateDefinition GetTemplateDefinition(Assembly assembly)
		{
			try
			{
				ResourceManager rm = new ResourceManager("DalsatoTemplate", assembly);
				String xml = (string) rm.GetObject("TemplateDefinition");

				// Deserialize xml into object

				XmlSerializer s = new XmlSerializer(typeof(TemplateDefinition));
				StringReader sr = new StringReader(xml);
				TemplateDefinition t = (TemplateDefinition) s.Deserialize(sr);
				sr.Close();

				// Note the Filename String is not held within the XML document
		
				return t;
			}
			catch
			{
				return null;
			}
		}

		public static bool TemplateExists( string path, string uid )
		{
		    string filename = DalsatoConfig.AssemblyFilename(path, uid);
			if( File.Exists(filename) == false )
				return false;
			return true;
		}
	
		public static Generator LoadTemplate( string path, string uid )
		{
		    string filename = DalsatoConfig.AssemblyFilename(path, uid);

			byte [] file_bytes = Utilities.LoadAssemblyFile(filename);
			Assembly assembly = Assembly.Load(file_bytes);
			
			if( assembly == null )
				throw new GeneratorException("Cannot load assembly '" + filename + "'");

			// If the assembly has no readable definition, td is null and the next line throws
			// NullReferenceException rather than GeneratorException.
			TemplateDefinition td = GetTemplateDefinition(assembly);
			string typename = td.TypeName;
		
			Generator generator = (Generator) assembly.CreateInstance(typename);
			if( generator == null )
				throw new GeneratorException("Could not load type '" + typename + "' from assembly '" + filename + "'");

			return generator;
		}
	}
}
