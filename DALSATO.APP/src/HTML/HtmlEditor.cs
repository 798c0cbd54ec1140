using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using mshtml;

namespace DALSATO.APP.HTML
{
	public delegate void ReadyStateChangedHandler(object s, ReadyStateChangedEventArgs e);

	/// <summary>
	/// Shows a page's text and its links; following a link raises BeforeNavigate first. Links are
	/// followed only when ReadOnly, as an editing view selects rather than follows them.
	/// </summary>
	public class HtmlEditor : Panel
	{
		public event BeforeNavigateEventHandler BeforeNavigate;
		public event ReadyStateChangedHandler ReadyStateChanged;

		private DispHTMLDocument document;
		private bool readOnly = false;

		public HtmlEditor()
		{
			AutoScroll = true;
			BackColor = System.Drawing.SystemColors.Window;
		}

		public object Document
		{
			get { return document; }
		}

		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		public void LoadUrl(string url)
		{
			document = new DispHTMLDocument(url, File.ReadAllText(url));
			((HTMLBodyElement)document.body).Changed += new EventHandler(body_Changed);
			Render();
			if (ReadyStateChanged != null)
				ReadyStateChanged(this, new ReadyStateChangedEventArgs("complete"));
		}

		/// <summary>
		/// A link without a scheme is taken relative to the page; a target left standing after
		/// BeforeNavigate is loaded when it names a file.
		/// </summary>
		internal void Navigate(string href)
		{
			string target = href;
			if (href.IndexOf(':') < 2 && !Path.IsPathRooted(href) && document != null)
				target = Path.Combine(Path.GetDirectoryName(document.url), href);
			BeforeNavigateEventArgs e = new BeforeNavigateEventArgs(target);
			if (BeforeNavigate != null)
				BeforeNavigate(this, e);
			if (!e.Cancel && File.Exists(e.NewTarget))
				LoadUrl(e.NewTarget);
		}

		private void view_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (readOnly)
				Navigate((string)e.Link.LinkData);
		}

		private void body_Changed(object sender, EventArgs e)
		{
			Render();
		}

		/// <summary>
		/// Block elements start new lines; whitespace collapses as a browser does; each anchor
		/// with an href becomes a link over its text.
		/// </summary>
		private void Render()
		{
			string html = Regex.Replace(document.body.innerHTML, @"<!--.*?-->|<(script|style|title)[^>]*>.*?</\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			StringBuilder text = new StringBuilder();
			ArrayList links = new ArrayList();
			string href = null;
			int start = 0;
			int pos = 0;
			foreach (Match m in Regex.Matches(html + "<end>", @"<(/?)(\w+)([^>]*)>"))
			{
				string run = Regex.Replace(WebUtility.HtmlDecode(html.Substring(pos, m.Index - pos).Replace("&nbsp;", "\u0001")), @"\s+", " ").Replace('\u0001', ' ');
				if (text.Length == 0 || text[text.Length - 1] == '\n')
					run = run.TrimStart();
				text.Append(run);
				pos = m.Index + m.Length;
				string tag = m.Groups[2].Value.ToLower();
				if (tag == "a" && m.Groups[1].Value == "")
				{
					Match h = Regex.Match(m.Groups[3].Value, "href\\s*=\\s*(\"([^\"]*)\"|'([^']*)'|(\\S+))", RegexOptions.IgnoreCase);
					href = h.Success ? WebUtility.HtmlDecode(h.Groups[2].Value + h.Groups[3].Value + h.Groups[4].Value) : null;
					start = text.Length;
				}
				else if (tag == "a" && href != null)
				{
					if (text.Length > start)
						links.Add(new LinkLabel.Link(start, text.Length - start, href));
					href = null;
				}
				else if (Regex.IsMatch(tag, "^(br|p|div|h[1-6]|li|tr|table|ul|ol|hr|end)$"))
				{
					while (text.Length > 0 && text[text.Length - 1] == ' ')
						text.Length--;
					if (tag == "br" || (text.Length > 0 && text[text.Length - 1] != '\n'))
						text.Append('\n');
					if (Regex.IsMatch(tag, "^(p|h[1-6]|table|ul|ol|hr)$") && text.Length > 1 && text[text.Length - 2] != '\n')
						text.Append('\n');
				}
			}
			ShowLines(text.ToString(), links);
		}

		/// <summary>One LinkLabel a line, as a label holds only a few links; blank lines run together.</summary>
		private void ShowLines(string text, ArrayList links)
		{
			SuspendLayout();
			Controls.Clear();
			int y = 8;
			int ls = 0;
			bool blank = false;
			foreach (string line in text.Split('\n'))
			{
				int first = ls;
				ls += line.Length + 1;
				if (line.Length == 0 && blank)
					continue;
				blank = line.Length == 0;
				LinkLabel view = new LinkLabel();
				view.AutoSize = true;
				view.Location = new System.Drawing.Point(8, y);
				view.Text = line;
				view.Links.Clear();
				foreach (LinkLabel.Link l in links)
					if (l.Start >= first && l.Start < first + line.Length)
						view.Links.Add(l.Start - first, Math.Min(l.Length, first + line.Length - l.Start), l.LinkData);
				view.LinkClicked += new LinkLabelLinkClickedEventHandler(view_LinkClicked);
				Controls.Add(view);
				y += blank ? view.PreferredHeight / 2 : view.PreferredHeight + 2;
			}
			ResumeLayout();
		}

		internal void InvokeWndProc(ref Message m)
		{
			WndProc(ref m);
		}

		internal void InvokeOnMouseDown(MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		internal void InvokeOnDoubleClick()
		{
			OnDoubleClick(EventArgs.Empty);
		}
	}
}
