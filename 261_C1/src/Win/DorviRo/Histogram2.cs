/*
 * Bins a sample of doubles into a histogram and draws a normal-density outline. Bins come either
 * from explicit break values, which are sorted and deduplicated, or from a start, a step and a bin
 * count. The first getter that needs counts computes and caches them. In uniform mode that step
 * also builds the edge array, and in both modes it fills the below and above out-of-range tallies.
 * Compute wraps one instance and returns counts, bounds and out-of-range counts in that order.
 * With a positive width, each count is scaled by width divided by its bin's width, so unequal bins
 * compare as densities.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{
	internal class Histogram2
	{
		private readonly double[] _data;
		/// <summary>
		/// Sorted, distinct bin edges: n edges make n-1 bins. In uniform mode they are built by
		/// _countsRegular.
		/// </summary>
		private double[] _breaks;
		private double _start;
		private double _delta;
		private int _nBreaks;
		/// <summary>
		/// Cached bin counts; null until computed or after Reset.
		/// </summary>
		private double[] _counts;
		/// <summary>
		/// Slot 0 counts values below the first edge and slot 1 values at or above the last edge;
		/// both are set as a side effect of counting.
		/// </summary>
		private double[] _overall;
		private double _width = 1.0;
		/// <summary>
		/// These sentinel extremes mean "not yet computed" to GetMinCount and GetMaxCount.
		/// </summary>
		private double _max = double.MinValue;
		private double _min = double.MaxValue;
		private BinMode _mode;

		private Histogram2()
		{
		}

		internal Histogram2(double[] data, double[] breaks, double width)
		{
			this._data = data;
			_setBreaks(breaks);
			this._width = width;
			this._mode = BinMode.Explicit;
		}

		internal Histogram2(double[] data, double start, double delta, int 
			breaks, double width)
		{
			this._data = data;
			this._start = start;
			this._delta = delta;
			this._nBreaks = breaks;
			this._mode = BinMode.Uniform;
			this._width = width;
		}

        public static double[][] Compute(double[] data, double[] breaks, double width)
		{
			Histogram2 histo = new Histogram2(data, breaks, width);
			return new double[][] {histo.GetCounts(), histo.GetBounds(), histo.GetOutOfRangeCounts()
				};
		}

		public static double[][] Compute(double[] data, double start, double 
			delta, int breaks, double width)
		{
			Histogram2 histo = new Histogram2(data, start, delta, breaks, width);
			return new double[][] {histo.GetCounts(), histo.GetBounds(), histo.GetOutOfRangeCounts()
				};
		}

		// recompute - we must start analysis again on new data 
		internal void Reset()
		{
			// Only the counts and the min and max caches are cleared; data, edges and mode stay.
			_counts = null;
			_min = double.MaxValue;
			_max = double.MinValue;
		}

		private void _setBreaks(double[] breaks)
		{
			if (breaks == null)
			{
				_breaks = null;
				return;
			}
			// Sorting a copy leaves the caller's array in its order. E.g. {3, 1, 3, 2} sorts to
			// {1, 2, 3, 3} and compacts to {1, 2, 3}.
			double[] breaksConv = (double[])breaks.Clone();
			Array.Sort(breaksConv);
			int i = 1;
			int j = 0;
			for (; i < breaksConv.Length; i++)
			{
				// j marks the last kept value, and each strictly larger value moves up to j+1.
				if (breaksConv[i] > breaksConv[j])
				{
					if ((++j) != i)
					{
						breaksConv[j] = breaksConv[i];
					}
				}
			}
			if (j != breaksConv.Length - 1)
			{
				_breaks = new double[j + 1];
				Array.Copy(breaksConv, 0, _breaks, 0, j + 1);
			}
			else
			{
				_breaks = breaksConv;
			}
		}

		internal double[] GetBounds()
		{
			// In uniform mode the edges exist only after counting, so counting runs first.
			if (_mode.Equals(BinMode.Uniform) && _counts == null)
			{
				_counts = _countsRegular();
			}
			return _breaks;
		}

		internal double[] GetCounts()
		{
			if (_mode.Equals(BinMode.Uniform))
			{
				if (_counts == null) { _counts = _countsRegular(); }
			}
			else if (_mode.Equals(BinMode.Explicit) && _counts == null)
			{
				_counts = computeDefault();
			}
			return _counts;
		}

		internal double GetLowerBound()
		{
			double[] xvals = GetBounds();
			// With no edges the lower bound is MaxValue and the upper bound is MinValue, an empty
			// range.
			return xvals == null ? double.MaxValue : xvals[0];
		}

		internal double GetUpperBound()
		{
			double[] xvals = GetBounds();
			return xvals == null ? double.MinValue : xvals[xvals.Length - 1];
		}

		internal double GetMinCount()
		{
			// Cached after the first scan; if counts are null, the sentinel is returned unchanged.
			if (_min == double.MaxValue)
			{
				double[] yvals = GetCounts();
				if (yvals != null)
				{
					foreach (double yval in yvals)
					{
						if (yval < _min)
						{
							_min = yval;
						}
					}
				}
			}
			return _min;
		}

		internal double GetMaxCount()
		{
			if (this._max == double.MinValue)
			{
				double[] yvals = GetCounts();
				if (yvals != null)
				{
					foreach (double yval in yvals)
					{
						if (yval > _max)
						{
							_max = yval;
						}
					}
				}
			}
			return this._max;
		}

		internal double[] GetOutOfRangeCounts()
		{
			if (_mode.Equals(BinMode.Uniform))
			{
				if (_counts == null)
				{
					_counts = _countsRegular();
				}
			}
			else if (_mode.Equals(BinMode.Explicit) && _counts == null)
			{
				_counts = computeDefault();
			}
			// Counting fills _overall, so it is forced here; the result is null when there were no
			// data or no edges.
			return this._overall;
		}

		private double[] computeDefault()
		{
			if (_breaks == null || _data == null || _data.Length < 1)
			{
				return null;
			}
			_nBreaks = _breaks.Length - 1;
			double[] counts = new double[_nBreaks];
			_overall = new double[2];
			int i = 0;
			for (; i < _nBreaks; i++)
			{
				counts[i] = 0;
			}
			for (int j = 0, len = _data.Length; j < len; j++)
			{
				double val = _data[j];
				// Bins are closed at their left edge and open at their right.
				if (val < _breaks[0])
				{
					_overall[0]++;
				}
				else if (val >= _breaks[_nBreaks])
				{
					_overall[1]++;
				}
				else
				{
					// binary search for break
					int mn = 0;
					int mx = _nBreaks;
					int pos = _nBreaks / 2;
					// The search keeps breaks[mn] <= val < breaks[mx]. E.g. with edges {0, 1, 2,
					// 3} and value 2.5, pos 1 sets mn to 1, pos 2 sets mn to 2, and the value
					// lands in bin 2.
					while (mx - mn > 1)
					{
						if (val < _breaks[pos])
						{
							mx = pos;
						}
						else
						{
							mn = pos;
						}
						pos = (mn + mx) / 2;
					}
					if (val >= _breaks[mn])
					{
						i = mn;
					}
					else
					{
						i = mx;
					}
					counts[i]++;
				}
			}
			// Counts are scaled to the reference width: width 1 on a bin 2 wide halves its count,
			// so 4 becomes 2. A width of 0 or less keeps raw counts.
			if (_width > 0)
			{
				double step = _width;
				for (i = 0; i < _nBreaks; i++)
				{
					double interval = _breaks[i + 1] - _breaks[i];
					if (step != interval)
					{
						counts[i] *= step / interval;
					}
				}
			}
			return counts;
		}

		// same as computeDefault but breaks are regular 
		private double[] _countsRegular()
		{
			if (_nBreaks < 0 || _data == null || _data.Length < 1)
			{
				return null;
			}
			double[] counts = new double[_nBreaks];
			double delta = this._delta;
			double start = this._start;
			// A negative step is turned around: start 10, step -2 and 3 bins become start 4 and
			// step 2, giving edges {4, 6, 8, 10}.
			if (delta < 0)
			{
				_start = start + _nBreaks * delta;
				delta = -delta;
			}
			_overall = new double[2];
			_breaks = new double[_nBreaks + 1];
			_breaks[0] = _start;
			int i;
			for (i = 1; i <= _nBreaks; i++)
			{
				counts[i - 1] = 0;
				_breaks[i] = _breaks[i - 1] + delta;
			}
			for (int j = 0, dlen = _data.Length; j < dlen; j++)
			{
				// Division gives the bin directly, e.g. value 7 with the edges above gives 1.5 and
				// bin 1; the checks against the stored edges move a value that rounding placed one
				// bin off.
				double pos = ((_data[j] - _start) / delta);
				if (pos < 0)
				{
					if (_data[j] >= _breaks[0])
					{
						counts[0]++;
					}
					else
					{
						_overall[0] += 1.0;
					}
				}
				else if (pos >= _nBreaks)
				{
					if (_data[j] < _breaks[_nBreaks])
					{
						counts[_nBreaks - 1]++;
					}
					else
					{
						_overall[1] += 1.0;
					}
				}
				else
				{
					i = (int)pos;
					if (_data[j] < _breaks[i])
					{
						if (i == 0)
						{
							_overall[0] += 1.0;
						}
						else
						{
							counts[i - 1]++;
						}
					}
					else if (_data[j] >= _breaks[i + 1])
					{
						if (i == _nBreaks - 1)
						{
							_overall[1] += 1.0;
						}
						else
						{
							counts[i + 1]++;
						}
					}
					else
					{
						counts[i]++;
					}
				}
			}
			if (_width > 0)
			{
				double step = _width;
				for (i = 0; i < _nBreaks; i++)
				{
					double interval = _breaks[i + 1] - _breaks[i];
					if (step != interval)
					{
						counts[i] *= step / interval;
					}
				}
			}
			return counts;
		}
		/// <summary>
		/// Draws normal density to given graphics
		/// based on area and mode (bit 1: vertical, bit 2: reversed side)
		/// </summary>
		/// <param name="pen"></param>
		/// <param name="brush"></param>
		/// <param name="graphics"></param>
		/// <param name="rect">area</param>
		/// <param name="symbols"></param>
		/// <param name="mode"></param>
		public static void DrawBellCurve(Pen pen, Brush brush, Graphics graphics, Rectangle rect, bool symbols, int mode)
		{
			if (pen == null && brush == null)
			{
				return;
			}
			// Bit 1 lays the curve along a vertical edge so it bulges horizontally. Bit 2 puts its
			// base on the right or top edge instead of the left or bottom, and the height is
			// negated so it still grows into the rectangle.
			bool right = (mode & 1) != 0;
			bool top = (mode & 2) != 0;

			// normal curve: y = a * exp (-.5 * x*x)
			Point[] points = null;
			int bottom = 0;
			int to = 0;
			int from = 0;
			int t = 0;

			// 2.5 times the standard normal peak (about 0.399) is close to 1, so the peak spans
			// nearly the full depth of the rectangle.
			double a = 2.5 / System.Math.Sqrt(2 * System.Math.PI);
			if (right)
			{
				a *= rect.Width;
				bottom = rect.Height;
				to = top ? rect.Right : rect.Left;
				from = rect.Top;
				t = from + bottom;
				// There is one point per pixel along the base; the first and last points lie on
				// the base, so the filled polygon closes.
				points = new Point[bottom];
				points[0] = new Point(to, from);
				points[bottom - 1] = new Point(to, --t);
			}
			else
			{
				a *= rect.Height;
				bottom = rect.Width;
				to = top ? rect.Top : rect.Bottom;
				from = rect.Left;
				t = from + bottom;
				points = new Point[bottom];
				points[0] = new Point(from, to);
				points[bottom - 1] = new Point(--t, to);
			}
			// Samples run from -4 toward 0 in steps of 8 divided by the base length. Each sample
			// is written to both ends (h forward, w backward), so the outline is mirror-symmetric
			// and reaches its peak in the middle.
			double delta = 8.0 / bottom;
			double y = -4.0;
			int v = 0;
			int h = 1;
			int w = bottom - 2;
			while (t > from)
			{
				y += delta;
				double z = a * System.Math.Exp(-0.5 * y * y);
				if (top)
				{
					z = -z;
				}
				if (right)
				{
					v = to + (int)z;
					points[h] = new Point(v, ++from);
					points[w] = new Point(v, --t);
				}
				else
				{
					v = to - (int)z;
					points[h] = new Point(++from, v);
					points[w] = new Point(--t, v);
				}
				h++;
				w--;
			}
			SmoothingMode smooth = graphics.SmoothingMode;
			// Anti-aliasing is switched on only for this drawing and then restored.
			if (symbols && !smooth.Equals(SmoothingMode.AntiAlias))
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
			}
			if (brush != null)
			{
				graphics.FillPolygon(brush, points);
			}
			if (pen != null)
			{
				graphics.DrawLines(pen, points);
			}
			if (!graphics.SmoothingMode.Equals(smooth))
			{
				graphics.SmoothingMode = smooth;
			}
		}
		/// <summary>
		/// Unset is the value before a constructor chooses Uniform or Explicit.
		/// </summary>
		private enum BinMode
		{
			Unset = 0,
			Uniform = 1,
			Explicit = 2
		}
	}
}
