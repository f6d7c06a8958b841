/*
 * A circular gauge that keeps its geometry as fractions (radius, pointer origin) and angles
 * (start, sweep, off angle), saves them as XML attributes with the cap as a child element, and
 * paints pointers and the cap from a RadialLayout built from those values. Most setters drop
 * unchanged or invalid values and otherwise invalidate the gauge. The two GetAlphaAt overloads
 * turn a pixel into a fraction along the sweep. Points outside the arc are clamped to the nearer
 * end, or give NaN when the off angle is closer. Both draw methods apply clipping, draw through
 * translate and rotate transforms, register hit regions with the container's painter, and then
 * restore the clip.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Gauge.Localization;
namespace C1.Win.C1Gauge {
	[Designer(typeof(C1.Win.C1Gauge.Design.RadialGaugeDesigner))]
	[
	ToolboxItem(false),
	DesignTimeVisible(false)
	]
	public class C1RadialGauge : C1GaugeBase
	{
		#region Init
		/// <summary>
		/// Created once in the constructor and never replaced; CopySettingsFrom copies into this
		/// instance, so the Cap property always returns the same object.
		/// </summary>
		private C1GaugeCap _cap;
		private double _radius = GaugeConstants.DefaultRadius;
		private double _pointerOriginX = GaugeConstants.DefaultPointerOriginX;
		private double _pointerOriginY = GaugeConstants.DefaultPointerOriginY;
		private double _startAngle = GaugeConstants.DefaultStartAngle;
		private double _sweepAngle = GaugeConstants.DefaultSweepAngle;
		/// <summary>
		/// NaN means the gauge has no off position: DrawPointer then skips pointers whose value is
		/// NaN, and both GetAlphaAt overloads skip their off-angle distance checks.
		/// </summary>
		private double _offAngle = double.NaN;

		#region Construction/Destruction
		public C1RadialGauge()
			: base()
		{
			_cap = new C1GaugeCap(this);
		}

		protected override void Dispose(bool disposing)
		{
			// The IsDisposed guard keeps the cap step from running again when Dispose is called
			// more than once.
			if (disposing && !IsDisposed)
			{
				_cap.IsReady();
			}

			base.Dispose(disposing);
		}
		#endregion
		#endregion

		#region Serialization
		#region Load/Save
		internal override string GetXmlNodeName()
		{
			return "radialGauge";
		}

		/// <summary>
		/// Each value goes through its property setter, so a missing attribute resolves to the
		/// default, and a NaN or negative value that the setter rejects leaves the current value in
		/// place.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);

			Radius = GaugeXmlHelper.ReadDoubleAttribute(node, "radius", GaugeConstants.DefaultRadius);
			PointerOriginX = GaugeXmlHelper.ReadDoubleAttribute(node, "pointerOriginX", GaugeConstants.DefaultPointerOriginX);
			PointerOriginY = GaugeXmlHelper.ReadDoubleAttribute(node, "pointerOriginY", GaugeConstants.DefaultPointerOriginY);
			StartAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "startAngle", GaugeConstants.DefaultStartAngle);
			SweepAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "sweepAngle", GaugeConstants.DefaultSweepAngle);
			OffAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "offAngle", double.NaN);
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);

			// Reads the same "cap" element name that SaveElements writes.
			Cap.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "cap"));
		}

		/// <summary>
		/// The default passed for each attribute must match the one used in LoadAttributes, or a
		/// save followed by a load would change the value.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "radius", Radius, GaugeConstants.DefaultRadius);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "pointerOriginX", PointerOriginX, GaugeConstants.DefaultPointerOriginX);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "pointerOriginY", PointerOriginY, GaugeConstants.DefaultPointerOriginY);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startAngle", StartAngle, GaugeConstants.DefaultStartAngle);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "sweepAngle", SweepAngle, GaugeConstants.DefaultSweepAngle);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "offAngle", OffAngle, double.NaN);
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);

			// The cap element is written only when the cap has something to serialize; loading
			// still runs the cap through LoadFromXml when the element is absent.
			if (ShouldSerializeCap())
			{
				Cap.Save(writer);
			}
		}

		#region View
		/// <summary>
		/// The view variants use the same attribute names and defaults as the full load and save
		/// above.
		/// </summary>
		internal override void LoadViewAttributes(System.Xml.XmlNode node)
		{
			base.LoadViewAttributes(node);

			Radius = GaugeXmlHelper.ReadDoubleAttribute(node, "radius", GaugeConstants.DefaultRadius);
			PointerOriginX = GaugeXmlHelper.ReadDoubleAttribute(node, "pointerOriginX", GaugeConstants.DefaultPointerOriginX);
			PointerOriginY = GaugeXmlHelper.ReadDoubleAttribute(node, "pointerOriginY", GaugeConstants.DefaultPointerOriginY);
			StartAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "startAngle", GaugeConstants.DefaultStartAngle);
			SweepAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "sweepAngle", GaugeConstants.DefaultSweepAngle);
			OffAngle = GaugeXmlHelper.ReadDoubleAttribute(node, "offAngle", double.NaN);
		}

		internal override void LoadViewElements(System.Xml.XmlNode node)
		{
			base.LoadViewElements(node);

			Cap.LoadFromXml(GaugeXmlHelper.SelectNodeOrDummy(node, "cap"));
		}

		internal override void SaveViewAttributes(System.Xml.XmlWriter writer)
		{
			base.SaveViewAttributes(writer);

			GaugeXmlHelper.WriteDoubleAttribute(writer, "radius", Radius, GaugeConstants.DefaultRadius);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "pointerOriginX", PointerOriginX, GaugeConstants.DefaultPointerOriginX);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "pointerOriginY", PointerOriginY, GaugeConstants.DefaultPointerOriginY);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "startAngle", StartAngle, GaugeConstants.DefaultStartAngle);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "sweepAngle", SweepAngle, GaugeConstants.DefaultSweepAngle);
			GaugeXmlHelper.WriteDoubleAttribute(writer, "offAngle", OffAngle, double.NaN);
		}

		internal override void SaveViewElements(System.Xml.XmlWriter writer)
		{
			base.SaveViewElements(writer);

			if (ShouldSerializeCap())
			{
				Cap.Save(writer);
			}
		}
		#endregion
		#endregion

		#region Create/Copy
		/// <summary>
		/// At design time the gauge is created through the designer host so it is registered as a
		/// component; otherwise the plain constructor is used.
		/// </summary>
		internal override C1GaugeBase CreateInstance()
		{
			if (Site != null)
			{
				IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
				if (host != null)
				{
					return (C1RadialGauge)host.CreateComponent(typeof(C1RadialGauge));
				}
			}

			return new C1RadialGauge();
		}

		/// <summary>
		/// The argument must be a C1RadialGauge, or the cast throws. Fields are assigned directly,
		/// so setter validation and invalidation are both bypassed.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeBase gauge)
		{
			base.CopySettingsFrom(gauge);

			C1RadialGauge g = (C1RadialGauge)gauge;

			_radius = g._radius;
			_pointerOriginX = g._pointerOriginX;
			_pointerOriginY = g._pointerOriginY;
			_startAngle = g._startAngle;
			_sweepAngle = g._sweepAngle;
			_offAngle = g._offAngle;

			_cap.CopyFrom(g._cap);
		}
		#endregion
		#endregion

		#region Public Properties
		#region Browsable(false)
		/// <summary>
		/// Valid only once PaintInfo exists, and it must be a RadialLayout (see CreatePaintInfo).
		/// The layout scale is multiplied by 100 and rounded: a scale of 1.5 gives 150.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RadiusInPixels
		{
			get
			{
				return (int)Math.Round(((RadialLayout)PaintInfo).scale * 100);
			}
		}
		
		/// <summary>
		/// The pixel X of the pointer origin taken from the current layout, rounded to the nearest
		/// integer.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PointerOriginXCoordinate
		{
			get
			{
				return (int)Math.Round(((RadialLayout)PaintInfo).centerX);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PointerOriginYCoordinate
		{
			get
			{
				return (int)Math.Round(((RadialLayout)PaintInfo).centerY);
			}
		}
		#endregion

		#region Behavior
		/// <summary>
		/// Only values &gt;= 0 are accepted; NaN fails that comparison as well. Setting -0.1
		/// silently keeps the old radius.
		/// </summary>
		[DefaultValue(GaugeConstants.DefaultRadius), C1Category("Behavior"), C1Description("C1RadialGauge.Radius", "Specifies the fraction-based radius of a C1RadialGauge.")]
		public double Radius
		{
			get
			{
				return _radius;
			}
			set
			{
				if (_radius != value && value >= 0)
				{
					_radius = value;
					this.InvalidateGauge(true);
				}
			}
		}

		/// <summary>
		/// NaN is ignored, but infinities pass the check and are stored.
		/// </summary>
		[DefaultValue(GaugeConstants.DefaultPointerOriginX), C1Category("Behavior"), C1Description("C1RadialGauge.PointerOriginX", "Fraction-based X coordinate of the pointer origin of a C1RadialGauge.")]
		public double PointerOriginX
		{
			get
			{
				return _pointerOriginX;
			}
			set
			{
				if (_pointerOriginX != value && !double.IsNaN(value))
				{
					_pointerOriginX = value;
					this.InvalidateGauge(true);
				}
			}
		}

		[DefaultValue(GaugeConstants.DefaultPointerOriginY), C1Category("Behavior"), C1Description("C1RadialGauge.PointerOriginY", "Fraction-based Y coordinate of the pointer origin of a C1RadialGauge.")]
		public double PointerOriginY
		{
			get
			{
				return _pointerOriginY;
			}
			set
			{
				if (_pointerOriginY != value && !double.IsNaN(value))
				{
					_pointerOriginY = value;
					this.InvalidateGauge(true);
				}
			}
		}

		/// <summary>
		/// Read-only; the Content visibility makes the designer serialize the cap's own properties.
		/// </summary>
		[TypeConverter(typeof(GenericExpandableConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category("Appearance"), C1Description("C1RadialGauge.Cap", "The Gauge pointer cap.")]
		public C1GaugeCap Cap
		{
			get
			{
				return _cap;
			}
		}
		/// <summary>
		/// Called by the designer by name and by both element-saving methods, so it decides whether
		/// a cap element exists in the XML at all.
		/// </summary>
		protected bool ShouldSerializeCap()
		{
			return GaugeUtils.HasSerializableProperties(_cap);
		}

		/// <summary>
		/// The angle is in degrees. NaN is rejected, and any other value, including one outside a
		/// single turn, is stored as is.
		/// </summary>
		[DefaultValue(GaugeConstants.DefaultStartAngle), C1Category("Behavior"), C1Description("C1RadialGauge.StartAngle", "Start angle for the C1RadialGauge axis. 0 is the topmost point of the circumference.")]
		public double StartAngle
		{
			get
			{
				return _startAngle;
			}
			set
			{
				if (_startAngle != value && !double.IsNaN(value))
				{
					_startAngle = value;
					this.InvalidateGauge(true);
				}
			}
		}

		[DefaultValue(GaugeConstants.DefaultSweepAngle), C1Category("Behavior"), C1Description("C1RadialGauge.SweepAngle", "Sweep angle for the C1RadialGauge values. The Maximum value will be placed at StartAngle + SweepAngle unless the scale is reversed.")]
		public double SweepAngle
		{
			get
			{
				return _sweepAngle;
			}
			set
			{
				if (_sweepAngle != value && !double.IsNaN(value))
				{
					_sweepAngle = value;
					this.InvalidateGauge(true);
				}
			}
		}

		/// <summary>
		/// Unlike the other angle setters, this one accepts NaN, which removes the off position.
		/// </summary>
		[DefaultValue(double.NaN), C1Category("Behavior"), C1Description("C1RadialGauge.OffAngle", "Gets or sets the angle of the pointer when the C1Gauge.Value value is set to Double.NaN.")]
		public double OffAngle
		{
			get
			{
				return _offAngle;
			}
			set
			{
				if (_offAngle != value)
				{
					_offAngle = value;
					this.InvalidateGauge(true);
				}
			}
		}
		#endregion
		#endregion

		#region Internal
		#region PaintInfo
		/// <summary>
		/// Every cast of PaintInfo to RadialLayout in this class relies on this override.
		/// </summary>
		internal override LayoutBase CreatePaintInfo()
		{
			return new RadialLayout(this);
		}
		#endregion

		#region Off gauge area
		/// <summary>
		/// Returns true when the off angle lies at or beyond the end of the sweep where the maximum
		/// sits, after reversal is taken into account. With start -140 and sweep 280 the end is
		/// 140, so an off angle of 150 gives true and -150 gives false. When reversed, start
		/// becomes 140 and sweep -280, so -150 &lt;= -140 gives true.
		/// </summary>
		internal override bool OffBeyond()
		{
			bool result = false;

			if (!double.IsNaN(_offAngle))
			{
				double startAngle = _startAngle;
				double sweepAngle = _sweepAngle;

				if (this.IsReversed)
				{
					startAngle += sweepAngle;
					sweepAngle = -sweepAngle;
				}

				if (sweepAngle >= 0)
				{
					result = _offAngle >= startAngle + sweepAngle;
				}
				else
				{
					result = _offAngle <= startAngle + sweepAngle;
				}
			}

			return result;
		}
		#endregion

		#region Alpha
		/// <summary>
		/// Maps a pixel to a fraction of the sweep from the screen angle of its offset from the
		/// layout center. Points in the gap outside the arc snap to 0 or 1, whichever end is
		/// angularly closer. The result is NaN when the off angle is nearer than that end.
		/// </summary>
		internal override double GetAlphaAt(int x, int y)
		{
			RadialLayout info = (RadialLayout)PaintInfo;

			double alpha = 0.0;
			double dx = x - info.centerX;
			double dy = y - info.centerY;

            // A pixel on the center has no direction, so it returns 0.
            if (Math.Abs(dx) < GaugeConstants.Epsilon && Math.Abs(dy) < GaugeConstants.Epsilon) return alpha;

            double sweep = info.sweepAngle;

            // Both angles are normalized so the difference below is taken within one common
            // angular range.
            double startAngle = GaugeUtils.NormalizeAngle(info.startAngle);

            double atan = Math.Atan2(dy, dx) * GaugeConstants.RadiansToDegrees;
            atan = GaugeUtils.NormalizeAngle(atan);

            double under = 0.0, above = 0.0;

            bool used = false; // for off gauge

            if (sweep == 0)
            {
                used = true;
            }
            else
            {
                // Example: start 0 and sweep 90 with the point at 45 gives 0.5.
                alpha = (atan - startAngle)/sweep;

                // A negative result may only mean the angle wrapped. The shortfall is kept, and
                // the angle is retried one turn further in the sweep direction. If that overshoots
                // 1, the point lies in the gap outside the arc.
                if (alpha < 0.0)
                {
                    under = -alpha;

                    atan += Math.Sign(sweep) * 360.0;
                    alpha = (atan - startAngle)/sweep;

                    if (alpha > 1.0)
                    {
                        used = true;
                        above = alpha - 1.0;
                    }
                }
                else if (alpha > 1.0)
                {
                    // Example: start 0, sweep 90, point at 300. Alpha is 3.33, so above is 2.33.
                    // Retrying at -60 gives -0.67, so the point is in the gap with under at 0.67.
                    above = alpha - 1.0;

                    atan -= Math.Sign(sweep) * 360.0;
                    alpha = (atan - startAngle) / sweep;

                    if (alpha < 0.0)
                    {
                        used = true;
                        under = -alpha;
                    }
                }

                if (used)
                {
                    // The point snaps to the end it is nearer. In the example, 0.67 <= 2.33 gives
                    // 0 (the start). For the end, startAngle is moved to the end angle so the
                    // distance check below measures from that end.
                    if (under <= above)
                    {
                        alpha = 0.0;
                    }
                    else
                    {
                        startAngle += sweep;
                        alpha = 1.0;
                    }
                }
            }

            // distance check
            if (used && !double.IsNaN(info.offAngle))
            {
                // Only for points in the gap. If the off angle lies outside the arc and the point
                // is angularly closer to it than to the chosen end, NaN is returned to mean the
                // off position.
                double firstAngle, lastAngle;

                // firstAngle and lastAngle form an ascending span whatever the sign of the sweep.
                if (sweep >= 0)
                {
                    firstAngle = GaugeUtils.NormalizeAngle(info.startAngle);
                    lastAngle = firstAngle + sweep;
                }
                else
                {
                    firstAngle = GaugeUtils.NormalizeAngle(info.startAngle + sweep);
                    lastAngle = firstAngle - sweep;
                }

                double offAngle = GaugeUtils.NormalizeAngle(info.offAngle);

                // The off angle is unwrapped to lie at or after firstAngle, so a single comparison
                // with lastAngle tells whether it falls outside the arc.
                if (offAngle < firstAngle) offAngle += 360;

                if (offAngle > lastAngle)
                {
                    // Each distance is folded so values above 180 become 360 minus the value,
                    // giving the shorter way round.
                    firstAngle = GaugeUtils.NormalizeAngle(startAngle - atan);

                    if (firstAngle > 180.0) firstAngle = 360.0 - firstAngle;

                    lastAngle = GaugeUtils.NormalizeAngle(offAngle - atan);

                    if (lastAngle > 180.0) lastAngle = 360.0 - lastAngle;

                    if (lastAngle < firstAngle)
                    {
                        alpha = double.NaN;
                    }
                }
            }

            return alpha;
		}

		/// <summary>
		/// Dragging variant. The angle is measured relative to the pointer's previous position, so
		/// the result moves continuously instead of wrapping. A pixel on the center returns
		/// prevAlpha unchanged.
		/// </summary>
		internal override double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd)
		{
			RadialLayout info = (RadialLayout)PaintInfo;

			double dx = x - info.centerX;
            double dy = y - info.centerY;

            if (Math.Abs(dx) < GaugeConstants.Epsilon && Math.Abs(dy) < GaugeConstants.Epsilon) return prevAlpha;

            double sweep = info.sweepAngle;

            double startAngle = info.startAngle;

            // The reference is the previous pointer angle. If prevAlpha is NaN it is the off
            // angle, and if both are NaN it is the start angle.
            if (!double.IsNaN(prevAlpha))
            {
                startAngle += prevAlpha * sweep;
            }
            else if (!double.IsNaN(info.offAngle))
            {
                startAngle = info.offAngle;
            }

            double atan = Math.Atan2(dy, dx) * GaugeConstants.RadiansToDegrees;
            // The difference is wrapped into (-180, 180]: a raw 200 becomes -160.
            double diff = GaugeUtils.NormalizeAngle(atan) - GaugeUtils.NormalizeAngle(startAngle);

            if (diff <= -180.0)
            {
                diff += 360.0;
            }
            else if (diff > 180.0)
            {
                diff -= 360.0;
            }

            // With hasBackEnd, a direction more than 100 degrees from the reference is taken as
            // the opposite end of the pointer and shifted by 180. For example, 150 becomes -30.
            if (hasBackEnd)
            {
                // we need to preserve only range(-100deg, 100deg) of angles
                if (diff < -100.0)
                {
                    diff += 180.0;
                }
                else if (diff > 100)
                {
                    diff -= 180.0;
                }
            }

            // An angle unwrapped to stay continuous with the reference, so alpha can be computed
            // without further wrapping.
            atan = startAngle + diff;

            double alpha = 0.0;

            bool used = false; // for off gauge

            if (sweep == 0)
            {
                used = true;
            }
            else
            {
                // Values outside 0..1 are simply clamped. The unwrapped angle already tells which
                // side was passed, so no nearest-end choice is needed.
                alpha = (atan - info.startAngle)/sweep;

                if (alpha < 0.0)
                {
                    used = true;
                    alpha = 0.0;
                }
                else if (alpha > 1.0)
                {
                    used = true;
                    alpha = 1.0;
                }
            }

            // distance check
            if (used && !double.IsNaN(info.offAngle))
            {
                // The span is ordered ascending so a negative sweep is handled the same way.
                double firstAngle = info.startAngle;
                double lastAngle = firstAngle + sweep;

                if (firstAngle > lastAngle)
                {
                    double temp = firstAngle;
                    firstAngle = lastAngle;
                    lastAngle = temp;
                }

                // The off angle is used only when it is on the same side of the arc as the dragged
                // angle; unlike the first overload, it is not normalized here. Example: firstAngle
                // 0, atan -30, off -40 gives 30 > 10, so NaN.
                if (atan < firstAngle && info.offAngle < firstAngle)
                {
                    if (Math.Abs(firstAngle - atan) > Math.Abs(atan - info.offAngle))
                    {
                        alpha = double.NaN;
                    }
                }
                else if (atan > lastAngle && info.offAngle > lastAngle)
                {
                    if (Math.Abs(atan - lastAngle) > Math.Abs(info.offAngle - atan))
                    {
                        alpha = double.NaN;
                    }
                }
            }

            return alpha;
        }
		#endregion

		#region Pointer
		/// <summary>
		/// The angle comes from the fraction of TempValue, with length and offset interpolated
		/// between their two variants. The shape or image is then drawn at a point offset along
		/// that angle from the center, rotated to match. Active pointers add a hit region.
		/// </summary>
		internal override void DrawPointer(Graphics g, C1GaugePointer pointer, bool shadow)
		{
			RadialLayout info = (RadialLayout)PaintInfo;

			double length = pointer.Length;
			double length2 = pointer.Length2;
			// A NaN second length or offset means no interpolation. Example: length 0.3, length2
			// 0.5 and part 0.5 give 0.4.
			if (double.IsNaN(length2)) length2 = length;

			double offset = pointer.Offset;
			double offset2 = pointer.Offset2;
			if (double.IsNaN(offset2)) offset2 = offset;

			double value;
            if (!double.IsNaN(pointer.TempValue))
            {
                double part = ToFraction(pointer.TempValue);

				value = info.sweepAngle*part + info.startAngle;

				length = (length2 - length)*part + length;
				offset = (offset2 - offset)*part + offset;
			}
			else
			{
				// At the off position, the end-of-scale length and offset are used when the off
				// angle lies beyond the end; otherwise the start values are used. Without an off
				// angle, nothing is drawn.
				value = info.offAngle;
                if (double.IsNaN(value)) return;

                if (OffBeyond())
                {
                    length = length2;
                    offset = offset2;
                }
            }

			C1GaugeCustomImage ci = pointer.CustomImage;
            // A shared image found by this name replaces the pointer's own custom image.
            CommonImage ciCommon = FindShape(ci.CommonImageName);
            if (ciCommon != null)
            {
                ci = ciCommon.CustomImage;
            }
            Image img = ci.InnerImage;
            double dummy1, dummy2;
            bool isImg = ci.TryGetSize(info.scale, out dummy1, out dummy2);
            // A zero-sized image draws nothing; this returns before ApplyClipping, so no
            // RestoreClip is owed.
            if (isImg && (dummy1 == 0.0 || dummy2 == 0.0)) return;

            GaugeContainer.ApplyClipping(g, this, null, pointer.Clippings);

			double shapeAngle = GaugeUtils.NormalizeAngle(pointer.ShapeAngle);
			// Shapes are built pointing toward negative y, which is -90 in screen angles, so
			// rotating by value + 90 aims them along the radial direction. ShapeAngle adds a
			// further turn.
			double angle = GaugeUtils.NormalizeAngle(value + shapeAngle + 90.0);
			value *= GaugeConstants.DegreesToRadians;

			double orthoOffset = pointer.OrthogonalOffset*info.scale;
			// The sign is flipped for negative sweeps so the sideways shift keeps the same side
			// relative to increasing values.
			if (info.sweepAngle < 0) orthoOffset = -orthoOffset;

            offset *= info.scale;
			length *= info.scale;

			double offX = 0;
			double offY = 0;
			if (shadow)
			{
				offX = pointer.Shadow.OffsetXInt;
				offY = pointer.Shadow.OffsetYInt;
			}

			HitRegion savedFinishedRegion = null;
			GaugeRect interpolation = new GaugeRect();

			if (isImg)
			{
				// KeepSize uses the natural image size. KeepAspectRatio derives the width from the
				// length: length 100 and an image of 20x80 give a width of 25. Otherwise the width
				// comes from pointer.Width.
				if (ci.KeepSize)
				{
					length = dummy2;
					interpolation.width = dummy1;
				}
				else if (ci.KeepAspectRatio)
				{
					interpolation.width = length*dummy1/dummy2;
				}
				else
				{
					interpolation.width = pointer.Width*info.scale;
				}
                interpolation.height = length;

                if (interpolation.width > 0 && interpolation.height > 0)
				{
					interpolation.x = -interpolation.width*0.5;

					// In the rotated frame, Out puts the image outward from the anchor, In puts it
					// inward, and Center straddles the anchor.
					switch (pointer.Alignment)
					{
						case C1GaugeAlignment.Out:
							interpolation.y = -length;
							break;
						case C1GaugeAlignment.Center:
							interpolation.y = -length*0.5;
							break;
						case C1GaugeAlignment.In:
							interpolation.y = 0;
							break;
					}

					if (orthoOffset != 0.0)
					{
						// The sideways offset is folded into polar form. Offset 30 with ortho 40
						// moves the anchor to distance 50, turned atan2(40, 30), about 53 degrees,
						// from the value angle.
						value += Math.Atan2(orthoOffset, offset);
						offset = Math.Sqrt(offset*offset + orthoOffset*orthoOffset);
					}
					double x = (Math.Cos(value)*offset) + info.centerX + offX;
					double y = (Math.Sin(value)*offset) + info.centerY + offY;

					g.TranslateTransform((float)x, (float)y);
					g.RotateTransform((float)angle);

					if (shadow)
					{
						GaugeUtils.DrawGrayscaleImage(g, ci, interpolation, pointer.Shadow.OpacityInt);
					}
					else
					{
						g.DrawImage(img, interpolation.ToRectangleF());

						if (pointer.IsActive())
						{
							// The region is built in untransformed coordinates, so it needs its
							// own matrix repeating the Graphics transform before being stored for
							// hit testing.
							Matrix mtx = new Matrix();
							mtx.Translate((float)x, (float)y);
							mtx.Rotate((float)angle);

							Region region = new Region(interpolation.ToRectangleF());
							region.Transform(mtx);
							mtx.Dispose();

							savedFinishedRegion = new HitRegion(pointer);
							savedFinishedRegion.Union(region);
							region.Dispose();
						}
					}

					// Cleared so the translate and rotate do not carry into later drawing.
					g.ResetTransform();
				}
			}
			else
			{
				if (orthoOffset != 0.0)
				{
					value += Math.Atan2(orthoOffset, offset);
					offset = Math.Sqrt(offset*offset + orthoOffset*orthoOffset);
				}
				double x = (Math.Cos(value)*offset) + info.centerX + offX;
				double y = (Math.Sin(value)*offset) + info.centerY + offY;

				// The offset is reused as the shape's start along its own axis for BuildPath: 0
				// for Out, half the length back for Center, the full length back for In.
				switch (pointer.Alignment)
				{
					case C1GaugeAlignment.Out:
						offset = 0;
						break;
					case C1GaugeAlignment.Center:
						offset = -length*0.5;
						break;
					case C1GaugeAlignment.In:
						offset = -length;
						break;
				}
				
				// The path is built around the local origin, and the translate and rotate that
				// follow place it at the anchor.
				GraphicsPath path = pointer.CustomShape.BuildPath(interpolation, offset, length, info.scale);

				g.TranslateTransform((float)x, (float)y);
				g.RotateTransform((float)angle);
				
				if (shadow)
				{
					using (SolidBrush brush = new SolidBrush(pointer.Shadow.ColorInt))
					{
						g.FillPath(brush, path);
					}
				}
				else
				{
					using(Brush brush = pointer.Filling.CreateBrush(interpolation))
					{
						if (brush != null) g.FillPath(brush, path);
					}
					using (Pen pen = pointer.Border.CreatePen(info.scale))
					{
						if (pen != null) g.DrawPath(pen, path);
					}

					// The path region is transformed with the same translate and rotate so hit
					// testing matches what was painted.
					if (pointer.IsActive())
					{
						Matrix mtx = new Matrix();
						mtx.Translate((float)x, (float)y);
						mtx.Rotate((float)angle);

						Region region = new Region(path);
						region.Transform(mtx);
						mtx.Dispose();

						savedFinishedRegion = new HitRegion(pointer);
						savedFinishedRegion.Union(region);
						region.Dispose();
					}
				}

				g.ResetTransform();

				// The path is owned here and disposed after both drawing and the region copy.
				path.Dispose();
			}

			if (savedFinishedRegion != null)
			{
				// The hit region is cut to the current clip so hidden parts are not hit targets,
				// then handed to the container's painter.
				savedFinishedRegion.Intersect(g.Clip);
				this.GaugeContainer.Painter().AddItem(savedFinishedRegion);
			}

            // Pairs with the earlier ApplyClipping call.
            GaugeContainer.RestoreClip(g);
        }
		#endregion

		#region Cap
		/// <summary>
		/// The cap is a circle at the pointer origin with a diameter of cap.Radius times the layout
		/// scale times 2, drawn as an image or as a filled ellipse with extra circles and a border.
		/// </summary>
		internal void DrawCap(Graphics g, bool shadow)
		{
			C1GaugeCap cap = this.Cap;
			RadialLayout info = (RadialLayout)PaintInfo;

			double dummy1, dummy2;
            C1GaugeCustomImage img = cap.CustomImage;
            CommonImage imgCommon = FindShape(img.CommonImageName);
            if (imgCommon != null)
            {
                img = imgCommon.CustomImage;
            }
            bool isImg = img.TryGetSize(info.scale, out dummy1, out dummy2);
            // As with pointers, a zero-sized image returns before clipping is applied.
            if (isImg && (dummy1 == 0.0 || dummy2 == 0.0)) return;

            GaugeContainer.ApplyClipping(g, this, null, cap.Clippings);

			HitRegion savedFinishedRegion = null;

			double iSide = cap.Radius*info.scale*2;

			if (isImg)
			{
				GaugeRect interpolation = new GaugeRect();
				interpolation.width = iSide;
				interpolation.height = iSide;

				// KeepSize uses the natural size. KeepAspectRatio fits the longer side into the
				// square: with a 40 side, a 20x10 image becomes 40x20.
				if (img.KeepSize || img.KeepAspectRatio)
				{
					if (img.KeepSize)
					{
						interpolation.width = dummy1;
						interpolation.height = dummy2;
					}
					else if (dummy2 < dummy1)
					{
						interpolation.height = dummy2*iSide/dummy1;
					}
					else
					{
						interpolation.width = dummy1*iSide/dummy2;
					}
				}

				if (interpolation.width > 0 && interpolation.height > 0)
				{
					interpolation.x = info.centerX - interpolation.width*0.5;
					interpolation.y = info.centerY - interpolation.height*0.5;

					if (shadow)
					{
						// The image shadow is shifted with a transform; the shape shadow below
						// shifts its rectangle instead.
						g.TranslateTransform((float)cap.Shadow.OffsetXInt, (float)cap.Shadow.OffsetYInt);

						GaugeUtils.DrawGrayscaleImage(g, img, interpolation, cap.Shadow.OpacityInt);

						g.ResetTransform();
					}
					else
					{
						g.DrawImage(img.InnerImage, interpolation.ToRectangleF());

						// A hit region is added only when cap.GetHost() returns true.
						if (cap.GetHost())
						{
							savedFinishedRegion = new HitRegion(cap);
							savedFinishedRegion.UnionEllipse(interpolation);
						}
					}
				}
			}
			else
			{
				GaugeRect drawingInfo = new GaugeRect(info.centerX - iSide*0.5, info.centerY - iSide*0.5, iSide, iSide);

				if (shadow)
				{
					drawingInfo.x += cap.Shadow.OffsetXInt;
					drawingInfo.y += cap.Shadow.OffsetYInt;

					using (SolidBrush brush = new SolidBrush(cap.Shadow.ColorInt))
					{
						g.FillEllipse(brush, drawingInfo.ToRectangleF());
					}
				}
				else
				{
					using (Brush brush = cap.Filling.CreateBrush(drawingInfo))
					{
						if (brush != null) g.FillEllipse(brush, drawingInfo.ToRectangleF());
					}

					// Extra circles are drawn between the fill and the border so the border stays
					// on top.
					foreach(C1GaugeCapCircle c in cap.MoreCircles)
					{
						c.Draw(g, info);
					}

					using (Pen pen = cap.Border.CreatePen(info.scale))
					{
						if (pen != null) g.DrawEllipse(pen, drawingInfo.ToRectangleF());
					}

					if (cap.GetHost())
					{
						savedFinishedRegion = new HitRegion(cap);
						savedFinishedRegion.UnionEllipse(drawingInfo);
					}
				}
			}

			if (savedFinishedRegion != null)
			{
				// As in DrawPointer, the region is clipped before it is handed to the painter.
				savedFinishedRegion.Intersect(g.Clip);
				this.GaugeContainer.Painter().AddItem(savedFinishedRegion);
			}

            GaugeContainer.RestoreClip(g);
		}
		#endregion
		#endregion
	}
}
