// Stands in for the mshtml interop of Internet Explorer's HTML renderer, which Linux lacks:
// a loaded page whose body HTML can be read and replaced, for the IDE's plain HtmlEditor.
using System;
using System.Text.RegularExpressions;

namespace mshtml
{
	public interface IHTMLEventObj {}

	public interface IHTMLElement
	{
		string innerHTML { get; set; }
	}

	public class HTMLBodyElement : IHTMLElement
	{
		private string html;
		public event EventHandler Changed;

		internal HTMLBodyElement(string html) { this.html = html; }

		public string innerHTML
		{
			get { return html; }
			set
			{
				html = value;
				if (Changed != null)
					Changed(this, EventArgs.Empty);
			}
		}
	}

	public class DispHTMLDocument
	{
		public readonly string url;
		public readonly IHTMLElement body;

		/// <summary>The body is the text inside the body element, or the whole page when it has none.</summary>
		public DispHTMLDocument(string url, string html)
		{
			this.url = url;
			Match m = Regex.Match(html, @"<body[^>]*>(.*?)(</body>|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			body = new HTMLBodyElement(m.Success ? m.Groups[1].Value : html);
		}
	}
}
