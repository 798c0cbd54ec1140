/*
 * Turns free text into an identifier that starts with "j", drops whitespace, lowercases the letter
 * after it and turns other symbols into "_"; "Order Date" gives "jorderdate".
 */
using System;

namespace DALSATO.APPGEN
{
	public class JavaFormatter
	{
		public static string GenerateName(string name)
		{
			string result = "j";
			bool accept = true;
			for (int i = 0; i < name.Length; i++)
			{
				if (Char.IsLetterOrDigit(name[i]))
				{
					if (accept)
						result += Char.ToLower(name[i]);
					else
						result += name[i];
					accept = false;
				}
				else if (Char.IsWhiteSpace(name[i]))
				{
					accept = true;
				}
				else
				{
					result += "_";
				}
			}
			return result;
		}
	}
}
