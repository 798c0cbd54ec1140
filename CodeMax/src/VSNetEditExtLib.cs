/*
 * Declares managed wrappers for two COM classes so .NET code can create them with new and call
 * into a native editor component. Every member is extern with a runtime InternalCall
 * implementation, so no body runs in managed code and the CLR forwards each call to the COM object
 * through the interfaces the class implements. Each member's DispId gives its dispatch number.
 * Strings cross as BSTRs and interface arguments as COM interface pointers. HotKeyClass objects
 * are the values passed into, and returned from, GlobalsClass's hotkey calls.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CodeMax
{
	/// <summary>
	/// ComImport with this Guid makes `new GlobalsClass()` create the registered COM class with
	/// that CLSID. ClassInterfaceType.None means no class interface is generated, so calls go
	/// through IGlobals or Globals. DefaultMember names FindMRUList, which matches its DispId 0.
	/// </summary>
	[ComImport]
	[Guid("ECEDB948-AC41-11D2-AB20-000000000000")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[DefaultMember("FindMRUList")]
	public class GlobalsClass : IGlobals, Globals
	{
		/// <summary>
		/// Both accessors carry the same DispId as the property, so one dispatch id serves get and
		/// set, told apart by the invoke kind.
		/// </summary>
		[DispId(0)]
		public virtual extern string FindMRUList
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			[DispId(0)]
			set;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(0)]
			get;
		}
		
		[DispId(1)]
		public virtual extern string ReplaceMRUList
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			[DispId(1)]
			set;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(1)]
			get;
		}
		
		/// <summary>
		/// The name string is the key shared with UnregisterLanguage, GetLanguageDef and
		/// UnregisterAllLanguages.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(2)]
		public virtual extern void RegisterLanguage([MarshalAs(UnmanagedType.BStr)] [In] string strName, [MarshalAs(UnmanagedType.Interface)] [In] Language LanguageDef);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(3)]
		public virtual extern void UnregisterLanguage([MarshalAs(UnmanagedType.BStr)] [In] string strName);
		
		/// <summary>
		/// The hotkey table moves as a raw signed-byte array whose layout is not interpreted here;
		/// the callee allocates it and hands it back through out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(4)]
		public virtual extern void GetHotKeys(out sbyte[] HotKeysBuff);
		
		/// <summary>
		/// The buffer is passed by ref, so the callee may replace the array the caller holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(5)]
		public virtual extern void SetHotKeys([In] ref sbyte[] HotKeysBuff);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(6)]
		public virtual extern void ResetDefaultHotKeys();
		
		/// <summary>
		/// lNum selects one binding of lCmd, and GetNumHotKeysForCmd returns how many bindings that
		/// command has.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(7)]
		public virtual extern HotKey GetHotKeyForCmd([In] cmCommand lCmd, [In] int lNum);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(8)]
		public virtual extern int GetNumHotKeysForCmd([In] cmCommand lCmd);
		
		/// <summary>
		/// pHotKey is a HotKey interface pointer, such as a HotKeyClass instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(9)]
		public virtual extern void RegisterHotKey([MarshalAs(UnmanagedType.Interface)] [In] HotKey pHotKey, [In] cmCommand lCmd);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(10)]
		public virtual extern void UnregisterHotKey([MarshalAs(UnmanagedType.Interface)] [In] HotKey pHotKey);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(11)]
		public virtual extern string GetCommandString([In] cmCommand lCmd, [In] bool bDescription);
		
		/// <summary>
		/// Macros use the same signed-byte buffer pattern as hotkeys, selected by the lMacro number
		/// that SetMacro also takes.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(12)]
		public virtual extern void GetMacro([In] int lMacro, out sbyte[] MacroBuff);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(13)]
		public virtual extern void SetMacro([In] int lMacro, [In] ref sbyte[] MacroBuff);
		
		/// <summary>
		/// lCmdId is the key that UnregisterCommand later uses to remove this entry.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(14)]
		public virtual extern void RegisterCommand([In] int lCmdId, [MarshalAs(UnmanagedType.BStr)] [In] string strName, [MarshalAs(UnmanagedType.BStr)] [In] string strDescription);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(15)]
		public virtual extern void UnregisterCommand([In] int lCmdId);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(16)]
		public virtual extern Language GetLanguageDef([MarshalAs(UnmanagedType.BStr)] [In] string strName);
		
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[DispId(17)]
		public virtual extern void UnregisterAllLanguages();
	}

	/// <summary>
	/// Creatable COM class with its own CLSID; no class interface is generated, so members are
	/// reached through IHotKey or HotKey.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("ECEDB946-AC41-11D2-AB20-000000000000")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class HotKeyClass : IHotKey, HotKey
	{
		/// <summary>
		/// Modifiers1 and VirtKey1 (DispIds 1 and 2) form one modifier/key pair, and Modifiers2 and
		/// VirtKey2 (3 and 4) form a second. The int needs no MarshalAs because it marshals as-is.
		/// </summary>
		[DispId(1)]
		public virtual extern int Modifiers1
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In]
			[DispId(1)]
			set;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(1)]
			get;
		}
		
		[DispId(2)]
		public virtual extern string VirtKey1
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			[DispId(2)]
			set;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(2)]
			get;
		}
		
		[DispId(3)]
		public virtual extern int Modifiers2
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In]
			[DispId(3)]
			set;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[DispId(3)]
			get;
		}
		
		[DispId(4)]
		public virtual extern string VirtKey2
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			[DispId(4)]
			set;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(4)]
			get;
		}
	}
}
