// STAND-IN for the translator of the validation-script language (ScriptEngine.ConvertToOutput),
// which is not in the code: no grammar is given. It does no translation.
using System;
using System.Text.RegularExpressions;
using DALSATO.GEN;

namespace DALSATO.APPGEN
{
	/// <summary>
	/// Puts each name of the mapping table and the self name into the script, word by word, and
	/// returns the script otherwise unchanged.
	/// </summary>
	public class ScriptEngine
	{
		public static string ConvertToOutput(string script, string lang, SemanticMappingTable t, string self, string classname, string ns, string where)
		{
			if (script == null)
				throw new GeneratorException("No script in " + where);
			return Regex.Replace(script, @"\b\w+\b", delegate(Match w)
			{
				if (w.Value == "self")
					return self;
				SemanticNameMapping m = (SemanticNameMapping)t.Names[w.Value];
				return (m == null ? w.Value : m.Ident);
			});
		}
	}
}
