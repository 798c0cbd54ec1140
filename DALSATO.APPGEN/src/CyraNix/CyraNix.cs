/*
 * Declares callback signatures for numbered errors at positions, positioned text, and comments.
 */
namespace CyraNix
{
	public delegate void ErrorProc	( int n, int line, int col);
	public delegate void StoreProc  ( int n, int line, int col, string s);
	public delegate void CommentDelegate(string s);
}
