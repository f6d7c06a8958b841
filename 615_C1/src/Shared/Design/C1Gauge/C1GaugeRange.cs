/*
 * Draws a gauge range: a band between two scale values whose position and thickness can change
 * linearly from one end to the other, on either a radial or a linear gauge, and also loads, saves
 * and copies its settings. Render chooses the linear or radial path by the owner's type. Each path
 * computes the band's edges, builds a GraphicsPath, fills it, strokes the Border and records a
 * hit-test region. The fill is either the Filling brush or, when the filling is a solid colour
 * with value colours, a per-pixel gradient. The radial gradient splits the arc into 45° octants;
 * for each one, FillAngData fills the _angData table and a DrawOctant method scans pixels against
 * it, and DrawCircularGradient clears _colorData and _angData when it finishes.
 */
namespace C1.Shared.Design.C1Gauge
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Xml;
	using System.Web.UI;

	internal class C1GaugeRange : C1GaugeMultivalueDecorator, IGaugeBrushOwner, IGaugeElementOwner
	{
		private C1GaugeBorder _border;
		private C1GaugeFilling _filling;
		private C1GaugeGradient _gradient;
		private C1GaugeRangeAntiAliasing _antiAliasing;
		private C1GaugeValueColorFalloff _innerFalloff;
		private bool _adjustAngle;
		/// <summary>
		/// Default thickness; the DefaultValue attribute, the XML read default and the XML write
		/// default all repeat 12.0 and must stay in step with this value.
		/// </summary>
		private double _width = 12.0;
		/// <summary>
		/// NaN means the end thickness equals Width; both render paths substitute Width when they
		/// find NaN.
		/// </summary>
		private double _width2 = double.NaN;
		/// <summary>
		/// Number of angular sectors per 45° octant. It sets the size of _atans and _angData and is
		/// also the scale factor 450 used in the octant pixel scans to turn a tangent into a sector
		/// index.
		/// </summary>
		private const int SectorsIn45 = 450;
		/// <summary>
		/// Float constants for π/2, π/4, 3π/2 and 2π, used for octant boundaries and whole-turn
		/// offsets in the radial gradient.
		/// </summary>
		private const float PiD2 = 1.5707964f;
		private const float PiD4 = 0.7853982f;
		private const float PiM3D2 = 4.712389f;
		private const float PiM2 = 6.2831855f;
		/// <summary>
		/// Shared table of sector centre angles within one octant, filled once by the static
		/// constructor.
		/// </summary>
		private static float[] _atans;
		/// <summary>
		/// Nine octant boundaries from 0 to 2π; the ninth entry exists so that _octants[ii + 1] is
		/// valid when ii is 7.
		/// </summary>
		private static float[] _octants;

		/// <summary>
		/// _atans[i] is the angle whose tangent is (i + 0.5) / 450, the middle of sector i, which
		/// covers tangents from i/450 to (i+1)/450. For example, sector 0 is centred near 0.06° and
		/// sector 449 ends at tangent 1, which is 45°.
		/// </summary>
		static C1GaugeRange()
		{
			_atans = new float[SectorsIn45];
			for (int i = 0; i < SectorsIn45; i++)
				_atans[i] = (float)Math.Atan((i + 0.5) / 450);
			_octants = new float[9];
			_octants[0] = 0f;
			_octants[1] = PiD4;
			_octants[2] = PiD2;
			_octants[3] = 2.3561945f;
			_octants[4] = 3.1415927f;
			_octants[5] = 3.9269907f;
			_octants[6] = PiM3D2;
			_octants[7] = 5.497787f;
			_octants[8] = PiM2;
		}

		/// <summary>
		/// The three sub-objects are created once and never replaced, because the Border, Filling
		/// and Gradient setters copy into them.
		/// </summary>
		public C1GaugeRange()
		{
			_border = new C1GaugeBorder(this);
			_filling = new C1GaugeFilling(this);
			_gradient = new C1GaugeGradient(this);
		}

		internal override string GetXmlNodeName()
		{
			return "range";
		}

		/// <summary>
		/// Missing attributes fall back to the same defaults the fields use. An empty antiAliasing
		/// value maps to None, and a name that is not a C1GaugeRangeAntiAliasing member makes
		/// Enum.Parse throw. Values go through the property setters, so a negative width is ignored
		/// and each change calls Redraw.
		/// </summary>
		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			Width = XmlUtil.Read(node, "width", 12.0);
			Width2 = XmlUtil.Read(node, "width2", double.NaN);
			AdjustAngle = XmlUtil.Read(node, "adjustAngle", false);
			string text = XmlUtil.Read(node, "antiAliasing", string.Empty);
			AntiAliasing = text.Length > 0
				? (C1GaugeRangeAntiAliasing)Enum.Parse(typeof(C1GaugeRangeAntiAliasing), text)
				: C1GaugeRangeAntiAliasing.None;
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
		}

		/// <summary>
		/// Mirrors LoadAttributes with the same default values. antiAliasing is omitted when None,
		/// which LoadAttributes reads back as None.
		/// </summary>
		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			XmlUtil.Write(writer, "width", Width, 12.0);
			XmlUtil.Write(writer, "width2", Width2, double.NaN);
			XmlUtil.Write(writer, "adjustAngle", AdjustAngle, false);
			if (AntiAliasing != C1GaugeRangeAntiAliasing.None)
				writer.WriteAttributeString("antiAliasing", AntiAliasing.ToString());
		}

		/// <summary>
		/// A sub-element is written only when its ShouldSerialize method, through
		/// GaugeUtil.ShouldSerializeObject, asks for it.
		/// </summary>
		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			if (ShouldSerializeBorder())
				Border.Save(writer, "border");
			if (ShouldSerializeFilling())
				Filling.Save(writer, "filling");
			if (ShouldSerializeGradient())
				Gradient.Save(writer, "gradient");
		}

		/// <summary>
		/// The view variants read and write exactly the same attributes and sub-elements as
		/// LoadAttributes, LoadElements, SaveAttributes and SaveElements, so a change to one set
		/// must be made to the other.
		/// </summary>
		internal override void LoadViewAttributes(XmlNode node)
		{
			base.LoadViewAttributes(node);
			Width = XmlUtil.Read(node, "width", 12.0);
			Width2 = XmlUtil.Read(node, "width2", double.NaN);
			AdjustAngle = XmlUtil.Read(node, "adjustAngle", false);
			string text = XmlUtil.Read(node, "antiAliasing", string.Empty);
			AntiAliasing = text.Length > 0
				? (C1GaugeRangeAntiAliasing)Enum.Parse(typeof(C1GaugeRangeAntiAliasing), text)
				: C1GaugeRangeAntiAliasing.None;
		}

		internal override void LoadViewElements(XmlNode node)
		{
			base.LoadViewElements(node);
			Border.Load(XmlUtil.GetSubNode(node, "border"));
			Filling.Load(XmlUtil.GetSubNode(node, "filling"));
			Gradient.Load(XmlUtil.GetSubNode(node, "gradient"));
		}

		internal override void SaveViewAttributes(XmlWriter writer)
		{
			base.SaveViewAttributes(writer);
			XmlUtil.Write(writer, "width", Width, 12.0);
			XmlUtil.Write(writer, "width2", Width2, double.NaN);
			XmlUtil.Write(writer, "adjustAngle", AdjustAngle, false);
			if (AntiAliasing != C1GaugeRangeAntiAliasing.None)
				writer.WriteAttributeString("antiAliasing", AntiAliasing.ToString());
		}

		internal override void SaveViewElements(XmlWriter writer)
		{
			base.SaveViewElements(writer);
			if (ShouldSerializeBorder())
				Border.Save(writer, "border");
			if (ShouldSerializeFilling())
				Filling.Save(writer, "filling");
			if (ShouldSerializeGradient())
				Gradient.Save(writer, "gradient");
		}

		internal override C1GaugeDecorator CreateInstance()
		{
			return new C1GaugeRange();
		}

		/// <summary>
		/// The cast throws InvalidCastException if d is not a C1GaugeRange. Fields are assigned
		/// directly rather than through the setters, so no Redraw happens and no range checks run.
		/// The sub-objects copy into their existing instances, so references handed out earlier
		/// stay valid.
		/// </summary>
		internal override void CopySettingsFrom(C1GaugeDecorator d)
		{
			base.CopySettingsFrom(d);
			C1GaugeRange src = (C1GaugeRange)d;
			_width = src._width;
			_width2 = src._width2;
			_adjustAngle = src._adjustAngle;
			_antiAliasing = src._antiAliasing;
			_border.CopySettingsFrom(src._border);
			_filling.CopySettingsFrom(src._filling);
			_gradient.CopySettingsFrom(src._gradient);
		}

		/// <summary>
		/// Only RenderOnLinearGauge reads AdjustAngle, so the property is hidden from the browser
		/// when the owner is a radial gauge.
		/// </summary>
		internal override bool IsPropertyBrowsable(string name)
		{
			if (name == "AdjustAngle" && Owner is C1RadialGauge)
				return false;
			return base.IsPropertyBrowsable(name);
		}

		/// <summary>
		/// The explicit interface members return the same instances as the public Filling and
		/// Gradient properties.
		/// </summary>
		C1GaugeFilling IGaugeBrushOwner.Filling
		{
			get { return Filling; }
		}

		C1GaugeGradient IGaugeBrushOwner.Gradient
		{
			get { return Gradient; }
		}

		[DefaultValue(false)]
		public bool AdjustAngle
		{
			get { return _adjustAngle; }
			// A redraw is requested only when Location2 is set and differs from Location, because
			// that is the only case in which AdjustAngle changes what is drawn.
			set
			{
				if (_adjustAngle != value)
				{
					_adjustAngle = value;
					if (!double.IsNaN(Location2) && Location != Location2)
						Redraw();
				}
			}
		}

		[DefaultValue(C1GaugeRangeAntiAliasing.None)]
		public C1GaugeRangeAntiAliasing AntiAliasing
		{
			get { return _antiAliasing; }
			set
			{
				if (_antiAliasing != value)
				{
					_antiAliasing = value;
					Redraw();
				}
			}
		}

		[DefaultValue(12.0)]
		public double Width
		{
			get { return _width; }
			// Negative values are silently ignored, with no exception.
			set
			{
				if (_width != value && value >= 0)
				{
					_width = value;
					Redraw();
				}
			}
		}

		[DefaultValue(double.NaN)]
		public double Width2
		{
			get { return _width2; }
			// NaN is accepted so that the end thickness can go back to following Width. Negative
			// values are ignored.
			set
			{
				if (_width2 != value)
				{
					if (double.IsNaN(value) || value >= 0)
					{
						_width2 = value;
						Redraw();
					}
				}
			}
		}

		[
		TypeConverter(typeof(BorderExpandableConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1GaugeBorder Border
		{
			get { return _border; }
			// A null value is ignored. Otherwise the settings are copied into the owned instance,
			// and the caller's object is not kept.
			set
			{
				if (value != null)
				{
					_border.CopySettingsFrom(value);
					Redraw();
				}
			}
		}

		/// <summary>
		/// ShouldSerializeX and ResetX follow the component-model naming pattern that designers
		/// use. The same pattern repeats for Filling and Gradient.
		/// </summary>
		protected bool ShouldSerializeBorder()
		{
			return GaugeUtil.ShouldSerializeObject(_border);
		}

		/// <summary>
		/// Reset only clears the common border name. It does not touch any other border settings.
		/// </summary>
		protected void ResetBorder()
		{
			_border.CommonBorderName = string.Empty;
		}

		[
		TypeConverter(typeof(FillingExpandableConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1GaugeFilling Filling
		{
			get { return _filling; }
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

		[
		TypeConverter(typeof(GradientExpandableConverter)),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public C1GaugeGradient Gradient
		{
			get { return _gradient; }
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

		internal override double DefaultLocation
		{
			get { return 45.0; }
		}

		/// <summary>
		/// Only C1RadialGauge and C1LinearGauge owners are drawn; any other owner type gets
		/// clipping set and reset with nothing drawn. A hit-test spot is produced only in the
		/// non-shadow pass. It is cut to the current clip before being registered, and clipping is
		/// reset after it is taken.
		/// </summary>
		internal override void Render(Graphics g, bool shadow)
		{
			GaugeContainer c = Owner.GaugeContainer;
			c.UpdateClipping(g, Owner, null, Clippings);

			HitTestSpot spot = null;
			if (Owner is C1RadialGauge)
				RenderOnRadialGauge(g, (RadialGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);
			else if (Owner is C1LinearGauge)
				RenderOnLinearGauge(g, (LinearGaugePaintInfo)Owner.PaintInfo, shadow, ref spot);

			if (spot != null)
			{
				spot.UpdateClipping(g.Clip);
				c.HotSpotList.Add(spot);
			}

			c.ResetClipping(g);
		}

		#region methods for LinearGauge only
		/// <summary>
		/// Builds the band as a four-point polygon in local coordinates, with the along-axis start
		/// at 0 and the cross-axis start at 0. It then translates, and optionally rotates, the
		/// Graphics to place the polygon. The transform is reset at the end whatever branch ran.
		/// </summary>
		private void RenderOnLinearGauge(Graphics g, LinearGaugePaintInfo lgi, bool shadow, ref HitTestSpot spot)
		{
			double from, to, pointer1Value, pointer2Value;
			// Nothing is drawn when the values cannot be prepared, when the span is empty, or when
			// both pointer values are equal.
			if (!PrepareFromTo(out from, out to, out pointer1Value, out pointer2Value) || from == to || pointer1Value == pointer2Value)
				return;

			double start, end;
			// start and end are the cross-axis locations at the two ends of the full pointer span,
			// scaled by lgi.K; the widths are then scaled by lgi.Kabs.
			GetLocations(out start, out end, lgi.K);
			double width = Width;
			double width2 = Width2;
			if (double.IsNaN(width2))
				width2 = width;
			width *= lgi.Kabs;
			width2 *= lgi.Kabs;

			// Locations and widths are interpolated linearly to the actual from and to values
			// within the pointer span. For example, start 10, end 30, widths 12 and 20, prop(to)
			// 0.75 and prop(from) 0.25 give end 25, width2 18, start 15 and width 14. end and
			// width2 must be computed before start and width change, because they use the original
			// values.
			double prop = Owner.ValueToAlpha(to, pointer1Value, pointer2Value);
			double diff = end - start;
			double diffWidth = width2 - width;
			end = diff * prop + start;
			width2 = diffWidth * prop + width;
			prop = Owner.ValueToAlpha(from, pointer1Value, pointer2Value);
			start += diff * prop;
			width += diffWidth * prop;

			// The along-axis placement uses the whole scale. transPosition is where the band
			// begins on the axis, and sweepLength is its signed length.
			from = Owner.ValueToAlpha(from);
			to = Owner.ValueToAlpha(to);
			double transPosition = lgi.AxisStart;
			double sweepLength = lgi.AxisLength;
			transPosition += sweepLength * from;
			sweepLength *= to - from;
			// b keeps the absolute cross-axis start, so the polygon is built with start at 0 and
			// end relative to it.
			double b = start;
			start -= b;
			end -= b;
			double angle = 0.0;
			double posK = 1.0;
			// With AdjustAngle, a slanted band is drawn as a straight one rotated by the slope
			// angle, and its length is stretched to the slanted length. For example, sweep 40 and
			// end 30 give a length of 50, posK 1.25 and an angle of about 36.87°. The sign flips
			// for vertical gauges, and 180° is added when the X axis is inverted.
			if (AdjustAngle && sweepLength != 0 && start != end)
			{
				posK = Math.Abs(Math.Sqrt(sweepLength * sweepLength + end * end) / sweepLength);
				angle = Math.Atan2(end, sweepLength) * 180 / Math.PI;
				if (lgi.IsVertical)
					angle = -angle;
				if (lgi.XAxisInverted)
					angle += 180.0;
				end = start;
				sweepLength *= posK;
			}

			// Center places the band's middle on the location. The inward side, which depends on
			// whether the Y axis is inverted, puts the band entirely on the negative side.
			// Otherwise the band grows in the positive direction from the location.
			if (Alignment == C1GaugeAlignment.Center)
			{
				start -= width * 0.5;
				end -= width2 * 0.5;
			}
			else if (lgi.YAxisInverted && Alignment == C1GaugeAlignment.Out ||
				!lgi.YAxisInverted && Alignment == C1GaugeAlignment.In)
			{
				start -= width;
				end -= width2;
			}

			// The alignment offset is negated on an inverted Y axis so that it moves the band in
			// the same visual direction.
			double offset = AlignmentOffset;
			if (lgi.YAxisInverted)
				offset = -offset;
			b += lgi.Base + offset;

			double x, y;
			PointF[] points = new PointF[4];
			// On a vertical gauge, X is the cross axis and Y runs along the axis; the horizontal
			// case swaps them. Points go near-start, near-end, far-end, far-start, so the polygon
			// closes correctly.
			if (lgi.IsVertical)
			{
				points[0].X = (float)start;
				points[0].Y = 0;
				points[1].X = (float)end;
				points[1].Y = (float)sweepLength;
				points[2].X = (float)(end + width2);
				points[2].Y = points[1].Y;
				points[3].X = (float)(start + width);
				points[3].Y = points[0].Y;
				x = b;
				y = transPosition;
			}
			else
			{
				points[0].X = 0;
				points[0].Y = (float)start;
				points[1].X = (float)sweepLength;
				points[1].Y = (float)end;
				points[2].X = points[1].X;
				points[2].Y = (float)(end + width2);
				points[3].X = points[0].X;
				points[3].Y = (float)(start + width);
				x = transPosition;
				y = b;
			}
		
			// The shadow is the same shape shifted by the shadow offset and filled with a solid
			// shadow colour. It gets no gradient, border or hit region.
			if (shadow)
			{
				x += Shadow.OffsetXInt;
				y += Shadow.OffsetYInt;
			}

			GraphicsPath xgp = new GraphicsPath();
			xgp.AddPolygon(points);
			g.TranslateTransform((float)x, (float)y);
			g.RotateTransform((float)angle);
			if (shadow)
			{
				SolidBrush sb = new SolidBrush(Shadow.ColorInt);
				g.FillPath(sb, xgp);
				sb.Dispose();
			}
			else
			{
				List<C1GaugeValueColor> vcs = null;
				ValueColorCollection vs;
				// Value colours are used only for a solid-colour filling. GetInnerValueColors also
				// stores the falloff mode, which DrawLinearGradient and FillAngData read from
				// _innerFalloff.
				if (Filling.BrushType == C1GaugeBrushType.SolidColor)
				{
					_innerFalloff = GetInnerValueColors(out vs);
					vcs = vs.GetItemList(this);
				}

				// These are the polygon bounds in local, pre-transform coordinates. The gradient
				// bitmap and the filling brush are both sized from them.
				float minx = Math.Min(Math.Min(points[0].X, points[1].X), Math.Min(points[2].X, points[3].X));
				float miny = Math.Min(Math.Min(points[0].Y, points[1].Y), Math.Min(points[2].Y, points[3].Y));
				float maxx = Math.Max(Math.Max(points[0].X, points[1].X), Math.Max(points[2].X, points[3].X));
				float maxy = Math.Max(Math.Max(points[0].Y, points[1].Y), Math.Max(points[2].Y, points[3].Y));

				if (vcs != null && vcs.Count > 0)
				{
					DrawLinearGradient(g, lgi, vcs, transPosition, posK, sweepLength, start, end, width, width2,
						new RectangleF(minx, miny, maxx - minx, maxy - miny));
				}
				else
				{
					RectangleD bnd = new RectangleD((double)minx, (double)miny, (double)(maxx - minx), (double)(maxy - miny));
					Brush brush = Filling.CreateBrush(bnd);
					if (brush != null)
					{
						g.FillPath(brush, xgp);
						brush.Dispose();
					}
				}

				// The border pen width scales with lgi.Kabs, and no outline is drawn when
				// CreatePen returns null.
				Pen pen = Border.CreatePen(lgi.Kabs);
				if (pen != null)
				{
					g.DrawPath(pen, xgp);
					pen.Dispose();
				}

				// A Region built from the path does not pick up the Graphics transform, so the
				// same translate and rotate are applied through a Matrix to put the hit region
				// where the band was drawn.
				Matrix m = new Matrix();
				m.Translate((float)x, (float)y);
				m.Rotate((float)angle);
				Region words = new Region(xgp);
				words.Transform(m);
				m.Dispose();

				spot = new HitTestSpot(this);
				spot.AppendRegion(words);
				words.Dispose();
			}
			g.ResetTransform();
			xgp.Dispose();
		}

		/// <summary>
		/// Paints the band pixel by pixel in the local, already transformed frame. Each row
		/// (vertical gauge) or column (horizontal gauge) along the axis gets one colour from the
		/// value-colour stops and is filled from the near edge to the far edge. The near and far
		/// edges move linearly along the axis.
		/// </summary>
		private void DrawLinearGradient(Graphics g, LinearGaugePaintInfo lgi,
		List<C1GaugeValueColor> vcs, double transPosition, double posK, double sweepLength,
		double startLocation, double endLocation, double startWidth, double endWidth, RectangleF bounds)
		{
			// The bounds are grown by one pixel so that the half-pixel extensions below and the
			// rounding fit inside the bitmap.
			bounds.Inflate(1, 1);
			double transSweepStart = 0.0;
			// transStart is where the full axis begins, relative to the band's start. The axis
			// measures are multiplied by posK so that value positions stretch the same way the
			// band did under AdjustAngle.
			double transStart = (lgi.AxisStart - transPosition) * posK;
			double transSweep = lgi.AxisLength * posK;

			// Each length is extended by half a pixel in the direction of its sign, which pushes
			// the edges outward for rounding.
			sweepLength += Math.Sign(sweepLength) * 0.5;
			transSweep += Math.Sign(transSweep) * 0.5;
			startWidth += Math.Sign(startWidth) * 0.5;
			endWidth += Math.Sign(endWidth) * 0.5;

			Bitmap bmp = null;
			Graphics g2 = g;
			float s;
			// With anti-aliasing, all coordinates are moved so that the bounds' corner is the
			// origin and are scaled by 2 or 4. Drawing then goes into an oversized bitmap, which
			// is shrunk back into bounds with bilinear filtering.
			if (_antiAliasing != C1GaugeRangeAntiAliasing.None)
			{
				s = _antiAliasing == C1GaugeRangeAntiAliasing.LowQuality ? 2 : 4;
				if (lgi.IsVertical)
				{
					transSweepStart -= bounds.Y;
					transStart -= bounds.Y;
					startLocation -= bounds.X;
					endLocation -= bounds.X;
				}
				else
				{
					transSweepStart -= bounds.X;
					transStart -= bounds.X;
					startLocation -= bounds.Y;
					endLocation -= bounds.Y;
				}

				transSweepStart *= s;
				sweepLength *= s;
				transStart *= s;
				transSweep *= s;
				startWidth *= s;
				startLocation *= s;
				endWidth *= s;
				endLocation *= s;
				bmp = new Bitmap((int)(bounds.Width * s + 0.5f), (int)(bounds.Height * s + 0.5f),
					System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				bmp.SetResolution(g.DpiX, g.DpiY);
				g2 = Graphics.FromImage(bmp);
			}

			float pos;
			// Each stop's position is mapped along the axis into the same local pixel frame as the
			// band. The forward-only walk below needs these positions ordered in the direction of
			// the sweep.
			ColorData[] cols = new ColorData[vcs.Count];
			int i;
			C1GaugeValueColor vc;
			for (i = 0; i < vcs.Count; i++)
			{
				vc = vcs[i];
				pos = (float)(Owner.ValueToAlphaUnrestricted(vc.InnerValue) * transSweep + transStart);
				cols[i] = new ColorData(vc.ColorIntBack, pos);
			}

			// startWidth and endWidth now hold the far-edge positions. dS and dE are the near-edge
			// and far-edge slopes per unit along the axis, and both stay 0 for a zero-length
			// sweep.
			startWidth += startLocation;
			endWidth += endLocation;
			float pos0 = (float)transSweepStart;
			float pos1 = (float)(transSweepStart + sweepLength);
			float start1 = (float)(startLocation + 0.5);
			float end1 = (float)(startWidth + 0.5);
			float dS = 0.0f;
			float dE = 0.0f;
			if (sweepLength != 0)
			{
				dS = (float)((endLocation - startLocation) / sweepLength);
				dE = (float)((endWidth - startWidth) / sweepLength);
			}

			int count = 0;
			int clength = cols.Length;
			// col1 and col2 bracket the current position, and pos holds 1 / (col2 − col1) for
			// blending. Before the first stop, col1 equals col2 and pos is 0, so the first colour
			// is used flat.
			ColorData col1 = cols[0], col2 = col1;
			C1GaugeValueColorFalloff innerFalloff = _innerFalloff;
			pos = 0;
			if (lgi.IsVertical)
			{
				// Positive sweep: rows are scanned top to bottom, so y increases and the stops are
				// walked forward. The pixel block spans the widest cross-axis extent of the band
				// and its full along-axis extent.
				if (sweepLength > 0)
				{
					int xstart = (int)((startLocation <= endLocation ? startLocation : endLocation) - 0.5);
					int width = (int)((endWidth >= startWidth ? endWidth : startWidth) + 1);
					int ystart = (int)(transSweepStart - 0.5);
					int height = (int)(transSweepStart + sweepLength + 0.5);
					int stepx = width - xstart;
					int stepy = height - ystart;
					if (stepx > 0 && stepy > 0)
					{
						int[] pixels = new int[stepx * stepy];
						int pos_dx = 0;
						start1 -= xstart;
						end1 -= xstart;
						for (int yy = 0; yy < stepy; yy++)
						{
							float y = ystart + yy;
							if (y >= pos0 && y <= pos1)
							{
								// Example with stops at 10 and 30: at y 10 the walk moves to col1
								// at 10 and col2 at 30, with pos 1/20, so y 20 blends with
								// fraction 0.5. At y 30 the walk runs off the end, col1 and col2
								// both become the last stop, pos is 0, and the last colour is used
								// flat.
								if (count < clength && y >= col2.value)
								{
									do
									{
										count++;
										col1 = col2;
										if (count >= clength)
											break;
										col2 = cols[count];
									}
									while (y >= col2.value);
									pos = col2.value - col1.value;
									if (pos != 0)
										pos = 1.0f / pos;
								}
								int color;
								if (innerFalloff == C1GaugeValueColorFalloff.Disabled || pos == 0)
									color = col1.Color;
								else
									color = col1.Blend((y - col1.value) * pos, col2, innerFalloff);

								// y becomes relative to the band start. The near and far edge
								// indices for this row come from the edge slopes and are shifted
								// by the row's offset pos_dx in the pixel array.
								y -= pos0;
								for (int xx = (int)(y * dS + start1) + pos_dx,
									xxx = (int)(y * dE + end1) + pos_dx; xx < xxx; xx++)
								{
									pixels[xx] = color;
								}
							}
							pos_dx += stepx;
						}
						GaugeUtil.DrawPixels(g2, pixels, xstart, ystart, stepx, stepy);
					}
				}
				else
				{
					// Negative sweep: rows are scanned from the bottom so that y still moves from
					// pos0 toward pos1, with the comparisons reversed. pos_dx starts past the last
					// row and is stepped back before each row is used.
					int xstart = (int)((startLocation <= endLocation ? startLocation : endLocation) - 0.5);
					int width = (int)((endWidth >= startWidth ? endWidth : startWidth) + 1);
					int ystart = (int)(transSweepStart + sweepLength - 0.5);
					int height = (int)(transSweepStart + 0.5);
					int stepx = width - xstart;
					int stepy = height - ystart;
					if (stepx > 0 && stepy > 0)
					{
						int[] pixels = new int[stepx * stepy];
						int pos_dx = stepy * stepx;
						start1 -= xstart;
						end1 -= xstart;
						for (int yy = stepy - 1; yy >= 0; yy--)
						{
							float y = ystart + yy;
							pos_dx -= stepx;
							if (y >= pos1 && y <= pos0)
							{
								if (count < clength && y <= col2.value)
								{
									do
									{
										count++;
										col1 = col2;
										if (count >= clength)
											break;
										col2 = cols[count];
									}
									while (y <= col2.value);
									pos = col2.value - col1.value;
									if (pos != 0)
										pos = 1.0f / pos;
								}
								int color;
								if (innerFalloff == C1GaugeValueColorFalloff.Disabled || pos == 0)
									color = col1.Color;
								else
									color = col1.Blend((y - col1.value) * pos, col2, innerFalloff);

								y -= pos0;
								for (int xx = (int)(y * dS + start1) + pos_dx,
									xxx = (int)(y * dE + end1) + pos_dx; xx < xxx; xx++)
								{
									pixels[xx] = color;
								}
							}
						}
						GaugeUtil.DrawPixels(g2, pixels, xstart, ystart, stepx, stepy);
					}
				}
			}
			else
			{
				// Horizontal gauge: each column is one axis position. Its pixels are filled
				// downward from the near edge to the far edge using a stride of stepx in the
				// row-major pixel array.
				if (sweepLength > 0)
				{
					int xstart = (int)(transSweepStart - 0.5);
					int width = (int)(transSweepStart + sweepLength + 0.5);
					int ystart = (int)((startLocation <= endLocation ? startLocation : endLocation) - 0.5);
					int height = (int)((endWidth >= startWidth ? endWidth : startWidth) + 1);
					int stepx = width - xstart;
					int stepy = height - ystart;
					if (stepx > 0 && stepy > 0)
					{
						int[] pixels = new int[stepx * stepy];
						start1 -= ystart;
						end1 -= ystart;
						for (int xx = 0; xx < stepx; xx++)
						{
							float x = xstart + xx;
							if (x >= pos0 && x <= pos1)
							{
								if (count < clength && x >= col2.value)
								{
									do
									{
										count++;
										col1 = col2;
										if (count >= clength)
											break;
										col2 = cols[count];
									}
									while (x >= col2.value);
									pos = col2.value - col1.value;
									if (pos != 0)
										pos = 1.0f / pos;
								}
								int color;
								if (innerFalloff == C1GaugeValueColorFalloff.Disabled || pos == 0)
									color = col1.Color;
								else
									color = col1.Blend((x - col1.value) * pos, col2, innerFalloff);

								x -= pos0;
								int yy = (int)(x * dS + start1);
								int yym = (int)(x * dE + end1);
								int xxx = yy * stepx + xx;
								while (yy < yym)
								{
									yy++;
									pixels[xxx] = color;
									xxx += stepx;
								}
							}
						}
						GaugeUtil.DrawPixels(g2, pixels, xstart, ystart, stepx, stepy);
					}
				}
				else
				{
					// Negative horizontal sweep: columns are walked right to left so that the
					// stops are met in order, with the comparisons reversed as in the vertical
					// case.
					int xstart = (int)(transSweepStart + sweepLength - 0.5);
					int width = (int)(transSweepStart + 0.5);
					int ystart = (int)((startLocation <= endLocation ? startLocation : endLocation) - 0.5);
					int height = (int)((endWidth >= startWidth ? endWidth : startWidth) + 1);
					int stepx = width - xstart;
					int stepy = height - ystart;
					if (stepx > 0 && stepy > 0)
					{
						int[] pixels = new int[stepx * stepy];
						start1 -= ystart;
						end1 -= ystart;
						for (int xx = stepx - 1; xx >= 0; xx--)
						{
							float x = xstart + xx;
							if (x >= pos1 && x <= pos0)
							{
								if (count < clength && x <= col2.value)
								{
									do
									{
										count++;
										col1 = col2;
										if (count >= clength)
											break;
										col2 = cols[count];
									}
									while (x <= col2.value);
									pos = col2.value - col1.value;
									if (pos != 0)
										pos = 1.0f / pos;
								}
								int color;
								if (innerFalloff == C1GaugeValueColorFalloff.Disabled || pos == 0)
									color = col1.Color;
								else
									color = col1.Blend((x - col1.value) * pos, col2, innerFalloff);

								x -= pos0;
								int yy = (int)(x * dS + start1);
								int yym = (int)(x * dE + end1);
								int xxx = yy * stepx + xx;
								while (yy < yym)
								{
									yy++;
									pixels[xxx] = color;
									xxx += stepx;
								}
							}
						}
						GaugeUtil.DrawPixels(g2, pixels, xstart, ystart, stepx, stepy);
					}
				}
			}

			// The interpolation mode on the target is changed only for this DrawImage call and is
			// restored afterward.
			if (bmp != null)
			{
				g2.Dispose();
				RectangleF srcRect = new RectangleF(0, 0, bmp.Width, bmp.Height);
				InterpolationMode im = g.InterpolationMode;
				g.InterpolationMode = (_antiAliasing == C1GaugeRangeAntiAliasing.LowQuality) ?
					InterpolationMode.Bilinear : InterpolationMode.HighQualityBilinear;
				g.DrawImage(bmp, bounds, srcRect, GraphicsUnit.Pixel);
				g.InterpolationMode = im;
				bmp.Dispose();
			}
			_colorData = null;
		}
		#endregion

		#region methods for RadialGauge only
		/// <summary>
		/// Same interpolation of location and width as the linear path, but the widths scale by
		/// rgi.K and the positions become radii around the gauge centre. The band is bounded by an
		/// inner curve and an outer curve joined by radial lines.
		/// </summary>
		private void RenderOnRadialGauge(Graphics g, RadialGaugePaintInfo rgi, bool shadow, ref HitTestSpot spot)
		{
			double from, to, pointer1Value, pointer2Value;
			if (!PrepareFromTo(out from, out to, out pointer1Value, out pointer2Value) || from == to || pointer1Value == pointer2Value)
				return;

			double start, end;
			GetLocations(out start, out end, rgi.K);
			double width = Width;
			double width2 = Width2;
			if (double.IsNaN(width2))
				width2 = width;
			width *= rgi.K;
			width2 *= rgi.K;

			double prop = Owner.ValueToAlpha(to, pointer1Value, pointer2Value);
			double diff = end - start;
			double diffWidth = width2 - width;
			end = diff * prop + start;
			width2 = diffWidth * prop + width;
			prop = Owner.ValueToAlpha(from, pointer1Value, pointer2Value);
			start += diff * prop;
			width += diffWidth * prop;

			// In moves the band toward the centre by its full width, Center by half its width, and
			// the other alignments leave it extending outward.
			if (Alignment == C1GaugeAlignment.Center)
			{
				start -= width * 0.5;
				end -= width2 * 0.5;
			}
			else if (Alignment == C1GaugeAlignment.In)
			{
				start -= width;
				end -= width2;
			}

			start += AlignmentOffset;
			end += AlignmentOffset;
			// A negative radius is clamped to 0 and the width shrinks by the overshoot, so the
			// outer edge stays put. For example, start −4 with width 10 becomes start 0 with width
			// 6, and the width never drops below 0.
			if (start < 0)
			{
				width += start;
				start = 0;
				if (width < 0)
					width = 0;
			}
			if (end < 0)
			{
				width2 += end;
				end = 0;
				if (width2 < 0)
					width2 = 0;
			}

			// The angles in degrees come from the gauge's start and sweep, scaled by the from and
			// to fractions of the whole scale.
			from = Owner.ValueToAlpha(from);
			to = Owner.ValueToAlpha(to);
			double startAngle = rgi.StartAngle;
			double sweepAngle = rgi.SweepAngle;
			startAngle += sweepAngle * from;
			sweepAngle *= to - from;

			PointF[] points = GeneratePoints(rgi, startAngle, sweepAngle, start, end);
			PointF[] points2 = null;
			// The outer curve is generated one unit beyond the outer edge and reversed, so the
			// path runs along the inner curve, out, back along the outer curve and in. The closing
			// lines are added only where the width at that end is positive; when both widths are
			// 0, only the inner curve remains.
			bool drawFirstLineOfPath = width > 0;
			bool drawLastLineOfPath = width2 > 0;

			if (drawFirstLineOfPath || drawLastLineOfPath)
			{
				points2 = GeneratePoints(rgi, startAngle, sweepAngle, start + width + 1.0, end + width2 + 1.0);
				Array.Reverse(points2);
			}

			GraphicsPath xgp = new GraphicsPath();
			xgp.AddCurve(points);
			if (drawLastLineOfPath)
				xgp.AddLine(points[points.Length - 1], points2[0]);
			if (points2 != null)
				xgp.AddCurve(points2);
			if (drawFirstLineOfPath)
				xgp.AddLine(points2[points2.Length - 1], points[0]);

			// The shadow fills the same path under a temporary translation, which is reset right
			// after. No hit region is recorded for it.
			if (shadow)
			{
				SolidBrush sb = new SolidBrush(Shadow.ColorInt);
				g.TranslateTransform((float)Shadow.OffsetXInt, (float)Shadow.OffsetYInt);
				g.FillPath(sb, xgp);
				g.ResetTransform();
				sb.Dispose();
			}
			else
			{
				List<C1GaugeValueColor> vcs = null;
				ValueColorCollection vs;
				if (Filling.BrushType == C1GaugeBrushType.SolidColor)
				{
					_innerFalloff = GetInnerValueColors(out vs);
					vcs = vs.GetItemList(this);
				}

				// The gradient is used only when value colours exist. Otherwise the filling brush
				// is sized to a square centred on the gauge, whose half-side is the larger outer
				// radius.
				if (vcs != null && vcs.Count > 0)
				{
					DrawCircularGradient(g, rgi, vcs, startAngle, sweepAngle, start, end, width, width2, xgp.GetBounds());
				}
				else
				{
					RectangleD bnd = new RectangleD();
					double r = Math.Max(start + width, end + width2);
					bnd.X = rgi.PX - r;
					bnd.Y = rgi.PY - r;
					bnd.Width = r + r;
					bnd.Height = bnd.Width;
					Brush brush = Filling.CreateBrush(bnd);
					if (brush != null)
					{
						g.FillPath(brush, xgp);
						brush.Dispose();
					}
				}

				Pen pen = Border.CreatePen(rgi.K);
				if (pen != null)
				{
					g.DrawPath(pen, xgp);
					pen.Dispose();
				}

				// The path is already in the final coordinates here, so the hit region needs no
				// extra transform.
				Region words = new Region(xgp);
				spot = new HitTestSpot(this);
				spot.AppendRegion(words);
				words.Dispose();
			}
			xgp.Dispose();
		}

		/// <summary>
		/// Returns points along a spiral from startLocation to endLocation radius over the sweep,
		/// measured from the gauge centre. The angles are in degrees and are converted to radians
		/// for Cos and Sin.
		/// </summary>
		private static PointF[] GeneratePoints(RadialGaugePaintInfo rgi, double startAngle, double sweepAngle,
		double startLocation, double endLocation)
		{
			List<PointF> list = new List<PointF>();
			// Three steps for each full 15° of sweep, with a minimum of 9. For example, sweep 100
			// gives 6 × 3 = 18 steps and 19 points, sweep 20 gives 9 steps, and a negative sweep
			// uses its absolute value.
			int steps = (int)(sweepAngle / 15) * 3;
			if (steps < 0)
				steps = -steps;
			if (steps < 9)
				steps = 9;

			double a1 = Math.Cos(startAngle * (Math.PI / 180)) * startLocation + rgi.PX;
			double a2 = Math.Sin(startAngle * (Math.PI / 180)) * startLocation + rgi.PY;
			list.Add(new PointF((float)a1, (float)a2));

			for (int i = 0; i < steps; i++)
			{
				double prop = (double)(i + 1) / steps;
				double start1 = (endLocation - startLocation) * prop + startLocation;
				double alpha = (sweepAngle * prop + startAngle) * (Math.PI / 180);
				a1 = Math.Cos(alpha) * start1 + rgi.PX;
				a2 = Math.Sin(alpha) * start1 + rgi.PY;
				list.Add(new PointF((float)a1, (float)a2));
			}
			return list.ToArray();
		}

		#region CircularGradient

		#region fields
		/// <summary>
		/// Used in the octant bounds loops to keep the coordinate that is divided by strictly away
		/// from the centre line.
		/// </summary>
		private const float FloatPrecision = 0.0001f;
		/// <summary>
		/// Gauge centre in the coordinates of the surface being drawn, which is either the target
		/// or the supersampled bitmap.
		/// </summary>
		private PointF _cp;
		private ColorData[] _colorData;
		/// <summary>
		/// Per-sector table for the current octant, rewritten by FillAngData before each DrawOctant
		/// call.
		/// </summary>
		private AngData[] _angData;
		/// <summary>
		/// _r1ang is the band's starting angle in radians. The inner and outer radius at that angle
		/// are _inR1 and _outR1, and _inKR and _outKR are their changes per radian.
		/// </summary>
		private float _r1ang;
		private float _inR1, _inKR;
		private float _outR1, _outKR;
		private bool _inv;

		/// <summary>
		/// Squared inner and outer radius plus colour for one sector. Storing squares lets pixels
		/// be tested without a square root.
		/// </summary>
		private struct AngData
		{
			internal float inR;
			internal float outR;
			internal int color;

			/// <summary>
			/// Negative squared radii make every pixel in the sector fail the radius test, so the
			/// sector stays unpainted.
			/// </summary>
			internal void Clear()
			{
				inR = -1;
				outR = -1;
				color = 0;
			}
		}
		#endregion

		/// <summary>
		/// Splits the band's angle range into 45° octants and paints each one by table lookup,
		/// optionally into a supersampled bitmap. State is shared with FillAngData and the
		/// DrawOctant methods through instance fields.
		/// </summary>
		private void DrawCircularGradient(Graphics g, RadialGaugePaintInfo rgi,
		List<C1GaugeValueColor> vcs, double startAngle, double sweepAngle,
		double startLocation, double endLocation, double startWidth, double endWidth, RectangleF bounds)
		{
			// The grown bounds also define the origin and size of the supersampling bitmap.
			bounds.Inflate(1, 1);
			double bStart = rgi.StartAngle * (Math.PI / 180);
			double bSweep = rgi.SweepAngle * (Math.PI / 180);

			startWidth += Math.Sign(startWidth) * 0.5;
			endWidth += Math.Sign(endWidth) * 0.5;

			Bitmap bmp = null;
			Graphics g2 = g;
			float s;
			// Radii are relative to the centre, so with anti-aliasing they are only scaled. The
			// centre itself is moved relative to the bounds and then scaled.
			if (_antiAliasing == C1GaugeRangeAntiAliasing.None)
			{
				_cp = new PointF((float)rgi.PX, (float)rgi.PY);
			}
			else
			{
				s = _antiAliasing == C1GaugeRangeAntiAliasing.LowQuality ? 2 : 4;
				startWidth *= s;
				startLocation *= s;
				endWidth *= s;
				endLocation *= s;
				_cp = new PointF(((float)rgi.PX - bounds.X) * s,
					((float)rgi.PY - bounds.Y) * s);
				bmp = new Bitmap((int)(bounds.Width * s + 0.5f), (int)(bounds.Height * s + 0.5f),
					System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
				bmp.SetResolution(g.DpiX, g.DpiY);
				g2 = Graphics.FromImage(bmp);
			}

			float pos;
			// Stop positions are absolute angles in radians on the gauge's full scale, matching
			// the angles produced in FillAngData.
			_colorData = new ColorData[vcs.Count];
			int i;
			C1GaugeValueColor vc;
			for (i = 0; i < vcs.Count; i++)
			{
				vc = vcs[i];
				pos = (float)(Owner.ValueToAlphaUnrestricted(vc.InnerValue) * bSweep + bStart);
				_colorData[i] = new ColorData(vc.ColorIntBack, pos);
			}

			_angData = new AngData[SectorsIn45];
			// Example: with _inR1 50, end radius 70 and a sweep of π/2, _inKR is about 12.73 per
			// radian, so the inner radius 45° into the band is 60. A zero sweep leaves both slopes
			// at 0.
			startWidth += startLocation;
			endWidth += endLocation;
			float ang1 = (float)(startAngle * (Math.PI / 180));
			float ang2 = (float)((startAngle + sweepAngle) * (Math.PI / 180));
			_r1ang = ang1;
			_inR1 = (float)startLocation;
			_outR1 = (float)startWidth;
			_inKR = 0;
			_outKR = ang2 - ang1;
			if (_outKR != 0)
			{
				_inKR = (float)(endLocation - startLocation) / _outKR;
				_outKR = (float)(endWidth - startWidth) / _outKR;
			}
			// _inv records a negative sweep, which makes FillAngData walk the sectors in
			// decreasing angle. The angles are then swapped so that the octant loop always runs
			// from the lower angle up.
			if (ang1 < ang2)
			{
				_inv = false;
			}
			else
			{
				_inv = true;
				pos = ang1;
				ang1 = ang2;
				ang2 = pos;
			}
			// The cast truncates toward zero, and the correction turns it into a floor. For
			// example, ang1 −0.1 gives 0, then −1, which is octant 7 of the previous turn.
			int oct1 = (int)(ang1 / PiD4);
			int oct2 = (int)(ang2 / PiD4);
			if (ang1 - PiD4 * oct1 < 0)
				oct1--;
			if (ang2 - PiD4 * oct2 < 0)
				oct2--;

			// ang0 is the whole-turn offset and ii is the octant within the turn. For oct1 −1, the
			// division gives ang0 0 and the remainder gives −1, which becomes ang0 −2π and ii 7,
			// covering −π/4 to 0.
			int ii = oct1 / 8;
			float ang0 = PiM2 * ii;
			ii = oct1 % 8;
			if (ii < 0)
			{
				ang0 -= PiM2;
				ii += 8;
			}

			// Each octant's limits are clipped to the band's angle range before drawing. ii wraps
			// to 0 and ang0 advances by 2π when a full turn is crossed.
			for (i = oct1; i <= oct2; i++)
			{
				float ang1b = _octants[ii] + ang0;
				float ang2b = _octants[ii + 1] + ang0;
				if (ang1b < ang1) ang1b = ang1;
				if (ang2b > ang2) ang2b = ang2;
				switch (ii)
				{
					#region drawCases
					case 0:
						DrawOctant1(g2, ang0, ang1b, ang2b);
						break;
					case 1:
						DrawOctant2(g2, ang0, ang1b, ang2b);
						break;
					case 2:
						DrawOctant3(g2, ang0, ang1b, ang2b);
						break;
					case 3:
						DrawOctant4(g2, ang0, ang1b, ang2b);
						break;
					case 4:
						DrawOctant5(g2, ang0, ang1b, ang2b);
						break;
					case 5:
						DrawOctant6(g2, ang0, ang1b, ang2b);
						break;
					case 6:
						DrawOctant7(g2, ang0, ang1b, ang2b);
						break;
					case 7:
						DrawOctant8(g2, ang0, ang1b, ang2b);
						break;
					#endregion
				}
				ii++;
				if (ii == 8)
				{
					ang0 += PiM2;
					ii = 0;
				}
			}

			if (bmp != null)
			{
				g2.Dispose();
				RectangleF srcRect = new RectangleF(0, 0, bmp.Width, bmp.Height);
				InterpolationMode im = g.InterpolationMode;
				g.InterpolationMode = (_antiAliasing == C1GaugeRangeAntiAliasing.LowQuality) ?
					InterpolationMode.Bilinear : InterpolationMode.HighQualityBilinear;
				g.DrawImage(bmp, bounds, srcRect, GraphicsUnit.Pixel);
				g.InterpolationMode = im;
				bmp.Dispose();
			}
			_colorData = null;
			_angData = null;
		}

		#region drawingOctants
		/// <summary>
		/// Octant 0 to 45°, where y ≥ 0 and x &gt; y on screen. A pixel's sector is floor(450·y/x);
		/// for example, relative (100, 50) gives sector 225, whose centre angle of about 26.6°
		/// matches the pixel. The pixel takes that sector's colour when its squared distance lies
		/// between the sector's squared radii.
		/// </summary>
		private void DrawOctant1(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(true, offset, ang1, ang2, out minR, out maxR))
				return;

			// The bounding box comes from the extreme angles and radii of the octant. The
			// adjustments that follow keep x strictly to the right of the centre, so the division
			// never hits 0, and keep y at or below the centre.
			int startx = (int)(Math.Cos(ang2) * minR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang1) * minR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang1) * maxR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang2) * maxR + _cp.Y + 1);
			while (startx - _cp.X < FloatPrecision) startx++;
			while (starty - _cp.Y < 0) starty++;

			// endx and endy become the block's width and height. An empty block means nothing to
			// draw.
			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = startx - _cp.X;
			float yy1 = starty - _cp.Y;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float y1 = yy1 * 450;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					// An index of 450 or more means y exceeds x, outside this octant, so the pixel
					// is skipped.
					int ii = (int)(y1 / xx);
					if (ii < SectorsIn45)
					{
						AngData ai = data[ii];
						float rr = xx * xx + yy;
						if (rr <= ai.outR && rr >= ai.inR)
							pixels[pos] = ai.color;
					}
					pos++;
					xx++;
				}
				yy1++;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 45° to 90°: the angle is measured back from 90°, so the sector is 450 − 450·x/y.
		/// The check xx ≤ yy1 keeps pixels inside the octant and the index non-negative, and starty
		/// is kept strictly below the centre because y is the divisor.
		/// </summary>
		private void DrawOctant2(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(false, offset + PiD2, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang2) * minR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang1) * minR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang1) * maxR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang2) * maxR + _cp.Y + 1);
			while (startx - _cp.X < 0) startx++;
			while (starty - _cp.Y < FloatPrecision) starty++;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = startx - _cp.X;
			float yy1 = starty - _cp.Y;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float yy2 = 450 / yy1;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					if (xx <= yy1)
					{
						int ii = (int)(450 - xx * yy2);
						if (ii < SectorsIn45)
						{
							AngData ai = data[ii];
							float rr = xx * xx + yy;
							if (rr <= ai.outR && rr >= ai.inR)
								pixels[pos] = ai.color;
						}
					}
					pos++;
					xx++;
				}
				yy1++;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 90° to 135°: xx is the distance left of the centre and decreases as the scan
		/// moves right, and the sector is 450·xx/y.
		/// </summary>
		private void DrawOctant3(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(true, offset + PiD2, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang2) * maxR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang2) * minR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang1) * minR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang1) * maxR + _cp.Y + 1);
			while (_cp.X - endx < 0) endx--;
			while (starty - _cp.Y < FloatPrecision) starty++;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = _cp.X - startx;
			float yy1 = starty - _cp.Y;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float yy2 = 450 / yy1;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					int ii = (int)(xx * yy2);
					if (ii < SectorsIn45)
					{
						AngData ai = data[ii];
						float rr = xx * xx + yy;
						if (rr <= ai.outR && rr >= ai.inR)
							pixels[pos] = ai.color;
					}
					pos++;
					xx--;
				}
				yy1++;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 135° to 180°: the sector is 450 − 450·y/xx, with xx measured leftward from the
		/// centre and kept positive because it is the divisor.
		/// </summary>
		private void DrawOctant4(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(false, offset + 3.1415927f, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang2) * maxR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang2) * minR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang1) * minR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang1) * maxR + _cp.Y + 1);
			while (_cp.X - endx < FloatPrecision) endx--;
			while (starty - _cp.Y < 0) starty++;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = _cp.X - startx;
			float yy1 = starty - _cp.Y;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float y1 = yy1 * 450;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					if (yy1 <= xx)
					{
						int ii = (int)(450 - y1 / xx);
						if (ii < SectorsIn45)
						{
							AngData ai = data[ii];
							float rr = xx * xx + yy;
							if (rr <= ai.outR && rr >= ai.inR)
								pixels[pos] = ai.color;
						}
					}
					pos++;
					xx--;
				}
				yy1++;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 180° to 225°: both distances are measured up and left from the centre, so yy1
		/// decreases row by row and xx decreases across each row. The sector is 450·yy1/xx.
		/// </summary>
		private void DrawOctant5(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(true, offset + 3.1415927f, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang1) * maxR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang2) * maxR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang2) * minR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang1) * minR + _cp.Y + 1);
			while (_cp.X - endx < FloatPrecision) endx--;
			while (_cp.Y - endy < 0) endy--;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = _cp.X - startx;
			float yy1 = _cp.Y - starty;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float y1 = yy1 * 450;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					int ii = (int)(y1 / xx);
					if (ii < SectorsIn45)
					{
						AngData ai = data[ii];
						float rr = xx * xx + yy;
						if (rr <= ai.outR && rr >= ai.inR)
							pixels[pos] = ai.color;
					}
					pos++;
					xx--;
				}
				yy1--;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 225° to 270°: the sector is 450 − 450·xx/yy1, with yy1 measured upward and kept
		/// positive because it is the divisor.
		/// </summary>
		private void DrawOctant6(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(false, offset + PiM3D2, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang1) * maxR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang2) * maxR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang2) * minR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang1) * minR + _cp.Y + 1);
			while (_cp.X - endx < 0) endx--;
			while (_cp.Y - endy < FloatPrecision) endy--;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = _cp.X - startx;
			float yy1 = _cp.Y - starty;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float yy2 = 450 / yy1;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					if (xx <= yy1)
					{
						int ii = (int)(450 - xx * yy2);
						if (ii < SectorsIn45)
						{
							AngData ai = data[ii];
							float rr = xx * xx + yy;
							if (rr <= ai.outR && rr >= ai.inR)
								pixels[pos] = ai.color;
						}
					}
					pos++;
					xx--;
				}
				yy1--;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 270° to 315°: xx is measured rightward and yy1 upward, and the sector is
		/// 450·xx/yy1.
		/// </summary>
		private void DrawOctant7(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(true, offset + PiM3D2, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang1) * minR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang1) * maxR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang2) * maxR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang2) * minR + _cp.Y + 1);
			while (startx - _cp.X < 0) startx++;
			while (_cp.Y - endy < FloatPrecision) endy--;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = startx - _cp.X;
			float yy1 = _cp.Y - starty;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float yy2 = 450 / yy1;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					int ii = (int)(xx * yy2);
					if (ii < SectorsIn45)
					{
						AngData ai = data[ii];
						float rr = xx * xx + yy;
						if (rr <= ai.outR && rr >= ai.inR)
							pixels[pos] = ai.color;
					}
					pos++;
					xx++;
				}
				yy1--;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}

		/// <summary>
		/// Octant 315° to 360°: the sector is 450 − 450·yy1/xx, with xx kept strictly right of the
		/// centre because it is the divisor.
		/// </summary>
		void DrawOctant8(Graphics g, float offset, float ang1, float ang2)
		{
			float minR, maxR;
			if (!FillAngData(false, offset + PiM2, ang1, ang2, out minR, out maxR))
				return;

			int startx = (int)(Math.Cos(ang1) * minR + _cp.X - 0.5);
			int starty = (int)(Math.Sin(ang1) * maxR + _cp.Y - 0.5);
			int endx = (int)(Math.Cos(ang2) * maxR + _cp.X + 1);
			int endy = (int)(Math.Sin(ang2) * minR + _cp.Y + 1);
			while (startx - _cp.X < FloatPrecision) startx++;
			while (_cp.Y - endy < 0) endy--;

			endx -= startx - 1;
			endy -= starty - 1;
			if (endx <= 0 || endy <= 0)
				return;

			int count = endx * endy;
			AngData[] data = _angData;
			int[] pixels = new int[count];
			float xx1 = startx - _cp.X;
			float yy1 = _cp.Y - starty;
			int pos = 0;
			int i = 0;
			while (pos < count)
			{
				i += endx;
				float y1 = yy1 * 450;
				float xx = xx1;
				float yy = yy1 * yy1;
				while (pos < i)
				{
					if (yy1 <= xx)
					{
						int ii = (int)(450 - y1 / xx);
						if (ii < SectorsIn45)
						{
							AngData ai = data[ii];
							float rr = xx * xx + yy;
							if (rr <= ai.outR && rr >= ai.inR)
								pixels[pos] = ai.color;
						}
					}
					pos++;
					xx++;
				}
				yy1--;
			}
			GaugeUtil.DrawPixels(g, pixels, startx, starty, endx, endy);
		}
		#endregion

		#region fillAngData
		/// <summary>
		/// For each of the 450 sectors, computes the centre angle in this octant. Odd octants count
		/// up from the octant start; the others count back from the octant end, so the index
		/// matches the pixel formulas. Sectors outside ang1..ang2 are cleared, and the others get a
		/// colour from the stops plus squared radii from the band's linear radius functions.
		/// Returns false when no sector is in range.
		/// </summary>
		private bool FillAngData(bool oddOctant, float offset, float ang1, float ang2, out float minR, out float maxR)
		{
			float minR1 = 0, minR2 = 0;
			float maxR1 = 0, maxR2 = 0;

			int icolor = 0, icolors = _colorData.Length;
			ColorData col1 = _colorData[0], col2 = col1;
			AngData adata = new AngData();
			float pos = 0.0f;
			bool inv = _inv;
			bool wasDone = false;
			int start, step;
			// For a reversed sweep, walking from the last sector makes the angle decrease, so the
			// stops are met in sweep order in both directions.
			if (!inv)
			{
				start = 0;
				step = 1;
			}
			else
			{
				start = SectorsIn45 - 1;
				step = -1;
			}
			C1GaugeValueColorFalloff innerFalloff = _innerFalloff;
			while (start >= 0 && start < SectorsIn45)
			{
				float ang = oddOctant ? offset + _atans[start] : offset - _atans[SectorsIn45 - 1 - start];
				if (ang < ang1 || ang > ang2)
					adata.Clear();
				else
				{
					// The stop walk starts again from the first stop in every call. It brackets
					// the angle with col1 and col2 and stores the reciprocal gap for blending, as
					// in DrawLinearGradient.
					if (icolor < icolors)
					{
						if (!inv)
						{
							if (ang >= col2.value)
							{
								do
								{
									icolor++;
									col1 = col2;
									if (icolor >= icolors)
										break;
									col2 = _colorData[icolor];
								}
								while (ang >= col2.value);
								pos = col2.value - col1.value;
								if (pos != 0)
									pos = 1.0f / pos;
							}
						}
						else
						{
							if (ang <= col2.value)
							{
								do
								{
									icolor++;
									col1 = col2;
									if (icolor >= icolors)
										break;
									col2 = _colorData[icolor];
								}
								while (ang <= col2.value);
								pos = col2.value - col1.value;
								if (pos != 0)
									pos = 1.0f / pos;
							}
						}
					}

					if (innerFalloff == C1GaugeValueColorFalloff.Disabled || pos == 0)
						adata.color = col1.Color;
					else
						adata.color = col1.Blend((ang - col1.value) * pos, col2, innerFalloff);

					// Radii are measured from the band's original start angle, so for a reversed
					// sweep the signed difference is still correct.
					ang -= _r1ang;
					float r1 = _inKR * ang + _inR1;
					float r2 = _outKR * ang + _outR1;
					adata.inR = r1 * r1;
					adata.outR = r2 * r2;
					// The first and last sectors in range give the radii at both angular ends.
					// Because the radius is linear in angle, these include the extremes that the
					// DrawOctant bounding boxes need.
					if (!wasDone)
					{
						wasDone = true;

						minR1 = r1;
						maxR1 = r2;
					}
					minR2 = r1;
					maxR2 = r2;
				}
				_angData[start] = adata;
				start += step;
			}
			minR = minR2 < minR1 ? minR2 : minR1;
			maxR = maxR2 > maxR1 ? maxR2 : maxR1;
			return wasDone;
		}
		#endregion
		#endregion
		#endregion
	}
}
