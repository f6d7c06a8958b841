/*
 * Defines a scale decorator that draws a series of marks along a radial or linear gauge, each mark
 * being either a vector shape or an image. Properties set the mark's size (Length, Length2),
 * placement (alignment, orthogonal offset), rotation and look (border, filling, gradient, custom
 * image, value-dependent images), and most setters call Redraw when the value changes. Two
 * families of XML routines persist the settings: the plain Load/Save pairs write the full
 * definition, while the View pairs write view data and match value images by view tag. Render
 * picks the radial or linear path from the owner's type; each path builds the list of mark values,
 * then for each value moves the Graphics transform, draws the image or shape path, and gathers
 * hit-test regions into one spot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Acts as its own owner for the custom shape, border, filling, gradient and images it creates,
	/// so those parts can ask it whether the shape is custom or flipped and can reach its brush
	/// settings.
	/// </summary>
	internal class C1GaugeMarks : C1GaugeScaleDecorator, ICustomShapeOwner, IGaugeElementOwner, IGaugeBrushOwner
	{
		/// <summary>
		/// Extra rotation in degrees added to each mark; NaN is rejected by the setter.
		/// </summary>
		private double _shapeAngle;
		private double _orthogonalOffset;
		private C1GaugeCustomImage _customImage;
		private ValueImageCollection _valueImages;
		private C1GaugeCustomShape _customShape;
		private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;
		private bool _flipShape;
		/// <summary>
		/// Mark length at the start of the range, in gauge units before scaling by the paint info's
		/// K factor.
		/// </summary>
		private double _length = 14.0;
		/// <summary>
		/// Mark length at the end of the range; NaN means "same as Length", which keeps every mark
		/// the same size.
		/// </summary>
		private double _length2 = double.NaN;
		private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		private string _imageMapName = string.Empty;
		private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
		/// <summary>
		/// Only the radial path reads this flag; the linear path always derives rotation from its
		/// axis direction.
		/// </summary>
		private bool _isRotated = true;

		public C1GaugeMarks()
		{
			// Each part receives this instance as owner, so the parts exist before
			// LoadPredefinedShape below gives the custom shape its starting outline for the
			// default Rectangle shape.
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_customImage = new C1GaugeCustomImage(this);
			_valueImages = new ValueImageCollection(this);
			_customShape = new C1GaugeCustomShape(this);
			_customShape.LoadPredefinedShape(_shape);
		}

		/// <summary>
		/// Releases the custom image and every value image, then lets the base class release its
		/// own resources.
		/// </summary>
		internal override void Dispose()
		{
			_customImage.Dispose();
			_valueImages.ClearAndDispose();

			base.Dispose();
		}

		internal override string GetXmlNodeName()
		{
			return "marks";
		}

		/// <summary>
		/// Reads with the same defaults that SaveAttributes compares against, so an attribute left
		/// out of the XML restores the default value. An unknown enum name in orthogonalAlignment
		/// or shape makes Enum.Parse throw.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			Length = XmlUtil.Read(node, "length", 14.0);
			Length2 = XmlUtil.Read(node, "length2", double.NaN);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0.0);

			string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);

			if (s.Length > 0)
			{
				OrthogonalAlignment = (C1GaugeAlignment) Enum.Parse(typeof(C1GaugeAlignment), s);
			}
			else
			{
				OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
			IsRotated = XmlUtil.Read(node, "isRotated", true);
			ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
			FlipShape = XmlUtil.Read(node, "flipShape", false);

			// Shape is assigned after the other attributes and before Width, because the Shape
			// setter reloads CustomShape, which is where Width is stored.
			s = XmlUtil.Read(node, "shape", string.Empty);

			if (s.Length > 0)
			{
				Shape = (C1GaugeMarkShape) Enum.Parse(typeof(C1GaugeMarkShape), s);
			}
			else
			{
				Shape = C1GaugeMarkShape.Rectangle;
			}

			// Custom shapes keep their width inside the customShape element, so the width
			// attribute is only read for predefined shapes.
			if (Shape != C1GaugeMarkShape.Custom)
			{
				Width = XmlUtil.Read(node, "width", 5.0);
			}
		}

		/// <summary>
		/// Elements are read after attributes, so Shape is already known here and decides whether
		/// the customShape element is loaded.
		/// </summary>
		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);

			if (Shape == C1GaugeMarkShape.Custom)
			{
				CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
			}

			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

			// The collection is emptied first, so loading replaces the value images instead of
			// appending to them.
			ValueImages.ClearAndDispose();

			XmlNodeList nl = node.SelectNodes("valueImages/valueImage");

			foreach (XmlNode n in nl)
			{
				// Each value image is added to the collection before it loads its own data.
				C1GaugeValueImage val = new C1GaugeValueImage();
				ValueImages.Add(val);
				val.Load(n);
			}
		}

		/// <summary>
		/// Attributes equal to their defaults are skipped; width is written with the invariant
		/// culture so it reads back the same on any locale.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			XmlUtil.Write(writer, "length", Length, 14.0);
			XmlUtil.Write(writer, "length2", Length2, double.NaN);
			XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);

			if (OrthogonalAlignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
			}

			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

			// IsRotated is written only when it is false on a radial gauge, the one case where it
			// is not the default and has an effect.
			if (ShouldSerializeIsRotated())
			{
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			}

			XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
			XmlUtil.Write(writer, "flipShape", FlipShape, false);

			// Rectangle is the default shape, so only other shapes are written; LoadAttributes
			// treats a missing shape as Rectangle.
			if (Shape != C1GaugeMarkShape.Rectangle)
			{
				writer.WriteAttributeString("shape", Shape.ToString());
			}

			if (ShouldSerializeWidth())
			{
				writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Each child element is written only when its ShouldSerialize check allows it, and value
		/// images are wrapped in one valueImages element, which LoadElements reads back through the
		/// valueImages/valueImage path.
		/// </summary>
		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);

			if (ShouldSerializeCustomShape())
			{
				CustomShape.Save(writer, "customShape");
			}

			if (ShouldSerializeBorder())
			{
				Border.Save(writer, "border");
			}

			if (ShouldSerializeFilling())
			{
				Filling.Save(writer, "filling");
			}

			if (ShouldSerializeGradient())
			{
				Gradient.Save(writer, "gradient");
			}

			if (ShouldSerializeCustomImage())
			{
				CustomImage.Save(writer, "customImage");
			}

			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");

				foreach (C1GaugeValueImage val in ValueImages)
				{
					val.Save(writer);
				}

				writer.WriteEndElement();
			}
		}
	
		/// <summary>
		/// Reads the same attributes with the same defaults as LoadAttributes, for the view form of
		/// the data.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			Length = XmlUtil.Read(node, "length", 14.0);
			Length2 = XmlUtil.Read(node, "length2", double.NaN);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0.0);

			string s = XmlUtil.Read(node, "orthogonalAlignment", string.Empty);

			if (s.Length > 0)
			{
				OrthogonalAlignment = (C1GaugeAlignment) Enum.Parse(typeof(C1GaugeAlignment), s);
			}
			else
			{
				OrthogonalAlignment = C1GaugeAlignment.Center;
			}

			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0.0);
			IsRotated = XmlUtil.Read(node, "isRotated", true);
			ImageMapName = XmlUtil.Read(node, "imageMapName", string.Empty);
			FlipShape = XmlUtil.Read(node, "flipShape", false);

			s = XmlUtil.Read(node, "shape", string.Empty);

			if (s.Length > 0)
			{
				Shape = (C1GaugeMarkShape) Enum.Parse(typeof(C1GaugeMarkShape), s);
			}
			else
			{
				Shape = C1GaugeMarkShape.Rectangle;
			}

			if (Shape != C1GaugeMarkShape.Custom)
			{
				Width = XmlUtil.Read(node, "width", 5.0);
			}
		}

		/// <summary>
		/// Unlike LoadElements, this does not rebuild the value images: each valueImageView node is
		/// matched by its view tag to an existing value image, and nodes with no match are skipped.
		/// </summary>
		internal override void LoadViewElements(XmlNode node)
		{
			base.LoadViewElements(node);

			if (Shape == C1GaugeMarkShape.Custom)
			{
				CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
			}

			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
	
			XmlNodeList nl = node.SelectNodes("valueImages/valueImageView");

			foreach (XmlNode n in nl)
			{
				long tag = XmlUtil.ReadViewTag(n);
				C1GaugeValueImage val = ValueImages.SearchByViewTag(tag);

				if (val != null)
				{
					val.LoadView(n);
				}
			}
		}

		/// <summary>
		/// Mirrors SaveAttributes for the view form of the data.
		/// </summary>
		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			XmlUtil.Write(writer, "length", Length, 14.0);
			XmlUtil.Write(writer, "length2", Length2, double.NaN);
			XmlUtil.Write(writer, "shapeAngle", ShapeAngle, 0.0);

			if (OrthogonalAlignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("orthogonalAlignment", OrthogonalAlignment.ToString());
			}

			XmlUtil.Write(writer, "orthogonalOffset", OrthogonalOffset, 0.0);

			if (ShouldSerializeIsRotated())
			{
				writer.WriteAttributeString("isRotated", IsRotated.ToString());
			}

			XmlUtil.Write(writer, "imageMapName", ImageMapName, string.Empty);
			XmlUtil.Write(writer, "flipShape", FlipShape, false);

			if (Shape != C1GaugeMarkShape.Rectangle)
			{
				writer.WriteAttributeString("shape", Shape.ToString());
			}

			if (ShouldSerializeWidth())
			{
				writer.WriteAttributeString("width", Width.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Same as SaveElements except that each value image writes its view form through SaveView.
		/// </summary>
		internal override void SaveViewElements(XmlWriter writer)
		{
			base.SaveViewElements(writer);

			if (ShouldSerializeCustomShape())
			{
				CustomShape.Save(writer, "customShape");
			}

			if (ShouldSerializeBorder())
			{
				Border.Save(writer, "border");
			}

			if (ShouldSerializeFilling())
			{
				Filling.Save(writer, "filling");
			}

			if (ShouldSerializeGradient())
			{
				Gradient.Save(writer, "gradient");
			}

			if (ShouldSerializeCustomImage())
			{
				CustomImage.Save(writer, "customImage");
			}

			if (ShouldSerializeValueImages())
			{
				writer.WriteStartElement("valueImages");

				foreach (C1GaugeValueImage val in ValueImages)
				{
					val.SaveView(writer);
				}

				writer.WriteEndElement();
			}
		}

		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeMarks();		
		}

		/// <summary>
		/// Copies the backing fields directly, so the setters' checks and Redraw calls are
		/// bypassed. The cast throws if the source is not a C1GaugeMarks, and a clone of each
		/// source value image is added to this instance's collection.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);

			C1GaugeMarks m = (C1GaugeMarks) d;

			_length = m._length;
			_length2 = m._length2;
			_shapeAngle = m._shapeAngle;
			_orthogonalAlignment = m._orthogonalAlignment;
			_orthogonalOffset = m._orthogonalOffset;
			_isRotated = m._isRotated;
			_imageMapName = m._imageMapName;
			_flipShape = m._flipShape;
			_shape = m._shape;

			_customShape.CopySettingsFrom(m._customShape);
			_border.CopySettingsFrom(m._border);
			_filling.CopySettingsFrom(m._filling);
			_gradient.CopySettingsFrom(m._gradient);
			_customImage.CopySettingsFrom(m._customImage);

			foreach (C1GaugeValueImage val in m._valueImages)
			{
				_valueImages.Add((C1GaugeValueImage) ((ICloneable) val).Clone());
			}
		}

		/// <summary>
		/// Hides IsRotated on linear gauges, whose rendering ignores it, and hides ValueImages when
		/// an image map name is set, because rendering then uses the map's value images whenever
		/// the owner finds that map.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name)
		{
			if (name == "IsRotated" && Owner is C1LinearGauge)
			{
				return false;
			}

			if (_imageMapName.Length > 0 && name == "ValueImages")
			{
				return false;
			}

			return base.IsPropertyBrowsable(name);
		}

		#region ICustomShapeOwner

		/// <summary>
		/// The setter writes _shape directly instead of going through Shape, so the Shape setter's
		/// ResetShape call does not clear the custom shape that is about to be copied in.
		/// </summary>
		bool ICustomShapeOwner.IsCustomShape
		{
			get
			{
				return Shape == C1GaugeMarkShape.Custom;
			}

			set
			{
				_shape = C1GaugeMarkShape.Custom;
			}
		}

		bool ICustomShapeOwner.FlipShape
		{
			get
			{
				return FlipShape;
			}
		}

		#endregion

		#region IGaugeBrushOwner

		C1GaugeFilling IGaugeBrushOwner.Filling
		{
			get
			{
				return Filling;
			}
		}

		C1GaugeGradient IGaugeBrushOwner.Gradient
		{
			get
			{
				return Gradient;
			}
		}

		#endregion

		[DefaultValue(14.0)]
		public double Length
		{
			get
			{
				return _length;
			}

			set
			{
				// Negative lengths and values equal to the current one are ignored silently; NaN
				// is also ignored, because any comparison with NaN is false.
				if (_length != value && value >= 0.0)
				{
					_length = value;
					Redraw();
				}
			}
		}

		[DefaultValue(double.NaN)]
		public double Length2
		{
			get
			{
				return _length2;
			}

			set
			{
				// NaN is accepted here on purpose and means "use Length"; other negative values
				// are ignored.
				if (_length2 != value)
				{
					if (Double.IsNaN(value) || value >= 0.0)
					{
						_length2 = value;
						Redraw();
					}
				}
			}
		}

		[DefaultValue(0.0)]
		public double ShapeAngle
		{
			get
			{
				return _shapeAngle;
			}

			set
			{
				if (_shapeAngle != value && !Double.IsNaN(value))
				{
					_shapeAngle = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment OrthogonalAlignment
		{
			get
			{
				return _orthogonalAlignment;
			}

			set
			{
				if (_orthogonalAlignment != value)
				{
					_orthogonalAlignment = value;
					Redraw();
				}
			}
		}

		[DefaultValue(0.0)]
		public double OrthogonalOffset
		{
			get
			{
				return _orthogonalOffset;
			}

			set
			{
				if (_orthogonalOffset != value && !Double.IsNaN(value))
				{
					_orthogonalOffset = value;
					Redraw();
				}
			}
		}

		public bool IsRotated
		{
			get
			{
				return _isRotated;
			}

			set
			{
				if (_isRotated != value)
				{
					_isRotated = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Only a cleared flag on a radial gauge is persisted, so a true value or a linear owner
		/// always uses the default of true.
		/// </summary>
		protected bool ShouldSerializeIsRotated()
		{
			return !IsRotated && Owner is C1RadialGauge;
		}

		protected void ResetIsRotated()
		{
			IsRotated = true;
		}

		[DefaultValue(false)]
		public bool FlipShape
		{
			get
			{
				return _flipShape;
			}

			set
			{
				if (_flipShape != value)
				{
					_flipShape = value;
					Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeMarkShape.Rectangle)]
		public C1GaugeMarkShape Shape
		{
			get
			{
				return _shape;
			}

			// Switching to Custom resets the custom shape; any other shape loads its predefined
			// outline into CustomShape and redraws.
			set
			{
				if (_shape != value)
				{
					_shape = value;

					if (value == C1GaugeMarkShape.Custom)
					{
						CustomShape.ResetShape();
					}
					else
					{
						CustomShape.LoadPredefinedShape(value);
						Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Stored as the custom shape's MaxWidth, so a width set for a predefined shape is kept in
		/// the same object that draws it; the setter does not call Redraw itself.
		/// </summary>
		public double Width
		{
			get
			{
				return CustomShape.MaxWidth;
			}

			set
			{
				CustomShape.MaxWidth = value;
			}
		}

		/// <summary>
		/// A custom shape writes its width inside its customShape element, so the width attribute
		/// is only needed for predefined shapes whose width differs from 5.
		/// </summary>
		protected bool ShouldSerializeWidth()
		{
			return Shape != C1GaugeMarkShape.Custom &&
				Width != 5.0;
		}

		protected void ResetWidth()
		{
			Width = 5.0;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(CustomShapeExpandableConverter))]
		public C1GaugeCustomShape CustomShape
		{
			get
			{
				return _customShape;
			}

			// A non-null value switches the marks to a custom shape and copies the given shape's
			// settings into the existing object, so the instance held by this decorator never
			// changes; null is ignored.
			set
			{
				if (value != null)
				{
					((ICustomShapeOwner) this).IsCustomShape = true;
					_customShape.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeCustomShape()
		{
			// The custom shape is only persisted while Shape is Custom, since predefined shapes
			// are rebuilt from Shape on load.
			return Shape == C1GaugeMarkShape.Custom &&
				GaugeUtil.ShouldSerializeObject(_customShape);
		}

		protected void ResetCustomShape()
		{
			_customShape.CommonShapeName = string.Empty;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(BorderExpandableConverter))]
		public C1GaugeBorder Border
		{
			get
			{
				return _border;
			}

			// Border, Filling, Gradient and CustomImage setters below all copy settings into the
			// object this decorator already owns, so references handed out by the getters stay
			// valid; null is ignored.
			set
			{
				if (value != null)
				{
					_border.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeBorder()
		{
			return GaugeUtil.ShouldSerializeObject(_border);
		}

		protected void ResetBorder()
		{
			_border.CommonBorderName = string.Empty;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(FillingExpandableConverter))]
		public C1GaugeFilling Filling
		{
			get
			{
				return _filling;
			}

			set
			{
				if (value != null)
				{
					_filling.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeFilling()
		{
			return GaugeUtil.ShouldSerializeObject(_filling);
		}

		protected void ResetFilling()
		{
			_filling.CommonFillingName = string.Empty;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(GradientExpandableConverter))]
		public C1GaugeGradient Gradient
		{
			get
			{
				return _gradient;
			}

			set
			{
				if (value != null)
				{
					_gradient.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeGradient()
		{
			return GaugeUtil.ShouldSerializeObject(_gradient);
		}

		protected void ResetGradient()
		{
			_gradient.CommonGradientName = string.Empty;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(CustomImageExpandableConverter))]
		public C1GaugeCustomImage CustomImage
		{
			get
			{
				return _customImage;
			}

			set
			{
				if (value != null)
				{
					_customImage.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		protected bool ShouldSerializeCustomImage()
		{
			return GaugeUtil.ShouldSerializeObject(_customImage);
		}

		protected void ResetCustomImage()
		{
			_customImage.CommonImageName = string.Empty;
		}

		[DefaultValue("")]
		public string ImageMapName
		{
			get
			{
				return _imageMapName;
			}

			set
			{
				// Null is stored as an empty string, which IsPropertyBrowsable and the image-map
				// lookups rely on through Length and the map indexer.
				if (value == null)
				{
					value = string.Empty;
				}

				if (_imageMapName != value)
				{
					_imageMapName = value;
					Redraw();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueImageCollection ValueImages
		{
			get
			{
				return _valueImages;
			}
		}

		protected bool ShouldSerializeValueImages()
		{
			return _valueImages.Count > 0;
		}

		/// <summary>
		/// Default position of the marks on the scale, returned to the base decorator.
		/// </summary>
		internal override double DefaultLocation
		{
			get
			{
				return 85.0;
			}
		}

		/// <summary>
		/// Sets up the clipping for this decorator, draws through the renderer matching the owner's
		/// type, and registers the hit-test spot only if some mark was drawn hit-testable. An owner
		/// that is neither radial nor linear draws nothing, and clipping is reset in every case.
		/// </summary>
		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer cnt = Owner.GaugeContainer;
			
			cnt.UpdateClipping(g, Owner, null, Clippings);

			HitTestSpot marksSpot = null;

			if (Owner is C1RadialGauge)
			{
				RenderOnRadialGauge(g, (RadialGaugePaintInfo) Owner.PaintInfo, shadow, ref marksSpot);
			}
			else if (Owner is C1LinearGauge)
			{
				RenderOnLinearGauge(g, (LinearGaugePaintInfo) Owner.PaintInfo, shadow, ref marksSpot);
			}

			if (marksSpot != null)
			{
				// The spot is clipped with the region in effect during drawing, so hit testing
				// matches what is visible.
				marksSpot.UpdateClipping(g.Clip);
				cnt.HotSpotList.Add(marksSpot);
			}

			cnt.ResetClipping(g);
		}

		/// <summary>
		/// Uses the image map's value images when the map named by ImageMapName exists, otherwise
		/// this decorator's own collection.
		/// </summary>
		internal override bool IsBound()
		{
			CommonImageMap map = Owner.ImageMaps[_imageMapName];
			if ((map != null ? map.ValueImages : _valueImages).ContainsBoundImages()) {
				return true;
			}

            return base.IsBound();
		}

		/// <summary>
		/// A mark set belongs to a sequence when it has a sequence number and either a fixed
		/// Interval or irregular end marks without an IntervalWidth; marks spaced by IntervalWidth
		/// are excluded.
		/// </summary>
		internal override bool IsInSequence()
		{
			return SequenceNo >= 0 && (!double.IsNaN(Interval) ||
				(ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth));
		}

		/// <summary>
		/// Applies the same test as IsInSequence and then hands the owner's mark list for this
		/// sequence number to GenerateValues (fixed interval) or AddEnds (irregular ends only).
		/// </summary>
		internal override void CountValues()
		{
			if (SequenceNo >= 0)
			{
				bool step = !double.IsNaN(Interval);

				if (step || (ShowIrregularFrom || ShowIrregularTo) && double.IsNaN(IntervalWidth))
				{
					double from, to, fromA, toA;

					if (PrepareFromTo(out from, out to, out fromA, out toA))
					{
						List<double> marks = Owner.PaintInfo.GetMarks(SequenceNo);
						List<double> values = new List<double>();

						if (step)
						{
							GenerateValues(marks, values, from, to, fromA, toA);
						}
						else
						{
							AddEnds(marks, values, from, to, fromA, toA);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the marks around the dial. Locations and lengths are scaled by rgi.K; each value
		/// becomes an angle, and the mark is placed at a radius along that angle, optionally
		/// shifted sideways by the orthogonal offset.
		/// </summary>
		private void RenderOnRadialGauge(Graphics g,
			RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
		{
			double from, to, fromA, toA;

			// Nothing is drawn when PrepareFromTo reports no usable range.
			if (!PrepareFromTo(out from, out to, out fromA, out toA))
			{
				return;
			}

			double startAngle = rgi.StartAngle;
			double sweepAngle = rgi.SweepAngle;

			#region Calculate marks locations.

			double location1;
			double location2;

			// location1 and location2 are the radial positions at the start and end of the range;
			// the alignment offset is added to both.
			GetLocations(out location1, out location2, rgi.K);

			location1 += AlignmentOffset;
			location2 += AlignmentOffset;

			double length1 = Length;
			double length2 = Length2;

			// Example: Length 14, Length2 NaN and K 2 give length1 = length2 = 28, so sizeChanging
			// stays false and one shape is reused for every mark.
			if (Double.IsNaN(length2))
			{
				length2 = length1;
			}

			length1 *= rgi.K;
			length2 *= rgi.K;

			#endregion
			
			List<double> values = new List<double>();

			// Three ways to produce values: a fixed Interval, a physical spacing given by
			// IntervalWidth (scaled by K and measured along the arc), or only the range ends.
			if (!Double.IsNaN(Interval))
			{
				GenerateValues(rgi.GetMarks(SequenceNo), values, from, to, fromA, toA);
			}
			else if (!Double.IsNaN(IntervalWidth))
			{
				GenerateRadialValues(values, from, to, fromA, toA,
					location1, location2, IntervalWidth * rgi.K, sweepAngle);
			}
			else
			{
				AddEnds(rgi.GetMarks(SequenceNo), values, from, to, fromA, toA);
			}

			if (values.Count == 0)
			{
				return;
			}

			// imageIndex starts at 1 because videos[0] supplies the first image and valueImage
			// then points at videos[1], the next threshold to pass.
			double imageWidth, imageHeight;
			C1GaugeCustomImage customImage;
			int imageIndex = 1;
			C1GaugeValueImage valueImage = null;

			CommonImageMap map = Owner.ImageMaps[ImageMapName];

			List<C1GaugeValueImage> videos;

			if (map != null)
			{
				videos = map.ValueImages.GetItemList(this);
			}
			else
			{
				videos = ValueImages.GetItemList(this);
			}

			bool imageExists;

			// With value images, the first one's image is used from the start; without them,
			// CustomImage is used, replaced by the owner's common image when its CommonImageName
			// resolves.
			if (videos.Count > 0)
			{
				valueImage = (C1GaugeValueImage) videos[0];
				customImage = valueImage.InnerCustomImage;
				imageExists = customImage.GetImageSize(rgi.K, out imageWidth, out imageHeight);

				if (videos.Count > 1)
				{
					valueImage = (C1GaugeValueImage) videos[1];
				}
			}
			else
			{
				customImage = CustomImage;
				CommonImage commonImage = Owner.GetCommonImage(customImage.CommonImageName);

				if (commonImage != null)
				{
					customImage = commonImage.CustomImage;
				}

				imageExists = customImage.GetImageSize(rgi.K,
					out imageWidth, out imageHeight);

				// A single image that exists but has a zero dimension cannot be drawn at any
				// value, so rendering stops here.
				if (imageExists && (imageWidth == 0.0 || imageHeight == 0.0))
				{
					return;
				}
			}

			#region Variables for drawing color.

			int colorIndex = 0;
			int prevColorInt = 0;
			C1GaugeValueColor prevColor = null;
			C1GaugeValueColor nextColor = null;
			ColorData prevData = null;
			ColorData nextData = null;
			double intervalI = 0.0;

			ValueColorCollection valueColors;
			// Value colors only apply to solid, gradient and hatch brushes. With no value colors,
			// non-gradient fillings get one brush up front, while gradient brushes are built later
			// from the mark bounds.
			C1GaugeValueColorFalloff falloff = GetInnerValueColors(out valueColors);
			List<C1GaugeValueColor> colors = null;

			C1GaugeBrushType brushType = Filling.BrushType;
			Brush brush = null;
			Pen pen = null;

			// The shadow pass fills every shape with one solid brush and creates no pen.
			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				if (brushType == C1GaugeBrushType.SolidColor ||
					brushType == C1GaugeBrushType.Gradient ||
					brushType == C1GaugeBrushType.Hatch)
				{
					colors = valueColors.GetItemList(this);
				}

				if (colors != null && colors.Count > 0)
				{
					prevColor = (C1GaugeValueColor) colors[0];
					nextColor = prevColor;
					prevData = new ColorData(prevColor.ColorIntBack, 0.0f);
					nextData = prevData;
				}
				else if (brushType != C1GaugeBrushType.Gradient)
				{
					brush = Filling.CreateBrush(null);
				}

				pen = Border.CreatePen(rgi.K);
			}

			#endregion

			GraphicsPath shapePath = null;

			#region Variables for drawing shape.

			C1GaugeAlignment alignment = Alignment;
			C1GaugeAlignment orthogonalAlignment = OrthogonalAlignment;
			bool rotated = IsRotated;

			// sizeChanging forces the shape to be rebuilt for every mark; otherwise it is built
			// once for the first mark and reused.
			bool sizeChanging = (length1 != length2);

			bool locationChanging =
				alignment != C1GaugeAlignment.Center ||
				orthogonalAlignment != C1GaugeAlignment.Center;

			// Because && binds tighter than ||, this is sizeChanging or (alignment offsets,
			// rotated marks and differing locations all together), in which case alignment is
			// recomputed for each mark.
			bool createShape = sizeChanging ||
				(locationChanging && rotated) &&
				(location1 != location2);
			
			// coords means location or length varies along the range, so both must be interpolated
			// for each value.
			bool coords = createShape || (location1 != location2);

			double shapeAngle = GaugeUtil.Mod360(ShapeAngle);

			double rotation = shapeAngle;
			bool invertOffset = false;

			double orthogonalOffset = OrthogonalOffset * rgi.K;

			// A negative sweep runs the dial the other way, so the sideways offset and the
			// alignment adjustments below are mirrored.
			if (rgi.SweepAngle < 0.0)
			{
				orthogonalOffset = -orthogonalOffset;
				invertOffset = true;
			}

			double offset = orthogonalOffset;

			RectangleD bounds = new RectangleD();
			double shiftX = 0.0;
			double shiftY = 0.0;
			double actualLocation1 = location1;
			// Without interpolation, the shape height stays at the scaled Length for every mark.
			double actualLocation2 = length1;
			double xOffset = rgi.PX;
			double yOffset = rgi.PY;

			if (shadow)
			{
				xOffset += Shadow.OffsetXInt;
				yOffset += Shadow.OffsetYInt;
			}

			#endregion

			for (int i = 0; i < values.Count; i++)
			{
				double v = values[i];

				#region Custom image processing.

				// Walks forward through the value images: when v reaches the next threshold, that
				// image becomes current. Example with thresholds 0, 50 and 80: v = 40 keeps the
				// first image; v = 60 switches to the image at 50 and leaves valueImage pointing
				// at 80. The walk never goes back, so a later value below a passed threshold keeps
				// the later image.
				if (valueImage != null)
				{
					if (imageIndex < videos.Count && v >= valueImage.InnerValue)
					{
						do
						{
							imageIndex++;
							customImage = valueImage.InnerCustomImage;

							if (imageIndex >= videos.Count)
							{
								break;
							}

							valueImage = (C1GaugeValueImage) videos[imageIndex];
						}
						while (v >= valueImage.InnerValue);

						imageExists = customImage.GetImageSize(rgi.K,
							out imageWidth, out imageHeight);
					}

					// Marks whose current image has a zero dimension are skipped.
					if (imageExists && (imageWidth == 0.0 || imageHeight == 0.0))
					{
						continue;
					}
				}

				#endregion

				double alpha = Owner.ValueToAlpha(v);
				// Example: startAngle 180, sweepAngle 180 and alpha 0.5 give a central angle of
				// 270 degrees.
				double centralAngle = sweepAngle * alpha + startAngle;
				
				if (rotated)
				{
					// Rotated marks follow the dial: central angle 30 with ShapeAngle 0 gives
					// rotation 120, so the shape's own axis points along the radius.
					rotation = GaugeUtil.Mod360(centralAngle + shapeAngle + 90.0);
				}

				centralAngle *= (Math.PI / 180.0);

				if (coords)
				{
					// The interpolation uses the fromA..toA fraction: location1 80, location2 100
					// and alpha 0.25 give 85.
					alpha = Owner.ValueToAlpha(v, fromA, toA);
					actualLocation1 = (location2 - location1) * alpha + location1;
					actualLocation2 = (length2 - length1) * alpha + length1;
				}

				if (sizeChanging || i == 0)
				{
					#region Create or adjust shape.

					if (imageExists)
					{
						// KeepSize draws the image at its own scaled size; KeepAspectRatio fits
						// the width to the mark length; otherwise the width comes from Width times
						// K. The bounds are centred on the origin.
						if (customImage.KeepSize)
						{
							actualLocation2 = imageHeight;
							bounds.Width = imageWidth;
						}
						else if (customImage.KeepAspectRatio)
						{
							bounds.Width = (actualLocation2 * imageWidth / imageHeight);
						}
						else
						{
							bounds.Width = Width * rgi.K;
						}

						bounds.Height = actualLocation2;
						bounds.X = -bounds.Width * 0.5;
						bounds.Y = -actualLocation2 * 0.5;
					}
					else
					{
						if (shapePath != null)
						{
							shapePath.Dispose();
						}

						// CreatePath also fills in bounds for the shape, which the alignment code
						// and brushes below read.
						shapePath = CustomShape.CreatePath(bounds,
							-actualLocation2 * 0.5, actualLocation2, rgi.K);
					}

					#endregion
				}

				if (locationChanging)
				{
					#region Adjust marks.

					// Alignment moves the mark by half its bounds so its edge, not its centre,
					// sits on the location line. For shape angles of 0, 90, 180 or 270 this is
					// done by adding the bounds directly; any other angle, or an unrotated mark,
					// goes through the vector rotation below.
					if (createShape || i == 0)
					{
						bool calcOffset = false;

						if (rotated)
						{
							offset = orthogonalOffset;

							if (shapeAngle == 0.0 || shapeAngle == 180.0)
							{
								if (orthogonalAlignment == C1GaugeAlignment.Out)
								{
									offset += invertOffset ? bounds.X : -bounds.X;
								}
								else if (orthogonalAlignment == C1GaugeAlignment.In)
								{
									offset += invertOffset ? -bounds.X : bounds.X;
								}

								if (alignment == C1GaugeAlignment.Out)
								{
									actualLocation1 -= bounds.Y;
								}
								else if (alignment == C1GaugeAlignment.In)
								{
									actualLocation1 += bounds.Y;
								}
							}
							else if (shapeAngle == 270.0 || shapeAngle == 90.0)
							{
								if (orthogonalAlignment == C1GaugeAlignment.Out)
								{
									offset += invertOffset ? bounds.Y : -bounds.Y;
								}
								else if (orthogonalAlignment == C1GaugeAlignment.In)
								{
									offset += invertOffset ? -bounds.Y : bounds.Y;
								}

								if (alignment == C1GaugeAlignment.Out)
								{
									actualLocation1 -= bounds.X;
								}
								else if (alignment == C1GaugeAlignment.In)
								{
									actualLocation1 += bounds.X;
								}
							}
							else
							{
								calcOffset = true;
							}
						}
						else
						{
							calcOffset = true;
						}

						if (calcOffset)
						{
							double dw = 0.0;
							double dh = 0.0;

							if (orthogonalAlignment == C1GaugeAlignment.Out)
							{
								dw = invertOffset ? bounds.X : -bounds.X;
							}
							else if (orthogonalAlignment == C1GaugeAlignment.In)
							{
								dw = invertOffset ? -bounds.X : bounds.X;
							}

							if (alignment == C1GaugeAlignment.Out)
							{
								dh = bounds.Y;
							}
							else if (alignment == C1GaugeAlignment.In)
							{
								dh = -bounds.Y;
							}

							// Rotates the offset vector (dw, dh) by ShapeAngle. Example: dw 0 and
							// dh 3 give side 3 and an angle of 90 degrees; ShapeAngle 90 turns it
							// to 180, so dw becomes -3 and dh about 0.
							double side = Math.Sqrt(dw * dw + dh * dh);

							if (shapeAngle != 0.0 && side > 0.0)
							{
								alpha = Math.Asin(dh / side);

								if (dw < 0)
								{
									alpha = Math.PI - alpha;
								}

								alpha = ((alpha * 180.0 / Math.PI) + shapeAngle) *
									(Math.PI / 180.0);

								dw = Math.Cos(alpha) * side;
								dh = Math.Sin(alpha) * side;
							}

							// Rotated marks apply the shift as sideways offset and radial change;
							// unrotated marks shift in screen X and Y.
							if (rotated)
							{
								offset += dw;
								actualLocation1 -= dh;
							}
							else
							{
								shiftX = dw;
								shiftY = dh;
							}
						}
					}

					#endregion
				}

				// Empty bounds, from a zero width or length, skip drawing for this value.
				if (bounds.Width > 0.0 && bounds.Height > 0.0)
				{
					#region Create transformation.

					double centralSide = actualLocation1;

					// The sideways offset is turned into polar form: location 100 and offset 10
					// add about 5.71 degrees to the angle and give a radius of about 100.5.
					if (offset != 0.0)
					{
						centralAngle += Math.Atan2(offset, actualLocation1);
						centralSide = Math.Sqrt(actualLocation1 * actualLocation1 +
							offset * offset);
					}

					double dx = Math.Cos(centralAngle) * centralSide + shiftX + xOffset;
					double dy = Math.Sin(centralAngle) * centralSide + shiftY + yOffset;

					g.TranslateTransform((float) dx, (float) dy);
					g.RotateTransform((float) rotation);

					#endregion

					#region Draw.

					if (imageExists)
					{
						if (shadow)
						{
							GaugeUtil.DrawImageShadow(g, customImage,
								bounds, Shadow.OpacityInt);
						}
						else
						{						
							// The hit-test region is built from the same translation and rotation
							// as the Graphics transform, so it lines up with the drawn image.
							g.DrawImage(customImage.InnerImage, bounds.ToRectangleF());

							if (IsHitTestable())
							{
								Matrix m = new Matrix();
								m.Translate((float) dx, (float) dy);
								m.Rotate((float) rotation);

								Region r = new Region(bounds.ToRectangleF());
								r.Transform(m);
								m.Dispose();

								if (spot == null)
								{
									spot = new HitTestSpot(this);
								}

								spot.AppendRegion(r);
								r.Dispose();
							}
						}
					}
					else
					{
						if (shadow)
						{
							g.FillPath(brush, shapePath);
						}
						else
						{
							#region Calculate color and create brush.

							// Value colors step forward like the value images. With a falloff, the
							// colour is blended between the two thresholds that surround v:
							// thresholds 0 and 100 give intervalI 0.01, so v = 40 blends 40
							// percent of the way toward the next colour.
							if (prevColor != null)
							{
								if (colorIndex < colors.Count && v >= nextColor.InnerValue)
								{
									do
									{
										colorIndex ++;
										prevColor = nextColor;
										prevData = nextData;

										if (colorIndex >= colors.Count)
										{
											break;
										}

										nextColor = (C1GaugeValueColor) colors[colorIndex];
										nextData = new ColorData(nextColor.ColorIntBack, 0.0f);
									}
									while (v >= nextColor.InnerValue);
				
									intervalI = (nextColor.InnerValue - prevColor.InnerValue);

									if (intervalI != 0.0)
									{
										intervalI = 1.0 / intervalI;
									}
								}

								int currColor;

								// With no falloff, or equal thresholds after the last one, the
								// previous threshold's colour is used unchanged.
								if (falloff == C1GaugeValueColorFalloff.None || intervalI == 0.0)
								{
									currColor = prevColor.ColorIntBack.ToArgb();
								}
								else
								{
									currColor = prevData.BlendRich((float)
										((v - prevColor.InnerValue) * intervalI),
										nextData, falloff);
								}

								// The brush is rebuilt only when the colour changes, no brush
								// exists yet, or a gradient must follow changing bounds.
								if (currColor != prevColorInt || brush == null ||
									(brushType == C1GaugeBrushType.Gradient && sizeChanging))
								{
									if (brush != null)
									{
										brush.Dispose();
									}

									brush = Filling.CreateBrush(bounds, currColor);
									prevColorInt = currColor;
								}
							}
							else if (brushType == C1GaugeBrushType.Gradient)
							{
								if (sizeChanging || i == 0)
								{
									if (brush != null)
									{
										brush.Dispose();
									}

									brush = Filling.CreateBrush(bounds);
								}
							}

							#endregion

							if (brush != null)
							{
								g.FillPath(brush, shapePath);
							}

							if (pen != null)
							{
								g.DrawPath(pen, shapePath);
							}

							if (IsHitTestable())
							{
								Matrix m = new Matrix();
								m.Translate((float) dx, (float) dy);
								m.Rotate((float) rotation);

								Region r = new Region(shapePath);
								r.Transform(m);
								m.Dispose();

								if (spot == null)
								{
									spot = new HitTestSpot(this);
								}

								spot.AppendRegion(r);
								r.Dispose();
							}
						}
					}

					#endregion

					// The transform is reset after each mark, because the next mark's translation
					// and rotation are absolute, not relative.
					g.ResetTransform();
				}
			}

			// The path, brush and pen are shared by all marks and are only released after the
			// loop.
			if (shapePath != null)
			{
				shapePath.Dispose();
			}

			if (brush != null)
			{
				brush.Dispose();
			}

			if (pen != null)
			{
				pen.Dispose();
			}
		}

		/// <summary>
		/// Draws the marks along a straight axis. Values map to a position along the axis,
		/// locations to the distance across it, and the mark rotation is fixed by the axis
		/// direction plus ShapeAngle.
		/// </summary>
		private void RenderOnLinearGauge(Graphics g,
			LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
		{
			double from, to, fromA, toA;

			if (!PrepareFromTo(out from, out to, out fromA, out toA))
			{
				return;
			}

			bool invertOffset = false;

			// Lengths and offsets use Kabs, while GetLocations still receives the signed K; an
			// inverted X axis mirrors the orthogonal offset.
			double orthogonalOffset = OrthogonalOffset * lgi.Kabs;

			if (lgi.XAxisInverted)
			{
				orthogonalOffset = -orthogonalOffset;
				invertOffset = true;
			}

			// offset turns a value's fraction into an axis coordinate: AxisStart 10, AxisLength
			// 200 and alpha 0.5 place the mark at 110 plus the orthogonal offset.
			double offset = orthogonalOffset + lgi.AxisStart;
			double totalLength = lgi.AxisLength;

			#region Calculate marks locations.

			double location1;
			double location2;

			GetLocations(out location1, out location2, lgi.K);

			bool inverted = false;
			double adjust = AlignmentOffset;

			// An inverted Y axis mirrors the alignment offset and the alignment adjustments below;
			// lgi.Base moves the locations onto the axis baseline.
			if (lgi.YAxisInverted)
			{
				adjust = -adjust;
				inverted = true;
			}

			location1 += (lgi.Base + adjust);
			location2 += (lgi.Base + adjust);

			double length1 = Length;
			double length2 = Length2;

			if (Double.IsNaN(length2))
			{
				length2 = length1;
			}

			length1 *= lgi.Kabs;
			length2 *= lgi.Kabs;

			#endregion

			List<double> values = new List<double>();

			// Same three value modes as the radial path, with IntervalWidth measured along the
			// axis length.
			if (!Double.IsNaN(Interval))
			{
				GenerateValues(lgi.GetMarks(SequenceNo), values, from, to, fromA, toA);
			}
			else if (!Double.IsNaN(IntervalWidth))
			{
				GenerateLinearValues(values, from, to, fromA, toA,
					location1, location2, IntervalWidth * lgi.Kabs, totalLength);
			}
			else
			{
				AddEnds(lgi.GetMarks(SequenceNo), values, from, to, fromA, toA);
			}
			
			if (values.Count == 0)
			{
				return;
			}

			double imageWidth, imageHeight;
			C1GaugeCustomImage customImage;
			int imageIndex = 1;
			C1GaugeValueImage valueImage = null;

			CommonImageMap map = Owner.ImageMaps[ImageMapName];

			List<C1GaugeValueImage> videos;

			if (map != null)
			{
				videos = map.ValueImages.GetItemList(this);
			}
			else
			{
				videos = ValueImages.GetItemList(this);
			}

			bool imageExists;

			// Image selection matches the radial path, sized with Kabs.
			if (videos.Count > 0)
			{
				valueImage = (C1GaugeValueImage) videos[0];
				customImage = valueImage.InnerCustomImage;
				imageExists = customImage.GetImageSize(lgi.Kabs,
					out imageWidth, out imageHeight);

				if (videos.Count > 1)
				{
					valueImage = (C1GaugeValueImage) videos[1];
				}
			}
			else
			{
				customImage = CustomImage;
				CommonImage commonImage = Owner.GetCommonImage(customImage.CommonImageName);

				if (commonImage != null)
				{
					customImage = commonImage.CustomImage;
				}

				imageExists = customImage.GetImageSize(lgi.Kabs,
					out imageWidth, out imageHeight);

				if (imageExists)
				{
					if (imageWidth == 0.0 || imageHeight == 0.0)
					{
						return;
					}
				}
			}

			#region Variables for drawing color.

			int prevColorInt = 0;
			int colorIndex = 0;
			C1GaugeValueColor prevColor = null;
			C1GaugeValueColor nextColor = null;
			ColorData prevData = null;
			ColorData nextData = null;
			List<C1GaugeValueColor> colors = null;

			// Colour and brush setup matches the radial path; the border pen is sized with Kabs.
			C1GaugeBrushType brushType = Filling.BrushType;
			double intervalI = 0.0;

			ValueColorCollection valueColors;
			C1GaugeValueColorFalloff falloff = GetInnerValueColors(out valueColors);

			Brush brush = null;
			Pen pen = null;

			if (shadow)
			{
				brush = new SolidBrush(Shadow.ColorInt);
			}
			else
			{
				if (brushType == C1GaugeBrushType.SolidColor ||
					brushType == C1GaugeBrushType.Gradient ||
					brushType == C1GaugeBrushType.Hatch)
				{
					colors = valueColors.GetItemList(this);
				}

				if (colors != null && colors.Count > 0)
				{
					prevColor = (C1GaugeValueColor) colors[0];
					nextColor = prevColor;
					prevData = new ColorData(prevColor.ColorIntBack, 0.0f);
					nextData = prevData;
				}
				else if (brushType != C1GaugeBrushType.Gradient)
				{
					brush = Filling.CreateBrush(null);
				}

				pen = Border.CreatePen(lgi.Kabs);
			}

			#endregion

			GraphicsPath shapePath = null;

			#region Variables for drawing shape.

			C1GaugeAlignment alignment = Alignment;
			C1GaugeAlignment orthogonalAlignment = OrthogonalAlignment;

			bool sizeChanging = (length1 != length2);

			bool locationChanging =
				alignment != C1GaugeAlignment.Center ||
				orthogonalAlignment != C1GaugeAlignment.Center;

			// Unlike the radial path, alignment is only recomputed when the shape itself changes,
			// so coords only depends on varying length or location.
			bool coords = sizeChanging || (location1 != location2);

			RectangleD bounds = new RectangleD();
			double rotation = ShapeAngle;

			// The axis sets the base rotation: a vertical axis adds 90, or 270 when inverted, and
			// a horizontal axis adds 180 unless inverted. Example: a vertical, non-inverted axis
			// with ShapeAngle 0 gives 90.
			if (lgi.IsVertical)
			{
				if (lgi.YAxisInverted)
				{
					rotation += 270.0;
				}
				else
				{
					rotation += 90.0;
				}
			}
			else
			{
				if (!lgi.YAxisInverted)
				{
					rotation += 180.0;
				}
			}

			rotation = GaugeUtil.Mod360(rotation);

			double offsetX = 0.0;
			double offsetY = 0.0;

			double actualLocation1 = location1;
			double actualLocation2 = length1;
			double xOffset = 0.0;
			double yOffset = 0.0;

			if (shadow)
			{
				xOffset = Shadow.OffsetXInt;
				yOffset = Shadow.OffsetYInt;
			}

			#endregion

			for (int i = 0; i < values.Count; i++)
			{
				double v = values[i];

				#region Custom image processing.

				if (valueImage != null)
				{
					// Same forward walk through value images as the radial path.
					if (imageIndex < videos.Count && v >= valueImage.InnerValue)
					{
						do
						{
							imageIndex++;
							customImage = valueImage.InnerCustomImage;

							if (imageIndex >= videos.Count)
							{
								break;
							}

							valueImage = (C1GaugeValueImage) videos[imageIndex];
						}
						while (v >= valueImage.InnerValue);

						imageExists = customImage.GetImageSize(lgi.Kabs,
							out imageWidth, out imageHeight);
					}

					if (imageExists && (imageWidth == 0.0 || imageHeight == 0.0))
					{
						continue;
					}
				}

				#endregion

				double alpha = Owner.ValueToAlpha(v);
				double width = totalLength * alpha + offset;

				if (coords)
				{
					alpha = Owner.ValueToAlpha(v, fromA, toA);
					actualLocation1 = (location2 - location1) * alpha + location1;
					actualLocation2 = (length2 - length1) * alpha + length1;
				}

				double xCoord;
				double yCoord;

				// On a vertical axis the value runs along Y and the location along X; a horizontal
				// axis swaps them.
				if (lgi.IsVertical)
				{
					yCoord = width;
					xCoord = actualLocation1;
				}
				else
				{
					xCoord = width;
					yCoord = actualLocation1;
				}

				if (sizeChanging || i == 0)
				{
					#region Create shapePath and adjust bounds.

					if (imageExists)
					{
						if (customImage.KeepSize)
						{
							actualLocation2 = imageHeight;
							bounds.Width = imageWidth;
						}
						else if (customImage.KeepAspectRatio)
						{
							bounds.Width = (actualLocation2 * imageWidth / imageHeight);
						}
						else
						{
							bounds.Width = Width * lgi.Kabs;
						}

						bounds.Height = actualLocation2;
						bounds.X = -bounds.Width * 0.5;
						bounds.Y = -actualLocation2 * 0.5;
					}
					else
					{
						if (shapePath != null)
						{
							shapePath.Dispose();
						}

						shapePath = CustomShape.CreatePath(bounds,
							-actualLocation2 * 0.5, actualLocation2, lgi.Kabs);
					}

					// Alignment offsets are computed only while the shape is being built, so they
					// are reused for every later mark that keeps the same shape.
					if (locationChanging)
					{
						#region Adjust marks.

						offsetX = 0.0;
						offsetY = 0.0;
						bool calcOffset = false;

						// Rotations that are multiples of 90 use the bounds directly, swapping X
						// and Y when the shape is turned across the axis; other rotations set
						// calcOffset and rotate the vector instead.
						if (lgi.IsVertical)
						{
							if (rotation == 0.0 || rotation == 180.0)
							{
								if (orthogonalAlignment == C1GaugeAlignment.Out)
								{
									offsetY = invertOffset ? bounds.Y : -bounds.Y;
								}
								else if (orthogonalAlignment == C1GaugeAlignment.In)
								{
									offsetY = invertOffset ? -bounds.Y : bounds.Y;
								}

								if (alignment == C1GaugeAlignment.Out)
								{
									offsetX = inverted ? bounds.X : -bounds.X;
								}
								else if (alignment == C1GaugeAlignment.In)
								{
									offsetX = inverted ? -bounds.X : bounds.X;
								}
							}
							else
							{
								if (orthogonalAlignment == C1GaugeAlignment.Out)
								{
									offsetY = invertOffset ? bounds.X : -bounds.X;
								}
								else if (orthogonalAlignment == C1GaugeAlignment.In)
								{
									offsetY = invertOffset ? -bounds.X : bounds.X;
								}

								if (alignment == C1GaugeAlignment.Out)
								{
									offsetX = inverted ? bounds.Y : -bounds.Y;
								}
								else if (alignment == C1GaugeAlignment.In)
								{
									offsetX = inverted ? -bounds.Y : bounds.Y;
								}

								if (rotation != 90.0 && rotation != 270.0)
								{
									calcOffset = true;
								}
							}
						}
						else
						{
							if (rotation == 90.0 || rotation == 270.0)
							{
								if (orthogonalAlignment == C1GaugeAlignment.Out)
								{
									offsetX = invertOffset ? bounds.Y : -bounds.Y;
								}
								else if (orthogonalAlignment == C1GaugeAlignment.In)
								{
									offsetX = invertOffset ? -bounds.Y : bounds.Y;
								}

								if (alignment == C1GaugeAlignment.Out)
								{
									offsetY = inverted ? bounds.X : -bounds.X;
								}
								else if (alignment == C1GaugeAlignment.In)
								{
									offsetY = inverted ? -bounds.X : bounds.X;
								}
							}
							else
							{
								if (orthogonalAlignment == C1GaugeAlignment.Out)
								{
									offsetX = invertOffset ? bounds.X : -bounds.X;
								}
								else if (orthogonalAlignment == C1GaugeAlignment.In)
								{
									offsetX = invertOffset ? -bounds.X : bounds.X;
								}

								if (alignment == C1GaugeAlignment.Out)
								{
									offsetY = inverted ? bounds.Y : -bounds.Y;
								}
								else if (alignment == C1GaugeAlignment.In)
								{
									offsetY = inverted ? -bounds.Y : bounds.Y;
								}

								if (rotation != 0.0 && rotation != 180.0)
								{
									calcOffset = true;
								}
							}
						}

						// Rotates the offset vector by ShapeAngle, as in the radial path; a zero
						// vector is left alone.
						if (calcOffset)
						{
							double side = Math.Sqrt(offsetX * offsetX + offsetY * offsetY);

							if (side > 0.0)
							{
								alpha = Math.Asin(offsetY / side);

								if (offsetX < 0.0)
								{
									alpha = Math.PI - alpha;
								}

								alpha = ((alpha * 180.0 / Math.PI) +
									ShapeAngle) * (Math.PI / 180.0);

								offsetX = Math.Cos(alpha) * side;
								offsetY = Math.Sin(alpha) * side;
							}
						}

						#endregion
					}

					#endregion
				}

				if (bounds.Width > 0.0 && bounds.Height > 0.0)
				{
					#region Create transformation.

					// The shadow offset, axis coordinates and alignment offset are added into one
					// translation before rotating.
					float dx = (float) (xOffset + xCoord + offsetX);
					float dy = (float) (yOffset + yCoord + offsetY);

					g.TranslateTransform(dx, dy);					
					g.RotateTransform((float) rotation);

					#endregion

					#region Draw.

					if (imageExists)
					{
						if (shadow)
						{
							GaugeUtil.DrawImageShadow(g, customImage, bounds,
								Shadow.OpacityInt);
						}
						else
						{						
							g.DrawImage(customImage.InnerImage, bounds.ToRectangleF());

							if (IsHitTestable())
							{
								Matrix m = new Matrix();
								m.Translate(dx, dy);
								m.Rotate((float) rotation);

								Region r = new Region(bounds.ToRectangleF());
								r.Transform(m);
								m.Dispose();

								if (spot == null)
								{
									spot = new HitTestSpot(this);
								}

								spot.AppendRegion(r);
								r.Dispose();
							}
						}
					}
					else
					{
						if (shadow)
						{
							g.FillPath(brush, shapePath);
						}
						else
						{
							#region Calculate color and create brush.

							// Same value-colour stepping and blending as the radial path.
							if (prevColor != null)
							{
								if (colorIndex < colors.Count && v >= nextColor.InnerValue)
								{
									do
									{
										colorIndex++;
										prevColor = nextColor;
										prevData = nextData;

										if (colorIndex >= colors.Count)
										{
											break;
										}

										nextColor = (C1GaugeValueColor) colors[colorIndex];
										nextData = new ColorData(nextColor.ColorIntBack, 0.0f);
									}
									while (v >= nextColor.InnerValue);
				
									intervalI = (nextColor.InnerValue - prevColor.InnerValue);

									if (intervalI != 0.0)
									{
										intervalI = 1.0 / intervalI;
									}
								}

								int currColor;

								if (falloff == C1GaugeValueColorFalloff.None || intervalI == 0.0)
								{
									currColor = prevColor.ColorIntBack.ToArgb();
								}
								else
								{
									currColor = prevData.BlendRich((float)
										((v - prevColor.InnerValue) * intervalI),
										nextData, falloff);
								}

								if (currColor != prevColorInt || brush == null ||
									brushType == C1GaugeBrushType.Gradient && sizeChanging)
								{
									if (brush != null)
									{
										brush.Dispose();
									}

									brush = Filling.CreateBrush(bounds, currColor);
									prevColorInt = currColor;
								}
							}
							else if (brushType == C1GaugeBrushType.Gradient)
							{
								if (sizeChanging || i == 0)
								{
									if (brush != null)
									{
										brush.Dispose();
									}

									brush = Filling.CreateBrush(bounds);
								}
							}

							#endregion

							if (brush != null)
							{
								g.FillPath(brush, shapePath);
							}

							if (pen != null)
							{
								g.DrawPath(pen, shapePath);
							}

							if (IsHitTestable())
							{
								Matrix m = new Matrix();
								m.Translate(dx, dy);
								m.Rotate((float) rotation);

								Region r = new Region(shapePath);
								r.Transform(m);
								m.Dispose();

								if (spot == null)
								{
									spot = new HitTestSpot(this);
								}

								spot.AppendRegion(r);
								r.Dispose();
							}
						}
					}

					#endregion

					// Resetting after each mark keeps every mark's transform independent of the
					// previous one.
					g.ResetTransform();
				}
			}

			// Shared drawing objects are released once, after all marks are drawn.
			if (shapePath != null)
			{
				shapePath.Dispose();
			}

			if (pen != null)
			{
				pen.Dispose();
			}

			if (brush != null)
			{
				brush.Dispose();
			}
		}
	}
}
