// Written from its callers (DorviRoControl_ld.cs, LabelPlacer.cs, ChartLabels.ArrangeLabels): the other half of the
// partial LeaderLine, which places a label's box at one of its sixteen slots around the anchor point.
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	internal partial class LeaderLine
	{
		// The slots come in pairs: Slot0..Slot7 lie at the offset (held in priority) from the anchor, one for each
		// direction, clockwise from the top (top, top right, right, bottom right, bottom, bottom left, left, top left);
		// Slot8..Slot15 lie in the same directions at twice the offset. The placer's flags each choose one such pair.
		private static readonly int[] dirX = { 0, 1, 1, 1, 0, -1, -1, -1 };
		private static readonly int[] dirY = { -1, -1, 0, 1, 1, 1, 0, -1 };

		private void UpdateBounds(Placement slot)
		{
			int k = (int)slot;
			int dx = dirX[k & 7];
			int dy = dirY[k & 7];
			int distance = this.priority * ((k >> 3) + 1);

			// The box's side facing the anchor lies at the distance; along an axis with no direction it is centred.
			int x, y;
			if (dx > 0)
				x = this.location.X + distance;
			else if (dx < 0)
				x = this.location.X - distance - this.size.Width;
			else
				x = this.location.X - this.halfWidth;
			if (dy > 0)
				y = this.location.Y + distance;
			else if (dy < 0)
				y = this.location.Y - distance - this.size.Height;
			else
				y = this.location.Y - this.halfHeight;
			this.bounds = new Rectangle(x, y, this.size.Width, this.size.Height);
		}
	}
}
