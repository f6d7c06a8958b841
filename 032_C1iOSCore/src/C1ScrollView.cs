/*
 * Scroll view that exposes its offset, zoom and content size through methods and scrolls a
 * rectangle into view while honouring both ContentInset and an extra ViewportInset.
 */
using CoreGraphics;
using System;
using UIKit;

namespace C1.iOS.Core
{
    internal class C1ScrollView : UIScrollView
    {
        /// <summary>
        /// Extra margin kept around a target rectangle when ScrollRectToVisible computes the
        /// offset.
        /// </summary>
        public UIEdgeInsets ViewportInset { get; internal set; }

        internal CGPoint GetContentOffset()
        {
            return ContentOffset;
        }

        internal nfloat GetZoomScale()
        {
            return ZoomScale;
        }

        internal bool IsZooming()
        {
            return Zooming;
        }

        internal void SetContentSize(CGSize contentSize)
        {
            ContentSize = contentSize;
        }
        internal void SetContent(UIView content)
        {
            AddSubview(content);
        }

        public override void ScrollRectToVisible(CGRect rect, bool animated)
        {
            var rectMaxX = rect.GetMaxX();
            var rectMaxY = rect.GetMaxY();
            // Offset at which the rectangle's right edge, plus the right viewport margin, meets
            // the right edge of the visible frame after the content inset; the Y line does the
            // same for the bottom.
            var rectXOnTheLifeOfTheScrollerView = (double)(rectMaxX - ViewportInset.Right - (Frame.Width - ContentInset.Right));
            var rectYOnTheLifeOfTheScrollerView = (double)(rectMaxY - ViewportInset.Bottom - (Frame.Height - ContentInset.Bottom));

            // MathEx.Between picks the X offset from the right-aligned candidate, the left-aligned
            // candidate (rect.X minus the left margin) and the current offset.
            var x = MathEx.Between(rectXOnTheLifeOfTheScrollerView, (double)(rect.X - ViewportInset.Left), ContentOffset.X, true);
            var y = MathEx.Between(rectYOnTheLifeOfTheScrollerView, (double)(rect.Y - ViewportInset.Top), ContentOffset.Y, true);

            // Negative offsets are clamped to 0, so the view never scrolls past the content's
            // top-left corner.
            SetContentOffset(new CGPoint(Math.Max(0, x), Math.Max(0, y)), animated);
        }
    }
}
