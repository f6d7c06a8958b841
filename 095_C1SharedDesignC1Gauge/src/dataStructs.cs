/*
 * Holds the data objects behind gauge events, layout, color blending and hit testing. The
 * event-argument classes are read-only snapshots built around an item, pointer, decorator or mouse
 * event. The paint-info classes turn the viewport's fractional settings into pixel geometry.
 * ContainerPaintInfo.Update must run before any gauge's Update, because each gauge reads the
 * container's info through Gauge.GaugeContainer.ContainerInfo to clip its bounds. HitTestSpot
 * regions are reference counted and shared between the lists of HotSpotList: SwitchTo chooses the
 * list that Add fills, the Append methods copy back and fore spots into the main list, and
 * ClearSpots releases them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Shared.Design.C1Gauge
{
	//---------------------------------------------------------------
	// FormatLabelEventArgs
	//
	internal class FormatLabelEventArgs : EventArgs
	{
		/// <summary>
		/// The decorator is fixed at construction, and Update rewrites the other three fields, so
		/// one instance can be reused for many labels.
		/// </summary>
		private C1GaugeDecorator _decorator;
		private double _value;
		private double _scaledValue;
		private String _text;

		internal FormatLabelEventArgs(C1GaugeDecorator decorator)
		{
			_decorator = decorator;
		}

		/// <summary>
		/// Stores text exactly as given, so a null here stays null, unlike a null assigned through
		/// the Text setter.
		/// </summary>
		internal void Update(double value, double scaledValue, String text)
		{
			_value = value;
			_scaledValue = scaledValue;
			_text = text;
		}

		public C1GaugeDecorator Decorator
		{
			get
			{
				return _decorator;
			}
		}

		public double Value
		{
			get
			{
				return _value;
			}
		}

		public double ScaledValue
		{
			get
			{
				return _scaledValue;
			}
		}

		public String Text
		{
			get
			{
				return _text;
			}
			// A handler that assigns null gets an empty string instead, so text set through this
			// property never reads back as null.
			set
			{
				if (value == null)
				{
					value = String.Empty;
				}
				_text = value;
			}
		}
	}



	//---------------------------------------------------------------
	// PointerValueChangedEventArgs
	//
	internal class PointerValueChangedEventArgs : EventArgs
	{
		private C1GaugePointer _pointer;
		internal PointerValueChangedEventArgs(C1GaugePointer pointer)
		{
			_pointer = pointer;
		}

		public C1GaugePointer Pointer
		{
			get
			{
				return _pointer;
			}
		}
	}


	//---------------------------------------------------------------
	// DrawFocusEventArgs
	//
	internal class DrawFocusEventArgs : EventArgs
	{
		private Graphics _graphics;
		private Rectangle _focusRect;
		/// <summary>
		/// Starts false because the constructor never sets it; only a handler changes it.
		/// </summary>
		private Boolean _handled;

		internal DrawFocusEventArgs(Graphics graphics, Rectangle focusRect)
		{
			_graphics = graphics;
			_focusRect = focusRect;
		}

		public Graphics Graphics
		{
			get
			{
				return _graphics;
			}
		}

		public Rectangle FocusRectangle
		{
			get
			{
				return _focusRect;
			}
			set
			{
				_focusRect = value;
			}
		}

		public Boolean Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}
	}


	//---------------------------------------------------------------
	// ItemEventArgs
	//
	internal class ItemEventArgs : EventArgs
	{
		private Object _item;
		/// <summary>
		/// The container is captured once from the item's owner interface, so the item must
		/// implement IGaugeElementOwner or the cast throws InvalidCastException.
		/// </summary>
		private GaugeContainer _container;

		internal ItemEventArgs(Object item)
		{
			_item = item;
			_container = ((IGaugeElementOwner)item).GaugeContainer;
		}

		public C1GaugeBase Gauge
		{
			get
			{
				// Read through the interface on every access rather than cached, unlike the
				// container.
				return ((IGaugeElementOwner)_item).Gauge;
			}
		}

		public C1Gauge Container
		{
			get
			{
				// Returns null when the item had no container at construction; otherwise the
				// container's host must be a C1Gauge for the cast to succeed.
				if (_container == null)
				{
					return null;
				}
				return (C1Gauge)_container.Host;
			}
		}

		public Object Item
		{
			get
			{
				return _item;
			}
		}

		public Boolean ItemEnabled
		{
			get
			{
				// Requires the item to also implement IGaugeHitTestableItem.
				return ((IGaugeHitTestableItem)_item).IsHitTestable();
			}
		}

		public Boolean ItemPressed
		{
			get
			{
				// The item counts as pressed only while the left button is down and the
				// container's pressed item is this exact object.
				GaugeContainer container = _container;
				return (container != null && container.LeftButtonPressed
										  && (Object)container.PressedItem == _item);
			}
		}

		public Boolean ItemHot
		{
			get
			{
				// The casts to Object force reference comparison, so no overloaded equality
				// operator is used.
				return (_container != null && ((Object)_container.HoveredItem == _item));
			}
		}
	}


	//---------------------------------------------------------------
	// ItemMouseEventArgs
	//
	internal class ItemMouseEventArgs : ItemEventArgs
	{
		/// <summary>
		/// Every mouse property below forwards to this wrapped argument unchanged.
		/// </summary>
		MouseEventArgs _mea;

		internal ItemMouseEventArgs(Object item, MouseEventArgs mea) : base(item)
		{
			_mea = mea;
		}

		public MouseButtons Button
		{
			get
			{
				return _mea.Button;
			}
		}
		public int Clicks
		{
			get
			{
				return _mea.Clicks;
			}
		}
		public Point Location
		{
			get
			{
				return _mea.Location;
			}
		}
		public int X
		{
			get
			{
				return _mea.X;
			}
		}
		public int Y
		{
			get
			{
				return _mea.Y;
			}
		}
	}



	//---------------------------------------------------------------
	// PointerDragEventArgs
	//
	internal class PointerDragEventArgs : ItemMouseEventArgs
	{
		private double _newValue;

		/// <summary>
		/// The pointer is passed to the base as the item, so the Pointer cast below succeeds for
		/// every instance built here.
		/// </summary>
		internal PointerDragEventArgs(C1GaugePointer pointer, MouseEventArgs mea, double newValue) : base(pointer, mea)
		{
			_newValue = newValue;
		}

		public C1GaugePointer Pointer
		{
			get
			{
				return (C1GaugePointer)Item;
			}
		}
		public double NewValue
		{
			get
			{
				return _newValue;
			}
		}
	}



	//===============================================================
	// ----------------------------------------
	// PaintInfo
	//
	internal class BasePaintInfo
	{
		/// <summary>
		/// K is a unit equal to one hundredth of a reference size, so percentage sizes multiply by
		/// K to get pixels.
		/// </summary>
		internal double K;
		internal double OffsetX;
		internal double OffsetY;
		internal double Width;
		internal double Height;

		internal BasePaintInfo()
		{}

		/// <summary>
		/// The small threshold treats floating rounding residue and negative sizes as empty.
		/// </summary>
		internal Boolean IsEmpty()
		{
			return Width < 1e-11 || Height < 1e-11;
		}
	}

	//---------------------------------------------------------------
	// ----------------------------------------
	// ContainerPaintInfo
	//
	internal class ContainerPaintInfo : BasePaintInfo
	{
		internal ContainerPaintInfo()
		{}

		/// <summary>
		/// Shrinks the size by one pixel, lets the viewport fit the area, then sets K from the
		/// smaller side; a 200 by 100 control gives 199 by 99 before the viewport, and K is 0.99 if
		/// the viewport keeps that size.
		/// </summary>
		internal void Update(int width, int height, C1GaugeViewport viewport)
		{
			// Decrements only positive sizes, so a zero size stays zero rather than becoming
			// negative.
			if (width > 0) --width;
			if (height > 0) --height;
			Width = width;
			Height = height;
			OffsetX = 0;
			OffsetY = 0;
			// Passing the same object as reference and target makes the viewport adjust this info
			// relative to its own full area.
			viewport.UpdatePaintInfo(this, this, 0.5, 0.5);
			K = Width < Height ? Width : Height;
			K *= 0.01;
		}
	}

	//---------------------------------------------------------------
	// ----------------------------------------
	// GaugePaintInfo
	//
	internal abstract class GaugePaintInfo : BasePaintInfo
	{
		/// <summary>
		/// Pixel rectangle clipped to both this info's area and the container's area;
		/// Rectangle.Empty when nothing remains.
		/// </summary>
		internal Rectangle Bounds = Rectangle.Empty;

		/// <summary>
		/// Label and mark positions grouped by sequence number, refilled on each Update.
		/// </summary>
		internal Dictionary<int, List<Double>> Labels = new Dictionary<int, List<Double>>();
		internal Dictionary<int, List<Double>> Marks = new Dictionary<int, List<Double>>();

		protected GaugePaintInfo()
		{}

		internal abstract void Update();

		/// <summary>
		/// Example with no clipping: offset (10.4, 20.6) and size 100 by 50 round to (10, 21, 100,
		/// 50), then the one-pixel inset gives (11, 22, 99, 49).
		/// </summary>
		internal void UpdateBounds(ContainerPaintInfo gci, double offsetX, double offsetY, double width, double height)
		{
			double right = offsetX + width;
			double bottom = offsetY + height;
			if (right > OffsetX + Width) right = OffsetX + Width;
			if (bottom > OffsetY + Height) bottom = OffsetY + Height;
			if (offsetX < OffsetX) offsetX = OffsetX;
			if (offsetY < OffsetY) offsetY = OffsetY;
			if (right > gci.OffsetX + gci.Width) right = gci.OffsetX + gci.Width;
			if (bottom > gci.OffsetY + gci.Height) bottom = gci.OffsetY + gci.Height;
			if (offsetX < gci.OffsetX) offsetX = gci.OffsetX;
			if (offsetY < gci.OffsetY) offsetY = gci.OffsetY;
			// Clipping can leave a zero or inverted span, which yields an empty rectangle.
			if (right <= offsetX || bottom <= offsetY)
			{
				Bounds = Rectangle.Empty;
				return;
			}
			width = right - offsetX;
			height = bottom - offsetY;
			Bounds.X = (int)Math.Round(offsetX);
			Bounds.Y = (int)Math.Round(offsetY);
			Bounds.Width = (int)Math.Round(width);
			Bounds.Height = (int)Math.Round(height);
			// The left and top edges move in by one pixel, but only when that dimension is
			// non-zero.
			if (Bounds.Width > 0)
			{
				++Bounds.X;
				--Bounds.Width;
			}
			if (Bounds.Height > 0)
			{
				++Bounds.Y;
				--Bounds.Height;
			}
		}

		/// <summary>
		/// Creates the list on first request and returns the same list afterwards so callers can
		/// append to it; a negative sequence number returns null without touching the dictionary.
		/// </summary>
		internal List<Double> GetLabels(int sequenceNo)
		{
			List<Double> labels = null;
			if (sequenceNo >= 0 && !Labels.TryGetValue(sequenceNo, out labels))
			{
				labels = new List<Double>();
				Labels.Add(sequenceNo, labels);
			}
			return labels;
		}

		internal List<Double> GetMarks(int sequenceNo)
		{
			List<Double> marks = null;
			if (sequenceNo >= 0 && !Marks.TryGetValue(sequenceNo, out marks))
			{
				marks = new List<Double>();
				Marks.Add(sequenceNo, marks);
			}
			return marks;
		}

		/// <summary>
		/// Copies each list, so later edits to either side do not affect the other; the
		/// dictionaries are replaced rather than cleared.
		/// </summary>
		internal void CopyFrom(Dictionary<int, List<Double>> aLabels, Dictionary<int, List<Double>> aMarks)
		{
			Labels = new Dictionary<int, List<Double>>(aLabels.Count);
			foreach (int sequenceNo in aLabels.Keys)
			{
				Labels.Add(sequenceNo, new List<Double>(aLabels[sequenceNo]));
			}
			Marks = new Dictionary<int, List<Double>>(aMarks.Count);
			foreach (int sequenceNo in aMarks.Keys)
			{
				Marks.Add(sequenceNo, new List<Double>(aMarks[sequenceNo]));
			}
		}

		/// <summary>
		/// Replaces the dictionaries instead of clearing them, so lists handed out earlier keep
		/// their contents.
		/// </summary>
		internal void RenewLabelsAndMarks()
		{
			Labels = new Dictionary<int, List<Double>>();
			Marks = new Dictionary<int, List<Double>>();
		}
	}

	//---------------------------------------------------------------
	// ----------------------------------------
	// RadialGaugePaintInfo
	//
	internal class RadialGaugePaintInfo : GaugePaintInfo
	{
		internal C1RadialGauge Gauge;

		/// <summary>
		/// Pointer origin in pixels, converted from the gauge's fractional origin.
		/// </summary>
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
		/// Example: viewport area 200 by 100 at (0, 0), origin (0.5, 0.5), Radius 0.45 gives PX
		/// 100, PY 50, K 45, a square at (55, 5) with side 90, and finally K 0.45.
		/// </summary>
		internal override void Update()
		{
			RenewLabelsAndMarks();
			double px = Gauge.PointerOriginX;
			double py = Gauge.PointerOriginY;
			ContainerPaintInfo gaugeContainerInfo = Gauge.GaugeContainer.ContainerInfo;
			Gauge.Viewport.UpdatePaintInfo(gaugeContainerInfo, this, px, py);
			// Saved because the fields are overwritten with the pointer square below, while
			// UpdateBounds still needs the viewport area.
			double offsetX = OffsetX;
			double offsetY = OffsetY;
			double width = Width;
			double height = Height;
			PX = px * width + offsetX;
			PY = py * height + offsetY;
			K = width < height ? width : height;
			K *= Gauge.Radius;
			OffsetX = PX - K;
			OffsetY = PY - K;
			Width = Height = K + K;
			K *= 0.01;
			UpdateBounds(gaugeContainerInfo, offsetX, offsetY, width, height);
			StartAngle = Gauge.StartAngle;
			SweepAngle = Gauge.SweepAngle;
			// Reversing moves the start to the far end and negates the sweep, so start 0 and sweep
			// 180 become start 180 and sweep -180, the same arc traced the other way.
			if (Gauge.IsReversed)
			{
				StartAngle += SweepAngle;
				SweepAngle = -SweepAngle;
			}
			// Start and off angle get the same 270 shift so they stay comparable; the sweep is a
			// span and is not shifted.
			StartAngle += 270.0;
			OffAngle = Gauge.OffAngle;
			// A NaN off angle is left as NaN.
			if (!Double.IsNaN(OffAngle))
			{ 
				OffAngle += 270.0;
			}
		}
	}

	//---------------------------------------------------------------
	// ----------------------------------------
	// LinearGaugePaintInfo
	//
	internal class LinearGaugePaintInfo : GaugePaintInfo
	{
		internal C1LinearGauge Gauge;

		/// <summary>
		/// Base is the pixel position of the cross-axis origin; Kabs keeps the magnitude of K
		/// because K can be negative.
		/// </summary>
		internal double Base;
		internal double Kabs;
		internal double AxisStart;
		internal double AxisLength;
		internal double OffPosition;
		internal Boolean XAxisInverted;
		internal Boolean YAxisInverted;
		internal Boolean IsVertical;

		internal LinearGaugePaintInfo(C1LinearGauge gauge)
		{
			Gauge = gauge;
		}

		internal override void Update()
		{
			RenewLabelsAndMarks();
			double x, y;
			// The viewport reference point is the center of the configured band: cross-axis center
			// BaseOrigin plus half BaseFactor, and axis center AxisStart plus half AxisLength,
			// swapped for vertical.
			if (Gauge.Orientation == C1GaugeOrientation.Vertical)
			{
				x = Gauge.BaseFactor * 0.5 + Gauge.BaseOrigin;
				y = Gauge.AxisLength * 0.5 + Gauge.AxisStart;
				IsVertical = true;
			}
			else
			{
				x = Gauge.AxisLength * 0.5 + Gauge.AxisStart;
				y = Gauge.BaseFactor * 0.5 + Gauge.BaseOrigin;
				IsVertical = false;
			}
			ContainerPaintInfo gaugeContainerInfo = Gauge.GaugeContainer.ContainerInfo;
			Gauge.Viewport.UpdatePaintInfo(gaugeContainerInfo, this, x, y);
			double offsetX = OffsetX;
			double offsetY = OffsetY;
			double width = Width;
			double height = Height;
			OffPosition = Gauge.OffPosition;
			// Example, horizontal, area 300 by 100 at (0, 0), BaseFactor 0.5, BaseOrigin 0.25,
			// AxisLength 0.8, AxisStart 0.1: K is 50, Base 25, AxisLength 240, AxisStart 30.
			if (IsVertical)
			{
				K = width * Gauge.BaseFactor;
				Base = width * Gauge.BaseOrigin + offsetX;
				AxisLength = height * Gauge.AxisLength;
				AxisStart = height * Gauge.AxisStart + offsetY;
				if (!Double.IsNaN(OffPosition))
				{
					OffPosition = height * OffPosition + offsetY;
				}
			}
			else
			{
				K = height * Gauge.BaseFactor;
				Base = height * Gauge.BaseOrigin + offsetY;
				AxisLength = width * Gauge.AxisLength;
				AxisStart = width * Gauge.AxisStart + offsetX;
				if (!Double.IsNaN(OffPosition))
				{
					OffPosition = width * OffPosition + offsetX;
				}
			}
			// Continuing the example, reversing gives AxisStart 270 and AxisLength -240.
			if (Gauge.IsReversed)
			{
				AxisStart += AxisLength;
				AxisLength = -AxisLength;
			}
			// XAxisInverted always refers to the value axis and YAxisInverted to the cross axis,
			// whatever the orientation; K is negative when BaseFactor is.
			XAxisInverted = AxisLength < 0;
			YAxisInverted = K < 0;
			// A negative extent is flipped so the box keeps its top-left corner and a non-negative
			// size; in the reversed example OffsetX becomes 30 and Width 240.
			if (IsVertical)
			{
				OffsetX = Base;
				OffsetY = AxisStart;
				Width = K;
				Height = AxisLength;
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
			// Bounds come from the saved viewport area; K is scaled only afterwards, so the box
			// above uses the unscaled pixel value.
			UpdateBounds(gaugeContainerInfo, offsetX, offsetY, width, height);
			K *= 0.01;
			Kabs = Math.Abs(K);
		}
	}


	//===============================================================
	// ColorData
	//
	internal class ColorData
	{
		internal float value;
		/// <summary>
		/// The color channels are stored premultiplied by alpha as floats, while a keeps the raw 0
		/// to 255 alpha.
		/// </summary>
		private uint a;
		private float r;
		private float g;
		private float b;

		private const float n1d255 = 1f / 255;
		private static float[] _sines;
		private static float[] _hypers;

		/// <summary>
		/// Both tables sample [0,1] in steps of 0.001 with exact 0 and 1 at the ends: _sines is
		/// flat near the ends and steep in the middle, while _hypers is steep near the ends and
		/// flat around 0.5.
		/// </summary>
		static ColorData()
		{
			_sines = new float[1001];
			_sines[0] = 0.0f;
			for (int i = 1; i < 1000; ++i)
			{
				_sines[i] = (float)((Math.Sin((i * 0.001 - 0.5) * Math.PI) + 1.0) * 0.5);
			}
			_sines[1000] = 1.0f;
			_hypers = new float[1001];
			_hypers[0] = 0.0f;
			for (int i = 1; i < 500; ++i)
			{
				_hypers[i] = (float)(Math.Sin(i * 0.001 * Math.PI) * 0.5);
			}
			for (int i = 500; i < 1000; ++i)
			{
				_hypers[i] = (float)(Math.Sin((i * 0.001 - 1.0) * Math.PI) * 0.5 + 1.0);
			}
			_hypers[1000] = 1.0f;
		}

		internal ColorData(Color c, float v)
		{
			value = v;
			// The uint cast makes the shifts logical; for red with alpha 128, m is about 0.502 and
			// r becomes 128.
			uint rgb = (uint)c.ToArgb();
			a = rgb >> 24;
			float m = n1d255 * a;
			r = ((rgb >> 16) & 0xFF) * m;
			g = ((rgb >> 8) & 0xFF) * m;
			b = (rgb & 0xFF) * m;
		}

		internal int Color
		{
			get
			{
				// Packs the raw alpha with the premultiplied channels rounded by adding 0.5, so
				// the alpha-128 red above comes back with red 128, not 255.
				return (int)((a << 24) | ((uint)(r + 0.5f) << 16) | ((uint)(g + 0.5f) << 8) | ((uint)(b + 0.5f)));
			}
		}

		/// <summary>
		/// Alpha is the fraction toward c2, where 0 gives this color and 1 gives c2; any falloff
		/// other than Linear or Smooth uses the sharp curve.
		/// </summary>
		internal int Blend(float alpha, ColorData c2, C1GaugeValueColorFalloff fallOff)
		{
			if (fallOff == C1GaugeValueColorFalloff.Linear)
			{
				return BlendLinear(c2, alpha);
			}
			else if (fallOff == C1GaugeValueColorFalloff.Smooth)
			{
				return BlendSmooth(c2, alpha);
			}
			return BlendSharp(c2, alpha);
		}

		/// <summary>
		/// Each channel is interpolated and rounded; with alpha 0.25, alphas 255 and 55 blend to
		/// 205.
		/// </summary>
		internal int BlendLinear(ColorData c2, float alpha)
		{
			float beta = 1 - alpha;
			uint na = (uint)(beta * a + alpha * c2.a + 0.5f) << 24;
			uint nr = (uint)(beta * r + alpha * c2.r + 0.5f) << 16;
			uint ng = (uint)(beta * g + alpha * c2.g + 0.5f) << 8;
			uint nb = (uint)(beta * b + alpha * c2.b + 0.5f);
			return (int)(na | nr | ng | nb);
		}

		internal int BlendSmooth(ColorData c2, float alpha)
		{
			// Alpha is rounded to the nearest of the 1001 table entries, so it must lie in [0, 1]
			// or the index is out of range.
			alpha = _sines[(int)(alpha * 1000.0f + 0.5f)];
			return BlendLinear(c2, alpha);
		}

		internal int BlendSharp(ColorData c2, float alpha)
		{
			// Same indexing rule as the smooth curve, using the table that is flat around the half
			// mix.
			alpha = _hypers[(int)(alpha * 1000.0f + 0.5f)];
			return BlendLinear(c2, alpha);
		}

		internal int BlendRich(float alpha, ColorData c2, C1GaugeValueColorFalloff fallOff)
		{
			if (fallOff == C1GaugeValueColorFalloff.Linear)
			{
				return BlendLinearRich(c2, alpha);
			}
			else if (fallOff == C1GaugeValueColorFalloff.Smooth)
			{
				return BlendSmoothRich(c2, alpha);
			}
			return BlendSharpRich(c2, alpha);
		}

		/// <summary>
		/// Blends the premultiplied values, then scales by 255 over the blended alpha to return
		/// straight color; two alpha-128 reds give blended red 128, and k of 255/128 restores 255.
		/// A zero alpha sets k to 0, so the color is black instead of dividing by zero.
		/// </summary>
		internal int BlendLinearRich(ColorData c2, float alpha)
		{
			float beta = 1 - alpha;
			uint na = (uint)(beta * a + alpha * c2.a + 0.5f);
			float k = (na == 0) ? 0f : (255f / na);
			na <<= 24;
			uint nr = (uint)((beta * r + alpha * c2.r) * k + 0.5f) << 16;
			uint ng = (uint)((beta * g + alpha * c2.g) * k + 0.5f) << 8;
			uint nb = (uint)((beta * b + alpha * c2.b) * k + 0.5f);
			return (int)(na | nr | ng | nb);
		}

		internal int BlendSmoothRich(ColorData c2, float alpha)
		{
			alpha = _sines[(int)(alpha * 1000.0f + 0.5f)];
			return BlendLinearRich(c2, alpha);
		}

		internal int BlendSharpRich(ColorData c2, float alpha)
		{
			alpha = _hypers[(int)(alpha * 1000.0f + 0.5f)];
			return BlendLinearRich(c2, alpha);
		}
	}


	//===============================================================
	// HitTestSpot
	//
	internal class HitTestSpot
	{
		/// <summary>
		/// The count starts at 1 for the creator; each list that copies the spot adds one.
		/// </summary>
		private IGaugeHitTestableItem _item;
		private Region _region;
		private int _refCount = 1;

		internal HitTestSpot(IGaugeHitTestableItem item)
		{
			_item = item;
			// The region starts empty and grows only through the Append methods.
			_region = new Region();
			_region.MakeEmpty();
		}

		internal Region Region
		{
			get
			{
				return _region;
			}
		}

		internal IGaugeHitTestableItem Item
		{
			get
			{
				return _item;
			}
		}

		internal void AddRef()
		{
			_refCount++;
		}

		/// <summary>
		/// On the last release the region is disposed and the item cleared, so the spot must not be
		/// used afterwards.
		/// </summary>
		internal void Release()
		{
			if (--_refCount <= 0)
			{
				_item = null;
				_region.Dispose();
				_region = null;
			}
		}

		/// <summary>
		/// The Graphics is passed so IsVisible can apply that surface's settings to the point test.
		/// </summary>
		internal Boolean TestPoint(int x, int y, Graphics g)
		{
			return (_region.IsVisible(x, y, g));
		}

		/// <summary>
		/// The temporary path is disposed right after the union, since the region keeps its own
		/// geometry.
		/// </summary>
		internal void AppendEllipse(RectangleD rc)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(rc.ToRectangleF());
			_region.Union(path);
			path.Dispose();
		}

		internal void AppendRegion(Region region)
		{
			_region.Union(region);
		}

		/// <summary>
		/// Trims the region to the clip, so points outside the visible area no longer hit this
		/// spot.
		/// </summary>
		internal void UpdateClipping(Region clipRegion)
		{
			_region.Intersect(clipRegion);
		}
	}


	//===============================================================
	// WaitingItem
	//
	internal class WaitingItem
	{
		/// <summary>
		/// Records the owner at queue time so FireEvent can detect that the item has since moved.
		/// </summary>
		private IFaceCoverOwner _owner;
		private IGaugeHitTestableItem _item;

		internal WaitingItem(IFaceCoverOwner owner, IGaugeHitTestableItem item)
		{
			_owner = owner;
			_item = item;
		}

		internal IGaugeHitTestableItem Item
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Raises the event only if the item still belongs to the recorded owner and that owner
		/// still sits in the given container; otherwise the event is dropped.
		/// </summary>
		internal void FireEvent(GaugeContainer container)
		{
			IFaceCoverOwner owner = _item.GetOwner();
			if ((Object)owner == (Object)_owner && (Object)container == (Object)_owner.GaugeContainer)
			{
				owner.RaiseItemStateChanged(_item);
			}
		}
	}


	//===============================================================
	// HotSpotList
	//
	internal class HotSpotList
	{
		/// <summary>
		/// _spots is the list HitTest searches; back and fore spots are kept apart and copied in,
		/// and _currentSpots is the target of Add chosen by SwitchTo.
		/// </summary>
		private List<HitTestSpot> _spots = new List<HitTestSpot>();
		private List<HitTestSpot> _currentSpots;
		private List<HitTestSpot> _backSpots = new List<HitTestSpot>();
		private List<HitTestSpot> _foreSpots = new List<HitTestSpot>();
		private GaugeContainer _container;

		internal HotSpotList(GaugeContainer container)
		{
			_container = container;
		}

		/// <summary>
		/// SwitchTo must first select a named list, or _currentSpots is null and this throws; no
		/// reference is added, so the list takes over the creator's count.
		/// </summary>
		internal void Add(HitTestSpot spot)
		{
			_currentSpots.Add(spot);
		}

		/// <summary>
		/// Each copy adds a reference, so clearing one list does not dispose a spot still held by
		/// the other; because HitTest scans from the end, spots appended later take precedence.
		/// </summary>
		internal void AppendBackSpots()
		{
			List<HitTestSpot> backSpots = this._backSpots;
			for (int i = 0; i < backSpots.Count; i++)
			{
				HitTestSpot spot = backSpots[i];
				this._spots.Add(spot);
				spot.AddRef();
			}
		}

		internal void AppendForeSpots()
		{
			List<HitTestSpot> foreSpots = this._foreSpots;
			for (int i = 0; i < foreSpots.Count; i++)
			{
				HitTestSpot spot = foreSpots[i];
				_spots.Add(spot);
				spot.AddRef();
			}
		}

		/// <summary>
		/// Scans from last to first and returns the first hit-testable spot containing the point,
		/// or null if none does.
		/// </summary>
		internal IGaugeHitTestableItem HitTest(int x, int y, Graphics g)
		{
			List<HitTestSpot> spots = _spots;
			for (int i = spots.Count - 1; i >= 0; --i)
			{
				HitTestSpot spot = spots[i];
				if (spot.Item.IsHitTestable() && spot.TestPoint(x, y, g))
				{
					return spot.Item;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches by reference and returns the last matching spot; a null item returns null at
		/// once.
		/// </summary>
		internal HitTestSpot FindItemSpot(IGaugeHitTestableItem item)
		{
			if (item != null)
			{
				List<HitTestSpot> spots = _spots;
				for (int i = spots.Count - 1; i >= 0; --i)
				{
					if ((Object)spots[i].Item == (Object)item)
					{
						return spots[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Queues a state change for every hit-testable item that has an owner.
		/// </summary>
		internal void OnEnabledChanged()
		{
			GaugeContainer container = this._container;
			List<HitTestSpot> spots = this._spots;
			for (int i = spots.Count - 1; i >= 0; --i)
			{
				IGaugeHitTestableItem item = spots[i].Item;
				if (item.IsHitTestable())
				{
					IFaceCoverOwner owner = item.GetOwner();
					if (owner != null)
					{
						container.AppendToStateList(owner, item, false);
					}
				}
			}
		}

		/// <summary>
		/// Filters by owner reference to the given gauge and checks the HitTestable property rather
		/// than calling IsHitTestable.
		/// </summary>
		internal void OnEnabledChanged(C1GaugeBase gauge)
		{
			GaugeContainer container = this._container;
			List<HitTestSpot> spots = this._spots;
			for (int i = spots.Count - 1; i >= 0; --i)
			{
				IGaugeHitTestableItem item = spots[i].Item;
				if (item.HitTestable)
				{
					IFaceCoverOwner owner = item.GetOwner();
					if ((Object)owner == (Object)gauge)
					{
						container.AppendToStateList(owner, item, false);
					}
				}
			}
		}

		/// <summary>
		/// Any other list type sets the target to null, so Add fails until a named list is chosen
		/// again.
		/// </summary>
		internal void SwitchTo(HotSpotListType listType)
		{
			if (listType == HotSpotListType.Spots)
			{
				_currentSpots = _spots;
			}
			else if (listType == HotSpotListType.BackSpots)
			{
				_currentSpots = _backSpots;
			}
			else if (listType == HotSpotListType.ForeSpots)
			{
				_currentSpots = _foreSpots;
			}
			else
			{
				_currentSpots = null;
			}
		}

		/// <summary>
		/// Releases this list's reference on each spot before emptying it; listType must name one
		/// of the three lists, or spots stays null and the loop throws.
		/// </summary>
		internal void ClearSpots(HotSpotListType listType)
		{
			List<HitTestSpot> spots = null;
			if (listType == HotSpotListType.Spots)
			{
				spots = _spots;
			}
			else if (listType == HotSpotListType.BackSpots)
			{
				spots = _backSpots;
			}
			else if (listType == HotSpotListType.ForeSpots)
			{
				spots = _foreSpots;
			}
			for (int i = 0; i < spots.Count; i++)
			{
				spots[i].Release();
			}
			spots.Clear();
		}
	}


	//===============================================================
	// PointD
	//
	internal class PointD
	{
		/// <summary>
		/// A mutable reference type, so copies share state; assign new instances when independence
		/// matters.
		/// </summary>
		internal double X;
		internal double Y;

		internal PointD() {}
		internal PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Euclidean distance, symmetric in the two points.
		/// </summary>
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


	//===============================================================
	// RectangleD
	//
	internal class RectangleD
	{
		internal double X;
		internal double Y;
		internal double Width;
		internal double Height;

		internal RectangleD() {}
		internal RectangleD(double x, double y, double width, double height)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Each field is rounded on its own, so the rounded right edge can differ from rounding X
		/// plus Width: X 0.5 and Width 0.5 give 0 and 0 under banker's rounding, although the true
		/// right edge 1.0 rounds to 1.
		/// </summary>
		internal Rectangle ToRectangle()
		{
			return new Rectangle((int)Math.Round(X),
			                     (int)Math.Round(Y),
			                     (int)Math.Round(Width),
			                     (int)Math.Round(Height));
		}

		internal RectangleF ToRectangleF()
		{
			return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
		}

		/// <summary>
		/// Returns a new rectangle grown by n on every side and leaves this one unchanged; n of 2
		/// turns (10, 10, 20, 20) into (8, 8, 24, 24).
		/// </summary>
		internal RectangleF Inflate(int n)
		{
			return new RectangleF((float)(X - n), (float)(Y - n), (float)(Width + n + n), (float)(Height + n + n));
		}
	}
}
