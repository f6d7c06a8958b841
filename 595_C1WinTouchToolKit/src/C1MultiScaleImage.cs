using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Represents a multi-scale image control.
	/// </summary>
	/// <remarks>
	/// C1MultiScaleImage supports displaying multi-scale images. 
	/// Set <see cref="ZoomFactor"/> property for different zoom factors, 
	/// the associated image will display automatically:
	/// <code lang="vbnet">
	///     C1MultiScaleImage1.ZoomFactor = 2F
	///     C1MultiScaleImage1.Images.Add(New ImageItem(Image1, 1F))
	///     C1MultiScaleImage1.Images.Add(New ImageItem(Image2, 2F))
	///     C1MultiScaleImage1.Images.Add(New ImageItem(Image3, 3F))
	/// </code>
	/// <code lang="cs source=..\..\CS\ExtendedControls\MultiScaleImage\C1MultiScaleImage.cs">
	///     c1MultiScaleImage1.ZoomFactor = 2F;
	///     c1MultiScaleImage1.Images.Add(new ImageItem(Image1, 1F));
	///     c1MultiScaleImage1.Images.Add(new ImageItem(Image2, 2F));
	///     c1MultiScaleImage1.Images.Add(new ImageItem(Image3, 3F));
	/// </code>
	/// The <see cref="ZoomFactor"/> property represents current zoom factor, This property 
	/// will always great than or equal to 1, and changing of this property will be
	/// affect the picture which C1MultiScaleImage diplayed.
	/// </remarks>
	[Designer("C1.Win.TouchToolKit.Design.BaseDesigner,C1.Win.C1TouchToolKit.2, Version=2.0.20203.457, Culture=neutral, PublicKeyToken=5e531fc0479701e7")]
	[LicenseProvider(typeof(LicenseProvider))]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1.Win.TouchToolKit.Resources.Resource), "MultiScaleImage.png")]
	[SRDescription("td:GcMultiScaleImage")]
	[DefaultProperty("Images")]
	public class C1MultiScaleImage : PictureBox
	{
		/// <summary>
		/// Current zoom factor; the setter keeps it at 1 or above.
		/// </summary>
		private float _zoomFactor;
		/// <summary>
		/// The image the user set directly rather than one taken from Images; it is shown whenever
		/// no item qualifies for the current zoom.
		/// </summary>
		private Image _oriImage;
		private List<ImageItem> _imageItems = new List<ImageItem>();

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MultiScaleImage"/> class.
		/// </summary>
		public C1MultiScaleImage()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MultiScaleImage), this);
			// Goes through the setter so the image selection also runs when the control is
			// created, except in design mode.
			this.ZoomFactor = 1F;
		}

		/// <summary>
		/// Gets or sets current zoom factor which will affect the picture <see cref="C1MultiScaleImage"/> diplayed.
		/// </summary>
		[DefaultValue(1F)]
		[SRCategory("cd:Behavior")]
		[SRDescription("pd:GcMultiScaleImage.ZoomFactor")]
		public float ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
			set
			{
				// A value of exactly 1 is allowed here, while ImageItem.ZoomFactor must be
				// strictly greater than 1, so the user's own image always covers zoom 1.
				if (value < 1F)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>(
						"ZoomFactor", value, NumberCondition.GreaterThanOrEqual, 1F); 
				}
				_zoomFactor = value;

				// In design mode the displayed Image is never swapped, so the designer keeps and
				// serializes the user's own image rather than an item image.
				if (!DesignMode)
				{
					this.ProcessImage();				
				}
			}
		}
		
		/// <summary>
		/// Gets the list of <see cref="ImageItem"/> objects representing the images to display in the image.
		/// </summary>
		/// <remarks>
		/// Set <see cref="ZoomFactor"/> property for different zoom factors, 
		/// the associated image will display automatically:
		/// <code lang="vbnet">
		///     C1MultiScaleImage1.ZoomFactor = 2F
		///     C1MultiScaleImage1.Images.Add(New ImageItem(Image1, 1F))
		///     C1MultiScaleImage1.Images.Add(New ImageItem(Image2, 2F))
		///     C1MultiScaleImage1.Images.Add(New ImageItem(Image3, 3F))
		/// </code>
		/// <code lang="cs source=..\..\CS\ExtendedControls\MultiScaleImage\C1MultiScaleImage.cs">
		///     c1MultiScaleImage1.ZoomFactor = 2F;
		///     c1MultiScaleImage1.Images.Add(new ImageItem(Image1, 1F));
		///     c1MultiScaleImage1.Images.Add(new ImageItem(Image2, 2F));
		///     c1MultiScaleImage1.Images.Add(new ImageItem(Image3, 3F));
		/// </code>
		/// </remarks>
		[SRCategory("cd:Appearance")]
		[SRDescription("pd:GcMultiScaleImage.Images")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[MergableProperty(false)]
		public List<ImageItem> Images
		{
			get
			{
				if (_imageItems == null)
				{
					_imageItems = new List<ImageItem>();
				}
				return _imageItems;
			}
		}

		/// <summary>
		/// Shows the about box.
		/// </summary>
		public void AboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}
		
		/// <summary>
		/// Shows the item with the highest zoom factor that does not exceed the current one, or the
		/// user's image if none qualifies. With items at 2 and 3: zoom 2.5 shows the 2 item, zoom
		/// 1.5 shows the user's image, zoom 4 shows the 3 item. Items with a null Image are
		/// skipped. Among equal factors the later item wins because the comparison uses &gt;=.
		/// </summary>
		private void ProcessImage()
		{
			// If the current Image is not one of the item images, the user set it, so it is
			// remembered before being replaced.
			if (!this.IsInImageItems())
			{
				_oriImage = this.Image;
			}

			if (this.Images.Count > 0)
			{				
				// Item factors are always above 1, so starting at 1 lets any item at or below the
				// current zoom replace the user's image.
				float tempZoomFactor = 1F;
				Image resultImage = _oriImage;
				for (int i = 0; i < this.Images.Count; i++)
				{
					if (this.Images[i].Image != null && 
						this.Images[i].ZoomFactor <= this.ZoomFactor && 
						this.Images[i].ZoomFactor >= tempZoomFactor)
					{
						tempZoomFactor = this.Images[i].ZoomFactor;
						resultImage = this.Images[i].Image;
					}
				}
				this.Image = resultImage;
			}
			else
			{
				this.Image = _oriImage;
			}
		}
		
		/// <summary>
		/// Compares by reference, so an equal-looking but distinct Image object does not count as
		/// an item image.
		/// </summary>
		private bool IsInImageItems()
		{
			for (int i = 0; i < Images.Count; i++)
			{
				if (this.Image == Images[i].Image)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Represents the collection task item object of the back ground image of the <see cref="C1MultiScaleImage"/>.
	/// </summary>
	/// <remarks>
	/// Adding <see cref="ImageItem"/> objects to <see cref="C1MultiScaleImage.Images"/>:
	/// <code lang="vbnet">
	///     C1MultiScaleImage1.Images.Add(New ImageItem(Image1, 1F))
	///     C1MultiScaleImage1.Images.Add(New ImageItem(Image2, 2F))
	///     C1MultiScaleImage1.Images.Add(New ImageItem(Image3, 3F))
	/// </code>
	/// <code lang="cs source=..\..\CS\ExtendedControls\MultiScaleImage\C1MultiScaleImage.cs">
	///     c1MultiScaleImage1.Images.Add(new ImageItem(Image1, 1F));
	///     c1MultiScaleImage1.Images.Add(new ImageItem(Image2, 2F));
	///     c1MultiScaleImage1.Images.Add(new ImageItem(Image3, 3F));
	/// </code>
	/// </remarks>
	[SRDescription("td:ImageItem")]
	public class ImageItem
	{
		private Image _image;
		private float _zoomFactor;
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageItem"/> class.
		/// </summary>
		public ImageItem()
		{
			// Set explicitly because the field would otherwise default to 0, which the setter's
			// rule forbids.
			ZoomFactor = 2F;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageItem"/> class by 
		/// using specified image and zoom factor.
		/// </summary>
		/// <param name="image">The image to set to be the background image display on the image.</param>
		/// <param name="zoomFactor">The specified zoom factor.</param>
		public ImageItem(Image image, float zoomFactor)
		{
			this.ZoomFactor = zoomFactor;
			this.Image = image;
		}

		/// <summary>
		/// Gets or sets the image to set to be the background image display on the image.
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
		/// Gets or sets the zoom factor determine when the specified <see cref="Image"/> will be displayed.
		/// </summary>
		[SRDescription("pd:ImageItem.ZoomFactor")]
		[DefaultValue(2F)]
		public float ZoomFactor
		{
			get
			{
				return _zoomFactor;
			}
			set
			{
				// Must be strictly above 1; zoom 1 belongs to the control's own image.
				if (value <= 1F)
				{
					throw ExceptionHelper.CreateExceptionForArgumentOutOfRange<float>(
						"ZoomFactor", value, NumberCondition.GreaterThan, 1F);
				}
				_zoomFactor = value;
			}
		}
	}
}
