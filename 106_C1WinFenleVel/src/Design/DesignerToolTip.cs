/*
 * Shows a tooltip painted directly on the behavior service's adorner window. A single WinForms
 * timer drives it in two phases. Setting Text erases any tooltip on screen and starts a 500 ms
 * wait. The first tick after that wait draws the text near the cursor and rearms the timer for
 * 5000 ms. The next tick erases the tooltip and stops the timer. _rectangle is the shared state
 * that tells the two phases apart: it is empty while nothing is drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal class DesignerToolTip : IDisposable
	{
		private const int InitialDelay = 500;
		private const int AutoPopupDelay = 5000;
		private System.Windows.Forms.Timer _timer;
		private GlyphManager _manager;
		/// <summary>
		/// Area of the tooltip currently on screen, or Empty when none is drawn; both Text and the
		/// tick handler invalidate it to erase the tooltip.
		/// </summary>
		private Rectangle _rectangle = Rectangle.Empty;
		private string _text = string.Empty;

		public DesignerToolTip(GlyphManager manager)
		{
			_manager = manager;
			_timer = new System.Windows.Forms.Timer();
			_timer.Interval = InitialDelay;
			_timer.Tick += new EventHandler(_timer_Tick);
		}

		public void Dispose()
		{
			if (_timer != null)
			{
				_timer.Stop();
				_timer.Dispose();
				_timer = null;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Assigning the same text does nothing, so repeated assignments while the mouse
				// stays on one glyph do not restart the delay.
				if (_text != value)
				{
					_timer.Stop();
					_text = value;
					if (!_rectangle.IsEmpty)
					{
						_manager.BehaviorService.Invalidate(_rectangle);
						_rectangle = Rectangle.Empty;
					}
					_timer.Interval = DesignerToolTip.InitialDelay;
					_timer.Start();
				}
			}
		}

		private void _timer_Tick(object sender, EventArgs e)
		{
			// A non-empty area means the tooltip is showing and the 5000 ms display time has run
			// out, so this tick only erases it and stops.
			if (!_rectangle.IsEmpty)
			{
				_manager.BehaviorService.Invalidate(_rectangle);
				_rectangle = Rectangle.Empty;
				_timer.Stop();
				return;
			}
			// With null or empty text nothing is drawn, and the timer is left running at its
			// current interval.
			if (!string.IsNullOrEmpty(_text))
			{
				try
				{
					Graphics gr = _manager.BehaviorService.AdornerWindowGraphics;
					Font font = System.Windows.Forms.Control.DefaultFont;
					Point p = _manager.BehaviorService.ScreenToAdornerWindow(Cursor.Position);
					Size sz = Size.Round(gr.MeasureString(_text, font));
					// The tooltip sits three quarters of a cursor height below the hot spot. For
					// example, a cursor at (100,50) with height 32 and text measuring 80x15 gives
					// (100,74,80,15), which Inflate turns into (98,72,84,19).
					_rectangle = new Rectangle(p.X, p.Y + 3 * Cursor.Current.Size.Height / 4, sz.Width, sz.Height);
					_rectangle.Inflate(2, 2);
					// If the tooltip would run past the control's right edge, it is shifted left.
					// With a control width of 150 and Right at 182, X moves from 98 to 66.
					if (_rectangle.Right > _manager.Control.Width)
						_rectangle.Offset(_manager.Control.Width - _rectangle.Right, 0);
					GlyphUtil.DrawRoundRectangle(gr, SystemBrushes.Info, SystemPens.InfoText, _rectangle, 3);
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					gr.DrawString(_text, font, SystemBrushes.InfoText, _rectangle, sf);

					// The stored area grows by one pixel in each direction, so the later
					// Invalidate covers one pixel beyond the drawn rectangle.
					_rectangle.Width += 1;
					_rectangle.Height += 1;

					sf.Dispose();

				}
				catch { }
				// The timer is rearmed even when drawing threw. If the throw came before
				// _rectangle was set, the next tick tries to draw again instead of erasing.
				_timer.Interval = DesignerToolTip.AutoPopupDelay;
				_timer.Start();
			}
		}

	}
}
