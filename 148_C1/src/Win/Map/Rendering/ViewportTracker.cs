/*
 * Drag-to-translate for the map viewport. A left press inside the content bounds, when translating
 * is allowed, starts tracking. Each move translates the map by the delta from the last point and
 * makes the current point the new reference. The base class ends tracking on mouse up or lost
 * focus, and TryHitTest always returns false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Map.Rendering
{
	internal class ViewportTracker : MapItemTracker
	{
		private readonly C1Map _map;

		public ViewportTracker(C1Map map)
		{
			_map = map;
		}

		public override bool TryHitTest(Point pt)
		{
			return false;
		}

		public override void DoMouseDown(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (!_map.AllowTranslating)
				return;

			if (TryTrack(eArgs.EventArgs))
			{
				eArgs.Handled = true;
				EnterTracking(eArgs.EventArgs.Location);
			}
            else
            {
                base.DoMouseDown(eArgs);
            }
		}

		private bool TryTrack(MouseEventArgs eArgs)
		{
			if (!eArgs.Button.HasFlag(MouseButtons.Left))
				return false;

			RectangleF bounds = ContentBounds;
			if (bounds.IsEmpty || !bounds.Contains(eArgs.Location))
				return false;

			return true;
		}

		public override void DoMouseMove(MapMouseEventArgs eArgs)
		{
			if (eArgs.Handled)
				return;

			if (IsTracking)
			{
				// Example: TrackPoint (100,50) and mouse at (110,45) give Translate(10,-5);
				// updating TrackPoint first keeps deltas from accumulating.
				var offsetX = eArgs.EventArgs.X - TrackPoint.X;
				var offsetY = eArgs.EventArgs.Y - TrackPoint.Y;
				TrackPoint = eArgs.EventArgs.Location;
				_map.Translate(offsetX, offsetY);
			}
			else
			{
				base.DoMouseMove(eArgs);
			}
		}
	}
}
