/*
 * Defines the linear and radial gauges: each keeps its layout settings in fields, reads and writes
 * them as XML attributes, copies them from another gauge of the same type, and paints its
 * pointers. The XML loaders assign through the property setters, so each loaded value that differs
 * from the current one calls Redraw(true). Drawing reads geometry from the paint info built by
 * CreatePaintInfo. It turns a pointer's value into a position along the axis or an angle around
 * the pivot, then draws a custom image or a custom shape under a translate-then-rotate transform.
 * Non-shadow passes also record a hit-test region. Each draw call wraps its work in the
 * container's UpdateClipping and ResetClipping, and returns before UpdateClipping when there is
 * nothing to draw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web.UI;
using System.Xml;

namespace C1.Shared.Design.C1Gauge {
	
	/// <summary>
	/// Places pointers along a straight axis whose geometry comes from LinearGaugePaintInfo.
	/// </summary>
	internal class C1LinearGauge : C1GaugeBase {

		private C1GaugeOrientation _orientation;
		private double _axisLength = 0.9;
		private double _axisStart = 0.05;
		private double _baseOrigin = 0.09;
		private double _baseFactor = 0.82;
		/// <summary>
		/// NaN means a pointer whose TempValue is NaN is not drawn at all; see DrawPointer.
		/// </summary>
		private double _offPosition = double.NaN;


		public C1LinearGauge() {
		}

		internal override string GetXmlNodeName() {
			return "linearGauge";
		}

		internal override void LoadAttributes(XmlNode node) {
			base.LoadAttributes(node);

			// A missing or empty attribute falls back to Horizontal; a name that is not a
			// C1GaugeOrientation member makes Enum.Parse throw.
			string tmp = XmlUtil.Read(node, "orientation", string.Empty);
			if (tmp.Length > 0) {
				Orientation = (C1GaugeOrientation) Enum.Parse(typeof(C1GaugeOrientation), tmp);
			} else {
				Orientation = C1GaugeOrientation.Horizontal;
			}
			// Values go through the setters, so a NaN read for AxisStart, AxisLength, BaseOrigin
			// or BaseFactor is ignored and the previous value kept, while OffPosition accepts NaN.
			AxisStart = XmlUtil.Read(node, "axisStart", 0.05d);
			AxisLength = XmlUtil.Read(node, "axisLength", 0.9d);
			OffPosition = XmlUtil.Read(node, "offPosition", double.NaN);
			BaseOrigin = XmlUtil.Read(node, "baseOrigin", 0.09d);
			BaseFactor = XmlUtil.Read(node, "baseFactor", 0.82d);
		}

		internal override void SaveAttributes(XmlWriter writer) {
			base.SaveAttributes(writer);

			// Orientation is written only when it is not Horizontal, matching the fallback used
			// when loading.
			if (Orientation != C1GaugeOrientation.Horizontal) {
				writer.WriteAttributeString("orientation", Orientation.ToString());
			}
			XmlUtil.Write(writer, "axisStart", AxisStart, 0.05d);
			XmlUtil.Write(writer, "axisLength", AxisLength, 0.9d);
			XmlUtil.Write(writer, "offPosition", OffPosition, double.NaN);
			XmlUtil.Write(writer, "baseOrigin", BaseOrigin, 0.09d);
			XmlUtil.Write(writer, "baseFactor", BaseFactor, 0.82d);
		}

		internal override void LoadViewAttributes(XmlNode node) {
			base.LoadViewAttributes(node);

			// Mirrors LoadAttributes attribute for attribute, including the Horizontal fallback
			// and the NaN filtering done by the setters.
			string tmp = XmlUtil.Read(node, "orientation", string.Empty);
			if (tmp.Length > 0) {
				Orientation = (C1GaugeOrientation) Enum.Parse(typeof(C1GaugeOrientation), tmp);
			} else {
				Orientation = C1GaugeOrientation.Horizontal;
			}
			AxisStart = XmlUtil.Read(node, "axisStart", 0.05d);
			AxisLength = XmlUtil.Read(node, "axisLength", 0.9d);
			OffPosition = XmlUtil.Read(node, "offPosition", double.NaN);
			BaseOrigin = XmlUtil.Read(node, "baseOrigin", 0.09d);
			BaseFactor = XmlUtil.Read(node, "baseFactor", 0.82d);
		}

		internal override void SaveViewAttributes(XmlWriter writer) {
			base.SaveViewAttributes(writer);

			if (Orientation != C1GaugeOrientation.Horizontal) {
				writer.WriteAttributeString("orientation", Orientation.ToString());
			}
			XmlUtil.Write(writer, "axisStart", AxisStart, 0.05d);
			XmlUtil.Write(writer, "axisLength", AxisLength, 0.9d);
			XmlUtil.Write(writer, "offPosition", OffPosition, double.NaN);
			XmlUtil.Write(writer, "baseOrigin", BaseOrigin, 0.09d);
			XmlUtil.Write(writer, "baseFactor", BaseFactor, 0.82d);
		}

		/// <summary>
		/// Inside a designer the gauge is created through IDesignerHost.CreateComponent, so the
		/// host creates and sites it; without a site or host a plain instance is returned.
		/// </summary>
		internal override C1GaugeBase CreateInstance() {
			if (Site != null) {
				System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost) Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
				if (host != null) {
					return (C1LinearGauge) host.CreateComponent(typeof(C1LinearGauge));
				}
			}

			return new C1LinearGauge();
		}

		/// <summary>
		/// Copies fields directly, bypassing the setters, so no Redraw is triggered; the cast
		/// throws InvalidCastException if the source is not a C1LinearGauge.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeBase gauge) {
			base.CopySettingsFrom(gauge);

			C1LinearGauge sourceGauge = (C1LinearGauge) gauge;
			_orientation = sourceGauge._orientation;
			_axisStart = sourceGauge._axisStart;
			_axisLength = sourceGauge._axisLength;
			_offPosition = sourceGauge._offPosition;
			_baseOrigin = sourceGauge._baseOrigin;
			_baseFactor = sourceGauge._baseFactor;
		}
		
		[DefaultValue(C1GaugeOrientation.Horizontal)]
		public C1GaugeOrientation Orientation {
			get { return _orientation; }
			set {
				if (_orientation != value) {
					_orientation = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(0.05d)]
		public double AxisStart {
			get { return _axisStart; }
			set {
				// NaN is ignored and the old value kept; any other new value redraws.
				if (_axisStart != value && ! double.IsNaN(value)) {
					_axisStart = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(0.9d)]
		public double AxisLength {
			get { return _axisLength; }
			set {
				if (_axisLength != value && ! double.IsNaN(value)) {
					_axisLength = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(double.NaN)]
		public double OffPosition {
			get { return _offPosition; }
			set {
				// Unlike the other setters NaN is accepted here; because NaN never equals itself,
				// assigning NaN when the field is already NaN still counts as a change and
				// redraws.
				if (_offPosition != value) {
					_offPosition = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(0.09d)]
		public double BaseOrigin {
			get { return _baseOrigin; }
			set {
				if (_baseOrigin != value && ! double.IsNaN(value)) {
					_baseOrigin = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(0.82d)]
		public double BaseFactor {
			get { return _baseFactor; }
			set {
				if (_baseFactor != value && ! double.IsNaN(value)) {
					_baseFactor = value;
					Redraw(true);
				}
			}
		}

		internal override GaugePaintInfo CreatePaintInfo() {
			return new LinearGaugePaintInfo(this);
		}

		/// <summary>
		/// Draws one pointer, or its shadow when shadow is true, at the position given by its
		/// TempValue.
		/// </summary>
		internal override void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow) {
			LinearGaugePaintInfo pi = (LinearGaugePaintInfo) PaintInfo;
			double pointerLength = pointer.Length;
			double pointerLength2 = pointer.Length2;
			// Without a second length or offset the end value equals the start value, so the blend
			// below leaves it unchanged.
			if (double.IsNaN(pointerLength2)) {
				pointerLength2 = pointerLength;
			}
			double offset = pointer.Offset;
			double offset2 = pointer.Offset2;
			if (double.IsNaN(offset2)) {
				offset2 = offset;
			}

			double longPos;
			double alpha;
			// alpha from ValueToAlpha places the pointer along the axis and blends length and
			// offset between their start and end values; for example Length 0.2, Length2 0.4 and
			// alpha 0.5 give 0.3.
			if (! double.IsNaN(pointer.TempValue)) {
				alpha = ValueToAlpha(pointer.TempValue);
				longPos = pi.AxisLength * alpha + pi.AxisStart;
				pointerLength = (pointerLength2 - pointerLength) * alpha + pointerLength;
				offset = (offset2 - offset) * alpha + offset;
			} else {
				// A pointer with no value is drawn at OffPosition, or not drawn when that is NaN.
				longPos = pi.OffPosition;
				if (double.IsNaN(longPos)) {
					return;
				}
			}

			double imageWidth, imageHeight;
			C1GaugeCustomImage customImage = pointer.CustomImage;
			// A common image found under the pointer's CommonImageName replaces the pointer's own
			// image.
			CommonImage commonImage = GetCommonImage(customImage.CommonImageName);
			if (commonImage != null) {
				customImage = commonImage.CustomImage;
			}
			bool drawImage = customImage.GetImageSize(pi.Kabs, out imageWidth, out imageHeight);
			// Returning here, before the clipping is changed, leaves nothing to reset.
			if (drawImage) {
				if (imageWidth == 0.0 || imageHeight == 0.0) {
					return;
				}
			}

			// Update clipping region.
			GaugeContainer.UpdateClipping(g, this, null, pointer.Clippings);

			// Get the rotating angle.
			double sweepAngle = pointer.ShapeAngle;
			// Vertical gauges add 270 or 90 and horizontal ones 0 or 180, chosen by YAxisInverted;
			// for example a horizontal, non-inverted gauge with ShapeAngle 30 rotates by 210.
			if (pi.IsVertical) {
				if (pi.YAxisInverted) {
					sweepAngle += 270;
				} else {
					sweepAngle += 90;
				}
			} else {
				if (pi.YAxisInverted) {
					sweepAngle += 0;
				} else {
					sweepAngle += 180;
				}
			}
			sweepAngle = GaugeUtil.Mod360(sweepAngle);

			// The orthogonal offset is scaled by Kabs, negated when the X axis is inverted, and
			// added to the position along the axis.
			double orthOffset = pointer.OrthogonalOffset * pi.Kabs;
			if (pi.XAxisInverted) {
				orthOffset = -orthOffset;
			}
			longPos += orthOffset;

			// offset becomes the cross-axis coordinate, scaled by K and shifted by Base; the
			// length is scaled by Kabs instead.
			offset = offset * pi.K + pi.Base;
			pointerLength *= pi.Kabs;

			// These start as the shadow shift and then get the pointer position added, so they end
			// as the full translation for this draw.
			double shadowXOffset = 0;
			double shadowYOffset = 0;
			if (shadow) {
				shadowXOffset = pointer.Shadow.OffsetXInt;
				shadowYOffset = pointer.Shadow.OffsetYInt;
			}
			
			// Vertical gauges put the axis position on Y and the offset on X; horizontal gauges
			// swap them.
			if (pi.IsVertical) {
				shadowYOffset += longPos;
				shadowXOffset += offset;
			} else {
				shadowXOffset += longPos;
				shadowYOffset += offset;
			}

			// HotSpot
			HitTestSpot hotSpot = null;

			RectangleD rect = new RectangleD();
			// Both calls prepend, so geometry built around the origin is rotated first and then
			// moved to the pointer position.
			g.TranslateTransform((float)shadowXOffset, (float)shadowYOffset);
			g.RotateTransform((float)sweepAngle);

			if (drawImage) {
				// KeepSize uses the image's own size, with its height as the length;
				// KeepAspectRatio derives the width from the length, for example length 40 and a
				// 10x50 image give width 8; otherwise the width is the pointer's Width scaled by
				// Kabs.
				if (customImage.KeepSize) {
					pointerLength = imageHeight;
					rect.Width = imageWidth;
				} else if (customImage.KeepAspectRatio) {
					rect.Width = pointerLength * imageWidth / imageHeight;
				} else {
					rect.Width = pointer.Width * pi.Kabs;
				}
				rect.Height = pointerLength;

				// A non-positive size skips drawing and no hot spot is made, but the transform is
				// still reset below.
				if (rect.Width > 0 && rect.Height > 0) {
					// The image is centred across the pointer; Out places it wholly on the
					// negative-Y side of the anchor, Center straddles the anchor and In starts at
					// it.
					rect.X = -rect.Width * 0.5;
					C1GaugeAlignment tmpAlign = pointer.Alignment;
					switch (tmpAlign) {
						case C1GaugeAlignment.Out:
							rect.Y = -pointerLength;
							break;
						case C1GaugeAlignment.Center:
							rect.Y = -pointerLength * 0.5;
							break;
						case C1GaugeAlignment.In:
							rect.Y = 0;
							break;
					}
					if (shadow) {
						GaugeUtil.DrawImageShadow(g, customImage, rect, pointer.Shadow.OpacityInt);
					} else {
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());

						// HotSpot
						Matrix transform = new Matrix();
						transform.Translate((float) shadowXOffset, (float) shadowYOffset);
						transform.Rotate((float) sweepAngle);
						System.Drawing.Region region = new System.Drawing.Region(rect.ToRectangleF());
						region.Transform(transform);
						transform.Dispose();
						hotSpot = new HitTestSpot(pointer);
						hotSpot.AppendRegion(region);
						region.Dispose();
					}
				}
			} else {
				// For shapes, offset is reused as the start of the shape along its length: 0 for
				// Out, minus half the length for Center, minus the full length for In.
				switch (pointer.Alignment) {
					case C1GaugeAlignment.Out:
						offset = 0;
						break;
					case C1GaugeAlignment.Center:
						offset = -pointerLength * 0.5;
						break;
					case C1GaugeAlignment.In:
						offset = -pointerLength;
						break;
				}

				GraphicsPath path = pointer.CustomShape.CreatePath(rect, offset, pointerLength, pi.Kabs);
				// The shadow pass fills the shape flat in the shadow color and records no hot
				// spot.
				if (shadow) {
					Brush shadowBrush = new SolidBrush(pointer.Shadow.ColorInt);
					g.FillPath(shadowBrush, path);
					shadowBrush.Dispose();
				} else {
					// A null brush or pen means no fill or no outline; each one created is
					// disposed right after use.
					Brush brush = pointer.Filling.CreateBrush(rect);
					if (brush != null) {
						g.FillPath(brush, path);
						brush.Dispose();
					}
					Pen pen = pointer.Border.CreatePen(pi.Kabs);
					if (pen != null) {
						g.DrawPath(pen, path);
						pen.Dispose();
					}

					// HotSpot
					Matrix transform = new Matrix();
					transform.Translate((float) shadowXOffset, (float) shadowYOffset);
					transform.Rotate((float) sweepAngle);
					System.Drawing.Region region = new System.Drawing.Region(path);
					region.Transform(transform);
					transform.Dispose();
					hotSpot = new HitTestSpot(pointer);
					hotSpot.AppendRegion(region);
					region.Dispose();
				}
				path.Dispose();
			}
				
			// Clears the whole world transform, not only the part added here.
			g.ResetTransform();

			// Append hot spot object
			if (hotSpot != null) {
				hotSpot.UpdateClipping(g.Clip);
				GaugeContainer.HotSpotList.Add(hotSpot);
			}

			// Reset the clipping region.
			GaugeContainer.ResetClipping(g);
		}
	}

	/// <summary>
	/// Places pointers by angle around a pivot point and draws a cap over the pivot; the cap is
	/// created in the constructor and disposed with the gauge.
	/// </summary>
	internal class C1RadialGauge : C1GaugeBase {
		private C1GaugeCap _cap;
		private double _radius = 0.46;
		private double _pointerOriginX = 0.5;
		private double _pointerOriginY = 0.5;
		private double _startAngle = -140;
		private double _sweepAngle = 280;
		private double _offAngle = double.NaN;


		public C1RadialGauge() {
			_cap = new C1GaugeCap(this);
		}

		/// <summary>
		/// The cap is disposed only on an explicit dispose and only once, before the base cleanup.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && ! IsDisposed) {
				_cap.Dispose();
			}
			base.Dispose(disposing);
		}

		internal override string GetXmlNodeName() {
			return "radialGauge";
		}

		internal override void LoadAttributes(XmlNode node) {
			base.LoadAttributes(node);

			// The Radius setter ignores negatives and NaN; the other setters here ignore only NaN,
			// except OffAngle, which takes any value.
			Radius = XmlUtil.Read(node, "radius", 0.46d);
			PointerOriginX = XmlUtil.Read(node, "pointerOriginX", 0.5d);
			PointerOriginY = XmlUtil.Read(node, "pointerOriginY", 0.5d);
			StartAngle = XmlUtil.Read(node, "startAngle", -140d);
			SweepAngle = XmlUtil.Read(node, "sweepAngle", 280d);
			OffAngle = XmlUtil.Read(node, "offAngle", double.NaN);
		}

		internal override void LoadElements(XmlNode node) {
			base.LoadElements(node);

			// The cap reads its settings from the child element named cap, after the base elements
			// are loaded.
			Cap.Load(XmlUtil.GetSubNode(node, "cap"));
		}

		internal override void SaveAttributes(XmlWriter writer) {
			base.SaveAttributes(writer);

			XmlUtil.Write(writer, "radius", Radius, 0.46d);
			XmlUtil.Write(writer, "pointerOriginX", PointerOriginX, 0.5d);
			XmlUtil.Write(writer, "pointerOriginY", PointerOriginY, 0.5d);
			XmlUtil.Write(writer, "startAngle", StartAngle, -140d);
			XmlUtil.Write(writer, "sweepAngle", SweepAngle, 280d);
			XmlUtil.Write(writer, "offAngle", OffAngle, double.NaN);
		}

		internal override void SaveElements(XmlWriter writer) {
			base.SaveElements(writer);

			// The cap element is written only when ShouldSerializeCap returns true.
			if (ShouldSerializeCap()) {
				Cap.Save(writer);
			}
		}

		internal override void LoadViewAttributes(XmlNode node) {
			base.LoadViewAttributes(node);

			Radius = XmlUtil.Read(node, "radius", 0.46d);
			PointerOriginX = XmlUtil.Read(node, "pointerOriginX", 0.5d);
			PointerOriginY = XmlUtil.Read(node, "pointerOriginY", 0.5d);
			StartAngle = XmlUtil.Read(node, "startAngle", -140d);
			SweepAngle = XmlUtil.Read(node, "sweepAngle", 280d);
			OffAngle = XmlUtil.Read(node, "offAngle", double.NaN);
		}

		internal override void LoadViewElements(XmlNode node) {
			base.LoadViewElements(node);

			Cap.Load(XmlUtil.GetSubNode(node, "cap"));
		}

		internal override void SaveViewAttributes(XmlWriter writer) {
			base.SaveViewAttributes(writer);

			XmlUtil.Write(writer, "radius", Radius, 0.46d);
			XmlUtil.Write(writer, "pointerOriginX", PointerOriginX, 0.5d);
			XmlUtil.Write(writer, "pointerOriginY", PointerOriginY, 0.5d);
			XmlUtil.Write(writer, "startAngle", StartAngle, -140d);
			XmlUtil.Write(writer, "sweepAngle", SweepAngle, 280d);
			XmlUtil.Write(writer, "offAngle", OffAngle, double.NaN);
		}

		internal override void SaveViewElements(XmlWriter writer) {
			base.SaveViewElements(writer);

			if (ShouldSerializeCap()) {
				Cap.Save(writer);
			}
		}

		internal override C1GaugeBase CreateInstance() {
			if (Site != null) {
				System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost) Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
				if (host != null) {
					return (C1RadialGauge) host.CreateComponent(typeof(C1RadialGauge));
				}
			}

			return new C1RadialGauge();
		}

		/// <summary>
		/// Copies fields without redraws and hands the cap's settings to this gauge's own cap,
		/// which stays the same instance.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeBase gauge) {
			base.CopySettingsFrom(gauge);

			C1RadialGauge sourceGauge = (C1RadialGauge) gauge;
			_radius = sourceGauge._radius;
			_pointerOriginX = sourceGauge._pointerOriginX;
			_pointerOriginY = sourceGauge._pointerOriginY;
			_startAngle = sourceGauge._startAngle;
			_sweepAngle = sourceGauge._sweepAngle;
			_offAngle = sourceGauge._offAngle;

			_cap.CopySettingsFrom(sourceGauge._cap);
		}
		
		[DefaultValue(0.46d)]
		public double Radius {
			get { return _radius; }
			set {
				// Values below zero are ignored, and so is NaN, since NaN >= 0 is false.
				if (_radius != value && value >= 0) {
					_radius = value;
					Redraw(true);
				}
			}
		} // Radius
		
		[DefaultValue(0.5d)]
		public double PointerOriginX {
			get { return _pointerOriginX; }
			set {
				if (_pointerOriginX != value && ! double.IsNaN(value)) {
					_pointerOriginX = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(0.5d)]
		public double PointerOriginY {
			get { return _pointerOriginY; }
			set {
				if (_pointerOriginY != value && ! double.IsNaN(value)) {
					_pointerOriginY = value;
					Redraw(true);
				}
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(GenericExpandableConverter)), PersistenceMode(PersistenceMode.InnerProperty)
		]
		public C1GaugeCap Cap {
			get { return _cap; }
		}

		/// <summary>
		/// Designer and XML serialization use this to decide whether the cap is written.
		/// </summary>
		protected bool ShouldSerializeCap() {
			return GaugeUtil.ShouldSerializeObject(_cap);
		}

		[DefaultValue(-140d)]
		public double StartAngle {
			get { return _startAngle; }
			set {
				if (_startAngle != value && ! double.IsNaN(value)) {
					_startAngle = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(280d)]
		public double SweepAngle {
			get { return _sweepAngle; }
			set {
				if (_sweepAngle != value && ! double.IsNaN(value)) {
					_sweepAngle = value;
					Redraw(true);
				}
			}
		}
		
		[DefaultValue(double.NaN)]
		public double OffAngle {
			get { return _offAngle; }
			set {
				// NaN is allowed and means a pointer without a value is hidden; assigning NaN
				// again still redraws because NaN != NaN.
				if (_offAngle != value) {
					_offAngle = value;
					Redraw(true);
				}
			}
		}

		internal override GaugePaintInfo CreatePaintInfo() {
			return new RadialGaugePaintInfo(this);
		}

		/// <summary>
		/// Draws one pointer, or its shadow, rotated to the angle for its TempValue.
		/// </summary>
		internal override void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow) {
			RadialGaugePaintInfo pi = (RadialGaugePaintInfo) PaintInfo;

			double pointerLength = pointer.Length;
			double pointerLength2 = pointer.Length2;
			if (double.IsNaN(pointerLength2)) {
				pointerLength2 = pointerLength;
			}
			double offset = pointer.Offset;
			double offset2 = pointer.Offset2;
			if (double.IsNaN(offset2)) {
				offset2 = offset;
			}

			double sweepAngle;
			double alpha;
			// The angle in degrees is StartAngle plus the alpha share of SweepAngle; with start
			// -140 and sweep 280, alpha 0.5 gives 0 degrees. Length and offset are blended as in
			// the linear gauge.
			if (! double.IsNaN(pointer.TempValue)) {
				alpha = ValueToAlpha(pointer.TempValue);
				sweepAngle = pi.SweepAngle * alpha + pi.StartAngle;
				pointerLength = (pointerLength2 - pointerLength) * alpha + pointerLength;
				offset = (offset2 - offset) * alpha + offset;
			} else {
				// With no value the pointer sits at OffAngle, or is skipped when that is NaN.
				sweepAngle = pi.OffAngle;
				if (double.IsNaN(sweepAngle)) {
					return;
				}
			}

			double imageWidth, imageHeight;
			C1GaugeCustomImage customImage = pointer.CustomImage;
			CommonImage commonImage = GetCommonImage(customImage.CommonImageName);
			if (commonImage != null) {
				customImage = commonImage.CustomImage;
			}
			bool drawImage = customImage.GetImageSize(pi.K, out imageWidth, out imageHeight);
			if (drawImage) {
				if (imageWidth == 0 || imageHeight == 0) {
					return;
				}
			}

			// Update clipping region.
			GaugeContainer.UpdateClipping(g, this, null, pointer.Clippings);

			// Get the rotating angle.
			double shapeAngle = GaugeUtil.Mod360(pointer.ShapeAngle);
			// Adding 90 turns the shape's negative-Y direction outward along the radius; for
			// example angle 0 and ShapeAngle 0 give a rotation of 90.
			double rotatingAngle = GaugeUtil.Mod360(sweepAngle + shapeAngle + 90);
			// Converts the angle to radians for Math.Cos and Math.Sin below; rotatingAngle stays
			// in degrees for RotateTransform.
			sweepAngle *= 0.017453292519943295;

			double orthOffset = pointer.OrthogonalOffset * pi.K;
			// A negative sweep runs the other way round, so the sideways offset changes sign with
			// it.
			if (pi.SweepAngle < 0) {
				orthOffset = -orthOffset;
			}
			offset *= pi.K;
			pointerLength *= pi.K;

			double templeX, templeY;

			double shadowXOffset = 0;
			double shadowYOffset = 0;
			if (shadow) {
				shadowXOffset = pointer.Shadow.OffsetXInt;
				shadowYOffset = pointer.Shadow.OffsetYInt;
			}

			// HotSpot
			HitTestSpot hotSpot = null;

			RectangleD rect = new RectangleD();

			if (drawImage) {
				if (customImage.KeepSize) {
					pointerLength = imageHeight;
					rect.Width = imageWidth;
				} else if (customImage.KeepAspectRatio) {
					rect.Width = pointerLength * imageWidth / imageHeight;
				} else {
					rect.Width = pointer.Width * pi.K;
				}
				rect.Height = pointerLength;

				if (rect.Width > 0 && rect.Height > 0) {
					rect.X = -rect.Width * 0.5;
					C1GaugeAlignment tmpAlign = pointer.Alignment;
					switch (tmpAlign) {
						case C1GaugeAlignment.Out:
							rect.Y = -pointerLength;
							break;
						case C1GaugeAlignment.Center:
							rect.Y = -pointerLength * 0.5;
							break;
						case C1GaugeAlignment.In:
							rect.Y = 0;
							break;
					}

					// The sideways offset is folded into polar form around the pivot: offset 30
					// and orthOffset 40 give a distance of 50 and add atan2(40, 30), about 53
					// degrees, to the angle.
					if (orthOffset != 0) {
						sweepAngle += Math.Atan2(orthOffset, offset);
						offset = Math.Sqrt(offset * offset + orthOffset * orthOffset);
					}

					// Calculate the templeX & templeY.
					templeX = Math.Cos(sweepAngle) * offset + pi.PX + shadowXOffset;
					templeY = Math.Sin(sweepAngle) * offset + pi.PY + shadowYOffset;

					g.TranslateTransform((float) templeX, (float) templeY);
					g.RotateTransform((float) rotatingAngle);
					if (shadow) {
						GaugeUtil.DrawImageShadow(g, customImage, rect, pointer.Shadow.OpacityInt);
					} else {
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());

						// HotSpot
						Matrix transform = new Matrix();
						transform.Translate((float) templeX, (float) templeY);
						transform.Rotate((float) rotatingAngle);
						System.Drawing.Region region = new System.Drawing.Region(rect.ToRectangleF());
						region.Transform(transform);
						transform.Dispose();
						hotSpot = new HitTestSpot(pointer);
						hotSpot.AppendRegion(region);
						region.Dispose();
					}

					// The transform is reset only inside the size check, because it is set only
					// there.
					g.ResetTransform();
				}
			} else {
				if (orthOffset != 0) {
					sweepAngle += Math.Atan2(orthOffset, offset);
					offset = Math.Sqrt(offset * offset + orthOffset * orthOffset);
				}

				// Calculate the templeX & templeY.
				templeX = Math.Cos(sweepAngle) * offset + pi.PX + shadowXOffset;
				templeY = Math.Sin(sweepAngle) * offset + pi.PY + shadowYOffset;

				// As in the linear gauge, offset now becomes the start of the shape along its
				// length.
				switch (pointer.Alignment) {
					case C1GaugeAlignment.Out:
						offset = 0;
						break;
					case C1GaugeAlignment.Center:
						offset = -pointerLength * 0.5;
						break;
					case C1GaugeAlignment.In:
						offset = -pointerLength;
						break;
				}

				GraphicsPath path = pointer.CustomShape.CreatePath(rect, offset, pointerLength, pi.K);

				g.TranslateTransform((float) templeX, (float) templeY);
				g.RotateTransform((float) rotatingAngle);
				if (shadow) {
					Brush shadowBrush = new SolidBrush(pointer.Shadow.ColorInt);
					g.FillPath(shadowBrush, path);
					shadowBrush.Dispose();
				} else {
					Brush brush = pointer.Filling.CreateBrush(rect);
					if (brush != null) {
						g.FillPath(brush, path);
						brush.Dispose();
					}
					Pen pen = pointer.Border.CreatePen(pi.K);
					if (pen != null) {
						g.DrawPath(pen, path);
						pen.Dispose();
					}

					// HotSpot
					Matrix transform = new Matrix();
					transform.Translate((float) templeX, (float) templeY);
					transform.Rotate((float) rotatingAngle);
					System.Drawing.Region region = new System.Drawing.Region(path);
					region.Transform(transform);
					transform.Dispose();
					hotSpot = new HitTestSpot(pointer);
					hotSpot.AppendRegion(region);
					region.Dispose();
				}
				g.ResetTransform();
				path.Dispose();
			}

			// Append hot spot object
			if (hotSpot != null) {
				hotSpot.UpdateClipping(g.Clip);
				GaugeContainer.HotSpotList.Add(hotSpot);
			}

			// Reset the clipping region.
			GaugeContainer.ResetClipping(g);
		}

		/// <summary>
		/// Draws the round cap over the pivot, or its shadow, as an image or as a circle whose
		/// radius is Cap.Radius scaled by K.
		/// </summary>
		internal void DrawPointerCap(Graphics g, bool shadow) {
			C1GaugeCap cap = Cap;
			RadialGaugePaintInfo pi = (RadialGaugePaintInfo) PaintInfo;

			double imageWidth, imageHeight;
			C1GaugeCustomImage customImage = cap.CustomImage;
			CommonImage commonImage = GetCommonImage(customImage.CommonImageName);
			if (commonImage != null) {
				customImage = commonImage.CustomImage;
			}
			bool drawImage = customImage.GetImageSize(pi.K, out imageWidth, out imageHeight);
			if (drawImage) {
				if (imageWidth == 0 || imageHeight == 0) {
					return;
				}
			}

			// Update clipping region.
			GaugeContainer.UpdateClipping(g, this, null, cap.Clippings);

			// HotSpot
			HitTestSpot hotSpot = null;

			double diameter = cap.Radius * pi.K * 2;
			if (drawImage) {
				RectangleD rect = new RectangleD();
				rect.Width = diameter;
				rect.Height = diameter;
				// KeepSize uses the image's own size; KeepAspectRatio fits the longer side to the
				// diameter, so a 40x20 image with diameter 30 becomes 30x15.
				if (customImage.KeepSize || customImage.KeepAspectRatio) {
					if (customImage.KeepSize) {
						rect.Width = imageWidth;
						rect.Height = imageHeight;
					} else if (imageHeight < imageWidth) {
						rect.Height = imageHeight * diameter / imageWidth;
					} else {
						rect.Width = imageWidth * diameter / imageHeight;
					}
				}

				if (rect.Width > 0 && rect.Height > 0) {
					rect.X = pi.PX - rect.Width * 0.5;
					rect.Y = pi.PY - rect.Height * 0.5;
					if (shadow) {
						// The image shadow is moved by a transform that is cleared right after;
						// shadow passes make no hot spot.
						g.TranslateTransform((float) cap.Shadow.OffsetXInt, (float) cap.Shadow.OffsetYInt);
						GaugeUtil.DrawImageShadow(g, customImage, rect, cap.Shadow.OpacityInt);
						g.ResetTransform();
					} else {
						g.DrawImage(customImage.InnerImage, rect.ToRectangleF());

						// HotSpot
						hotSpot = new HitTestSpot(cap);
						hotSpot.AppendEllipse(rect);
					}
				}
			} else {
				RectangleD rect = new RectangleD(pi.PX - diameter * 0.5, pi.PY - diameter * 0.5, diameter, diameter);
				if (shadow) {
					// The shadow circle is moved by changing its rectangle instead of using a
					// transform.
					rect.X += cap.Shadow.OffsetXInt;
					rect.Y += cap.Shadow.OffsetYInt;

					SolidBrush shadowBrush = new SolidBrush(cap.Shadow.ColorInt);
					g.FillEllipse(shadowBrush, rect.ToRectangleF());
					shadowBrush.Dispose();
				} else {
					Brush brush = cap.Filling.CreateBrush(rect);
					if (brush != null) {
						g.FillEllipse(brush, rect.ToRectangleF());
						brush.Dispose();
					}

					// Draw the other cap circles.
					foreach (C1GaugeCapCircle item in cap.MoreCircles) {
						item.DrawCircle(g, pi);
					}
					
					Pen pen = cap.Border.CreatePen(pi.K);
					if (pen != null) {
						g.DrawEllipse(pen, rect.ToRectangleF());
						pen.Dispose();
					}

					// HotSpot
					hotSpot = new HitTestSpot(cap);
					hotSpot.AppendEllipse(rect);
				}
			}

			// Append hot spot object
			if (hotSpot != null) {
				hotSpot.UpdateClipping(g.Clip);
				GaugeContainer.HotSpotList.Add(hotSpot);
			}

			// Reset the clipping region.
			GaugeContainer.ResetClipping(g);
		}
	}
}
