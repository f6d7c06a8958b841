/*
 * A drag image drawn without transparency. Its top edge sits at the location's Y, while it stays
 * centred horizontally.
 */
using System.Drawing;
using System.Drawing.Imaging;


namespace C1.Win.C1List.Util
{
	internal class ColumnIndicator : DragImage
	{

		public ColumnIndicator
			(Bitmap bmp, Point location)
			: base(bmp, location)
		{
		}

		internal override void setTransparency() 
		{
			// no transparency needed
		}

		internal override int yPos() { return _location.Y; }
	}
}
