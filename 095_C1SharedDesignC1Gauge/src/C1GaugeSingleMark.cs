/*
 * Draws one tick mark on a radial or linear gauge owner and stores its settings as XML. The mark's
 * value is Value, or the owner's pointer value when Value is NaN and PointerIndex is 0 or more.
 * Its place is Angle (radial) or Position (linear) when set, else the value mapped onto the scale,
 * else the paint info's off angle or off position. Render checks the owner type and calls one of
 * two private routines. Each picks an image or a shape path, applies the alignment offsets, moves
 * and rotates the Graphics, paints, and may record a hit-test spot. The Load and Save methods
 * mirror each other; the view variants skip Value, PointerIndex, ImmediateUpdate and SequenceNo.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using C1.Win.C1Gauge;
using System.Diagnostics.CodeAnalysis;

namespace C1.Shared.Design.C1Gauge
{
	#region C1GaugeSingleMark

	/// <summary>
	/// Represents a single tick mark on a C1Gauge control.
	/// </summary>
	internal class C1GaugeSingleMark : C1GaugeDecorator, ICustomShapeOwner, IGaugeElementOwner, IGaugeBrushOwner
	{
		#region Private fields
		private double _shapeAngle;
		private double _orthogonalOffset;

		private C1GaugeCustomImage _customImage;
		private ValueImageCollection _valueImages;

		private C1GaugeCustomShape _customShape;
		private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;

		private bool _immediateUpdate;
		private bool _flipShape;

		/// <summary>
		/// NaN means no fixed angle, so the radial renderer places the mark from the value instead.
		/// ShouldSerializeAngle also treats NaN as nothing to save.
		/// </summary>
		private double _angle = double.NaN;
		/// <summary>
		/// NaN means no fixed position, so the linear renderer places the mark from the value. A
		/// set Position is a fraction of the axis length.
		/// </summary>
		private double _position = double.NaN;
		/// <summary>
		/// NaN means no fixed value: if _pointerIndex is 0 or more, the value is read from that
		/// pointer; otherwise the mark sits at the off angle or off position, or is not drawn.
		/// </summary>
		private double _value = double.NaN;
		/// <summary>
		/// Unscaled length. The renderers multiply it by K (radial) or Kabs (linear), so 14 at a
		/// scale of 2 gives 28 pixels.
		/// </summary>
		private double _length = 14d;
		private C1GaugeAlignment _orthogonalAlignment = C1GaugeAlignment.Center;
		private string _imageMapName = "";
		private C1GaugeMarkShape _shape = C1GaugeMarkShape.Rectangle;
		/// <summary>
		/// -1 means the mark does not follow a pointer. This field is only read when _value is NaN.
		/// </summary>
		private int _pointerIndex = -1;
		/// <summary>
		/// -1 keeps the mark out of any sequence. The SequenceNo setter ignores values below -1.
		/// </summary>
		private int _sequenceNo = -1;
		/// <summary>
		/// Used by the radial renderer only. When true, the mark turns with its angle around the
		/// centre; when false, only ShapeAngle turns it.
		/// </summary>
		private bool _isRotated = true;
		#endregion

		#region Constructors
		public C1GaugeSingleMark()
			: base()
		{
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_customImage = new C1GaugeCustomImage(this);
			_valueImages = new ValueImageCollection(this);
			_customShape = new C1GaugeCustomShape(this);
			// Fills the shape object from the default Rectangle shape, so CustomShape and Width
			// match _shape from the start.
			_customShape.LoadPredefinedShape(_shape);
		}
		#endregion

		#region Overridden methods
		/// <summary>
		/// Disposes of the object.
		/// </summary>
		internal override void Dispose()
		{
			// Only the custom image and the value images are disposed here before the base class
			// cleans up.
			_customImage.Dispose();
			_valueImages.ClearAndDispose();
			base.Dispose();
		}

		/// <summary>
		/// Gets the xml node name.
		/// </summary>
		internal override string GetXmlNodeName()
		{
			return "singleMark";
		}

		/// <summary>
		/// Loads the settings from the xml node.
		/// </summary>
		/// <param name="node">The xml node.</param>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			// Each attribute is read with the same default that the matching field starts with, so
			// an attribute left out by SaveAttributes comes back with its default value.
			Angle = XmlUtil.Read(node, "angle", double.NaN);
			Position = XmlUtil.Read(node, "position", double.NaN);
			Value = XmlUtil.Read(node, "value", double.NaN);
			PointerIndex = XmlUtil.Read(node, "pointerIndex", -1);
			ImmediateUpdate = XmlUtil.Read(node, "immediateUpdate", false);
			SequenceNo = XmlUtil.Read(node, "sequenceNo", -1);
			Length = XmlUtil.Read(node, "length", 14d);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0d);
			string s = XmlUtil.Read(node, "orthogonalAlignment", "");
			if (s.Length > 0)
			{
				// Enum.Parse throws ArgumentException on a name it does not know. A missing or
				// empty attribute goes to the else branch and gives Center instead.
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			}
			else
			{
				OrthogonalAlignment = C1GaugeAlignment.Center;
			}
			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
			IsRotated = XmlUtil.Read(node, "isRotated", true);
			ImageMapName = XmlUtil.Read(node, "imageMapName", "");
			FlipShape = XmlUtil.Read(node, "flipShape", false);
			s = XmlUtil.Read(node, "shape", "");
			if (s.Length > 0)
			{
				Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
			}
			else
			{
				Shape = C1GaugeMarkShape.Rectangle;
			}

			// Width is read only for predefined shapes and only after Shape is set. Any change
			// LoadPredefinedShape makes to CustomShape therefore comes first, and the width from
			// the node is applied last. A custom shape keeps the width held in its own customShape
			// element.
			if (Shape != C1GaugeMarkShape.Custom)
			{
				Width = XmlUtil.Read(node, "width", 5d);
			}
		}

		/// <summary>
		/// Load the elements from the xml node.
		/// </summary>
		/// <param name="node">The xml node.</param>
		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);

			// The customShape element is loaded only after LoadAttributes has set Shape, so the
			// attributes must be loaded before the elements.
			if (Shape == C1GaugeMarkShape.Custom)
			{
				CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
			}
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

			// The collection is emptied and rebuilt from the node, so loading replaces any value
			// images the mark already had.
			ValueImages.ClearAndDispose();
			foreach (XmlNode n in node.SelectNodes("valueImages/valueImage"))
			{
				C1GaugeValueImage vi = new C1GaugeValueImage();
				// Each value image is added to the collection before its own Load runs, so it is
				// already a member while its settings are read.
				ValueImages.Add(vi);
				vi.Load(n);
			}
		}

		/// <summary>
		/// Saves the settings to the xml writer.
		/// </summary>
		/// <param name="writer">The xml writer.</param>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			// Angle is written only on a radial owner and Position only on a linear one, matching
			// what IsPropertyBrowsable shows for each owner type.
			if (ShouldSerializeAngle())
			{
				writer.WriteAttributeString("angle", this.Angle.ToString(CultureInfo.InvariantCulture));
			}
			if (ShouldSerializePosition())
			{
				writer.WriteAttributeString("position", this.Position.ToString(CultureInfo.InvariantCulture));
			}
			// Each default passed to XmlUtil.Write is the same one LoadAttributes reads with, so
			// saving and then loading gives the same values back.
			XmlUtil.Write(writer, "value", this.Value, double.NaN);
			XmlUtil.Write(writer, "pointerIndex", this.PointerIndex, -1);
			XmlUtil.Write(writer, "immediateUpdate", this.ImmediateUpdate, false);
			XmlUtil.Write(writer, "sequenceNo", this.SequenceNo, -1);
			XmlUtil.Write(writer, "length", this.Length, 14d);
			XmlUtil.Write(writer, "shapeAngle", this.ShapeAngle, 0d);
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			}
			XmlUtil.Write(writer, "orthogonalOffset", this.OrthogonalOffset, 0d);
			if (ShouldSerializeIsRotated())
			{
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			}
			XmlUtil.Write(writer, "imageMapName", this.ImageMapName, "");
			XmlUtil.Write(writer, "flipShape", this.FlipShape, false);
			// Shape is written only when it is not Rectangle, because LoadAttributes treats a
			// missing shape attribute as Rectangle.
			if (Shape != C1GaugeMarkShape.Rectangle)
			{
				writer.WriteAttributeString("shape", this.Shape.ToString());
			}
			if (ShouldSerializeWidth())
			{
				writer.WriteAttributeString("width", this.Width.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Saves the elements to the xml writer.
		/// </summary>
		/// <param name="writer">The xml writer.</param>
		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			// Each sub-element is written only when its ShouldSerialize method allows it. The
			// matching Load calls read whatever node XmlUtil.GetSubNode finds for that name.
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
				foreach (C1GaugeValueImage valueImage in ValueImages)
				{
					valueImage.Save(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Loads the view attributes from the xml node.
		/// </summary>
		/// <param name="node">The xml node.</param>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);

			// Same as LoadAttributes, minus Value, PointerIndex, ImmediateUpdate and SequenceNo,
			// so applying a view changes how the mark looks but not the data it shows.
			Angle = XmlUtil.Read(node, "angle", double.NaN);
			Position = XmlUtil.Read(node, "position", double.NaN);
			Length = XmlUtil.Read(node, "length", 14d);
			ShapeAngle = XmlUtil.Read(node, "shapeAngle", 0d);
			string s = XmlUtil.Read(node, "orthogonalAlignment", "");
			if (s.Length > 0)
			{
				OrthogonalAlignment = (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s);
			}
			else
			{
				OrthogonalAlignment = C1GaugeAlignment.Center;
			}
			OrthogonalOffset = XmlUtil.Read(node, "orthogonalOffset", 0d);
			IsRotated = XmlUtil.Read(node, "isRotated", true);
			ImageMapName = XmlUtil.Read(node, "imageMapName", "");
			FlipShape = XmlUtil.Read(node, "flipShape", false);
			s = XmlUtil.Read(node, "shape", "");
			if (s.Length > 0)
			{
				Shape = (C1GaugeMarkShape)Enum.Parse(typeof(C1GaugeMarkShape), s);
			}
			else
			{
				Shape = C1GaugeMarkShape.Rectangle;
			}

			if (Shape != C1GaugeMarkShape.Custom)
			{
				Width = XmlUtil.Read(node, "width", 5d);
			}
		}

		/// <summary>
		/// Loads the view elements from the xml node.
		/// </summary>
		/// <param name="node">The xml node.</param>
		internal override void LoadViewElements(XmlNode node)
		{
			base.LoadViewElements(node);

			// As in LoadElements, the custom shape is loaded only when the attributes above have
			// set Shape to Custom.
			if (Shape == C1GaugeMarkShape.Custom)
			{
				CustomShape.Load(XmlUtil.GetSubNode(node, "customShape"));
			}
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));

			// The collection is not rebuilt here. Each valueImageView node is matched to an
			// existing value image by its view tag, and a tag with no match is skipped.
			foreach (XmlNode n in node.SelectNodes("valueImages/valueImageView"))
			{
				long vt = XmlUtil.ReadViewTag(n);
				C1GaugeValueImage vi = ValueImages.SearchByViewTag(vt);
				if (vi != null)
				{
					vi.LoadView(n);
				}
			}
		}

		/// <summary>
		/// Save the view attributes to the xml writer.
		/// </summary>
		/// <param name="writer">The xml writer.</param>
		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			// Mirrors SaveAttributes without the value, pointer, immediate-update and sequence
			// attributes, matching what LoadViewAttributes reads back.
			if (ShouldSerializeAngle())
			{
				writer.WriteAttributeString("angle", this.Angle.ToString(CultureInfo.InvariantCulture));
			}
			if (ShouldSerializePosition())
			{
				writer.WriteAttributeString("position", this.Position.ToString(CultureInfo.InvariantCulture));
			}
			XmlUtil.Write(writer, "length", this.Length, 14d);
			XmlUtil.Write(writer, "shapeAngle", this.ShapeAngle, 0d);
			if (this.OrthogonalAlignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("orthogonalAlignment", this.OrthogonalAlignment.ToString());
			}
			XmlUtil.Write(writer, "orthogonalOffset", this.OrthogonalOffset, 0d);
			if (ShouldSerializeIsRotated())
			{
				writer.WriteAttributeString("isRotated", this.IsRotated.ToString());
			}
			XmlUtil.Write(writer, "imageMapName", this.ImageMapName, "");
			XmlUtil.Write(writer, "flipShape", this.FlipShape, false);
			if (Shape != C1GaugeMarkShape.Rectangle)
			{
				writer.WriteAttributeString("shape", this.Shape.ToString());
			}
			if (ShouldSerializeWidth())
			{
				writer.WriteAttributeString("width", this.Width.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Saves the view elements to the xml writer.
		/// </summary>
		/// <param name="writer">The xml writer.</param>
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
				foreach (C1GaugeValueImage valueImage in ValueImages)
				{
					valueImage.SaveView(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Creates a new instance of the decorator and returns it.
		/// </summary>
		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeSingleMark();
		}

		/// <summary>
		/// Copies the settings from another decorator.
		/// </summary>
		/// <param name="d">The decorator.</param>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);
			// The cast throws InvalidCastException if d is not a C1GaugeSingleMark. The fields are
			// then copied directly, so no Redraw is triggered during the copy.
			C1GaugeSingleMark d1 = (C1GaugeSingleMark)d;

			this._angle = d1._angle;
			this._position = d1._position;
			this._value = d1._value;
			this._pointerIndex = d1._pointerIndex;
			this._immediateUpdate = d1._immediateUpdate;
			this._sequenceNo = d1._sequenceNo;
			this._length = d1._length;
			this._shapeAngle = d1._shapeAngle;
			this._orthogonalAlignment = d1._orthogonalAlignment;
			this._orthogonalOffset = d1._orthogonalOffset;
			this._isRotated = d1._isRotated;
			this._imageMapName = d1._imageMapName;
			this._flipShape = d1._flipShape;
			this._shape = d1._shape;

			// The sub-objects are kept and only their settings are copied, so the owner links set
			// up in the constructor stay in place.
			this._customShape.CopySettingsFrom(d1._customShape);
			this._border.CopySettingsFrom(d1._border);
			this._filling.CopySettingsFrom(d1._filling);
			this._gradient.CopySettingsFrom(d1._gradient);
			this._customImage.CopySettingsFrom(d1._customImage);
			// Each value image is cloned, so the two marks never share one C1GaugeValueImage
			// instance.
			foreach (C1GaugeValueImage v in d1._valueImages)
			{
				this._valueImages.Add((C1GaugeValueImage)((ICloneable)v).Clone());
			}
		}

		/// <summary>
		/// Determines whether a property is to be visible in the property browser.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>True if the property is to be visible in the property browser.</returns>
		internal override bool IsPropertyBrowsable(string name)
		{
			// Angle and IsRotated are hidden on a linear owner and Position on a radial one.
			// ValueImages is hidden once an image map name is set, because the renderers then use
			// the map's value images instead.
			if (name == "Angle" || name == "IsRotated")
			{
				if (Owner is C1LinearGauge)
					return false;
			}
			if (name == "Position")
			{
				if (Owner is C1RadialGauge)
					return false;
			}
			if (_imageMapName.Length > 0 && name == "ValueImages")
			{
				return false;
			}
			return base.IsPropertyBrowsable(name);
		}

		/// <summary>
		/// The setter writes _shape directly and so skips the Shape setter. CustomShape then keeps
		/// its current settings instead of being reset or reloaded.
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

		#region Public properties

		public double Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				if (_angle != value)
				{
					_angle = value;
					Redraw();
				}
			}
		}
		/// <summary>
		/// Returns true only for a set (non-NaN) angle on a radial owner. This is the same
		/// condition SaveAttributes and SaveViewAttributes use to write it.
		/// </summary>
		protected bool ShouldSerializeAngle()
		{
			return !double.IsNaN(Angle) && Owner is C1RadialGauge;
		}
		protected void ResetAngle()
		{
			Angle = double.NaN;
		}

		public double Position
		{
			get
			{
				return _position;
			}
			set
			{
				if (_position != value)
				{
					_position = value;
					Redraw();
				}
			}
		}
		/// <summary>
		/// Returns true only for a set position on a linear owner. A Position saved for a radial
		/// owner is therefore not written.
		/// </summary>
		protected bool ShouldSerializePosition()
		{
			return !double.IsNaN(Position) && Owner is C1LinearGauge;
		}
		protected void ResetPosition()
		{
			Position = double.NaN;
		}

		[DefaultValue(double.NaN)]
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value != value)
				{
					_value = value;
					Redraw();
				}
			}
		}

		[DefaultValue(-1)]
		public int PointerIndex
		{
			get
			{
				return _pointerIndex;
			}
			set
			{
				if (_pointerIndex != value)
				{
					_pointerIndex = value;
					Redraw();
				}
			}
		}

		[DefaultValue(false)]
		public bool ImmediateUpdate
		{
			get
			{
				return _immediateUpdate;
			}
			set
			{
				if (_immediateUpdate != value)
				{
					_immediateUpdate = value;
					Redraw();
				}
			}
		}
		[DefaultValue(-1)]
		public int SequenceNo
		{
			get
			{
				return _sequenceNo;
			}
			set
			{
				// Values below -1 are ignored without a redraw, so -1 (no sequence) is the lowest
				// stored value.
				if (_sequenceNo != value && value >= -1)
				{
					_sequenceNo = value;
					Redraw();
				}
			}
		}

		[DefaultValue(14.0)]
		public double Length
		{
			get
			{
				return _length;
			}
			set
			{
				// A negative length is ignored, so the renderers always scale a length of 0 or
				// more.
				if (_length != value && value >= 0.0)
				{
					_length = value;
					Redraw();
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
				// NaN is rejected because the radial renderer adds ShapeAngle into the rotation
				// angle.
				if (_shapeAngle != value && !double.IsNaN(value))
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
				if (_orthogonalOffset != value && !double.IsNaN(value))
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
		/// Only false is saved, and only on a radial owner; LoadAttributes reads a missing
		/// attribute as true.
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
			set
			{
				// Choosing Custom resets the shape object without redrawing. Any other value loads
				// that predefined outline into CustomShape and redraws, so Width then comes from
				// the loaded shape.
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
		/// Width is stored in CustomShape.MaxWidth and has no field of its own, so changing Shape
		/// can change Width.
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
		/// Width is saved only for a predefined shape whose width differs from 5, the default
		/// LoadAttributes reads for a missing width.
		/// </summary>
		protected bool ShouldSerializeWidth()
		{
			return Shape != C1GaugeMarkShape.Custom && Width != 5.0;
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
			set
			{
				// Null is ignored. Any other value switches the mark to Custom through the
				// interface setter and copies the given shape's settings into the existing object.
				if (value != null)
				{
					((ICustomShapeOwner)this).IsCustomShape = true;
					_customShape.CopySettingsFrom(value);
					Redraw();
				}
			}
		}
		protected bool ShouldSerializeCustomShape()
		{
			// The shape element is written only for Custom marks, because predefined shapes are
			// rebuilt from the shape attribute on load.
			return Shape == C1GaugeMarkShape.Custom && GaugeUtil.ShouldSerializeObject(_customShape);
		}
		protected void ResetCustomShape()
		{
			_customShape.CommonShapeName = "";
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(BorderExpandableConverter))]
		public C1GaugeBorder Border
		{
			get
			{
				return _border;
			}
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
			_border.CommonBorderName = "";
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
			_filling.CommonFillingName = "";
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
			_gradient.CommonGradientName = "";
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
			_customImage.CommonImageName = "";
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
				// Null is stored as an empty string, so the Length checks in IsPropertyBrowsable
				// and the map lookups always get a string.
				if (value == null)
				{
					value = "";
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
		/// <summary>
		/// The valueImages element is written only when at least one value image exists; an empty
		/// collection produces no element.
		/// </summary>
		protected bool ShouldSerializeValueImages()
		{
			return _valueImages.Count > 0;
		}
		#endregion

		#region Overridden helpers

		/// <summary>
		/// The location this mark uses when none is given: 85, in the same units that the renderers
		/// scale by K.
		/// </summary>
		internal override double DefaultLocation
		{
			get
			{
				return 85d;
			}
		}
		internal override void Render(Graphics g, bool shadow)
		{
			// The clip is set up for this mark before drawing and reset after. Any spot found
			// while drawing takes the current clip, so hit testing matches the visible part.
			GaugeContainer gc = Owner.GaugeContainer;
			gc.UpdateClipping(g, Owner, null, Clippings);
			HitTestSpot spot = null;
			if (Owner is C1RadialGauge)
			{
				RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			}
			else if (Owner is C1LinearGauge)
			{
				RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			}
			// spot stays null when nothing was drawn, during shadow passes, or when the mark is
			// not hit-testable, so only painted marks enter HotSpotList.
			if (spot != null)
			{
				spot.UpdateClipping(g.Clip);
				gc.HotSpotList.Add(spot);
			}
			gc.ResetClipping(g);
		}

		internal override bool IsBound()
		{
			// A mark that follows a pointer counts as bound. Otherwise the value images decide:
			// the named image map's if one exists, else the mark's own. If neither applies, the
			// base class decides.
			if (PointerIndex >= 0 && double.IsNaN(Value))
			{
				return true;
			}
			else
			{
				CommonImageMap map = Owner.ImageMaps[_imageMapName];
				ValueImageCollection items = map != null ? map.ValueImages : _valueImages;
				if (items.ContainsBoundImages())
				{
					return true;
				}

				return base.IsBound();
			}
		}
		internal override bool ShouldIgnoreSweepTime()
		{
			return ImmediateUpdate;
		}
		internal override bool IsInSequence()
		{
			// A mark takes part in a sequence only if it has a sequence number and a value source,
			// either a fixed Value or a pointer.
			return SequenceNo >= 0 && (!double.IsNaN(Value) || PointerIndex >= 0);
		}
		internal override void CountValues()
		{
			// Each sequence mark reports its value to CheckValue for its sequence. The value is
			// taken the same way the renderers take it, so counting and drawing see the same
			// number.
			if (SequenceNo >= 0)
			{

				double v = Value;

				if (PointerIndex >= 0 && double.IsNaN(v))
				{
					v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
				}
				if (!double.IsNaN(v))
				{
					CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), v);
				}
			}
		}

		//paint mark on the radial gauge
		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
		{
			// compute mark coordinates and check if the current value is in the correct interval
			double v = Value;
			// The value is resolved the same way as in CountValues: a fixed Value wins, and the
			// pointer is only read when Value is NaN.
			if (PointerIndex >= 0 && double.IsNaN(v))
			{
				v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
			}

			//check if the value is within the interval
			if (SequenceNo >= 0 && !double.IsNaN(v))
			{
				// If CheckValue rejects the value for this sequence, the mark is skipped before
				// any drawing or hit-test setup.
				if (!CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), v))
				{
					return;
				}
			}

			//compute mark alpha (stored in the u variable)
			double u = Angle;
			// A fixed Angle wins over the value. For example, Angle 30 gives u = 300 GDI+ degrees.
			if (!double.IsNaN(u))
			{
				u += 270;	//transform the angle to the internal gdi+ transformation 
			}
			else if (!double.IsNaN(v))
			{
				// ValueToAlpha's result is multiplied by the sweep and added to the start. For
				// example, alpha 0.25 with sweep 240 and start 150 gives u = 210.
				u = Owner.ValueToAlpha(v) * rgi.SweepAngle + rgi.StartAngle;
			}
			else
			{
				// With no angle and no value the mark goes to the off angle. If that is NaN too,
				// the mark is not drawn.
				u = rgi.OffAngle;
				if (double.IsNaN(u))
				{
					return;
				}
			}

			//compute the radial and radial offsets
			double rp = Location * rgi.K + AlignmentOffset;
			// rp is the distance from the centre to the mark's middle, and rl is the mark's scaled
			// length along the radius.
			double rl = Length * rgi.K;
			double rw, rh;

			C1GaugeCustomImage customImage = null;

			//determine which custom image should be displayed
			if (!double.IsNaN(v))
			{
				// The image list comes from the named image map if it exists, otherwise from
				// ValueImages. The walk keeps the last entry whose value is at or below v. With
				// entries at 0, 50 and 80, v = 60 picks the entry at 50. The first entry is used
				// even when v is below its value.
				CommonImageMap map = Owner.ImageMaps[ImageMapName];
				List<C1GaugeValueImage> currentValueImage;
				if (map != null)
				{
					currentValueImage = map.ValueImages.GetItemList(this);
				}
				else
				{
					currentValueImage = ValueImages.GetItemList(this);
				}
				if (currentValueImage.Count > 0)
				{
					customImage = currentValueImage[0].InnerCustomImage;
					if (currentValueImage.Count > 1)
					{
						int ci = 1;
						C1GaugeValueImage nextCv = currentValueImage[1];
						// This loop assumes GetItemList returns entries sorted by InnerValue
						// ascending; it stops at the first entry greater than v or at the end of
						// the list.
						while (v >= nextCv.InnerValue)
						{
							ci++;
							customImage = nextCv.InnerCustomImage;
							if (ci >= currentValueImage.Count)
							{
								break;
							}
							nextCv = currentValueImage[ci];
						}
					}
				}
			}
			// With no value image, the mark's own CustomImage is used. If it names a common image
			// that the owner knows, that image replaces it.
			if (customImage == null)
			{
				customImage = CustomImage;
				CommonImage commonImage = Owner.GetCommonImage(customImage.CommonImageName);
				if (commonImage != null)
				{
					customImage = commonImage.CustomImage;
				}
			}
			//also get the image size
			bool paintImage = customImage.GetImageSize(rgi.K, out rw, out rh);
			// paintImage tells whether an image will be drawn instead of the shape path. A zero
			// width or height means there is nothing to show, so the mark is skipped.
			if (paintImage)
			{
				if (rw == 0 || rh == 0)
				{
					//don't paint an empty image
					return;
				}
			}

			//compute the image angle
			double alphaS = ShapeAngle;
			alphaS = GaugeUtil.Mod360(alphaS);
			// With IsRotated, the mark turns with its angle: for u = 300 and ShapeAngle 0 the
			// value passed to Mod360 is 390. Without it, only ShapeAngle turns the mark.
			double alphaI = IsRotated ? GaugeUtil.Mod360(u + alphaS + 90) : alphaS;
			// u is converted to radians here, after alphaI has used it in degrees, for the Cos,
			// Sin and Atan2 calls below.
			u *= (Math.PI / 180.0);


			//compute custom image path
			C1GaugeAlignment al = Alignment;
			C1GaugeAlignment oal = OrthogonalAlignment;
			double roffs = OrthogonalOffset * rgi.K;
			bool isOuterAngle = false;

			// When the sweep runs backwards, the sideways offset is negated and the In/Out
			// branches below swap signs, so In and Out keep the same meaning.
			if (rgi.SweepAngle < 0)
			{
				roffs = -roffs;
				isOuterAngle = true;
			}

			//gdi + coordinates of the mark center
			double gx = rgi.PX;
			double gy = rgi.PY;
			// The shadow pass draws the same geometry moved by the shadow offset from the gauge
			// centre.
			if (shadow)
			{
				gx += Shadow.OffsetXInt;
				gy += Shadow.OffsetYInt;
			}

			GraphicsPath p = null;

			//compute image dimensions
			RectangleD rect = new RectangleD();

			// An image sets the rectangle size directly. KeepSize uses the image's own size.
			// KeepAspectRatio fits the width to the length: rl = 28 with rw = 10 and rh = 20 gives
			// a width of 14. Otherwise the width is Width times K. The rectangle is centred on the
			// origin.
			if (paintImage)
			{
				//paint an image
				if (customImage.KeepSize)
				{
					rl = rh;
					rect.Width = rw;
				}
				else if (customImage.KeepAspectRatio)
				{
					rect.Width = rl * rw / rh;
				}
				else
				{
					rect.Width = this.Width * rgi.K;
				}
				rect.Height = rl;
				rect.X = -rect.Width / 2.0;
				rect.Y = -rl / 2.0;
			}
			else
			{
				//create a mark path
				p = CustomShape.CreatePath(rect, -rl / 2.0, rl, rgi.K);
			}

			//apply alignment offsets
			if (al != C1GaugeAlignment.Center || oal != C1GaugeAlignment.Center)
			{
				// With the mark turned by 0 or 180 (or 90 or 270) against the radius, aligning
				// just adds half a side to rp or roffs. Any other case turns the offset vector
				// first, in the unusual-angle branch.
				bool unusualAngle = false;
				if (IsRotated)
				{
					//offset alignment
					if (alphaS == 0 || alphaS == 180)
					{
						//angle = 0, 180
						if (oal == C1GaugeAlignment.Out)
						{
							roffs += isOuterAngle ? rect.X : -rect.X;
						}
						else if (oal == C1GaugeAlignment.In)
						{
							roffs += isOuterAngle ? -rect.X : rect.X;
						}
						if (al == C1GaugeAlignment.Out)
						{
							// Out moves the mark outward by half its length. With rp = 100 and
							// rect.Y = -14, rp becomes 114, so the mark's inner edge sits at the
							// location. In moves it inward the same amount.
							rp -= rect.Y;
						}
						else if (al == C1GaugeAlignment.In)
						{
							rp += rect.Y;
						}
					}
					else if (alphaS == 270 || alphaS == 90)
					{
						//angle = 90, 270
						if (oal == C1GaugeAlignment.Out)
						{
							roffs += isOuterAngle ? rect.Y : -rect.Y;
						}
						else if (oal == C1GaugeAlignment.In)
						{
							roffs += isOuterAngle ? -rect.Y : rect.Y;
						}
						if (al == C1GaugeAlignment.Out)
						{
							rp -= rect.X;
						}
						else if (al == C1GaugeAlignment.In)
						{
							rp += rect.X;
						}

					}
					else
					{
						//unusual angle
						unusualAngle = true;
					}
				}
				else
				{
					unusualAngle = true;
				}
				// Without IsRotated, the offset moves the centre in screen coordinates (gx, gy)
				// and not along the radius.
				if (unusualAngle)
				{
					double x = 0, y = 0;
					if (oal == C1GaugeAlignment.Out)
					{
						x = isOuterAngle ? rect.X : -rect.X;
					}
					else if (oal == C1GaugeAlignment.In)
					{
						x = isOuterAngle ? -rect.X : rect.X;
					}
					if (al == C1GaugeAlignment.Out)
					{
						y = rect.Y;
					}
					else if (al == C1GaugeAlignment.In)
					{
						y = -rect.Y;
					}
					// The vector (x, y) is turned by ShapeAngle. For x = 0, y = 7 and ShapeAngle
					// 45, alpha goes from 90 to 135 degrees, giving about (-4.95, 4.95).
					double d = Math.Sqrt(x * x + y * y);
					if (alphaS != 0 && d > 0)
					{
						//transform alignment vector
						double alpha = Math.Asin(y / d);
						if (x < 0)
						{
							alpha = Math.PI - alpha;
						}
						alpha = (alpha * (180 / Math.PI) + alphaS) * (Math.PI / 180);
						x = Math.Cos(alpha) * d;
						y = Math.Sin(alpha) * d;
					}
					if (IsRotated)
					{
						roffs += x;
						rp -= y;
					}
					else
					{
						gx += x;
						gy += y;
					}
				}
			}

			//paint the image or mark path
			if (rect.Width > 0 && rect.Height > 0)
			{
				// A sideways offset becomes polar form: with rp = 100 and roffs = 10, u grows by
				// about 0.0997 rad and rp becomes about 100.5.
				if (roffs != 0)
				{
					u += Math.Atan2(roffs, rp);
					rp = Math.Sqrt(rp * rp + roffs * roffs);
				}

				// The centre point is found along the final angle u at distance rp from the gauge
				// centre, which already includes any shadow shift.
				gx += Math.Cos(u) * rp;
				gy += Math.Sin(u) * rp;

				// The mark is drawn around the origin, so this move and turn place it. The
				// hit-test matrix below repeats the same steps so the region matches what is on
				// screen.
				g.TranslateTransform((float)gx, (float)gy);
				g.RotateTransform((float)alphaI);

				if (paintImage)
				{
					if (shadow)
					{
						GaugeUtil.DrawImageShadow(g, customImage, rect, Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());
						// The hit region is the image rectangle moved the same way as the drawing.
						// Only the non-shadow pass records a spot.
						if (IsHitTestable())
						{
							Matrix m = new Matrix();
							m.Translate((float)gx, (float)gy);
							m.Rotate((float)alphaI);

							Region r = new Region(rect.ToRectangleF());
							r.Transform(m);
							m.Dispose();

							spot = new HitTestSpot(this);
							spot.AppendRegion(r);
							r.Dispose();
						}

					}
				}
				else
				{
					//fill the image path
					Brush brush = null;
					// The shadow pass fills the path in the shadow colour only, with no border and
					// no hit spot.
					if (shadow)
					{
						//paint the shadow
						brush = new SolidBrush(Shadow.ColorInt);
						g.FillPath(brush, p);
						brush.Dispose();
					}
					else
					{
						//paint the fill
						C1GaugeValueColor cv = null;

						//first test if there are any colors defined for the single mark
						if (!double.IsNaN(v))
						{

							// Value colours apply only to these three brush types. For any other
							// fill, cv stays null and the plain filling brush is used.
							C1GaugeBrushType brushType = Filling.BrushType;
							if (brushType == C1GaugeBrushType.SolidColor || brushType == C1GaugeBrushType.Gradient || brushType == C1GaugeBrushType.Hatch)
							{
								//only these brushes support colors
								ValueColorCollection col;
								C1GaugeValueColorFalloff fo = GetInnerValueColors(out col);
								List<C1GaugeValueColor> currentValueColors = col.GetItemList(this);

								// This walk finds the last colour at or below v (cv) and the next
								// one (nextCv). With colours at 0 and 100 and v = 25, fl = 1/100
								// and the blend fraction is 0.25. When v is below the first colour
								// or at or past the last, fl stays 0 and one colour is used
								// without blending.
								if (currentValueColors.Count > 0)
								{
									int c_argb = 0;
									cv = currentValueColors[0];
									C1GaugeValueColor nextCv = cv;
									ColorData color = new ColorData(cv.ColorIntBack, 0);
									ColorData nextColor = color;
									double fl = 0;
									if (v >= nextCv.InnerValue)
									{
										int ci = 0;
										do
										{
											ci++;
											cv = nextCv;
											color = nextColor;
											if (ci >= currentValueColors.Count)
											{
												break;
											}
											nextCv = currentValueColors[ci];
											nextColor = new ColorData(nextCv.ColorIntBack, 0);
										}
										while (v >= nextCv.InnerValue);
										fl = nextCv.InnerValue - cv.InnerValue;
										if (fl != 0)
										{
											fl = 1.0 / fl;
										}
									}
									// The falloff NoColors, or a zero gap between two colours,
									// gives the plain colour of cv. Otherwise the two colours are
									// blended using the falloff.
									if (fo == C1GaugeValueColorFalloff.NoColors || fl == 0)
									{
										c_argb = cv.ColorIntBack.ToArgb();
									}
									else
									{
										c_argb = color.BlendRich((float)((v - cv.InnerValue) * fl), nextColor, fo);
									}

									brush = Filling.CreateBrush(rect, c_argb);
								}
							}
						}
						// No value colour was chosen, because v is NaN, the brush type is another
						// kind, or the list is empty, so the filling's own brush is used.
						if (cv == null)
						{
							brush = Filling.CreateBrush(rect);
						}
						if (brush != null)
						{
							g.FillPath(brush, p);
							brush.Dispose();
						}

						//paint the border
						Pen pen = Border.CreatePen(rgi.K);
						// A null pen means no border is drawn. The pen width is scaled by K like
						// the rest of the mark.
						if (pen != null)
						{
							g.DrawPath(pen, p);
							pen.Dispose();
						}
						if (IsHitTestable())
						{
							Matrix m = new Matrix();
							m.Translate((float)gx, (float)gy);
							m.Rotate((float)alphaI);

							Region r = new Region(p);
							r.Transform(m);
							m.Dispose();

							spot = new HitTestSpot(this);
							spot.AppendRegion(r);
							r.Dispose();
						}

					}
					p.Dispose();
				}
				// ResetTransform clears the whole world transform, not just the move and turn made
				// above, so code called after Render gets an identity transform.
				g.ResetTransform();
			}
		}

		// paint mark on the linear gauge
		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
		{

			// compute mark coordinates and check if the current value is in the correct interval
			double v = Value;
			// The value and sequence check work exactly as in RenderOnRadialGauge.
			if (PointerIndex >= 0 && double.IsNaN(v))
			{
				v = Owner.GetPointerValue(PointerIndex, ImmediateUpdate);
			}

			//check if the value is within the interval
			if (SequenceNo >= 0 && !double.IsNaN(v))
			{
				if (!CheckValue(Owner.PaintInfo.GetMarks(SequenceNo), v))
				{
					return;
				}
			}

			//compute mark coordinates
			double p = Position;

			// A fixed Position is a fraction of the axis: 0.5 with AxisLength 200 and AxisStart 10
			// gives p = 110 pixels.
			if (!double.IsNaN(p))
			{
				p = p * lgi.AxisLength + lgi.AxisStart;
			}
			else if (!double.IsNaN(v))
			{
				p = Owner.ValueToAlpha(v) * lgi.AxisLength + lgi.AxisStart;
			}
			else
			{
				// With no position and no value the off position is used, and NaN there means the
				// mark is not drawn.
				p = lgi.OffPosition;
				if (double.IsNaN(p))
				{
					//mark is off
					return;
				}
			}

			//get the custom image
			double rw, rh;

			C1GaugeCustomImage customImage = null;

			//determine which custom image should be displayed
			if (!double.IsNaN(v))
			{
				// Image choice is the same as on the radial gauge: the last value image at or
				// below v, else the custom or common image. Sizes are scaled by Kabs instead of K.
				CommonImageMap map = Owner.ImageMaps[ImageMapName];
				List<C1GaugeValueImage> currentValueImage;
				if (map != null)
				{
					currentValueImage = map.ValueImages.GetItemList(this);
				}
				else
				{
					currentValueImage = ValueImages.GetItemList(this);
				}
				if (currentValueImage.Count > 0)
				{
					customImage = currentValueImage[0].InnerCustomImage;
					if (currentValueImage.Count > 1)
					{
						int ci = 1;
						C1GaugeValueImage nextCv = currentValueImage[1];
						while (v >= nextCv.InnerValue)
						{
							ci++;
							customImage = nextCv.InnerCustomImage;
							if (ci >= currentValueImage.Count)
							{
								break;
							}
							nextCv = currentValueImage[ci];
						}
					}
				}
			}
			if (customImage == null)
			{
				customImage = CustomImage;
				CommonImage commonImage = Owner.GetCommonImage(customImage.CommonImageName);
				if (commonImage != null)
				{
					customImage = commonImage.CustomImage;
				}
			}
			//also get the image size
			bool paintImage = customImage.GetImageSize(lgi.Kabs, out rw, out rh);
			// Zero image sizes skip the mark, as on the radial gauge.
			if (paintImage)
			{
				if (rw == 0 || rh == 0)
				{
					//don't paint an empty image
					return;
				}
			}

			//compute the image angle
			double alphaS = ShapeAngle;
			// ShapeAngle gets a base turn from the axis layout: +90 for a vertical axis, +270 for
			// an inverted vertical one, +180 for a horizontal one, and +0 for an inverted
			// horizontal one.
			if (lgi.IsVertical)
			{
				if (lgi.YAxisInverted)
				{
					alphaS = alphaS + 270;
				}
				else
				{
					alphaS = alphaS + 90;
				}
			}
			else if (lgi.YAxisInverted)
			{
				alphaS = alphaS + 0;
			}
			else
			{
				alphaS = alphaS + 180;
			}

			alphaS = GaugeUtil.Mod360(alphaS);

			//compute custom image path
			C1GaugeAlignment al = Alignment;
			C1GaugeAlignment oal = OrthogonalAlignment;
			// The sideways offset is applied along the axis. An inverted X axis negates it and
			// swaps the In/Out signs of the sideways alignment below.
			double roffs = OrthogonalOffset * lgi.Kabs;
			bool isOuterAngle = false;
			if (lgi.XAxisInverted)
			{
				roffs = -roffs;
				isOuterAngle = true;
			}

			p += roffs;

			bool isOuterAxis = false;
			double radialOffset = AlignmentOffset;

			// An inverted Y axis negates the alignment offset and swaps the In/Out signs of the
			// across-axis alignment.
			if (lgi.YAxisInverted)
			{
				radialOffset = -radialOffset;
				isOuterAxis = true;
			}

			//compute radial offset
			double rp = radialOffset + Location * lgi.K + lgi.Base;

			// rp is the across-axis coordinate of the mark's centre; rl is the scaled mark length,
			// scaled by Kabs.
			double rl = Length * lgi.Kabs;
			double x = 0, y = 0;

			//compute image dimensions
			RectangleD rect = new RectangleD();

			//gdi + coordinates of the mark center
			double gx,gy;
			// On a vertical axis the value runs along y and rp along x; on a horizontal axis it is
			// the other way round.
			if (lgi.IsVertical)
			{
				gy = p;
				gx = rp;
			}
			else
			{
				gx = p;
				gy = rp;
			}
			if (shadow)
			{
				gx += Shadow.OffsetXInt;
				gy += Shadow.OffsetYInt;
			}

			//prepare mark path or image path
			GraphicsPath path = null;
			// Image sizing matches the radial case, with Kabs as the scale.
			if (paintImage)
			{
				//use an image
				if (customImage.KeepSize)
				{
					rl = rh;
					rect.Width = rw;
				}
				else if (customImage.KeepAspectRatio)
				{
					rect.Width = rl * rw / rh;
				}
				else
				{
					rect.Width = this.Width * lgi.Kabs;
				}
				rect.Height = rl;
				rect.X = -rect.Width / 2.0;
				rect.Y = -rl / 2.0;
			}
			else
			{
				//create a mark path
				path = CustomShape.CreatePath(rect, -rl / 2.0, rl, lgi.Kabs);
			}
			//apply alignment offsets
			if (al != C1GaugeAlignment.Center || oal != C1GaugeAlignment.Center)
			{
				// Here x and y are pixel offsets added to the centre just before drawing. The
				// mark's turn decides whether its rect.X or rect.Y half-size applies to each
				// direction.
				bool unusualAngle = false;
				if (lgi.IsVertical)
				{
					// On a vertical axis, turns of 0 or 180 move the mark along y by half of
					// rect.Y and across by half of rect.X. Other turns use the swapped sides and
					// are marked unusual unless they are 90 or 270.
					if (alphaS == 0 || alphaS == 180)
					{
						//angle = 0, 180
						if (oal == C1GaugeAlignment.Out)	//orthogonal alignment is equal to outside
						{
							y = isOuterAngle ? rect.Y : -rect.Y;
						}
						else if (oal == C1GaugeAlignment.In)
						{
							y = isOuterAngle ? -rect.Y : rect.Y;
						}
						if (al == C1GaugeAlignment.Out)
						{
							x = isOuterAxis ? rect.X : -rect.X;
						}
						else if (al == C1GaugeAlignment.In)
						{
							x = isOuterAxis ? -rect.X : rect.X;
						}
					}
					else
					{
						//angle != 0, 180

						//offset alignment
						if (oal == C1GaugeAlignment.Out)
						{
							y = isOuterAngle ? rect.X : -rect.X;
						}
						else if (oal == C1GaugeAlignment.In)
						{
							y = isOuterAngle ? -rect.X : rect.X;
						}
						if (al == C1GaugeAlignment.Out)
						{
							x = isOuterAxis ? rect.Y : -rect.Y;
						}
						else if (al == C1GaugeAlignment.In)
						{
							x = isOuterAxis ? -rect.Y : rect.Y;
						}
						if (alphaS != 90 && alphaS != 270)
						{
							unusualAngle = true;
						}
					}
				}
				else
				{
					// On a horizontal axis, turns of 90 or 270 swap the sides; turns other than 0
					// and 180 are marked unusual.
					if (alphaS == 90 || alphaS == 270)
					{
						//angle = 90, 270
						if (oal == C1GaugeAlignment.Out)
						{
							x = isOuterAngle ? rect.Y : -rect.Y;
						}
						else if (oal == C1GaugeAlignment.In)
						{
							x = isOuterAngle ? -rect.Y : rect.Y;
						}
						if (al == C1GaugeAlignment.Out)
						{
							y = isOuterAxis ? rect.X : -rect.X;
						}
						else if (al == C1GaugeAlignment.In)
						{
							y = isOuterAxis ? -rect.X : rect.X;
						}
					}
					else
					{
						//angle != 90,270

						//offset alignment
						if (oal == C1GaugeAlignment.Out)
						{
							x = isOuterAngle ? rect.X : -rect.X;
						}
						else if (oal == C1GaugeAlignment.In)
						{
							x = isOuterAngle ? -rect.X : rect.X;
						}
						if (al == C1GaugeAlignment.Out)
						{
							y = isOuterAxis ? rect.Y : -rect.Y;
						}
						else if (al == C1GaugeAlignment.In)
						{
							y = isOuterAxis ? -rect.Y : rect.Y;
						}
						if (alphaS != 0 && alphaS != 180)
						{
							unusualAngle = true;
						}
					}
				}

				if (unusualAngle)
				{
					double d = Math.Sqrt(x * x + y * y);
					if (d > 0)
					{
						double alpha = Math.Asin(y / d);
						if (x < 0)
						{
							alpha = Math.PI - alpha;
						}
						// The offset vector is turned by the ShapeAngle property itself, not by
						// alphaS with its added axis turn, using the same asin and x < 0 steps as
						// on the radial gauge.
						alpha = (alpha * (180.0 / Math.PI) + ShapeAngle) * (Math.PI / 180.0);
						x = Math.Cos(alpha) * d;
						y = Math.Sin(alpha) * d;
					}
				}

			}

			//paint the image or mark path
			if (rect.Width > 0 && rect.Height > 0)
			{
				// The alignment offset is added to the centre here, and this point is also used to
				// build the hit-test matrix.
				float gpx = (float)(gx + x);
				float gpy = (float)(gy + y);
				g.TranslateTransform(gpx, gpy);
				g.RotateTransform((float)alphaS);

				if (paintImage)
				{
					if (shadow)
					{
						GaugeUtil.DrawImageShadow(g, customImage, rect, Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());
						if (IsHitTestable())
						{
							Matrix m = new Matrix();
							m.Translate(gpx, gpy);
							m.Rotate((float)alphaS);

							Region r = new Region(rect.ToRectangleF());
							r.Transform(m);
							m.Dispose();

							spot = new HitTestSpot(this);
							spot.AppendRegion(r);
							r.Dispose();
						}
					}
				}
				else
				{
					//use a mark path
					Brush brush = null;
					// Shadow, fill, value colour, border and hit-test steps match the radial
					// routine, with Kabs as the scale.
					if (shadow)
					{
						//paint the shadow
						brush = new SolidBrush(Shadow.ColorInt);
						g.FillPath(brush, path);
						brush.Dispose();

					}
					else
					{
						//paint the fill
						C1GaugeValueColor cv = null;

						//first test if there are any colors defined for the single mark
						if (!double.IsNaN(v))
						{
							// Only these three brush types support value colours, as on the radial
							// gauge.
							C1GaugeBrushType brushType = Filling.BrushType;
							if (brushType == C1GaugeBrushType.SolidColor || brushType == C1GaugeBrushType.Gradient || brushType == C1GaugeBrushType.Hatch)
							{
								//only these brushes support colors
								ValueColorCollection col;
								C1GaugeValueColorFalloff fo = GetInnerValueColors(out col);
								List<C1GaugeValueColor> currentValueColors = col.GetItemList(this);

								if (currentValueColors.Count > 0)
								{
									int c_argb = 0;
									cv = currentValueColors[0];
									C1GaugeValueColor nextCv = cv;
									ColorData color = new ColorData(cv.ColorIntBack, 0);
									ColorData nextColor = color;
									double fl = 0;
									if (v >= nextCv.InnerValue)
									{
										int ci = 0;
										do
										{
											ci++;
											cv = nextCv;
											color = nextColor;
											if (ci >= currentValueColors.Count)
											{
												break;
											}
											nextCv = currentValueColors[ci];
											nextColor = new ColorData(nextCv.ColorIntBack, 0);
										}
										while (v >= nextCv.InnerValue);
										fl = nextCv.InnerValue - cv.InnerValue;
										if (fl != 0)
										{
											fl = 1.0 / fl;
										}
									}
									// As on the radial gauge, NoColors or a zero gap between
									// colours gives the plain colour of cv.
									if (fo == C1GaugeValueColorFalloff.NoColors || fl == 0)
									{
										c_argb = cv.ColorIntBack.ToArgb();
									}
									else
									{
										c_argb = color.BlendRich((float)((v - cv.InnerValue) * fl), nextColor, fo);
									}

									brush = Filling.CreateBrush(rect, c_argb);
								}
							}
						}
						if (cv == null)
						{
							brush = Filling.CreateBrush(rect);
						}
						if (brush != null)
						{
							g.FillPath(brush, path);
							brush.Dispose();
						}

						//paint the border
						Pen pen = Border.CreatePen(lgi.Kabs);
						// The border pen is scaled by Kabs; if it is null, no border is drawn.
						if (pen != null)
						{
							g.DrawPath(pen, path);
							pen.Dispose();
						}
						if (IsHitTestable())
						{
							Matrix m = new Matrix();
							m.Translate(gpx, gpy);
							m.Rotate((float)alphaS);

							Region r = new Region(path);
							r.Transform(m);
							m.Dispose();

							spot = new HitTestSpot(this);
							spot.AppendRegion(r);
							r.Dispose();
						}

					}
					path.Dispose();
				}
				// As in the radial routine, this clears the whole world transform on the Graphics.
				g.ResetTransform();
			}
		}
		#endregion
	}
	#endregion
}
