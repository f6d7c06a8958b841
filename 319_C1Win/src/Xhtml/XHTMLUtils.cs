using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using C1.Util;
using C1.Win.Xhtml.Sgml;
using System.Collections.Generic;

namespace C1.Win.Xhtml
{
    /// <summary>
    /// Writer that can drop the XML declaration, replace the doctype with a fixed XHTML one, strip
    /// prefixes from names with no namespace, and keep xmlns attributes only on the html element.
    /// </summary>
    internal class XmlTextWriterExt : XmlTextWriter
    {
        private bool omitXmlDeclaration = false;
        private bool _xmlnsForHtmlOnly = false;
        private bool _removePrefixForEmptyNS = false;
        private bool _setXHTMLDocType = false;
        private bool _setStrictXHTMLDocType = true;

        private bool _skipNext = false;
        private string tagName = null;

        public XmlTextWriterExt(string fileName, Encoding enc)
            : base(fileName, enc)
        {
        }

        public XmlTextWriterExt(TextWriter w)
            : base(w)
        {
        }

        public XmlTextWriterExt(Stream stream, Encoding enc)
            : base(stream, enc)
        {

        }

        public override void WriteDocType(string name, string pubid, string sysid, string subset)
        {
            // When set, the name, ids and subset passed in are ignored and one of two fixed XHTML
            // doctypes is written instead.
            if (_setXHTMLDocType)
            {
                    if (IsStrictXHTMLDocType)
                    {
                        base.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN",
                            "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
                    }
                    else
                    {
                        base.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN",
                            "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
                    }
            }
            else
                base.WriteDocType(name, pubid, sysid, subset);
        }

        public override void WriteStartDocument()
        {
            if (!OmitXmlDeclaration)
                base.WriteStartDocument();
        }

        public override void WriteStartDocument(bool standalone)
        {
            if (!OmitXmlDeclaration)
                base.WriteStartDocument(standalone);
        }

        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            // An xmlns attribute on any element other than the last one started is dropped; its
            // value and end are swallowed through the skip flag.
            if (_xmlnsForHtmlOnly && localName == "xmlns" && tagName != "html")
            {
                // The skip flag stays set until the matching WriteEndAttribute, so every string
                // written in between is discarded.
                _skipNext = true;
                return;
            }
            else if (_removePrefixForEmptyNS && ns == "" && prefix != "")
                prefix = "";

            // Attributes with an empty namespace lose their prefix, so a prefixed name with no
            // namespace comes out unprefixed.
            base.WriteStartAttribute(prefix, localName, ns);
        }

        public override void WriteString(string text)
        {
            // Text written outside an attribute is also lost while the flag is set, so the skip
            // must always close with WriteEndAttribute.
            if (!_skipNext)
                base.WriteString(text);
        }

