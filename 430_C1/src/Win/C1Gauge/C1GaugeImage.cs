// Written from its caller (GaugeUtils.LoadShapes, which makes one for an "image" element; no part holds
// it): a face or cover shape that draws an image, centred on the shape's position and sized like the
// ellipse (a positive size is logical, a negative one a fraction of the layout), turned by RotateAngle.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// A gauge shape that shows an image.
	/// </summary>
	public class C1GaugeImage : C1GaugeBaseShape
	{
		private double _width = -1;
		private double _height = -1;
		private double _rotateAngle;
		private readonly C1GaugeCustomImage _image;

		public C1GaugeImage()
		{
			_image = new C1GaugeCustomImage(this);
		}

		internal override string GetXmlNodeName() => "image";

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", -1.0);
			Height = GaugeXmlHelper.ReadDoubleAttribute(node, "height", -1.0);
			RotateAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "rotateAngle", 0.0);
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			_image.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "width", Width, -1.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "height", Height, -1.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "rotateAngle", RotateAngle, 0.0);
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			_image.WriteXml(writer, "customImage");
		}

		internal override C1GaugeBaseShape CreateInstance() => new C1GaugeImage();

		internal override void CopySettingsFrom(C1GaugeBaseShape shape)
		{
			base.CopySettingsFrom(shape);
			C1GaugeImage obj = (C1GaugeImage)shape;
			_width = obj._width;
			_height = obj._height;
			_rotateAngle = obj._rotateAngle;
			_image.CopyFrom(obj._image);
		}

		[C1Category("Layout")]
		[DefaultValue(-1.0)]
		public double Width
		{
			get => _width;
			set { if (_width != value && !double.IsNaN(value)) { _width = value; NotifyOwner(); } }
		}

		[C1Category("Layout")]
		[DefaultValue(-1.0)]
		public double Height
		{
			get => _height;
			set { if (_height != value && !double.IsNaN(value)) { _height = value; NotifyOwner(); } }
		}

		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double RotateAngle
		{
			get => _rotateAngle;
			set { if (_rotateAngle != value && !double.IsNaN(value)) { _rotateAngle = value; NotifyOwner(); } }
		}

		/// <summary>
		/// Gets the image the shape shows.
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeCustomImage CustomImage
		{
			get { return _image; }
		}

		private GaugeRect Bounds(LayoutBox spi, double scaleFactor)
		{
			GaugeRect r = new GaugeRect();
			r.width = Width;
			r.width *= r.width < 0.0 ? -spi.width : spi.scale;
			r.height = Height;
			r.height *= r.height < 0.0 ? -spi.height : spi.scale;
			r.width *= scaleFactor;
			r.height *= scaleFactor;
			r.x = -r.width * 0.5;
			r.y = -r.height * 0.5;
			return r;
		}

		internal override void DrawShape(Graphics g, LayoutBox spi)
		{
			GaugeRect r = Bounds(spi, 1.0);
			RenderTo(g);
			float cx = GetScreenX(spi);
			float cy = GetScreenY(spi);
			float ra = (float)GaugeUtils.NormalizeAngle(RotateAngle);
			g.TranslateTransform(cx, cy);
			g.RotateTransform(ra);
			Image img = _image.InnerImage;
			if (img != null && r.width > 0 && r.height > 0)
			{
				g.DrawImage(img, r.ToRectangleF());
			}
			g.ResetTransform();
			if (CanHitTest())
			{
				HitRegion hr = new HitRegion(this);
				using (Region reg = GetRegion(spi, 1.0))
				{
					hr.Union(reg);
				}
				hr.Intersect(g.Clip);
				ExportTo(hr);
			}
			DrawOverlay(g);
		}

		internal Region GetRegion(LayoutBox spi, double scaleFactor)
		{
			GaugeRect r = Bounds(spi, scaleFactor);
			Region ret = new Region(r.ToRectangleF());
			using (Matrix m = new Matrix())
			{
				m.Translate(GetScreenX(spi), GetScreenY(spi));
				m.Rotate((float)GaugeUtils.NormalizeAngle(RotateAngle));
				ret.Transform(m);
			}
			return ret;
		}
	}
}
