/*
 * Supplies the shared machinery for drawing gauges. It holds event arguments, paint-info classes
 * that turn a gauge's relative layout into pixel geometry, color blending for value-colored fills,
 * hit-test region bookkeeping, small double-precision geometry types, and static helpers for
 * images, colors, naming and XML loading. Each gauge paint-info Update reads the container's
 * ContainerPaintInfo as its reference and clip, so it sees whatever that object last computed.
 * HotSpotList keeps three spot lists that share HitTestSpot instances through reference counting.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
	/// <summary>
	/// Carries a decorator together with the raw value, scaled value and text of one label; Update
	/// refills an existing instance, so one object can serve many labels in turn.
	/// </summary>
	internal class FormatLabelEventArgs : EventArgs
	{
		private C1GaugeDecorator _decorator;
		private double _value;
		private double _scaledValue;
		private string _text;

		internal FormatLabelEventArgs(C1GaugeDecorator decorator)
		{
			_decorator = decorator;
		}

		/// <summary>
		/// Overwrites all three fields, including any Text a handler assigned for the previous
		/// label.
		/// </summary>
		internal void Update(double value, double scaledValue, string text)
		{
			_value = value;
			_scaledValue = scaledValue;
			_text = text;
		}

		public C1GaugeDecorator Decorator
		{
			get { return _decorator; }
		}

		public double Value
		{
			get { return _value; }
		}

		public double ScaledValue
		{
			get { return _scaledValue; }
		}
		public string Text
		{
			get { return _text; }
			set
			{
				// Null becomes empty so a handler clearing the text leaves a usable string; before
				// the first Update, Text is still null.
				if (value == null)
					value = string.Empty;
				_text = value;
			}
		}
	}

	internal class PointerValueChangedEventArgs : EventArgs
	{
		private C1GaugePointer _pointer;

		internal PointerValueChangedEventArgs(C1GaugePointer pointer)
		{
			_pointer = pointer;
		}

		public C1GaugePointer Pointer
		{
			get { return _pointer; }
		}
	}

	/// <summary>
	/// Geometry in pixels shared by container and gauges; subclasses set K as a scale unit equal to
	/// one percent of a reference length.
	/// </summary>
	internal class BasePaintInfo
	{
		internal double K;
		internal double OffsetX;
		internal double OffsetY;
		internal double Width;
		internal double Height;

		internal BasePaintInfo() { }

		internal bool IsEmpty()
		{
			// Also reports negative sizes as empty, since anything below epsilon counts.
			const double epsilon = 0.00000000001;
			return Width < epsilon || Height < epsilon;
		}
	}

	internal class ContainerPaintInfo : BasePaintInfo
	{
		internal ContainerPaintInfo() { }

		/// <summary>
		/// Drops one pixel from each positive dimension, lets the viewport adjust the area around
		/// its centre, then sets K to 1% of the smaller side: a 200x100 control gives 199x99 before
		/// the viewport and K = 0.99 if the viewport leaves it unchanged.
		/// </summary>
		internal void Update(int width, int height, C1GaugeViewport viewport)
		{
			if (width > 0)
				width--;
			if (height > 0)
				height--;

			Width = width;
			Height = height;
			OffsetX = 0;
			OffsetY = 0;
			viewport.UpdatePaintInfo(this, this, 0.5, 0.5);
			K = Width < Height ? Width : Height;
			K *= 0.01;
		}
	}

	internal abstract class GaugePaintInfo : BasePaintInfo
	{
		internal Rectangle Bounds = Rectangle.Empty;
		internal Dictionary<int, List<double>> Labels = new Dictionary<int, List<double>>();
		internal Dictionary<int, List<double>> Marks = new Dictionary<int, List<double>>();

		internal abstract void Update();

		/// <summary>
		/// Intersects three rectangles: the one passed in, this object's own Offset/Size fields,
		/// and the container's. The result is rounded to whole pixels; for example own 10..60,
		/// passed 0..100 and container 0..199 give X 10 to 60 before the one-pixel inset.
		/// </summary>
		internal void UpdateBounds(ContainerPaintInfo gci,
			double offsetX, double offsetY, double width, double height)
		{
			// Until the subtraction below, width and height hold right and bottom edges rather
			// than sizes.
			width = Math.Min(offsetX + width, OffsetX + Width);
			height = Math.Min(offsetY + height, OffsetY + Height);
			offsetX = Math.Max(offsetX, OffsetX);
			offsetY = Math.Max(offsetY, OffsetY);
			width = Math.Min(width, gci.OffsetX + gci.Width);
			height = Math.Min(height, gci.OffsetY + gci.Height);
			offsetX = Math.Max(offsetX, gci.OffsetX);
			offsetY = Math.Max(offsetY, gci.OffsetY);
			// No overlap, or zero-size overlap, yields Rectangle.Empty.
			if (width <= offsetX || height <= offsetY)
			{
				Bounds = Rectangle.Empty;
				return;
			}

			width -= offsetX;
			height -= offsetY;
			Bounds.X = (int)(offsetX + 0.5);
			Bounds.Y = (int)(offsetY + 0.5);
			Bounds.Width = (int)(width + 0.5);
			Bounds.Height = (int)(height + 0.5);
			// A non-empty side is inset by one pixel at its left or top while keeping the right or
			// bottom edge.
			if (Bounds.Width > 0)
			{
				Bounds.X += 1;
				Bounds.Width -= 1;
			}
			if (Bounds.Height > 0)
			{
				Bounds.Y += 1;
				Bounds.Height -= 1;
			}
		}

		/// <summary>
		/// Returns the list for sequenceNo, creating an empty one on first use; a negative
		/// sequenceNo returns null and creates nothing.
		/// </summary>
		internal List<double> GetLabels(int sequenceNo)
		{
			List<double> list = null;
			if (sequenceNo >= 0 && !Labels.TryGetValue(sequenceNo, out list))
			{
				list = new List<double>();
				Labels.Add(sequenceNo, list);
			}
			return list;
		}

		internal List<double> GetMarks(int sequenceNo)
		{
			List<double> list = null;
			if (sequenceNo >= 0 && !Marks.TryGetValue(sequenceNo, out list))
			{
				list = new List<double>();
				Marks.Add(sequenceNo, list);
			}
			return list;
		}

		/// <summary>
		/// Builds new dictionaries and new lists, so later edits to the source lists never reach
		/// this object.
		/// </summary>
		internal void CopyFrom(Dictionary<int, List<double>> aLabels, Dictionary<int, List<double>> aMarks)
		{
			Labels = new Dictionary<int, List<double>>(aLabels.Count);
			foreach (int sequenceNo in aLabels.Keys)
			{
				Labels.Add(sequenceNo, new List<double>(aLabels[sequenceNo]));
			}
			Marks = new Dictionary<int, List<double>>(aMarks.Count);
			foreach (int sequenceNo in aMarks.Keys)
			{
				Marks.Add(sequenceNo, new List<double>(aMarks[sequenceNo]));
			}
		}

		/// <summary>
		/// Replaces the dictionaries rather than clearing them, so lists handed out or copied
		/// earlier keep their contents.
		/// </summary>
		internal void RenewLabelsAndMarks()
		{
			Labels = new Dictionary<int, List<double>>();
			Marks = new Dictionary<int, List<double>>();
		}
	}

	internal class RadialGaugePaintInfo : GaugePaintInfo
	{
		internal C1RadialGauge Gauge;
		internal double PX;
		internal double PY;
		internal double StartAngle;
		internal double SweepAngle;
		internal double OffAngle;

		internal RadialGaugePaintInfo(C1RadialGauge gauge)
		{
			Gauge = gauge;
		}

		/// <summary>
		/// The viewport first fills the offset and size fields with the gauge area, which is then
		/// saved. The pointer origin PX/PY is placed in it, and the fields are rewritten to the
		/// square around a circle of radius Radius times the smaller side. With area 0,0,200x100,
		/// origin 0.5/0.5 and Radius 0.8, this gives PX 100, PY 50, square offset 20,-30, size 160,
		/// and final K 0.8.
		/// </summary>
		internal override void Update()
		{
			RenewLabelsAndMarks();

			double relX = Gauge.PointerOriginX;
			double relY = Gauge.PointerOriginY;
			ContainerPaintInfo gci = Gauge.GaugeContainer.ContainerInfo;
			Gauge.Viewport.UpdatePaintInfo(gci, this, relX, relY);
			double offX = OffsetX;
			double offY = OffsetY;
			double width = Width;
			double height = Height;
			PX = relX * width + offX;
			PY = relY * height + offY;
			K = (width < height) ? width : height;
			K *= Gauge.Radius;
			OffsetX = PX - K;
			OffsetY = PY - K;
			Width = Height = K + K;
			K *= (0.01);
			// Must run after the fields hold the square, because it clips that square against the
			// saved area and the container.
			UpdateBounds(gci, offX, offY, width, height);

			StartAngle = Gauge.StartAngle;
			SweepAngle = Gauge.SweepAngle;
			// Reversal moves the start to the far end and negates the sweep, so start 0 and sweep
			// 180 become 180 and -180.
			if (Gauge.IsReversed)
			{
				StartAngle += SweepAngle;
				SweepAngle = -SweepAngle;
			}
			// StartAngle and a set OffAngle both get the same 270-degree shift; a NaN OffAngle
			// stays NaN.
			StartAngle += 270;
			OffAngle = Gauge.OffAngle;
			if (!double.IsNaN(OffAngle))
				OffAngle += 270;
		}
	}

	internal class LinearGaugePaintInfo : GaugePaintInfo
	{
		internal C1LinearGauge Gauge;
		internal double Base;
		internal double Kabs;
		internal double AxisStart;
		internal double AxisLength;
		internal double OffPosition;
		internal bool XAxisInverted;
		internal bool YAxisInverted;
		internal bool IsVertical;

		internal LinearGaugePaintInfo(C1LinearGauge gauge)
		{
			Gauge = gauge;
		}

		/// <summary>
		/// K becomes the cross-axis thickness, Base the cross-axis origin, and AxisStart/AxisLength
		/// the span along the value axis, all in pixels. Horizontal example: area 200x100 at 0,0,
		/// AxisStart 0.1, AxisLength 0.8, BaseOrigin 0.2, BaseFactor 0.6 give K 60, Base 20,
		/// AxisStart 20, AxisLength 160. Reversed, they give AxisStart 180 and AxisLength -160.
		/// </summary>
		internal override void Update()
		{
			RenewLabelsAndMarks();

			double relX, relY;
			if (Gauge.Orientation == C1GaugeOrientation.Vertical)
			{
				relX = Gauge.BaseFactor * 0.5 + Gauge.BaseOrigin;
				relY = Gauge.AxisLength * 0.5 + Gauge.AxisStart;
				IsVertical = true;
			}
			else
			{
				relX = Gauge.AxisLength * 0.5 + Gauge.AxisStart;
				relY = Gauge.BaseFactor * 0.5 + Gauge.BaseOrigin;
				IsVertical = false;
			}
			ContainerPaintInfo gci = Gauge.GaugeContainer.ContainerInfo;
			Gauge.Viewport.UpdatePaintInfo(gci, this, relX, relY);

			double offX = OffsetX;
			double offY = OffsetY;
			double width = Width;
			double height = Height;
			if (IsVertical)
			{
				K = width * Gauge.BaseFactor;
				Base = width * Gauge.BaseOrigin + offX;
				AxisLength = height * Gauge.AxisLength;
				AxisStart = height * Gauge.AxisStart + offY;
			}
			else
			{
				K = height * Gauge.BaseFactor;
				Base = height * Gauge.BaseOrigin + offY;
				AxisLength = width * Gauge.AxisLength;
				AxisStart = width * Gauge.AxisStart + offX;
			}
			if (Gauge.IsReversed)
			{
				AxisStart += AxisLength;
				AxisLength = -AxisLength;
			}
			// XAxisInverted describes the value axis and YAxisInverted the base direction,
			// whatever the orientation; in vertical mode XAxisInverted flips the screen Y extent.
			XAxisInverted = AxisLength < 0;
			YAxisInverted = K < 0;
			if (IsVertical)
			{
				OffsetX = Base;
				OffsetY = AxisStart;
				Width = K;
				Height = AxisLength;
				// A negative extent is normalised by moving the offset to the other end, e.g.
				// OffsetX 180 with Width -160 becomes 20 and 160, so the rectangle always has
				// non-negative size.
				if (XAxisInverted)
				{
					OffsetY += Height;
					Height = -Height;
				}
				if (YAxisInverted)
				{
					OffsetX += Width;
					Width = -Width;
				}
			}
			else
			{
				OffsetX = AxisStart;
				OffsetY = Base;
				Width = AxisLength;
				Height = K;
				if (XAxisInverted)
				{
					OffsetX += Width;
					Width = -Width;
				}
				if (YAxisInverted)
				{
					OffsetY += Height;
					Height = -Height;
				}
			}

			UpdateBounds(gci, offX, offY, width, height);
			// Scaled after UpdateBounds; K keeps its sign, while Kabs holds the unsigned
			// one-percent unit.
			K *= (0.01);
			Kabs = Math.Abs(K);

			OffPosition = Gauge.OffPosition;
			// Maps the 0..1 fraction to a pixel position along the possibly reversed axis:
			// AxisStart 180, AxisLength -160 and 0.25 give 140.
			if (!double.IsNaN(OffPosition))
				OffPosition = OffPosition * AxisLength + AxisStart;
		}
	}

	/// <summary>
	/// Holds a color with its channels premultiplied by alpha as floats, plus the value position it
	/// is tied to, and blends toward another ColorData.
	/// </summary>
	internal class ColorData
	{
		internal float value;
		private uint a;
		private float r;
		private float g;
		private float b;
		private const float n1d255 = 1F / 255F;
		private static float[] _sines;
		private static float[] _hypers;

		/// <summary>
		/// Both tables have 1001 entries indexed by alpha times 1000. _sines is an S-curve, flat
		/// near 0 and 1 and steepest in the middle (entry 250 is about 0.146). _hypers is steep
		/// near the ends and flat around 0.5 (entry 250 is about 0.354, entry 500 is exactly 0.5).
		/// </summary>
		static ColorData()
		{
			_sines = new float[1001];
			_sines[0] = 0F;
			for (int i = 1; i < 1000; i++)
				_sines[i] = (float)((Math.Sin((0.001 * i - 0.5) * Math.PI) + 1) * 0.5);
			_sines[1000] = 1F;

			_hypers = new float[1001];
			_hypers[0] = 0F;
			for (int i = 1; i < 500; i++)
				_hypers[i] = (float)(Math.Sin(0.001 * Math.PI * i) * 0.5);
			for (int i = 500; i < 1000; i++)
				_hypers[i] = (float)(Math.Sin((0.001 * i - 1) * Math.PI) * 0.5 + 1);
			_hypers[1000] = 1F;
		}

		/// <summary>
		/// Premultiplies: alpha 128 with red 255 stores r = 128.
		/// </summary>
		internal ColorData(Color c, float v)
		{
			value = v;
			uint argb = (uint)c.ToArgb();
			a = (argb >> 24);
			float factor = n1d255 * a;
			r = (argb >> 16 & 255) * factor;
			g = (argb >> 8 & 255) * factor;
			b = (argb & 255) * factor;
		}

		/// <summary>
		/// Rounds each stored channel and packs them, so the result is premultiplied ARGB, the
		/// layout DrawPixels hands to GDI+.
		/// </summary>
		internal int Color
		{
			get
			{
				uint argb = a << 24;
				uint r2 = (uint)((uint)(r + 0.5F) << 16);
				uint g2 = (uint)((uint)(g + 0.5F) << 8);
				uint b2 = (uint)(b + 0.5F);
				return (int)(argb | r2 | g2 | b2);
			}
		}

		/// <summary>
		/// Linear and Smooth are matched explicitly; any other falloff value uses the sharp table.
		/// </summary>
		internal int Blend(float alpha, ColorData c2, C1GaugeValueColorFalloff fallOff)
		{
			if (fallOff == C1GaugeValueColorFalloff.Linear)
				return BlendLinear(c2, alpha);
			if (fallOff == C1GaugeValueColorFalloff.Smooth)
				return BlendSmooth(c2, alpha);

			return BlendSharp(c2, alpha);
		}

		/// <summary>
		/// Alpha 0 returns this color and 1 returns c2, interpolating premultiplied channels, so
		/// the result is premultiplied too.
		/// </summary>
		internal int BlendLinear(ColorData c2, float alpha)
		{
			float a2 = 1 - alpha;
			uint aa = (uint)((uint)(a2 * a + alpha * c2.a + 0.5F) << 24);
			uint rr = (uint)((uint)(a2 * r + alpha * c2.r + 0.5F) << 16);
			uint gg = (uint)((uint)(a2 * g + alpha * c2.g + 0.5F) << 8);
			uint bb = (uint)(a2 * b + alpha * c2.b + 0.5F);
			return (int)(aa | rr | gg | bb);
		}

		internal int BlendSmooth(ColorData c2, float alpha)
		{
			// Alpha must lie in 0..1: it is rounded to a table index, so 0.3 reads entry 300, and
			// values outside the range fall outside the array.
			alpha = _sines[(int)(alpha * 1000 + 0.5F)];
			return BlendLinear(c2, alpha);
		}

		internal int BlendSharp(ColorData c2, float alpha)
		{
			alpha = _hypers[(int)(alpha * 1000 + 0.5F)];
			return BlendLinear(c2, alpha);
		}

		internal int BlendRich(float alpha, ColorData c2, C1GaugeValueColorFalloff fallOff)
		{
			if (fallOff == C1GaugeValueColorFalloff.Linear)
				return BlendLinearRich(c2, alpha);
			if (fallOff == C1GaugeValueColorFalloff.Smooth)
				return BlendSmoothRich(c2, alpha);

			return BlendSharpRich(c2, alpha);
		}

		/// <summary>
		/// Same interpolation, but divides by the blended alpha to give straight ARGB. Two colors
		/// with alpha 128 and full red give aa 128, k about 1.99 and red 255. A fully transparent
		/// blend yields zero color channels.
		/// </summary>
		internal int BlendLinearRich(ColorData c2, float alpha)
		{
			float a2 = 1 - alpha;
			uint aa = (uint)(a2 * a + alpha * c2.a + 0.5F);
			float k = aa == 0 ? 0 : 255 / (float)aa;
			aa <<= 24;
			uint rr = (uint)((uint)((a2 * r + alpha * c2.r) * k + 0.5F) << 16);
			uint gg = (uint)((uint)((a2 * g + alpha * c2.g) * k + 0.5F) << 8);
			uint bb = (uint)((a2 * b + alpha * c2.b) * k + 0.5F);
			return (int)(aa | rr | gg | bb);
		}

		internal int BlendSmoothRich(ColorData c2, float alpha)
		{
			alpha = _sines[(int)(alpha * 1000 + 0.5F)];
			return BlendLinearRich(c2, alpha);
		}

		internal int BlendSharpRich(ColorData c2, float alpha)
		{
			alpha = _hypers[(int)(alpha * 1000 + 0.5F)];
			return BlendLinearRich(c2, alpha);
		}
	}

	/// <summary>
	/// A reference-counted hit region for one item. It starts at one reference, and the final
	/// Release drops the item and disposes the region, so the spot must not be tested afterwards.
	/// </summary>
	internal class HitTestSpot
	{
		private IGaugeHitTestableItem _item;
		private Region _region;
		private int _refCount = 1;

		internal HitTestSpot(IGaugeHitTestableItem item)
		{
			_item = item;
			_region = new Region();
			_region.MakeEmpty();
		}

		internal Region Region
		{
			get { return _region; }
		}

		internal IGaugeHitTestableItem Item
		{
			get { return _item; }
		}

		internal void AddRef()
		{
			_refCount++;
		}

		internal void Release()
		{
			if (--_refCount <= 0)
			{
				_item = null;
				_region.Dispose();
				_region = null;
			}
		}

		internal bool TestPoint(int x, int y, Graphics g)
		{
			return _region.IsVisible(x, y, g);
		}

		/// <summary>
		/// The path is disposed right after Union because the region keeps its own copy of the
		/// geometry.
		/// </summary>
		internal void AppendEllipse(RectangleD rc)
		{
			GraphicsPath gp = new GraphicsPath();
			gp.AddEllipse(rc.ToRectangleF());
			_region.Union(gp);
			gp.Dispose();
		}

		internal void AppendRegion(Region region)
		{
			_region.Union(region);
		}

		/// <summary>
		/// Clips only what is already in the region; shapes appended afterwards are not clipped.
		/// </summary>
		internal void UpdateClipping(Region clipRegion)
		{
			_region.Intersect(clipRegion);
		}
	}

	/// <summary>
	/// Add writes to whichever list SwitchTo last selected, so SwitchTo must come first. Back and
	/// fore spots are gathered separately and copied into the main list by the Append methods. Each
	/// copy adds a reference, so clearing one list releases only that list's references.
	/// </summary>
	internal class HotSpotList
	{
		private List<HitTestSpot> _spots = new List<HitTestSpot>();
		private List<HitTestSpot> _backSpots = new List<HitTestSpot>();
		private List<HitTestSpot> _foreSpots = new List<HitTestSpot>();
		private List<HitTestSpot> _currentSpots;

		internal HotSpotList() { }

		internal void Add(HitTestSpot spot)
		{
			_currentSpots.Add(spot);
		}

		internal void AppendBackSpots()
		{
			List<HitTestSpot> spots = _backSpots;
			for (int i = 0; i < spots.Count; i++)
			{
				HitTestSpot spot = spots[i];
				_spots.Add(spot);
				spot.AddRef();
			}
		}

		internal void AppendForeSpots()
		{
			List<HitTestSpot> spots = _foreSpots;
			for (int i = 0; i < spots.Count; i++)
			{
				HitTestSpot spot = spots[i];
				_spots.Add(spot);
				spot.AddRef();
			}
		}

		/// <summary>
		/// Searches from the end, so the most recently added matching spot wins where regions
		/// overlap.
		/// </summary>
		internal IGaugeHitTestableItem HitTest(int x, int y, Graphics g)
		{
			List<HitTestSpot> spots = _spots;
			for (int i = spots.Count - 1; i >= 0; i--)
			{
				HitTestSpot spot = spots[i];
				if (spot.Item.IsHitTestable() && spot.TestPoint(x, y, g))
					return spot.Item;
			}
			return null;
		}

		internal HitTestSpot FindItemSpot(IGaugeHitTestableItem item)
		{
			if (item != null)
			{
				List<HitTestSpot> spots = _spots;
				for (int i = spots.Count - 1; i >= 0; i--)
				{
					if (object.ReferenceEquals(spots[i].Item, item))
						return spots[i];
				}
			}
			return null;
		}

		/// <summary>
		/// An unrecognised type leaves no current list, and a following Add fails.
		/// </summary>
		internal void SwitchTo(HotSpotListType listType)
		{
			switch (listType)
			{
				case HotSpotListType.Default:
					_currentSpots = _spots;
					break;

				case HotSpotListType.BackSpots:
					_currentSpots = _backSpots;
					break;

				case HotSpotListType.ForeSpots:
					_currentSpots = _foreSpots;
					break;

				default:
					_currentSpots = null;
					break;
			}
		}

		/// <summary>
		/// Releases each spot once for this list before emptying it; an unrecognised type leaves
		/// spots null.
		/// </summary>
		internal void ClearSpots(HotSpotListType listType)
		{
			List<HitTestSpot> spots = null;
			switch (listType)
			{
				case HotSpotListType.Default:
					spots = _spots;
					break;

				case HotSpotListType.BackSpots:
					spots = _backSpots;
					break;

				case HotSpotListType.ForeSpots:
					spots = _foreSpots;
					break;
			}
			for (int i = 0; i < spots.Count; i++)
				spots[i].Release();
			spots.Clear();
		}
	}

	internal class PointD
	{
		internal double X;
		internal double Y;

		internal PointD() { }

		internal PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		internal double DistanceFrom(PointD p)
		{
			double dx = p.X - X;
			double dy = p.Y - Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		internal PointF ToPointF()
		{
			return new PointF((float)X, (float)Y);
		}
	}

	internal class RectangleD
	{
		internal double X;
		internal double Y;
		internal double Width;
		internal double Height;

		internal RectangleD() { }

		internal RectangleD(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Math.Round rounds halves to even, so an X of 2.5 becomes 2 and 3.5 becomes 4; each
		/// component is rounded separately.
		/// </summary>
		internal Rectangle ToRectangle()
		{
			return new Rectangle((int)Math.Round(X), (int)Math.Round(Y),
				(int)Math.Round(Width), (int)Math.Round(Height));
		}

		internal RectangleF ToRectangleF()
		{
			return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
		}

		/// <summary>
		/// Grows by n on every side: (10,10,20,20) with n = 2 gives (8,8,24,24).
		/// </summary>
		internal RectangleF Inflate(int n)
		{
			return new RectangleF((float)(X - n), (float)(Y - n),
				(float)(Width + n + n), (float)(Height + n + n));
		}
	}

	internal static class GaugeUtil
	{
		private static long _counter = 0;

		internal static void Swap(ref double x, ref double y)
		{
			double z = x;
			x = y;
			y = z;
		}

		/// <summary>
		/// The % operator keeps the sign, so -90 gives -90 before the correction to 270; 720 gives
		/// 0.
		/// </summary>
		internal static double Mod360(double value)
		{
			double angle = value % 360;
			if (angle < 0)
				angle += 360;
			return angle;
		}

		/// <summary>
		/// True as soon as any property not hidden from serialization reports a value worth saving.
		/// </summary>
		internal static bool ShouldSerializeObject(object obj)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
			foreach (PropertyDescriptor pd in properties)
			{
				if (pd.SerializationVisibility != DesignerSerializationVisibility.Hidden)
				{
					if (pd.ShouldSerializeValue(obj))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The array is pinned so the bitmap can read it in place as premultiplied ARGB with a
		/// stride of width*4 bytes; it must hold at least width*height entries. Matching the DPI
		/// avoids rescaling in DrawImage, and the bitmap is disposed before the pin is freed
		/// because it points into the array.
		/// </summary>
		internal static void DrawPixels(Graphics g, int[] pixels, int x, int y, int width, int height)
		{
			GCHandle handle = GCHandle.Alloc(pixels, GCHandleType.Pinned);
			IntPtr memptr = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);
			Bitmap bitmap = new Bitmap(width, height, width << 2, PixelFormat.Format32bppPArgb, memptr);
			bitmap.SetResolution(g.DpiX, g.DpiY);

			g.DrawImage(bitmap, x, y);

			bitmap.Dispose();
			handle.Free();
		}

		/// <summary>
		/// The matrix zeroes red, green and blue and scales alpha by opacity, drawing the image as
		/// a black silhouette; an image with zero width or height draws nothing.
		/// </summary>
		internal static void DrawImageShadow(Graphics g, C1GaugeCustomImage ci, RectangleD rc, double opacity)
		{
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(new ColorMatrix(new float[][] { 
				new float[]{0, 0, 0, 0, 0}, 
				new float[]{0, 0, 0, 0, 0}, 
				new float[]{0, 0, 0, 0, 0}, 
				new float[]{0, 0, 0, (float)opacity, 0}, 
				new float[]{0, 0, 0, 0, 1}}));

			Image image = ci.InnerImage;
			int width = image.Width;
			int height = image.Height;
			if (width > 0 && height > 0)
				g.DrawImage(image, rc.ToRectangle(), 0, 0, width, height, GraphicsUnit.Pixel, attributes);
			attributes.Dispose();
		}

		/// <summary>
		/// GetBuffer can be longer than the data, so only ms.Length bytes are encoded; a null image
		/// gives an empty string.
		/// </summary>
		internal static string ImageToString(Image image)
		{
			string s = string.Empty;
			if (image != null)
			{
				System.IO.MemoryStream ms = new System.IO.MemoryStream();
				image.Save(ms, ImageFormat.Png);
				s = Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length, Base64FormattingOptions.InsertLineBreaks);
			}
			return s;
		}

		/// <summary>
		/// The stream stays open because Image.FromStream needs it for the image's lifetime; null
		/// or empty input returns null.
		/// </summary>
		internal static Image ImageFromString(string s)
		{
			Image img = null;
			if (!string.IsNullOrEmpty(s))
			{
				byte[] buffer = Convert.FromBase64String(s);
				System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer);
				img = Image.FromStream(ms);
			}
			return img;
		}

		/// <summary>
		/// Invariant culture keeps the string form the same on every locale, so ParseColor can read
		/// it back.
		/// </summary>
		internal static string FormatColor(Color color)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
			return converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, color);
		}

		internal static Color ParseColor(string s)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Color));
			return (Color)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
		}

		/// <summary>
		/// First builds an identifier: leading whitespace is skipped, the first kept char must be a
		/// letter or underscore, later ones letters, digits or underscores. Inner whitespace is
		/// dropped and any other char ends the name, so "  my gauge 1!" becomes "mygauge1". Then it
		/// appends 1, 2, … until no site name matches case-insensitively, rescanning from the start
		/// after each bump; with "gauge" and "Gauge1" taken, the result is gauge2.
		/// </summary>
		internal static string CreateUniqueName(System.ComponentModel.IContainer container, string proposedName)
		{
			if (string.IsNullOrEmpty(proposedName))
				return null;

			System.Text.StringBuilder sb = new System.Text.StringBuilder(proposedName.Length);
			int i;
			char ch;
			for (i = 0; i < proposedName.Length; i++)
			{
				ch = proposedName[i];
				if (sb.Length > 0)
				{
					if (char.IsLetterOrDigit(ch) || ch == '_')
						sb.Append(ch);
					else if (!char.IsWhiteSpace(ch))
						break;
				}
				else if (char.IsLetter(ch) || ch == '_')
					sb.Append(ch);
				else if (!char.IsWhiteSpace(ch))
					break;
			}
			if (sb.Length == 0)
				return null;

			proposedName = sb.ToString();
			string name = proposedName;
			int num = 0;
			bool flag;
			do
			{
				flag = false;
				foreach (System.ComponentModel.IComponent c in container.Components)
				{
					if (string.Compare(c.Site.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
					{
						num++;
						name = proposedName + num.ToString();
						flag = true;
						break;
					}
				}
			} while (flag);

			return name;
		}

		/// <summary>
		/// Adds the counter's low 14 bits at bit 48 and its higher bits at the bottom to the
		/// current tick count, so calls within the same tick still differ; counter 1 adds 1
		/// &lt;&lt; 48.
		/// </summary>
		internal static long GenerateViewTag()
		{
			_counter += 1;
			long t1 = DateTime.UtcNow.Ticks;
			long t2 = (_counter & 0x3fff) << 48;
			long t3 = _counter >> 14;
			return t1 + t2 + t3;
		}

		/// <summary>
		/// Lists only filled shapes with non-empty names, face shapes first, then cover shapes.
		/// </summary>
		internal static void AddShapeNames(System.Collections.IList list, ShapeCollection faceShapes, ShapeCollection coverShapes)
		{
			C1GaugeFilledShape s;
			for (int i = 0; i < faceShapes.Count; i++)
			{
				s = faceShapes[i] as C1GaugeFilledShape;
				if (s != null && s.Name.Length > 0)
					list.Add(s.Name);
			}
			for (int i = 0; i < coverShapes.Count; i++)
			{
				s = coverShapes[i] as C1GaugeFilledShape;
				if (s != null && s.Name.Length > 0)
					list.Add(s.Name);
			}
		}

		/// <summary>
		/// Exact, case-sensitive match; a face shape wins over a cover shape with the same name.
		/// </summary>
		internal static C1GaugeFilledShape GetShape(string shapeName, ShapeCollection faceShapes, ShapeCollection coverShapes)
		{
			C1GaugeFilledShape s;
			for (int i = 0; i < faceShapes.Count; i++)
			{
				s = faceShapes[i] as C1GaugeFilledShape;
				if (s != null && s.Name == shapeName)
					return s;
			}
			for (int i = 0; i < coverShapes.Count; i++)
			{
				s = coverShapes[i] as C1GaugeFilledShape;
				if (s != null && s.Name == shapeName)
					return s;
			}
			return null;
		}

		/// <summary>
		/// The element name selects the gauge type, and other elements and non-element nodes are
		/// skipped. Attributes load before child elements, and gauges are added in document order.
		/// </summary>
		internal static void LoadGauges(XmlNode node, GaugeCollection gauges, string subNodeName)
		{
			XmlNode gaugesNode = node.SelectSingleNode(subNodeName);
			if (gaugesNode != null)
			{
				foreach (XmlNode child in gaugesNode.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element)
					{
						C1GaugeBase gauge = null;
						switch (child.Name)
						{
							case "radialGauge":
								gauge = new C1RadialGauge();
								break;
							case "linearGauge":
								gauge = new C1LinearGauge();
								break;
						}
						if (gauge != null)
						{
							gauge.LoadAttributes(child);
							gauge.LoadElements(child);
							gauges.Add(gauge);
						}
					}
				}
			}
		}

		/// <summary>
		/// The element name selects the decorator type; unknown names are skipped, and the rest
		/// load and are added in document order.
		/// </summary>
		internal static void LoadDecorators(XmlNode node, DecoratorCollection decorators, string subNodeName)
		{
			XmlNode decoratorsNode = node.SelectSingleNode(subNodeName);
			if (decoratorsNode != null)
			{
				foreach (XmlNode child in decoratorsNode.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element)
					{
						C1GaugeDecorator decorator = null;
						switch (child.Name)
						{
							case "marks":
								decorator = new C1GaugeMarks();
								break;
							case "labels":
								decorator = new C1GaugeLabels();
								break;
							case "singleMark":
								decorator = new C1GaugeSingleMark();
								break;
							case "singleLabel":
								decorator = new C1GaugeSingleLabel();
								break;
							case "range":
								decorator = new C1GaugeRange();
								break;
						}
						if (decorator != null)
						{
							decorator.Load(child);
							decorators.Add(decorator);
						}
					}
				}
			}
		}

		/// <summary>
		/// The element name selects the shape type; unknown names are skipped, and the rest load
		/// and are added in document order.
		/// </summary>
		internal static void LoadShapes(XmlNode node, ShapeCollection shapes, string subNodeName)
		{
			XmlNode shapesNode = node.SelectSingleNode(subNodeName);
			if (shapesNode != null)
			{
				foreach (XmlNode child in shapesNode.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element)
					{
						C1GaugeBaseShape shape = null;
						switch (child.Name)
						{
							case "caption":
								shape = new C1GaugeCaption();
								break;
							case "ellipse":
								shape = new C1GaugeEllipse();
								break;
							case "image":
								shape = new C1GaugeImage();
								break;
							case "rectangle":
								shape = new C1GaugeRectangle();
								break;
							case "sector":
								shape = new C1GaugeSector();
								break;
							case "segment":
								shape = new C1GaugeSegment();
								break;
						}
						if (shape != null)
						{
							shape.Load(child);
							shapes.Add(shape);
						}
					}
				}
			}
		}
	}
}
