/*
 * Render object that shows one image through a DictionaryImageLink. The link takes either an image
 * or an item name, and reaches the document's Dictionary through the IDictionaryItemLinkOwner
 * implementation. Every constructor chains down to the document constructor, which creates the
 * link; the other overloads then set the image or name, copy style values or set the alignment.
 * When the link has no data and a Control is assigned, an image is captured from the control on
 * reading Image or on creating a render fragment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel.Serialization;
using System.Xml.Serialization;

namespace C1.FenleVel
{
    // An object to contain one bitmap

    /// <summary>
    /// Defines the renderable geometry of bitmap image.
    /// </summary>
    public class RenderImage : RenderObject, IDictionaryItemLinkOwner
    {
        #region Fields (3)

        /// <summary>
        /// Bit in the base flag set that backs UseClassicDrawMethod.
        /// </summary>
        internal const int ClassicDrawFlag = 1 << 4;
        internal const int Flag32 = 1 << 5;

        /// <summary>
        /// Never null on a constructed object, because every constructor chains to the one that
        /// creates it.
        /// </summary>
        [C1TypeSerialization(C1TypeSerializationEnum.Content)]
        [XmlElement("Image")]
        private DictionaryImageLink _imageLink;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int ImageLinkSerialId = 1001;
        /// <summary>
        /// Native serialization property id; equal to ImageLinkSerialId.
        /// </summary>
        private const int NP1Image = 1001;

        /// <summary>
        /// Source for capturing an image when the link has no data.
        /// </summary>
        private Control _control;

        #endregion Fields

        #region Constructors (11)

        /// <summary>
        /// The cast selects the document overload, since a bare null would match the Image, string
        /// and document overloads alike.
        /// </summary>
        public RenderImage()
            : this((C1PrintDocument)null)
        { }

        public RenderImage(Image image)
            : this(null, image)
        { }

        public RenderImage(string imageName)
            : this(null, imageName)
        { }

        public RenderImage(Image image, Style style)
            : this(null, image, style)
        { }

        public RenderImage(string imageName, Style style)
            : this(null, imageName, style)
        { }

        public RenderImage(Image image, ImageAlign imageAlign)
            : this(null, image, imageAlign)
        { }

        public RenderImage(string imageName, ImageAlign imageAlign)
            : this(null, imageName, imageAlign)
        { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document)
            : base(document)
        {
            _imageLink = new DictionaryImageLink(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image)
            : this(document)
        {
            // A null image leaves the link empty, as the default constructor does.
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image, Style style)
            : this(document, image)
        {
            // Only the non-inherited values of the given style are copied into this object's own
            // Style.
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName, Style style)
            : this(document, imageName)
        {
            if (style != null)
                Style.AssignNonInheritedFrom(style);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image, ImageAlign imageAlign)
            : this(document, image)
        {
            Style.ImageAlign = imageAlign;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName, ImageAlign imageAlign)
            : this(document, imageName)
        {
            Style.ImageAlign = imageAlign;
        }

        #endregion Constructors

        #region Serialization

        internal override void NS_Serialize(NativeWriter context)
        {
            base.NS_Serialize(context);
            // Written only when the link reports it should be. Without this element on load, the
            // link keeps the state the constructor gave it.
            if (_imageLink.ShouldSerialize())
                context.WriteObjectSimple(NP1Image, _imageLink, false, false);
        }

        internal override void NS_DeserializeProp(NativeReader context)
        {
            switch (context.ElementID)
            {
                case NP1Image:
                    // Reads into the existing link object in place, so the return value is not
                    // used.
                    context.ReadObject(_imageLink, null, null);
                    break;
                default:
                    base.NS_DeserializeProp(context);
                    break;
            }
        }

        #endregion Serialization

        #region Constructors / Overrides

        // Load the image from the control if no image is set.
        private void _LoadImage()
        {
            // An image or name already in the link wins; capture happens only while the link lacks
            // data.
            if (_imageLink.HasData)
                return;
            if (_control != null)
            {
                // The capture uses the text angle from the style. A non-null result is stored in
                // the link, so later reads find data and skip the capture.
                var image = GraphicsUtils.CaptureFromControl(_control, IntPtr.Zero, Style.GetTextAngle(this), true, true);
                if (image != null)
                    _imageLink.Image = image;
            }
        }

        protected override RenderObject CreateSame()
        {
            return new RenderImage(Document);
        }

        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren,
            bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
            var src = source as RenderImage;
            if (src != null)
            {
                // The control reference is shared with the source, while the image link state is
                // copied through AssignFrom.
                _control = src._control;
                _imageLink.AssignFrom(src._imageLink);
            }
        }
        #endregion Constructors / Overrides

        #region Public Properties

        public bool UseClassicDrawMethod
        {
            get { return GetFlag(ClassicDrawFlag); }
            set { SetFlag(ClassicDrawFlag, value); }
        }

        /// <summary>
        /// The bitmap to display.
        /// </summary>
        public Image Image
        {
            get
            {
                // Reading Image can trigger a capture from Control, so the getter has a side
                // effect.
                _LoadImage();
                return _imageLink.Image;
            }
            set
            {
                _imageLink.Image = value;
            }
        }

        /// <summary>
        /// Name of the image as it appears in the RenderDictionary.
        /// </summary>
        public string ImageName
        {
            get { return _imageLink.ItemName; }
            set { _imageLink.ItemName = value; }
        }

        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            // Null when the object is detached, so name lookups have no dictionary to use.
            get { return Document != null ? Document.Dictionary : null; }
        }
        #endregion Public Properties

        internal override RenderFragment CreateFragment()
        {
            // Captures from the control if needed, so the fragment is built with image data
            // present.
            _LoadImage();
            RenderFragment frag = new RenderImageFragment(this);
            InitFragment(frag);
            return frag;
        }

        internal DictionaryImageLink.ImageLinkData GetImageLinkData()
        {
            return _imageLink.GetRef();
        }

        internal bool HasImageData
        {
            // Unlike Image, this check never triggers a capture.
            get { return _imageLink.HasData; }
        }

        /// <summary>
        /// Control from which the image is captured when no image is set.
        /// </summary>
        public Control Control
        {
            get { return _control; }
            // Changing the control does not replace an image already held, because _LoadImage
            // returns early once the link has data.
            set { _control = value; }
        }
    }
}
