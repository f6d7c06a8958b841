/*
 * Paints a hatch style's preview swatch in a property grid. The colours come from the edited
 * object's BackColor and BackColor2, found by name through type descriptors.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	internal class HatchStyleEditorBase : UITypeEditor
	{
		public override bool GetPaintValueSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			// These are the fallback colours, used when the grid supplies no instance.
			Color bc = Color.Black;
			Color bc2 = Color.White;
			// Exceptions are swallowed, so a missing property or bad cast just leaves the swatch
			// blank.
			try
			{
				C1.Util.Styles.HatchStyleEnum type=(C1.Util.Styles.HatchStyleEnum)e.Value;
				if (e.Context!=null && e.Context.Instance!=null)
				{
					PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(e.Context.Instance);
					bc = (Color)pdc["BackColor"].GetValue(e.Context.Instance);
					bc2 = (Color)pdc["BackColor2"].GetValue(e.Context.Instance);
				}
				Brush b = null;
				// The hatch lines are drawn in BackColor2 over BackColor. The style value is cast
				// by number to the drawing library's HatchStyle.
				if (type == C1.Util.Styles.HatchStyleEnum.None || bc2.IsEmpty)
				{
					b = new SolidBrush(bc);
				}
				else
					b = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)type,bc2,bc);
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
