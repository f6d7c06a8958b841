#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Xml;
using C1.Util.Localization;

#endregion

namespace C1.Shared.Design.C1Gauge {
	/// <summary>
	/// Represents a cap of radial gauge.
	/// </summary>
	internal class C1GaugeCap : IGaugeHitTestableItem, IGaugeBrushOwner, IGaugeElementOwner, IRenderableItem {
		#region Fields

		C1RadialGauge _owner;

		double _radius = 10;

		C1GaugeCustomImage _customImage;

		bool _visible = true,
			_hitTestable = true;

		C1GaugeBorder _border;

		ClippingCollection _clippings;

		C1GaugeFilling _filling;

		C1GaugeGradient _gradient;

		CapCircleCollection _moreCircles;

		C1GaugeShadow _shadow;

		bool _behindPointers = false;

		#endregion

		#region Propeties

		/// <summary>
		/// Gets the owner.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public C1RadialGauge Owner {
			get { return _owner; }
		}

		bool IGaugeHitTestableItem.IsHitTestable() {
			// Hit testing needs both this flag and an enabled owner gauge; setting HitTestable
			// alone cannot make a disabled gauge's cap respond.
			return _hitTestable && _owner.IsEnabled();
		}

		/// <summary>
		/// Gets or sets whether this element will receive hit test messages.
		/// </summary>
		[DefaultValue(true)]
		public bool HitTestable {
			get { return _hitTestable; }
			set { _hitTestable = value; }
		}

