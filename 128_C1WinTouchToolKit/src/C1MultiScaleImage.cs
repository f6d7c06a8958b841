using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Licensing;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Control display different sized image by change Zoomfactor.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Resources.Resource), "MultiScaleImage.png")]
	[SRDescription("td:GcMultiScaleImage")]
	[Designer("C1.Win.TouchToolKit.Design.BaseDesigner,C1.Win.C1TouchToolKit.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[DefaultProperty("Images")]
	public class C1MultiScaleImage : PictureBox
	{

		private float _zoomFactor;
		// The imagelist for saving images
		private List<ImageItem> _images = new List<ImageItem>();
		//Save the image displayed in runtime
		private Image _originalImage;

		/// <summary>
		/// Build a C1MultiScaleImage.
		/// </summary>
		public C1MultiScaleImage()
			: base()
		{
			// Check licensing
			ProviderInfo.Validate(typeof(C1.Win.TouchToolKit.C1MultiScaleImage), this);

			// Runs the setter, so the current image is chosen as soon as the control is built.
			ZoomFactor = 1.0f;
		}

		/// <summary>
		/// The initial zoom factor of current image.
		/// </summary>
		[DefaultValue(1.0f)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcMultiScaleImage.ZoomFactor")]
		public float ZoomFactor
		{
			get { return _zoomFactor; }
			set
			{
				// Factors below 1 are rejected, so the smallest factor of any ImageItem (which
				// must be above 1) is always at least the base factor.
				if (value < 1.0f)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>(
						"ZoomFactor", value, NumberCondition.GreaterThanOrEqual, 1.0f);
				}
				_zoomFactor = value;
				// The image is swapped only at run time, so the designer keeps showing the image
				// the user assigned.
				if (!this.DesignMode)
					SetCurrentImage();
			}
		}

		/// <summary>
		/// Represents the images with different size.
		/// </summary>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcMultiScaleImage.Images")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		public List<ImageItem> Images
		{
			// Creates the list again if it is null, so callers never get null.
			get
			{
				if (_images == null)
					_images = new List<ImageItem>();
				return _images;
			}
		}

		/// <summary>
		/// Show the about box.
		/// </summary>
		public void AboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Picks the item with the largest ZoomFactor that does not exceed the current ZoomFactor.
		/// Example: items at 2 and 4 with ZoomFactor 3 shows the image for 2, and ZoomFactor 1.5
		/// shows the original image.
		/// </summary>
		private void SetCurrentImage()
		{
			// The displayed image is recorded as the original only when it is not one of the list
			// images. Otherwise zooming back down would treat a swapped-in list image as the
			// original.
			if (!IsImageInImageList())
			{
				_originalImage = Image;
			}
			if (Images.Count > 0)
			{
				// The search starts at 1, so every item qualifies once the current factor reaches
				// its own. An item's factor is always above 1.
				float maxFactor = 1.0f;
				Image targetimage = _originalImage;
				for (int i = 0; i < Images.Count; i++)
				{
					// Items without an image are skipped. With `>=`, a later item whose factor
					// equals an earlier one wins.
					if ((Images[i].Image != null) &&
						(Images[i].ZoomFactor <= ZoomFactor) &&
						(Images[i].ZoomFactor >= maxFactor))
					{
						maxFactor = Images[i].ZoomFactor;
						targetimage = Images[i].Image;
					}
				}
				Image = targetimage;
			}
			else
			{
				// An empty list restores whatever image was recorded as the original.
				Image = _originalImage;
			}
		}

		private bool IsImageInImageList()
		{
			for (int i = 0; i < Images.Count; i++)
			{
				// Compares references, so an equal but separate Image object does not count as a
				// list member.
				if (this.Image == Images[i].Image)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Represents the images that display on MultiScaleImage with different size.
	/// </summary>
	[SRDescription("td:ImageItem")]
	public class ImageItem
	{
		private Image _image;
		private float _zoomFactor;

		/// <summary>
		/// Initialize a new instance of <see cref="ImageItem"/> with the default zoom factor.
		/// </summary>
		public ImageItem()
		{
			// The default is 2 because an item's factor must be strictly greater than 1.
			ZoomFactor = 2.0f;
		}

		/// <summary>
		/// Initialize a new instance of <see cref="ImageItem"/> with specified <see cref="Image"/> and zoom factor..
		/// </summary>
		/// <param name="image">Image of the item.</param>
		/// <param name="zoomFactor">Zoom factor of the image.</param>
		public ImageItem(Image image, float zoomFactor)
		{
			ZoomFactor = zoomFactor;
			Image = image;
		}

		/// <summary>
		/// Image or the item.
		/// </summary>
		[DefaultValue(null)]
		[SRDescription("pd:ImageItem.Image")]
		public Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				_image = value;
			}
		}

		/// <summary>
		/// Zoom factor value associated with the image.
		/// </summary>
		[DefaultValue(2.0f)]
		[SRDescription("pd:ImageItem.ZoomFactor")]
		public float ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
			set
			{
				// Must be strictly above 1, since 1 is the factor of the original image.
				if (value <= 1.0f)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>(
						"ZoomFactor", value, NumberCondition.GreaterThan, 1.0f);
				}
				_zoomFactor = value;
			}
		}

	}
}
