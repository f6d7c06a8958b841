/*
 * Represents a run of plain text inside a paragraph, with optional inline formatting. Every
 * constructor that takes text chains to the single-text constructor, which stores the string. The
 * overloads then set Font, TextColor or TextPosition on the inline Style, which the base class
 * creates on first access. The run's character length is its string length, and paragraph
 * positions and totals are built from it. Native serialization adds the text after the base
 * properties, under property id 1001.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    class ParagraphText : ParagraphObject {
        /// <summary>
        /// Ids only have to be distinct within one class chain; ParagraphImage uses the same value,
        /// 1001, for its own property.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal new const int c_pidFirst = ParagraphObject.c_pidFirst + 1000;

        const int c_pidText = c_pidFirst;

        [XmlAttribute( "Text" )]
        string _text;

        // for deserialization only
        public ParagraphText() {
        }

        /// <summary>
        /// A null style leaves the inline style uncreated.
        /// </summary>
        public ParagraphText( string text, Style style )
            : this( text ) {
            if ( style != null ) {
                this.Style.AssignNonInheritedFrom( style );
            }
        }

        public ParagraphText( string text )
            : this() {
            _text = text;
        }

        public ParagraphText( string text, Font font )
            : this( text ) {
            // The first access to Style creates the inline style, so after this constructor the
            // run always has its own style.
            Style.Font = font;
        }

        public ParagraphText( string text, Color textColor )
            : this( text ) {
            Style.TextColor = textColor;
        }

        public ParagraphText( string text, TextPositionEnum textPosition )
            : this( text ) {
            Style.TextPosition = textPosition;
        }

        public ParagraphText( string text, Font font, Color textColor )
            : this( text ) {
            // The font and color are both set on the same inline style instance.
            Style.Font = font;
            Style.TextColor = textColor;
        }

        public ParagraphText( string text, Font font, TextPositionEnum textPosition )
            : this( text ) {
            Style.Font = font;
            Style.TextPosition = textPosition;
        }

        public ParagraphText( string text, Color textColor, TextPositionEnum textPosition )
            : this( text ) {
            Style.TextColor = textColor;
            Style.TextPosition = textPosition;
        }

        public ParagraphText( string text, Font font, Color textColor, TextPositionEnum textPosition )
            : this( text ) {
            Style.Font = font;
            Style.TextColor = textColor;
            Style.TextPosition = textPosition;
        }
        //-------------------------------------------------------------
        // NativeSerialization
        internal override void NS_Serialize( C1WriterBase writer ) {
            base.NS_Serialize( writer );

            // Null or empty text is not written. It reads back as null, which the Text getter
            // turns into an empty string and GetLength into 0.
            writer.WriteStringPropIfNotEmpty( c_pidText, _text );
        }

        internal override void NS_DeserializeProp( C1ReaderBase reader ) {
            int id = reader.PropId;

            switch ( id ) {
            case c_pidText:
                // The text id is handled here, and every other id falls through to the base class.
                _text = reader.ReadString();
                break;

            default:
                base.NS_DeserializeProp( reader );
                break;
            }
        }

        //---------------------------------------------------------
        protected override ParagraphObject CreateSame() {
            return new ParagraphText();
        }

        protected override int GetLength() {
            // Null counts as 0. For example, "Hello" gives 5, which adds 5 to the PositionInText
            // of every later item.
            return ( _text == null ) ? 0 : _text.Length;
        }

        public override void AssignFrom( ParagraphObject source ) {
            base.AssignFrom( source );

            // NOTE: must have same class, or derived
            ParagraphText src = source as ParagraphText;

            if ( src != null ) {
                // Text is copied only from a ParagraphText source. Any other subclass leaves _text
                // unchanged after the base class copies the hyperlink and style.
                _text = src._text;
            }
        }

        //---------------------------------------------------------
        // public properties
        /// <summary>
        /// Gets or sets the text of this paragraph object.
        /// </summary>
        /// <returns>A string that represents the text contained by this paragraph object.</returns>
        public string Text {
            get {
                // Never returns null. Callers such as RenderParagraph.Text can append the result
                // without checking.
                return ( _text == null ) ? string.Empty : _text;
            }
            set {
                _text = value;
            }
        }
    } // end of ParagraphText.
} // end of namespace C1.FenleVelClient.
