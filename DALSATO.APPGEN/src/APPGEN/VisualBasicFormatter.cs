using System;
using DALSATO.APPGEN;

namespace DALSATO.APPGEN
{

	public class VisualBasicFormatter
	{

		public static string GenerateName(string name)
		{
			// The "v" prefix keeps the result from starting with a digit or matching a keyword;
			// "Order Total" gives "vordertotal".
			string result="v";
			bool lastWasWhitespace=true;
			for(int z=0;z<name.Length;z++)
			{
				if(char.IsLetterOrDigit(name[z])){
					// Lowercases only the first character of each whitespace-separated word;
					// whitespace itself is dropped.
					if(lastWasWhitespace) result+=char.ToLower(name[z]);
					else result+=name[z];
					lastWasWhitespace=false;
				}
				else if(char.IsWhiteSpace(name[z])){
					lastWasWhitespace=true;
				}
				else result+="_";
			}
			return result;
		}
	}
}
