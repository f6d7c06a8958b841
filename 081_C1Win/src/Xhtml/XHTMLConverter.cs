/*
 * Turns HTML text or files into well-formed XHTML by streaming an SgmlReader's nodes into an
 * HtmlWriter, which lowercases names. ConvertFlags bits choose doctype handling, DTD use, fragment
 * output and error analysis. The file path writes a temporary file, reloads it as an XmlDocument,
 * repairs it with a fixup delegate such as Fixup, and moves it over the target. Fixup adds a
 * missing head, body and title, plus required attributes.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using C1.Win.Xhtml.Sgml;

/////////////////////////////////////////////////////////////
//
// Description: helper class for SGMLReader for converting html to well-formed xhtml document
//
namespace C1.Win.Xhtml
{
    internal class XHTMLConverter
    {
        /// <summary>
        /// These are bit values combined with |; for example, RemoveDocType | UseXhtmlDtd is 18.
        /// Each is tested with &amp; and &gt; 0, and no member uses bit 1.
        /// </summary>
        internal class ConvertFlags
        {
            public const int RemoveDocType = 2;
            public const int ConvertXmlFragment = 4;
            public const int AnalyzeResults = 8;
            public const int UseXhtmlDtd = 16;
            public const int LeaveTextWithoutConvertingToCDATA = 32;
        }

        #region Data Members

        /// <summary>
        /// Built once in the constructor and reused by both Convert overloads. Each conversion only
        /// replaces its input stream and, when analyzing, its error log.
        /// </summary>
        private SgmlReader _reader;
        private bool _convertXmlFragment;
        private bool _analyzeResults;
        /// <summary>
        /// Result of the last Convert call: true only when analysis was on and the error log
        /// reported an unmatched end tag.
        /// </summary>
        private bool _hasSignificantChanges;

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Maps the flag bits onto the reader once. LeaveTextWithoutConvertingToCDATA is applied
        /// here but not by the static ConvertString(flags) overload, so that option reaches the
        /// reader only through an instance.
        /// </summary>
        public XHTMLConverter(int flags)
        {
            _convertXmlFragment = (flags & ConvertFlags.ConvertXmlFragment) > 0;

            bool removeDocType = (flags & ConvertFlags.RemoveDocType) > 0;
            bool useXhtmlDtd = (flags & ConvertFlags.UseXhtmlDtd) > 0;
            bool leaveTextWithoutConvertingToCDATA = (flags & ConvertFlags.LeaveTextWithoutConvertingToCDATA) > 0;
            _analyzeResults = (flags & ConvertFlags.AnalyzeResults) > 0;

            _reader = new SgmlReader();
            _reader.DocType = "HTML";
            _reader.UseXhtmlDtd = useXhtmlDtd;
            _reader.StripDocType = removeDocType;
            _reader.LeaveTextWithoutConvertingToCDATA = leaveTextWithoutConvertingToCDATA;
            _hasSignificantChanges = false;
        }
        #endregion
        /// <summary>
        /// Convert string from HTML to XHTML, keeping the reader from the constructor.
        /// </summary>
        /// <param name="htmlText">input html string to convert to xhtml</param>
        /// <returns>xhtml string</returns>
        public string Convert(string htmlText)
        {
            _hasSignificantChanges = false;
            bool isLoaded = false;
            return ConvertString(_reader,
                                  htmlText,
                                  _convertXmlFragment,
                                  _analyzeResults,
                                  out _hasSignificantChanges,
                                  out isLoaded);
        }
        /// <summary>
        /// Convert string from HTML to XHTML, keeping the reader from the constructor.
        /// </summary>
        /// <param name="htmlText">input html string to convert to xhtml</param>
        /// <param name="isLoaded">result message</param>
        /// <returns>xhtml string</returns>
        public string Convert(string htmlText, out bool isLoaded)
        {
            _hasSignificantChanges = false;

            return ConvertString(_reader,
                               htmlText,
                               _convertXmlFragment,
                               _analyzeResults,
                               out _hasSignificantChanges,
                               out isLoaded);
        }

        public bool HasSignificantChanges
        {
            get
            {
                return _hasSignificantChanges;
            }
        }

        /// <summary>
        /// With flags of 0 there is no fragment stripping and no analysis, so the discarded change
        /// flag is always false.
        /// </summary>
        internal static string ConvertString(string htmlText)
        {
            bool errors = false;
            bool isLoaded = false;
            return ConvertString(htmlText, 0, out errors, out isLoaded);
        }

        internal static string ConvertString(string htmlText, out bool isLoaded)
        {
            bool hasSignificantChanges = false;
            return ConvertString(htmlText, 0, out hasSignificantChanges, out isLoaded);
        }

        internal static string ConvertString(string htmlText, int flags, out bool isLoaded)
        {
            bool hasSignificantChanges = false;
            return ConvertString(htmlText, flags, out hasSignificantChanges, out isLoaded);
        }
        internal static string ConvertString(string htmlText, int flags, out bool hasSignificantChanges, out bool isLoaded)
        {
            bool convertXmlFragment = ((flags & ConvertFlags.ConvertXmlFragment) > 0);
            bool removeDocType = ((flags & ConvertFlags.RemoveDocType) > 0);

            bool analyzeResults = ((flags & ConvertFlags.AnalyzeResults) > 0);
            bool useXhtmlDtd = ((flags & ConvertFlags.UseXhtmlDtd) > 0);

            return ConvertString(new SgmlReader(){DocType = "HTML",
                                                UseXhtmlDtd = useXhtmlDtd,
                                                StripDocType = removeDocType},
                                  htmlText,
                                  convertXmlFragment,
                                  analyzeResults,
                                  out hasSignificantChanges,
                                  out isLoaded);
            
        }

        /// <summary>
        /// The given reader's input and, when analyzing, its error log are replaced. Its nodes are
        /// then copied into an HtmlWriter over a StringBuilder.
        /// </summary>
        internal static string ConvertString(SgmlReader sgmlReader, string htmlText, bool convertXmlFragment, bool analyzeResults, out bool hasSignificantChanges, out bool isLoaded)
        {
            StringBuilder sbErrLog = new StringBuilder();

            if (analyzeResults)
            {
                TextWriter sw = new StringWriter(sbErrLog);
                sgmlReader.ErrorLog = sw;
            }

            StringReader sr = new StringReader(htmlText);
            sgmlReader.InputStream = sr;

            StringBuilder sbResult = new StringBuilder();
            XmlWriter writer = new HtmlWriter(sbResult);
            try
            {
                WriteToStream(writer, sgmlReader);
                isLoaded = true;
            }
            catch
            {
                // Any failure while reading or writing returns the input text unchanged with
                // isLoaded false. The fragment stripping below still runs on that text.
                sbResult = new StringBuilder(htmlText);
                isLoaded = false;
            }
            
            // Fragment mode cuts the first <html ...> start tag and every </html>. For <html
            // xmlns="x"><p>a</p></html>, '<' is found at 0 and '>' at 15, so 16 characters are
            // removed, leaving <p>a</p>.
            if (convertXmlFragment)
            {
                int i = 0;
                int htmlstartpos = -1;
                int len = -1;
                while (i < sbResult.Length)
                {
                    // Matches lowercase letters only, which fits HtmlWriter output; text returned
                    // unchanged after a failure keeps its own casing.
                    if (htmlstartpos == -1 && sbResult[i] == '<' && sbResult[i + 1] == 'h' && sbResult[i + 2] == 't' && sbResult[i + 3] == 'm' && sbResult[i + 4] == 'l')
                        htmlstartpos = i;

                    if (htmlstartpos >= 0 && sbResult[i] == '>')
                    {
                        len = i - htmlstartpos + 1;
                        break;
                    }
                    ++i;
                }
                if (htmlstartpos >= 0 && len > 0)
                    sbResult = sbResult.Remove(htmlstartpos, len);
                sbResult = sbResult.Replace("</html>", "");
            }
            hasSignificantChanges = analyzeResults ? ThereAreSignificantErrors(sbErrLog) : false;
            return sbResult.ToString();
        }

        /// <summary>
        /// Converts a file in place. Source and target are the same path, so only the move replaces
        /// it, Fixup does the repair, and the output keeps the detected encoding.
        /// </summary>
        internal static void Convert(string htmlFileName, bool needXmlTag)
        {
            Convert(htmlFileName, htmlFileName, needXmlTag, new FixupDelegate(Fixup), false, false);
        }

        /// <summary>
        /// Reads the source in the encoding XHTMLUtils.GetEncoding reports and converts it into a
        /// temporary file. That file is reloaded with whitespace kept, passed to Fixup and saved
        /// again, in UTF-8 only when saveUtf8 is set.
        /// </summary>
        internal static void Convert(string htmlFileNameFrom, string htmlFileNameTo, bool needXmlTag, FixupDelegate Fixup, bool leaveOriginal, bool saveUtf8)
        {
            string fileTemp;
            Encoding encoding = XHTMLUtils.GetEncoding(htmlFileNameFrom);
            StreamReader sr = null;
            try
            {
                sr = new System.IO.StreamReader(htmlFileNameFrom, encoding);
                string htmlText = sr.ReadToEnd();
                // Nulled right after closing so the finally block does not close it a second time.
                sr.Close();
                sr = null;
                SgmlReader sgmlReader = InitializeSgmlReader(new System.IO.StringReader(htmlText));
                fileTemp = System.IO.Path.GetTempFileName();
                // WriteToStream closes the writer, which flushes and releases the temporary file
                // before LoadDocument reads it back.
                WriteToStream(new HtmlWriter(fileTemp, encoding), sgmlReader);

                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                XHTMLUtils.LoadDocument(xmlDoc, fileTemp, encoding);
                Fixup(xmlDoc);
                XHTMLUtils.SaveDocument(xmlDoc, fileTemp, saveUtf8 ? Encoding.UTF8 : encoding, needXmlTag);

            }
            finally
            {
                // If any step throws, the exception leaves before the delete and move below, so
                // neither source nor target is touched.
                if (sr != null)
                    sr.Close();
            }

            // The source is deleted only when it differs from the target and leaveOriginal is
            // false. With equal paths the move below replaces it instead.
            if (!leaveOriginal && htmlFileNameFrom != htmlFileNameTo) //do not delete if source and destination the same
                System.IO.File.Delete(htmlFileNameFrom);

            // File.Move fails when the destination exists, so the target is deleted first;
            // File.Delete does nothing for a missing file.
            System.IO.File.Delete(htmlFileNameTo);
            System.IO.File.Move(fileTemp, htmlFileNameTo);
        }

        internal static readonly List<string> StandardEmptyXHTMLElements = new List<string>(new string[]
            { "base", "br", "hr", "img", "link", "meta", "param", "col", "input"});

        /// <summary>
        /// Walks the subtree depth-first and sets IsEmpty on every element. Names in the list get
        /// true, which drops their children and gives &lt;br/&gt;. All others get false, so an
        /// empty div is written as &lt;div&gt;&lt;/div&gt; rather than &lt;div/&gt;. Names are
        /// matched exactly and case-sensitively.
        /// </summary>
        static internal void SetEmptyElements(XmlNode node)
        {
            //include childrens
            if (node is XmlElement)
            {
                (node as XmlElement).IsEmpty = (StandardEmptyXHTMLElements.IndexOf(node.Name) >= 0);
            }

            foreach (object child in node.ChildNodes)
            {
                SetEmptyElements((XmlNode)child);
            }
        }

        /// <summary>
        /// Repairs a converted document in place. It returns unchanged when there is no root
        /// element or no html element can be found.
        /// </summary>
        internal static void Fixup(XmlDocument xmlDoc)
        {
            XmlNodeList nl;
            XmlElement html = xmlDoc.DocumentElement;
            if (html == null)
                return;

            SetEmptyElements(html);
            //all child of html has empty XmlNamespaces, need to set
            XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
            // Converted elements are in the root's namespace, so XPath needs a prefix bound to
            // that URI to match them.
            ns.AddNamespace("xhtml", html.NamespaceURI);

            XmlElement real = html;
            // When the root is not "html", head and body are looked up under a nested html element.
            if (0 != string.Compare(real.Name, "html", true))
            {
                real = html.SelectSingleNode("//xhtml:html", ns) as XmlElement;
            }
            if (real == null) return;
            try
            {
                XmlElement head = real.SelectSingleNode("xhtml:head", ns) as XmlElement;
                XmlElement body = real.SelectSingleNode("xhtml:body", ns) as XmlElement;

                if (head == null)
                {
                    if (body == null)
                    {
                        head = xmlDoc.CreateElement("head", html.NamespaceURI);
                        // InsertAfter with a null reference node inserts at the start, so the new
                        // head becomes the first child.
                        real.InsertAfter(head, null);
                    }
                    else
                    {
                        //whatever we have here or in body remove them and add to head
                        nl = body.SelectNodes("preceding-sibling::*", ns);
                        // Nodes are copied to a list first so removing them does not disturb the
                        // enumerated XPath result. preceding-sibling::* picks elements only, so
                        // text before body stays in place.
                        List<XmlNode> moved = new List<XmlNode>();
                        foreach (XmlNode node in nl)
                            moved.Add(node);
                        foreach (XmlNode node in moved)
                        {
                            real.RemoveChild(node);
                        }
                        head = xmlDoc.CreateElement("head", html.NamespaceURI);
                        real.InsertAfter(head, null);

                        foreach (XmlNode node in moved)
                        {
                            head.AppendChild(node);
                        }
                    }
                }
#pragma warning disable 219
                // Element children after head move into a new body appended last. For example,
                // <html><p/>x<div/></html> becomes <html><head/>x<body><p/><div/></body></html>.
                if (body == null)
                {
                    //elements after head could be body
                    nl = head.SelectNodes("following-sibling::*", ns);
                    List<XmlNode> moved = new List<XmlNode>();
                    foreach (XmlNode node in nl)
                        moved.Add(node);
                    foreach (XmlNode node in moved)
                    {
                        real.RemoveChild(node);
                    }
                    body = xmlDoc.CreateElement("body", html.NamespaceURI);
                    real.AppendChild(body);

                    foreach (XmlNode node in moved)
                    {
                        body.AppendChild(node);
                    }
                }
#pragma warning restore 219
                // The // path searches the whole document, so a title outside head also counts. A
                // new title goes first in head with the text ???.
                XmlElement title = head.SelectSingleNode("//xhtml:title", ns) as XmlElement;
                if (title == null)
                {
                    title = xmlDoc.CreateElement("title", html.NamespaceURI);
                    head.InsertAfter(title, null);
                    title.InnerText = "???";
                }

                //for misc elements: a, applet, form, frame, iframe, map
                //image: must have valid alt
                //for script the default type is text/javascript
                //for style the default type is text/css
            }
            catch
            {
            }
            // An exception in the structural steps above is swallowed and skips the rest of them,
            // but this attribute pass still runs over the whole document.
            nl = real.SelectNodes("//xhtml:a | //xhtml:applet | //xhtml:form | //xhtml:frame | //xhtml:iframe | //xhtml:img | //xhtml:map | //xhtml:area | //xhtml:script  | //xhtml:style", ns);
            foreach (object comp in nl)
            {
                XmlElement elem = comp as XmlElement;
                if (elem != null)
                    try
                    {
                        // Each element has its own try, so one failure skips only that element.
                        // Names are compared exactly, so prefixed or uppercase names match no
                        // branch.
                        string attName = elem.Name;
                        string attValue;

                        //script tags must have a type attribute, default value is text/javascript
                        if (attName == "script")
                        {
                            attValue = elem.GetAttribute("type");
                            if (attValue == null || attValue.Length == 0)
                            {
                                // With no type, the language attribute is used: language=vbscript
                                // gives text/vbscript, and neither attribute gives
                                // text/javascript.
                                attValue = elem.GetAttribute("language");
                                if (attValue == null || attValue.Length == 0)
                                    attValue = "javascript";
                                elem.SetAttribute("type", "text/" + attValue);
                            }
                        }

                        //style tags must have a type attribute, default value is text/css
                        if (attName == "style")
                        {
                            attValue = elem.GetAttribute("type");
                            if (attValue == null || attValue.Length == 0)
                            {
                                elem.SetAttribute("type", "text/css");
                            }
                        }

                        //img tags must always have an alt attribute
                        if (attName == "img" || attName == "area")
                        {
                            // Checks for the attribute node rather than its value, so an existing
                            // empty alt is kept and only a missing one is added.
                            if (elem.GetAttributeNode("alt") == null)
                                elem.SetAttribute("alt", string.Empty);
                        }

                        if (attName == "a" ||
                            attName == "applet" ||
                            attName == "form" ||
                            attName == "frame" ||
                            attName == "iframe" ||
                            attName == "img" ||
                            attName == "map")
                        {
                            // A non-empty name is copied into id only when id is absent or empty;
                            // for example, <a name="top"> gains id="top".
                            attValue = elem.GetAttribute("name");
                            if (attValue != null && attValue.Length != 0)
                            {
                                string id = elem.GetAttribute("id");
                                if (id == null || id.Length == 0)
                                    elem.SetAttribute("id", attValue);
                            }
                        }
                    }
                    catch
                    {
                    }
            }
        }

        #region Private Methods

        /// <summary>
        /// Shared by every file conversion: it is created on first use, and afterward only its
        /// input stream changes.
        /// </summary>
        private static SgmlReader _sgmlReader = null;

        private static SgmlReader InitializeSgmlReader(System.IO.TextReader reader)
        {
            if (_sgmlReader == null)
            {
                _sgmlReader = new SgmlReader();
                _sgmlReader.DocType = "HTML";
            }

            _sgmlReader.InputStream = reader;

            return _sgmlReader;
        }

        /// <summary>
        /// Read moves the reader to its first node. WriteNode then copies each node with its
        /// subtree and advances past it until EOF. The finally closes the writer even on failure.
        /// </summary>
        private static void WriteToStream(XmlWriter xmlWriter, SgmlReader reader)
        {
            try
            {
                reader.Read();

                while (!reader.EOF)
                    xmlWriter.WriteNode(reader, true);
            }
            finally
            {
                xmlWriter.Close();
            }
        }

        /// <summary>
        /// Only the reader's message for an end tag without a matching start tag counts; other
        /// logged errors leave the result false.
        /// </summary>
        private static bool ThereAreSignificantErrors(StringBuilder sb)
        {
            if (sb.ToString().Contains("No matching start tag for"))
                return true;
            return false;
        }

        #endregion
    }
}
