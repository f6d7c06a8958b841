/*
 * A render object whose image lives in a dictionary link: Image exposes the link's data and
 * ImageName its item name. The link reaches its dictionary through the document that this object
 * belongs to.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderImage : RenderObject, IDictionaryItemLinkOwner
	{
		private DictionaryImageLink _imageLink;

		protected override void Init()
		{
			base.Init();
			// The link is created after base initialization with this object as its owner;
			// HasImage and both properties rely on it existing.
			_imageLink = new DictionaryImageLink(this);
		}
		
		public bool HasImage()
		{
			return _imageLink.HasData;
		}

		public override void AssignFrom(object source)
		{
			// Base properties are copied first, then the link content, into this object's own
			// link.
			base.AssignFrom(source);

			RenderImage im = source as RenderImage;

			if (im != null)
				_imageLink.AssignFrom(im._imageLink);
		}

		public override object CreateSame()
		{
			return new RenderImage();
		}

		public C1Image Image
		{
			get { return (C1Image)_imageLink.Data; }
			set { _imageLink.Data = value; }
		}

		public string ImageName
		{
			get { return _imageLink.ItemName; }
			set { _imageLink.ItemName = value; }
		}

		Dictionary IDictionaryItemLinkOwner.Dictionary
		{
			// Null while the image is not part of a document.
			get { return Document == null ? null : Document.Dictionary; }
		}
	}
}
