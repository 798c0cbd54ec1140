/*
 * Declares managed bindings for a COM text-editor component: two runtime-callable classes and the
 * enumerations whose numbers are exchanged with it. The classes hold no managed state. Every
 * property get or set and every method call goes through to the native object, and string
 * properties travel as BSTRs. Enums cross the boundary as their underlying integers, so each
 * value, whether written out or implicit, must keep the number the native side expects.
 */
namespace CodeMax
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with ClassInterface None means the runtime builds no class interface of its own,
    /// so callers reach the members through ILanguage and Language. Constructing an instance
    /// activates the COM class named by the Guid. DefaultMember points at CaseSensitive, the
    /// property at DispId 0, which IDispatch treats as the default value member.
    /// </summary>
    [ComImport, Guid("ECEDB945-AC41-11D2-AB20-000000000000"), DefaultMember("CaseSensitive"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class LanguageClass : ILanguage, Language
    {
        /// <summary>
        /// An extern member with InternalCall has no managed body; the runtime dispatches it to the
        /// COM object. The getter and setter share one DispId so that together they form a single
        /// dispatch property.
        /// </summary>
        public virtual extern bool CaseSensitive
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            get;
            // In marks the value as flowing only into the call; nothing is copied back into the
            // caller's variable.
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
            set;
        }

        /// <summary>
        /// Each string property is marshalled as a BSTR both ways. The setter's managed string is
        /// copied into a new BSTR for the call, and the getter's returned BSTR is turned into a
        /// managed string and freed by the marshaller.
        /// </summary>
        public virtual extern string Keywords
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            set;
        }

        public virtual extern string Operators
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            set;
        }

        public virtual extern string SingleLineComments
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            set;
        }

        /// <summary>
        /// MultiLineComments1 and MultiLineComments2 have their own DispIds (4 and 5), so they are
        /// stored and read independently.
        /// </summary>
        public virtual extern string MultiLineComments1
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            set;
        }

        public virtual extern string MultiLineComments2
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            set;
        }

        public virtual extern string ScopeKeywords1
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            set;
        }

        public virtual extern string ScopeKeywords2
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            set;
        }

        public virtual extern string StringDelims
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            set;
        }

        public virtual extern string EscapeChar
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            set;
        }

        public virtual extern string TerminatorChar
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
            set;
        }

        public virtual extern string TagElementNames
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
            set;
        }

        public virtual extern string TagAttributeNames
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
            set;
        }

        public virtual extern string TagEntities
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In, MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
            set;
        }

        /// <summary>
        /// Across this class the DispIds run 0 through 14 in declaration order, and late-bound
        /// callers resolve members by these numbers, so none may be renumbered. Style crosses as
        /// the integer of a cmLangStyle member, 0 or 1.
        /// </summary>
        public virtual extern cmLangStyle Style
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
            get;
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
            set;
        }
    }

    /// <summary>
    /// Activation works as for LanguageClass. The three methods declared here forward to the native
    /// range object through DispIds 4, 5 and 6, so any result reflects that object's state at the
    /// moment of the call.
    /// </summary>
    [ComImport, Guid("ECEDB94A-AC41-11D2-AB20-000000000000"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), DefaultMember("StartLineNo")]
    public class RangeClass : IRange, Range
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern bool IsEmpty();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern void Empty();

        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern void Normalize();
    }

    /// <summary>
    /// The values are implicit (0, 1, 2), so inserting a member before cmIndentPrevLine would shift
    /// its number away from what the native side expects.
    /// </summary>
    [Guid("ECEDB950-AC41-11D2-AB20-000000000000")]
    public enum cmAutoIndentMode
    {
        cmIndentOff,
        cmIndentScope,
        cmIndentPrevLine
    }
    /// <summary>
    /// The members are listed alphabetically, but only their values matter. cmBorderCorral is 10,
    /// the same number as cmBorderModal | cmBorderClient (8 | 2), so a mask test for either of
    /// those bits also matches Corral.
    /// </summary>
    [Guid("F4573278-29F7-40E0-8CED-2004C3A5F618")]
    public enum cmBorderStyle
    {
        cmBorderClient = 2,
        cmBorderCorral = 10,
        cmBorderModal = 8,
        cmBorderNone = 0,
        cmBorderStatic = 4,
        cmBorderThin = 1
    }
    /// <summary>
    /// The values are implicit, from 0 to 30. From cmClrBookmark to cmClrLineNumberBk, each
    /// foreground item has an even value and its Bk partner the next odd one, e.g. cmClrKeyword 8
    /// and cmClrKeywordBk 9. Adding a member in the middle would shift every later value.
    /// </summary>
    [Guid("ECEDB94D-AC41-11D2-AB20-000000000000")]
    public enum cmColorItem
    {
        cmClrWindow,
        cmClrLeftMargin,
        cmClrBookmark,
        cmClrBookmarkBk,
        cmClrText,
        cmClrTextBk,
        cmClrNumber,
        cmClrNumberBk,
        cmClrKeyword,
        cmClrKeywordBk,
        cmClrOperator,
        cmClrOperatorBk,
        cmClrScopeKeyword,
        cmClrScopeKeywordBk,
        cmClrComment,
        cmClrCommentBk,
        cmClrString,
        cmClrStringBk,
        cmClrTagText,
        cmClrTagTextBk,
        cmClrTagEntity,
        cmClrTagEntityBk,
        cmClrTagElementName,
        cmClrTagElementNameBk,
        cmClrTagAttributeName,
        cmClrTagAttributeNameBk,
        cmClrLineNumber,
        cmClrLineNumberBk,
        cmClrHDividerLines,
        cmClrVDividerLines,
        cmClrHighlightedLine
    }
    /// <summary>
    /// The members are listed alphabetically with explicit values from 100 to 241 (0xf1), mixing
    /// hex and decimal literals. Reordering or reformatting does nothing to the values the native
    /// side receives, but changing a number does.
    /// </summary>
    [Guid("ECEDB94C-AC41-11D2-AB20-000000000000")]
    public enum cmCommand
    {
        cmCmdAppendNextCut = 210,
        cmCmdBeginUndo = 0xe1,
        cmCmdBookmarkClearAll = 0xcf,
        cmCmdBookmarkJumpToFirst = 0xd0,
        cmCmdBookmarkJumpToLast = 0xd1,
        cmCmdBookmarkNext = 0xce,
        cmCmdBookmarkPrev = 0xcd,
        cmCmdBookmarkToggle = 0xcc,
        /// <summary>
        /// Each On/Off pair uses adjacent values with On first, e.g. cmCmdCaseSensitiveOn 0xec and
        /// cmCmdCaseSensitiveOff 0xed; the same holds for whitespace display, overtype, regular
        /// expressions, whole word and preserve case.
        /// </summary>
        cmCmdCaseSensitiveOff = 0xed,
        cmCmdCaseSensitiveOn = 0xec,
        cmCmdCharLeft = 0xcb,
        cmCmdCharLeftExtend = 0xca,
        cmCmdCharRight = 0xc9,
        cmCmdCharRightExtend = 0xc8,
        cmCmdCharTranspose = 0xc7,
        cmCmdClearSelection = 0xe5,
        cmCmdCopy = 0xc6,
        cmCmdCut = 0xc5,
        cmCmdCutSelection = 0xc4,
        cmCmdDelete = 0xc3,
        cmCmdDeleteBack = 0xc2,
        cmCmdDeleteBlankLines = 0xc1,
        cmCmdDeleteHorizontalSpace = 0xc0,
        cmCmdDocumentEnd = 0xbf,
        cmCmdDocumentEndExtend = 190,
        cmCmdDocumentStart = 0xbd,
        cmCmdDocumentStartExtend = 0xbc,
        cmCmdEnd = 0xb8,
        cmCmdEndUndo = 0xe2,
        cmCmdFind = 0xb2,
        cmCmdFindMarkAll = 0xb1,
        cmCmdFindNext = 0xb0,
        cmCmdFindNextWord = 0xaf,
        cmCmdFindPrev = 0xae,
        cmCmdFindPrevWord = 0xad,
        cmCmdFindReplace = 0xa9,
        cmCmdGotoIndentation = 0xa7,
        cmCmdGotoLine = 0xa8,
        cmCmdGotoMatchBrace = 0xa6,
        cmCmdHome = 0xa5,
        cmCmdHomeExtend = 0xa4,
        cmCmdIndentSelection = 0xa3,
        cmCmdIndentToPrev = 0xa2,
        cmCmdInsertChar = 0xd3,
        cmCmdLineCut = 0xa1,
        cmCmdLineDelete = 160,
        cmCmdLineDeleteToEnd = 0x9f,
        cmCmdLineDeleteToStart = 0x9e,
        cmCmdLineDown = 0x9d,
        cmCmdLineDownExtend = 0x9c,
        cmCmdLineEnd = 0x9b,
        cmCmdLineEndExtend = 0x9a,
        cmCmdLineOpenAbove = 0x99,
        cmCmdLineOpenBelow = 0x98,
        cmCmdLineStart = 0x97,
        cmCmdLineTranspose = 150,
        cmCmdLineUp = 0x95,
        cmCmdLineUpExtend = 0x94,
        cmCmdLowercaseSelection = 0x93,
        cmCmdNewLine = 0xd4,
        cmCmdOvertypeOff = 0xf1,
        cmCmdOvertypeOn = 240,
        cmCmdPageDown = 0x92,
        cmCmdPageDownExtend = 0x91,
        cmCmdPageUp = 0x90,
        cmCmdPageUpExtend = 0x8f,
        cmCmdParaDown = 0x8e,
        cmCmdParaUp = 0x8d,
        cmCmdPaste = 140,
        /// <summary>
        /// cmCmdPlayMacro1 to cmCmdPlayMacro10 occupy 0xd6 to 0xdf, so macro n is 0xd5 + n; for
        /// macro 7 that gives 0xdc, the 220 written below. Their count matches cmLimit.cmMaxMacros.
        /// </summary>
        cmCmdPlayMacro1 = 0xd6,
        cmCmdPlayMacro10 = 0xdf,
        cmCmdPlayMacro2 = 0xd7,
        cmCmdPlayMacro3 = 0xd8,
        cmCmdPlayMacro4 = 0xd9,
        cmCmdPlayMacro5 = 0xda,
        cmCmdPlayMacro6 = 0xdb,
        cmCmdPlayMacro7 = 220,
        cmCmdPlayMacro8 = 0xdd,
        cmCmdPlayMacro9 = 0xde,
        cmCmdPreserveCaseOff = 0xeb,
        cmCmdPreserveCaseOn = 0xea,
        cmCmdProperties = 0xe0,
        cmCmdRecordMacro = 0xd5,
        cmCmdRedo = 0x8b,
        cmCmdRedoChanges = 0x8a,
        cmCmdRegExpOff = 0xe7,
        cmCmdRegExpOn = 230,
        cmCmdReplace = 170,
        cmCmdReplaceAllInBuffer = 0xab,
        cmCmdReplaceAllInSelection = 0xac,
        cmCmdSelectAll = 0x89,
        cmCmdSelectLine = 0x88,
        cmCmdSelectPara = 0x87,
        cmCmdSelectSwapAnchor = 0x86,
        cmCmdSentenceCut = 0x85,
        cmCmdSentenceLeft = 0x84,
        cmCmdSentenceRight = 0x83,
        cmCmdSetFindText = 0xb3,
        cmCmdSetReplaceText = 180,
        cmCmdSetRepeatCount = 0xbb,
        cmCmdTabifySelection = 130,
        cmCmdToggleCaseSensitive = 0xb7,
        cmCmdToggleOvertype = 0xba,
        cmCmdToggleRegExp = 0xe4,
        cmCmdTogglePreserveCase = 0xb5,
        cmCmdToggleWhitespaceDisplay = 0xb9,
        cmCmdToggleWholeWord = 0xb6,
        cmCmdUndo = 0x81,
        cmCmdUndoChanges = 0x80,
        cmCmdUnindentSelection = 0x7f,
        cmCmdUntabifySelection = 0x7e,
        cmCmdUppercaseSelection = 0x7d,
        cmCmdWholeWordOff = 0xe9,
        cmCmdWholeWordOn = 0xe8,
        cmCmdWhitespaceDisplayOff = 0xef,
        cmCmdWhitespaceDisplayOn = 0xee,
        cmCmdWindowEnd = 0x7c,
        cmCmdWindowLeftEdge = 0x7b,
        cmCmdWindowRightEdge = 0x7a,
        cmCmdWindowScrollDown = 0x79,
        cmCmdWindowScrollLeft = 120,
        cmCmdWindowScrollRight = 0x77,
        cmCmdWindowScrollToBottom = 0x76,
        cmCmdWindowScrollToCenter = 0x75,
        cmCmdWindowScrollToTop = 0x74,
        cmCmdWindowScrollUp = 0x73,
        cmCmdWindowStart = 0x72,
        cmCmdWordCapitalize = 0x71,
        cmCmdWordDeleteToEnd = 0x70,
        cmCmdWordDeleteToStart = 0x6f,
        cmCmdWordEndLeft = 0x6d,
        cmCmdWordEndLeftExtend = 110,
        cmCmdWordEndRight = 0x68,
        cmCmdWordEndRightExtend = 0x69,
        cmCmdWordLeft = 0x6c,
        cmCmdWordLeftExtend = 0x6b,
        cmCmdWordLowerCase = 0x6a,
        cmCmdWordRight = 0x67,
        cmCmdWordRightExtend = 0x66,
        cmCmdWordTranspose = 0x65,
        cmCmdWordUppercase = 100
    }
    /// <summary>
    /// The values run from 1 to 6 and no member is 0, so default(cmCommandErr) is not a named
    /// member.
    /// </summary>
    [Guid("3DECBE71-BF40-11D3-AD2E-000000000000")]
    public enum cmCommandErr
    {
        cmErrEmptyBuf = 5,
        cmErrFailure = 1,
        cmErrInput = 2,
        cmErrNotFound = 4,
        cmErrReadOnly = 6,
        cmErrSelection = 3
    }
    /// <summary>
    /// The values behave as bits: cmFontBoldItalic 3 is cmFontBold | cmFontItalic (1 | 2). Without
    /// a Flags attribute, a combination such as bold plus underline (5) has no name and ToString
    /// prints the number.
    /// </summary>
    [Guid("16C2E571-B322-11D2-AB37-000000000000")]
    public enum cmFontStyle
    {
        cmFontBold = 1,
        cmFontBoldItalic = 3,
        cmFontItalic = 2,
        cmFontNormal = 0,
        cmFontUnderline = 4
    }
    /// <summary>
    /// cmStyText is 0 by default. Each item n lines up with its foreground entry in cmColorItem at
    /// 4 + 2n, e.g. cmStyKeyword 2 maps to cmClrKeyword 8 and cmStyLineNumber 11 maps to
    /// cmClrLineNumber 26.
    /// </summary>
    [Guid("FEE5A5D1-B321-11D2-AB37-000000000000")]
    public enum cmFontStyleItem
    {
        cmStyText,
        cmStyComment = 5,
        cmStyKeyword = 2,
        cmStyLineNumber = 11,
        cmStyNumber = 1,
        cmStyOperator = 3,
        cmStyScopeKeyword = 4,
        cmStyString = 6,
        cmStyTagAttributeName = 10,
        cmStyTagElementName = 9,
        cmStyTagEntity = 8,
        cmStyTagText = 7
    }
    /// <summary>
    /// These are plain codes, not bits. cmSizeBox (7) shares bits with 1, 2 and 4, so compare with
    /// equality rather than with masks.
    /// </summary>
    [Guid("ECEDB951-AC41-11D2-AB20-000000000000")]
    public enum cmHitTestCode
    {
        cmEditSpace = 4,
        cmHScrollBar = 5,
        cmHSplitter = 1,
        cmHVSplitter = 3,
        cmLeftMargin = 8,
        cmNowhere = 0,
        cmSizeBox = 7,
        cmVScrollBar = 6,
        cmVSplitter = 2
    }
    /// <summary>
    /// These are the two values the Style property of LanguageClass accepts: procedural (0) or SGML
    /// (1).
    /// </summary>
    [Guid("94DD0A01-1CD5-11D4-AE09-000000000000")]
    public enum cmLangStyle
    {
        cmLangStyleProcedural,
        cmLangStyleSGML
    }
    /// <summary>
    /// Several members share a value: cmFindReplaceMRUMax and cmMaxMacros are both 10, and
    /// cmMaxCmdDescription and cmMaxFindReplText are both 100. For such values, Enum.GetName and
    /// ToString may return either name. cmFindReplaceMRUBuffSize 0x3f2 is 1010 in decimal.
    /// </summary>
    [Guid("ECEDB94B-AC41-11D2-AB20-000000000000")]
    public enum cmLimit
    {
        cmFindReplaceMRUBuffSize = 0x3f2,
        cmFindReplaceMRUMax = 10,
        cmMaxCmdDescription = 100,
        cmMaxCmdString = 50,
        cmMaxFindReplText = 100,
        cmMaxLanguageName = 30,
        cmMaxMacros = 10,
        cmMaxTabSize = 100,
        cmMinTabSize = 2
    }
    /// <summary>
    /// Each value equals its radix (2, 8, 10, 16), so a member cast to int can serve as the base
    /// argument of Convert.ToString; for example, 255 with cmHexadecimal gives "ff".
    /// </summary>
    [Guid("699D9FB2-76F6-11D3-AC9B-000000000000")]
    public enum cmLineNumStyle
    {
        cmBinary = 2,
        cmDecimal = 10,
        cmHexadecimal = 0x10,
        cmOctal = 8
    }
    /// <summary>
    /// Every member other than cmPrnPromptDlg is a distinct bit from 1 to 0x200, so flags combine
    /// with |. cmPrnPromptDlg is 0, which means it is the absence of the other bits, and
    /// HasFlag(cmPrnPromptDlg) is true for every value.
    /// </summary>
    [Guid("43847920-EE89-11D3-ADAE-000000000000")]
    public enum cmPrintFlags
    {
        cmPrnBorderDouble = 0x100,
        cmPrnBorderThick = 0x80,
        cmPrnBorderThin = 0x40,
        cmPrnColor = 8,
        cmPrnDateTime = 0x20,
        cmPrnDefaultPrn = 1,
        cmPrnHDC = 2,
        cmPrnPageNums = 0x10,
        cmPrnPromptDlg = 0,
        cmPrnRichFonts = 4,
        cmPrnSelection = 0x200
    }
}
