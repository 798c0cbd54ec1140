using System;

namespace DALSATO.GEN {
	/// <summary>
	/// The NONE section has no settings of its own; its path passes leave it as it is.
	/// </summary>
	public class NoneGeneratorConfig : MarshalByRefObject {

		internal void ConvertRelativePathsToAbsolutePaths (GeneratorConfig c) {
		}

		internal void ConvertAbsolutePathsToRelativePaths (GeneratorConfig c) {
		}

	}

	/// <summary>
	/// The CSV input file, and whether its first row holds the column headings.
	/// </summary>
	public class ListGeneratorConfig : MarshalByRefObject {

		public string InputFile = null;
		public bool ColumnHeadings = false;

		internal void ConvertRelativePathsToAbsolutePaths (GeneratorConfig c) {
			if (InputFile != null && InputFile.Length != 0) {
				InputFile = c.ConvertRelativePathToAbsolutePath (InputFile);
			}
		}

		internal void ConvertAbsolutePathsToRelativePaths (GeneratorConfig c) {
			if (InputFile != null && InputFile.Length != 0) {
				InputFile = c.ConvertAbsolutePathToRelativePath (InputFile);
			}
		}

	}

	/// <summary>
	/// The XML document handed to an XML template.
	/// </summary>
	public class XmlGeneratorConfig : MarshalByRefObject {

		public string InputFile = null;

		internal void ConvertRelativePathsToAbsolutePaths (GeneratorConfig c) {
			if (InputFile != null && InputFile.Length != 0) {
				InputFile = c.ConvertRelativePathToAbsolutePath (InputFile);
			}
		}

		internal void ConvertAbsolutePathsToRelativePaths (GeneratorConfig c) {
			if (InputFile != null && InputFile.Length != 0) {
				InputFile = c.ConvertAbsolutePathToRelativePath (InputFile);
			}
		}

	}

	/// <summary>
	/// The schema file (.ads) that XmlHelper reads.
	/// </summary>
	public class XmlHelperConfig : MarshalByRefObject {

		public string Filename = null;

		internal void ConvertRelativePathsToAbsolutePaths (GeneratorConfig c) {
			if (Filename != null && Filename.Length != 0) {
				Filename = c.ConvertRelativePathToAbsolutePath (Filename);
			}
		}

		internal void ConvertAbsolutePathsToRelativePaths (GeneratorConfig c) {
			if (Filename != null && Filename.Length != 0) {
				Filename = c.ConvertAbsolutePathToRelativePath (Filename);
			}
		}

	}

}
