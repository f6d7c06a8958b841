using System;
using System.ComponentModel;
using C1.Win.C1Gauge.Localization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Xml;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a wrapper around C1GaugeCustomImage, for data storage and interaction with design-time UI.
	/// </summary>
	public class CommonImage : CommonItem, IGaugeNode
	{
		#region Fields

		/// <summary>
		/// Every image property is stored on this inner object rather than in fields of this class,
		/// so reads, writes and copies all go through it.
		/// </summary>
		private C1GaugeCustomImage _image;

		#endregion

		#region Properties

		internal C1GaugeCustomImage CustomImage
		{
			get { return _image; }
		}

		/// <summary>
		/// Gets or sets a logical value representing the width of the image.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Description("CommonImage.Width", "Logical value representing the width of the image.")]
		[C1Category("Image")]
		public double Width
		{
			get { return _image.Width; }
			set
			{ _image.Width = value;	
			}
		}

		/// <summary>
		/// Gets or sets a logical value representing the height of the image.
		/// </summary>
		[DefaultValue(double.NaN)]
		[C1Description("CommonImage.Height", "Logical value representing the height of the image.")]
		[C1Category("Image")]
		public double Height
		{
			get { return _image.Height; }
			set
			{ _image.Height = value; }
		}

		/// <summary>
		/// Gets or sets the original image.
		/// </summary>
		[DefaultValue(null)]
		[C1Category("Image")]
		[C1Description("CommonImage.Image", "The original image.")]
		public Image Image
		{
			get { return _image.Image; }
			set { _image.Image = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the image aspect ratio should be maintained.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Image")]
		[C1Description("CommonImage.KeepAspectRatio", "Indicates whether the image aspect ratio should be maintained.")]
		public bool KeepAspectRatio
		{
			get { return _image.KeepAspectRatio; }
			set
			{
                _image.KeepAspectRatio = value;
			}
		}

		/// <summary>
		/// Gets or sets the value that indicates whether the predefined size
		/// of the image should not changed.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Image")]
		[C1Description("CommonImage.KeepSize", "Indicates whether the predefined size of the image should not changed.")]
		public bool KeepSize
		{
			get { return _image.KeepSize; }
			set { _image.KeepSize = value; }
		}

		/// <summary>
		/// Gets or sets options that determine how the image is rotated or flipped along the X and Y axis.
		/// </summary>
		[DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
		[C1Category("Image")]
		[C1Description("CommonImage.RotateFlipType", "Specifies the direction of an image's rotation and the axis used to flip the image.")]
		public C1GaugeRotateFlipType RotateFlipType
		{
			get { return _image.RotateFlipType; }
			set
			{ _image.RotateFlipType = value;
			}
		}

		/// <summary>
		/// Gets or sets the image hue modification value.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Image")]
		[C1Description("CommonImage.Hue", "Allows to modify the image hue by the specified amount (between -180 and 180).")]
		public double Hue
		{
			get { return _image.Hue; }
			set
			{ _image.Hue = value; }
		}

		/// <summary>
		/// Gets or sets the image saturation modification value.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Image")]
		[C1Description("CommonImage.Saturation", "Allows to modify the image saturation by the specified amount (between -100 and 100).")]
		public double Saturation
		{
			get { return _image.Saturation; }
			set { _image.Saturation = value; }
		}

		/// <summary>
		/// Gets or sets the image lightness modification value.
		/// </summary>
		[DefaultValue(0.0)]
		[C1Category("Image")]
		[C1Description("CommonImage.Lightness", "Allows to modify the image lightness by the specified amount (between -100 and 100).")]
		public double Lightness
		{
			get { return _image.Lightness; }
			set { _image.Lightness = value; }
		}

		/// <summary>
		/// Gets or sets the opacity.
		/// </summary>
		[DefaultValue(1.0)]
		[C1Category("Image")]
		[C1Description("CommonImage.Opacity", "Specifies the opacity of the image between 0.0 (completely invisible) and 1.0 (opaque).")]
		[System.ComponentModel.TypeConverter(typeof (System.Windows.Forms.OpacityConverter))]
		public double Opacity
		{
			get { return _image.Opacity; }
			set { _image.Opacity = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates a new instance of the <see cref="CommonImage"/> class.
		/// </summary>
		public CommonImage()
		{
            // The inner image receives this wrapper so that it can reach the owning gauge through
            // the IGaugeNode members below.
            _image = new C1GaugeCustomImage(this);
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Releases the resources (other than memory) used by the inner image.
		/// </summary>
		internal override void Dispose()
		{
			// Only the inner image's resources are released here. The Image reference remains set,
			// so a later save or copy still sees it.
			_image.ReleaseInnerImage();
		}

        /// <summary>
        /// A wrapper that is not yet attached to an owner returns null instead of throwing, so
        /// property changes made before attachment do not fail.
        /// </summary>
        C1GaugeBase IGaugeNode.NotifyOwner()
        {
            if (OwnerInner == null)
            {
                return null;
            }
            return OwnerInner.NotifyOwner();
        }

        GaugeContainer2 IGaugeNode.GetHost()
        {
            if (OwnerInner == null)
            {
                return null;
            }
            return OwnerInner.GetHost();
        }

        /// <summary>
        /// invalidateCache is ignored. A visibility change only makes the owner repaint, as any
        /// other property change would.
        /// </summary>
        void IGaugeNode.SetVisible(bool invalidateCache)
        {
            NotifyOwner();
        }

		internal override void Load(XmlNode node)
		{
			Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
			// Missing size attributes load as NaN, which is the declared default for both Width
			// and Height.
			Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", double.NaN);
			Height = GaugeXmlHelper.ReadDoubleAttribute(node, "height", double.NaN);
			KeepAspectRatio = GaugeXmlHelper.ReadBoolAttribute(node, "keepAspectRatio", true);
			KeepSize = GaugeXmlHelper.ReadBoolAttribute(node, "keepSize", false);

			string rotateFlipType = GaugeXmlHelper.ReadStringAttribute(node, "rotateFlipType", string.Empty);
			// An absent rotateFlipType attribute resets the value to RotateNoneFlipNone instead of
			// keeping the previous one. Save omits the attribute for exactly that value, so the
			// round trip matches. A name that is not a member of the enum makes Enum.Parse throw.
			if (rotateFlipType.Length > 0)
			{
				RotateFlipType = (C1GaugeRotateFlipType)Enum.Parse(typeof (C1GaugeRotateFlipType), rotateFlipType);
			}
			else
			{
				RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;
			}

			Hue = GaugeXmlHelper.ReadDoubleAttribute(node, "hue", 0d);
			Saturation = GaugeXmlHelper.ReadDoubleAttribute(node, "saturation", 0d);
			Lightness = GaugeXmlHelper.ReadDoubleAttribute(node, "lightness", 0d);
			Opacity = GaugeXmlHelper.ReadDoubleAttribute(node, "opacity", 1d);

			// deserialize Image
			Image = GaugeXmlHelper.ReadImageAttribute(node, "image");
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonImage");

			GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "width", Width, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "height", Height, double.NaN);
			GaugeXmlHelper.WriteBoolAttribute(writer, "keepAspectRatio", KeepAspectRatio, true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "keepSize", KeepSize, false);

			// The attribute is written only when it differs from the default, which matches the
			// empty-string branch in Load.
			if (RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
			{
				writer.WriteAttributeString("rotateFlipType", RotateFlipType.ToString());

			}

			GaugeXmlHelper.WriteDoubleAttribute(writer, "hue", Hue, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "saturation", Saturation, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "lightness", Lightness, 0d);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "opacity", Opacity, 1d);

			// serialize image
			GaugeXmlHelper.WriteImageAttribute(writer, "image", Image);

			writer.WriteEndElement();
		}

		internal override CommonItem CreateInstance()
		{
			return new CommonImage();
		}

		/// <summary>
		/// cbi must be a CommonImage, or the cast throws InvalidCastException. Name is not copied.
		/// Image is assigned by reference, so both items end up holding the same Image object.
		/// </summary>
		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonImage commonImg = (CommonImage)cbi;
			Width = commonImg.Width;
			Height = commonImg.Height;
			KeepAspectRatio = commonImg.KeepAspectRatio;
			KeepSize = commonImg.KeepSize;
			RotateFlipType = commonImg.RotateFlipType;
			Hue = commonImg.Hue;
			Saturation = commonImg.Saturation;
			Lightness = commonImg.Lightness;
			Opacity = commonImg.Opacity;
			Image = commonImg.Image;
		}

		#endregion
	}
}
