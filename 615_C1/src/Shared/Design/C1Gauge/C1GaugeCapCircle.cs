#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Xml;

#endregion

namespace C1.Shared.Design.C1Gauge {
	/// <summary>
	/// Represents a circle that can be drawn at the cap of radial gauge.
	/// </summary>
	internal class C1GaugeCapCircle : ICloneable, IGaugeBrushOwner, IGaugeElementOwner {
		#region Fields

		/// <summary>
		/// The owner stays null until SetOwner is called, so every use of it checks for null first.
		/// </summary>
		C1GaugeCap _owner;

		C1GaugeFilling _filling;

		C1GaugeGradient _gradient;

		double _radius = 10;

		#endregion

		#region Properies

		/// <summary>
		/// Gets the owner.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public C1GaugeCap Owner {
			get { return _owner; }
		}

		/// <summary>
		/// Gets or sets the radius of the circle.
		/// </summary>
		[DefaultValue(10d)]
		public double Radius {
			get { return _radius; }
			set {
				// Negative radii are ignored, and setting an unchanged value causes no redraw.
				if (_radius != value && value >= 0) {
					_radius = value;
					Redraw();
				}
			}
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

		#endregion

		#region Events

		#endregion

		#region Inner classes

		#endregion

		#region Methods

		/// <summary>
		/// Constructs cap circle.
		/// </summary>
		public C1GaugeCapCircle() {
			// Filling and gradient are owned by this circle, and their redraw requests pass up
			// through the cap.
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
		}
		
		internal virtual void Load(XmlNode node) {
			// The radius is read first; each sub-element then loads from its own child node, which
			// may be absent.
			this.Radius = XmlUtil.Read(node, "radius", 10d);
			this.Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			this.Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
		}

		internal virtual void Save(XmlWriter writer) {
			writer.WriteStartElement("capCircle");

			// Saving primitive properties:
			XmlUtil.Write(writer, "radius", this.Radius, 10d);

			// Saving element (intended) properties:
			if (this.ShouldSerializeFilling()) { this.Filling.Save(writer, "filling"); }
			if (this.ShouldSerializeGradient()) { this.Gradient.Save(writer, "gradient"); }

			writer.WriteEndElement();
		}

		object ICloneable.Clone() {
			// The clone has no owner. Whoever adds it to a collection is expected to call
			// SetOwner.
			C1GaugeCapCircle result = new C1GaugeCapCircle();
			result._radius = _radius;
			// Copying element (intended) properties:
			result._filling.CopySettingsFrom(_filling);
			result._gradient.CopySettingsFrom(_gradient);

			return result;
		}

		C1GaugeBase IGaugeElementOwner.Gauge {
			// A circle with no owner reports no gauge or container, so shape-name lookups find
			// nothing.
			get { return _owner == null ? null : ((IGaugeElementOwner)_owner).Gauge; }
		}

		GaugeContainer IGaugeElementOwner.GaugeContainer {
			get { return _owner == null ? null : ((IGaugeElementOwner)_owner).GaugeContainer; }
		}

		void IGaugeElementOwner.Redraw(bool invalidateCache) {
			Redraw();
		}

		C1GaugeFilling IGaugeBrushOwner.Filling {
			get { return this.Filling; }
		}

		C1GaugeGradient IGaugeBrushOwner.Gradient {
			get { return this.Gradient; }
		}

		internal void SetOwner(C1GaugeCap owner) {
			_owner = owner;
		}

		internal void DrawCircle(Graphics g, RadialGaugePaintInfo rgi) {
			// Making the rectangle for the circle:
			double r = this.Radius * rgi.K;
			RectangleD rect = new RectangleD(
				rgi.PX - r, rgi.PY - r, r + r, r + r);

			// Filling the circle:
			Brush brush = Filling.CreateBrush(rect);
			// When CreateBrush returns null nothing is drawn; the brush is created for each draw
			// and disposed here.
			if (brush != null) {
				g.FillEllipse(brush, rect.ToRectangleF());
				brush.Dispose();
			}
		}

		internal void Redraw() {
			if (_owner != null) {
				_owner.Redraw();
			}
		}
		#endregion
	} // class C1GaugeCapCircle
}
