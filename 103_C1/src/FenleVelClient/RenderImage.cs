/*
 * A render object that shows one image, given either directly or by name, held through a
 * DictionaryImageLink that this object owns. Every constructor ends in the document constructor,
 * which creates the link, so the link is never null. The other constructors then set the image or
 * name only when it is not null, and may also copy style values or set ImageAlign. The link
 * reaches the document's dictionary through this object's IDictionaryItemLinkOwner implementation.
 * The same link object is serialized, deserialized into and copied.
 */
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class RenderImage : RenderObject, IDictionaryItemLinkOwner
    {
        #region Constructors

        /// <summary>
        /// This flag is shifted from c_flgRenderObjectLast so it shares one flags word with the
        /// base class's flags. c_flgMaxRenderGraphics is the bit after it.
        /// </summary>
        internal const int c_flgUseClassicDrawMethod = c_flgRenderObjectLast << 0;      // Whether use classic draw method when rendering
        internal const int c_flgMaxRenderGraphics = c_flgRenderObjectLast << 1;

        /// <summary>
        /// The cast selects the document constructor over the Image and string overloads, which a
        /// bare null would make ambiguous.
        /// </summary>
        public RenderImage()
            : this((C1PrintDocument)null)
        {
        }

        // Only Image
        public RenderImage(Image image)
            : this(null, image)
        {
        }

        public RenderImage(string imageName)
            : this(null, imageName)
        {
        }

        // Image + [Style]
        public RenderImage(Image image, Style style)
            : this(null, image, style)
        {
        }

        public RenderImage(string imageName, Style style)
            : this(null, imageName, style)
        {
        }

        // Image + [ImageAlign]
        public RenderImage(Image image, ImageAlign imageAlign)
            : this(null, image, imageAlign)
        {
        }

        public RenderImage(string imageName, ImageAlign imageAlign)
            : this(null, imageName, imageAlign)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document)
            : base(document)
        {
            // The link gets this object as its owner, so it can ask for the dictionary through
            // IDictionaryItemLinkOwner.
            _imageLink = new DictionaryImageLink(this);
        }

        // Only Image
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image)
            : this(document)
        {
            if (image != null)
                Image = image;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName)
            : this(document)
        {
            if (imageName != null)
                ImageName = imageName;
        }

        // Image + [Style]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image, Style style)
            : this(document, image)
        {
            // Only the style's non-inherited values are copied into this object's own Style.
            if (style != null)
                this.Style.AssignNonInheritedFrom(style);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName, Style style)
            : this(document, imageName)
        {
            if (style != null)
                this.Style.AssignNonInheritedFrom(style);
        }

        // Image + [ImageAlign]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image, ImageAlign imageAlign)
            : this(document, image)
        {
            // Unlike the Style overloads, ImageAlign is set unconditionally, after the image has
            // been assigned.
            this.Style.ImageAlign = imageAlign;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName, ImageAlign imageAlign)
            : this(document, imageName)
        {
            this.Style.ImageAlign = imageAlign;
        }
        #endregion

        #region Serialization

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

        private const int c_pidImageLink = 1001;

        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [XmlElement("Image")]
        private DictionaryImageLink _imageLink;

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);

            // The link is written only when it reports something to store, so an object with no
            // image or name adds no property.
            if (_imageLink.ShouldSerialize())
                writer.WriteObjectProp(c_pidImageLink, _imageLink);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                // The reader fills the existing link rather than replacing it, so the link keeps
                // this object as its owner.
                case c_pidImageLink: reader.ReadObject(_imageLink); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }

        #endregion

        private void EnsureImageExists()
        {
        }

        public System.Drawing.Image Image
        {
            get
            {
                EnsureImageExists();

                return _imageLink.Image;
            }
            set
            {
                _imageLink.Image = value;
            }
        }

        public string ImageName
        {
            get
            {
                return _imageLink.ItemName;
            }
            set
            {
                _imageLink.ItemName = value;
            }
        }

        /// <summary>
        /// This is null while the object has no document, so until then the link has no dictionary
        /// to use.
        /// </summary>
        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get
            {
                if (this.Document != null)
                    return this.Document.Dictionary;
                return null;
            }
        }

        public bool UseClassicDrawMethod
        {
            get
            {
                return GetFlag(c_flgUseClassicDrawMethod);
            }
            set
            {
                SetFlag(c_flgUseClassicDrawMethod, value);
            }
        }

        protected override RenderObject CreateSame()
        {
            return new RenderImage(this.Document);
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            RenderImage source2 = source as RenderImage;
            if (source2 != null)
            {
                // The link's contents are copied rather than the link itself, so each object keeps
                // its own link, owned by itself.
                _imageLink.AssignFrom(source2._imageLink);
            }
        }
    }
}
