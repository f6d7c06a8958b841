/*
 * Represents a page break. RTF output is the control word \page; WordprocessingML 2003 output is a
 * w:br element of type page. Neither Read method consumes input, so reading leaves the reader
 * where it was.
 */
using System.Xml;

namespace C1.C1Rtf.Objects
{
    public class RtfPageBreak : RtfBreak
    {
        #region ** object creator

        public RtfPageBreak()
        {
        }

        internal RtfPageBreak(RtfObject owner)
            : base(owner)
        {
        }

        #endregion

        #region ** object operations

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteName("page");
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            var wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", wordNS);
            writer.WriteAttributeString("w", "type", wordNS, "page");
            writer.WriteEndElement();
        }

        #endregion
    }
}
