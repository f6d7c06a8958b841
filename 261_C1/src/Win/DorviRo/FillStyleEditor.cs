using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	// FillStyle UI Editor.
	internal class FillStyleEditor : UITypeEditor
	{
		/// <summary>
		/// Lets the property grid draw a fill preview next to the value.
		/// </summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		// Paints the specified value.
		public override void PaintValue(PaintValueEventArgs e)
		{
			// Painting errors are swallowed, so a bad fill style leaves the preview blank instead
			// of breaking the grid.
			try
			{
				// Retrieve the style.
				FillStyle fs = e.Value as FillStyle;
				if (fs != null)
				{
					// Create a brush based on the fill style.
					Brush fsBrush = fs.GetBrush(new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
					// Draw a filled interior for the bounds.
					if (fsBrush != null)
						e.Graphics.FillRectangle(fsBrush, e.Bounds);
				}
			}
			catch {}
		}
	}
}
