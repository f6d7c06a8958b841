// Written from its callers (no part holds it): the base of the gauge's decorators (marks, labels, single
// mark and label, range). It keeps what every decorator shares - its owner gauge, name, view tag,
// visibility, location, clippings - reads and writes it as XML beside each subclass's own settings, and
// hands drawing to the subclass's Render through the container's IDrawable list.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// The base class of the elements that decorate a gauge's scale.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class C1GaugeDecorator : IHitTarget, IGaugeNode, IDrawable, ICloneable, IDisposable
	{
		private C1GaugeBase _owner;
		private string _name = string.Empty;
		private long _viewTag = GaugeUtils.NextUniqueId();
		private bool _visible = true;
		private bool _hitTestable = true;
		private double _location = double.NaN;
		private ClippingCollection _clippings;
		private C1GaugeAlignment _alignment = C1GaugeAlignment.Center;
		private double _alignmentOffset;
		private C1GaugeShadow _shadow;
		private ValueColorCollection _valueColors;
		private C1GaugeValueColorFalloff _valueColorFalloff;
		private string _colorMapName = string.Empty;

		protected C1GaugeDecorator()
		{
			_clippings = new ClippingCollection(this);
			_shadow = new C1GaugeShadow(this, false);
			_valueColors = new ValueColorCollection(this);
		}

		#region overridables

		internal abstract string GetXmlNodeName();

		internal abstract C1GaugeDecorator CreateInstance();

		internal abstract void Render(Graphics g, bool shadow);

		internal virtual double DefaultLocation
		{
			get { return 0.0; }
		}

		internal virtual bool IsInSequence()
		{
			return false;
		}

		internal virtual void CountValues()
		{
		}

		internal virtual bool IsBound()
		{
			return false;
		}

		internal virtual bool ShouldIgnoreSweepTime()
		{
			return false;
		}

		internal virtual bool IsPropertyBrowsable(string name)
		{
			return true;
		}

		internal virtual void CopySettingsFrom(C1GaugeDecorator d)
		{
			_name = d._name;
			_visible = d._visible;
			_hitTestable = d._hitTestable;
			_location = d._location;
			_alignment = d._alignment;
			_alignmentOffset = d._alignmentOffset;
			_valueColorFalloff = d._valueColorFalloff;
			_colorMapName = d._colorMapName;
			_shadow.CopyFrom(d._shadow);
			_valueColors.Clear();
			foreach (C1GaugeValueColor vc in d._valueColors)
			{
				_valueColors.Add((C1GaugeValueColor)((ICloneable)vc).Clone());
			}
			_clippings.Clear();
			foreach (C1GaugeClipping c in d._clippings)
			{
				_clippings.Add((C1GaugeClipping)((ICloneable)c).Clone());
			}
		}

		internal virtual void Dispose()
		{
		}

		#endregion

		#region XML

		internal virtual void LoadAttributes(XmlNode node)
		{
			Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
			_viewTag = GaugeXmlHelper.ReadViewTag(node);
			// the base's view settings belong to its full settings too (each subclass repeats its own)
			ReadViewSettings(node);
		}

		internal virtual void SaveAttributes(XmlWriter writer)
		{
			GaugeXmlHelper.WriteStringAttribute(writer, "name", Name, string.Empty);
			GaugeXmlHelper.WriteViewTag(writer, _viewTag);
			WriteViewSettings(writer);
		}

		internal virtual void LoadElements(XmlNode node)
		{
			_shadow.LoadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "shadow"));
			_valueColors.Clear();
			foreach (XmlNode child in node.SelectNodes("valueColors/valueColor"))
			{
				C1GaugeValueColor vc = new C1GaugeValueColor();
				_valueColors.Add(vc);
				vc.LoadXml(child);
			}
			_clippings.Clear();
			foreach (XmlNode child in node.SelectNodes("clippings/clipping"))
			{
				C1GaugeClipping clipping = new C1GaugeClipping();
				_clippings.Add(clipping);
				clipping.ReadXml(child);
			}
		}

		internal virtual void SaveElements(XmlWriter writer)
		{
			_shadow.SaveXml(writer, "shadow");
			if (_valueColors.Count > 0)
			{
				writer.WriteStartElement("valueColors");
				foreach (C1GaugeValueColor vc in _valueColors)
				{
					vc.SaveXml(writer);
				}
				writer.WriteEndElement();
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

		internal virtual void LoadViewAttributes(XmlNode node)
		{
			ReadViewSettings(node);
		}

		private void ReadViewSettings(XmlNode node)
		{
			Visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", true);
			HitTestable = GaugeXmlHelper.ReadBoolAttribute(node, "hitTestable", true);
			Location = GaugeXmlHelper.ReadDoubleAttribute(node, "location", double.NaN);
			string s = GaugeXmlHelper.ReadStringAttribute(node, "alignment", string.Empty);
			Alignment = s.Length > 0 ? (C1GaugeAlignment)Enum.Parse(typeof(C1GaugeAlignment), s) : C1GaugeAlignment.Center;
			AlignmentOffset = GaugeXmlHelper.ReadDoubleAttribute(node, "alignmentOffset", 0.0);
			s = GaugeXmlHelper.ReadStringAttribute(node, "valueColorFalloff", string.Empty);
			ValueColorFalloff = s.Length > 0 ? (C1GaugeValueColorFalloff)Enum.Parse(typeof(C1GaugeValueColorFalloff), s) : default(C1GaugeValueColorFalloff);
			ColorMapName = GaugeXmlHelper.ReadStringAttribute(node, "colorMapName", string.Empty);
		}

		internal virtual void SaveViewAttributes(XmlWriter writer)
		{
			WriteViewSettings(writer);
		}

		private void WriteViewSettings(XmlWriter writer)
		{
			GaugeXmlHelper.WriteBoolAttribute(writer, "visible", Visible, true);
			GaugeXmlHelper.WriteBoolAttribute(writer, "hitTestable", HitTestable, true);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "location", _location, double.NaN);
			if (_alignment != C1GaugeAlignment.Center)
			{
				writer.WriteAttributeString("alignment", _alignment.ToString());
			}
			GaugeXmlHelper.WriteDoubleAttribute(writer, "alignmentOffset", _alignmentOffset, 0.0);
			if (_valueColorFalloff != default(C1GaugeValueColorFalloff))
			{
				writer.WriteAttributeString("valueColorFalloff", _valueColorFalloff.ToString());
			}
			GaugeXmlHelper.WriteStringAttribute(writer, "colorMapName", _colorMapName, string.Empty);
		}

		internal virtual void LoadViewElements(XmlNode node)
		{
		}

		internal virtual void SaveViewElements(XmlWriter writer)
		{
		}

		/// <summary>
		/// Reads the decorator's settings from its XML element.
		/// </summary>
		internal void LoadSettings(XmlNode node)
		{
			LoadAttributes(node);
			LoadElements(node);
		}

		/// <summary>
		/// Writes the decorator as an XML element named after its kind.
		/// </summary>
		internal void Save(XmlWriter writer)
		{
			writer.WriteStartElement(GetXmlNodeName());
			SaveAttributes(writer);
			SaveElements(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the view settings (layout and look) saved by SaveView.
		/// </summary>
		internal void LoadView(XmlNode node)
		{
			LoadViewAttributes(node);
			LoadViewElements(node);
		}

		internal void SaveView(XmlWriter writer)
		{
			writer.WriteStartElement("decoratorView");
			GaugeXmlHelper.WriteViewTag(writer, _viewTag);
			SaveViewAttributes(writer);
			SaveViewElements(writer);
			writer.WriteEndElement();
		}

		#endregion

		#region owner

		/// <summary>
		/// Gets the gauge this decorator belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1GaugeBase Owner
		{
			get { return _owner; }
		}

		internal void SetOwner(C1GaugeBase owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Asks the owner gauge to repaint after a change, and returns it.
		/// </summary>
		internal C1GaugeBase NotifyOwner()
		{
			if (_owner != null)
			{
				_owner.InvalidateGauge(true);
			}
			return _owner;
		}

		C1GaugeBase IGaugeNode.NotifyOwner()
		{
			return NotifyOwner();
		}

		GaugeContainer2 IGaugeNode.GetHost()
		{
			return _owner != null ? _owner.GaugeContainer : null;
		}

		/// <summary>
		/// Whether the decorator records where it is drawn for hit testing.
		/// </summary>
		internal bool GetHost()
		{
			return _hitTestable && _owner != null;
		}

		/// <summary>
		/// The value colors that apply: those of the common color map named by ColorMapName, else the
		/// decorator's own; returns how the colors blend.
		/// </summary>
		internal C1GaugeValueColorFalloff GetEffectiveValueColors(out ValueColorCollection valueColors)
		{
			if (_colorMapName.Length > 0 && _owner != null)
			{
				CommonColorMap map = _owner.ColorMaps[_colorMapName];
				if (map != null)
				{
					valueColors = map.ValueColors;
					return map.ValueColorFalloff;
				}
			}
			valueColors = _valueColors;
			return _valueColorFalloff;
		}

		/// <summary>
		/// Adds a value to a list of values already drawn in a sequence unless it is there; returns
		/// whether it was added.
		/// </summary>
		internal bool AddIfDistinct(System.Collections.Generic.List<double> values, double value)
		{
			if (values == null)
			{
				return true;
			}
			foreach (double v in values)
			{
				if (Math.Abs(v - value) < 1e-10)
				{
					return false;
				}
			}
			values.Add(value);
			return true;
		}

		void IGaugeNode.SetVisible(bool visible)
		{
			NotifyOwner();
		}

		bool IHitTarget.NotifyOwner()
		{
			return _owner != null;
		}

		IShapeRenderer IHitTarget.GetHost()
		{
			return _owner;
		}

		#endregion

		#region drawing

		void IDrawable.Draw(Graphics g, bool shadow)
		{
			if (_owner != null && (!shadow || _shadow.OpacityInt > 0))
			{
				Render(g, shadow);
			}
		}

		bool IDrawable.IsReady()
		{
			return _shadow.ResolveValues();
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the name of the decorator.
		/// </summary>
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
			set { _viewTag = value; }
		}

		/// <summary>
		/// Gets or sets whether the decorator is drawn.
		/// </summary>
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

		/// <summary>
		/// Gets or sets whether the decorator takes part in hit testing.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool HitTestable
		{
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}

		/// <summary>
		/// Gets or sets the location of the decorator across the scale (NaN takes the kind's default).
		/// </summary>
		[C1Category("Layout")]
		[DefaultValue(double.NaN)]
		public double Location
		{
			get { return double.IsNaN(_location) ? DefaultLocation : _location; }
			set
			{
				if (!_location.Equals(value))
				{
					_location = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets how the decorator lies against its Location (inside, outside or centered).
		/// </summary>
		[C1Category("Layout")]
		[DefaultValue(C1GaugeAlignment.Center)]
		public C1GaugeAlignment Alignment
		{
			get { return _alignment; }
			set
			{
				if (_alignment != value)
				{
					_alignment = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets an offset added to the location after the alignment.
		/// </summary>
		[C1Category("Layout")]
		[DefaultValue(0.0)]
		public double AlignmentOffset
		{
			get { return _alignmentOffset; }
			set
			{
				if (_alignmentOffset != value)
				{
					_alignmentOffset = value;
					NotifyOwner();
				}
			}
		}

		/// <summary>
		/// Gets the shadow of the decorator.
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public C1GaugeShadow Shadow
		{
			get { return _shadow; }
		}

		/// <summary>
		/// Gets the colors the decorator takes at given values.
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ValueColorCollection ValueColors
		{
			get { return _valueColors; }
		}

		[C1Category("Appearance")]
		public C1GaugeValueColorFalloff ValueColorFalloff
		{
			get { return _valueColorFalloff; }
			set { _valueColorFalloff = value; NotifyOwner(); }
		}

		/// <summary>
		/// Gets or sets the name of a common color map used instead of ValueColors.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue("")]
		public string ColorMapName
		{
			get { return _colorMapName; }
			set { _colorMapName = value ?? string.Empty; NotifyOwner(); }
		}

		/// <summary>
		/// Gets the clippings applied when the decorator is drawn.
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ClippingCollection Clippings
		{
			get { return _clippings; }
		}

		#endregion

		object ICloneable.Clone()
		{
			C1GaugeDecorator d = CreateInstance();
			d.CopySettingsFrom(this);
			return d;
		}

		void IDisposable.Dispose()
		{
			Dispose();
		}
	}
}