		/// <summary>
		/// Gets or sets the radius of cap.
		/// </summary>
		[DefaultValue(10d)]
		public double Radius {
			get { return _radius; }
			set {
				// Negative values are ignored silently, and assigning the current value does not
				// redraw; loading from XML relies on this to skip needless redraws.
				if (_radius != value && value >= 0) {
					_radius = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets the border.
		/// </summary>
		[
		TypeConverter(typeof(BorderExpandableConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public C1GaugeBorder Border {
			get { return _border; }
			set {
				// Null is ignored. A non-null value is copied into the existing border instance,
				// so the cap always keeps its own object, and that object's owner stays this cap.
				if (value != null) {
					_border.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Border property should be serialized.
		/// </summary>
		protected bool ShouldSerializeBorder() {
			return GaugeUtil.ShouldSerializeObject(_border);
		}

		/// <summary>
		/// Reset the Border property.
		/// </summary>
		protected void ResetBorder() {
			// Resetting clears only the common border name; other border settings are left as they
			// are.
			_border.CommonBorderName = string.Empty;
		}

		/// <summary>
		/// Gets the clippings.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public ClippingCollection Clippings {
			get { return _clippings; }
		}

		/// <summary>
		/// Determines whether the <see cref="Clippings"/> property should be serialized.
		/// </summary>
		protected bool ShouldSerializeClippings() {
			// An empty collection is not persisted, so saving and reloading an empty list gives an
			// empty list again.
			return _clippings.Count > 0;
		}

		/// <summary>
		/// Gets the filling.
		/// </summary>
		[
		TypeConverter(typeof(FillingExpandableConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public C1GaugeFilling Filling {
			get { return _filling; }
			set {
				if (value != null) {
					_filling.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Filling property should be serialized.
		/// </summary>
		protected bool ShouldSerializeFilling() {
			return GaugeUtil.ShouldSerializeObject(_filling);
		}

		/// <summary>
		/// Reset the Filling property.
		/// </summary>
		protected void ResetFilling() {
			_filling.CommonFillingName = string.Empty;
		}

		/// <summary>
		/// Gets the gradient.
		/// </summary>
		[
		TypeConverter(typeof(GradientExpandableConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public C1GaugeGradient Gradient {
			get { return _gradient; }
			set {
				if (value != null) {
					_gradient.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Gradient property should be serialized.
		/// </summary>
		protected bool ShouldSerializeGradient() {
			return GaugeUtil.ShouldSerializeObject(_gradient);
		}

		/// <summary>
		/// Reset the Gradient property.
		/// </summary>
		protected void ResetGradient() {
			_gradient.CommonGradientName = string.Empty;
		}

		/// <summary>
		/// Gets the collection of other circles.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public CapCircleCollection MoreCircles {
			get { return _moreCircles; }
		}

		/// <summary>
		/// Determines whether the <see cref="MoreCircles"/> property should be serialized.
		/// </summary>
		protected bool ShouldSerializeMoreCircles() {
			return _moreCircles.Count > 0;
		}

		/// <summary>
		/// Gets the customImage.
		/// </summary>
		[
		TypeConverter(typeof(CustomImageExpandableConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public C1GaugeCustomImage CustomImage {
			get { return _customImage; }
			set {
				if (value != null) {
					_customImage.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the CustomImage property should be serialized.
		/// </summary>
		protected bool ShouldSerializeCustomImage() {
			return GaugeUtil.ShouldSerializeObject(_customImage);
		}

		/// <summary>
		/// Reset the CustomImage property.
		/// </summary>
		protected void ResetCustomImage() {
			_customImage.CommonImageName = string.Empty;
		}

		/// <summary>
		/// Gets the shadow.
		/// </summary>
		[
		TypeConverter(typeof(ShadowExpandableConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public C1GaugeShadow Shadow {
			get { return _shadow; }
			set {
				if (value != null) {
					_shadow.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// Determines whether the Shadow property should be serialized.
		/// </summary>
		protected bool ShouldSerializeShadow() {
			return GaugeUtil.ShouldSerializeObject(_shadow);
		}

		/// <summary>
		/// Reset the Shadow property.
		/// </summary>
		protected void ResetShadow() {
			_shadow.CommonShadowName = string.Empty;
		}


		/// <summary>
		/// Gets or sets whether the cap will be drawn behind pointers.
		/// </summary>
		[DefaultValue(false)]
		public bool BehindPointers {
			get { return _behindPointers; }
			set {
				if (_behindPointers != value) {
					_behindPointers = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the cap will be visible.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible {
			get { return _visible; }
			set {
				if (_visible != value) {
					_visible = value;
					// Visibility calls the owner directly rather than Redraw(), because Redraw()
					// does nothing while the cap is hidden and hiding the cap must still repaint.
					_owner.Redraw(false);
				}
			}
		}

		#endregion

		#region Events

		#endregion

		#region Inner classes

		#endregion

		#region Methods

		/// <summary>
		/// Constructs cap.
		/// </summary>
		internal C1GaugeCap(C1RadialGauge owner) {
			// The owner is required and must not be null: Redraw, hit testing, ToString and
			// rendering all use it without a check.
			_owner = owner;
			_customImage = new C1GaugeCustomImage(this);
			_border = new C1GaugeBorder(this);
			_clippings = new ClippingCollection(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
			_moreCircles = new CapCircleCollection(this);
			// Each child element is created with this cap as its owner, so their change
			// notifications come back through IGaugeElementOwner.Redraw.
			_shadow = new C1GaugeShadow(this, false);
		}
		/// <summary>
		/// Only the custom image is disposed; the other children hold nothing that is released
		/// here.
		/// </summary>
		internal void Dispose() {
			_customImage.Dispose();
		}

		#region Loading/saving

		/// <summary>
		/// OBSOLETE. Loads the cap settings from a <see cref="XmlDocument"/>.
		/// </summary>
		/// <param name="doc"><see cref="XmlDocument"/> to read from it.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Load(XmlDocument doc) {
			// A document without a "cap" node leaves every setting unchanged.
			XmlNode node = doc.SelectSingleNode("cap");
			if (node != null) {
				Load(node);
			}
		}

		internal void Load(XmlNode node) {
			LoadAttributes(node);
			LoadElements(node);
		}

		internal void LoadAttributes(XmlNode node) {
			// Loading primitive properties:
			Visible = XmlUtil.Read(node, "visible", true);
			HitTestable = XmlUtil.Read(node, "hitTestable", true);
			BehindPointers = XmlUtil.Read(node, "behindPointers", false);
			// A negative radius in the XML is rejected by the setter and the previous radius is
			// kept.
			Radius = XmlUtil.Read(node, "radius", 10d);
		}

		internal void LoadElements(XmlNode node) {
			// Loading element (intended) properties:
			this.Border.Load(XmlUtil.GetSubNode(node, "border"));
			this.Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			this.Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
			this.CustomImage.Load(XmlUtil.GetSubNode(node, "customImage"));
			this.Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));

			// Loading collection items:
			this.MoreCircles.Clear();
			C1GaugeCapCircle cap;
			foreach (XmlNode child in node.SelectNodes("moreCircles/capCircle")) {
				cap = new C1GaugeCapCircle();
				// The circle is added before it loads, so the collection can attach its owner
				// first and changes made during Load can trigger a redraw.
				this.MoreCircles.Add(cap);
				cap.Load(child);
			}

			this.Clippings.Clear();
			C1GaugeClipping clipping;
			foreach (XmlNode child in node.SelectNodes("clippings/clipping")) {
				clipping = new C1GaugeClipping();
				// The clipping is added before it loads, for the same reason as the circles above.
				this.Clippings.Add(clipping);
				clipping.Load(child);
			}
		}

		/// <summary>
		/// OBSOLETE. Saves the cap settings to a <see cref="System.Xml.XmlWriter"/>.
		/// </summary>
		/// <param name="writer">A <see cref="System.Xml.XmlWriter"/> to save the cap into it.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Save(XmlWriter writer) {
			writer.WriteStartElement("cap");

			// Saving attributes:
			SaveAttributes(writer);

			// Saving elements:
			SaveElements(writer);

			writer.WriteEndElement();
		}

		internal void SaveAttributes(XmlWriter writer) {
			XmlUtil.Write(writer, "visible", this.Visible, true);
			XmlUtil.Write(writer, "hitTestable", this.HitTestable, true);
			XmlUtil.Write(writer, "behindPointers", this.BehindPointers, false);
			XmlUtil.Write(writer, "radius", this.Radius, 10d);
		}

		internal void SaveElements(XmlWriter writer) {
			// Saving element (intended) properties:
			if (this.ShouldSerializeBorder()) { this.Border.Save(writer, "border"); }
			if (this.ShouldSerializeFilling()) { this.Filling.Save(writer, "filling"); }
			if (this.ShouldSerializeGradient()) { this.Gradient.Save(writer, "gradient"); }
			if (this.ShouldSerializeCustomImage()) { this.CustomImage.Save(writer, "customImage"); }
			if (this.ShouldSerializeShadow()) { this.Shadow.Save(writer, "shadow"); }

			// Saving collection items:
			if (this.ShouldSerializeMoreCircles()) {
				// The wrapper element names match the "moreCircles/capCircle" and
				// "clippings/clipping" paths that LoadElements reads.
				writer.WriteStartElement("moreCircles");
				foreach (C1GaugeCapCircle cap in this.MoreCircles) {
					cap.Save(writer);
				}
				writer.WriteEndElement();
			}

			if (this.ShouldSerializeClippings()) {
				writer.WriteStartElement("clippings");
				foreach (C1GaugeClipping clipping in this.Clippings) {
					clipping.Save(writer);
				}
				writer.WriteEndElement();
			}
		}

		#endregion

		/// <summary>
		/// Primitive fields are set directly, so copying triggers no redraw of its own. The
		/// collections are not cleared first: clones are added to any items already present.
		/// </summary>
		internal void CopySettingsFrom(C1GaugeCap cap) {
			// Copying primitive properties:
			_visible = cap._visible;
			_hitTestable = cap._hitTestable;
			_behindPointers = cap._behindPointers;
			_radius = cap._radius;

			// Copying element (intended) properties:
			_border.CopySettingsFrom(cap._border);
			_filling.CopySettingsFrom(cap._filling);
			_gradient.CopySettingsFrom(cap._gradient);
			_customImage.CopySettingsFrom(cap._customImage);
			_shadow.CopySettingsFrom(cap._shadow);

			// Copying collection items:
			foreach (C1GaugeCapCircle capCircle in cap._moreCircles) {
				// Items are cloned instead of shared so that each cap owns its own circles and
				// clippings.
				_moreCircles.Add((C1GaugeCapCircle)(((ICloneable)capCircle).Clone()));
			}

			foreach (C1GaugeClipping clipping in cap._clippings) {
				_clippings.Add((C1GaugeClipping)(((ICloneable)clipping).Clone()));
			}
		}

		C1GaugeFilling IGaugeBrushOwner.Filling {
			get { return Filling; }
		}

		C1GaugeGradient IGaugeBrushOwner.Gradient {
			get { return Gradient; }
		}

		C1GaugeBase IGaugeElementOwner.Gauge {
			get { return _owner; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer {
			get { return _owner.GaugeContainer; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache) {
			Redraw();
		}

		void IRenderableItem.Render(Graphics g, bool shadow) {
			// The shadow pass is skipped when the shadow's integer opacity is 0; the normal pass
			// always draws.
			if (!shadow || _shadow.OpacityInt > 0) {
				_owner.DrawPointerCap(g, shadow);
			}
		}

		bool IRenderableItem.HasShadow() {
			// HasShadow depends on UpdateIntValues, which also refreshes the integer values, such
			// as OpacityInt, that Render reads.
			return _shadow.UpdateIntValues();
		}

		public override string ToString() {
			string result = GetType().ToString();
			// Only the short type name is kept. For example, "C1.Shared.Design.C1Gauge.C1GaugeCap"
			// becomes "C1GaugeCap", and with an owner named "g1" the result is "C1GaugeCap
			// [g1.Cap]".
			result = result.Substring(result.LastIndexOf('.') + 1);
			string ownerName = _owner.Name;
			if (ownerName.Length > 0) {
				result = string.Format("{0} [{1}.Cap]", result, ownerName);
			}
			return result;
		}

		internal void Redraw() {
			// Changes to a hidden cap do not repaint the gauge.
			if (Visible) {
				_owner.Redraw(false);
			}
		}

		#endregion
	}// class C1GaugeCap
}
