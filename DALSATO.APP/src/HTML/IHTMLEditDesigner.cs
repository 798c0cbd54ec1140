/*
 * Declares constants and enums for hosting the MSHTML editor: the standard COM HRESULT codes, host
 * double-click behaviour codes, host UI flag bits, element corner identifiers, a byte-sized
 * command status and an encoding choice.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using CustomMarshalers = System.Runtime.InteropServices.CustomMarshalers;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using mshtml;

namespace DALSATO.APP.HTML
{
/// <summary>
/// Backed by byte, so the five states take the values 0 to 4 in declaration order, with Unknown
/// last at 4.
/// </summary>
public enum CommandStatus : byte
{
	Unsupported,
	Disabled,
	Enabled,
	EnabledAndToggledOn,
    Unknown
}

/// <summary>
/// The failure codes have the high bit set, so they are above int.MaxValue as hexadecimal literals;
/// unchecked casts reinterpret them as the negative int values that COM methods return.
/// </summary>
struct HRESULT {
	public const int S_OK			= 0x00000000;
	public const int S_FALSE		= 0x00000001;
	
	public const int E_NOTIMPL		= unchecked((int)0x80004001);
	public const int E_INVALIDARG	= unchecked((int)0x80070057);
	public const int E_NOINTERFACE	= unchecked((int)0x80004002);
	public const int E_FAIL			= unchecked((int)0x80004005);
	public const int E_UNEXPECTED	= unchecked((int)0x8000FFFF);
}


struct DOCHOSTUIDBLCLICK {
	public const  int DEFAULT						= 0;
	public const  int SHOWPROPERTIES				= 0x1;
	public const  int SHOWCODE						= 0x2;

}

/// <summary>
/// Each member is a distinct single bit, so several flags can be OR-ed into one int and tested with
/// a bitwise AND.
/// </summary>
[Flags]
public enum DOCHOSTUIFLAG : int
{
	DIALOG                         = 0x1,
	DISABLE_HELP_MENU              = 0x2,
	NO3DBORDER                     = 0x4,
	SCROLL_NO                      = 0x8,
	DISABLE_SCRIPT_INACTIVE        = 0x10,
	OPENNEWWIN                     = 0x20,
	DISABLE_OFFSCREEN              = 0x40,
	FLAT_SCROLLBAR                 = 0x80,
	DIV_BLOCKDEFAULT               = 0x100,
	ACTIVATE_CLIENTHIT_ONLY        = 0x200,
	OVERRIDEBEHAVIORFACTORY        = 0x400,
	CODEPAGELINKEDFONTS            = 0x800,
	URL_ENCODING_DISABLE_UTF8      = 0x1000,
	URL_ENCODING_ENABLE_UTF8       = 0x2000,
	ENABLE_FORMS_AUTOCOMPLETE      = 0x4000,
	ENABLE_INPLACE_NAVIGATION      = 0x10000,
	IME_ENABLE_RECONVERSION        = 0x20000,
	THEME                          = 0x40000,
	NOTHEME                        = 0x80000,
	NOPICS                         = 0x100000,
	NO3DOUTERBORDER                = 0x200000,
	DELEGATESIDOFDISPATCH          = 0x400000
}


[ComVisible(false)]
public enum ELEMENT_CORNER : int
{
    ELEMENT_CORNER_NONE         = 0,
    ELEMENT_CORNER_TOP          = 1,
    ELEMENT_CORNER_LEFT         = 2,
    ELEMENT_CORNER_BOTTOM       = 3,
    ELEMENT_CORNER_RIGHT        = 4,
    ELEMENT_CORNER_TOPLEFT      = 5,
    ELEMENT_CORNER_TOPRIGHT     = 6,
    ELEMENT_CORNER_BOTTOMLEFT   = 7,
    ELEMENT_CORNER_BOTTOMRIGHT  = 8,
    /// <summary>
    /// The largest int value. It keeps the enum's range at the full 32-bit size and marks no corner
    /// itself.
    /// </summary>
    ELEMENT_CORNER_Max          = 0x7fffffff
}



[Flags]
public enum EncodingType : byte
	{
	// Fields
	UTF7            = 0,
	UTF8            = 1,
	
	Unicode         = 2,
	ASCII           = 3,
	WindowsCurrent  = 4
	}


}
