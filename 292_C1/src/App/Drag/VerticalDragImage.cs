/*
 * Drag image variant whose top edge sits at Location.Y instead of being centred vertically. It
 * adds helpers to compare its position and to test overlap with another drag image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace App.Drag
{
	//---------------------------------------------------------------------
	// VerticalDragImage

	internal class VerticalDragImage : DragImage
	{
		public VerticalDragImage(Bitmap bitmap, Point pt, Control parent) : base(bitmap, pt,parent)
		{
		}

		/// <summary>
		/// Left empty, so the base colour matrix is never set up for this variant.
		/// </summary>
		internal override void InitializeAttributes()
		{
		}

		internal override int GetTop()
		{
			Point pt = Location;
			return pt.Y;
		}

		internal bool IsDifferentLocation(Point point)
		{
			return !point.Equals(Location);
		}
		internal bool Overlaps(DragImage ghost)
		{
			Rectangle thisRect = new Rectangle(GetLeft(), GetTop(), GetWidth(), GetHeight());
			Rectangle ghostRect = new Rectangle(ghost.GetLeft(), ghost.GetTop(), ghost.GetWidth(), ghost.GetHeight());
			return thisRect.IntersectsWith(ghostRect);
		}
	}
	//---------------------------------------------------------------------

}
