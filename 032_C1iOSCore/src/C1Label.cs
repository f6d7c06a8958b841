/*
 * UILabel that reserves Insets around its text, both when sizing itself and when drawing.
 */
using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
    public class C1Label : UILabel
    {
        public C1Label()
        { }

        public C1Label(CGRect frame)
            : base(frame)
        { }

        public UIEdgeInsets Insets { get; set; }

        /// <summary>
        /// Adds the insets to UIKit's own text size. Example: base 50x20 with 4 on every side gives
        /// 58x28.
        /// </summary>
        public override CGSize IntrinsicContentSize
        {
            get
            {
                var baseContentSize = base.IntrinsicContentSize;

                return new CGSize(baseContentSize.Width + Insets.Left + Insets.Right, baseContentSize.Height + Insets.Top + Insets.Bottom);
            }
        }

        /// <summary>
        /// Draws the text inside the rect shrunk by Insets, matching the enlarged intrinsic size.
        /// </summary>
        public override void DrawText(CGRect rect)
        {
            base.DrawText(this.Insets.InsetRect(rect));
        }

        internal void SetMargin(UIEdgeInsets margin)
        {
            Insets = margin;
        }
    }
}
