using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Scrap.
    /// </summary>
    public abstract class RtfBreak : RtfObject, IDocumentContent
    {
        internal RtfBreak()
            : base()
        {
        }

        internal RtfBreak(RtfObject owner)
            : base(owner)
        {
        }
    }

    /// <summary>
    /// Page break inside a paragraph.
    /// </summary>
    public class RtfPageBreak : RtfBreak, IParagraphContent
    {
        public RtfPageBreak()
            : base()
        {
        }

        internal RtfPageBreak(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter generator)
        {
            generator.WriteName("page");
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            string wordMLNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", wordMLNamespace);
            writer.WriteAttributeString("w", "type", wordMLNamespace, "page");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
            // Plain text has no page concept, so a page break becomes a single newline.
            writer.WriteLine();
        }
    }

    /// <summary>
    /// Line or paragraph break inside a paragraph.
    /// </summary>
    public class RtfLineBreak : RtfBreak, IParagraphContent
    {
        public RtfLineBreak()
            : base()
        {
        }

        internal RtfLineBreak(RtfObject owner)
            : base(owner)
        {
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter generator)
        {
            // Inside a paragraph, in a table cell too, this writes a line break (\line).
            // Everywhere else it writes \par.
            if (this.ParagraphOwner != null)
                generator.WriteName("line");
            else
                generator.WriteName("par");
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            string wordMLNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", wordMLNamespace);
            // WordML has no separate line-break type here, so the break is written as
            // text-wrapping that clears both sides.
            writer.WriteAttributeString("w", "type", wordMLNamespace, "text-wrapping");
            writer.WriteAttributeString("w", "clear", wordMLNamespace, "all");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
            writer.WriteLine();
        }
    }

    /// <summary>
    /// Column break.
    /// </summary>
    public class RtfColumnBreak : RtfBreak
    {
        public RtfColumnBreak()
            : base()
        {
        }

        internal RtfColumnBreak(RtfObject owner)
            : base(owner)
        {
        }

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
            string wordMLNamespace = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "br", wordMLNamespace);
            writer.WriteAttributeString("w", "type", wordMLNamespace, "column");
            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        /// <summary>
        /// Plain-text output writes nothing for a column break.
        /// </summary>
        internal override void Write(TextWriter writer)
        {
        }
    }
}
