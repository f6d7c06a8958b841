using System.IO;
using System.Xml;
using System.Text;

namespace Presentation.Win.Xhtml
{
    /// <summary>
    /// The custom writer for XhtmlConvert.;
    /// </summary>
    internal class XhtmlWriter : XmlTextWriter
    {
        #region Fields

        /// <summary>
        /// Both flags default to false, so the writer behaves like a plain XmlTextWriter until they
        /// are set.
        /// </summary>
        private bool suppressXmlDeclaration = false;
        private bool hack = false; // skip adding namespace declarations
        private bool toAddEmptyNamespace = false;
        private bool toWriteRawHtml = false;
        private bool skipText = false;
        private string lastElementName = null;
        private bool toWriteXhtmlHeader = true;
        #endregion

        #region ** inheritance
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="url">writer url</param>
        /// <param name="enc">text encoding</param>
        public XhtmlWriter(string url, Encoding enc) : base(url,enc) {}

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="txtWriter">the text writer</param>
        public XhtmlWriter(TextWriter txtWriter) : base(txtWriter) {}

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="stream">the stream</param>
        /// <param name="enc">the encoding</param>
        public XhtmlWriter(Stream stream, Encoding enc) : base(stream, enc) {}

        /// <summary>
        /// override the WriteDocType to generate xhtml document type
        /// </summary>
        /// <param name="dtdname">the html</param>
        /// <param name="publicid">the public id of the dtd</param>
        /// <param name="systemid">the system id of the dtd</param>
        /// <param name="internalsubset">the internal subset</param>
        public override void WriteDocType(string dtdname, string publicid, string systemid, string internalsubset)
        {
            if (toWriteRawHtml)
            {
                // Defaults to true, so XHTML 1.1 is written unless SetUseXhtml11(false) selects
                // XHTML 1.0 Transitional.
                if (toWriteXhtmlHeader)
                {
                    // With the XHTML doctype flag set, the caller's dtdname, publicid, systemid
                    // and internal subset are ignored and a fixed XHTML doctype is written in
                    // their place.
                    base.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN", "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
                }
                else
                {
                    base.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
                }
            }
            else
            {
                base.WriteDocType(dtdname, publicid, systemid, internalsubset);
            }
        }
        /// <summary>
        /// Writes the XML declaration unless it is suppressed.
        /// </summary>
        public override void WriteStartDocument()
        {
            // When suppressed, no XML declaration is written at all, for both overloads.
            if (!suppressXmlDeclaration)
                base.WriteStartDocument();
        }

        /// <summary>
        /// Writes the XML declaration unless it is suppressed.
        /// </summary>
        /// <param name="bStandAlone">bStandAlone</param>
        public override void WriteStartDocument(bool bStandAlone)
        {
			if (!suppressXmlDeclaration)
                base.WriteStartDocument(bStandAlone);
        }

        /// <summary>
        /// override the WriteStartAttribute to skip namespace declarations and clear the prefix of attributes without namespace;
        /// </summary>
        /// <param name="prefix">The namespace prefix of the attribute.</param>
        /// <param name="localName">The local name of the attribute</param>
        /// <param name="ns">The namespace URI for the attribute. </param>
        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            // Drops xmlns attributes on every element except the one last started as "html", so
            // only the root keeps its namespace declaration; lastElementName is set in
            // WriteStartElement, which runs before the element's attributes.
            if (hack && localName == "xmlns" && lastElementName != "html")
			{
				// skipText stays set until the matching WriteEndAttribute, so the attribute value
				// passed through WriteString is swallowed with it.
				skipText = true;
				return;
			}

            // An empty namespace with a non-empty prefix would otherwise write a prefixed name
            // that no namespace declaration backs; the prefix is cleared instead.
            if (toAddEmptyNamespace && ns=="" && prefix != "")
				prefix = "";
            base.WriteStartAttribute(prefix, localName, ns);
        }

        /// <summary>
        /// override the WriteString to skip the value of a skipped attribute;
        /// </summary>
        /// <param name="text">The text to write.</param>
        public override void WriteString(string text)
        {
            // Any WriteString call made while an xmlns attribute is being skipped is dropped, not
            // only attribute text.
            if (!skipText)
            {
                base.WriteString(text);
            }
        }

        /// <summary>
        /// override write end attribute
        /// </summary>
        public override void WriteEndAttribute()
        {
			// Ends a skipped attribute without calling the base writer, which never saw its start,
			// and clears the flag for the next attribute.
			if (skipText)
			{
				skipText = false;
				return;
			}
			base.WriteEndAttribute();
		}
        /// <summary>
        /// override method WriteStartElement to clear the prefix of elements without namespace;
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="localName"></param>
        /// <param name="ns"></param>
        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            if (toAddEmptyNamespace && ns=="" && prefix != "")
                prefix = "";

			// Recorded for WriteStartAttribute, which compares it against "html" to decide whether
			// an xmlns attribute may be written.
			lastElementName = localName;
			base.WriteStartElement (prefix, localName, ns);
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Gets the flag of suppressing the xml declaration tag
        /// </summary>
        internal bool GetSuppressDeclaration()
        {
            return suppressXmlDeclaration;
        }

        /// <summary>
        /// Sets the flag of suppressing the xml declaration tag
        /// </summary>
        internal void SetSuppressDeclaration(bool value)
        {
            suppressXmlDeclaration = value;
        }

        /// <summary>
        /// Gets the flag of skipping namespace declarations
        /// </summary>
        internal bool GetStripXmlns()
        {
            return hack;
        }

        /// <summary>
        /// Sets the flag of skipping namespace declarations
        /// </summary>
        internal void SetStripXmlns(bool value)
        {
            hack = value;
        }

        /// <summary>
        /// Gets the flag of clearing prefixes without namespace
        /// </summary>
		internal bool GetClearEmptyNamespace()
		{
			return toAddEmptyNamespace;
		}

        /// <summary>
        /// Sets the flag of clearing prefixes without namespace
        /// </summary>
		internal void SetClearEmptyNamespace(bool value)
		{
			toAddEmptyNamespace = value;
		}

        /// <summary>
        /// Gets the flag to write the xhtml doc type
        /// </summary>
        internal bool GetXhtmlDoctype()
        {
            return toWriteRawHtml;
        }

        /// <summary>
        /// Sets the flag to write the xhtml doc type
        /// </summary>
        internal void SetXhtmlDoctype(bool value)
        {
            toWriteRawHtml = value;
        }

        /// <summary>
        /// Gets the flag to write the XHTML 1.1 doc type instead of XHTML 1.0 Transitional
        /// </summary>
        internal bool GetUseXhtml11()
        {
            return toWriteXhtmlHeader;
        }

        /// <summary>
        /// Sets the flag to write the XHTML 1.1 doc type instead of XHTML 1.0 Transitional
        /// </summary>
        internal void SetUseXhtml11(bool value)
        {
            toWriteXhtmlHeader = value;
        }
        #endregion

    }
}
