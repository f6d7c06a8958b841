// Written from its callers (XHTMLConverter, ValidateError, EditorXmlDocument): the reader that turns HTML, which
// need not be well-formed, into a well-formed XML node stream, and the entity helper beside it. No part holds
// them. The HTML is parsed into an XmlDocument (names lower-cased, empty elements closed, unclosed ones closed
// at their parent's end, a missing html root added) and read back through an XmlNodeReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;
using System.Xml;

namespace C1.Win.Xhtml.Sgml
{
	/// <summary>
	/// Reads HTML from <see cref="InputStream"/> as well-formed XML.
	/// </summary>
	internal class SgmlReader : XmlReader
	{
		private const string XhtmlNamespace = "http://www.w3.org/1999/xhtml";

		// elements written empty in HTML
		private static readonly HashSet<string> _emptyElements = new HashSet<string>(new string[]
			{ "area", "base", "basefont", "br", "col", "frame", "hr", "img", "input", "isindex", "link", "meta", "param" });
		// elements whose content is read as it stands, up to their end tag
		private static readonly HashSet<string> _rawTextElements = new HashSet<string>(new string[] { "script", "style" });
		// a start tag of the key closes an open element of the listed names, as HTML omits those end tags
		private static readonly Dictionary<string, string[]> _closedBy = new Dictionary<string, string[]>
		{
			{ "li", new string[] { "li" } },
			{ "dt", new string[] { "dt", "dd" } },
			{ "dd", new string[] { "dt", "dd" } },
			{ "tr", new string[] { "tr", "td", "th" } },
			{ "td", new string[] { "td", "th" } },
			{ "th", new string[] { "td", "th" } },
			{ "option", new string[] { "option" } },
			{ "thead", new string[] { "tbody", "tfoot", "tr", "td", "th" } },
			{ "tbody", new string[] { "thead", "tbody", "tfoot", "tr", "td", "th" } },
			{ "tfoot", new string[] { "thead", "tbody", "tr", "td", "th" } },
		};
		// block elements, which close an open paragraph
		private static readonly HashSet<string> _closesParagraph = new HashSet<string>(new string[]
			{ "p", "div", "ul", "ol", "dl", "table", "h1", "h2", "h3", "h4", "h5", "h6", "pre", "blockquote", "form", "hr", "address", "center" });

		private TextReader _input;
		private XmlNodeReader _reader;
		private XmlNameTable _nameTable = new NameTable();

		public string DocType { get; set; }
		public bool UseXhtmlDtd { get; set; }
		public bool StripDocType { get; set; }
		public bool LeaveTextWithoutConvertingToCDATA { get; set; }
		/// <summary>
		/// Where the parse errors (an end tag without its start tag, an element left open) are written.
		/// </summary>
		public TextWriter ErrorLog { get; set; }

		/// <summary>
		/// The HTML to read; setting it starts the reader again.
		/// </summary>
		public TextReader InputStream
		{
			get { return _input; }
			set
			{
				_input = value;
				_reader = null;
			}
		}

		private XmlNodeReader Reader
		{
			get
			{
				if (_reader == null && _input != null)
					_reader = new XmlNodeReader(Parse(_input.ReadToEnd()));
				return _reader;
			}
		}

		#region parsing
		private void LogError(string format, params object[] args)
		{
			if (ErrorLog != null)
				ErrorLog.WriteLine(format, args);
		}

