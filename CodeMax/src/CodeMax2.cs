/*
 * Declares dispatch interfaces for COM objects, with each member tagged by the DispId that
 * late-bound calls use to reach it. Each coclass-named interface simply inherits its I-prefixed
 * one, so both names expose the same members. IGlobals ties the others together: it registers
 * Language definitions by name, returns and registers HotKey objects per command, and moves hotkey
 * and macro data as sbyte arrays.
 */
namespace CodeMax
{
	using System.Runtime.InteropServices;

	// The interfaces the coclasses name; their members follow the coclasses' DispIds. Their
	// type-library GUIDs are not known here, so none is declared.
	public interface CodeMax : ICodeMax {}
	public interface ICodeMaxEvents_Event {}
	public interface Position {}
	public interface Rect {}

	public interface Range : IRange {}
	public interface IRange
	{
		/// <summary>
		/// These DispIds begin at 4; a dispatch call picks the member by these numbers, not by
		/// declaration order.
		/// </summary>
		[DispId(4)] bool IsEmpty();
		[DispId(5)] void Empty();
		[DispId(6)] void Normalize();
	}

	public interface HotKey : IHotKey {}
	public interface IHotKey
	{
		[DispId(1)] int Modifiers1 { get; set; }
		[DispId(2)] string VirtKey1 { get; set; }
		[DispId(3)] int Modifiers2 { get; set; }
		[DispId(4)] string VirtKey2 { get; set; }
	}

	public interface Language : ILanguage {}
	public interface ILanguage
	{
		/// <summary>
		/// DispId 0 marks the default member under IDispatch, so a bare property access on the
		/// object reaches CaseSensitive.
		/// </summary>
		[DispId(0)] bool CaseSensitive { get; set; }
		[DispId(1)] string Keywords { get; set; }
		[DispId(2)] string Operators { get; set; }
		[DispId(3)] string SingleLineComments { get; set; }
		[DispId(4)] string MultiLineComments1 { get; set; }
		[DispId(5)] string MultiLineComments2 { get; set; }
		[DispId(6)] string ScopeKeywords1 { get; set; }
		[DispId(7)] string ScopeKeywords2 { get; set; }
		[DispId(8)] string StringDelims { get; set; }
		[DispId(9)] string EscapeChar { get; set; }
		[DispId(10)] string TerminatorChar { get; set; }
		[DispId(11)] string TagElementNames { get; set; }
		[DispId(12)] string TagAttributeNames { get; set; }
		[DispId(13)] string TagEntities { get; set; }
		[DispId(14)] cmLangStyle Style { get; set; }
	}

	public interface Globals : IGlobals {}
	public interface IGlobals
	{
		/// <summary>
		/// DispId 0 makes FindMRUList the default member; listing set before get changes nothing.
		/// </summary>
		[DispId(0)] string FindMRUList { set; get; }
		[DispId(1)] string ReplaceMRUList { set; get; }
		[DispId(2)] void RegisterLanguage(string strName, Language LanguageDef);
		[DispId(3)] void UnregisterLanguage(string strName);
		/// <summary>
		/// Both calls take the same sbyte array type, so a buffer filled by GetHotKeys can be
		/// handed back to SetHotKeys.
		/// </summary>
		[DispId(4)] void GetHotKeys(out sbyte[] HotKeysBuff);
		[DispId(5)] void SetHotKeys(ref sbyte[] HotKeysBuff);
		[DispId(6)] void ResetDefaultHotKeys();
		/// <summary>
		/// GetNumHotKeysForCmd gives the count that bounds lNum for one command.
		/// </summary>
		[DispId(7)] HotKey GetHotKeyForCmd(cmCommand lCmd, int lNum);
		[DispId(8)] int GetNumHotKeysForCmd(cmCommand lCmd);
		[DispId(9)] void RegisterHotKey(HotKey pHotKey, cmCommand lCmd);
		[DispId(10)] void UnregisterHotKey(HotKey pHotKey);
		[DispId(11)] string GetCommandString(cmCommand lCmd, bool bDescription);
		[DispId(12)] void GetMacro(int lMacro, out sbyte[] MacroBuff);
		[DispId(13)] void SetMacro(int lMacro, ref sbyte[] MacroBuff);
		[DispId(14)] void RegisterCommand(int lCmdId, string strName, string strDescription);
		[DispId(15)] void UnregisterCommand(int lCmdId);
		[DispId(16)] Language GetLanguageDef(string strName);
		[DispId(17)] void UnregisterAllLanguages();
	}
}
