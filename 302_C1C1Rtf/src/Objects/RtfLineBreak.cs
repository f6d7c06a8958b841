/*
 * Represents a line break that may stand in a paragraph's content. Its RTF form depends on
 * placement, while its WordprocessingML 2003 form is always a text-wrapping w:br with clear set to
 * all. Reading consumes nothing.
 */
using System.Xml;

namespace C1.C1Rtf.Objects
{
    public class RtfLineBreak : RtfBreak, IParagraphContent, IContent
    {
        #region ** object creator

        public RtfLineBreak()
        {
        }

        internal RtfLineBreak(RtfObject owner)
            : base(owner)
        {
        }

        #endregion

        #region ** object operations

        internal override void Read(RtfReader reader)
        {
        }

        /// <summary>
        /// ParagraphOwner stops its upward search at a cell or section, so a break inside a cell
        /// but outside any paragraph within that cell writes \par.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            // Inside a paragraph this is a soft line break. Otherwise a
            // paragraph mark is written.
            if (this.ParagraphOwner != null)
                writer.WriteName("line");
            else
                writer.WriteName("par");
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            var wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", wordNS);
            writer.WriteAttributeString("w", "type", wordNS, "text-wrapping");
            writer.WriteAttributeString("w", "clear", wordNS, "all");
            writer.WriteEndElement();
        }

        #endregion
    }
}
