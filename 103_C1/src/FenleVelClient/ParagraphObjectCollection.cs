/*
 * Holds the ordered list of paragraph objects owned by a RenderParagraph, built on
 * OwnedCollection. Each helper constructs a ParagraphText or ParagraphImage, sets up its style or
 * hyperlink, appends it through Add and returns the new item so the caller can change it further.
 * Order matters, because each item's PositionInText is the sum of the TextLength of the items
 * before it. The indexer reads and writes the base InnerList directly, casting to ParagraphObject.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient {
    [Obfuscation( Exclude = true, ApplyToMembers = false )]
    [DoNotObfuscate]
    class ParagraphObjectCollection : OwnedCollection {
        //---------------------------------------------------------
        // ctor(s)
        internal ParagraphObjectCollection() {
        }

        /// <summary>
        /// The owner goes to the base collection. RenderParagraph.Content passes the paragraph
        /// itself here, and the RenderParagraph property reads it back.
        /// </summary>
        internal ParagraphObjectCollection( ICollectionOwner owner ) : base( owner ) {
        }

        /// <summary>
        /// Reports ParagraphObject as the item type, so both text and image items fit the base
        /// collection.
        /// </summary>
        protected internal override System.Type GetItemType() {
            return typeof( ParagraphObject );
        }
        //-------------------------------------------------------------
        // public interface
        public int Add( ParagraphObject po ) {
            // Every helper below funnels through this method, so whatever handling AddInt gives an
            // added item applies to all of them. The value returned is the one AddInt gives.
            return AddInt( po );
        }

        public void Remove( ParagraphObject po ) {
            RemoveInt( po );
        }
        
        /// <summary>
        /// Sets no formatting. The run's inline style stays uncreated until something touches
        /// Style.
        /// </summary>
        public ParagraphText AddText( string text ) {
            ParagraphText ret = new ParagraphText( text );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, Style style ) {
            ParagraphText ret = new ParagraphText( text );
            // Copies only the style's non-inherited settings into the run's own inline style,
            // before the run joins the collection.
            ret.Style.AssignNonInheritedFrom( style );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// This and the following text overloads pass font, color and position to the matching
        /// ParagraphText constructor, which writes them onto the run's inline style.
        /// </summary>
        public ParagraphText AddText( string text, Font font ) {
            ParagraphText ret = new ParagraphText( text, font );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, Color textColor ) {
            ParagraphText ret = new ParagraphText( text, textColor );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, TextPositionEnum textPosition ) {
            ParagraphText ret = new ParagraphText( text, textPosition );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, Font font, Color textColor ) {
            ParagraphText ret = new ParagraphText( text, font, textColor );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, Font font, TextPositionEnum textPosition ) {
            ParagraphText ret = new ParagraphText( text, font, textPosition );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, Color textColor, TextPositionEnum textPosition ) {
            ParagraphText ret = new ParagraphText( text, textColor, textPosition );
            Add( ret );
            return ret;
        }

        public ParagraphText AddText( string text, Font font, Color textColor, TextPositionEnum textPosition ) {
            ParagraphText ret = new ParagraphText( text, font, textColor, textPosition );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// The hyperlink targets an anchor by name. The visible text is the run's own text.
        /// </summary>
        public ParagraphText AddHyperlink( string text, string anchorName ) {
            ParagraphText ret = new ParagraphText( text );
            ret.Hyperlink = new C1Hyperlink( anchorName );
            Add( ret );
            return ret;
        }

        public ParagraphText AddHyperlink( string text, string anchorName, Style style ) {
            ParagraphText ret = new ParagraphText( text );
            ret.Hyperlink = new C1Hyperlink( anchorName );
            // A null style keeps the run's default formatting and avoids creating an inline style.
            if ( style != null ) {
                ret.Style.AssignNonInheritedFrom( style );
            }
            Add( ret );
            return ret;
        }

        /// <summary>
        /// Same as the anchor overload, but the hyperlink is built from a link target object.
        /// </summary>
        public ParagraphText AddHyperlink( string text, C1LinkTarget target ) {
            ParagraphText ret = new ParagraphText( text );
            ret.Hyperlink = new C1Hyperlink( target );
            Add( ret );
            return ret;
        }

        public ParagraphText AddHyperlink( string text, C1LinkTarget target, Style style ) {
            ParagraphText ret = new ParagraphText( text );
            ret.Hyperlink = new C1Hyperlink( target );
            if ( style != null ) {
                ret.Style.AssignNonInheritedFrom( style );
            }
            Add( ret );
            return ret;
        }

        /// <summary>
        /// The hyperlink points at a render object instead of an anchor name.
        /// </summary>
        public ParagraphText AddHyperlink( string text, RenderObject renderObject ) {
            ParagraphText ret = new ParagraphText( text );
            ret.Hyperlink = new C1Hyperlink( renderObject );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// The hyperlink points at another paragraph object, which may be in this or another
        /// paragraph.
        /// </summary>
        public ParagraphText AddHyperlink( string text, ParagraphObject paragraphObject ) {
            ParagraphText ret = new ParagraphText( text );
            ret.Hyperlink = new C1Hyperlink( paragraphObject );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// The image overloads make the inline image itself the clickable hyperlink. The image
        /// still counts as one character.
        /// </summary>
        public ParagraphImage AddHyperlink( Image image, string anchorName ) {
            ParagraphImage ret = new ParagraphImage( image );
            ret.Hyperlink = new C1Hyperlink( anchorName );
            Add( ret );
            return ret;
        }

        public ParagraphImage AddHyperlink( Image image, C1LinkTarget target ) {
            ParagraphImage ret = new ParagraphImage( image );
            ret.Hyperlink = new C1Hyperlink( target );
            Add( ret );
            return ret;
        }

        public ParagraphImage AddHyperlink( Image image, RenderObject renderObject ) {
            ParagraphImage ret = new ParagraphImage( image );
            ret.Hyperlink = new C1Hyperlink( renderObject );
            Add( ret );
            return ret;
        }

        public ParagraphImage AddHyperlink( Image image, ParagraphObject paragraphObject ) {
            ParagraphImage ret = new ParagraphImage( image );
            ret.Hyperlink = new C1Hyperlink( paragraphObject );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// Stores the Image directly in the image link, with no dictionary name set.
        /// </summary>
        public ParagraphImage AddImage( Image image ) {
            ParagraphImage ret = new ParagraphImage( image );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// Stores only a name, which the image link resolves through the owning document's
        /// dictionary.
        /// </summary>
        public ParagraphImage AddImage( string imageName ) {
            ParagraphImage ret = new ParagraphImage( imageName );
            Add( ret );
            return ret;
        }

        /// <summary>
        /// The ParagraphImage constructor accepts a null style and skips the style copy in that
        /// case.
        /// </summary>
        public ParagraphImage AddImage( Image image, Style style ) {
            ParagraphImage ret = new ParagraphImage( image, style );
            Add( ret );
            return ret;
        }

        //-------------------------------------------------------------
        // properties
        /// <summary>
        /// Gets the paragraph that owns the collection.
        /// </summary>
        /// <returns>The owner <see cref="RenderParagraph"/> object.</returns>
        public RenderParagraph RenderParagraph {
            get {
                // An explicit cast of the owner given at construction. It yields null for a null
                // owner and throws InvalidCastException for an owner that is not a
                // RenderParagraph.
                return (RenderParagraph)Owner;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="ParagraphObject"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="ParagraphObject"/> to get or set.</param>
        /// <returns>The <see cref="ParagraphObject"/> at the specified index.</returns>
        public ParagraphObject this[int index] {
            get {
                // Out-of-range indexes fail in InnerList. The cast throws if a stored item is not
                // a ParagraphObject.
                return (ParagraphObject)this.InnerList[index];
            }
            set {
                // Writes straight into InnerList, not through AddInt.
                this.InnerList[index] = value;
            }
        }
    } // end of ParagraphObjectCollection.
} // end of namespace C1.FenleVelClient
