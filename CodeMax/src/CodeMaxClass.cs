/*
 * Wraps a COM code-editor control so managed code can drive it. Constructing the class has the
 * runtime create the COM object named by the class Guid. Every property accessor and method is an
 * extern stub with no managed body, and the runtime forwards each call to that object by its
 * DispId. Callers set editor options, read and change text, selection and per-line data, and run
 * editing commands. All members act on the one control's state, so a change made through one
 * member (SetSel, InsertLine, ReplaceSel) shows up in others (GetSel, LineCount, SelText). Events
 * arrive through the source interface named on the class.
 */
namespace CodeMax
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    /// <summary>
    /// ComImport means the runtime supplies the implementation, so every member must stay extern
    /// and keep its DispId and marshaling matched to the COM type. ClassInterface(0) is
    /// ClassInterfaceType.None, so no extra class interface is generated and callers reach the
    /// object through the listed interfaces. ComSourceInterfaces takes a null-separated,
    /// null-terminated list of event interface names, here just one. DefaultMember names
    /// ColorSyntax because it carries DispId 0. TypeLibType(2) is the FCanCreate flag, marking the
    /// class as creatable.
    /// </summary>
    [ClassInterface((short) 0), ComSourceInterfaces("CodeMax.ICodeMaxEvents\0\0"), DefaultMember("ColorSyntax"), Guid("ECEDB941-AC41-11D2-AB20-000000000000"), ComImport, TypeLibType(2)]
    public class CodeMaxClass : ICodeMax, CodeMax, ICodeMaxEvents_Event
    {
        /// <summary>
        /// DispId -512 is the standard OLE stock Font property, so containers that use stock
        /// properties find it without knowing this control. The value crosses as an
        /// stdole.IFontDisp interface pointer.
        /// </summary>
        public virtual extern stdole.IFontDisp Font
        {
            // The setter and let_Font both target DispId -512. The setter is the property
            // assignment form that hands over the font object itself.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-512), SpecialName]
            [param: In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
            set;
            [DispId(-512), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
            get;
        }
        /// <summary>
        /// Shares DispId -512 with the Font setter as the by-value put form. It is a plain method
        /// because C# properties cannot carry a second put accessor.
        /// </summary>
        [DispId(-512), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern void let_Font([In, MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] stdole.IFontDisp ppFont);
        /// <summary>
        /// DispId -514 is the OLE stock Enabled property. The bool crosses as a COM VARIANT_BOOL,
        /// the default for bool in COM interop signatures.
        /// </summary>
        public virtual extern bool Enabled
        {
            [DispId(-514), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [DispId(-514), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
        }
        /// <summary>
        /// DispId -515 is the OLE stock window-handle property. It is read-only and typed as int,
        /// so the handle is returned as a 32-bit value. The hWnd property at 0x6f is a separate
        /// entry with the same int type.
        /// </summary>
        public virtual extern int Window
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(-515), SpecialName]
            get;
        }
        /// <summary>
        /// DispId -517 is the OLE stock Text property. On set, the string is converted to a BSTR.
        /// On get, the returned BSTR is copied into a managed string and released by the marshaler.
        /// </summary>
        public virtual extern string Text
        {
            [DispId(-517), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
            [DispId(-517), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// DispId 0 is the dispatch default value, so late-bound callers that read or assign the
        /// object itself reach this flag. That is why DefaultMember on the class names it.
        /// </summary>
        public virtual extern bool ColorSyntax
        {
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0)]
            [param: In]
            set;
            [DispId(0), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
        }
        /// <summary>
        /// DispIds 1 through 0x13 form a run of boolean options. Each pair of accessors shares one
        /// DispId, and the get and put are told apart by the dispatch call kind, not by the id.
        /// </summary>
        public virtual extern bool DisplayWhitespace
        {
            [DispId(1), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [DispId(1), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        public virtual extern bool ExpandTabs
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2), SpecialName]
            [param: In]
            set;
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            get;
        }
        public virtual extern bool SmoothScrolling
        {
            [DispId(3), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [SpecialName, DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        public virtual extern bool ReadOnly
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            [param: In]
            set;
            [DispId(4), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        public virtual extern bool LineToolTips
        {
            [DispId(5), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5), SpecialName]
            get;
        }
        public virtual extern bool DisplayLeftMargin
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6), SpecialName]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6), SpecialName]
            get;
        }
        public virtual extern bool EnableColumnSel
        {
            [DispId(7), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [DispId(7), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
        }
        public virtual extern bool EnableDragDrop
        {
            [DispId(8), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [SpecialName, DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// Overtype sets the typing mode. OvertypeCaret at 0x60 is a separate boolean with its own
        /// DispId.
        /// </summary>
        public virtual extern bool Overtype
        {
            [DispId(9), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(9)]
            get;
        }
        /// <summary>
        /// SearchCaseSensitive, ReplacePreserveCase, SearchWholeWord and SearchRegExp (0x4e) are
        /// independent flags. They are stored on the control alongside FindText and ReplText.
        /// </summary>
        public virtual extern bool SearchCaseSensitive
        {
            [DispId(10), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10), SpecialName]
            get;
        }
        public virtual extern bool ReplacePreserveCase
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11), SpecialName]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(11)]
            get;
        }
        public virtual extern bool SearchWholeWord
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
            [param: In]
            set;
            [DispId(12), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// Settable as well as readable, so callers can clear the flag themselves, for example
        /// after saving through their own code rather than SaveFile.
        /// </summary>
        public virtual extern bool Modified
        {
            [DispId(13), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(13)]
            get;
        }
        public virtual extern bool EnableCRLF
        {
            [SpecialName, DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [DispId(14), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
        }
        public virtual extern bool GlobalProps
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(15)]
            get;
        }
        /// <summary>
        /// DispIds continue in hexadecimal from 0x10, so this run is unbroken from 15 up to 0x13 at
        /// EnableHSplitter.
        /// </summary>
        public virtual extern bool VScrollVisible
        {
            [DispId(0x10), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x10)]
            get;
        }
        public virtual extern bool HScrollVisible
        {
            [SpecialName, DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x11), SpecialName]
            get;
        }
        /// <summary>
        /// EnableVSplitter and EnableHSplitter gate the splitters. VSplitterPos and HSplitterPos at
        /// 0x1f and 0x20 hold their positions as ints.
        /// </summary>
        public virtual extern bool EnableVSplitter
        {
            [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [DispId(0x12), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        public virtual extern bool EnableHSplitter
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13), SpecialName]
            [param: In]
            set;
            [SpecialName, DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// DispId 20 is 0x14, directly after EnableHSplitter. The language name crosses as a BSTR
        /// in both directions.
        /// </summary>
        public virtual extern string Language
        {
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(20)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
            [DispId(20), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// TabSize is a plain int with no range enforced on the managed side. Any value is passed
        /// straight to the control, which decides what to accept.
        /// </summary>
        public virtual extern int TabSize
        {
            [DispId(0x15), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [DispId(0x15), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// This property reads or sets the top line with its own DispId 0x16. GetTopIndex and
        /// SetTopIndex (0x25, 0x26) take an explicit view index instead, for when more than one
        /// view exists.
        /// </summary>
        public virtual extern int TopIndex
        {
            [DispId(0x16), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16), SpecialName]
            get;
        }
        public virtual extern int UndoLimit
        {
            [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [DispId(0x17), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// The get accessor is declared before the set here. Accessor order has no effect, because
        /// both are bound through DispId 0x18.
        /// </summary>
        public virtual extern int CurrentView
        {
            [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
            [DispId(0x18), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }
        /// <summary>
        /// TextLength, CurrentWordLength and SelLength each have a Logical counterpart at a later
        /// DispId (0x67, 0x69, 0x6d). GetWordLength chooses between the two forms with its bLogical
        /// argument.
        /// </summary>
        public virtual extern int TextLength
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x19), SpecialName]
            get;
        }
        public virtual extern int TextLengthLogical
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x67), SpecialName]
            get;
        }
        /// <summary>
        /// Read-only, so it only changes through editing calls such as AddText, InsertLine,
        /// DeleteLine or OpenFile.
        /// </summary>
        public virtual extern int LineCount
        {
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x1a)]
            get;
        }
        /// <summary>
        /// Returns the word as a BSTR converted to a managed string. CurrentWordLength and GetWord
        /// give the same kind of data for the current or a given position.
        /// </summary>
        public virtual extern string CurrentWord
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        public virtual extern int CurrentWordLength
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c), SpecialName]
            get;
        }
        public virtual extern int CurrentWordLengthLogical
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x69), SpecialName]
            get;
        }
        /// <summary>
        /// The cmAutoIndentMode enum crosses as its underlying integer. A value outside the enum's
        /// named members is still passed through unchanged.
        /// </summary>
        public virtual extern cmAutoIndentMode AutoIndentMode
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d), SpecialName]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x1d)]
            get;
        }
        /// <summary>
        /// DispId 30 is decimal, equal to 0x1e, so the sequence continues without a gap. It is
        /// read-only; the count changes only inside the control.
        /// </summary>
        public virtual extern int ViewCount
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(30), SpecialName]
            get;
        }
        public virtual extern int VSplitterPos
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f), SpecialName]
            get;
        }
        public virtual extern int HSplitterPos
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x20), SpecialName]
            [param: In]
            set;
            [SpecialName, DispId(0x20), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// FindText and ReplText keep the search and replace strings on the control. Commands run
        /// through ExecuteCmd can use them together with the search flags.
        /// </summary>
        public virtual extern string FindText
        {
            [DispId(0x21), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
            [SpecialName, DispId(0x21), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        public virtual extern string ReplText
        {
            [DispId(0x22), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x22)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
        /// <summary>
        /// LineNumbering, LineNumberStart and LineNumberStyle jump to DispIds 0x57 through 0x59.
        /// This leaves a gap after ReplText at 0x22, which the methods from 0x23 onward fill.
        /// </summary>
        public virtual extern bool LineNumbering
        {
            [SpecialName, DispId(0x57), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x57)]
            get;
        }
        public virtual extern int LineNumberStart
        {
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x58)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x58)]
            get;
        }
        /// <summary>
        /// The cmLineNumStyle enum crosses as its integer value, like the other enum-typed members.
        /// </summary>
        public virtual extern cmLineNumStyle LineNumberStyle
        {
            [DispId(0x59), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [DispId(0x59), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
        }
        /// <summary>
        /// Position is a COM interface passed as an interface pointer. The caller builds or obtains
        /// it, and the returned BSTR becomes a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x23)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetWord([In, MarshalAs(UnmanagedType.Interface)] Position Pos);
        /// <summary>
        /// bLogical picks which length measure is returned. This matches the pairing of TextLength
        /// with TextLengthLogical.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x24)]
        public virtual extern int GetWordLength([In, MarshalAs(UnmanagedType.Interface)] Position Pos, [In] bool bLogical);
        [DispId(0x25), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetTopIndex([In] int lView);
        [DispId(0x26), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetTopIndex([In] int lView, [In] int lLine);
        /// <summary>
        /// Returns a Range interface pointer. bNormalized is forwarded as a VARIANT_BOOL, and the
        /// control decides how it orders the ends.
        /// </summary>
        [DispId(0x27), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Range GetSel([In] bool bNormalized);
        /// <summary>
        /// Takes a Range interface, such as one from GetSel. bMakeVisible asks the control to
        /// scroll the selection into view.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(40)]
        public virtual extern void SetSel([In, MarshalAs(UnmanagedType.Interface)] Range Sel, [In] bool bMakeVisible);
        /// <summary>
        /// Both coordinates are client-area ints, the same as for HitTest. The result is a Position
        /// interface that can be passed on to GetWord or InsertText.
        /// </summary>
        [DispId(0x29), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Position GetSelFromPoint([In] int lxClientPos, [In] int lyClientPos);
        /// <summary>
        /// Takes a view index like GetTopIndex. bFullyVisible chooses whether partly shown lines
        /// are counted.
        /// </summary>
        [DispId(0x2a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetVisibleLineCount([In] int lView, [In] bool bFullyVisible);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2b)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLine([In] int lLine);
        [DispId(0x2c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetLineLength([In] int lLine);
        /// <summary>
        /// ComAliasName keeps the type-library name OLE_COLOR while the managed signature uses
        /// uint. Any uint is forwarded as a colour value for the given cmColorItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2d)]
        public virtual extern void SetColor([In] cmColorItem lColorItem, [In, ComAliasName("stdole.OLE_COLOR")] uint crColor);
        [DispId(0x2e), MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint GetColor([In] cmColorItem lColorItem);
        /// <summary>
        /// The file name crosses as a BSTR. A failing HRESULT from the control surfaces as an
        /// exception, because these members do not preserve signatures.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2f)]
        public virtual extern void OpenFile([In, MarshalAs(UnmanagedType.BStr)] string strFileName);
        /// <summary>
        /// bClearUndo is forwarded to the control with the save. ClearUndoBuffer at 70 clears the
        /// undo buffer on its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x30)]
        public virtual extern void SaveFile([In, MarshalAs(UnmanagedType.BStr)] string strFileName, [In] bool bClearUndo);
        /// <summary>
        /// InsertFile and InsertText both take a Position interface for where the content goes. The
        /// string is a file name in one and literal text in the other.
        /// </summary>
        [DispId(0x31), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertFile([In, MarshalAs(UnmanagedType.BStr)] string strFileName, [In, MarshalAs(UnmanagedType.Interface)] Position InsertPos);
        [DispId(50), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertText([In, MarshalAs(UnmanagedType.BStr)] string strText, [In, MarshalAs(UnmanagedType.Interface)] Position InsertPos);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)]
        public virtual extern void ReplaceText([In, MarshalAs(UnmanagedType.BStr)] string strText, [In, MarshalAs(UnmanagedType.Interface)] Range Range);
        /// <summary>
        /// plView is an out parameter that the control fills with the view under the point. The
        /// method returns a cmHitTestCode for that point.
        /// </summary>
        [DispId(0x34), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern cmHitTestCode HitTest([In] int lxClientPos, [In] int lyClientPos, [Out] out int plView);
        /// <summary>
        /// Takes only the text, with no Position, unlike InsertText.
        /// </summary>
        [DispId(0x35), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AddText([In, MarshalAs(UnmanagedType.BStr)] string strText);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x36)]
        public virtual extern void DeleteLine([In] int lLine);
        /// <summary>
        /// The line index and the line's text are forwarded as given. Whether a line past the end
        /// is accepted is decided by the control.
        /// </summary>
        [DispId(0x37), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void InsertLine([In] int lLine, [In, MarshalAs(UnmanagedType.BStr)] string strLine);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x38)]
        public virtual extern void SelectLine([In] int lLine, [In] bool bMakeVisible);
        [DispId(0x39), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void DeleteSel();
        [DispId(0x3a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ReplaceSel([In, MarshalAs(UnmanagedType.BStr)] string strText);
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT, so CmdData can
        /// carry whatever data type a command expects. The Optional attribute lets it be left out.
        /// </summary>
        [DispId(0x3b), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ExecuteCmd([In] cmCommand lCommand, [In, MarshalAs(UnmanagedType.Struct), Optional] object CmdData);
        /// <summary>
        /// CanUndo, CanRedo, CanCut, CanCopy and CanPaste (DispIds 60 to 0x40) query the control
        /// and pair with Undo through Paste (0x41 to 0x45), which perform the actions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(60)]
        public virtual extern bool CanUndo();
        [DispId(0x3d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanRedo();
        [DispId(0x3e), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanCut();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3f)]
        public virtual extern bool CanCopy();
        [DispId(0x40), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CanPaste();
        [DispId(0x41), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Undo();
        [DispId(0x42), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Redo();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x43)]
        public virtual extern void Cut();
        [DispId(0x44), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Copy();
        [DispId(0x45), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Paste();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(70)]
        public virtual extern void ClearUndoBuffer();
        /// <summary>
        /// IsRecordingMacro and IsPlayingMacro only report the control's state. Nothing here starts
        /// or stops a macro directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x47)]
        public virtual extern bool IsRecordingMacro();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x48)]
        public virtual extern bool IsPlayingMacro();
        /// <summary>
        /// The window handle is passed as an int, matching the width of the Window and hWnd
        /// properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x49)]
        public virtual extern void SetDlgParent([In] int lhWnd);
        /// <summary>
        /// SelText is readable and writable as a BSTR. ReplaceSel and DeleteSel at 0x3a and 0x39
        /// also act on the same selection.
        /// </summary>
        public virtual extern string SelText
        {
            [DispId(0x4a), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x4a)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        public virtual extern bool SelBounds
        {
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x4b)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4b), SpecialName]
            get;
        }
        /// <summary>
        /// Pairs with GetFontStyle. Both key the style by a cmFontStyleItem, and both enums cross
        /// as integers.
        /// </summary>
        [DispId(0x4c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetFontStyle([In] cmFontStyleItem lFontStyleItem, [In] cmFontStyle byFontStyle);
        [DispId(0x4d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern cmFontStyle GetFontStyle([In] cmFontStyleItem lFontStyleItem);
        public virtual extern bool SearchRegExp
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x4e)]
            [param: In]
            set;
            [DispId(0x4e), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            get;
        }
        /// <summary>
        /// SetItemData and GetItemData keep one int per line index. SetLineStyle and GetLineStyle
        /// (0x51, 0x52) follow the same per-line get and set pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4f)]
        public virtual extern void SetItemData([In] int lLine, [In] int lData);
        [DispId(80), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetItemData([In] int lLine);
        [DispId(0x51), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetLineStyle([In] int lLine, [In] int lStyle);
        [DispId(0x52), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetLineStyle([In] int lLine);
        /// <summary>
        /// SetBookmark and GetBookmark work on one line. SetAllBookmarks and GetAllBookmarks move
        /// whole lists of line indexes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x53)]
        public virtual extern void SetBookmark([In] int lLine, [In] bool bVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x54)]
        public virtual extern bool GetBookmark([In] int lLine);
        /// <summary>
        /// The int array is marshaled as a SAFEARRAY passed by reference.
        /// </summary>
        [DispId(0x55), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetAllBookmarks([In] ref int[] Lines);
        /// <summary>
        /// The array is an out SAFEARRAY created by the control and converted into a new managed
        /// int array.
        /// </summary>
        [DispId(0x56), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void GetAllBookmarks([Out] out int[] Lines);
        /// <summary>
        /// Returns a Rect interface for the given Position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(90)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Rect PosFromChar([In, MarshalAs(UnmanagedType.Interface)] Position pPos);
        public virtual extern bool HideSel
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5b), SpecialName]
            [param: In]
            set;
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x5b)]
            get;
        }
        public virtual extern int HighlightedLine
        {
            [DispId(0x5c), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x5c)]
            get;
        }
        public virtual extern bool NormalizeCase
        {
            [DispId(0x5d), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x5d)]
            get;
        }
        /// <summary>
        /// SetDivider and GetDivider are a per-line boolean pair like SetBookmark and GetBookmark,
        /// under their own DispIds 0x5e and 0x5f.
        /// </summary>
        [DispId(0x5e), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetDivider([In] int lLine, [In] bool bVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x5f)]
        public virtual extern bool GetDivider([In] int lLine);
        public virtual extern bool OvertypeCaret
        {
            [DispId(0x60), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [param: In]
            set;
            [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x60)]
            get;
        }
        /// <summary>
        /// Stores a single byte per line, read back by GetMarginImages.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x61)]
        public virtual extern void SetMarginImages([In] int lLine, [In] byte byImages);
        [DispId(0x62), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern byte GetMarginImages([In] int lLine);
        /// <summary>
        /// hImageList takes a handle as a uint. ImageList at DispId 100 takes an IDispatch object,
        /// so the two give separate ways to supply images.
        /// </summary>
        public virtual extern uint hImageList
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x63), SpecialName]
            [param: In]
            set;
            [SpecialName, DispId(0x63), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// The getter and setter marshal the value as IDispatch, so only objects that expose
        /// IDispatch can be assigned.
        /// </summary>
        public virtual extern object ImageList
        {
            [DispId(100), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
            [DispId(100), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.IDispatch)]
            set;
        }
        /// <summary>
        /// Shares DispId 100 with ImageList as its by-value put form, in the same pattern as
        /// let_Font.
        /// </summary>
        [DispId(100), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern void let_ImageList([In, MarshalAs(UnmanagedType.IDispatch)] object ppImageList);
        /// <summary>
        /// DispId -552 is the standard OLE AboutBox method. TypeLibFunc 0x40 is FHidden, which
        /// hides it from type-library browsers without changing how it is called.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-552), TypeLibFunc((short) 0x40)]
        public virtual extern void AboutBox();
        /// <summary>
        /// The device context is passed as an int. lFlags is forwarded unchanged to the control.
        /// </summary>
        [DispId(0x65), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void PrintContents(int hDC, int lFlags);
        /// <summary>
        /// Moves the caret to a line and column pair rather than to a Position interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x66)]
        public virtual extern void SetCaretPos([In] int lLine, [In] int lCol);
        /// <summary>
        /// ViewColToBufferCol and BufferColToViewCol each take the line number with the column, so
        /// each result applies to that one line.
        /// </summary>
        [DispId(0x6a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ViewColToBufferCol([In] int lLine, [In] int lViewCol);
        [DispId(0x6b), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int BufferColToViewCol([In] int lLine, [In] int lBuffCol);
        /// <summary>
        /// SelLength and SelLengthLogical are read-only. They change only when the selection
        /// changes, through SetSel, SelectLine or user input.
        /// </summary>
        public virtual extern int SelLength
        {
            [DispId(0x6c), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        public virtual extern int SelLengthLogical
        {
            [SpecialName, DispId(0x6d), MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
        /// <summary>
        /// cmBorderStyle crosses as its integer value, like the other enums.
        /// </summary>
        public virtual extern cmBorderStyle BorderStyle
        {
            [DispId(110), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(110)]
            get;
        }
        /// <summary>
        /// Read-only int handle under DispId 0x6f, declared separately from the stock Window
        /// property at -515.
        /// </summary>
        public virtual extern int hWnd
        {
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x6f)]
            get;
        }
        /// <summary>
        /// A plain boolean option, settable and readable like the flags in the 1 to 0x13 run.
        /// </summary>
        public virtual extern bool StealKeys
        {
            [DispId(0x70), SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
            [SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0x70)]
            get;
        }
    }
}
