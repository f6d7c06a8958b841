/*
 * A drag image drawn without the alpha matrix and placed with its top edge at the location rather
 * than centred vertically, with helpers to test movement and overlap.
 */
namespace C1.Win.C1List.Util {
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;

	internal class ColumnIndicator:DragImage {

		public ColumnIndicator(Bitmap bmp, Point p):base(bmp, p){		}

		/// <summary>
		/// Left empty, so m_imageAtt is never set.
		/// </summary>
		internal override void setTransparency() {
		}

		/// <summary>
		/// X stays centred through the base xPos; only Y is used directly.
		/// </summary>
		internal override int yPos() {
			return m_location.Y;
		}

		internal bool WillMove(Point pt) {
			return !pt.Equals(m_location);
		}

		internal bool InterSects(DragImage d){
			Rectangle r = new Rectangle(xPos(), yPos(), Width, Height);
			Rectangle R2 = new Rectangle(d.xPos(), d.yPos(), d.Width, d.Height);
			return r.IntersectsWith(R2);
		}
	}
}
