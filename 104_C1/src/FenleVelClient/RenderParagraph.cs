using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;         // PrintDocument, PaperSize and PaperSource
using System.Xml.Serialization;
using System.Text;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents a paragraph (block) with different text elements (ParagraphObject):
	/// ParagraphText, ParagraphTab and ParagraphLine.
	/// Each element can have its own style; all elements share the same paragraph style.
	/// Paragraph can have alignment; for aligned paragraph all the lines are horizontaly
	/// aligned; last line in paragraph represents horizontal alignment.
	/// </summary>
	[DoNotObfuscate]
	internal class RenderParagraph : RenderTextBase
	{
		// serializable fields
		[XmlElement("Content")]
		[Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
		[Serialization.C1CollectionSerialization(false, true)]
		private ParagraphObjectCollection _content;

		// serializable property values
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 2001;
		/// <summary>
		/// Ids start at 2001 to stay clear of the ids 1001 and up used by RenderTextBase.
		/// </summary>
		private const int c_pidContent = c_pidFirst;
		
		//-------------------------------------------------------------------
		#region ** constructors
		/// <summary>
		/// Initializes a new instance of the RenderParagraph.
		/// </summary>
		public RenderParagraph() : this((C1PrintDocument) null)
        {
        }
		/// <summary>
		/// Constructs RenderParagraph with a given style.
		/// </summary>
		/// <param name="style">Style object.</param>
		public RenderParagraph(Style style) : this((C1PrintDocument)null, style)
		{}
		/// <summary>
		/// Constructs RenderParagraph with a given text font.
		/// </summary>
		/// <param name="font">Text font.</param>
		public RenderParagraph(Font font) : this((C1PrintDocument)null, font)
		{}
		/// <summary>
		/// Constructs RenderParagraph with a given text font and color.
		/// </summary>
		/// <param name="font">Text font.</param>
		/// <param name="textColor">Text color.</param>
		public RenderParagraph(Font font, Color textColor) : this((C1PrintDocument) null, font, textColor)
		{}
		/// <summary>
		/// Constructs RenderParagraph with a given text font and color and 
		/// with a given horizontal alignment.
		/// </summary>
		/// <param name="font">Text font.</param>
		/// <param name="textColor">Text color.</param>
		/// <param name="horzAlign">Horisontal alignment.</param>
		public RenderParagraph(Font font, Color textColor, AlignHorzEnum horzAlign) : this((C1PrintDocument) null, font, textColor, horzAlign)
		{}
		/// <summary>
		/// Constructs RenderParagraph with a given text font 
		/// and with a given horizontal alignment.
		/// </summary>
		/// <param name="font">Text font.</param>
		/// <param name="horzAlign">Horizontal alignment.</param>
		public RenderParagraph(Font font, AlignHorzEnum horzAlign) : this((C1PrintDocument) null, font, horzAlign)
		{}
		/// <summary>
		/// Constructs RenderParagraph with a given horizontal alignment.
		/// </summary>
		/// <param name="horzAlign">Horisontal alignment.</param>
		public RenderParagraph(AlignHorzEnum horzAlign) : this((C1PrintDocument) null, horzAlign)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderParagraph(C1PrintDocument document) : base(document)
        {
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Style style) : this(document)
		{
            // Copies only values set directly on the given style, not ones it inherits.
            if (style != null) this.Style.AssignNonInheritedFrom(style);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font) : this(document)
		{
            if (font != null) this.Style.Font = font;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, Color textColor) : this(document, font)
		{
            this.Style.TextColor = textColor;
        }
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, Color textColor, AlignHorzEnum horzAlign) : this(document, font, textColor)
		{
			this.Style.TextAlignHorz = horzAlign;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, Font font, AlignHorzEnum horzAlign)  : this(document, font)
		{
			this.Style.TextAlignHorz = horzAlign;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderParagraph(C1PrintDocument document, AlignHorzEnum horzAlign) : this(document)
		{
			this.Style.TextAlignHorz = horzAlign;
        }
        /// <summary>
        /// Writes object data to serialized information.
        /// </summary>
        /// <param name="writer"></param>
        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);
			// An empty or null content list is not written, and reads back as null.
			writer.WriteListPropIfNotEmpty(c_pidContent, _content, NativeSerialization.OwnedCollectionBaseSerializer.Instance, false);
        }
        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            int pid = reader.PropId;
            if (pid == c_pidContent)
            {
                // Passing the current collection lets the reader fill it in place when it exists.
                _content = (ParagraphObjectCollection)reader.ReadObject(_content, NativeSerialization.OwnedCollectionBaseSerializer.Instance, typeof(ParagraphObjectCollection));
            }
            else
            {
                base.NS_DeserializeProp(reader);
            }
        }
		#endregion
		
		//-------------------------------------------------------------------
		#region Full-weight object implementation
		/// <summary>
		/// Creates RenderParagraph object of the same type (as this object).
		/// </summary>
		protected override RenderObject CreateSame()
		{
            return new RenderParagraph(Document);
        }

        internal override void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            base.GetFonts(fonts);
            // HasContent guards against creating an empty collection just to enumerate it.
            if (HasContent) foreach (ParagraphObject po in _content) po.GetFonts(fonts);
        }

        /// <summary>
		/// Assigns the object from source.
		/// </summary>
		/// <param name="source">The source objects to assign from.</param>
		/// <param name="assignDataBinding">Copy all kind of data binding.</param>
		/// <param name="assignChildren">Copy all children along the properties.</param>
		/// <param name="assignAnchors">Copy all anchors along the properties.</param>
		/// <param name="assignHyperlink">Copy Hyperlink value.</param>
		/// <param name="assignName">Copy Name value.</param>
		/// <param name="assignStyle">Copy Style value.</param>
		public override void AssignFrom(RenderObject source, 
			bool assignDataBinding, 
			bool assignChildren, 
			bool assignAnchors, 
			bool assignHyperlink,
			bool assignName, 
			bool assignStyle)
		{
			base.AssignFrom(source,
				assignDataBinding,
				assignChildren,
				assignAnchors,
				assignHyperlink,
				assignName,
				assignStyle);

			// assignment
            RenderParagraph rp = source as RenderParagraph;
			if (null != rp)
			{
                if (rp.HasContent)
                {
					// The Content getter creates our collection if needed, so assignment always
					// has a target.
					Content.AssignFrom(rp.Content);
                }
                else
                {
					// An empty source resets content to null instead of clearing a collection,
					// matching a new object.
					_content = null;
                }
			}
		}
		#endregion
		
		#region full-weight properties

		/// <summary>
		/// Content of the paragraph: collection of ParagraphObjects.
		/// </summary>
		public ParagraphObjectCollection Content
		{
			get
			{
                // Lazily created so paragraphs without content carry no collection.
                if (_content == null) _content = new ParagraphObjectCollection(this);
                return _content;
			}
		}
        /// <summary>
        /// Indicates whether Content property contains something.
        /// </summary>
		public bool HasContent
		{
			get
			{
                // An allocated but empty collection still counts as no content.
                return _content != null && _content.Count > 0;
			}
		}

        #region RenderTextBase members

        /// <summary>
        /// Indicates whether object has some text.
        /// </summary>
        public override bool HasText
        {
            get
            {
                return HasContent;
            }
        }
		
		/// <summary>
        /// Indicates length of text.
        /// </summary>
        /// <remarks>
        /// Length of paragraph is a summ of of length of paragraph content elements.
        /// When paragraph have no content, its length is 0.
        /// </remarks>
        public override int TextLength
        {
            get
            {
                int n = 0;
                if (HasContent)
                {
					foreach (ParagraphObject po in _content)
					{
                        n += po.TextLength;
					}
                }
                return n;
            }
        }

        #endregion

        /// <summary>
        /// Paragraph text. Getting this property return the whole paragraph text
        /// as it's defined in the content property, by combining all its contents 
        /// (the ParagraphText parts only and in the order they are written). 
        /// Setting this property erases all the current content 
        /// and creates a new single content item with a given text.
        /// </summary>
        public string Text
        {
            get
            {
                // Only ParagraphText parts contribute; tabs and other elements add nothing, so
                // "a", tab, "b" returns "ab".
                if (!HasContent) return string.Empty;
                StringBuilder sb = new StringBuilder();
                foreach (ParagraphObject po in _content)
                {
                    ParagraphText pt = po as ParagraphText;
                    if (pt != null)
                    {
                        sb.Append(pt.Text);
                    }
                }
                return sb.ToString();
            }
            set
            {
                // Null or empty text removes the collection entirely, so HasContent becomes false.
                if (value == null || value.Length == 0)
                {
                    _content = null;
                    return;
                }

                // Replaces all existing elements, including tabs, with a single text element.
                Content.Clear();
                Content.AddText(value);
            }
        }
		#endregion
    } // RenderParagraph class
} // C1.FenleVelClient
