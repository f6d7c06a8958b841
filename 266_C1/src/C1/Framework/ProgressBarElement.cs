using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// The <see cref="ProgressBarElement"/> control displays a rectangular progress bar.
	/// </summary>
	public class ProgressBarElement : Element
	{
		/// <summary>
		/// Range rule kept by the setters: _min &lt;= _val &lt;= _max.
		/// </summary>
		private int _val, _min, _max;
		private Style _pgrSt;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressBarElement"/> class.
		/// </summary>
		/// <param name="style">The element's <see cref="Style"/>.</param>
		public ProgressBarElement(Style style)
			: base(style)
		{
			_val = _min = 0;
			_max = 100;
			// Default size is 100 by 18 pixels.
			SetSize(100, 18);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressBarElement"/> class.
		/// </summary>
		public ProgressBarElement() :
			this(null)
		{
		}

		#region ** properties

		/// <summary>
		/// Gets or sets the lower bound of the range this element is working with.
		/// </summary>
		public int Minimum
		{
			get { return _min; }
			set
			{
				// Minimum is capped at Maximum, and Value is raised to Minimum if needed;
				// lowering Maximum likewise lowers Value.
				value = Math.Min(value, _max);
				if (value != _min)
				{
					_min = value;
					_val = Math.Max(_val, _min);
					SetDirty();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the upper bound of the range this element is working with.
		/// </summary>
		public int Maximum
		{
			get { return _max; }
			set
			{
				// Maximum cannot go below Minimum.
				value = Math.Max(value, _min);
				if (value != _max)
				{
					_max = value;
					_val = Math.Min(_val, _max);
					SetDirty();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the current value of the element, between the
		/// lower and the upper bounds.
		/// </summary>
		public int Value
		{
			get { return _val; }
			set
			{
				// Value is clamped into [Minimum, Maximum]; for example 150 with range 0..100
				// becomes 100.
				value = Math.Min(_max, Math.Max(value, _min));
				if (value != _val)
				{
					_val = value;
					SetDirty();
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets or sets the element's progress bar style.
		/// </summary>
		public Style ProgressStyle
		{
			get { return _pgrSt; }
			set
			{
				if (_pgrSt != value)
				{
					_pgrSt = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region ** overrides

		/// <summary>
		/// This method is overridden to take care about progress bar
		/// values.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> object used to draw. </param>        
		/// <param name="r">The <see cref="System.Drawing.Rectangle"/> object that represents the content area.</param>
		public override void Render(Graphics g, Rectangle r)
		{
			// draw external and internal borders
			if (Style != null)
			{
				var rs = RenderStyle;
				RenderContent(RenderStyle, g, null, r);
				r = rs.Deflate(r);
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
				// Two-pixel inset keeps the fill inside the drawn border.
				r.Inflate(-2, -2);
			}

			// get and apply horizontal percentage portion
			int dx = Convert.ToInt32(r.Width * GetPercentDone());
			if (this.RightToLeft)
			{
				// In right-to-left mode the fill grows from the right edge.
				r.X += r.Width - dx;
			}

			r.Width = dx;
			if (r.Width > 0 && r.Height > 0)
			{
				// render progress bar with custom ProgressStyle if any
				if (ProgressStyle != null)
				{
					ProgressStyle.RightToLeft = this.RightToLeft;
					RenderContent(ProgressStyle, g, null, r);
				}
					// or with XP theme progress style if RenderWithVisualStyles is true
				else if (Application.RenderWithVisualStyles)
				{
					ProgressBarRenderer.DrawHorizontalChunks(g, r);
				}
					// or simply fill rectangle with progress bar backcolor
				else
				{
					g.FillRectangle(SystemBrushes.ControlDark, r);
				}
			}
		}
		/// <summary>
		/// Returns a float number between 0 and 1.0 showing the <see cref="ProgressBarElement"/> percentage done. 
		/// </summary>
		/// <returns>Value between 0 and 1 or 0 for incorrect <see cref="ProgressBarElement"/> configuration.</returns>        
		protected float GetPercentDone()
		{
			if (_max > _min)
				return ((float)(_val - _min)) / ((float)(_max - _min));
			return 0;
		}

		#endregion
	}
}
