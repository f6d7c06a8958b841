/*
 * Container view that accepts a touch only where a visible, interactive subview does, so touches
 * elsewhere fall through.
 */
using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
    internal class C1TransparentView : UIView
    {
        public override bool PointInside(CGPoint point, UIEvent uievent)
        {
            foreach (var subview in Subviews)
            {
                // Hidden, fully transparent or non-interactive subviews are skipped; the point is
                // converted into each subview's coordinates.
                if (!subview.Hidden &&
                    subview.Alpha > 0f &&
                    subview.UserInteractionEnabled &&
                    subview.PointInside(ConvertPointToView(point, subview), uievent))
                {
                    return true;
                }
            }

            // With no subviews, or none hit, the view itself reports no hit.
            return false;
        }
    }
}
