/*
 * Declares the managed view of a COM dual-interface text editor control, so .NET code can set its
 * editing, display and search options, read and change its text, selection and per-line marks, and
 * run commands. Calls pass through the runtime callable wrapper either by vtable slot or by
 * IDispatch, using the DispId on each member. Strings cross as BSTRs, and positions, ranges and
 * rectangles are exchanged as the Position, Range and Rect COM interfaces. Members that take an
 * lView index work alongside ViewCount and CurrentView.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CodeMax
{
	/// <summary>
	/// ComImport with this Guid binds the interface to an existing COM IID, and the runtime never
	/// creates the object itself. Because the interface is dual, the declaration order here fixes
	/// the vtable slots. Moving, adding or removing a member shifts every later slot, so
	/// early-bound calls reach the wrong method even though each DispId stays correct.
	/// DefaultMember names ColorSyntax because its DispId is 0, the COM default value member.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	[Guid("ECEDB95A-AC41-11D2-AB20-000000000000")]
	[DefaultMember("ColorSyntax")]
	public interface ICodeMax
	{
		/// <summary>
		/// DispId -512 is the standard OLE stock Font property. The font crosses as the stdole
		/// IFontDisp interface, not as a managed font object.
		/// </summary>
		stdole.IFontDisp Font
		{
			[DispId(-512)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(-512)]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
		/// <summary>
		/// Shares DispId -512 with Font and gives a second put entry point for the same property,
		/// since COM lets a property have both a by-value put and a by-reference put.
		/// </summary>
		[SpecialName]
		[DispId(-512)]
		void let_Font([In, MarshalAs(UnmanagedType.Interface)] stdole.IFontDisp ppFont);
		/// <summary>
		/// -514 is the stock Enabled DispId. In COM interfaces bool is marshaled as VARIANT_BOOL,
		/// here and in every other bool member.
		/// </summary>
		[DispId(-514)]
		bool Enabled { [DispId(-514)] get; [DispId(-514)] set; }
		/// <summary>
		/// -515 is the stock window-handle DispId. The handle is read-only and typed int, like hWnd
		/// at DispId 111.
		/// </summary>
		[DispId(-515)]
		int Window { [DispId(-515)] get; }
		/// <summary>
		/// -517 is the stock Text DispId and carries the whole buffer as a single BSTR.
		/// </summary>
		[DispId(-517)]
		string Text
		{
			[DispId(-517)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(-517)]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(0)]
		bool ColorSyntax { [DispId(0)] get; [DispId(0)] set; }
		[DispId(1)]
		bool DisplayWhitespace { [DispId(1)] get; [DispId(1)] set; }
		[DispId(2)]
		bool ExpandTabs { [DispId(2)] get; [DispId(2)] set; }
		[DispId(3)]
		bool SmoothScrolling { [DispId(3)] get; [DispId(3)] set; }
		[DispId(4)]
		bool ReadOnly { [DispId(4)] get; [DispId(4)] set; }
		[DispId(5)]
		bool LineToolTips { [DispId(5)] get; [DispId(5)] set; }
		[DispId(6)]
		bool DisplayLeftMargin { [DispId(6)] get; [DispId(6)] set; }
		[DispId(7)]
		bool EnableColumnSel { [DispId(7)] get; [DispId(7)] set; }
		[DispId(8)]
		bool EnableDragDrop { [DispId(8)] get; [DispId(8)] set; }
		[DispId(9)]
		bool Overtype { [DispId(9)] get; [DispId(9)] set; }
		[DispId(10)]
		bool SearchCaseSensitive { [DispId(10)] get; [DispId(10)] set; }
		[DispId(11)]
		bool ReplacePreserveCase { [DispId(11)] get; [DispId(11)] set; }
		[DispId(12)]
		bool SearchWholeWord { [DispId(12)] get; [DispId(12)] set; }
		[DispId(13)]
		bool Modified { [DispId(13)] get; [DispId(13)] set; }
		[DispId(14)]
		bool EnableCRLF { [DispId(14)] get; [DispId(14)] set; }
		[DispId(15)]
		bool GlobalProps { [DispId(15)] get; [DispId(15)] set; }
		[DispId(16)]
		bool VScrollVisible { [DispId(16)] get; [DispId(16)] set; }
		[DispId(17)]
		bool HScrollVisible { [DispId(17)] get; [DispId(17)] set; }
		[DispId(18)]
		bool EnableVSplitter { [DispId(18)] get; [DispId(18)] set; }
		[DispId(19)]
		bool EnableHSplitter { [DispId(19)] get; [DispId(19)] set; }
		[DispId(20)]
		string Language
		{
			[DispId(20)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(20)]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(21)]
		int TabSize { [DispId(21)] get; [DispId(21)] set; }
		[DispId(22)]
		int TopIndex { [DispId(22)] get; [DispId(22)] set; }
		[DispId(23)]
		int UndoLimit { [DispId(23)] get; [DispId(23)] set; }
		[DispId(24)]
		int CurrentView { [DispId(24)] get; [DispId(24)] set; }
		[DispId(25)]
		int TextLength { [DispId(25)] get; }
		/// <summary>
		/// DispId 103 breaks the numeric sequence. The vtable slot comes from this position in the
		/// declaration, not from the number, so the member must stay between TextLength and
		/// LineCount.
		/// </summary>
		[DispId(103)]
		int TextLengthLogical { [DispId(103)] get; }
		[DispId(26)]
		int LineCount { [DispId(26)] get; }
		[DispId(27)]
		string CurrentWord
		{
			[DispId(27)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(28)]
		int CurrentWordLength { [DispId(28)] get; }
		[DispId(105)]
		int CurrentWordLengthLogical { [DispId(105)] get; }
		[DispId(29)]
		cmAutoIndentMode AutoIndentMode { [DispId(29)] get; [DispId(29)] set; }
		[DispId(30)]
		int ViewCount { [DispId(30)] get; }
		[DispId(31)]
		int VSplitterPos { [DispId(31)] get; [DispId(31)] set; }
		[DispId(32)]
		int HSplitterPos { [DispId(32)] get; [DispId(32)] set; }
		[DispId(33)]
		string FindText
		{
			[DispId(33)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(33)]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(34)]
		string ReplText
		{
			[DispId(34)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(34)]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// DispIds 87 to 89 also sit out of numeric order for the same slot reason, and
		/// CurrentWordLengthLogical (105) above is another example.
		/// </summary>
		[DispId(87)]
		bool LineNumbering { [DispId(87)] get; [DispId(87)] set; }
		[DispId(88)]
		int LineNumberStart { [DispId(88)] get; [DispId(88)] set; }
		[DispId(89)]
		cmLineNumStyle LineNumberStyle { [DispId(89)] get; [DispId(89)] set; }
		/// <summary>
		/// The word is located by a Position COM object rather than by line and column integers.
		/// </summary>
		[DispId(35)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetWord([In, MarshalAs(UnmanagedType.Interface)] Position Pos);
		[DispId(36)]
		int GetWordLength([In, MarshalAs(UnmanagedType.Interface)] Position Pos, [In] bool bLogical);
		[DispId(37)]
		int GetTopIndex([In] int lView);
		[DispId(38)]
		void SetTopIndex([In] int lView, [In] int lLine);
		[DispId(39)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Range GetSel([In] bool bNormalized);
		[DispId(40)]
		void SetSel([In, MarshalAs(UnmanagedType.Interface)] Range Sel, [In] bool bMakeVisible);
		[DispId(41)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Position GetSelFromPoint([In] int lxClientPos, [In] int lyClientPos);
		[DispId(42)]
		int GetVisibleLineCount([In] int lView, [In] bool bFullyVisible);
		[DispId(43)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLine([In] int lLine);
		[DispId(44)]
		int GetLineLength([In] int lLine);
		/// <summary>
		/// cmColorItem chooses which display element the 32-bit color value applies to, and
		/// GetColor reads the same slot back.
		/// </summary>
		[DispId(45)]
		void SetColor([In] cmColorItem lColorItem, [In] uint crColor);
		[DispId(46)]
		uint GetColor([In] cmColorItem lColorItem);
		[DispId(47)]
		void OpenFile([In, MarshalAs(UnmanagedType.BStr)] string strFileName);
		[DispId(48)]
		void SaveFile([In, MarshalAs(UnmanagedType.BStr)] string strFileName, [In] bool bClearUndo);
		[DispId(49)]
		void InsertFile([In, MarshalAs(UnmanagedType.BStr)] string strFileName, [In, MarshalAs(UnmanagedType.Interface)] Position InsertPos);
		[DispId(50)]
		void InsertText([In, MarshalAs(UnmanagedType.BStr)] string strText, [In, MarshalAs(UnmanagedType.Interface)] Position InsertPos);
		[DispId(51)]
		void ReplaceText([In, MarshalAs(UnmanagedType.BStr)] string strText, [In, MarshalAs(UnmanagedType.Interface)] Range Range);
		/// <summary>
		/// Returns the hit-test code and writes the index of the view under the client point to
		/// plView.
		/// </summary>
		[DispId(52)]
		cmHitTestCode HitTest([In] int lxClientPos, [In] int lyClientPos, out int plView);
		[DispId(53)]
		void AddText([In, MarshalAs(UnmanagedType.BStr)] string strText);
		[DispId(54)]
		void DeleteLine([In] int lLine);
		[DispId(55)]
		void InsertLine([In] int lLine, [In, MarshalAs(UnmanagedType.BStr)] string strLine);
		[DispId(56)]
		void SelectLine([In] int lLine, [In] bool bMakeVisible);
		[DispId(57)]
		void DeleteSel();
		[DispId(58)]
		void ReplaceSel([In, MarshalAs(UnmanagedType.BStr)] string strText);
		/// <summary>
		/// CmdData is marshaled as a VARIANT and marked Optional, so callers can leave it out for
		/// commands that need no data.
		/// </summary>
		[DispId(59)]
		void ExecuteCmd([In] cmCommand lCommand, [In, Optional, MarshalAs(UnmanagedType.Struct)] object CmdData);
		[DispId(60)]
		bool CanUndo();
		[DispId(61)]
		bool CanRedo();
		[DispId(62)]
		bool CanCut();
		[DispId(63)]
		bool CanCopy();
		[DispId(64)]
		bool CanPaste();
		[DispId(65)]
		void Undo();
		[DispId(66)]
		void Redo();
		[DispId(67)]
		void Cut();
		[DispId(68)]
		void Copy();
		[DispId(69)]
		void Paste();
		[DispId(70)]
		void ClearUndoBuffer();
		[DispId(71)]
		bool IsRecordingMacro();
		[DispId(72)]
		bool IsPlayingMacro();
		[DispId(73)]
		void SetDlgParent([In] int lhWnd);
		[DispId(74)]
		string SelText
		{
			[DispId(74)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(74)]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(75)]
		bool SelBounds { [DispId(75)] get; [DispId(75)] set; }
		[DispId(76)]
		void SetFontStyle([In] cmFontStyleItem lFontStyleItem, [In] cmFontStyle byFontStyle);
		[DispId(77)]
		cmFontStyle GetFontStyle([In] cmFontStyleItem lFontStyleItem);
		[DispId(78)]
		bool SearchRegExp { [DispId(78)] get; [DispId(78)] set; }
		[DispId(79)]
		void SetItemData([In] int lLine, [In] int lData);
		[DispId(80)]
		int GetItemData([In] int lLine);
		[DispId(81)]
		void SetLineStyle([In] int lLine, [In] int lStyle);
		[DispId(82)]
		int GetLineStyle([In] int lLine);
		[DispId(83)]
		void SetBookmark([In] int lLine, [In] bool bVal);
		[DispId(84)]
		bool GetBookmark([In] int lLine);
		/// <summary>
		/// Arrays in COM interface signatures are marshaled as SAFEARRAYs by default. Lines is
		/// passed by reference here and filled as an out array by GetAllBookmarks.
		/// </summary>
		[DispId(85)]
		void SetAllBookmarks([In] ref int[] Lines);
		[DispId(86)]
		void GetAllBookmarks(out int[] Lines);
		[DispId(90)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Rect PosFromChar([In, MarshalAs(UnmanagedType.Interface)] Position pPos);
		[DispId(91)]
		bool HideSel { [DispId(91)] get; [DispId(91)] set; }
		[DispId(92)]
		int HighlightedLine { [DispId(92)] get; [DispId(92)] set; }
		[DispId(93)]
		bool NormalizeCase { [DispId(93)] get; [DispId(93)] set; }
		[DispId(94)]
		void SetDivider([In] int lLine, [In] bool bVal);
		[DispId(95)]
		bool GetDivider([In] int lLine);
		[DispId(96)]
		bool OvertypeCaret { [DispId(96)] get; [DispId(96)] set; }
		[DispId(97)]
		void SetMarginImages([In] int lLine, [In] byte byImages);
		[DispId(98)]
		byte GetMarginImages([In] int lLine);
		/// <summary>
		/// Holds an image list as a raw handle. ImageList below exposes an image list as an
		/// IDispatch object instead.
		/// </summary>
		[DispId(99)]
		uint hImageList { [DispId(99)] get; [DispId(99)] set; }
		/// <summary>
		/// The dispatch IDs sit on the accessors rather than on the property. The getter and setter
		/// share DispId 100 with let_ImageList.
		/// </summary>
		object ImageList
		{
			[DispId(100)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
			[DispId(100)]
			[param: MarshalAs(UnmanagedType.IDispatch)]
			set;
		}
		/// <summary>
		/// This is a by-value put for DispId 100, paired with the property setter the same way
		/// let_Font is paired with Font.
		/// </summary>
		[SpecialName]
		[DispId(100)]
		void let_ImageList([In, MarshalAs(UnmanagedType.IDispatch)] object ppImageList);
		/// <summary>
		/// -552 is the stock AboutBox DispId. FHidden keeps it out of type-library browsers, but it
		/// can still be called.
		/// </summary>
		[DispId(-552)]
		[TypeLibFunc(TypeLibFuncFlags.FHidden)]
		void AboutBox();
		[DispId(101)]
		void PrintContents(int hDC, int lFlags);
		[DispId(102)]
		void SetCaretPos([In] int lLine, [In] int lCol);
		/// <summary>
		/// Converts a column on line lLine from view numbering to buffer numbering.
		/// BufferColToViewCol does the reverse mapping.
		/// </summary>
		[DispId(106)]
		int ViewColToBufferCol([In] int lLine, [In] int lViewCol);
		[DispId(107)]
		int BufferColToViewCol([In] int lLine, [In] int lBuffCol);
		[DispId(108)]
		int SelLength { [DispId(108)] get; }
		[DispId(109)]
		int SelLengthLogical { [DispId(109)] get; }
		[DispId(110)]
		cmBorderStyle BorderStyle { [DispId(110)] get; [DispId(110)] set; }
		[DispId(111)]
		int hWnd { [DispId(111)] get; }
		[DispId(112)]
		bool StealKeys { [DispId(112)] get; [DispId(112)] set; }
	}
}
