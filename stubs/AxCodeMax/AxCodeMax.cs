// Stands in for AxCodeMax.AxCodeMax, the Windows Forms wrapper of the CodeMax ActiveX editor: a
// plain text editor over a RichTextBox (no syntax colouring) with the members SyntaxEditor and the
// IDE call. Settings, colours and font styles are kept as set; text and window colours are shown.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CodeMax;

namespace AxCodeMax
{
	public class AxCodeMax : UserControl
	{
		private class Box : RichTextBox
		{
			public AxCodeMax owner;
			// Ctrl+Z and Ctrl+Y go to the editor's own undo history.
			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyData == (Keys.Control | Keys.Z)) { owner.Undo(); e.Handled = true; }
				if (e.KeyData == (Keys.Control | Keys.Y)) { owner.Redo(); e.Handled = true; }
				base.OnKeyDown(e);
			}
		}

		private Box box = new Box();
		private List<string> undo = new List<string>();
		private List<string> redo = new List<string>();
		private string last = "";
		private bool quiet;
		private Dictionary<cmColorItem, Color> colors = new Dictionary<cmColorItem, Color>();
		private Dictionary<cmFontStyleItem, cmFontStyle> styles = new Dictionary<cmFontStyleItem, cmFontStyle>();

		public AxCodeMax()
		{
			box.owner = this;
			box.AcceptsTab = true;
			box.WordWrap = false;
			box.DetectUrls = false;
			box.HideSelection = false;
			box.ScrollBars = RichTextBoxScrollBars.Both;
			box.Dock = DockStyle.Fill;
			box.TextChanged += new EventHandler(BoxTextChanged);
			Controls.Add(box);
		}

		private void BoxTextChanged(object sender, EventArgs e)
		{
			if (!quiet)
			{
				undo.Add(last);
				if (UndoLimit >= 0 && undo.Count > UndoLimit) undo.RemoveAt(0);
				redo.Clear();
			}
			last = box.Text;
			Modified = true;
			OnTextChanged(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box.Focus();
		}

		// Replaces the whole text without an undo step, as loading a file does.
		public override string Text
		{
			get { return box.Text; }
			set { Restore(value); ClearUndoBuffer(); }
		}

		// Puts the caret at the end of the part that differs from the current text.
		private void Restore(string text)
		{
			int i = 0, j = 0;
			while (i < text.Length && i < last.Length && text[i] == last[i]) i++;
			while (j < text.Length - i && j < last.Length - i && text[text.Length - 1 - j] == last[last.Length - 1 - j]) j++;
			quiet = true;
			box.Text = text;
			quiet = false;
			box.Select(text.Length - j, 0);
			box.ScrollToCaret();
		}

		public bool Modified { get; set; }
		public string Language { get; set; }
		public int TabSize { get; set; }
		public int UndoLimit { get; set; } = -1;
		public int HighlightedLine { get; set; } = -1;
		public bool ColorSyntax { get; set; }
		public bool SelBounds { get; set; }
		public bool EnableHSplitter { get; set; }
		public bool EnableVSplitter { get; set; }
		public bool HScrollVisible { get; set; }
		public bool VScrollVisible { get; set; }
		public bool SearchWholeWord { get; set; }
		public bool SearchCaseSensitive { get; set; }
		public bool ReplacePreserveCase { get; set; }
		public bool SearchRegExp { get; set; }
		public cmAutoIndentMode AutoIndentMode { get; set; }
		public bool SmoothScrolling { get; set; }
		public bool LineToolTips { get; set; }
		public bool DisplayLeftMargin { get; set; }
		public bool EnableColumnSel { get; set; }
		public bool EnableDragDrop { get; set; }
		public bool ExpandTabs { get; set; }
		public bool NormalizeCase { get; set; }
		public bool Overtype { get; set; }
		public bool OvertypeCaret { get; set; }
		public bool LineNumbering { get; set; }
		public int LineNumberStart { get; set; }
		public cmLineNumStyle LineNumberStyle { get; set; }

		public void OpenFile(string strFileName)
		{
			Text = File.ReadAllText(strFileName);
			Modified = false;
		}

		public void SaveFile(string strFileName, bool bClearUndo)
		{
			File.WriteAllText(strFileName, Text);
			if (bClearUndo) ClearUndoBuffer();
			Modified = false;
		}

		public bool CanUndo() { return undo.Count > 0; }
		public bool CanRedo() { return redo.Count > 0; }

		public void Undo()
		{
			if (!CanUndo()) return;
			redo.Add(box.Text);
			string text = undo[undo.Count - 1];
			undo.RemoveAt(undo.Count - 1);
			Restore(text);
		}

		public void Redo()
		{
			if (!CanRedo()) return;
			undo.Add(box.Text);
			string text = redo[redo.Count - 1];
			redo.RemoveAt(redo.Count - 1);
			Restore(text);
		}

		public void ClearUndoBuffer()
		{
			undo.Clear();
			redo.Clear();
		}

		public void Cut() { box.Cut(); }
		public void Copy() { box.Copy(); }
		public void Paste() { box.Paste(); }

		// Colours arrive as OLE colours (COLORREF or system colour index).
		public void SetColor(cmColorItem lColorItem, uint crColor)
		{
			Color c = ColorTranslator.FromOle((int)crColor);
			colors[lColorItem] = c;
			if (lColorItem == cmColorItem.cmClrText) box.ForeColor = c;
			if (lColorItem == cmColorItem.cmClrWindow) box.BackColor = c;
		}

		public Color GetColor(cmColorItem lColorItem)
		{
			Color c;
			if (colors.TryGetValue(lColorItem, out c)) return c;
			return lColorItem == cmColorItem.cmClrWindow ? box.BackColor : box.ForeColor;
		}

		public void SetFontStyle(cmFontStyleItem lFontStyleItem, cmFontStyle byFontStyle)
		{
			styles[lFontStyleItem] = byFontStyle;
		}

		public cmFontStyle GetFontStyle(cmFontStyleItem lFontStyleItem)
		{
			cmFontStyle s;
			styles.TryGetValue(lFontStyleItem, out s);
			return s;
		}

		public void SetCaretPos(int lLine, int lCol)
		{
			box.Select(Math.Max(0, box.GetFirstCharIndexFromLine(lLine)) + lCol, 0);
			box.ScrollToCaret();
		}

		// The first visible line; setting it scrolls that line to the top and keeps the selection
		// (the view then still shows the caret).
		public int TopIndex
		{
			get { return box.GetLineFromCharIndex(box.GetCharIndexFromPosition(new Point(1, 1))); }
			set
			{
				int start = box.SelectionStart, length = box.SelectionLength;
				box.Select(box.TextLength, 0);
				box.ScrollToCaret();
				box.Select(Math.Max(0, box.GetFirstCharIndexFromLine(value)), 0);
				box.ScrollToCaret();
				box.Select(start, length);
			}
		}
	}
}
