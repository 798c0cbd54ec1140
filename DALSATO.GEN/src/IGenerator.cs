using System;

namespace DALSATO.GEN {
	/// <summary>
	/// What a template's generated code calls while it writes its output.
	/// </summary>
	public interface IGenerator {

		void GenWrite (object o);

		void GenWriteLine (string s);

		string GetTemplateVariable (string name);

		string GetUserVariable (string name);

		void IncludeFile (string filename);

		void SetOutputFileName (string filename);

		bool InsertUserCodeBegin (string language, string id);

		void InsertUserCodeEnd (string language, string id);

		void RegisterHelper (TemplateHelper helper);

		void InsertClip (string uid, string name, params object[] args);

		string SourceFilename { get; set; }

		int LineNumber { get; set; }

	}

}
