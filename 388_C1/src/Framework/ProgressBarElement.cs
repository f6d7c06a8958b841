/*
 * Draws a horizontal progress bar whose filled width is the fraction of Value between Minimum and
 * Maximum. The setters keep Minimum <= Value <= Maximum by clamping the incoming number and
 * pulling Value into range, then mark the element dirty and repaint it. Render draws the track
 * with Style, or else with visual styles or a pushed button, shrinks the rectangle, and fills the
 * scaled part with ProgressStyle, visual-style chunks or a dark system brush.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	// Displays a ProgressBar.
	internal class ProgressBarElement : Element
	{
		// members
		private int _value, _min, _max;
		private Style _progressStyle;

		#region Constructor

		public ProgressBarElement(Style style)
			: base(style)
		{
			_value = _min = 0;
			_max = 100;
			SetSize(100, 18);
		}

		public ProgressBarElement()
			: this(null)
		{
		}

		#endregion

		#region Object Model

		// minimum value
		public int Minimum
		{
			get { return _min; }
			set
			{
				// keep valid
				value = Math.Min(value, _max);

				// update
				if (_min != value)
				{
					// Value is dragged along: raising Minimum from 0 to 30 while Value is 10
					// leaves Value at 30.
					_min = value;
					_value = Math.Max(_value, _min);
					SetDirty();
					Invalidate();
				}
			}
		}

		// maximum value
		public int Maximum
		{
			get { return _max; }
			set
			{
				// invalid?
				value = Math.Max(value, _min);

				// update
				if (_max != value)
				{
					_max = value;
					// Lowering Maximum below Value pulls Value down: Maximum 100 to 40 with Value
					// 70 leaves Value at 40.
					_value = Math.Min(_value, _max);
					SetDirty();
					Invalidate();
				}
			}
		}

		// current value
		public int Value
		{
			get { return _value; }
			set
			{
				// invalid?
				value = Math.Min(_max, Math.Max(value, _min));
				if (value != _value)
				{
					_value = value;
					SetDirty();
					Invalidate();
				}
			}
		}

		// chunks style
		public Style ProgressStyle
		{
			get { return _progressStyle; }
			set
			{
				if (_progressStyle != value)
				{
					_progressStyle = value;
					Invalidate();
				}
			}
		}

		#endregion

		#region Render

		public override void Render(Graphics g, Rectangle r)
		{
			// render background and deflate for chunks
			if (Style != null)
			{
				Style.Render(g, this, null, r);
				r = Style.Deflate(r);
			}
			else
			{
				if (Application.RenderWithVisualStyles)
				{
					ProgressBarRenderer.DrawHorizontalBar(g, r);
				}
				else
				{
					ControlPaint.DrawButton(g, r, ButtonState.Pushed);
				}
				// Keeps the chunks two pixels inside the drawn track on every side.
				r.Inflate(-2, -2);
			}

			// calculate width of chunks
			r.Width = Convert.ToInt32(r.Width * GetPercentDone());

			// render chunks
			if (r.Width > 0 && r.Height > 0)
			{
				if (ProgressStyle != null)
				{
					ProgressStyle.Render(g, this, null, r);
				}
				else if (Application.RenderWithVisualStyles)
				{
					ProgressBarRenderer.DrawHorizontalChunks(g, r);
				}
				else
				{
					g.FillRectangle(SystemBrushes.ControlDark, r);
				}
			}
		}

		#endregion

		#region Implementation

		protected float GetPercentDone()
		{
			// An empty range gives 0 instead of dividing by zero; min 20, max 120, value 70 gives
			// 50 / 100 = 0.5.
			return _max > _min
				? (float)(_value - _min) / (_max - _min)
				: 0;
		}

		#endregion
	}
}
