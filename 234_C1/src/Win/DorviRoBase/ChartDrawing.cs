// Written from its callers (stood in no part): the small numeric, parsing and drawing helpers that the 3D chart's
// data, axes, legend, renderer and designer forms call. The integer helpers stand for what the callers compute in
// line elsewhere (StyleContext.Divide, ToInt): a quotient, a truncation, a bit set or tested.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using C1.Util.Styles;

namespace C1.Win.DorviRoBase
{
	internal static class ChartDrawing
	{
		#region integers and bits

		/// <summary>Sets the given bits in the flags.</summary>
		internal static int a(int flags, int bits)
		{
			return flags | bits;
		}

		/// <summary>The given bits of the flags that are set.</summary>
		internal static int b(int flags, int bits)
		{
			return flags & bits;
		}

		/// <summary>The integer quotient (a grid's point index divided by its row count gives the column).</summary>
		internal static int c(int value, int divisor)
		{
			return value / divisor;
		}

		/// <summary>The value truncated to an integer.</summary>
		internal static int c(double value)
		{
			return (int)value;
		}

		/// <summary>The column of a grid point: its index divided by the row count.</summary>
		internal static int Mod(int value, int divisor)
		{
			return value / divisor;
		}

		internal static int RoundToInt(double value)
		{
			return (int)Math.Round(value);
		}

		internal static int Floor(double value)
		{
			return (int)Math.Floor(value);
		}

		/// <summary>Half the value (a legend at the top or bottom takes half the height).</summary>
		internal static int adjustHeight(int value)
		{
			return value / 2;
		}

		/// <summary>The quotient rounded up: how many rows of the given size hold the count.</summary>
		internal static int doDivWithCeiling(int value, int divisor)
		{
			return (value + divisor - 1) / divisor;
		}

		internal static int getCeiling(double value)
		{
			return (int)Math.Ceiling(value);
		}

		/// <summary>The gap the legend leaves beside a column (and the width of a continuous legend's bar): half the width.</summary>
		internal static int ScaleWidth(int width)
		{
			return width / 2;
		}

		#endregion

		#region axis scale

		/// <summary>The decimal exponent of the value's first significant digit (347 gives 2, 0.05 gives -2; 0 gives 0).</summary>
		internal static int getExponent(double value)
		{
			value = Math.Abs(value);
			if (value == 0 || double.IsNaN(value) || double.IsInfinity(value))
				return 0;
			return (int)Math.Floor(Math.Log10(value));
		}

		/// <summary>The number of decimals that tell values this far apart.</summary>
		internal static int GetPrecision(double step)
		{
			return Math.Max(0, -getExponent(step));
		}

		/// <summary>
		/// The value rounded to the given number of decimals (a negative number rounds to tens, hundreds...): up when
		/// roundUp, else to the nearest.
		/// </summary>
		internal static double getGradation(double value, int decimals, bool roundUp)
		{
			double unit = Math.Pow(10, -decimals);
			double units = value / unit;
			return (roundUp ? Math.Ceiling(units) : Math.Round(units)) * unit;
		}

		/// <summary>The value rounded up at its first significant digit (0.0347 gives 0.04).</summary>
		internal static double getGradation(double value)
		{
			return getGradation(value, -getExponent(value), true);
		}

		#endregion

		#region number lists

		/// <summary>The numbers written with the format, joined by the separator.</summary>
		internal static string GetString(float[] values, char separator, string format)
		{
			// a series without these values (no Y1, say) writes no list
			if (values == null)
				return null;
			string[] texts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				texts[i] = values[i].ToString(format, CultureInfo.InvariantCulture);
			return string.Join(separator.ToString(), texts);
		}

		internal static string GetString(double[] values, char separator, string format)
		{
			// a series without these values (no Y1, say) writes no list
			if (values == null)
				return null;
			string[] texts = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				texts[i] = values[i].ToString(format, CultureInfo.InvariantCulture);
			return string.Join(separator.ToString(), texts);
		}

		/// <summary>The numbers of a list written by GetString.</summary>
		internal static double[] GetSArray(string text, char separator)
		{
			string[] texts = (text ?? "").Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
			double[] values = new double[texts.Length];
			for (int i = 0; i < texts.Length; i++)
				values[i] = double.Parse(texts[i], CultureInfo.InvariantCulture);
			return values;
		}

		internal static float[] GetSFArray(string text, char separator)
		{
			string[] texts = (text ?? "").Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);
			float[] values = new float[texts.Length];
			for (int i = 0; i < texts.Length; i++)
				values[i] = float.Parse(texts[i], CultureInfo.InvariantCulture);
			return values;
		}

		#endregion

		#region geometry and drawing

		/// <summary>Whether the point lies inside the polygon made of the first count points (even-odd rule).</summary>
		internal static bool b(int count, PointF[] points, float x, float y)
		{
			bool inside = false;
			for (int i = 0, j = count - 1; i < count; j = i++)
			{
				PointF pi = points[i], pj = points[j];
				if ((pi.Y > y) != (pj.Y > y) && x < (pj.X - pi.X) * (y - pi.Y) / (pj.Y - pi.Y) + pi.X)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>The brush of a gradient background between the two colours.</summary>
		internal static Brush CreateBrush(Color color1, Color color2, Rectangle bounds, GradientStyleEnum gradient)
		{
			return StyleContext.CreateGradientBrush(color1, color2, bounds, gradient);
		}

		/// <summary>Fills (when a brush is given) and outlines a rectangle with rounded corners.</summary>
		internal static void C1DrawRoundedRect(Graphics g, Brush brush, Pen pen, Rectangle r, int radius)
		{
			using (GraphicsPath path = RoundedRect(r, radius))
			{
				if (brush != null)
					g.FillPath(brush, path);
				if (pen != null)
					g.DrawPath(pen, path);
			}
		}

		/// <summary>Fills a button face and draws its frame with the given width.</summary>
		internal static void FillRectangleButton(Graphics g, Brush brush, Pen pen, Rectangle r, int width)
		{
			g.FillRectangle(brush, r);
			using (Pen frame = new Pen(pen.Color, width))
			{
				frame.Alignment = PenAlignment.Inset;
				g.DrawRectangle(frame, r.X, r.Y, r.Width - 1, r.Height - 1);
			}
		}

		static GraphicsPath RoundedRect(Rectangle r, int radius)
		{
			GraphicsPath path = new GraphicsPath();
			int d = Math.Max(1, Math.Min(2 * radius, Math.Min(r.Width, r.Height)));
			path.AddArc(r.X, r.Y, d, d, 180, 90);
			path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
			path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
			path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		#endregion

		#region forms

		/// <summary>Places a drop-down form under the control that opens it.</summary>
		internal static void a(Control owner, Form form)
		{
			form.StartPosition = FormStartPosition.Manual;
			Rectangle screen = Screen.FromControl(owner).WorkingArea;
			Point p = owner.PointToScreen(new Point(0, owner.Height));
			if (p.Y + form.Height > screen.Bottom)
				p.Y = owner.PointToScreen(Point.Empty).Y - form.Height;
			if (p.X + form.Width > screen.Right)
				p.X = screen.Right - form.Width;
			form.Location = p;
		}

		/// <summary>Gives the dialog the culture (right-to-left layout and font) of the control it edits.</summary>
		internal static void ApplyCulture(Control control, Form form)
		{
			form.RightToLeft = control.RightToLeft;
			form.Font = control.Font;
		}

		#endregion
	}
}
