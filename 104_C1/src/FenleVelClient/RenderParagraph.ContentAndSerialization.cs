#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Text;
using C1.FenleVelClient.Scripting;
using C1.FenleVelClient.NativeSerialization;

using SmartAssembly.Attributes;
#endregion

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    internal class RenderParagraph : RenderTextBase
    {
        #region Ctors

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default parameters: font, color and horizonal align.
        /// </summary>
        public RenderParagraph()
          : this((C1PrintDocument) null)
        {
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default color and horizonal align.
        /// </summary>
        /// <param name="style">Very object style</param>
        public RenderParagraph(Style style)
          : this((C1PrintDocument) null, style)
        {
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default color and horizonal align.
        /// </summary>
        /// <param name="font">Font object</param>
        public RenderParagraph(Font font)
          : this((C1PrintDocument) null, font)
        {
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default horizonal align.
        /// </summary>
        /// <param name="font">Font object</param>
        /// <param name="foreColor">Foreground color</param>
        public RenderParagraph(Font font, Color foreColor)
          : this((C1PrintDocument) null, font, foreColor)
        {
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class.
        /// </summary>
        /// <param name="font">Font object</param>
        /// <param name="foreColor">Foreground color</param>
        /// <param name="horzAlign">Horizonal align for printing</param>
        public RenderParagraph(Font font, Color foreColor, AlignHorzEnum horzAlign)
          : this((C1PrintDocument) null, font, foreColor, horzAlign)
        {
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default foreground color.
        /// </summary>
        /// <param name="font">Font object</param>
        /// <param name="horzAlign">Horizonal align for printing</param>
        public RenderParagraph(Font font, AlignHorzEnum horzAlign)
          : this((C1PrintDocument) null, font, horzAlign)
        {
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default font and foreground color.
        /// </summary>
        /// <param name="horzAlign">Horizonal align for printing</param>
        public RenderParagraph(AlignHorzEnum horzAlign)
          : this((C1PrintDocument) null, horzAlign)
        {
        }

        /// <summary>
        /// Construct new instance of the RenderParagraph class with default font, foreground color and horizonal align.
        /// </summary>
        /// <param name="doc">Parent document</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc)
          : base(doc)
        {
        }

        /// <summary>
        /// Construct new instance of the RenderParagraph class with default color and horizonal align.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="style">Very object style</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc, Style style)
          : this(doc)
        {
            // A null style leaves the defaults set by the base constructor; only non-inherited
            // properties of the given style are copied, so inherited values still come from the
            // parent.
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default color and horizonal align.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="font">Font object</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc, Font font)
          : this(doc)
        {
            // A null font keeps the default font rather than clearing it.
            if (font != null)
                Style.Font = font;
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default horizonal align.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="font">Font object</param>
        /// <param name="foreColor">Foreground color</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc, Font font, Color foreColor)
          : this(doc, font)
        {
            // The color is always applied, since Color is a value type and has no null case.
            Style.TextColor = foreColor;
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="font">Font object</param>
        /// <param name="foreColor">Foreground color</param>
        /// <param name="horzAlign">Horizonal align for printing</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc, Font font, Color foreColor, AlignHorzEnum horzAlign)
          : this(doc, font, foreColor)
        {
            Style.TextAlignHorz = horzAlign;
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default foreground color.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="font">Font object</param>
        /// <param name="horzAlign">Horizonal align for printing</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc, Font font, AlignHorzEnum horzAlign)
          : this(doc, font)
        {
            Style.TextAlignHorz = horzAlign;
        }

        /// <summary>
        /// Construct a new instance of RenderParagraph class with default font and foreground color.
        /// </summary>
        /// <param name="doc">Parent document</param>
        /// <param name="horzAlign">Horizonal align for printing</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument doc, AlignHorzEnum horzAlign)
          : this(doc)
        {
            Style.TextAlignHorz = horzAlign;
        }

        #endregion

        #region Serialization
        /// <summary>
        /// The base properties are written first, then the content under id 2001; Deserialize must
        /// recognise the same id.
        /// </summary>
        internal override void Serialize(NSOWriter xr)
        {
            base.Serialize(xr);

            xr.WriteObjectCollection(2001, _content,
                NS_ParagraphObjectSerializer.Instance, false);
        }

        internal override void Deserialize(NSOReader xr)
        {
            // Each call reads a single property header and handles one property. Ids other than
            // 2001 go to the base class, so base properties still load in any order.
            int propID = xr.ReadPropHeader();
            switch (propID)
            {
                // The current collection is passed in, so the reader may fill it instead of
                // allocating a new one.
                case 2001: _content = (ParagraphObjectCollection) xr.ReadObjectCollection(
                                                                      _content, NS_ParagraphObjectSerializer.Instance, typeof (ParagraphObjectCollection)); break;
                default: base.NS_DeserializeProp(xr); break;
            }
        }
        #endregion

        #region Tree layout

        /// <summary>
        /// Only an empty paragraph bound to the same document is created here. The text pieces are
        /// not copied in this method; CopyFrom handles them.
        /// </summary>
        protected override RenderObject Clone()
        {
            return new RenderParagraph(Document);
        }

        internal override void Render(C1PrintDocument.OwnerDocumentChangedEventArgs e)
        {
            base.Render(e);

            // HasContent is checked first so that reading Content does not create an empty
            // collection just to loop over it.
            if (HasContent)
                foreach (ParagraphObject po in Content)
                    po.OnNewOwnerDocumentChanged(e);
        }

        public override void CopyFrom(RenderObject source, bool createChildren, bool assignStyle, bool assignProps, bool assignScript, bool cloneName, bool keepSnapshotInfo)
        {
            base.CopyFrom(source, createChildren, assignStyle, assignProps, assignScript, cloneName, keepSnapshotInfo);

            // A source of another type copies only the base state and leaves this paragraph's
            // content unchanged.
            RenderParagraph src = source as RenderParagraph;
            if (src != null)
            {
                // When the source has no pieces, the field is reset to null rather than cleared,
                // so HasContent stays false and no stale pieces remain.
                if (src.HasContent)
                    Content.AssignCollectionFrom(src.Content);
                else
                    _content = null;
            }
        }
        #endregion

        #region Public API

        /// <summary>
        /// Gets a collection of simple objects that are the content of a paragraph.
        /// </summary>
        public ParagraphObjectCollection Content
        {
            get
            {
                // The collection is created on first access. Callers that only need to test for
                // content should use HasContent, which never allocates.
                if (_content == null)
                    _content = new ParagraphObjectCollection(this);

                return _content;
            }
        }

        /// <summary>
        /// Returns a value indicating whether Content collection is not empty.
        /// </summary>
        public bool HasContent
        {
            // Returns false both when no collection exists and when the collection is empty.
            get { return _content != null && _content.Count > 0; }
        }

        /// <summary>
        /// Get a value indicating whether the object has any text.
        /// </summary>
        public override bool HasText2
        {
            get { return HasContent; }
        }

        /// <summary>
        /// Gets a text length of the object to print.
        /// </summary>
        public override int TextLength2
        {
            get
            {
                int retVal = 0;
                // An empty paragraph has length 0 and leaves _content unallocated.
                if (HasContent)
                {
                    // This sums the length of every piece, not only text pieces. It can therefore
                    // differ from Text.Length: for example, text "ab" plus a non-text piece of
                    // length 1 gives 3 here but 2 for Text.
                    foreach (ParagraphObject po in _content)
                        retVal += po.TextLength;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Gets or sets a text of the paragraph.
        /// </summary>
        /// <remarks>
        /// The Text setter clears the object's content and adds new text to the content.
        /// </remarks>
        public string Text
        {
            get
            {
                if (!HasContent)
                    return string.Empty;
                StringBuilder sb = new StringBuilder();
                foreach (ParagraphObject po in _content)
                {
                    // Pieces that are not ParagraphText add nothing to the returned string.
                    ParagraphText pt = po as ParagraphText;
                    if (pt != null)
                        sb.Append(pt.Text);
                }
                return sb.ToString();
            }
            set
            {
                // Null and "" both drop the collection, so HasContent becomes false and the getter
                // returns string.Empty.
                if (value == null || value.Length == 0)
                {
                    _content = null;
                }
                else
                {
                    // The old pieces, including any non-text ones, are removed before the new text
                    // is added, so the result is a single text run.
                    Content.Clear();
                    Content.AddText(value);
                }
            }
        }
        #endregion

        #region fields
        private ParagraphObjectCollection _content;
        #endregion
    }
}
