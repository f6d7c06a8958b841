/*
 * A painted button that shows a localized "No line" or "Line" label next to a short sample of the
 * current pattern, color and width. Clicking opens a LineEditorForm seeded with these values and
 * copies the edited values back before repainting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class LinePatternPicker : PaintedButton
	{
		private SolidBrush sb;
		private int fwidth;
		private LinePatternEnum pattern;
		private Color fcolor = Color.Red;
		private static string NoLine;
		private static string Line;


		/// <summary>
		/// Returns null for None; the DashStyle cast relies on the other enum values matching
		/// DashStyle. The caller disposes the pen.
		/// </summary>
		private Pen P()
		{
			if (pattern != LinePatternEnum.None)
			{
				int width = LineEditorForm.ScaledLineWidth(this, fwidth);
				return new Pen(fcolor, width) { DashStyle = (DashStyle)pattern};
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{

			if (pattern == LinePatternEnum.None)
				Text = NoLine;
			else
				Text = Line;
			base.OnPaint(e);
			Pen p = P();
			if (p != null)
			{
				int y = ClientRectangle.Y + ClientRectangle.Height/2;
				// The sample is 30 pixels long, ends 23 pixels from the right edge and is centered
				// vertically.
				e.Graphics.DrawLine(p, ClientRectangle.Right - 53, y, ClientRectangle.Right-23, y);
				p.Dispose();
			}

		}

		protected override void OnClick(EventArgs ee)
		{
			LineEditorForm f = new LineEditorForm(this);
			f.LineColor = fcolor;
			f.LinePattern = pattern;
			f.LineWidth = fwidth;
			f.ShowEditor();
			// The values are read back as soon as ShowEditor returns.
			fcolor = f.LineColor;
			pattern = f.LinePattern;
			fwidth = f.LineWidth;
			base.OnClick(ee);
			Invalidate();
		}


		public LinePatternPicker()
		{
			// Static strings are loaded by the first instance only.
			if (NoLine == null)
			{
				NoLine = LocalizationStrings.GetString("No line");
				Line = LocalizationStrings.GetString("Line");
			}
			sb = new SolidBrush(fcolor);
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && sb != null)
            {
				sb.Dispose();
                sb = null;
            }
            base.Dispose(disposing);
        }

		public Color DisplayColor
		{
			get
			{
				return fcolor;
			}
			set
			{
				fcolor = value;
				Invalidate();
			}
		}

		public Color LineColor
		{
			get
			{
				return fcolor;
			}
			set
			{
				fcolor = value;
				Invalidate();
			}
		}

		public int LineWidth
		{
			get
			{
				return fwidth;
			}
			set
			{
				fwidth = value;
				Invalidate();
			}
		}

		public LinePatternEnum LinePattern
		{
			get
			{
				return pattern;
			}
			set
			{
				pattern = value;
				Invalidate();
			}
		}

	}
}