		private XmlDocument Parse(string html)
		{
			XmlDocument doc = new XmlDocument(_nameTable);
			doc.PreserveWhitespace = true;
			string ns = UseXhtmlDtd ? XhtmlNamespace : string.Empty;
			XmlElement root = doc.CreateElement("html", ns);
			List<XmlElement> open = new List<XmlElement>();
			XmlNode current = root;
			XmlDocumentType docType = null;
			int pos = 0;
			StringBuilder text = new StringBuilder();
			Action flushText = () =>
			{
				if (text.Length > 0)
				{
					string value = WebUtility.HtmlDecode(text.ToString());
					current.AppendChild(current == root && value.Trim().Length == 0
						? (XmlNode)doc.CreateWhitespace(value) : doc.CreateTextNode(GetValidStringOrSame(value)));
					text.Length = 0;
				}
			};
			while (pos < html.Length)
			{
				char c = html[pos];
				if (c != '<' || pos + 1 >= html.Length)
				{
					text.Append(c);
					pos++;
					continue;
				}
				char next = html[pos + 1];
				if (string.CompareOrdinal(html, pos, "<!--", 0, 4) == 0)
				{
					flushText();
					int end = html.IndexOf("-->", pos + 4, StringComparison.Ordinal);
					string comment = end < 0 ? html.Substring(pos + 4) : html.Substring(pos + 4, end - pos - 4);
					current.AppendChild(doc.CreateComment(comment.Replace("--", "- -")));
					pos = end < 0 ? html.Length : end + 3;
				}
				else if (next == '!' || next == '?')
				{
					flushText();
					int end = html.IndexOf('>', pos);
					string decl = end < 0 ? html.Substring(pos + 2) : html.Substring(pos + 2, end - pos - 2);
					if (next == '!' && decl.StartsWith("doctype", StringComparison.OrdinalIgnoreCase) && !StripDocType && docType == null)
						docType = CreateDocType(doc, decl);
					pos = end < 0 ? html.Length : end + 1;
				}
				else if (next == '/')
				{
					int end = html.IndexOf('>', pos);
					if (end < 0) { text.Append(html, pos, html.Length - pos); break; }
					flushText();
					string name = html.Substring(pos + 2, end - pos - 2).Trim().ToLowerInvariant();
					pos = end + 1;
					if (name == "html" || name == "")
						continue;
					int i = open.FindLastIndex(e => e.LocalName == name);
					if (i < 0)
					{
						LogError("No matching start tag for '</{0}>'", name);
						continue;
					}
					for (int j = open.Count - 1; j > i; j--)
						LogError("Expected end tag '</{0}>' before '</{1}>'", open[j].LocalName, name);
					open.RemoveRange(i, open.Count - i);
					current = open.Count > 0 ? (XmlNode)open[open.Count - 1] : root;
				}
				else if (char.IsLetter(next))
				{
					flushText();
					int p = pos + 1;
					while (p < html.Length && (char.IsLetterOrDigit(html[p]) || html[p] == ':' || html[p] == '-' || html[p] == '_'))
						p++;
					string name = html.Substring(pos + 1, p - pos - 1).ToLowerInvariant();
					bool selfClosed;
					List<KeyValuePair<string, string>> attributes = ReadAttributes(html, ref p, out selfClosed);
					pos = p;
					XmlElement element;
					if (name == "html")
						element = root;
					else
					{
						// an open element that this start tag ends in HTML
						string[] closed;
						int k = -1;
						if (_closedBy.TryGetValue(name, out closed))
							k = open.FindLastIndex(e => Array.IndexOf(closed, e.LocalName) >= 0 &&
								!open.Skip(open.IndexOf(e) + 1).Any(o => o.LocalName == "table" || o.LocalName == "ul" || o.LocalName == "ol" || o.LocalName == "select" || o.LocalName == "dl"));
						else if (_closesParagraph.Contains(name))
							k = open.FindLastIndex(e => e.LocalName == "p");
						if (k >= 0)
						{
							open.RemoveRange(k, open.Count - k);
							current = open.Count > 0 ? (XmlNode)open[open.Count - 1] : root;
						}
						element = doc.CreateElement(name, ns);
						current.AppendChild(element);
					}
					foreach (KeyValuePair<string, string> a in attributes)
						if (XmlReader.IsName(a.Key) && a.Key != "xmlns" && !element.HasAttribute(a.Key))
							element.SetAttribute(a.Key, GetValidStringOrSame(a.Value));
					if (element == root)
						continue;
					if (_rawTextElements.Contains(name) && !selfClosed)
					{
						int end = html.IndexOf("</" + name, pos, StringComparison.OrdinalIgnoreCase);
						string content = end < 0 ? html.Substring(pos) : html.Substring(pos, end - pos);
						if (content.Length > 0)
							element.AppendChild(LeaveTextWithoutConvertingToCDATA
								? (XmlNode)doc.CreateTextNode(content) : doc.CreateCDataSection(content.Replace("]]>", "]]&gt;")));
						else
							element.IsEmpty = false;
						int close = end < 0 ? -1 : html.IndexOf('>', end);
						pos = close < 0 ? html.Length : close + 1;
					}
					else if (_emptyElements.Contains(name) || selfClosed)
					{
						element.IsEmpty = _emptyElements.Contains(name);
					}
					else
					{
						element.IsEmpty = false;
						open.Add(element);
						current = element;
					}
				}
				else
				{
					text.Append(c);
					pos++;
				}
			}
			flushText();
			foreach (XmlElement e in open)
				LogError("Expected end tag '</{0}>'", e.LocalName);
			if (docType != null)
				doc.AppendChild(docType);
			doc.AppendChild(root);
			return doc;
		}