        public override void WriteEndAttribute()
        {
            if (_skipNext)
            {
                _skipNext = false;
                return;
            }

            base.WriteEndAttribute();
        }

        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            if (_removePrefixForEmptyNS && ns == "" && prefix != "")
                prefix = "";
            // Remembered so the xmlns check can tell whether attributes belong to the html
            // element; the comparison is case-sensitive.
            tagName = localName;
            base.WriteStartElement(prefix, localName, ns);
        }

        /// <summary>
        /// Gets or sets a value indicating whether xml declaration should be omitted when saving.
        /// </summary>
        internal bool OmitXmlDeclaration
        {
            get { return omitXmlDeclaration; }
            set { omitXmlDeclaration = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether xmlns attribute output depends from associated tag name.
        /// </summary>
        internal bool XmlnsForHtmlOnly
        {
            get { return _xmlnsForHtmlOnly; }
            set { _xmlnsForHtmlOnly = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether namespace prefix should be removed for elements and attributes.
        /// </summary>
        internal bool RemovePrefixForEmptyNS
        {
            get { return _removePrefixForEmptyNS; }
            set { _removePrefixForEmptyNS = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether XHTML specific DOCTYPE string should be set explicitly.
        /// </summary>
        internal bool SetXHTMLDocType
        {
            get { return _setXHTMLDocType; }
            set { _setXHTMLDocType = value; }
        }

        /// <summary>
        /// Chooses XHTML 1.1 when true (the default) and XHTML 1.0 Transitional when false; it only
        /// matters when SetXHTMLDocType is on.
        /// </summary>
        internal bool IsStrictXHTMLDocType
        {
            get { return _setStrictXHTMLDocType; }
            set { _setStrictXHTMLDocType = value; }
        }
    }

    /// <summary>
    /// Reader that reports a warning for each repeated bookmark name on an anchor element.
    /// </summary>
    internal class XmlTextReaderExt : XmlTextReader
    {
        private List<string> _nameList;
        private AddValidationEventHandler _handler;

        public XmlTextReaderExt(TextReader input, AddValidationEventHandler handler)
            : base(input)
        {
            _nameList = new List<string>();
            _handler = handler;

            // Entities are expanded and all whitespace is kept, so the loaded text matches the
            // file.
            EntityHandling = EntityHandling.ExpandEntities;
            WhitespaceHandling = WhitespaceHandling.All;
            Normalization = true;
        }

        public override bool Read()
        {
            bool fRead = base.Read();
            // Anchor tags are matched in any case, and names are lowercased, so "Top" and "top"
            // count as the same bookmark.
            if (this.NodeType == XmlNodeType.Element && string.Compare(this.Name, "a", true) == 0)
            {
                string name = this.GetAttribute("name");
                if (!string.IsNullOrEmpty(name))
                {
                    name = name.ToLowerInvariant();
                    // Only the second and later uses of a name are reported; the first is
                    // recorded. Empty or missing names are never tracked.
                    if (_nameList.Contains(name))
                        _AddValidationEvent(name);
                    else
                        _nameList.Add(name);
                }
            }
            return fRead;
        }

        private void _AddValidationEvent(string name)
        {
            if (_handler != null)
            {
                // The exception is built only to carry the message and the current reader position
                // to the handler; it is never thrown.
                XmlException ex = new XmlException(string.Format(StringResources.sBookmarkWithExistingNameValidateError, name), null, LineNumber, LinePosition);

                _handler(ValidateErrorType.Warning, ex.Message, ex.LineNumber, ex.LinePosition);
            }
        }
    }

    /// <summary>
    /// XHTML file formatter class
    /// </summary>
    internal class XHTMLUtils
    {
        /// <summary>
        /// Loads XHTML document from file with default encoding (it calculated from content in file).
        /// </summary>
        /// <param name="fileName">File name to load a document from.</param>
        /// <returns>Loaded document.</returns>
        public static XmlDocument LoadDocument(string fileName)
        {
            return LoadDocument(fileName, GetEncoding(fileName));
        }

        /// <summary>
        /// Loads XHTML document from file with custom encoding.
        /// </summary>
        /// <param name="fileName">File name to load a document from.</param>
        /// <param name="encoding">Specific encoding to open a file.</param>
        /// <returns>Loaded document.</returns>
        public static XmlDocument LoadDocument(string fileName, Encoding encoding)
        {
            XmlDocument doc = new XmlDocument();

            // A null encoding falls back to detecting it from the meta tag in the file.
            LoadDocument(doc, fileName, encoding ?? GetEncoding(fileName));

            return doc;
        }

        /// <summary>
        /// Loads XHTML document from file into provided document with automatic detection of encoding for it.
        /// </summary>
        /// <param name="doc">Target document.</param>
        /// <param name="fileName">Source file to load from.</param>
        public static void LoadDocument(XmlDocument doc, string fileName)
        {
            LoadDocument(doc, fileName, GetEncoding(fileName));
        }

        /// <summary>
        /// Loads XHTML document from file into provided document with specified encoding.
        /// </summary>
        /// <param name="doc">Target document.</param>
        /// <param name="fileName">Source file to load from.</param>
        /// <param name="encoding">Specific encoding to open a file.</param>
        public static void LoadDocument(XmlDocument doc, string fileName, Encoding encoding)
        {
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(fileName, encoding);
                // Any failure during loading is passed on to the caller.
                doc.Load(sr);

                sr.Close();
                sr = null;
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Saves XHTML document into file with specified encoding.
        /// </summary>
        /// <param name="doc">Document to save.</param>
        /// <param name="fileName">File name to save to.</param>
        /// <param name="encoding">Desired encoding to save file.</param>
        /// <returns>Returns false if cannot save document.</returns>
        public static bool SaveDocument(XmlDocument doc, string fileName, Encoding encoding)
        {
            // The declaration is written only if the document already starts with one, which keeps
            // a loaded file's form on save.
            bool needXmlTag = doc != null && doc.FirstChild != null && doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration;
            return XHTMLUtils.SaveDocument(doc, fileName, encoding, needXmlTag);
        }

        /// <summary>
        /// Saves XHTML document into file with specified encoding and xml tag existance.
        /// </summary>
        /// <param name="doc">Document to save.</param>
        /// <param name="fileName">File name to save to.</param>
        /// <param name="encoding">Desired encoding to save file.</param>
        /// <param name="needXmlTag">A value indicating whether XML spec tag should be stored when saving. If false then it will be skipped when saving.</param>
        /// <returns>Returns false if cannot save document.</returns>
        public static bool SaveDocument(XmlDocument doc, string fileName, Encoding encoding, bool needXmlTag)
        {
   
            // Opening the file can throw before the try, and a failed save throws rather than
            // returning false; false is only seen if Close fails after the flag is set.
            XmlTextWriterExt xtw = new XmlTextWriterExt(fileName, encoding);
            xtw.OmitXmlDeclaration = !needXmlTag;
            bool fRes = false;
            try
            {
                doc.Save(xtw);
                // should be flushed in any case when save ok
                xtw.Flush();
                fRes = true;
            }
            finally
            {
                xtw.Close();
            }

            return fRes;
        }

        /// <summary>
        /// Tries to extract an encoding from file.
        /// </summary>
        /// <param name="fileName">File name to find an encoding from.</param>
        /// <returns>Encoding for the file.</returns>
        public static Encoding GetEncoding(string fileName)
        {
            StreamReader sr = null;
            try
            {
                // The whole file is read with the system default encoding just to find the meta
                // tag; the charset name is ASCII, so this is enough to read it.
                sr = new StreamReader(fileName, Encoding.Default);
                string filestr = sr.ReadToEnd();
                sr.Close();
                sr = null;

                return GetEncodingFromText(filestr);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Tries to extract an encoding from text.
        /// </summary>
        /// <param name="text">Text to get encoding from.</param>
        /// <returns>Returns an encoding got from text string, Encoding.Default otherwise.</returns>
        public static Encoding GetEncodingFromText(string text)
        {
            return GetEncodingFromText(text, false);
        }
        /// <summary>
        /// Tries to extract an encoding from text.
        /// </summary>
        /// <param name="text">Text to get encoding from.</param>
        /// <param name="ignoreBOM">Controls what to return for UTF-8 encoding: UTF8Encoding class with or without BOM</param>
        /// <returns>Returns an encoding got from text string, Encoding.Default otherwise.</returns>
        static public Encoding GetEncodingFromText(string text, bool ignoreBOM)
        {
            Encoding enc = Encoding.Default;
            // Matches a META tag whose content attribute holds a charset value, ending at a
            // semicolon or closing quote, e.g. content="text/html; charset=utf-8" gives "utf-8".
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("<META\\s*[^>]{1,}content\\s*=\\s*\"[^>]{1,}charset\\s*=(?<charset>[^;\"]{1,})[;\"][^>]*>", System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match = re.Match(text);
            if (match.Success)
            {
                
                try
                {
                    // An unknown charset name throws here and the catch leaves the system default
                    // encoding in place.
                    int codePage = Encoding.GetEncoding(match.Groups["charset"].Captures[0].Value).CodePage;
                    
                    // Code page 65001 is UTF-8; with ignoreBOM set, an encoder that writes no
                    // byte-order mark is returned.
                    if ((65001 == codePage) && ignoreBOM)
                    {
                        enc = new UTF8Encoding(false);
                    }
                    else
                    {
                        enc = NumberEntityEncoderFallback.GetEncoding(codePage);
                    }
                }
                catch
                {
                }
            }

            return enc;
        }
    }


}
