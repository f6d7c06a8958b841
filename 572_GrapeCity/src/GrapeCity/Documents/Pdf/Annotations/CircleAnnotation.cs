/*
 * Draws a circle annotation as an ellipse filling its Rect, with fill and border alpha taken from
 * Opacity.
 */
using GrapeCity.Documents.Pdf.Util;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using GrapeCity.Documents.Pdf.Text;
using System.Drawing;

namespace GrapeCity.Documents.Pdf.Annotations
{
	internal class CircleAnnotation: SquareAnnotation
	{
		internal override string GetPdfType() => "Circle";

		internal override void Draw(C1Graphics graphics,
			System.Numerics.Matrix3x2 m, System.Numerics.Matrix3x2 mNoRotate)
		{
			System.Numerics.Matrix3x2 mOld = graphics.GetTransform();
			graphics.SetTransform(m);

			RectangleF rect = Rect;
			// Converts opacity to 0–255 alpha with rounding: 0.5 gives 128. At zero alpha nothing
			// is drawn.
			int ai = (int)(Opacity * 255 + 0.5);
			if (ai > 0)
			{
				Color clrFill = Color.FromArgb(ai, FillColor);
				Color clrBorder = Color.FromArgb(ai, Color);

				if (FillColor.IsVisible())
					graphics.FillEllipse(rect, clrFill);

				// The dash pattern is scaled by LineWidth before the ellipse is stroked.
				if (LineWidth >= 0 && Color.IsVisible())
					graphics.DrawEllipse(rect, clrBorder, LineWidth,
						LineDashPattern.FromPdfDashPattern(LineWidth));
			}
			// Restores the caller's transform so later drawing is not affected by m.
			graphics.SetTransform(mOld);
		}
	}
}
