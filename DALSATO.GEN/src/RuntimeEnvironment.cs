/*
 * A single process-wide Hashtable of defined symbols, held statically.
 */
using System.Collections;

namespace DALSATO.GEN
{
	public class RuntimeEnvironment
	{
		public static Hashtable DefinedSymbols = new Hashtable();		
	}
}
