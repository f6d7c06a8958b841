using System;
using System.IO;
using System.Text;
using System.Xml;

using Presentation.Win.Xhtml;
using Presentation.Win.Xhtml.Sgml;
using System.Collections.Generic;


namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// <p>Converts HTML 4.0 (or lower) to XHTML 1.0.</p>
	/// </summary>
	internal class XHTMLConverter
	{
		private bool convertXmlFragment;
		private bool analyzeResults;
		private bool hasSignificantChanges;
		private SgmlReader htmlReader;

		/// <summary>
		/// <p>Flags to control XHTMLConverter behavior</p>
		/// </summary>
		internal class ConverterFlags
		{
			/// <summary>
			/// Each value is a single bit so flags can be or-ed together. Tests use (flags &amp;
			/// bit) &gt; 0.
			/// </summary>
			public const int IgnoreDeclarations = 2;
			public const int ConvertFragmentFlag = 4;
			public const int AnalyzeResultsFlag = 8;
			public const int KeepCase = 16;
			public const int KeepNamespaces = 32;

			public ConverterFlags()
			{
			}
		}

		/// <summary>
		/// <p>List of all "standard" HTML elements that have no closing tag.</p>
		/// </summary>
		internal static readonly List<string> EmptyElements = new List<string>(new string[] { "base", "br", "hr", "img", "link", "meta", "param", "col", "input" });


		/// <summary>
		/// Create new instance of independent HTML converter
		/// </summary>
		/// <param name="flags">combination of flags from ConverterFlags</param>
		public XHTMLConverter(int flags)
		{
			// KeepCase sets CheckMinimal and KeepNamespaces sets CheckEmpty. The static
			// ConvertString(string, int, ...) never sets CheckEmpty, so KeepNamespaces acts only
			// through this constructor.
			this.convertXmlFragment = (flags & ConverterFlags.ConvertFragmentFlag) > 0;
			bool ignoreDtd = (flags & ConverterFlags.IgnoreDeclarations) > 0;
			bool minimal = (flags & ConverterFlags.KeepCase) > 0;
			bool empty = (flags & ConverterFlags.KeepNamespaces) > 0;
			this.analyzeResults = (flags & ConverterFlags.AnalyzeResultsFlag) > 0;
			// One reader per instance. Every Convert call replaces its InputStream.
			this.htmlReader = new SgmlReader();
			this.htmlReader.DocType = "HTML";
			this.htmlReader.CheckMinimal = minimal;
			this.htmlReader.IgnoreDTD = ignoreDtd;
			this.htmlReader.CheckEmpty = empty;
			this.hasSignificantChanges = false;
		}

		/// <summary>
		/// Converts HTML string
		/// </summary>
		/// <param name="htmlText">HTML string to convert</param>
		/// <returns>Converted text</returns>
		public string Convert(string htmlText)
		{
			this.hasSignificantChanges = false;
			bool isLoaded;
			return ConvertString(this.htmlReader, htmlText, this.convertXmlFragment, this.analyzeResults, out this.hasSignificantChanges, out isLoaded);
		}

		/// <summary>
		/// Converts HTML string
		/// </summary>
		/// <param name="htmlText">HTML string to convert</param>
		/// <param name="isLoaded">True if value succesfully converted and false otherwise</param>
		/// <returns>Converted text</returns>
		public string Convert(string htmlText, out bool isLoaded)
		{
			this.hasSignificantChanges = false;
			return ConvertString(this.htmlReader, htmlText, this.convertXmlFragment, this.analyzeResults, out this.hasSignificantChanges, out isLoaded);
		}

		/// <summary>
		/// Assigns true if significant XHTML errors were found after the last conversion, otherwise - false
		/// </summary>
		public bool HasSignificantChanges { get { return hasSignificantChanges; } }

		/// <summary>
		/// Converts HTML to XHTML
		/// </summary>
		/// <param name="htmlText">HTML string</param>
		/// <returns>XHTML string</returns>
		internal static string ConvertString(string htmlText)
		{
			// Flags 0 means whole-document output, no error analysis and the DTD not ignored.
			bool ignore1 = false, ignore2 = false; ;
			return ConvertString(htmlText, 0, out ignore1, out ignore2);
		}

		/// <summary>
		/// Converts HTML to XHTML
		/// </summary>
		/// <param name="htmlText">HTML string</param>
		/// <param name="isLoaded">True if value succesfully converted and false otherwise</param>
		/// <returns>XHTML string</returns>
		internal static string ConvertString(string htmlText, out bool isLoaded)
		{
			bool ignore = false;
			return ConvertString(htmlText, 0, out ignore, out isLoaded);
		}

		/// <summary>
		/// Converts HTML to XHTML
		/// </summary>
		/// <param name="htmlText">HTML string</param>
		/// <param name="flags">Flags to control the XHTMLConverter behavior</param>
		/// <param name="isLoaded">True if value succesfully converted and false otherwise</param>
		/// <returns>XHTML string</returns>
		internal static string ConvertString(string htmlText, int flags, out bool isLoaded)
		{
			bool ignore = false;
			return ConvertString(htmlText, flags, out ignore, out isLoaded);
		}

		/// <summary>
		/// Converts HTML to XHTML
		/// </summary>
		/// <param name="htmlText">HTML string</param>
		/// <param name="flags">Flags to control the XHTMLConverter behavior</param>
		/// <param name="hasSignificantChanges">returns true if logical changes in the XML structure were found</param>
		/// <param name="isLoaded">True if value succesfully converted and false otherwise</param>
		/// <returns>XHTML string</returns>
		internal static string ConvertString(string htmlText, int flags, out bool hasSignificantChanges, out bool isLoaded)
		{
			bool convertXmlFragment = (flags & ConverterFlags.ConvertFragmentFlag) > 0;
			bool ignoreDtd = (flags & ConverterFlags.IgnoreDeclarations) > 0;
			bool minimal = (flags & ConverterFlags.KeepCase) > 0;
			// A fresh reader for each call, so static conversions share no reader state.
			SgmlReader sgmlReader = new SgmlReader();
			sgmlReader.DocType = "HTML";
			sgmlReader.CheckMinimal = minimal;
			sgmlReader.IgnoreDTD = ignoreDtd;
			return ConvertString(sgmlReader, htmlText, convertXmlFragment, (flags & ConverterFlags.AnalyzeResultsFlag) > 0, out hasSignificantChanges, out isLoaded);
		}

		internal static string ConvertString(SgmlReader sgmlReader, string htmlText, bool convertXmlFragment, bool analyzeResults, out bool hasSignificantChanges, out bool isLoaded)
		{
			StringBuilder errors = new StringBuilder();

			// Errors are collected only when analysis is on, and ThereAreSignificantErrors reads
			// only that text.
			if(analyzeResults)
			{
				TextWriter errorOut = new StringWriter(errors);
				sgmlReader.ErrorLog = errorOut;
			}

			StringReader reader = new StringReader(htmlText);

			sgmlReader.InputStream = reader;
			StringBuilder sb = new StringBuilder();
			// The writer lowercases element and attribute names as they are written.
			XmlWriter xmlWriter = new XhtmlTextWriter(sb);
			try
			{
				WriteToStream(xmlWriter, sgmlReader);
				isLoaded = true;
			}
			catch
			{
				// On any failure the input comes back unchanged with isLoaded false, so callers
				// must check isLoaded before treating the result as XHTML.
				sb = new StringBuilder(htmlText);
				isLoaded = false;
			}

			// Remove all the extraneous stuff:
			if(convertXmlFragment)
			{
				// Strips the opening html tag and every "</html>", leaving head and body.
				// htmlCloseTag is the tag's length, e.g. a tag at 0 whose '>' is at 42 removes 43
				// characters.
				int i = 0;
				int htmlStart = -1;
				int htmlCloseTag = -1;
				// Remove: '<html xmlns="http://www.w3.org/1999/xhtml">'
				for(; i < sb.Length; i++)
				{
					// Matches lowercase "<html" only, as the writer produces it. The first match
					// wins.
					if(htmlStart == -1 && sb[i] == '<' && sb[i + 1] == 'h' && sb[i + 2] == 't' && sb[i + 3] == 'm' && sb[i + 4] == 'l')
						htmlStart = i;

					// look for the next ">" sign after tag start
					if(htmlStart >= 0 && sb[i] == '>')
					{
						htmlCloseTag = (i - htmlStart + 1);
						break;
					}
				}
				if(htmlStart >= 0 && htmlCloseTag > 0)
					sb = sb.Remove(htmlStart, htmlCloseTag);
				// Remove: '</html>'
				sb = sb.Replace("</html>", "");
			}
			// Without analysis the result never reports significant changes.
			hasSignificantChanges = analyzeResults ? ThereAreSignificantErrors(errors) : false;
			return sb.ToString();
		}

		/// <summary>
		/// Convert the passed-in HTML file 'htmlFileName' to an XHTML file in place.
		/// </summary>
		/// <param name="htmlFileName">HTML file to be converted</param>
		/// <param name="needXmlTag">Add the XML tag at the top</param>
		internal static void Convert(string htmlFileName, bool needXmlTag)
		{
			// In-place conversion: source and target are the same file, so only the target
			// deletion below applies.
			Convert(htmlFileName, htmlFileName, needXmlTag, Fixup, false, false);
		}

		/// <summary>
		/// Convert the passed-in HTML file 'htmlFileNameFrom' to an XHTML file 'htmlFileNameTo' 
		/// </summary>
		/// <param name="htmlFileNameFrom">HTML file name to convert from</param>
		/// <param name="htmlFileNameTo">XHTML file name to convert to</param>
		/// <param name="needXmlTag">Add the XML tag at the top</param>
		/// <param name="Fixup">Handler applied to the loaded document before saving</param>
		/// <param name="leaveOriginal">Keep the source file when converting to another file</param>
		/// <param name="saveUtf8">Save the file as UTF-8</param>
		internal static void Convert(string htmlFileNameFrom, string htmlFileNameTo, bool needXmlTag, DocumentLoadedHandler Fixup, bool leaveOriginal, bool saveUtf8)
		{
			string tempFileName;
			// The detected encoding is used for reading, for the temp file and, unless saveUtf8,
			// for the final save.
			System.Text.Encoding encoding = XmlFileHelper.DetectFileEncoding(htmlFileNameFrom);
			StreamReader reader = null;
			try
			{
				reader = new StreamReader(htmlFileNameFrom, encoding);
				string text = reader.ReadToEnd();
				// Closed before writing, since in-place conversion later deletes and replaces this
				// same file.
				reader.Close();
				reader = null;

				// Read HTML file using SgmlReader and translate to XHTML.
				InitializeSgmlReader(new StringReader(text));
				// Output goes to a temp file first. If anything throws, the target is never
				// deleted or replaced.
				tempFileName = Path.GetTempFileName();
				// Uses the shared static reader. WriteToStream closes the writer, so the temp file
				// is complete before it is loaded.
				WriteToStream(new XhtmlTextWriter(tempFileName, encoding), sgmlReader);

				// Load the XHTML into an XmlDocument
				XmlDocument xmlDoc = new XmlDocument();
				// Keeps whitespace so text spacing survives the load and save.
				xmlDoc.PreserveWhitespace = true;

				XmlFileHelper.LoadXmlInto(xmlDoc, tempFileName, encoding);

				// Fixup edits the loaded document, which is then saved over the same temp file.
				Fixup(xmlDoc);
				XmlFileHelper.SaveXmlFileWriter(xmlDoc, tempFileName, saveUtf8 ? System.Text.Encoding.UTF8 : encoding, needXmlTag);

			}
			finally
			{
				if(reader != null)
					reader.Close();
			}

			if(!leaveOriginal && htmlFileNameFrom != htmlFileNameTo)
				File.Delete(htmlFileNameFrom);

			// File.Move throws if the target exists, so it is deleted first. Deleting a missing
			// file does nothing.
			File.Delete(htmlFileNameTo);
			File.Move(tempFileName, htmlFileNameTo);
		}

		/// <summary>
		/// Sets IsEmpty by exact name, recursively. True removes all children of listed elements.
		/// False makes others serialize with an end tag, e.g. "&lt;p&gt;&lt;/p&gt;".
		/// </summary>
		internal static void SetEmptyElements(XmlNode node)
		{
			if(node is XmlElement)
				(node as XmlElement).IsEmpty = EmptyElements.IndexOf(node.Name) >= 0;
			foreach(var child in node.ChildNodes)
				SetEmptyElements((XmlNode) child);
		}

		internal static void Fixup(XmlDocument xmlDoc)
		{
			XmlNodeList nodelist;

			XmlElement rootElement = xmlDoc.DocumentElement;
			if(rootElement == null)
				return;

			SetEmptyElements(rootElement);

			XmlNamespaceManager nsMgr = new XmlNamespaceManager(xmlDoc.NameTable);
			// XPath needs a prefix even for a default namespace, so "xhtml" is bound to the root's
			// namespace URI.
			nsMgr.AddNamespace("xhtml", rootElement.NamespaceURI);

			// Figure out if the XHTML is missing anything and add them accordingly.
			XmlElement htmlElement = rootElement;
			if(String.Compare(htmlElement.Name, "html", true) != 0)
				htmlElement = rootElement.SelectSingleNode("//xhtml:html", nsMgr) as XmlElement;

			if(htmlElement == null)
				return;

			try
			{
				// Verify that there is a HEAD.
				XmlElement headElement = htmlElement.SelectSingleNode("xhtml:head", nsMgr) as XmlElement;

				// Verify that there is a BODY.
				XmlElement bodyElement = htmlElement.SelectSingleNode("xhtml:body", nsMgr) as XmlElement;

				if(headElement == null)
				{
					// Create a HEAD; if there is a BODY, move all elements before it into the HEAD.
					if(bodyElement == null)
					{
						headElement = xmlDoc.CreateElement("head", rootElement.NamespaceURI);
						// InsertAfter with a null reference inserts at the start, so the new head
						// becomes the first child of html.
						htmlElement.InsertAfter(headElement, null);
					}
					else
					{
						// Elements before body are detached, then re-added under the new head in
						// the same order.
						nodelist = bodyElement.SelectNodes("preceding-sibling::*", nsMgr);
						foreach (XmlNode node in nodelist)
						{
							htmlElement.RemoveChild(node);
						}
						headElement = xmlDoc.CreateElement("head", rootElement.NamespaceURI);
						htmlElement.InsertAfter(headElement, null);
						foreach (XmlNode node in nodelist)
						{
							headElement.AppendChild(node);
						}
					}
				}
				// headElement is set by now. Everything after it moves into a body appended last.
				if(bodyElement == null)
				{
					// Make all other siblings of the head children of the body.
					nodelist = headElement.SelectNodes("following-sibling::*", nsMgr);
					foreach (XmlNode node in nodelist)
					{
						htmlElement.RemoveChild(node);
					}
					bodyElement = xmlDoc.CreateElement("body", rootElement.NamespaceURI);
					htmlElement.AppendChild(bodyElement);
					foreach (XmlNode node in nodelist)
					{
						bodyElement.AppendChild(node);
					}

				}

				// Verify that there is a TITLE.
				XmlElement titleElement = headElement.SelectSingleNode("//xhtml:title", nsMgr) as XmlElement;
				if(titleElement == null)
				{
					titleElement = xmlDoc.CreateElement("title", rootElement.NamespaceURI);
					headElement.InsertAfter(titleElement, null);
					titleElement.InnerText = "???";
				}

			}
			catch(Exception) { /* Ignore errors; we did the best we could */ }

			// Find all nodes of interest - those which might have a null "alt", "id", "type", etc attribute:
			nodelist = htmlElement.SelectNodes("//xhtml:a | //xhtml:applet | //xhtml:form | //xhtml:frame | //xhtml:iframe | //xhtml:img | //xhtml:map | //xhtml:area | //xhtml:script  | //xhtml:style", nsMgr);
			// The fixes above are best effort. The attribute fixes below still run if they fail.
			foreach(XmlNode node in nodelist)
			{
				XmlElement element = node as XmlElement;
				if(element == null)
					continue;
				try
				{
					// Exact comparison: names are lowercase after conversion, and a prefixed name
					// matches nothing here.
					string lower = element.Name;
					if (lower == "script")
					{
						string type = element.GetAttribute("type");
						if(type == null || type.Length == 0)
						{
							string lang = element.GetAttribute("language");
							if(lang == null || lang.Length == 0)
								lang = "javascript";
							// language="vbscript" gives "text/vbscript". With neither attribute
							// the result is "text/javascript".
							element.SetAttribute("type", "text/" + lang);
						}
					}
					if (lower == "style")
					{
						string type = element.GetAttribute("type");
						if (type == null || type.Length == 0)
						{
							element.SetAttribute("type", "text/css");
						}
					}


					if(lower == "img" || lower == "area")
					{
						XmlAttribute alt = element.GetAttributeNode("alt");
						// Only a missing alt is added. An existing alt, even an empty one, is
						// kept.
						if(alt == null)
							element.SetAttribute("alt", string.Empty);
					}

					if(lower == "a" || lower == "applet" || lower == "form" || lower == "frame" || lower == "iframe" || lower == "img" || lower == "map")
					{
						// in HTML 4.0, name is the name tag.
						// in XHTML, name is deprecated and id is the name tag.
						string name = element.GetAttribute("name");
						// id is copied from name only when id is absent or empty. name stays in
						// place.
						if(name != null && name.Length != 0)
						{
							string id = element.GetAttribute("id");
							if(id == null || id.Length == 0)
								element.SetAttribute("id", name);
						}
					}
				}
				catch(Exception) { /* Ignore errors; we did the best we could */ }
			}
		}

		private static void InitializeSgmlReader(TextReader reader)
		{
			// Created on first use and reused by every file conversion. Only its input changes.
			if(sgmlReader == null)
			{
				sgmlReader = new SgmlReader();
				sgmlReader.DocType = "HTML";
			}
			sgmlReader.InputStream = reader;
		}

		private static void WriteToStream(XmlWriter xmlWriter, SgmlReader reader)
		{
			try
			{
				// The first Read positions the reader. WriteNode then advances past each node it
				// writes until EOF.
				reader.Read();
				while(!reader.EOF)
				{
					xmlWriter.WriteNode(reader, true);
				}
			}
			finally
			{
				// Closing in finally flushes output even after a parse error and releases a file
				// writer's temp file.
				xmlWriter.Close();
			}
		}

		private static bool ThereAreSignificantErrors(StringBuilder sb)
		{
			// Only an unmatched end tag counts as significant. Other logged errors do not.
			if(sb.ToString().Contains("No matching start tag for"))
				return true;
			return false;
		}



		private static SgmlReader sgmlReader = null;
	}

}
