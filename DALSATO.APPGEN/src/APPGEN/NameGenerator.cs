/*
 * Declares the mapping kinds and an interface supplying reserved words, case sensitivity and
 * unique names.
 */
namespace DALSATO.APPGEN
{
	public enum MapType { MapProperty, MapClass, MapMethod, MapEnum, MapEnumValue };

	public interface NameGenerator{
		string[] ReservedWords{ get; }
		bool IgnoreCase { get; }
		string GenerateUniqueName(string name, int attempt);
	}
}
