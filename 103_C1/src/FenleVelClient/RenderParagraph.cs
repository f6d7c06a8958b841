/*
 * Represents a render object whose content is a list of paragraph objects, that is, text runs and
 * inline images. The Content collection is created on first access with this paragraph as its
 * owner, so its items can reach the paragraph and its document; HasContent checks for items
 * without creating the collection. TextLength sums each item's length, while Text joins only the
 * text runs, so images count toward the length but not the string. Native serialization writes the
 * content list after the base properties. GetFonts gathers fonts from the base style and from each
 * item's inline style.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.FenleVelClient;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    class RenderParagraph : RenderTextBase {
        /// <summary>
        /// Set to a fixed 2001, not derived from the base constant.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal new const int c_pidFirst = 2001;

        /// <summary>
        /// Id 2001 carries the whole content list as a single property.
        /// </summary>
        const int c_pidContent = c_pidFirst;

        // PLEASE DON'T FORGET TO UPDATE GetFonts if you add something new

        [XmlElement( "Content" )]
        [C1TypeSerialization( C1TypeSerializationEnum.None )]
        [C1CollectionSerialization( false, true )]
        ParagraphObjectCollection _content;

        // for deserialization only
        public RenderParagraph()
            : this( (C1PrintDocument)null ) {
        }

        /// <summary>
        /// The document-less constructors pass a null document through to the matching document
        /// overload.
        /// </summary>
        public RenderParagraph( Style style )
            : this( (C1PrintDocument)null, style ) {
        }

        public RenderParagraph( Font font )
            : this( (C1PrintDocument)null, font ) {
        }

        public RenderParagraph( Font font, Color textColor )
            : this( (C1PrintDocument)null, font, textColor ) {
        }

        public RenderParagraph( Font font, Color textColor, AlignHorzEnum horzAlign )
            : this( (C1PrintDocument)null, font, textColor, horzAlign ) {
        }

        public RenderParagraph( Font font, AlignHorzEnum horzAlign )
            : this( (C1PrintDocument)null, font, horzAlign ) {
        }

        public RenderParagraph( AlignHorzEnum horzAlign )
            : this( (C1PrintDocument)null, horzAlign ) {
        }

        /// <summary>
        /// The document goes to the base class, and the content stays unallocated until first use.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document )
            : base( document ) {
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document, Style style )
            : this( document ) {
            // A null style keeps the paragraph's defaults.
            if ( style != null ) {
                this.Style.AssignNonInheritedFrom( style );
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document, Font font )
            : this( document ) {
            // A null font leaves Style.Font unchanged. The color and alignment overloads still set
            // their own values.
            if ( font != null ) {
                Style.Font = font;
            }
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document, Font font, Color textColor )
            : this( document, font ) {
            // The font constructor runs first, then the color is set on the same style.
            Style.TextColor = textColor;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document, Font font, Color textColor, AlignHorzEnum horzAlign )
            : this( document, font, textColor ) {
            // Alignment is applied after the font and color have been set.
            Style.TextAlignHorz = horzAlign;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document, Font font, AlignHorzEnum horzAlign )
            : this( document, font ) {
            Style.TextAlignHorz = horzAlign;
        }

        [EditorBrowsable( EditorBrowsableState.Never )]
        public RenderParagraph( C1PrintDocument document, AlignHorzEnum horzAlign )
            : this( document ) {
            Style.TextAlignHorz = horzAlign;
        }
        //-------------------------------------------------------------
        // NativeSerialization
        internal override void NS_Serialize( C1WriterBase writer ) {
            base.NS_Serialize( writer );

            // The content is written through OwnedCollectionBaseSerializer, and only when the list
            // is not empty. A null or empty _content writes no content property.
            writer.WriteListPropIfNotEmpty( c_pidContent, _content, OwnedCollectionBaseSerializer.Instance, false );
        }

        internal override void NS_DeserializeProp( C1ReaderBase reader ) {
            int id = reader.PropId;

            switch ( id ) {
            case c_pidContent:
                // Reads into the existing _content, or builds a new ParagraphObjectCollection when
                // it is null.
                _content = (ParagraphObjectCollection)reader.ReadObject( _content, OwnedCollectionBaseSerializer.Instance, typeof( ParagraphObjectCollection ) );
                break;

            default:
                base.NS_DeserializeProp( reader );
                break;
            }
        }

        //---------------------------------------------------------
        // RenderObject Overrides
        protected override RenderObject CreateSame() {
            // The copy is created in the same document. AssignFrom then fills it in.
            return new RenderParagraph( Document );
        }

        /// <internalonly/>
        internal override void GetFonts( C1PrintDocument.UniqueFonts fonts ) {
            base.GetFonts( fonts );

            // Checking HasContent first avoids creating an empty collection just to walk it.
            if ( HasContent ) {
                foreach ( ParagraphObject paragraphObject in Content ) {
                    paragraphObject.GetFonts( fonts );
                }
            }
        }

        public override void AssignFrom(
            RenderObject source,
            bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName,
            bool assignStyle ) {
            base.AssignFrom( source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle );

            // NOTE: must have same class, or derived
            RenderParagraph src = source as RenderParagraph;

            if ( src != null ) {
                // Copies the source's items into this paragraph's own collection, creating it if
                // needed. A source with no items drops this collection to null instead.
                if ( src.HasContent ) {
                    this.Content.AssignFrom( src.Content );
                } else {
                    _content = null;
                }
            }
        }
        //-------------------------------------------------------------
        // Public properties
        public ParagraphObjectCollection Content {
            get {
                if ( _content == null ) {
                    // Passing this paragraph as the owner lets each item's RenderParagraph and
                    // Document properties resolve.
                    _content = new ParagraphObjectCollection( this );
                }
                return _content;
            }
        }

        public bool HasContent {
            // False both when the collection was never created and when it is empty.
            get { return _content != null && _content.Count > 0; }
        }

        /// <summary>
        /// A paragraph counts as having text whenever it has any item, including when its only
        /// items are images.
        /// </summary>
        public override bool HasText {
            get { return HasContent; }
        }

        /// <summary>
        /// For example, "ab", then an image, then "c" gives 2 + 1 + 1 = 4, while Text returns
        /// "abc".
        /// </summary>
        public override int TextLength {
            get {
                int len = 0;

                if ( HasContent ) {
                    foreach ( ParagraphObject paragraphObject in _content ) {
                        len += paragraphObject.TextLength;
                    }
                }

                return len;
            }
        }

        public string Text {
            get {
                if ( !HasContent ) {
                    return string.Empty;
                }

                // Items that are not text runs, such as images, are skipped here.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                foreach ( ParagraphObject paragraphObject in _content ) {
                    ParagraphText paragraphText = paragraphObject as ParagraphText;

                    if ( paragraphText != null ) {
                        sb.Append( paragraphText.Text );
                    }
                }

                return sb.ToString();
            }
            set {
                // Null or empty drops the collection entirely, so HasContent becomes false.
                if ( value == null || value.Length == 0 ) {
                    _content = null;
                } else {
                    // Existing runs and images are removed along with their styles and hyperlinks,
                    // then the value is added as a single unstyled run.
                    Content.Clear();
                    Content.AddText( value );
                }
            }
        }
    } // end of RenderParagraph.
} // end of namespace C1.FenleVelClient.
