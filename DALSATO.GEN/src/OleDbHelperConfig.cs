using System;

namespace DALSATO.GEN {
	//
	// NAME
	//		OleDbHelperConfig
	//
	// SYNOPSYS
	//		The OLE DB class passes on the info and control stuff.
	//
	public class OleDbHelperConfig : MarshalByRefObject {
		//
		// NAME
		//		ConvertRelativePathsToAbsolutePaths
		//		ConvertAbsolutePathsToRelativePaths
		//
		// SYNOPSYS
		//		Performs path conversion using helpers defined in the main config class.
		//
		internal void ConvertRelativePathsToAbsolutePaths(DALSATO.GEN.GeneratorConfig c) {
			// Empty or null sources are left as they are. Only non-empty values go through path
			// conversion.
			if (DataSource != null && DataSource.Length != 0) {
				DataSource = c.ConvertRelativePathToAbsolutePath(DataSource);
			}
		}
		internal void ConvertAbsolutePathsToRelativePaths(DALSATO.GEN.GeneratorConfig c) {
			if (DataSource != null && DataSource.Length != 0) {
				DataSource = c.ConvertAbsolutePathToRelativePath(DataSource);
			}
		}
		//
		// NAME
		//		Provider
		//		DataSource
		//		WindowsSecurity
		//
		// SYNOPSYS
		//		OLE DB connection stuff.
		//
		//
		public string Provider = "Microsoft.Jet.OLEDB.4.0";
		public string DataSource = null;
		public string DatabaseName = null;
		public bool WindowsSecurity = false;
		public bool IdentityHeuristic = false;
	}
}
