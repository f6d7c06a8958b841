/*
 * Paints small preview swatches for gradient and hatch style values in a property grid. Both
 * editors read BackColor and BackColor2 from the edited object through TypeDescriptor, falling
 * back to black and white when there is no context. They then fill the swatch bounds with a solid,
 * gradient or hatch brush.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Util.Styles;

namespace C1.Win.DorviRoBase
{
	internal class GradientBrushEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			Color backColor = Color.Black;
			Color backColor2 = Color.White;

			try
			{
				GradientStyleEnum gs = (GradientStyleEnum)e.Value;

				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection ppdc = TypeDescriptor.GetProperties(e.Context.Instance);
					backColor = (Color)ppdc["BackColor"].GetValue(e.Context.Instance);
					backColor2 = (Color)ppdc["BackColor2"].GetValue(e.Context.Instance);
				}

				Brush brush = null;
				// With a None style or an empty BackColor2 there is no second color to blend, so
				// the swatch shows only BackColor.
				if (gs == GradientStyleEnum.None || backColor2.IsEmpty)
				{
					brush = new SolidBrush(backColor);
				}
				else
				{
					brush = StyleContext.CreateGradientBrush(backColor, backColor2, e.Bounds, gs);
				}
				if (brush != null)
				{
					// The brush is disposed right after painting. Any exception above, such as a
					// missing BackColor property, leaves the swatch unpainted.
					e.Graphics.FillRectangle(brush, e.Bounds);
					brush.Dispose();
				}
			}
			catch { }
		}
	}

	internal class HatchBrushEditor : UITypeEditor
	{

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			Color backColor = Color.Black;
			Color backColor2 = Color.White;

			try
			{
				HatchStyleEnum hs = (HatchStyleEnum)e.Value;

				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection ppdc = TypeDescriptor.GetProperties(e.Context.Instance);
					backColor = (Color)ppdc["BackColor"].GetValue(e.Context.Instance);
					backColor2 = (Color)ppdc["BackColor2"].GetValue(e.Context.Instance);
				}

				Brush brush = null;
				if (hs == HatchStyleEnum.None || backColor2.IsEmpty)
				{
					brush = new SolidBrush(backColor);
				}
				else
				{
					// The cast relies on HatchStyleEnum values matching HatchStyle numerically.
					// BackColor2 draws the hatch lines over BackColor.
					brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)hs, backColor2, backColor);
				}
				if (brush != null)
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
					brush.Dispose();
				}
			}
			catch { }
		}
	}
}
