/*
 * Writes XML with optional HTML-oriented rewrites switched on by flags set before writing: any
 * DOCTYPE replaced by an XHTML 1.1 or 1.0 Transitional one, the XML declaration suppressed, xmlns
 * attributes dropped on elements other than html, and prefixes stripped from names with an empty
 * namespace. Dropping an attribute relies on the call order start attribute, its strings, end
 * attribute, with _skip carried between those calls.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Win.Xhtml
{
	internal class XmlTextWriterExt : XmlTextWriter
	{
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
			if (_setXHTMLDocType)
			{
				if (_isStrictXHTMLDocType)
					base.WriteDocType("html", "-//W3C//DTD XHTML 1.1//EN", "http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd", null);
				else
					base.WriteDocType("html", "-//W3C//DTD XHTML 1.0 Transitional//EN", "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", null);
				return;
			}
            base.WriteDocType(name, pubid, sysid, subset);
		}

		public override void WriteStartDocument()
		{
			if (!_omitXmlDeclaration)
				base.WriteStartDocument();
		}
		public override void WriteStartDocument(bool standalone)
		{
			if (!_omitXmlDeclaration)
				base.WriteStartDocument(standalone);
		}

		public override void WriteStartAttribute(string prefix, string localName, string ns)
		{
            // _currElement holds the last element started, which owns the attribute being written,
            // so an xmlns on html is kept.
            if (_xmlnsForHtmlOnly && localName == "xmlns" && _currElement != "html")
            {
                _skip = true;
                return;
            }
			if (_removePrefixForEmptyNS && ns == "" && prefix != "")
				prefix = "";
			base.WriteStartAttribute(prefix, localName, ns);
		}

		public override void WriteString(string text)
		{
            // Text of a skipped attribute is discarded; WriteEndAttribute then clears the flag so
            // later text is written again.
            if (!_skip)
                base.WriteString(text);
		}

        public override void WriteEndAttribute()
        {
            if (_skip)
            {
                _skip = false;
                return;
            }
            base.WriteEndAttribute();
        }

		public override void WriteStartElement(string prefix, string localName, string ns)
		{
			if (_removePrefixForEmptyNS && ns == "" && prefix != "")
				prefix = "";
            _currElement = localName;
			base.WriteStartElement(prefix, localName, ns);
		}

        internal bool OmitXmlDeclaration { get { return _omitXmlDeclaration; } set { _omitXmlDeclaration = value; } }
        internal bool XmlnsForHtmlOnly { get { return _xmlnsForHtmlOnly; } set { _xmlnsForHtmlOnly = value; } }
        internal bool RemovePrefixForEmptyNS { get { return _removePrefixForEmptyNS; } set { _removePrefixForEmptyNS = value; } }
        internal bool SetXHTMLDocType { get { return _setXHTMLDocType; } set { _setXHTMLDocType = value; } }
        internal bool IsStrictXHTMLDocType { get { return _isStrictXHTMLDocType; } set { _isStrictXHTMLDocType = value; } }

        private bool _omitXmlDeclaration, _xmlnsForHtmlOnly, _removePrefixForEmptyNS, _setXHTMLDocType, _skip;
        private string _currElement;
        /// <summary>
        /// Strict is the default, so turning on SetXHTMLDocType alone gives the XHTML 1.1 doctype.
        /// </summary>
        private bool _isStrictXHTMLDocType = true;
    }
}
