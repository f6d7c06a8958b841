/*
 * Draws a sunken-bordered progress bar whose highlighted fill grows with Value, and repaints
 * whenever Value changes.
 */
using System.Windows.Forms;
using System.Drawing;


namespace C1.Win.C1PrintPreview
{
	internal class BarGauge : System.Windows.Forms.Control 
	{
		public int Minimum = 0;
		public int Maximum = 100;
		private int currentValue = 0;

        public int Value
		{
			get { return currentValue; }
			// Invalidates only on a real change, so assigning the same value again causes no
			// redraw.
			set { if (currentValue != value)
				  {
					  currentValue = value;
					  Invalidate();
				  }
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ControlPaint.DrawBorder3D(e.Graphics, 0, 0, 
				Width, Height, Border3DStyle.SunkenOuter);

			// The fill starts inside a 3-pixel inset: Width 106, Value 50 and range 0..100 give
			// 100*50/100 = 50 pixels.
			e.Graphics.FillRectangle(SystemBrushes.Highlight, 
				3, 3, (int)((Width - 6)*currentValue/(Maximum - Minimum) + 0.5), Height - 6);

			base.OnPaint (e);
		}
	}
}
