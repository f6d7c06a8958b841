/*
 * Represents an inline image inside a paragraph. The image is held in a DictionaryImageLink, which
 * carries either an Image object or the name of an image in the document's dictionary. The class
 * implements IDictionaryItemLinkOwner so that the link can reach that dictionary through the
 * owning document. Native serialization writes the base properties first and then the link under
 * its own property id. An image counts as one character of paragraph text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    class ParagraphImage : ParagraphObject, IDictionaryItemLinkOwner {
        /// <summary>
        /// Subclass property ids start at 1001, above the base ids 1 to 4, so both sets can share
        /// one property stream without clashing.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        internal new const int c_pidFirst = ParagraphObject.c_pidFirst + 1000;

        /// <summary>
        /// Id 1001, the only property this class adds.
        /// </summary>
        const int c_pidImageLink = c_pidFirst;

        [XmlElement( "Image" )]
        [C1TypeSerialization( C1TypeSerializationEnum.Content )]
        DictionaryImageLink _imageLink;

        // for deserialization only
        public ParagraphImage() {
            // The link is given this object as its owner. Every other constructor chains here, so
            // _imageLink is never null, and deserialization reads into this same instance.
            _imageLink = new DictionaryImageLink( this );
        }

        public ParagraphImage( Image image, Style style )
            : this( image ) {
            // With a null style, the inline style is left uncreated, because the base Style getter
            // creates it only on first access.
            if ( style != null ) {
                this.Style.AssignNonInheritedFrom( style );
            }
        }

        public ParagraphImage( Image image )
            : this() {
            _imageLink.Image = image;
        }

        public ParagraphImage( string imageName )
            : this() {
            _imageLink.ItemName = imageName;
        }
        //-------------------------------------------------------------
        // NativeSerialization
        internal override void NS_Serialize( C1WriterBase writer ) {
            base.NS_Serialize( writer );

            writer.WriteObjectPropIfNotNull( c_pidImageLink, _imageLink, false, false );
        }

        internal override void NS_DeserializeProp( C1ReaderBase reader ) {
            int id = reader.PropId;

            switch ( id ) {
            case c_pidImageLink:
                // Reads into the existing link rather than replacing it, so the link keeps this
                // object as its owner.
                reader.ReadObject( _imageLink, null, null );
                break;

            default:
                // Ids not handled here, such as the hyperlink or style ids, go to the base class.
                base.NS_DeserializeProp( reader );
                break;
            }
        }

        //---------------------------------------------------------
        protected override ParagraphObject CreateSame() {
            // Clone calls this to get a blank instance, then fills it through AssignFrom.
            return new ParagraphImage();
        }

        protected override int GetLength() {
            // An image takes one character position. For example, with "ab", then an image, then
            // "c", the image's PositionInText is 2 and "c" starts at 3.
            return 1;
        }

        public override void AssignFrom( ParagraphObject source ) {
            base.AssignFrom( source );

            // NOTE: must have same class, or derived
            ParagraphImage src = source as ParagraphImage;

            if ( src != null ) {
                // Copies the link's content into this object's own link, which stays owned by this
                // object. A source of another subclass copies only the hyperlink and style.
                _imageLink.AssignFrom( src._imageLink );
            }
        }
        //-------------------------------------------------------------
        // Public properties
        /// <summary>
        /// Gets or sets the inline image of this paragraph object.
        /// </summary>
        /// <returns>The image object that represents the inline image of this paragraph object.</returns>
        public Image Image {
            get {
                return _imageLink.Image;
            }
            set {
                _imageLink.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the image in the <see cref="C1PrintDocument.Dictionary"/>.
        /// </summary>
        /// <returns>A string that represents the image name.</returns>
        public string ImageName {
            get {
                return _imageLink.ItemName;
            }
            set {
                _imageLink.ItemName = value;
            }
        }

        Dictionary IDictionaryItemLinkOwner.Dictionary {
            // Walks Owner, then RenderParagraph, then Document. It returns null while the object
            // is not in a paragraph that belongs to a document, so name lookups have no
            // dictionary.
            get { return Document != null ? Document.Dictionary : null; }
        }
    } // end of ParagraphImage.
} // end of namespace C1.FenleVelClient.
