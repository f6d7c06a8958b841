/*
 * Represents a column break. RTF output is the control word \column; WordprocessingML 2003 output
 * is a w:br element of type column. Neither Read method consumes input, so the break holds no data
 * beyond its type.
 */
using System.Xml;

namespace C1.C1Rtf.Objects
{
    public class RtfColumnBreak : RtfBreak
    {
        #region ** object creator

        public RtfColumnBreak()
        {
        }

        internal RtfColumnBreak(RtfObject owner)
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
            writer.WriteName("column");
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            var wordNS = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", wordNS);
            writer.WriteAttributeString("w", "type", wordNS, "column");
            writer.WriteEndElement();
        }

        #endregion
    }
}
