/*
 * Keeps the scroll offset of auto-scrolling containers across a zoom, scaled by the zoom ratio.
 * Initialize records a nonzero AutoScrollPosition and scrolls to the origin. The zoom methods keep
 * the latest ratio in _zoomFactor. Terminate, after calling the base, scrolls back to the recorded
 * offset multiplied by that ratio.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    public class ScrollableControlZoomPolicy : ControlZoomPolicy
    {
        Dictionary<ScrollableControl, Point> _autoScrollPos = new Dictionary<ScrollableControl, Point>();

        /// <summary>
        /// One value shared by every control this policy handles; whichever ZoomBounds or ZoomFont
        /// call came last sets the factor that Terminate applies.
        /// </summary>
        private float _zoomFactor = 1.0f;

        public override Type TargetType
        {
            get
            {
                return typeof (ScrollableControl); 
            }
        }

        public override void Initialize(Control control)
        {
            var c = control as ScrollableControl;
            if (c.AutoScroll == true  && c.AutoScrollPosition != Point.Empty)
            {
                _autoScrollPos.Add(c, c.AutoScrollPosition);
                c.AutoScrollPosition = Point.Empty;
                _zoomFactor = 1f;
            }
            base.Initialize(control);
        }

        public override void Terminate(Control control)
        {
            base.Terminate(control);
            var c = control as ScrollableControl;
            if (_autoScrollPos.ContainsKey(c))
            {
                Point p = _autoScrollPos[c];
                // AutoScrollPosition reads back as negative values but is set with positive ones,
                // hence the negation. For example, a stored (-100, -40) with factor 1.5 scrolls to
                // (150, 60).
                c.AutoScrollPosition = new Point(
                    (int)(-p.X * _zoomFactor), (int)(-p.Y * _zoomFactor));
                _autoScrollPos.Remove(c);
            }
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
             _zoomFactor = infos.TargetFactor / infos.CurrentFactor;
             base.ZoomBounds(control, infos);
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            _zoomFactor = infos.DeltaFactor;
            base.ZoomFont(control, infos);
        }
    }
}
