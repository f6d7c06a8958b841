/*
 * Paints a gradient style's preview swatch in a property grid. The colours come from the edited
 * object's BackColor and BackColor2, read by name through type descriptors.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	internal class GradientStyleEditorBase : UITypeEditor
	{
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			// These are the fallback colours, used when there is no context instance to read from.
			Color bc = Color.Black;
			Color bc2 = Color.White;
			// Any failure is swallowed and leaves the swatch unpainted, for example a missing
			// BackColor2 property or a non-colour value.
			try
			{
				C1.Util.Styles.GradientStyleEnum type=(C1.Util.Styles.GradientStyleEnum)e.Value;
				if (e.Context!=null && e.Context.Instance!=null)
				{
					PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(e.Context.Instance);
					bc = (Color)pdc["BackColor"].GetValue(e.Context.Instance);
					bc2 = (Color)pdc["BackColor2"].GetValue(e.Context.Instance);
				}
				Brush b = null;
				// A None style or an empty second colour gives a plain fill in the first colour.
				if (type == C1.Util.Styles.GradientStyleEnum.None || bc2.IsEmpty)
				{
					b = new SolidBrush(bc);
				}
				else
					b = C1.Util.Styles.StyleContext.GetGradientBrush(bc,bc2,e.Bounds,type);
				if (b!=null)
				{
					e.Graphics.FillRectangle(b,e.Bounds);
					b.Dispose();
				}
			}
			catch
			{
			}
		}
	}
}
