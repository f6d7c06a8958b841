// Written from its callers (CustomTagSupport, XHTMLSchema, XmlNodeHelper, XmlValidator, the editor's
// synchronizer and text pointer): the static helpers of the XHTML layer, C1.Win.Xhtml.Common, which no part holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace C1.Win.Xhtml
{
	internal class Common
	{
		/// <summary>
		/// The non-breaking space that stands in empty paragraphs and cells.
		/// </summary>
		public const string NBSP = "\u00A0";

		/// <summary>
		/// The XHTML 1.0 element names, sorted (callers search them with BinarySearch).
		/// </summary>
		public static readonly List<string> StandardElements = Sorted(
			"a", "abbr", "acronym", "address", "applet", "area", "b", "base", "basefont", "bdo", "big", "blockquote",
			"body", "br", "button", "caption", "center", "cite", "code", "col", "colgroup", "dd", "del", "dfn", "dir",
			"div", "dl", "dt", "em", "fieldset", "font", "form", "h1", "h2", "h3", "h4", "h5", "h6", "head", "hr",
			"html", "i", "iframe", "img", "input", "ins", "isindex", "kbd", "label", "legend", "li", "link", "map",
			"menu", "meta", "noframes", "noscript", "object", "ol", "optgroup", "option", "p", "param", "pre", "q",
			"s", "samp", "script", "select", "small", "span", "strike", "strong", "style", "sub", "sup", "table",
			"tbody", "td", "textarea", "tfoot", "th", "thead", "title", "tr", "tt", "u", "ul", "var");

		/// <summary>
		/// The block-level elements; CustomTagSupport adds the custom block tags to this shared list.
		/// </summary>
		public static readonly List<string> StandardBlockXHTMLElements = new List<string>(new string[]
			{ "address", "blockquote", "center", "dir", "div", "dl", "fieldset", "form", "h1", "h2", "h3", "h4",
			  "h5", "h6", "hr", "isindex", "menu", "noframes", "noscript", "ol", "p", "pre", "table", "ul" });

		/// <summary>
		/// The inline elements; CustomTagSupport adds the custom inline tags to this shared list.
		/// </summary>
		public static readonly List<string> StandardInlineXHTMLElements = new List<string>(new string[]
			{ "a", "abbr", "acronym", "applet", "b", "basefont", "bdo", "big", "br", "button", "cite", "code", "del",
			  "dfn", "em", "font", "i", "iframe", "img", "input", "ins", "kbd", "label", "map", "object", "q", "s",
			  "samp", "script", "select", "small", "span", "strike", "strong", "sub", "sup", "textarea", "tt", "u", "var" });

		/// <summary>
		/// The elements written empty: the converter's list.
		/// </summary>
		public static readonly List<string> StandardEmptyXHTMLElements = XHTMLConverter.StandardEmptyXHTMLElements;

		private static List<string> Sorted(params string[] names)
		{
			List<string> list = new List<string>(names);
			list.Sort(StringComparer.Ordinal);
			return list;
		}

		/// <summary>
		/// Whether the text holds anything but XML white space.
		/// </summary>
		public static bool HasRealText(string text)
		{
			if (text == null)
				return false;
			foreach (char c in text)
				if (c != ' ' && c != '\t' && c != '\r' && c != '\n')
					return true;
			return false;
		}

		/// <summary>
		/// Whether the text holds markup at all (otherwise it is plain text).
		/// </summary>
		public static bool TextContainsTags(string text)
		{
			return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"<[!?/]?[A-Za-z]");
		}

		/// <summary>
		/// Whether the markup has no text and no elements but the document's frame (html, head, title, body).
		/// </summary>
		public static bool IsEmptyXml(string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return true;
			string rest = Regex.Replace(xml, @"<\?xml[^>]*\?>|<!DOCTYPE[^>]*>|<!--.*?-->|</?(html|head|body)\b[^>]*>|<title\b[^>]*>.*?</title>|<title\b[^>]*/>", "",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return !HasRealText(rest);
		}

		/// <summary>
		/// A document of the markup; a fragment is wrapped in an html element first.
		/// </summary>
		public static XmlDocument CreateXmlDocument(string xml, bool convertFragment)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.PreserveWhitespace = true;
			document.LoadXml(convertFragment ? "<html>" + xml + "</html>" : xml);
			return document;
		}

		/// <summary>
		/// Marks the standard empty elements empty and every other element non-empty, in the node and below.
		/// </summary>
		public static void SetEmptyElements(XmlNode node)
		{
			XHTMLConverter.SetEmptyElements(node);
		}

		/// <summary>
		/// Copies the attributes of one element to another, except the listed names.
		/// </summary>
		public static void CopyAttributes(XmlElement from, XmlElement to, IList<string> except)
		{
			if (from == null || to == null)
				return;
			foreach (XmlAttribute attribute in from.Attributes)
				if (except == null || !except.Contains(attribute.Name))
					to.SetAttribute(attribute.Name, attribute.Value);
		}

		/// <summary>
		/// The element of the document whose id attribute has the value; null when there is none.
		/// </summary>
		public static XmlElement GetXmlElementById(XmlDocument document, string id)
		{
			if (document == null || string.IsNullOrEmpty(id))
				return null;
			XmlElement element = document.GetElementById(id);
			if (element != null)
				return element;
			foreach (XmlNode node in document.SelectNodes("//*[@id]"))
				if (((XmlElement)node).GetAttribute("id") == id)
					return (XmlElement)node;
			return null;
		}

		/// <summary>
		/// Whether the id is that of a comment's start or end marker.
		/// </summary>
		public static bool IsCommentMarkerElementID(string id)
		{
			return !string.IsNullOrEmpty(id) &&
				(id.StartsWith(Const.IDs.CommentMarkerPrefix, StringComparison.Ordinal) ||
				 id.StartsWith(Const.IDs.CommentMarkerEndPrefix, StringComparison.Ordinal));
		}

		public static bool IsCommentStartMarkerElementID(string id)
		{
			return !string.IsNullOrEmpty(id) && id.StartsWith(Const.IDs.CommentMarkerPrefix, StringComparison.Ordinal);
		}

		public static bool IsCommentEndMarkerElementID(string id)
		{
			return !string.IsNullOrEmpty(id) && id.StartsWith(Const.IDs.CommentMarkerEndPrefix, StringComparison.Ordinal);
		}

		/// <summary>The local path of a file URI (a document's url); other URIs as they are.</summary>
		public static string ConvertUriToPath(string uri)
		{
			Uri result;
			if (!string.IsNullOrEmpty(uri) && Uri.TryCreate(uri, UriKind.Absolute, out result) && result.IsFile)
				return result.LocalPath;
			return uri;
		}

		/// <summary>
		/// The id of the comment a start or end marker belongs to ("c1-marker-5" gives "c1-comment-5").
		/// </summary>
		public static string GetCommentIDByMarkerID(string markerId)
		{
			if (string.IsNullOrEmpty(markerId))
				return markerId;
			if (markerId.StartsWith(Const.IDs.CommentMarkerEndPrefix, StringComparison.Ordinal))
				return Const.IDs.CommentID + markerId.Substring(Const.IDs.CommentMarkerEndPrefix.Length);
			if (markerId.StartsWith(Const.IDs.CommentMarkerPrefix, StringComparison.Ordinal))
				return Const.IDs.CommentID + markerId.Substring(Const.IDs.CommentMarkerPrefix.Length);
			return markerId;
		}

		/// <summary>
		/// The markup with its document type declaration replaced by the given one (or the given one put first).
		/// </summary>
		public static string ReplaceDocType(string xml, string docType)
		{
			if (xml == null)
				return xml;
			Regex doctype = new Regex(@"<!DOCTYPE[^>\[]*(\[[^\]]*\])?\s*>", RegexOptions.IgnoreCase);
			if (doctype.IsMatch(xml))
				return doctype.Replace(xml, docType ?? string.Empty, 1);
			Match declaration = Regex.Match(xml, @"^\s*<\?xml[^>]*\?>");
			return declaration.Success ? xml.Insert(declaration.Length, docType ?? string.Empty) : (docType ?? string.Empty) + xml;
		}

		/// <summary>
		/// Whether the path is relative (no scheme, no root).
		/// </summary>
		public static bool IsRelativePath(string path)
		{
			if (string.IsNullOrEmpty(path) || path.StartsWith("#") || Regex.IsMatch(path, @"^[A-Za-z][A-Za-z0-9+.-]+:"))
				return false;
			return !Path.IsPathRooted(path);
		}

		/// <summary>
		/// Makes a local path relative to the folder of the document at baseFile; true when the path changed.
		/// </summary>
		public static bool CorrectUri(string baseFile, ref string path)
		{
			if (string.IsNullOrEmpty(baseFile) || string.IsNullOrEmpty(path) || IsRelativePath(path) || path.StartsWith("#"))
				return false;
			Uri target;
			if (!Uri.TryCreate(path, UriKind.Absolute, out target) || !target.IsFile)
				return false;
			Uri baseUri;
			if (!Uri.TryCreate(Path.GetFullPath(baseFile), UriKind.Absolute, out baseUri))
				return false;
			string relative = Uri.UnescapeDataString(baseUri.MakeRelativeUri(target).ToString());
			if (relative == path || Path.IsPathRooted(relative))
				return false;
			path = relative;
			return true;
		}

		/// <summary>
		/// The absolute path of href, taken relative to path (a folder when isDirectory, else a file in it).
		/// </summary>
		public static string MakeAbsolutePath(string path, bool isDirectory, string href)
		{
			if (string.IsNullOrEmpty(href) || !IsRelativePath(href))
				return href;
			string folder = isDirectory ? path : Path.GetDirectoryName(path);
			return Path.GetFullPath(Path.Combine(folder ?? string.Empty, href.Replace('/', Path.DirectorySeparatorChar)));
		}

		/// <summary>
		/// The path of a media file for the document: a relative source is looked up in the media folder, the
		/// project folder and the document's folder, and the first that holds the file is given; null when the
		/// source needs no change.
		/// </summary>
		public static string GetLocalMediaPath(string src, string projectPath, string mediaPath, string docPath)
		{
			if (string.IsNullOrEmpty(src) || !IsRelativePath(src))
				return null;
			foreach (string folder in new string[] { mediaPath, projectPath, docPath })
			{
				if (string.IsNullOrEmpty(folder))
					continue;
				string candidate = MakeAbsolutePath(folder, true, src);
				if (File.Exists(candidate))
					return candidate == src ? null : candidate;
			}
			return null;
		}

		/// <summary>
		/// The CSS length in points ("96px" gives "72", "1in" gives "72"); the value itself when it has no known unit.
		/// </summary>
		public static string ConvertToPoints(string value)
		{
			if (string.IsNullOrEmpty(value))
				return value;
			Match m = Regex.Match(value.Trim(), @"^(?<n>[0-9]*\.?[0-9]+)\s*(?<u>px|pt|in|cm|mm|pc)?$", RegexOptions.IgnoreCase);
			if (!m.Success)
				return value;
			double n = double.Parse(m.Groups["n"].Value, System.Globalization.CultureInfo.InvariantCulture);
			switch (m.Groups["u"].Value.ToLowerInvariant())
			{
				case "in": n *= 72; break;
				case "cm": n *= 72 / 2.54; break;
				case "mm": n *= 72 / 25.4; break;
				case "pc": n *= 12; break;
				case "pt": break;
				default: n *= 0.75; break;
			}
			return Math.Round(n).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The charset of a style sheet's first line (@charset "utf-8";); empty when there is none.
		/// </summary>
		public static string GetCharset(string line)
		{
			Match m = Regex.Match(line ?? string.Empty, @"@charset\s+[""']?(?<c>[^""';\s]+)", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups["c"].Value : string.Empty;
		}

		/// <summary>
		/// The file an @import line names (@import url("a.css"); or @import 'a.css';); null when the line imports nothing.
		/// </summary>
		public static string GetImportedFileName(string line)
		{
			Match m = Regex.Match(line ?? string.Empty, @"@import\s+(url\(\s*)?[""']?(?<f>[^""'()\s;]+)", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups["f"].Value : null;
		}
	}
}
