/*
 * Layout and drawing helpers for the gauges. LayoutBox holds a box in doubles, and ViewportLayout
 * fits it to a pixel size. RadialLayout and LinearLayout each Update by having the gauge viewport
 * lay itself out inside the box returned by IsVisible(). They then derive center and angles, or
 * axis positions, and an integer clip rectangle through ComputeBounds. GaugeColor blends colors
 * linearly or along table-driven curves. HitRegion and HitTester keep reference-counted regions in
 * three lists and find the last-added enabled item under a point, while GaugeUtils gathers angle,
 * pixel-drawing, image and color serialization, naming and XML loading routines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Globalization;
using System.Xml;
using System.Text;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
	#region viewport classes

	internal class LayoutBox
	{
		internal double scale;
		internal double x;
		internal double y;
		internal double width;
		internal double height;

		internal LayoutBox()
		{

		}

		internal bool IsEmpty()
		{
			// Any side below 1e-11 counts as empty, so a collapsed box with tiny rounding residue
			// is treated like zero size.
			return this.width < 1e-11 || this.height < 1e-11;
		}
	}

	internal class ViewportLayout : LayoutBox
	{
		internal ViewportLayout()
		{
		}

		/// <summary>
		/// Sizes the box to pixX by pixY less one pixel each and lets the viewport place itself
		/// inside. Scale is then set to one hundredth of the smaller side. For example, 201 by 101
		/// pixels gives 200 by 100 and, if ComputeLayout leaves those, a scale of 1.0.
		/// </summary>
		internal void Fit(int pixX, int pixY, C1GaugeViewport vp)
		{
			if (pixX > 0)
			{
				--pixX;
			}
			if (pixY > 0)
			{
				--pixY;
			}

			this.width = pixX;
			this.height = pixY;
			this.x = 0.0;
			this.y = 0.0;
			// The same object is passed as both source and target, so the viewport computes its
			// layout from and into this box in place, anchored at 0.5, 0.5.
			vp.ComputeLayout(this, this, 0.5, 0.5);

			this.scale = Math.Min(this.width, this.height);
			this.scale = this.scale * 0.01;
		}
	}

	internal abstract class LayoutBase : LayoutBox
	{
		/// <summary>
		/// Bounds is the integer clip set by ComputeBounds. The two dictionaries hold per-index
		/// lists of doubles, created lazily by GetOuterValues and GetInnerValues and dropped by
		/// Reset.
		/// </summary>
		internal Rectangle bounds = Rectangle.Empty;
		internal Dictionary<int, List<double>> outerValues = new Dictionary<int, List<double>>();
		internal Dictionary<int, List<double>> innerValues = new Dictionary<int, List<double>>();

		protected LayoutBase()
		{

		}

		internal abstract void Update();

		/// <summary>
		/// Intersects the box (x, y, w, h) with this layout's box and with pRect, rounds to whole
		/// pixels, and moves the left and top edges in by one. For example, this box 10,10,100,50,
		/// arguments 0,0,200,200 and pRect 0,0,300,300 give 10,10,100,50, then bounds 11,11,99,49.
		/// </summary>
		internal void ComputeBounds(ViewportLayout pRect, double x, double y, double w, double h)
		{
			// at MaxPoint, add dimensions
			w = Math.Min(x + w, this.x + this.width);
			h = Math.Min(y + h, this.y + this.height);

			// at MinPoint, calculate dimensions
			x = Math.Max(x, this.x);
			y = Math.Max(y, this.y);

			// at MaxPoint, make sure pixel rectangle doesn't exceed image rectangle
			w = Math.Min(w, pRect.x + pRect.width);
			h = Math.Min(h, pRect.y + pRect.height);

			// at MinPoint, make sure pixel rectangle doesn't preceed image rectangle
			x = Math.Max(x, pRect.x);
			y = Math.Max(y, pRect.y);

			// When the boxes do not overlap, the bounds become an empty rectangle and no rounding
			// is done.
			if (w <= x || h <= y)
			{
				this.bounds = Rectangle.Empty;
				return;
			}

			w -= x;
			h -= y;

			// calculate the integer rectangle, rounding to nearest value
			this.bounds.X = (int)Math.Round(x);
			this.bounds.Y = (int)Math.Round(y);
			this.bounds.Width = (int)Math.Round(w);
			this.bounds.Height = (int)Math.Round(h);

			// move the rectangle inwards
			if (this.bounds.Width > 0)
			{
				this.bounds.X += 1;
				this.bounds.Width -= 1;
			}
			if (this.bounds.Height > 0)
			{
				this.bounds.Y += 1;
				this.bounds.Height -= 1;
			}
		}

		internal List<double> GetOuterValues(int index)
		{
			List<double> values = null;
			// A negative index returns null without touching the dictionary. A missing index gets
			// a new empty list, stored for later calls.
			if (index >= 0 && !this.outerValues.TryGetValue(index, out values))
			{
				values = new List<double>();
				this.outerValues.Add(index, values);
			}
			return values;
		}

		internal List<double> GetInnerValues(int index)
		{
			List<double> values = null;
			if (index >= 0 && !this.innerValues.TryGetValue(index, out values))
			{
				values = new List<double>();
				this.innerValues.Add(index, values);
			}
			return values;
		}

		/// <summary>
		/// Every list is copied, so later changes to this layout's lists do not alter the source
		/// dictionaries, and the reverse holds too.
		/// </summary>
		internal void CopyValues(Dictionary<int, List<double>> outer, Dictionary<int, List<double>> inner)
		{
			this.outerValues = new Dictionary<int, List<double>>(outer.Count);
			foreach (int key in outer.Keys)
			{
				this.outerValues.Add(key, new List<double>(outer[key]));
			}
			this.innerValues = new Dictionary<int, List<double>>(inner.Count);
			foreach (int key in inner.Keys)
			{
				this.innerValues.Add(key, new List<double>(inner[key]));
			}
		}

		/// <summary>
		/// The dictionaries are replaced rather than cleared, so lists handed out earlier keep
		/// their contents but are no longer reached through this layout.
		/// </summary>
		internal void Reset()
		{
			this.outerValues = new Dictionary<int, List<double>>();
			this.innerValues = new Dictionary<int, List<double>>();
		}
	}

	internal class RadialLayout : LayoutBase
	{
		internal C1RadialGauge gauge;

		internal double centerX;
		internal double centerY;

		internal double startAngle;
		internal double sweepAngle;
		internal double offAngle;

		internal RadialLayout(C1RadialGauge item)
		{
			this.gauge = item;
		}

		/// <summary>
		/// Clears cached values and lets the viewport lay out inside the box from IsVisible(). The
		/// result becomes a square of side twice the radius around the pointer origin.
		/// </summary>
		internal override void Update()
		{
			this.Reset();

			double pX = this.gauge.PointerOriginX;
			double pY = this.gauge.PointerOriginY;
			ViewportLayout pRect = this.gauge.GaugeContainer.IsVisible();
			this.gauge.Viewport.ComputeLayout(pRect, this, pX, pY);
			double pixX = this.x;
			double pixY = this.y;
			double pixW = this.width;
			double pixH = this.height;
			// The pointer origin is a fraction of the viewport box; for example, PointerOriginX
			// 0.5 with pixX 10 and pixW 200 puts centerX at 110.
			this.centerX = (pX * pixW) + pixX;
			this.centerY = (pY * pixH) + pixY;

			this.scale = Math.Min(pixW, pixH);
			// Radius scales the smaller side of the viewport box. With pixW 200, pixH 100 and
			// Radius 0.8, the radius is 80 pixels, the square is 160 wide, and scale ends as 0.8.
			this.scale = this.scale * this.gauge.Radius;
			this.x = this.centerX - this.scale;
			this.y = this.centerY - this.scale;
			this.width = this.height = this.scale + this.scale;
			this.scale = this.scale * 0.01;

			// The clip intersects the viewport box saved in pixX to pixH with the radial square
			// now held in x, y, width and height.
			this.ComputeBounds(pRect, pixX, pixY, pixW, pixH);

			this.startAngle = this.gauge.StartAngle;
			this.sweepAngle = this.gauge.SweepAngle;
			// Reversing moves the start to the far end and negates the sweep; start -135 with
			// sweep 270 becomes start 135 with sweep -270.
			if (this.gauge.IsReversed)
			{
				this.startAngle += this.sweepAngle;
				this.sweepAngle = -this.sweepAngle;
			}

			// The same 270-degree shift is applied to the start and to the off angle, so both use
			// one reference; a NaN off angle stays NaN. A start of -135 becomes 135.
			this.startAngle += 270;

			this.offAngle = this.gauge.OffAngle;
			if (!double.IsNaN(this.offAngle))
			{
				this.offAngle += 270;
			}
		}
	}

	internal class LinearLayout : LayoutBase
	{
		internal C1LinearGauge gauge;
		internal double origin;
		internal double trackLength;
		internal double startPosition;
		internal double span;
		internal double offValue;
		internal bool isDescending;
		internal bool isFlipped;
		internal bool isVertical;

		internal LinearLayout(C1LinearGauge item)
		{
			this.gauge = item;
		}

		internal override void Update()
		{
			this.Reset();

			double baseX, baseY;
			if (this.gauge.Orientation == C1GaugeOrientation.Vertical)
			{
				// The anchor handed to the viewport is the middle of the base band and of the
				// axis, both as fractions; orientation decides which one is X.
				baseX = (this.gauge.BaseFactor * 0.5) + this.gauge.BaseOrigin;
				baseY = (this.gauge.AxisLength * 0.5) + this.gauge.AxisStart;
				this.isVertical = true;
			}
			else
			{
				baseX = (this.gauge.AxisLength * 0.5) + this.gauge.AxisStart;
				baseY = (this.gauge.BaseFactor * 0.5) + this.gauge.BaseOrigin;
				this.isVertical = false;
			}

			ViewportLayout pRect = this.gauge.GaugeContainer.IsVisible();
			this.gauge.Viewport.ComputeLayout(pRect, this, baseX, baseY);
			double pixX = this.x;
			double pixY = this.y;
			double pixW = this.width;
			double pixH = this.height;

			this.offValue = this.gauge.OffPosition;

			// Scale is the thickness across the axis and origin the cross-axis start; span and
			// startPosition are the length and start along the axis, all in pixels. OffPosition
			// gets the same fraction-to-pixel conversion unless it is NaN.
			if (this.isVertical)
			{
				this.scale = pixW * this.gauge.BaseFactor;
				this.origin = pixW * this.gauge.BaseOrigin + pixX;
				this.span = pixH * this.gauge.AxisLength;
				this.startPosition = (pixH * this.gauge.AxisStart) + pixY;

				if (!double.IsNaN(this.offValue))
				{
					this.offValue = (pixH * this.offValue) + pixY;
				}
			}
			else
			{
				this.scale = pixH * this.gauge.BaseFactor;
				this.origin = pixH * this.gauge.BaseOrigin + pixY;
				this.span = pixW * this.gauge.AxisLength;
				this.startPosition = (pixW * this.gauge.AxisStart) + pixX;
				
				if (!double.IsNaN(this.offValue))
				{
					this.offValue = (pixW * this.offValue) + pixX;
				}
			}

			// For example, horizontal with pixX 0, pixW 400, AxisStart 0.1 and AxisLength 0.8
			// gives startPosition 40 and span 320. Reversed, that becomes startPosition 360 and
			// span -320.
			if (this.gauge.IsReversed)
			{
				this.startPosition += this.span;
				this.span = -this.span;
			}

			// A negative span or negative scale is recorded, then the box is normalized so width
			// and height are positive; the reversed example above yields x 40, width 320.
			this.isDescending = (this.span < 0.0);
			this.isFlipped = (this.scale < 0.0);
			if (this.isVertical)
			{
				this.x = this.origin;
				this.y = this.startPosition;
				this.width = this.scale;
				this.height = this.span;
				if (this.isDescending)
				{
					this.y += this.height;
					this.height = -this.height;
				}
				if (this.isFlipped)
				{
					this.x = this.x + this.width;
					this.width = -this.width;
				}
			}
			else
			{
				this.x = this.startPosition;
				this.y = this.origin;
				this.width = this.span;
				this.height = this.scale;
				if (this.isDescending)
				{
					this.x = this.x + this.width;
					this.width = -this.width;
				}
				if (this.isFlipped)
				{
					this.y += this.height;
					this.height = -this.height;
				}
			}

			// Bounds come from the normalized box before scale drops to hundredths. TrackLength
			// takes the magnitude, so it is non-negative even when isFlipped.
			this.ComputeBounds(pRect, pixX, pixY, pixW, pixH);

			this.scale = this.scale * 0.01;
			this.trackLength = Math.Abs(this.scale);
		}
	}
	#endregion viewport classes

	#region drawing helper classes
	/// <summary>
	/// Holds alpha as 0 to 255 and red, green and blue already multiplied by coef times alpha, plus
	/// a weight for callers. ToArgb rounds the stored channels back into a packed int.
	/// </summary>
	internal class GaugeColor
	{
		internal float weight;
		uint _a;
		float _r;
		float _g;
		float _b;
		private const float coef = 0.0039215686274509803921568627451f;

		internal GaugeColor(Color color, float weight)
		{
			this.weight = weight;
			uint param = (uint)color.ToArgb();
			this._a = param >> 24;
			float localK = coef * this._a;
			this._r = ((param >> 16) & 0xFF) * localK;
			this._g = ((param >> 8) & 0xFF) * localK;
			this._b = (param & 0xFF) * localK;
		}

		internal int ToArgb()
		{
			uint a = this._a << 24;
			uint r = ((uint)(this._r + 0.5f)) << 16;
			uint g = ((uint)(this._g + 0.5f)) << 8;
			uint b = ((uint)(this._b + 0.5f));
			return (int)(a | r | g | b);
		}

		/// <summary>
		/// Picks the curve: Linear mixes directly, Smooth goes through the smooth table, and any
		/// other falloff value uses the wave table.
		/// </summary>
		internal int MixWithFalloff(float length, GaugeColor targetPicker, C1GaugeValueColorFalloff fallOffType)
		{
			if (fallOffType == C1GaugeValueColorFalloff.Linear)
			{
				return this.MixLinear(targetPicker, length);
			}
			if (fallOffType == C1GaugeValueColorFalloff.Smooth)
			{
				return this.MixSmooth(targetPicker, length);
			}
			return this.MixEased(targetPicker, length);
		}

		/// <summary>
		/// Blends each stored channel by length, where 0 returns this color and 1 returns
		/// targetPicker. Adding 0.5 before truncation rounds to nearest.
		/// </summary>
		internal int MixLinear(GaugeColor targetPicker, float length)
		{
			float reverse = 1 - length;
			uint a = ((uint)(reverse * this._a + length * targetPicker._a + 0.5f)) << 24;
			uint r = ((uint)(reverse * this._r + length * targetPicker._r + 0.5f)) << 16;
			uint g = ((uint)(reverse * this._g + length * targetPicker._g + 0.5f)) << 8;
			uint b = ((uint)(reverse * this._b + length * targetPicker._b + 0.5f));
			return (int)(a | r | g | b);
		}

		private static float[] smooth;
		private static float[] wave;

		/// <summary>
		/// Both tables hold 1001 samples for lengths 0 to 1 in steps of 0.001. Smooth follows a
		/// half sine from 0 to 1, flat at both ends. Wave rises steeply to 0.5 at the middle,
		/// levels there, then rises steeply to 1. At index 250, smooth is about 0.146 and wave
		/// about 0.354.
		/// </summary>
		static GaugeColor()
		{
			smooth = new float[1001];
			smooth[0] = 0f;
			for (int i = 1; i < 1000; i++)
			{
				smooth[i] = (float)(Math.Sin((0.001 * i - 0.5) * Math.PI) + 1) * 0.5f;
			}
			smooth[1000] = 1f;

			wave = new float[1001];
			wave[0] = 0f;
			for (int i = 1; i < 500; i++)
			{
				wave[i] = (float)(Math.Sin(Math.PI * 0.001 * i) * 0.5);
			}
			for (int i = 500; i < 1000; i++)
			{
				wave[i] = (float)(Math.Sin((0.001 * i - 1) * Math.PI) * 0.5 + 1);
			}
			wave[1000] = 1;
		}

		internal int MixSmooth(GaugeColor targetPicker, float length)
		{
			// Length is rounded to the nearest thousandth to index the table, so it must lie
			// within 0 to 1 or the index falls outside the array.
			length = smooth[(int)(length * 1000 + 0.5f)];
			return this.MixLinear(targetPicker, length);
		}

		internal int MixEased(GaugeColor targetPicker, float length)
		{
			length = wave[(int) (length * 1000 + 0.5f)];
			return this.MixLinear(targetPicker, length);
		}

		internal int MixUnpremultipliedWithFalloff(float length, GaugeColor targetPicker, C1GaugeValueColorFalloff fallOffType)
		{
			if (fallOffType == C1GaugeValueColorFalloff.Linear)
			{
				return this.MixUnpremultiplied(targetPicker, length);
			}
			if (fallOffType == C1GaugeValueColorFalloff.Smooth)
			{
				return this.MixUnpremultipliedSmooth(targetPicker, length);
			}
			return this.MixUnpremultipliedEased(targetPicker, length);
		}

		/// <summary>
		/// Works like MixLinear, but multiplies the mixed color channels by 255 over the mixed
		/// alpha; a mixed alpha of zero yields zero color channels.
		/// </summary>
		internal int MixUnpremultiplied(GaugeColor targetPicker, float length)
		{
			float reverse = 1 - length;
			uint a = (uint)(reverse * this._a + length * targetPicker._a + 0.5f);
			float k = a == 0 ? 0 : 255 / (float)a;
			a <<= 24;
			uint r = ((uint)((reverse * this._r + length * targetPicker._r) * k + 0.5f)) << 16;
			uint g = ((uint)((reverse * this._g + length * targetPicker._g) * k + 0.5f)) << 8;
			uint b = ((uint)((reverse * this._b + length * targetPicker._b) * k + 0.5f));
			return (int)(a | r | g | b);
		}

		internal int MixUnpremultipliedSmooth(GaugeColor targetPicker, float length)
		{
			length = smooth[(int)(length * 1000 + 0.5f)];
			return this.MixUnpremultiplied(targetPicker, length);
		}

		internal int MixUnpremultipliedEased(GaugeColor targetPicker, float length)
		{
			length = wave[(int)(length * 1000 + 0.5f)];
			return this.MixUnpremultiplied(targetPicker, length);
		}
	}

	/// <summary>
	/// Pairs a hit target with a GDI+ region that starts empty and grows by unions; the region is
	/// shared by a reference count starting at one.
	/// </summary>
	internal class HitRegion
	{
		private IHitTarget _entry;
		private Region _region;
		private int _refCount = 1;

		internal HitRegion(IHitTarget caller)
		{
			this._entry = caller;
			this._region = new Region();
			this._region.MakeEmpty();
		}

		internal Region GetRegion()
		{
			return this._region;
		}

		internal IHitTarget GetOwner()
		{
			return this._entry;
		}

		internal void AddRef()
		{
			this._refCount++;
		}

		/// <summary>
		/// When the last reference goes, the region is disposed and both fields are set to null, so
		/// the object must not be used afterwards.
		/// </summary>
		internal void Release()
		{
			if (--this._refCount <= 0)
			{
				this._entry = null;
				this._region.Dispose();
				this._region = null;
			}
		}

		internal bool IsVisibleAt(int x, int y, Graphics graphics)
		{
			return this._region.IsVisible(x, y, graphics);
		}

		/// <summary>
		/// The temporary path is disposed once its ellipse has been merged into the region.
		/// </summary>
		internal void UnionEllipse(GaugeRect bounds)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(bounds.ToRectangleF());
			this._region.Union(path);
			path.Dispose();
		}

		internal void Union(Region region)
		{
			this._region.Union(region);
		}

		internal void Intersect(Region region)
		{
			this._region.Intersect(region);
		}
	}

	internal class ItemClickHandler
	{
		private IShapeRenderer _renderer;
		private IHitTarget _item;
		internal ItemClickHandler(IShapeRenderer renderer, IHitTarget item)
		{
			this._renderer = renderer;
			this._item = item;
		}

		internal IHitTarget GetItem()
		{
			return this._item;
		}

		/// <summary>
		/// Focus is forwarded only while the item's host is still the renderer captured at
		/// construction and that renderer's host is the given container; otherwise the click is
		/// ignored.
		/// </summary>
		internal void ProcessClick(GaugeContainer2 container)
		{
			IShapeRenderer renderer = this._item.GetHost();
			if (renderer == this._renderer &&
				container == ((IGaugeNode)this._renderer).GetHost())
			{
				renderer.OnFocus(this._item);
			}
		}
	}

	/// <summary>
	/// Keeps three region lists. SetCurrentList chooses the one AddItem appends to, while hit
	/// testing and notifications scan only _gaugeItems.
	/// </summary>
	internal class HitTester
	{
		private List<HitRegion> _table;
		private GaugeContainer2 _grip;
		private List<HitRegion> _gaugeItems = new List<HitRegion>();
		private List<HitRegion> _extenders = new List<HitRegion>();
		private List<HitRegion> _hints = new List<HitRegion>();

		internal HitTester(GaugeContainer2 grip)
		{
			this._grip = grip;
		}

		internal void AddItem(HitRegion desc)
		{
			this._table.Add(desc);
		}

		/// <summary>
		/// Copies the extender regions into _gaugeItems and takes an extra reference for each, so
		/// clearing either list releases only its own reference.
		/// </summary>
		internal void ActivateOverlay()
		{
			List<HitRegion> list = this._extenders;
			for (int i = 0; i < list.Count; i++)
			{
				HitRegion item = list[i];
				this._gaugeItems.Add(item);
				item.AddRef();
			}
		}

		internal void ActivateBackground()
		{
			List<HitRegion> list = this._hints;
			for (int i = 0; i < list.Count; i++)
			{
				HitRegion item = list[i];
				this._gaugeItems.Add(item);
				item.AddRef();
			}
		}

		/// <summary>
		/// Scans from the last-added region backwards, so a later region wins over an earlier one
		/// at the same point. Regions whose owner's NotifyOwner() is false are skipped, and null
		/// means nothing was hit.
		/// </summary>
		internal IHitTarget HitTest(int x, int y, Graphics graphics)
		{
			List<HitRegion> list = this._gaugeItems;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				HitRegion item = list[i];
				if (item.GetOwner().NotifyOwner() && item.IsVisibleAt(x, y, graphics))
				{
					return item.GetOwner();
				}
			}
			return null;
		}

		internal HitRegion FindRegion(IHitTarget entry)
		{
			if (entry != null)
			{
				List<HitRegion> list = this._gaugeItems;
				for (int i = list.Count - 1; i >= 0; i--)
				{
					if (list[i].GetOwner() == entry)
					{
						return list[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Queues a paint for each entry whose NotifyOwner() is true and that has a host, in
		/// reverse list order.
		/// </summary>
		internal void RaiseHitNotifications()
		{
			GaugeContainer2 grip = this._grip;
			List<HitRegion> list = this._gaugeItems;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				IHitTarget entry = list[i].GetOwner();
				if (entry.NotifyOwner())
				{
					IShapeRenderer item = entry.GetHost();
					if (item != null)
					{
						grip.QueuePaint(item, entry, false);
					}
				}
			}
		}

		/// <summary>
		/// An entry is queued only if HitTestable is set and its host is this exact gauge object.
		/// </summary>
		internal void RaiseItemsFor(C1GaugeBase gauge)
		{
			GaugeContainer2 grip = this._grip;
			List<HitRegion> list = this._gaugeItems;
			for (int i = list.Count - 1; i >= 0; i--)
			{
				IHitTarget entry = list[i].GetOwner();
				if (entry.HitTestable)
				{
					IShapeRenderer item = entry.GetHost();
					if (item == gauge)
					{
						grip.QueuePaint(item, entry, false);
					}
				}
			}
		}

		internal void SetCurrentList(GaugeMenuCommand tabType)
		{
			// default(GaugeMenuCommand) selects _gaugeItems, Categorized selects _extenders and
			// Alphabetical selects _hints; any other value leaves no current list.
			if (tabType == default(GaugeMenuCommand))
			{
				this._table = _gaugeItems;
			}
			else if (tabType == GaugeMenuCommand.Categorized)
			{
				this._table = _extenders;
			}
			else if (tabType == GaugeMenuCommand.Alphabetical)
			{
				this._table = _hints;
			}
			else
			{
				this._table = null;
			}
		}

		internal void ClearList(GaugeMenuCommand tabType)
		{
			List<HitRegion> table = null;
			if (tabType == default(GaugeMenuCommand))
			{
				table = this._gaugeItems;
			}
			else if (tabType == GaugeMenuCommand.Categorized)
			{
				table = this._extenders;
			}
			else if (tabType == GaugeMenuCommand.Alphabetical)
			{
				table = this._hints;
			}
			// ensure gauge items are properly removed
			for (int i = 0; i < table.Count; i++)
			{
				table[i].Release();
			}
			table.Clear();
		}
	}


	internal class GaugePoint
	{
		internal double x;
		internal double y;

		internal GaugePoint()
		{

		}

		internal GaugePoint(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// Euclidean distance; from (0,0) to (3,4) gives 5.
		/// </summary>
		internal double DistanceTo(GaugePoint p)
		{
			double dx = p.x - this.x;
			double dy = p.y - this.y;
			return Math.Sqrt((dx * dx) + (dy * dy));
		}

		internal PointF ToPointF()
		{
			return new PointF((float)this.x, (float)this.y);
		}
	}

	internal class GaugeRect
	{
		internal double x;
		internal double y;
		internal double width;
		internal double height;

		internal GaugeRect()
		{
		}

		internal GaugeRect(double x, double y, double w, double h)
		{
			this.x = x;
			this.y = y;
			this.width = w;
			this.height = h;
		}

		/// <summary>
		/// Each field is rounded on its own, so width and height are rounded sizes rather than
		/// rounded edges.
		/// </summary>
		internal Rectangle ToRectangle()
		{
			return new Rectangle((int)Math.Round(this.x), (int)Math.Round(this.y), 
				(int)Math.Round(this.width), (int)Math.Round(this.height));
		}

		internal RectangleF ToRectangleF()
		{
			return new RectangleF((float)this.x, (float)this.y,
				(float)this.width, (float)this.height);
		}

		/// <summary>
		/// Grows the rectangle by grow on every side; grow 2 on 10,10,20,20 gives 8,8,24,24.
		/// </summary>
		internal RectangleF InflateToRectangleF(int grow)
		{
			return new RectangleF((float)(this.x - grow), (float)(this.y - grow),
				(float)(this.width + grow + grow), (float)(this.height + grow + grow));
		}
	}
	#endregion drawing helper classes

	#region miscellaneous classes
	internal static class GaugeUtils
	{
		private static long _persistUID;

		internal static void Swap(ref double first, ref double second)
		{
			double temp = first;
			first = second;
			second = temp;
		}

		/// <summary>
		/// The % operator keeps the sign of the dividend, so negative results get 360 added; -90
		/// gives 270, and both 720 and 360 give 0.
		/// </summary>
		internal static double NormalizeAngle(double angle)
		{
			double result = angle % 360.0;
			if (result < 0.0)
			{
				result += 360.0;
			}
			return result;
		}

		/// <summary>
		/// Returns a value indicating if the object should be serialized
		/// </summary>
		internal static bool HasSerializableProperties(object obj)
		{
			// Returns true as soon as one property is not hidden from serialization and reports a
			// value worth serializing.
			foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(obj))
			{
				if (property.SerializationVisibility != DesignerSerializationVisibility.Hidden &&
					property.ShouldSerializeValue(obj))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Wraps buf without copying as a premultiplied 32-bit bitmap of w by h with a stride of
		/// w*4, so buf must hold at least w*h values. The array stays pinned until the bitmap is
		/// disposed. Matching the bitmap's DPI to the graphics makes DrawImage draw it at its pixel
		/// size.
		/// </summary>
		internal static void DrawPixels(Graphics g, Int32[] buf, int x, int y, int w, int h)
		{
			GCHandle bufHandle = GCHandle.Alloc(buf, GCHandleType.Pinned);
			IntPtr bufPtr = Marshal.UnsafeAddrOfPinnedArrayElement(buf, 0);
			Bitmap bmp = new Bitmap(w, h, w * 4, PixelFormat.Format32bppPArgb, bufPtr);
			bmp.SetResolution(g.DpiX, g.DpiY);
			g.DrawImage(bmp, x, y);
			bmp.Dispose();
			bufHandle.Free();
		}

		internal static void DrawGrayscaleImage(Graphics g, C1GaugeCustomImage objImg, GaugeRect rect, double alpha)
		{
			// ColorMatrix starts as identity. Zeroing the red, green and blue diagonal with no
			// offsets makes every drawn pixel's color channels zero, while alpha is multiplied by
			// the alpha argument.
			ColorMatrix cm = new ColorMatrix();
			cm.Matrix00 = 0.0f;
			cm.Matrix11 = 0.0f;
			cm.Matrix22 = 0.0f;
			cm.Matrix33 = (float)alpha;

			ImageAttributes ia = new ImageAttributes();
			ia.SetColorMatrix(cm);

			Image img = objImg.InnerImage;
			int w = img.Width;
			int h = img.Height;
			// Zero-size images are not drawn, but the attributes are still disposed.
			if (w > 0 && h > 0)
			{
				g.DrawImage(img, rect.ToRectangle(), 0, 0, w, h, GraphicsUnit.Pixel, ia);
			}
			ia.Dispose();
		}

		internal static string EncodeImage(Image img)
		{
			string imgData = string.Empty;
			if (img != null)
			{
				MemoryStream ms = new MemoryStream();
				BinaryFormatter bf = new BinaryFormatter();

				bf.Serialize(ms, img);

				// GetBuffer can be longer than the data written, so only ms.Length bytes are
				// encoded; a null image gives an empty string.
				imgData = Convert.ToBase64String(ms.GetBuffer(), 0,
					(int)ms.Length, Base64FormattingOptions.InsertLineBreaks);
			}
			return imgData;
		}

		internal static Image DecodeImage(string data)
		{
			Image result = null;
			// Null or empty data returns null, and so does a deserialized object that is not an
			// Image.
			if (!string.IsNullOrEmpty(data))
			{
				MemoryStream ms = new MemoryStream(Convert.FromBase64String(data));
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new ImageBinder();

				result = bf.Deserialize(ms) as Image;
			}
			return result;
		}

		/// <summary>
		/// Allows only Bitmap and Metafile, matched by full type name whatever the assembly; any
		/// other type throws SerializationException naming it.
		/// </summary>
		private sealed class ImageBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Bitmap).FullName)
				{
					return typeof(Bitmap);
				}
				if (typeName == typeof(Metafile).FullName)
				{
					return typeof(Metafile);
				}
				throw new SerializationException(typeName);
			}
		}

		internal static string ColorToString(Color color)
		{
			// The invariant culture keeps the text the same on every locale, so StringToColor can
			// read back what ColorToString wrote.
			return TypeDescriptor.GetConverter(typeof(Color)).ConvertToString(null, CultureInfo.InvariantCulture, color);
		}

		internal static Color StringToColor(string str)
		{
			return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(null, CultureInfo.InvariantCulture, str);
		}

		/// <summary>
		/// Generates a name for a new component based
		/// on the name of the object type
		/// </summary>
		internal static string MakeUniqueName(IContainer container, string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
			{
				return null;
			}

			// Extracts an identifier from typeName. Whitespace is skipped, and the first kept
			// character must be a letter or underscore. Later characters may be letters, digits or
			// underscores, and the first other character ends the scan. "Radial Gauge" gives
			// "RadialGauge"; "2Gauge" keeps nothing and returns null.
			StringBuilder sb = new StringBuilder(typeName.Length);
			for (int i = 0; i < typeName.Length; i++)
			{
				char ch = typeName[i];
				if (sb.Length > 0)
				{
					if (Char.IsLetterOrDigit(ch) || ch == '_')
					{
						sb.Append(ch);
					}
					else if (!Char.IsWhiteSpace(ch))
					{
						break;
					}
				}
				else
				{
					if (Char.IsLetter(ch) || ch == '_')
					{
						sb.Append(ch);
					}
					else if (!Char.IsWhiteSpace(ch))
					{
						break;
					}
				}
			}
			if (sb.Length == 0)
			{
				return null;
			}

			typeName = sb.ToString();
			string newType = typeName;
			int suffix = 0;

			// The scan restarts after each collision, comparing site names case-insensitively and
			// raising the numeric suffix. With components "label" and "Label1" present, "Label"
			// becomes "Label2".
			bool found;
			do
			{
				found = false;
				foreach (object obj in container.Components)
				{
					if (string.Compare(((IComponent)obj).Site.Name, newType, StringComparison.OrdinalIgnoreCase) == 0)
					{
						suffix++;
						newType = typeName + suffix.ToString(CultureInfo.InvariantCulture);
						found = true;
						break;
					}
				}
			} while (found);
			return newType;
		}

		internal static long NextUniqueId()
		{
			_persistUID++;
			// Adds three parts: the current UTC tick count, the counter's low 14 bits shifted to
			// bit 48, and the counter's remaining bits shifted down by 14. The first call adds 1
			// shifted left by 48 to the ticks.
			return (DateTime.UtcNow.Ticks) + ((_persistUID & 0x3FFF) << 48) + (_persistUID >> 14);
		}

		/// <summary>
		/// Shapes come before templates. Only filled shapes with a non-empty name are added, and
		/// duplicate names are not filtered.
		/// </summary>
		internal static void CollectShapeNames(IList dest, ShapeCollection shapes, ShapeCollection templates)
		{
			for (int i = 0; i < shapes.Count; i++)
			{
				C1GaugeFilledShape item = shapes[i] as C1GaugeFilledShape;
				if (item != null && item.Name.Length > 0)
					dest.Add(item.Name);
			}
			for (int i = 0; i < templates.Count; i++)
			{
				C1GaugeFilledShape item = templates[i] as C1GaugeFilledShape;
				if (item != null && item.Name.Length > 0)
					dest.Add(item.Name);
			}
		}

		/// <summary>
		/// Shapes are searched before templates, so a shape hides a template of the same name; the
		/// match is case-sensitive.
		/// </summary>
		internal static C1GaugeFilledShape FindShapeByName(string name, ShapeCollection shapes, ShapeCollection templates)
		{
			C1GaugeFilledShape shape;
			for (int i = 0; i < shapes.Count; i++)
			{
				shape = shapes[i] as C1GaugeFilledShape;
				if (shape != null && shape.Name == name)
				{
					return shape;
				}
			}
			for (int i = 0; i < templates.Count; i++)
			{
				shape = templates[i] as C1GaugeFilledShape;
				if (shape != null && shape.Name == name)
				{
					return shape;
				}
			}
			return null;
		}

		/// <summary>
		/// A missing node does nothing, and only element children named radialGauge or linearGauge
		/// create gauges. Each gauge loads its attributes, then its child elements, before it joins
		/// the collection.
		/// </summary>
		internal static void LoadGauges(XmlNode node, GaugeCollection items, string pathToGaugesNode)
		{
			XmlNode gaugesNode = node.SelectSingleNode(pathToGaugesNode);
			if (gaugesNode != null)
			{
				foreach (XmlNode itemNode in gaugesNode.ChildNodes)
				{
					if (itemNode.NodeType == XmlNodeType.Element)
					{
						C1GaugeBase item = null;
						switch (itemNode.Name)
						{
							case "radialGauge":
								item = new C1RadialGauge();
								break;

							case "linearGauge":
								item = new C1LinearGauge();
								break;
						}
						if (item != null)
						{
							item.LoadAttributes(itemNode);
							item.LoadElements(itemNode);
							items.Add(item);
						}
					}
				}
			}
		}
		/// <summary>
		/// Five element names map to decorator types and unknown names are skipped; settings are
		/// loaded before the item is added.
		/// </summary>
		internal static void LoadDecorators(XmlNode node, DecoratorCollection items, string pathToDecoratorsNode)
		{
			XmlNode decoratorsNode = node.SelectSingleNode(pathToDecoratorsNode);
			if (decoratorsNode != null)
			{
				foreach (XmlNode itemNode in decoratorsNode.ChildNodes)
				{
					if (itemNode.NodeType == XmlNodeType.Element)
					{
						C1GaugeDecorator item = null;
						switch (itemNode.Name)
						{
							case "marks":
								item = new C1GaugeMarks();
								break;

							case "labels":
								item = new C1GaugeLabels();
								break;

							case "singleMark":
								item = new C1GaugeSingleMark();
								break;

							case "singleLabel":
								item = new C1GaugeSingleLabel();
								break;

							case "range":
								item = new C1GaugeRange();
								break;
						}
						if (item != null)
						{
							item.LoadSettings(itemNode);
							items.Add(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Six element names map to shape types and unknown names are skipped; each shape loads
		/// from its node before it is added.
		/// </summary>
		internal static void LoadShapes(XmlNode node, ShapeCollection items, string pathToShapesNode)
		{
			XmlNode shapesNode = node.SelectSingleNode(pathToShapesNode);
			if (shapesNode != null)
			{
				foreach (XmlNode itemNode in shapesNode.ChildNodes)
				{
					if (itemNode.NodeType == XmlNodeType.Element)
					{
						C1GaugeBaseShape item = null;
						switch (itemNode.Name)
						{
							case "caption":
								item = new C1GaugeCaption();
								break;

							case "ellipse":
								item = new C1GaugeEllipse();
								break;

							case "image":
								item = new C1GaugeImage();
								break;

							case "rectangle":
								item = new C1GaugeRectangle();
								break;

							case "sector":
								item = new C1GaugeSector();
								break;

							case "segment":
								item = new C1GaugeSegment();
								break;
						}
						if (item != null)
						{
							item.LoadFromNode(itemNode);
							items.Add(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each helper formats a localized message with the given name; the first two throw
		/// ArgumentException, the last ApplicationException.
		/// </summary>
		internal static void ThrowWrongTypeOfValue(string name)
		{
			throw new ArgumentException(string.Format(Strings.Common.WrongTypeOfValue, name));
		}

		internal static void ThrowNotDerivedFromX(string name)
		{
			throw new ArgumentException(string.Format(Strings.Common.NotDerivedFromX, name));
		}

		internal static void ThrowItemAlreadyAdded(string name)
		{
			throw new ApplicationException(string.Format(Strings.Common.ItemAlreadyAdded, name));
		}
	}
	#endregion misellaneous classes
}
