using System;
using System.Collections;

namespace DALSATO.GEN {
	/// <summary>
	/// Base of the helper classes a template loads; the generator calls EndTemplate on each
	/// registered helper once the output is written.
	/// </summary>
	public abstract class TemplateHelper {

		public virtual void EndTemplate () {
		}

	}

	/// <summary>
	/// Template definitions already read, by the file name given.
	/// </summary>
	public class TemplateDefinitionCache {

		private Hashtable cache = new Hashtable ();

		public TemplateDefinition GetTemplateDefinition (string file) {
			return (TemplateDefinition) cache[file];
		}

		public void AddTemplateDefinition (string file, TemplateDefinition td) {
			cache[file] = td;
		}

		public void ResetCache () {
			cache.Clear ();
		}

	}

}
