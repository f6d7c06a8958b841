/*
 * Refresh control that shifts all of its subviews vertically by Offset after each layout pass.
 */
using UIKit;

namespace C1.iOS.Core
{
    internal class C1RefreshControl : UIRefreshControl
    {
        public double Offset { get; set; }

        public override void LayoutSubviews()
        {
            base.LayoutSubviews();

            foreach (var view in this.Subviews)
            {
                // Applied after the base layout so that the shift is not overwritten by UIKit's
                // positioning.
                view.SetRenderTranslateY(Offset);
            }
        }
    }
}
