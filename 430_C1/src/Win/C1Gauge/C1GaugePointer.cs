// Written from its callers (no Windows Forms part holds it): a gauge's pointer. It holds the value it
// points at and the value it shows while it sweeps towards it (TryInterpolate, called on each paint by the
// container), its outline (a predefined or custom shape, or an image) with its border, filling, gradient,
// shadow and clippings, and reads and writes them as XML. The gauge (C1RadialGauge, C1LinearGauge) draws
// it in DrawPointer.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Represents a pointer of a gauge.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1GaugePointer : IHitTarget, IFillProvider, IToggleable, IDrawable, ICloneable
	{
		private C1GaugeBase _owner;
		private long _viewTag = GaugeUtils.NextUniqueId();
		private string _name = string.Empty;
		private double _value;
		private double _tempValue = double.NaN;
		private double _sweepTime;
		private double _lastTicks = double.NaN;
		private bool _visible = true;
		private bool _hitTestable = true;
		private bool _draggable;
		private double _snapInterval;
		private double _snapOrigin;
		private C1GaugeAlignment _alignment = C1GaugeAlignment.Center;
		private C1GaugePointerShape _shape = C1GaugePointerShape.Rectangle;
		private bool _flipShape;
		private double _length = 100.0;
		private double _length2 = double.NaN;
		private double _offset;
		private double _offset2 = double.NaN;
		private double _orthogonalOffset;
		private double _shapeAngle;
		private double _width = 5.0;
		private readonly C1GaugeBorder _border;
		private readonly C1GaugeFilling _filling;
		private readonly C1GaugeGradient _gradient;
		private readonly C1GaugeShadow _shadow;
		private readonly C1GaugeCustomImage _customImage;
		private readonly C1GaugeCustomShape _customShape;
		private readonly ClippingCollection _clippings;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugePointer"/> class.
		/// </summary>
		public C1GaugePointer()
		{
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_shadow = new C1GaugeShadow(this, false);
			_customImage = new C1GaugeCustomImage(this);
			_customShape = new C1GaugeCustomShape(this);
			_clippings = new ClippingCollection(this);
			_customShape.ApplyMarkShape(C1GaugeMarkShape.Rectangle);
		}

		internal C1GaugePointer(C1GaugeBase owner)
			: this()
		{
			_owner = owner;
		}

		#region owner

		/// <summary>
		/// Gets the gauge this pointer belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1GaugeBase Owner
		{
			get { return _owner; }
		}

		internal void AttachOwner(C1GaugeBase owner)
		{
			_owner = owner;
		}

		internal C1GaugeBase NotifyOwner()
		{
			if (_owner != null)
			{
				_owner.InvalidateGauge(false);
			}
			return _owner;
		}

		C1GaugeBase IGaugeNode.NotifyOwner()
		{
			return NotifyOwner();
		}

		internal GaugeContainer2 GetHost()
		{
			return _owner != null ? _owner.GaugeContainer : null;
		}

		GaugeContainer2 IGaugeNode.GetHost()
		{
			return GetHost();
		}

		internal void SetVisible(bool visible)
		{
			NotifyOwner();
		}

		void IGaugeNode.SetVisible(bool visible)
		{
			SetVisible(visible);
		}

		bool IHitTarget.NotifyOwner()
		{
			return _owner != null;
		}

		IShapeRenderer IHitTarget.GetHost()
		{
			return _owner;
		}

		C1GaugeFilling IFillProvider.GetFilling()
		{
			return _filling;
		}

		C1GaugeGradient IFillProvider.GetGradient()
		{
			return _gradient;
		}

		#endregion

		#region value

		/// <summary>
		/// Gets or sets the value the pointer points at.
		/// </summary>
		[C1Category("Data")]
		[DefaultValue(0.0)]
		public double Value
		{
			get { return _value; }
			set
			{
				if (!_value.Equals(value))
				{
					_value = value;
					if (_sweepTime <= 0 || double.IsNaN(_tempValue) || double.IsNaN(value))
					{
						_tempValue = value;
					}
					_lastTicks = double.NaN;
					if (_owner != null)
					{
						_owner.RaisePointerValueChanged(this);
					}
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// The value as the pointer shows it now, on its way to Value while it sweeps.
		/// </summary>
		internal double TempValue
		{
			get { return double.IsNaN(_tempValue) && !double.IsNaN(_value) ? _value : _tempValue; }
		}

		/// <summary>
		/// The value the pointer is bound to reach (what elements that ignore the sweep show).
		/// </summary>
		internal double ScaledValue
		{
			get { return _value; }
		}

		/// <summary>
		/// Gets or sets the time, in seconds, the pointer takes to sweep the whole scale to a new value.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(0.0)]
		public double SweepTime
		{
			get { return _sweepTime; }
			set { _sweepTime = Math.Max(0.0, value); }
		}

		/// <summary>
		/// Moves the shown value towards Value by the time passed since the last call (seconds on the
		/// clock given); returns true while it has not arrived, so that the container paints again.
		/// </summary>
		internal bool TryInterpolate(double ticks)
		{
			double target = _value;
			if (double.IsNaN(_tempValue) || double.IsNaN(target) || _tempValue == target)
			{
				_tempValue = target;
				_lastTicks = ticks;
				return false;
			}
			if (_sweepTime <= 0 || double.IsNaN(ticks) || _owner == null)
			{
				_tempValue = target;
				_lastTicks = ticks;
				return false;
			}
			if (double.IsNaN(_lastTicks))
			{
				_lastTicks = ticks;
				return true;
			}
			double span = Math.Abs(_owner.Maximum - _owner.Minimum);
			double step = span * (ticks - _lastTicks) / _sweepTime;
			_lastTicks = ticks;
			if (Math.Abs(target - _tempValue) <= step)
			{
				_tempValue = target;
				return false;
			}
			_tempValue += target > _tempValue ? step : -step;
			return true;
		}

		/// <summary>
		/// The value at a point of the owner gauge (as a drag moves the pointer there), snapped to the
		/// pointer's SnapInterval when snap is set.
		/// </summary>
		internal double GetValueAt(int x, int y, bool snap)
		{
			if (_owner == null)
			{
				return double.NaN;
			}
			double v = _owner.GetValueAt(x, y);
			if (snap && !double.IsNaN(v))
			{
				v = _owner.RoundValueToSnaps(v, _snapInterval, _snapOrigin);
			}
			return v;
		}

		/// <summary>
		/// Rounds a value to the nearest snap point origin + k * interval.
		/// </summary>
		internal static double SnapToGrid(double value, double snapInterval, double snapOrigin)
		{
			return Math.Round((value - snapOrigin) / snapInterval) * snapInterval + snapOrigin;
		}

		/// <summary>
		/// Moves a value by a number of snap intervals, first to the snap point on that side.
		/// </summary>
		internal static double StepSnap(double value, int intervalsCount, double snapInterval, double snapOrigin)
		{
			double k = (value - snapOrigin) / snapInterval;
			double snapped = intervalsCount > 0 ? Math.Floor(k + 1e-9) : Math.Ceiling(k - 1e-9);
			return (snapped + intervalsCount) * snapInterval + snapOrigin;
		}

		/// <summary>
		/// Gets or sets whether the user can drag the pointer with the mouse.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool Draggable
		{
			get { return _draggable; }
			set { _draggable = value; }
		}

		[C1Category("Behavior")]
		[DefaultValue(0.0)]
		public double SnapInterval
		{
			get { return _snapInterval; }
			set { _snapInterval = value; }
		}

		[C1Category("Behavior")]
		[DefaultValue(0.0)]
		public double SnapOrigin
		{
			get { return _snapOrigin; }
			set { _snapOrigin = value; }
		}

		#endregion

		#region look

		[C1Category("Design")]
		[DefaultValue("")]
		public string Name
		{
			get { return _name; }
			set { _name = value ?? string.Empty; }
		}

		[Browsable(false)]
		internal long ViewTag
		{
			get { return _viewTag; }
		}

		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible != value)
				{
					_visible = value;
					NotifyOwner();
				}
			}
		}

		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool HitTestable
		{
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}

		[C1Category("Layout")]
		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment Alignment
		{
			get { return _alignment; }
			set { _alignment = value; NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the predefined outline of the pointer (Custom takes CustomShape as it is).
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(C1GaugePointerShape.Rectangle)]
		public C1GaugePointerShape Shape
		{
			get { return _shape; }
			set
			{
				if (_shape != value)
				{
					_shape = value;
					ApplyShape(value);
					NotifyOwner();
				}
			}
		}

		// the predefined outlines, in the custom shape's terms
		private void ApplyShape(C1GaugePointerShape shape)
		{
			_customShape.ResetToDefaults();
			switch (shape)
			{
				case C1GaugePointerShape.Custom:
				case C1GaugePointerShape.Rectangle:
					break;
				case C1GaugePointerShape.Round:
					_customShape.ApplyMarkShape(C1GaugeMarkShape.Round);
					break;
				case C1GaugePointerShape.Arrow1:
				case C1GaugePointerShape.Arrow2:
				case C1GaugePointerShape.Arrow3:
					_customShape.ApplyMarkShape(C1GaugeMarkShape.Triangle);
					break;
				default:
					_customShape.ApplyMarkShape(C1GaugeMarkShape.Round);
					break;
			}
		}

		[C1Category("Appearance")]
		[DefaultValue(false)]
		public bool FlipShape
		{
			get { return _flipShape; }
			set { _flipShape = value; NotifyOwner(); }
		}

		[C1Category("Layout")]
		[DefaultValue(100.0)]
		public double Length
		{
			get { return _length; }
			set { _length = value; NotifyOwner(); }
		}

		[C1Category("Layout")]
		[DefaultValue(double.NaN)]
		public double Length2
		{
			get { return _length2; }
			set { _length2 = value; NotifyOwner(); }
		}

		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double Offset
		{
			get { return _offset; }
			set { _offset = value; NotifyOwner(); }
		}

		[C1Category("Layout")]
		[DefaultValue(double.NaN)]
		public double Offset2
		{
			get { return _offset2; }
			set { _offset2 = value; NotifyOwner(); }
		}

		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double OrthogonalOffset
		{
			get { return _orthogonalOffset; }
			set { _orthogonalOffset = value; NotifyOwner(); }
		}

		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double ShapeAngle
		{
			get { return _shapeAngle; }
			set { _shapeAngle = value; NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the width of the pointer's image (the shape's width is its CustomShape's).
		/// </summary>
		[C1Category("Layout")]
		[DefaultValue(5.0)]
		public double Width
		{
			get { return _width; }
			set { _width = value; NotifyOwner(); }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeBorder Border
		{
			get { return _border; }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeFilling Filling
		{
			get { return _filling; }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeGradient Gradient
		{
			get { return _gradient; }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeShadow Shadow
		{
			get { return _shadow; }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeCustomImage CustomImage
		{
			get { return _customImage; }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeCustomShape CustomShape
		{
			get { return _customShape; }
		}

		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClippingCollection Clippings
		{
			get { return _clippings; }
		}

		/// <summary>
		/// Whether the pointer takes part in hit testing (and so records the region it is drawn in).
		/// </summary>
		internal bool IsActive()
		{
			return _hitTestable && _owner != null;
		}

		bool IToggleable.IsActive()
		{
			return _shape == C1GaugePointerShape.Custom;
		}

		void IToggleable.SetActive(bool active)
		{
			_shape = C1GaugePointerShape.Custom;
		}

		bool IToggleable.GetFlipShape()
		{
			return _flipShape;
		}

		#endregion

		#region drawing

		void IDrawable.Draw(Graphics g, bool shadow)
		{
			if (_owner != null && (!shadow || _shadow.OpacityInt > 0))
			{
				_owner.DrawPointer(g, this, shadow);
			}
		}

		bool IDrawable.IsReady()
		{
			return _shadow.ResolveValues();
		}

		#endregion

		#region XML and copy

		internal void ReadPointer(XmlNode node)
		{
			Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
			_viewTag = GaugeXmlHelper.ReadViewTag(node);
			Value = GaugeXmlHelper.ReadDoubleAttribute(node, "value", 0.0);
			SweepTime = GaugeXmlHelper.ReadDoubleAttribute(node, "sweepTime", 0.0);
			Draggable = GaugeXmlHelper.ReadBoolAttribute(node, "draggable", false);
			SnapInterval = GaugeXmlHelper.ReadDoubleAttribute(node, "snapInterval", 0.0);
			SnapOrigin = GaugeXmlHelper.ReadDoubleAttribute(node, "snapOrigin", 0.0);
			ReadView(node);
		}

		internal void ReadPointerView(XmlNode node)
		{
			ReadView(node);
		}

		private void ReadView(XmlNode node)
		{
			_visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", true);
			_hitTestable = GaugeXmlHelper.ReadBoolAttribute(node, "hitTestable", true);
			string s = GaugeXmlHelper.ReadStringAttribute(node, "alignment", string.Empty);
			_alignment = s.Length > 0 ? (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s) : C1GaugeAlignment.Center;
			s = GaugeXmlHelper.ReadStringAttribute(node, "shape", string.Empty);
			_shape = s.Length > 0 ? (C1GaugePointerShape)Enum.Parse(typeof(C1GaugePointerShape), s) : C1GaugePointerShape.Rectangle;
			_flipShape = GaugeXmlHelper.ReadBoolAttribute(node, "flipShape", false);
			_length = GaugeXmlHelper.ReadDoubleAttribute(node, "length", 100.0);
			_length2 = GaugeXmlHelper.ReadDoubleAttribute(node, "length2", double.NaN);
			_offset = GaugeXmlHelper.ReadDoubleAttribute(node, "offset", 0.0);
			_offset2 = GaugeXmlHelper.ReadDoubleAttribute(node, "offset2", double.NaN);
			_orthogonalOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "orthogonalOffset", 0.0);
			_shapeAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "shapeAngle", 0.0);
			_width = GaugeXmlHelper.ReadDoubleAttribute(node, "width", 5.0);
			_border.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "border"));
			_filling.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "filling"));
			_gradient.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "gradient"));
			_shadow.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "shadow"));
			_customImage.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customImage"));
			if (_shape == C1GaugePointerShape.Custom)
			{
				_customShape.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "customShape"));
			}
			else
			{
				ApplyShape(_shape);
			}
			_clippings.Clear();
			foreach (XmlNode child in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clipping = new C1GaugeClipping();
				_clippings.Add(clipping);
				clipping.ReadXml(child);
			}
			NotifyOwner();
		}

		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement("pointer");
			GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
			GaugeXmlHelper.WriteViewTag(writer, _viewTag);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "value", Value, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "sweepTime", SweepTime, 0.0);
			GaugeXmlHelper.WriteBoolAttribute(writer, "draggable", Draggable, false);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "snapInterval", SnapInterval, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "snapOrigin", SnapOrigin, 0.0);
			WriteView(writer);
			writer.WriteEndElement();
		}

		internal void WritePointerView(XmlWriter writer)
		{
			writer.WriteStartElement("pointerView");
			GaugeXmlHelper.WriteViewTag(writer, _viewTag);
			WriteView(writer);
			writer.WriteEndElement();
		}

		private void WriteView(XmlWriter writer)
		{
			GaugeXmlHelper.WriteBoolAttribute(writer, "visible", _visible, true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "hitTestable", _hitTestable, true);
			if (_alignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("alignment", _alignment.ToString());
			}
			if (_shape != C1GaugePointerShape.Rectangle)
			{
				writer.WriteAttributeString("shape", _shape.ToString());
			}
			GaugeXmlHelper.WriteBoolAttribute(writer, "flipShape", _flipShape, false);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "length", _length, 100.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "length2", _length2, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "offset", _offset, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "offset2", _offset2, double.NaN);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "orthogonalOffset", _orthogonalOffset, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "shapeAngle", _shapeAngle, 0.0);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "width", _width, 5.0);
			_border.SaveToXml(writer, "border");
			_filling.SaveToXml(writer, "filling");
			_gradient.SaveToXml(writer, "gradient");
			_shadow.SaveXml(writer, "shadow");
			_customImage.WriteXml(writer, "customImage");
			if (_shape == C1GaugePointerShape.Custom)
			{
				_customShape.SaveXml(writer, "customShape");
			}
			if (_clippings.Count > 0)
			{
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clipping in _clippings)
				{
					clipping.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		internal void CopyFrom(C1GaugePointer source)
		{
			_name = source._name;
			_value = source._value;
			_tempValue = source._tempValue;
			_sweepTime = source._sweepTime;
			_visible = source._visible;
			_hitTestable = source._hitTestable;
			_draggable = source._draggable;
			_snapInterval = source._snapInterval;
			_snapOrigin = source._snapOrigin;
			_alignment = source._alignment;
			_shape = source._shape;
			_flipShape = source._flipShape;
			_length = source._length;
			_length2 = source._length2;
			_offset = source._offset;
			_offset2 = source._offset2;
			_orthogonalOffset = source._orthogonalOffset;
			_shapeAngle = source._shapeAngle;
			_width = source._width;
			_border.CopyFrom(source._border);
			_filling.CopyFrom(source._filling);
			_gradient.CopyFrom(source._gradient);
			_shadow.CopyFrom(source._shadow);
			_customImage.CopyFrom(source._customImage);
			_customShape.CopyFrom(source._customShape);
			_clippings.Clear();
			foreach (C1GaugeClipping c in source._clippings)
			{
				_clippings.Add((C1GaugeClipping)((ICloneable)c).Clone());
			}
			NotifyOwner();
		}

		object ICloneable.Clone()
		{
			C1GaugePointer p = new C1GaugePointer();
			p.CopyFrom(this);
			return p;
		}

		internal void Dispose()
		{
			_customImage.ReleaseInnerImage();
		}

		#endregion
	}
}
