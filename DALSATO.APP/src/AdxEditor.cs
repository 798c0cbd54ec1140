using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Resources;
using DALSATO.GEN;

namespace DALSATO.APP
{
	/// <summary>
	/// AdxEditor dynamically loads the designated database editor and provides it with an enclosing environment and database connection.  
	/// </summary>
	public class AdxEditor
	{
		/// <summary>
		/// file name extension filter for WIN32 apps requiring .adx files.
		/// </summary>
		public const string FileNameExtension = "*.adx";

		/// <summary>
		/// Load the editor for the application definition files.
		/// </summary>
		/// <param name="resources">resource stream</param>
		/// <returns>editor object which implements IEditor</returns>
		public static IEditor LoadEditor (ResourceManager resources)
		{
			string appPath = Application.ExecutablePath;
			string appRoot = System.IO.Path.GetPathRoot (appPath);
			string appDir = System.IO.Path.GetDirectoryName (appPath);
			string appFullDir = System.IO.Path.Combine (appRoot, appDir);

			string editorAssemblyName = "DALSATO.APPGEN.STD";
			string editorFullClassName = "DALSATO.DEVAPP.AdxEditorProxy";

			// The edition picks the assembly. An edition not listed keeps the standard assembly
			// set above. The class name is the same in every edition's assembly.
			switch (DalsatoConfig.ProductType)
			{
				case DalsatoProductType.Std: editorAssemblyName = "DALSATO.APPGEN.STD"; break;
				case DalsatoProductType.Pro: editorAssemblyName = "DALSATO.APPGEN.PRO"; break;
				case DalsatoProductType.Ent: editorAssemblyName = "DALSATO.APPGEN.ENT"; break;
			}

			// Load external assembly.
			Assembly assembly = Assembly.Load(editorAssemblyName);
			if (assembly == null)
			{
				throw new ApplicationException ("Cannot load assembly '" + editorAssemblyName + "'");
			}

			// Create an instance of the editor object.
			IEditor editor = (IEditor)assembly.CreateInstance (editorFullClassName);
			// CreateInstance returns null when the type is not found. If the type exists but does
			// not implement IEditor, the cast throws instead.
			if (editor == null)
			{
				throw new ApplicationException ("Could not load type '" + editorFullClassName + "' from assembly '" + editorAssemblyName + "'");
			}

			// The editor gets the caller's resource manager before it is handed back.
			editor.ResourceManager = resources;

			return editor;
		}

	} // class AdxEditor
} // namespace DALSATO.APP
