/*
 * Keeps the editor's options, colours, font styles, hot keys and macros as public fields so
 * XmlSerializer can write them to and read them from "editor.config" in a "Dalsato" folder under
 * the local application data directory. ReadConfig caches what it loads in a static field, so
 * later calls return that same instance until Reset clears it. If the file cannot be read or
 * parsed, ReadConfig caches and returns a fresh instance with default field values. WriteConfig
 * serializes whichever instance it is called on to the same file.
 */
namespace DALSATO.APP
{
	using System;
	using System.IO;
	using System.Xml.Serialization;
	using CodeMax;
	/// <summary>Definition of editor configuration file</summary>
	[Serializable]
	public class EditorSettings
	{
		/// <summary>
		/// Shared by ReadConfig and Reset; null means the next ReadConfig reads the file again.
		/// </summary>
		private static EditorSettings current = null;
		public bool pColorSyntax;
		public bool pEnableHSplitter;
		public bool pEnableVSplitter;
		public bool pHScrollVisible;
		public bool pVScrollVisible;
		public bool pSearchWholeWord;
		public bool pSearchCaseSensitive;
		public bool pReplacePreserveCase;
		public cmAutoIndentMode pAutoIndentMode;
		public bool pSmoothScrolling;
		public bool pLineToolTips;
		public bool pDisplayLeftMargin;
		public bool pEnableColumnSel;
		public bool pEnableDragDrop;
		public bool pExpandTabs;
		public int pTabSize;
		public bool pSearchRegExp;
		public bool pLineNumbering;
		public int pLineNumberStart;
		public int pUndoLimit;
		public cmLineNumStyle pLineNumberStyle;
		public bool pNormalizeCase;
		public bool pOvertype;
		public bool pOvertypeCaret;
		public uint pClrWindow;
		public uint pClrLeftMargin;
		public uint pClrBookmark;
		public uint pClrBookmarkBk;
		public uint pClrText;
		public uint pClrTextBk;
		public uint pClrNumber;
		public uint pClrNumberBk;
		public uint pClrKeyword;
		public uint pClrKeywordBk;
		public uint pClrOperator;
		public uint pClrOperatorBk;
		public uint pClrScopeKeyword;
		public uint pClrScopeKeywordBk;
		public uint pClrComment;
		public uint pClrCommentBk;
		public uint pClrString;
		public uint pClrStringBk;
		public uint pClrTagText;
		public uint pClrTagTextBk;
		public uint pClrTagEntity;
		public uint pClrTagEntityBk;
		public uint pClrTagElementName;
		public uint pClrTagElementNameBk;
		public uint pClrTagAttributeName;
		public uint pClrTagAttributeNameBk;
		public uint pClrLineNumber;
		public uint pClrLineNumberBk;
		public uint pClrHDividerLines;
		public uint pClrVDividerLines;
		public uint pClrHighlightedLine;
		public cmFontStyle pStyText;
		public cmFontStyle pStyNumber;
		public cmFontStyle pStyKeyword;
		public cmFontStyle pStyOperator;
		public cmFontStyle pStyScopeKeyword;
		public cmFontStyle pStyComment;
		public cmFontStyle pStyString;
		public cmFontStyle pStyTagText;
		public cmFontStyle pStyTagEntity;
		public cmFontStyle pStyTagElementName;
		public cmFontStyle pStyTagAttributeName;
		public cmFontStyle pStyLineNumber;
		public sbyte[] pHotKeys;
		/// <summary>
		/// Ten macro slots; each entry stays null until it is assigned or filled from the file.
		/// </summary>
		public sbyte[][] pMacros = new sbyte[10][];
		public static void Reset()
		{
			// Drops the cached instance so the next ReadConfig rereads editor.config instead of
			// returning earlier values.
			current = null;
		}
		public void WriteConfig()
		{
			string path1 = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),"Dalsato");
			System.Xml.Serialization.XmlSerializer s=new System.Xml.Serialization.XmlSerializer(this.GetType());
			// The folder is never created here, so a missing folder throws GeneratorException
			// before any file is opened.
			if(!Directory.Exists(path1))
				throw new DALSATO.GEN.GeneratorException("Directory '"+path1+"' does not exist");
			TextWriter writer=new StreamWriter(path1+@"\editor.config");
			s.Serialize(writer,this);
			writer.Close();
		}
		public static EditorSettings ReadConfig()
		{
			// After the first call, the cached object is returned as is, including any changes
			// callers made to its fields.
			if(current!=null) return current;
			StreamReader reader = null;
			try
			{
				System.Xml.Serialization.XmlSerializer s=new System.Xml.Serialization.XmlSerializer(typeof(EditorSettings));
				string path1 = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),"Dalsato");
				reader=new StreamReader(path1+@"\editor.config");
				current=(EditorSettings)s.Deserialize(reader);
			}
			catch
			{
				// Any failure (missing folder or file, malformed XML) falls back to defaults:
				// false, zero, null hot keys and ten null macros. This fallback is cached too, so
				// the file is not tried again until Reset.
				current = new EditorSettings();
			}
			finally
			{
				// Runs on success and failure alike; reader is still null if the StreamReader
				// constructor threw.
				if(reader!=null) reader.Close();
			}
			return current;
		}
	}
}
