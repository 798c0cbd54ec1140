/*
 * Wraps the CodeMax editor control as an IEditor, adds a ModifiedChanged event, and moves settings
 * between the control and EditorSettings. InitialiseComponent calls LoadSettings, which applies
 * the stored options to the control and registers every DALSATO.GEN language with the CodeMax
 * globals. If that fails, InitialiseComponent applies a small fallback style. SaveSettings copies
 * the control's state back into the cached EditorSettings and writes it to disk.
 * OpenTemplateSource picks a highlighting language in order: the template's declared output
 * language, then a language matching the file extension, then "Dalsato Template". Interface
 * operations that can change Modified call CheckModified, so listeners hear only transitions.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using DALSATO;
using DALSATO.GEN;
using DALSATO.APP;
using CodeMax;

namespace DALSATO.APP
{
	public class SyntaxEditor:AxCodeMax.AxCodeMax, IEditor
	{
		public SyntaxEditor():base()
		{
		}
		public event EventHandler ModifiedChanged;
		/// <summary>
		/// Last Modified value reported to listeners. It starts false, so the first event fires
		/// when Modified first becomes true.
		/// </summary>
		private bool lastModified=false;
		/// <summary>Raises ModifiedChanged when Modified differs from what was last reported</summary>
		private void CheckModified()
		{
			// Only transitions raise the event; several edits after a save raise it once, not once
			// per edit.
			if(Modified==lastModified) return;
			lastModified=Modified;
			if(ModifiedChanged!=null) ModifiedChanged(this,EventArgs.Empty);
		}
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Text edits made in the control reach the change check through this override.
			CheckModified();
		}
		/// <summary>
		/// Assignments are accepted and ignored.
		/// </summary>
		public System.Resources.ResourceManager ResourceManager { set {} }
		public Control Control { get { return this; } }
		void IEditor.Focus() { Focus(); }
		/// <summary>
		/// Setting the flag through the interface notifies listeners at once, for example when a
		/// save clears it.
		/// </summary>
		bool IEditor.Modified { get { return Modified; } set { Modified=value; CheckModified(); } }
		void IEditor.OpenFile(string filename) { OpenTemplateSource(filename); CheckModified(); }
		/// <summary>
		/// Delegates to the control's two-argument SaveFile, then reports any change in Modified.
		/// </summary>
		public void SaveFile(string filename) { SaveFile(filename,false); CheckModified(); }
		public void NewFile()
		{
			Text="";
			// Cleared after the text is emptied, so the new document is unmodified before
			// CheckModified reports it.
			Modified=false;
			Language="Dalsato Template";
			CheckModified();
		}
		/// <summary>
		/// Clears the cached settings so the next LoadSettings or SaveSettings rereads
		/// editor.config.
		/// </summary>
		public static void Reset()
		{
			EditorSettings.Reset();
		}
		/// <summary>Loads configuration, including language files</summary>
		private void LoadSettings()
		{
			// Cached or file-loaded settings, or defaults when the file could not be read.
			EditorSettings settings = EditorSettings.ReadConfig();
			// Hot keys, macros and language registrations go through a CodeMax Globals object, not
			// through this control instance.
			Globals global = new GlobalsClass();
			global.SetHotKeys(ref settings.pHotKeys);
			// Indices 0 to 9 cover every slot of the ten-element pMacros array.
			for(int i=0;i<10;i++) global.SetMacro(i,ref settings.pMacros[i]);
			ColorSyntax=settings.pColorSyntax;
			EnableHSplitter=settings.pEnableHSplitter;
			EnableVSplitter=settings.pEnableVSplitter;
			HScrollVisible=settings.pHScrollVisible;
			VScrollVisible=settings.pVScrollVisible;
			SearchWholeWord=settings.pSearchWholeWord;
			SearchCaseSensitive=settings.pSearchCaseSensitive;
			ReplacePreserveCase=settings.pReplacePreserveCase;
			AutoIndentMode=settings.pAutoIndentMode;
			SmoothScrolling=settings.pSmoothScrolling;
			LineToolTips=settings.pLineToolTips;
			DisplayLeftMargin=settings.pDisplayLeftMargin;
			EnableColumnSel=settings.pEnableColumnSel;
			EnableDragDrop=settings.pEnableDragDrop;
			ExpandTabs=settings.pExpandTabs;
			TabSize=settings.pTabSize;
			SearchRegExp=settings.pSearchRegExp;
			NormalizeCase=settings.pNormalizeCase;
			Overtype=settings.pOvertype;
			OvertypeCaret=settings.pOvertypeCaret;
			LineNumbering=settings.pLineNumbering;
			LineNumberStart=settings.pLineNumberStart;
			LineNumberStyle=settings.pLineNumberStyle;
			UndoLimit=settings.pUndoLimit;
			// Colours are stored as the uint Win32 values that SaveSettings produces and are
			// passed back unchanged.
			SetColor(cmColorItem.cmClrWindow, settings.pClrWindow);
			SetColor(cmColorItem.cmClrLeftMargin, settings.pClrLeftMargin);
			SetColor(cmColorItem.cmClrBookmark, settings.pClrBookmark);
			SetColor(cmColorItem.cmClrBookmarkBk, settings.pClrBookmarkBk);
			SetColor(cmColorItem.cmClrText, settings.pClrText);
			SetColor(cmColorItem.cmClrTextBk, settings.pClrTextBk);
			SetColor(cmColorItem.cmClrNumber, settings.pClrNumber);
			SetColor(cmColorItem.cmClrNumberBk, settings.pClrNumberBk);
			SetColor(cmColorItem.cmClrKeyword, settings.pClrKeyword);
			SetColor(cmColorItem.cmClrKeywordBk, settings.pClrKeywordBk);
			SetColor(cmColorItem.cmClrOperator, settings.pClrOperator);
			SetColor(cmColorItem.cmClrOperatorBk, settings.pClrOperatorBk);
			SetColor(cmColorItem.cmClrScopeKeyword, settings.pClrScopeKeyword);
			SetColor(cmColorItem.cmClrScopeKeywordBk, settings.pClrScopeKeywordBk);
			SetColor(cmColorItem.cmClrComment, settings.pClrComment);
			SetColor(cmColorItem.cmClrCommentBk, settings.pClrCommentBk);
			SetColor(cmColorItem.cmClrString, settings.pClrString);
			SetColor(cmColorItem.cmClrStringBk, settings.pClrStringBk);
			SetColor(cmColorItem.cmClrTagText, settings.pClrTagText);
			SetColor(cmColorItem.cmClrTagTextBk, settings.pClrTagTextBk);
			SetColor(cmColorItem.cmClrTagEntity, settings.pClrTagEntity);
			SetColor(cmColorItem.cmClrTagEntityBk, settings.pClrTagEntityBk);
			SetColor(cmColorItem.cmClrTagElementName, settings.pClrTagElementName);
			SetColor(cmColorItem.cmClrTagElementNameBk, settings.pClrTagElementNameBk);
			SetColor(cmColorItem.cmClrTagAttributeName, settings.pClrTagAttributeName);
			SetColor(cmColorItem.cmClrTagAttributeNameBk, settings.pClrTagAttributeNameBk);
			SetColor(cmColorItem.cmClrLineNumber, settings.pClrLineNumber);
			SetColor(cmColorItem.cmClrLineNumberBk, settings.pClrLineNumberBk);
			SetColor(cmColorItem.cmClrHDividerLines, settings.pClrHDividerLines);
			SetColor(cmColorItem.cmClrVDividerLines, settings.pClrVDividerLines);
			SetColor(cmColorItem.cmClrHighlightedLine, settings.pClrHighlightedLine);
			SetFontStyle(cmFontStyleItem.cmStyText, settings.pStyText);
			SetFontStyle(cmFontStyleItem.cmStyNumber, settings.pStyNumber);
			SetFontStyle(cmFontStyleItem.cmStyKeyword, settings.pStyKeyword);
			SetFontStyle(cmFontStyleItem.cmStyOperator, settings.pStyOperator);
			SetFontStyle(cmFontStyleItem.cmStyScopeKeyword, settings.pStyScopeKeyword);
			SetFontStyle(cmFontStyleItem.cmStyComment, settings.pStyComment);
			SetFontStyle(cmFontStyleItem.cmStyString, settings.pStyString);
			SetFontStyle(cmFontStyleItem.cmStyTagText, settings.pStyTagText);
			SetFontStyle(cmFontStyleItem.cmStyTagEntity, settings.pStyTagEntity);
			SetFontStyle(cmFontStyleItem.cmStyTagElementName, settings.pStyTagElementName);
			SetFontStyle(cmFontStyleItem.cmStyTagAttributeName, settings.pStyTagAttributeName);
			SetFontStyle(cmFontStyleItem.cmStyLineNumber, settings.pStyLineNumber);
			// Starts from an empty registration set, so calling this again does not stack
			// registrations.
			global.UnregisterAllLanguages();
			DALSATO.GEN.Language[] languages = DALSATO.GEN.Language.LoadAllLanguages();
			foreach(DALSATO.GEN.Language l in languages)
			{
				CodeMax.Language lang = new LanguageClass();
				lang.CaseSensitive=l.CaseSensitive;
				// Concatenating the char with "" turns it into a one-character string.
				lang.EscapeChar=""+l.EscapeChar;
				// CodeMax takes each list as one newline-separated string, which SyntaxList builds
				// from each array or string.
				lang.Keywords=SyntaxList(l.Keywords);
				lang.MultiLineComments1=SyntaxList(l.MultiLineCommentBegin);
				lang.MultiLineComments2=SyntaxList(l.MultiLineCommentEnd);
				lang.Operators=SyntaxList(l.Operators);
				lang.ScopeKeywords1=SyntaxList(l.ScopeBegin);
				lang.ScopeKeywords2=SyntaxList(l.ScopeEnd);
				lang.SingleLineComments=SyntaxList(l.SingleLineComments);
				lang.StringDelims=SyntaxList(l.StringDelimiters);
				// Html maps to SGML style; Programming and any other type map to procedural.
				switch(l.Style)
				{
					case DALSATO.GEN.Language.LanguageType.Html:
						lang.Style=cmLangStyle.cmLangStyleSGML;
						break;
					case DALSATO.GEN.Language.LanguageType.Programming :
						lang.Style=cmLangStyle.cmLangStyleProcedural;
						break;
					default :
						lang.Style=cmLangStyle.cmLangStyleProcedural;
						break;
				}
				lang.TagAttributeNames=SyntaxList(l.TagAttributeNames);
				lang.TagEntities=SyntaxList(l.TagEntities);
				lang.TerminatorChar=""+l.TerminatorChar;
				// The display name used here is the name later assigned to the Language property
				// to select this definition.
				global.RegisterLanguage(l.DisplayName,lang);
			}
			try
			{
				// Any exception from selecting the default language is ignored, so the settings
				// already applied are kept.
				this.Language = "Dalsato Template";
			}
			catch{}
		}
		/// <summary>Concatenates all the strings in the array seperated by newlines</summary>
		/// <param name="a">a = array of strings</param>
		/// <returns>The list as a string</returns>
		private string SyntaxList(string[] a)
		{
			// Every item is followed by "\n", including the last. For example, {"if","else"} gives
			// "if\nelse\n", and an empty array gives "". A null array throws in the foreach.
			string str="";
			foreach(string s in a) str+=s+"\n";
			return str;
		}

		/// <summary>Concatenates all the characters in the array seperated by newlines</summary>
		/// <param name="a">a = array of characters</param>
		/// <returns>The list as a string</returns>
		private string SyntaxList(char[] a)
		{
			string str="";
			// Char plus string yields a string, so {'+','-'} gives "+\n-\n"; an empty array gives
			// "".
			for(int i=0;i<a.Length;i++) str+=a[i]+"\n";
			return str;
		}
		/// <summary>Concatenates all the chars in the string seperated by newlines</summary>
		/// <param name="a">a = string of characters</param>
		/// <returns>The list as a string</returns>
		private string SyntaxList(string a)
		{
			string str="";
			// Treats each character of the string as its own entry, so "<>" gives "<\n>\n" and ""
			// gives "".
			for(int i=0;i<a.Length;i++) str+=a[i]+"\n";
			return str;
		}
		/// <summary>Saves configuration</summary>
		public void SaveSettings()
		{
			// Fills the cached instance in place, so a later LoadSettings without Reset sees these
			// values even if writing fails.
			EditorSettings settings = EditorSettings.ReadConfig();
			Globals global = new GlobalsClass();
			// The out argument replaces the stored hot-key array with the one currently held by
			// CodeMax.
			global.GetHotKeys(out settings.pHotKeys);
			for(int i=0;i<10;i++) global.GetMacro(i,out settings.pMacros[i]);
			settings.pColorSyntax=this.ColorSyntax;
			settings.pEnableHSplitter=this.EnableHSplitter;
			settings.pEnableVSplitter=this.EnableVSplitter;
			settings.pHScrollVisible=this.HScrollVisible;
			settings.pVScrollVisible=this.VScrollVisible;
			settings.pSearchWholeWord=this.SearchWholeWord;
			settings.pSearchCaseSensitive=this.SearchCaseSensitive;
			settings.pReplacePreserveCase=this.ReplacePreserveCase;
			settings.pAutoIndentMode=this.AutoIndentMode;
			settings.pSmoothScrolling=this.SmoothScrolling;
			settings.pLineToolTips=this.LineToolTips;
			settings.pDisplayLeftMargin=this.DisplayLeftMargin;
			settings.pEnableColumnSel=this.EnableColumnSel;
			settings.pEnableDragDrop=this.EnableDragDrop;
			settings.pExpandTabs=this.ExpandTabs;
			settings.pTabSize=this.TabSize;
			settings.pSearchRegExp=this.SearchRegExp;
			settings.pNormalizeCase=this.NormalizeCase;
			settings.pOvertype=this.Overtype;
			settings.pOvertypeCaret=this.OvertypeCaret;
			settings.pLineNumbering=this.LineNumbering;
			settings.pLineNumberStart=this.LineNumberStart;
			settings.pLineNumberStyle=this.LineNumberStyle;
			settings.pUndoLimit=this.UndoLimit;
			// ToWin32 packs the colour as 0x00BBGGRR, so pure red is stored as 0x000000FF; the int
			// is cast to uint for storage.
			settings.pClrWindow = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrWindow));
			settings.pClrLeftMargin = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrLeftMargin));
			settings.pClrBookmark = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrBookmark));
			settings.pClrBookmarkBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrBookmarkBk));
			settings.pClrText = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrText));
			settings.pClrTextBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTextBk));
			settings.pClrNumber = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrNumber));
			settings.pClrNumberBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrNumberBk));
			settings.pClrKeyword = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrKeyword));
			settings.pClrKeywordBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrKeywordBk));
			settings.pClrOperator = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrOperator));
			settings.pClrOperatorBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrOperatorBk));
			settings.pClrScopeKeyword = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrScopeKeyword));
			settings.pClrScopeKeywordBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrScopeKeywordBk));
			settings.pClrComment = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrComment));
			settings.pClrCommentBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrCommentBk));
			settings.pClrString = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrString));
			settings.pClrStringBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrStringBk));
			settings.pClrTagText = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagText));
			settings.pClrTagTextBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagTextBk));
			settings.pClrTagEntity = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagEntity));
			settings.pClrTagEntityBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagEntityBk));
			settings.pClrTagElementName = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagElementName));
			settings.pClrTagElementNameBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagElementNameBk));
			settings.pClrTagAttributeName = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagAttributeName));
			settings.pClrTagAttributeNameBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrTagAttributeNameBk));
			settings.pClrLineNumber = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrLineNumber));
			settings.pClrLineNumberBk = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrLineNumberBk));
			settings.pClrHDividerLines = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrHDividerLines));
			settings.pClrVDividerLines = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrVDividerLines));
			settings.pClrHighlightedLine = (uint)ColorTranslator.ToWin32(GetColor(cmColorItem.cmClrHighlightedLine));
			settings.pStyText = GetFontStyle(cmFontStyleItem.cmStyText);
			settings.pStyNumber = GetFontStyle(cmFontStyleItem.cmStyNumber);
			settings.pStyKeyword = GetFontStyle(cmFontStyleItem.cmStyKeyword);
			settings.pStyOperator = GetFontStyle(cmFontStyleItem.cmStyOperator);
			settings.pStyScopeKeyword = GetFontStyle(cmFontStyleItem.cmStyScopeKeyword);
			settings.pStyComment = GetFontStyle(cmFontStyleItem.cmStyComment);
			settings.pStyString = GetFontStyle(cmFontStyleItem.cmStyString);
			settings.pStyTagText = GetFontStyle(cmFontStyleItem.cmStyTagText);
			settings.pStyTagEntity = GetFontStyle(cmFontStyleItem.cmStyTagEntity);
			settings.pStyTagElementName = GetFontStyle(cmFontStyleItem.cmStyTagElementName);
			settings.pStyTagAttributeName = GetFontStyle(cmFontStyleItem.cmStyTagAttributeName);
			settings.pStyLineNumber= GetFontStyle(cmFontStyleItem.cmStyLineNumber);
			// Throws if the Dalsato folder is missing, and the exception propagates to the caller.
			settings.WriteConfig();
		}
		/// <summary>Sets up the editor and loads its settings</summary>
		public void InitialiseComponent()
		{
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Font = new System.Drawing.Font("Courier New", 10.0F, System.Drawing.FontStyle.Regular);
			this.Name = "SourceEditor";
			// If LoadSettings throws partway through, options applied before the failure stay and
			// the fallback below is layered on top.
			try
			{
				this.LoadSettings();
				// SelBounds is set on both the success and the fallback path.
				this.SelBounds=true;
			}
			catch(System.Exception e1)	// if there is an exception (no config, no language, no operation, loads some default
			{
				// Fallback: syntax colouring, scope-based indentation, black normal text, and gray
				// tag text and comments. Every other property keeps the control's own value.
				Console.WriteLine(e1);
				this.ColorSyntax=true;
				this.SelBounds=true;
				this.AutoIndentMode=cmAutoIndentMode.cmIndentScope;
				this.SetColor(cmColorItem.cmClrText,(uint)ColorTranslator.ToWin32(Color.Black));
				this.SetFontStyle(cmFontStyleItem.cmStyText,cmFontStyle.cmFontNormal);
				this.SetColor(cmColorItem.cmClrTagText,(uint)ColorTranslator.ToWin32(Color.Gray));
				this.SetFontStyle(cmFontStyleItem.cmStyTagText,cmFontStyle.cmFontNormal);
				this.SetColor(cmColorItem.cmClrComment,(uint)ColorTranslator.ToWin32(Color.Gray));
				this.SetFontStyle(cmFontStyleItem.cmStyComment,cmFontStyle.cmFontNormal);
			}
		}
		/// <summary>Opens a template file to the current document view</summary>
		/// <param name="filename">Template file</param>
		public void OpenTemplateSource(string filename)
		{
			// Set once a language with a non-empty display name has been applied; decides whether
			// the extension lookup runs.
			bool found = false;
			if(File.Exists(filename))
			{
				// IEditor.OpenFile is an explicit implementation and cannot be reached through
				// this, so this calls the control's own OpenFile and does not recurse.
				this.OpenFile(filename);
				// If the file cannot be read as a template definition, the exception is swallowed
				// and the extension lookup below is used.
				try
				{
					TemplateDefinition template = TemplateFile.ReadTemplateDefinition(filename);					
					// The template must declare an output language that DALSATO.GEN accepts as
					// valid, and that language must have a non-empty display name.
					if(template.Output!=null && template.Output.Language!=null
						&& DALSATO.GEN.Language.ValidLanguage(template.Output.Language))
					{
						DALSATO.GEN.Language lang=DALSATO.GEN.Language.LoadLanguage(template.Output.Language);
						if(lang.DisplayName!=null &&  lang.DisplayName.Length>0)
						{
							this.Language=lang.DisplayName;
							this.TabSize=lang.TabSize;
							found=true;
						}
					}
				}
				catch{}         
			}
			// Cleared whether or not the file existed, so a freshly opened document starts
			// unmodified.
			this.Modified=false;
			if(!found)  // search for a general language which uses this extension
			{
				try
				{
					// Path.GetExtension keeps the leading dot ("page.html" gives ".html") and
					// returns "" when there is no extension.
					DALSATO.GEN.Language lang=DALSATO.GEN.Language.LoadLanguageExtension(Path.GetExtension(filename));
					if(lang!=null && lang.DisplayName!=null &&  lang.DisplayName.Length>0)
					{
						this.Language=lang.DisplayName;
						this.TabSize=lang.TabSize;
						found=true;
					}
				}
				catch{}
				// Also reached when the file does not exist, since both lookups are skipped or
				// fail.
				if(!found)
				{
					// Nothing found, use Dalsato Template
					this.Language="Dalsato Template";
				}
			}
		}
	}
}
