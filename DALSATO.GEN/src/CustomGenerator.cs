/*
 * Abstract generator that routes the Initialise and Done steps into the CustomInitialise and
 * CustomDone hooks, which do nothing unless a subclass overrides them.
 */
using System;
using System.Xml.Serialization;

namespace DALSATO.GEN {
	public abstract class CustomGenerator : Generator {

		protected virtual void CustomDone () { }

		protected virtual void CustomInitialise () { }

		protected internal override void Initialise () {
			CustomInitialise ();
		}

		protected internal override void Done () {
			CustomDone ();
		}

	}

	public class CustomGeneratorConfig : MarshalByRefObject {

		internal void ConvertRelativePathsToAbsolutePaths (GeneratorConfig c) {
		}

		internal void ConvertAbsolutePathsToRelativePaths (GeneratorConfig c) {
		}

	}

} 
