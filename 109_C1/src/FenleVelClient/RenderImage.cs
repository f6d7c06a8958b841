/*
 * A render object that shows an image held through a DictionaryImageLink, addressed either as an
 * Image object or by an item name. Every constructor chains to the document constructor, which
 * creates the link, so the link exists before any property uses it. The class also acts as the
 * link's owner and supplies the document's dictionary, or null when there is no document. Copying
 * runs the base copy and then copies the source's link contents into this object's own link.
 */
namespace C1.FenleVelClient
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;
	using C1.FenleVelClient.Serialization;

    /// <exclude/>
	internal class RenderImage : RenderObject, IDictionaryItemLinkOwner
	{
		#region Constructors
		#region Constructors
		public RenderImage() : this((C1PrintDocument)null)
		{
		}

		public RenderImage(Image image) : this((C1PrintDocument)null, image)
		{
		}

		public RenderImage(string imageName) : this((C1PrintDocument)null, imageName)
		{
		}

		public RenderImage(Image image, Style style) : this((C1PrintDocument)null, image, style)
		{
		}

		public RenderImage(string imageName, Style style) : this((C1PrintDocument)null, imageName, style)
		{
		}

		public RenderImage(Image image, ImageAlign align) : this((C1PrintDocument)null, image, align)
		{
		}

		public RenderImage(string imageName, ImageAlign align) : this((C1PrintDocument)null, imageName, align)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc) : base(doc)
		{
			// Both the Image and ImageName properties delegate to this link.
			m_Image = new DictionaryImageLink(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc, Image image) : this(doc)
		{
			// A null image leaves the new link as created instead of assigning null to it.
			if (image != null)
				Image = image;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc, string imageName) : this(doc)
		{
			if (imageName != null)
				ImageName = imageName;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc, Image image, Style style) : this(doc, image)
		{
			// This runs after the image is assigned; a null style keeps the defaults and avoids
			// creating a Style.
			if (style != null)
				this.Style.CopyFrom(style);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc, string imageName, Style style) : this(doc, imageName)
		{
			if (style != null)
				this.Style.CopyFrom(style);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc, Image image, ImageAlign align) : this(doc, image)
		{
			// Reading Style creates it if it is absent, so this overload always gives the object
			// its own Style.
			this.Style.ImageAlign = align;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderImage(C1PrintDocument doc, string imageName, ImageAlign align) : this(doc, imageName)
		{
			this.Style.ImageAlign = align;
		}
		#endregion
		#endregion

		public override void CopyFromInternal(RenderObject whatCopy, bool copyStyle, bool copyChildren, 
			bool copyAnchors, bool copyHyperlink, bool copyName, bool copyChangePageNumberCounter)
		{
			base.CopyFromInternal(whatCopy, copyStyle, copyChildren,
				copyAnchors, copyHyperlink, copyName, copyChangePageNumberCounter);
			RenderImage ri = whatCopy as RenderImage;
			// Only the link's content is copied, so the source and the copy keep separate link
			// instances.
			if (ri != null)
				m_Image.CopyFrom(ri.m_Image);
		}

		#region Image name and image properties (linked to Dictionary)

		[C1SerializeContent]
		[XmlElement("Image")]
		private DictionaryImageLink m_Image;
		
		public Image Image
		{
			get
			{
				return m_Image.Image;
			}
			set
			{
				m_Image.Image = value;
			}
		}

		public string ImageName
		{
			get
			{
				return m_Image.ItemName;
			}
			set
			{
				m_Image.ItemName = value;
			}
		}
		#endregion

		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			get
			{
				// Null when the image is not attached to a document, in which case the link gets
				// no dictionary.
				return Document != null ? Document.Dictionary : null;
			}
		}
	}
}
