using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using App.Attributes;
using App.Serialization;

namespace C1.FenleVelClient
{
    /// <summary>
    /// Represents a paragraph of text on the page.
    /// </summary>
    [Singleton]
    internal partial class RenderParagraph : RenderTextBase
    {
        /// <summary>
        /// Creates an instance of the RenderParagraph class with default style
        /// </summary>
        public RenderParagraph()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        public RenderParagraph(Style style)
            : this((C1PrintDocument)null, style)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        public RenderParagraph(Font font)
            : this((C1PrintDocument)null, font)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        public RenderParagraph(Font font, Color color)
            : this((C1PrintDocument)null, font, color)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        public RenderParagraph(Font font, Color color, AlignHorzEnum alignHorz)
            : this((C1PrintDocument)null, font, color, alignHorz)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        public RenderParagraph(Font font, AlignHorzEnum alignHorz)
            : this((C1PrintDocument)null, font, alignHorz)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        public RenderParagraph(AlignHorzEnum alignHorz)
            : this((C1PrintDocument)null, alignHorz)
        {
        }

        #region ** RenderParagraph internal

        /// <summary>
        /// Creates an instance of the RenderParagraph class with default style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document, Style style)
            : this(document)
        {
            // A null style leaves the default style in place.
            if (style != null)
            {
                // Only non-inherited values are copied, so inheritance from the parent still
                // applies.
                Style.AssignNonInheritedFrom(style);
            }
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document, Font font)
            : this(document)
        {
            // A null font keeps the inherited font. Overloads chained from here still set colour
            // and alignment.
            if (font != null)
            {
                Style.Font = font;
            }
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document, Font font, Color color)
            : this(document, font)
        {
            Style.TextColor = color;
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document, Font font, Color color, AlignHorzEnum alignHorz)
            : this(document, font, color)
        {
            Style.TextAlignHorz = alignHorz;
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document, Font font, AlignHorzEnum alignHorz)
            : this(document, font)
        {
            Style.TextAlignHorz = alignHorz;
        }

        /// <summary>
        /// Creates an instance of the RenderParagraph class with specified style
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document, AlignHorzEnum alignHorz)
            : this(document)
        {
            Style.TextAlignHorz = alignHorz;
        }
        #endregion

        #region ** RenderParagraph overrides
        /// <summary>
        /// Content is written under id 2001 and only when it is not empty, so an empty paragraph
        /// adds no field.
        /// </summary>
        internal override void WriteProperties(ObjectWriter writer)
        {
            base.WriteProperties(writer);
            // The id 2001 must match the one checked in ReadProperties, or saved content will not
            // load.
            writer.WriteFieldIfNotEmpty(2001, m_content, OwnedCollectionSerializer.Instance, false);
        }
        internal override void ReadProperties(ReaderBase reader)
        {
            // Only property 2001 is handled here; any other id goes to the base deserializer.
            int propId = reader.Flags();
            if (propId == 2001)
                m_content = (ParagraphObjectCollection)reader.ReadTypedObject(m_content, OwnedCollectionSerializer.Instance, typeof(ParagraphObjectCollection));
            else
                base.NS_DeserializeProp(reader);
        }

        /// <summary>
        /// Only the document is carried over; CopyFrom is expected to fill in the rest.
        /// </summary>
        protected override RenderObject CreateClone()
        {
            return new RenderParagraph(Document);
        }

        /// <summary>
        /// Base content is rendered first, then each content item in collection order.
        /// </summary>
        internal override void RenderContent(C1PrintDocument.PrintDocumentPart data)
        {
            base.RenderContent(data);
            if (HasContent)
            {
                foreach (ParagraphObject item in m_content)
                    item.a(data);
            }
        }

        /// <summary>
        /// When the source is not a paragraph, the content here is left unchanged.
        /// </summary>
        public override void CopyFrom(RenderObject source, bool D, bool E, bool F, bool G, bool H, bool I)
        {
            base.CopyFrom(source, D, E, F, G, H, I);
            RenderParagraph paragraph = source as RenderParagraph;
            if (paragraph != null)
            {
                // An empty source clears the content to null rather than copying an empty
                // collection, which keeps HasContent false.
                if (paragraph.HasContent)
                    Content.CopyFrom(paragraph.Content);
                else
                    m_content = null;
            }
        }
        #endregion

        #region Public API

        /// <summary>
        /// Gets the <see cref="ParagraphObjectCollection"/> object with content of this paragraph.
        /// </summary>
        public ParagraphObjectCollection Content
        {
            // The collection is created lazily on first access, so reading Content makes later
            // null checks fail.
            get
            {
                if (m_content == null)
                    m_content = new ParagraphObjectCollection(this);
                return m_content;
            }
        }

        /// <summary>
        /// Returns true when paragraph contains any content.
        /// </summary>
        public bool HasContent
        {
            // A collection that exists but is empty still counts as having no content.
            get
            {
                return (m_content != null) && (m_content.Count > 0);
            }
        }

        override public bool HasText
        {
            get
            {
                return HasContent;
            }
        }

        /// <summary>
        /// Sums every content item, including items that are not text, so it can be larger than
        /// Text.Length.
        /// </summary>
        override public int CalculateTextLength()
        {
            int textLength = 0;
            if (HasContent)
            {
                foreach (ParagraphObject po in m_content)
                    textLength += po.TextLength;
            }
            return textLength;
        }

        /// <summary>
        /// Gets or sets plain text of paragraph.
        /// </summary>
        public string Text
        {
            // Only ParagraphText items are joined; other content adds nothing to the result.
            get
            {
                if (!HasContent)
                    return string.Empty;
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (ParagraphObject po in m_content)
                    {
                        ParagraphText pText = po as ParagraphText;
                        if (pText != null)
                            sb.Append(pText.Text);
                    }
                    return sb.ToString();
                }
            }
            // Null or empty text releases the collection; any other value replaces all existing
            // content with a single text item.
            set
            {
                if (value == null || value.Length == 0)
                    m_content = null;
                else
                {
                    Content.Clear();
                    Content.AddText(value);
                }
            }
        }
        #endregion
    }
}
