/*
 * Writes XML through XmlTextWriter with every element and attribute name lowercased. CDATA written
 * inside a script element is wrapped so that its markers sit behind JavaScript line comments.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Win.Xhtml
{
    internal class HtmlWriter : XmlTextWriter
    {
        /// <summary>
        /// Holds the lowercased name of the most recently started element. It is not reset when an
        /// element closes, so a CDATA write checks only the last start tag.
        /// </summary>
        private string _currElement = string.Empty;

        #region Ctor
        public HtmlWriter(TextWriter writer)
            : base(writer)
        {
        }

        public HtmlWriter(StringBuilder builder)
            : base(new StringWriter(builder))
        {
        }

        public HtmlWriter(Stream stream, Encoding enc)
            : base(stream, enc)
        {
        }

        public HtmlWriter(string fileName, Encoding enc)
            : base(new StreamWriter(fileName, false, enc))
        {
        }

        public HtmlWriter(string fileName)
            : this(fileName, Encoding.Default)
        {
        }
        #endregion

        #region Overrides
        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            _currElement = localName.ToLowerInvariant();
            base.WriteStartElement(prefix, _currElement, ns);
        }

        public override void WriteStartAttribute(string prefix, string localName, string ns)
        {
            base.WriteStartAttribute(prefix, localName.ToLowerInvariant(), ns);
        }

        public override void WriteCData(string text)
        {
            if (0 == string.Compare(_currElement, "script", true))
            {
                // Comment out the CDATA markers inside script tags.
                WriteRaw("\r\n//");
                // For the text x=1 the output is \r\n//<![CDATA[x=1\r\n//]]>, so both markers
                // follow // on their own lines.
                base.WriteCData(text + "\r\n//");
            }
            else
            {
                base.WriteCData(text);
            }
        }
        #endregion
    }
}
