using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;      // Bitmap, Image, Graphics and Rectangle
using System.Drawing.Design;
using System.Drawing.Printing;
using SmartAssembly.Attributes;
namespace C1.FenleVelClient
{
	/// <summary>
	/// RenderImage
	/// </summary>
	[DoNotObfuscate]
	internal class RenderImage : RenderObject, IDictionaryItemLinkOwner
	{
		// constants to store in the flags
		internal const int c_flgUseClassicDrawMethod = 0x0010;
        /// <summary>
        /// This bit differs from the same-named constant in RenderGraphics; each class reads only
        /// its own.
        /// </summary>
        internal const int c_flgMaxRenderGraphics = 0x0020;

		// fields
        /// <summary>
        /// Image as a link to document dictionary.
        /// </summary>
        [XmlElement("Image")]
        [Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.Content)]
        private DictionaryImageLink _imageLink;

		// serializable properties
        /// <summary>
        /// List of serializable properties IDs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
		/// <summary>
		/// Ids from 1001 keep this class's property apart from base-class properties.
		/// </summary>
		private const int c_pidImageLink = c_pidFirst;
        /// <summary>
        /// Constructor.
        /// </summary>
        public RenderImage() : this((C1PrintDocument)null)
        {
        }
		/// <summary>
		/// Constructs RenderImage with given image.
		/// </summary>
		/// <param name="image">The image to store.</param>
		public RenderImage(Image image) : this((C1PrintDocument)null, image)
		{}
		/// <summary>
		/// Constructs RenderImage with given image name
		/// </summary>
		/// <param name="imageName">The image name to store.</param>
		public RenderImage(string imageName) : this((C1PrintDocument)null, imageName)
		{}
		/// <summary>
		/// Constructs RenderImage of specified image with given Style.
		/// </summary>
		/// <param name="image">The image to store.</param>
		/// <param name="style">Style object.</param>
        public RenderImage(Image image, Style style) : this((C1PrintDocument)null, image, style)
		{}
		/// <summary>
		/// Constructs RenderImage of specified image with given Style.
		/// </summary>
		/// <param name="imageName">The image name to store.</param>
		/// <param name="style">Object's style.</param>
        public RenderImage(string imageName, Style style) : this((C1PrintDocument)null, imageName, style)
		{}
		/// <summary>
		/// Constructs RenderImage of the specified image and its alignment.
		/// </summary>
		/// <param name="image">The image to store.</param>
		/// <param name="imageAlign">The alignment to use for the specified image.</param>
		public RenderImage(Image image, ImageAlign imageAlign) : this((C1PrintDocument)null, image, imageAlign)
		{}
		/// <summary>
		/// Constructs RenderImage of the specified image and its alignment.
		/// </summary>
		/// <param name="imageName">The image name to store.</param>
		/// <param name="imageAlign">The alignment to use for the specified image.</param>
		public RenderImage(string imageName, ImageAlign imageAlign) : this((C1PrintDocument)null, imageName, imageAlign)
		{}
		/// <summary>
		/// Initializes a new instance of the RenderImage class.
		/// </summary>
        /// <param name="document">Pointer to a C1PrintDocument.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document) : base(document)
        {
            // The link is created before any image or name is set, so Image and ImageName never
            // see a null link.
            _imageLink = new DictionaryImageLink(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image) : this(document)
        {
            // A null image or name leaves the link empty instead of assigning null.
            if (image != null) Image = image;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName) : this(document)
        {
            if (imageName != null) ImageName = imageName;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image, Style style) : this(document, image)
        {
            // Only non-inherited style values are copied, so inherited values still come from the
            // parent.
            if (style != null) this.Style.AssignNonInheritedFrom(style);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName, Style style) : this(document, imageName)
        {
            if (style != null) this.Style.AssignNonInheritedFrom(style);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, Image image, ImageAlign imageAlign) : this(document, image)
        {
            this.Style.ImageAlign = imageAlign;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderImage(C1PrintDocument document, string imageName, ImageAlign imageAlign) : this(document, imageName)
        {
            this.Style.ImageAlign = imageAlign;
        }
		
        internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // The link is written only when it holds something, keeping empty images out of the
            // output.
            if (_imageLink.ShouldSerialize()) writer.WriteObjectProp(c_pidImageLink, _imageLink, false, false);
        }

        internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
        {
            int pid = reader.PropId;
            if (pid == c_pidImageLink)
            {
                // Reads into the existing link so it keeps this object as its owner.
                reader.ReadObject(_imageLink, null, null);
            }
            else
            {
                base.NS_DeserializeProp(reader);
            }
        }

        private void FixInteropImage()
        {
        }
        #region Full-weight object implementation

        /// <summary>
        /// Creates RenderImage object of the same type (as this object).
        /// </summary>
        protected override RenderObject CreateSame()
        {
            return new RenderImage(Document);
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
            RenderImage ri = source as RenderImage;
            if (null != ri)
            {
                // The link copies its own state; the source link stays owned by the source object.
                _imageLink.AssignFrom(ri._imageLink);
            }
        }
		#endregion

		#region full-weight flags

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

		#endregion

		#region full-wght properties

        /// <summary>
        /// If you assign object to another document (Document.Assign(saveDoc))
        /// you need to save object's images. This method gets stored in 
        /// RenderImage image and return it.
        /// </summary>
        public Image Image
        {
            get
            {
                // Called before each read; currently does nothing.
                FixInteropImage();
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
        #endregion

        #region IDictionaryItemLinkOwner Members

        Dictionary IDictionaryItemLinkOwner.Dictionary
        {
            get
            {
                // Without a document there is no dictionary, so named images cannot be resolved.
                if (this.Document != null) return this.Document.Dictionary;
                return null;
            }
        }

        #endregion
    } // RenderImage class
} // C1.FenleVelClient
