/*
 * Places a MonthCalendar during a zoom by centering its current size inside the zoomed bounds. The
 * base handling, which would set the bounds, minimum and maximum sizes and padding, is not called.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    public class MonthCalendarZoomPolicy : ControlZoomPolicy
    {
        public override Type TargetType
        {
            get 
            {
                return typeof(MonthCalendar); 
            }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            MonthCalendar calendar = control as MonthCalendar;
            calendar.Bounds = GetAlignedRectangle(infos.Zoom(infos.CurrentBounds),
                new Rectangle(Point.Empty, control.Size), ContentAlignment.MiddleCenter);
        }

        /// <summary>
        /// Offsets child so it sits inside parent at the given alignment; left and top alignments
        /// add nothing beyond parent's origin. Example: parent (10, 20, 300, 200), child (0, 0,
        /// 250, 160), MiddleCenter gives dx = 10 + 50 / 2 = 35 and dy = 20 + 40 / 2 = 40, so the
        /// result is (35, 40, 250, 160).
        /// </summary>
        static Rectangle GetAlignedRectangle(Rectangle parent, Rectangle child, ContentAlignment desiredAlignment)
        {
            int dx = (int)(parent.X - child.X);
            int dy = (int)(parent.Y - child.Y);

            switch (desiredAlignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    dx += (int)(parent.Width - child.Width) / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    dx += (int)(parent.Width - child.Width);
                    break;
            }

            switch (desiredAlignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    dy += (int)(parent.Height - child.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    dy += (int)(parent.Height - child.Height);
                    break;
            }

            child.Offset(dx, dy);
            return child;
        }
    }
}
