using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specialized color editor for DorviRo, to allow choices of custom series color generation.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ColorGenerationEditor : UITypeEditor
	{ 
		/// <summary>
		/// Indicates whether the editor can paint a representation of the object.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Draws color generation sample into given area
		/// Always draws 6 colors (color indexes 4-9)
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bounds"></param>
		/// <param name="colorgen"></param>
		public static void PaintCGValue(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, ColorGeneration colorgen)
		{
            // Painting errors are swallowed so that a property grid preview never throws.
            try
            {
                if (colorgen != ColorGeneration.Custom && colorgen != ColorGeneration.CopyCurrentToCustom)
                {
                    Color[] colors = ColorPalette.GetPaletteColors((ColorScheme)colorgen);
                    if (colors != null)
                    {
                        // Shows palette entries 4 to 9, the series colors, in six equal strips;
                        // indexes 0 to 3 are not series colors.
                        int w = bounds.Width / 6;
                        int h = bounds.Height;
                        int x = bounds.Left + 1;
                        int y = bounds.Top;
                        for (int i = 4; i < 10; i++)
                        {
                            using (SolidBrush brush = new SolidBrush(colors[i]))
                            {
                                g.FillRectangle(brush, x, y, w, h);
                                x += w;
                            }
                        }
                    }
                }
                else
                {
                    // Custom - draw only "C" into given bounds - but ensure it's in appreviated form
                    string txt = "C";
                    using (Font f = new Font("Arial", 8))
                    {
                        SizeF s = g.MeasureString(txt, f);
                        PointF p = new PointF(bounds.Left + (bounds.Width - s.Width) / 2.0f, bounds.Top + (bounds.Height - (int)s.Height) / 2);
                        g.FillRectangle(Brushes.White, bounds);
                        g.DrawString(txt, f, Brushes.Black, p);
                    }
                }
            }
            catch
            {
            }
		}

		/// <summary>
		/// Override - this method is called to draw color generation sample in propertygrid
		/// </summary>
		/// <param name="e"></param>
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is ColorGeneration)
			{
				PaintCGValue(e.Graphics, e.Bounds, (ColorGeneration)e.Value);
			}
		}
	}
}
