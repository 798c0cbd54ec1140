/*
 * Provides template helpers: swapping the case of each character while counting the characters
 * processed, and handing out short names N2000, N2001 and so on per distinct long name until
 * EndTemplate resets them.
 */
using System;
using System.Collections;
using DALSATO.GEN;

namespace DALSATO.UTIL
{
	public class SampleHelper : DALSATO.GEN.TemplateHelper
	{
		private static Hashtable	NameTable	= new Hashtable();
		private static int			nextName	= 2000;
		
		public string ChangeCase(string s) 
		{
			count += s.Length;
			string r = "";

			for (int i = 0; i < s.Length; i++) 
			{
				r += char.IsUpper(s[i])? char.ToLower(s[i]) : char.ToUpper(s[i]);
			}

			return r;
		}

		int	count = 0;
		public int TotalCharacters { get { return count; } }
		
		/// <summary>
		/// For example, the first new name gets "N2000" and the second "N2001"; a repeated name
		/// returns its stored value.
		/// </summary>
		public string ShortName(string longName)
		{
			if ( ! NameTable.ContainsKey(longName))
			{
				NameTable[longName] = "N" + nextName;
				nextName++;
			}
			
			return (string) NameTable[longName];
		}		


		public override void	EndTemplate() 
		{ 
			NameTable.Clear();
			nextName = 2000;
		}
		
	}
}