		private XmlDocumentType CreateDocType(XmlDocument doc, string decl)
		{
			string publicId = null, systemId = null;
			List<string> quoted = new List<string>();
			for (int i = decl.IndexOfAny(new char[] { '"', '\'' }); i >= 0 && i < decl.Length;)
			{
				int end = decl.IndexOf(decl[i], i + 1);
				if (end < 0) break;
				quoted.Add(decl.Substring(i + 1, end - i - 1));
				i = decl.IndexOfAny(new char[] { '"', '\'' }, end + 1);
			}
			if (decl.IndexOf("PUBLIC", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				publicId = quoted.Count > 0 ? quoted[0] : null;
				systemId = quoted.Count > 1 ? quoted[1] : null;
			}
			else if (quoted.Count > 0)
				systemId = quoted[0];
			if (publicId != null && systemId == null)
				systemId = string.Empty;
			return doc.CreateDocumentType("html", publicId, systemId, null);
		}

		private static List<KeyValuePair<string, string>> ReadAttributes(string html, ref int p, out bool selfClosed)
		{
			List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
			selfClosed = false;
			while (p < html.Length)
			{
				while (p < html.Length && char.IsWhiteSpace(html[p])) p++;
				if (p >= html.Length) break;
				if (html[p] == '>') { p++; break; }
				if (html[p] == '/' && p + 1 < html.Length && html[p + 1] == '>') { selfClosed = true; p += 2; break; }
				int start = p;
				while (p < html.Length && !char.IsWhiteSpace(html[p]) && html[p] != '=' && html[p] != '>' && !(html[p] == '/' && p + 1 < html.Length && html[p + 1] == '>'))
					p++;
				string name = html.Substring(start, p - start).ToLowerInvariant();
				if (name.Length == 0) { p++; continue; }
				while (p < html.Length && char.IsWhiteSpace(html[p])) p++;
				string value = name;
				if (p < html.Length && html[p] == '=')
				{
					p++;
					while (p < html.Length && char.IsWhiteSpace(html[p])) p++;
					if (p < html.Length && (html[p] == '"' || html[p] == '\''))
					{
						int end = html.IndexOf(html[p], p + 1);
						if (end < 0) end = html.Length;
						value = html.Substring(p + 1, end - p - 1);
						p = Math.Min(end + 1, html.Length);
					}
					else
					{
						start = p;
						while (p < html.Length && !char.IsWhiteSpace(html[p]) && html[p] != '>') p++;
						value = html.Substring(start, p - start);
					}
					value = WebUtility.HtmlDecode(value);
				}
				result.Add(new KeyValuePair<string, string>(name, value));
			}
			return result;
		}

		private static string GetValidStringOrSame(string value)
		{
			return Entity.GetValidString(value);
		}
		#endregion

		#region XmlReader
		public override int AttributeCount { get { return Reader == null ? 0 : Reader.AttributeCount; } }
		public override string BaseURI { get { return Reader == null ? string.Empty : Reader.BaseURI; } }
		public override int Depth { get { return Reader == null ? 0 : Reader.Depth; } }
		public override bool EOF { get { return Reader == null || Reader.EOF; } }
		public override bool IsEmptyElement { get { return Reader != null && Reader.IsEmptyElement; } }
		public override string LocalName { get { return Reader == null ? string.Empty : Reader.LocalName; } }
		public override string NamespaceURI { get { return Reader == null ? string.Empty : Reader.NamespaceURI; } }
		public override XmlNameTable NameTable { get { return _nameTable; } }
		public override XmlNodeType NodeType { get { return Reader == null ? XmlNodeType.None : Reader.NodeType; } }
		public override string Prefix { get { return Reader == null ? string.Empty : Reader.Prefix; } }
		public override ReadState ReadState { get { return Reader == null ? ReadState.Initial : Reader.ReadState; } }
		public override string Value { get { return Reader == null ? string.Empty : Reader.Value; } }
		public override string GetAttribute(int i) { return Reader.GetAttribute(i); }
		public override string GetAttribute(string name) { return Reader == null ? null : Reader.GetAttribute(name); }
		public override string GetAttribute(string name, string namespaceURI) { return Reader == null ? null : Reader.GetAttribute(name, namespaceURI); }
		public override string LookupNamespace(string prefix) { return Reader == null ? null : Reader.LookupNamespace(prefix); }
		public override bool MoveToAttribute(string name) { return Reader != null && Reader.MoveToAttribute(name); }
		public override bool MoveToAttribute(string name, string ns) { return Reader != null && Reader.MoveToAttribute(name, ns); }
		public override bool MoveToElement() { return Reader != null && Reader.MoveToElement(); }
		public override bool MoveToFirstAttribute() { return Reader != null && Reader.MoveToFirstAttribute(); }
		public override bool MoveToNextAttribute() { return Reader != null && Reader.MoveToNextAttribute(); }
		public override bool Read() { return Reader != null && Reader.Read(); }
		public override bool ReadAttributeValue() { return Reader != null && Reader.ReadAttributeValue(); }
		public override void ResolveEntity() { if (Reader != null) Reader.ResolveEntity(); }
		public override void Close() { if (Reader != null) Reader.Close(); }
		#endregion
	}

	/// <summary>
	/// Character checks for text that goes into an XML document.
	/// </summary>
	internal static class Entity
	{
		/// <summary>
		/// The string without the characters XML does not allow.
		/// </summary>
		public static string GetValidString(string value)
		{
			bool invalid;
			return GetValidString(value, out invalid);
		}

		/// <summary>
		/// The string without the characters XML does not allow; invalid tells whether there were any.
		/// </summary>
		public static string GetValidString(string value, out bool invalid)
		{
			invalid = false;
			if (string.IsNullOrEmpty(value))
				return value;
			StringBuilder sb = null;
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				bool ok;
				if (char.IsHighSurrogate(c) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]))
				{
					if (sb != null) sb.Append(c).Append(value[i + 1]);
					i++;
					continue;
				}
				ok = XmlConvert.IsXmlChar(c);
				if (!ok && sb == null)
					sb = new StringBuilder(value, 0, i, value.Length);
				if (ok && sb != null)
					sb.Append(c);
			}
			invalid = sb != null;
			return invalid ? sb.ToString() : value;
		}
	}
}
