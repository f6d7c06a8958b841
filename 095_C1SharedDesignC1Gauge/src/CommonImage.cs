using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace C1.Shared.Design.C1Gauge
{
#if MEAS_UI
	#region ** CommonImage
	/// <summary>
	/// Represents a C1Gauge CommonImage.
	/// </summary>
	internal class CommonImage : CommonItem, IGaugeElementOwner
    {
		#region ** Fields

		private C1GaugeCustomImage _ci;

		#endregion

		#region ** Lifecycle

		public CommonImage()
		{
			_ci = new C1GaugeCustomImage(this);
		}

		// Frees all resources owned by this instance.
		internal override void Dispose()
		{
			_ci.Dispose();
		}

		#endregion

		#region IGaugeElementOwner implementation

		C1GaugeBase IGaugeElementOwner.Gauge
		{
			get
			{
				if (OwnerInner == null)
					return null;
				return OwnerInner.Gauge;
			}
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer
		{
			get
			{
				if (OwnerInner == null)
					return null;
				return OwnerInner.GaugeContainer;
			}
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache)
		{
			Redraw();
		}
		#endregion

		#region ** Serialization

		internal override void Load(XmlNode node)
		{
			Name = XmlUtil.Read(node, "name", string.Empty);

			Width = XmlUtil.Read(node, "width", double.NaN);
			Height = XmlUtil.Read(node, "height", double.NaN);
			KeepAspectRatio = XmlUtil.Read(node, "keepAspectRatio", true);
			KeepSize = XmlUtil.Read(node, "keepSize", false);

			string s = XmlUtil.Read(node, "rotateFlipType", string.Empty);
			if (s.Length > 0) RotateFlipType = (C1GaugeRotateFlipType)Enum.Parse(typeof(C1GaugeRotateFlipType), s);
			else RotateFlipType = C1GaugeRotateFlipType.RotateNoneFlipNone;

			Hue = XmlUtil.Read(node, "hue", 0d);
			Saturation = XmlUtil.Read(node, "saturation", 0d);
			Lightness = XmlUtil.Read(node, "lightness", 0d);
			Opacity = XmlUtil.Read(node, "opacity", 1d);

			Image = XmlUtil.ReadImage(node, "image");
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("commonImage");
			XmlUtil.Write(writer, "name", Name, string.Empty);

			XmlUtil.Write(writer, "width", Width, double.NaN);
			XmlUtil.Write(writer, "height", Height, double.NaN);
			XmlUtil.Write(writer, "keepAspectRatio", KeepAspectRatio, true);
			XmlUtil.Write(writer, "keepSize", KeepSize, false);

			if (RotateFlipType != C1GaugeRotateFlipType.RotateNoneFlipNone)
				writer.WriteAttributeString("rotateFlipType", RotateFlipType.ToString());

			XmlUtil.Write(writer, "hue", Hue, 0d);
			XmlUtil.Write(writer, "saturation", Saturation, 0d);
			XmlUtil.Write(writer, "lightness", Lightness, 0d);
			XmlUtil.Write(writer, "opacity", Opacity, 1d);

			XmlUtil.WriteImage(writer, "image", Image);
			writer.WriteEndElement();
		}

		#endregion

		#region ** ICloneable

		internal override CommonItem CreateInstance()
		{
			return new CommonImage();
		}

		internal override void CopySettingsFrom(CommonItem cbi)
		{
			CommonImage cf = (CommonImage)cbi;
			Width = cf.Width;
			Height = cf.Height;
			KeepAspectRatio = cf.KeepAspectRatio;
			KeepSize = cf.KeepSize;
			RotateFlipType = cf.RotateFlipType;
			Hue = cf.Hue;
			Saturation = cf.Saturation;
			Lightness = cf.Lightness;
			Opacity = cf.Opacity;
			Image = cf.Image;
		}

		#endregion

		#region ** internal

		internal C1GaugeCustomImage CustomImage
		{
			get { return _ci; }
		}
		#endregion

		#region ** CustomImage Properties

		/// <summary>
		/// Gets or sets the width of the Custom Image.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double Width
		{
			get { return _ci.Width; }
			set { _ci.Width = value; }
		}

		/// <summary>
		/// Gets or sets the height of the Custom Image.
		/// </summary>
		[DefaultValue(double.NaN)]
		public double Height
		{
			get { return _ci.Height; }
			set { _ci.Height = value; }
		}

		/// <summary>
		/// Gets or sets the used image. 
		/// </summary>
		[DefaultValue(null)]
		public Image Image
		{
			get { return _ci.Image; }
			set { _ci.Image = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the image should keep its relative size. 
		/// </summary>
		[DefaultValue(true)]
		public bool KeepAspectRatio
		{
			get { return _ci.KeepAspectRatio; }
			set { _ci.KeepAspectRatio = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the image should keep its own size within the owner. 
		/// </summary>
		[DefaultValue(false)]
		public bool KeepSize
		{
			get { return _ci.KeepSize; }
			set { _ci.KeepSize = value; }
		}

		/// <summary>
		/// Gets or sets the rotate flip operation value.
		/// </summary>
		[DefaultValue(C1GaugeRotateFlipType.RotateNoneFlipNone)]
		public C1GaugeRotateFlipType RotateFlipType
		{
			get { return _ci.RotateFlipType; }
			set { _ci.RotateFlipType = value; }
		}

		/// <summary>
		/// Gets or sets a hue value of the image entity. 
		/// </summary>
		[DefaultValue(0d)]
		public double Hue
		{
			get { return _ci.Hue; }
			set { _ci.Hue = value; }
		}

		/// <summary>
		/// Gets or sets a saturation value of the image entity. 
		/// </summary>
		[DefaultValue(0d)]
		public double Saturation
		{
			get { return _ci.Saturation; }
			set { _ci.Saturation = value; }
		}

		/// <summary>
		/// Gets or sets a lightness value of the image entity. 
		/// </summary>
		[DefaultValue(0d)]
		public double Lightness
		{
			get { return _ci.Lightness; }
			set { _ci.Lightness = value; }
		}

		/// <summary>
		/// Gets or sets a custom image opacity. 
		/// </summary>
		[TypeConverter(typeof (OpacityConverter))]
		[DefaultValue(1d)]
		public double Opacity
		{
			get { return _ci.Opacity; }
			set { _ci.Opacity = value; }
		}

		#endregion
	}
	#endregion
#endif
}
