/*
 * Shows plain-text chart tooltips as a label. Setting Content turns the value into text, measures
 * it, and places the frame just above InternalPoint while keeping it within the screen. IsOpen
 * shows or hides the label and raises it above its sibling views. DrawText insets the text by the
 * padding, and the placement code and the frame size both add the same padding to the measured
 * text size.
 */
using C1.iOS.Core;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Chart
{
    public class ChartTooltip : UILabel
    {
        private const int Margin = 5;
        private UIEdgeInsets pad;

        private object content;
        private bool isOpen;

        /// <summary>
        /// The screen bounds are read once, when the tooltip is created, and are used only to keep
        /// the tooltip on screen.
        /// </summary>
        double screenWidth = UIScreen.MainScreen.Bounds.Width;
        double screenHeight = UIScreen.MainScreen.Bounds.Height;
        double gap = 3;

        public ChartTooltip()
        {
            Initialize();
        }

        private void Initialize()
        {
            InternalPoint = new CGPoint();
            BackgroundColor = UIColor.Gray;
            BackgroundColor = ColorEx.ThemeHeaderBackgroundColor;
            TextColor = ColorEx.ThemeHeaderForegroundColor;
            Lines = 0;
            LineBreakMode = UILineBreakMode.WordWrap;
            Hidden = true;
            Padding = new UIEdgeInsets(Margin, Margin, Margin, Margin);
            Font = UIFont.SystemFontOfSize(11);
        }

        public CGPoint? Point { get; set; }

        /// <summary>
        /// This is the anchor used for placement; it should be set before Content, because
        /// placement happens when Content is assigned.
        /// </summary>
        internal CGPoint InternalPoint { get; set; }

        public bool IsOpen
        {
            get { return this.isOpen; }
            set { this.isOpen = value; InternalIsOpen = value; }
        }

        internal bool InternalIsOpen
        {
            get
            {
                return !Hidden;
            }
            set
            {
                // Returns early when the label is already in the requested state, so repeated
                // opens do not reorder the views again.
                if (Hidden != value)
                {
                    return;
                }
                if (!(Hidden = !value))
                {
                    // Opening requires the label to be in a view hierarchy already, because it
                    // raises itself within its Superview.
                    Superview.BringSubviewToFront(this);
                }
            }
        }

        public object Content
        {
            get
            {
                return this.content;
            }
            set
            {
                this.content = value;
                InternalContent = value;
            }
        }

        internal object InternalContent
        {
            get
            {
                return Text;
            }
            set
            {
                string text = "";
                if (value != null)
                {
                    text = value.ToString();
                }
                if (Text != text)
                {
                    Text = text;
                }
                // The text is measured without limits, so it wraps only at explicit line breaks;
                // the frame then grows by the padding on each side.
                var size = SizeThatFits(new CGSize(float.MaxValue, float.MaxValue));
                var point = AjustTooltipContentSize(InternalPoint, size.Width, size.Height);                

                CGRect rect = new CGRect(point.X, point.Y, size.Width, size.Height);

                Frame = new CGRect(rect.X, rect.Y, rect.Width + Padding.Left + Padding.Right, rect.Height + Padding.Bottom + Padding.Top);
            }
        }

        public UIEdgeInsets Padding
        {
            get
            {
                return this.pad;
            }
            set
            {
                this.pad = value;
                // The values are truncated to whole points and stored again through SetPadding.
                this.SetPadding((int)value.Left, (int)value.Top, (int)value.Right, (int)value.Bottom);
            }
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            // UIEdgeInsets takes top, left, bottom, right, so the arguments are reordered here to
            // match.
            this.pad = new UIEdgeInsets(top, left, bottom, right);
        }

        public override void DrawText(CGRect rect)
        {
            // When Content is a view, no text is drawn.
            if (this.content is UIView)
            {
                return;
            }
            rect = new CGRect(rect.Left + this.pad.Left, rect.Top + this.pad.Top, rect.Width - this.pad.Left - this.pad.Right, rect.Height - this.pad.Top - this.pad.Bottom);
            base.DrawText(rect);
        }

        /// <summary>
        /// Example with a 320-wide screen, a gap of 3 and a padded width of 100: a point at X 260
        /// would reach 360, which is past 317, so X becomes 217. A padded height of 30 at Y 20
        /// would start above the top edge, so the tooltip is placed starting at Y 20 instead.
        /// </summary>
        private CGPoint AjustTooltipContentSize(CGPoint point, double toolTipWidth, double toolTipHeight)
        {
            toolTipWidth = toolTipWidth + Padding.Left + Padding.Right;
            toolTipHeight = toolTipHeight + Padding.Top + Padding.Bottom;

            double xAdjusted = (double)point.X;
            double yAdjusted = (double)point.Y - toolTipHeight;

            if (xAdjusted + toolTipWidth > screenWidth - gap)
            {
                xAdjusted = screenWidth - gap - toolTipWidth;
                // If the tooltip is wider than the screen, it is pinned at the left gap instead.
                if (xAdjusted + gap < 0)
                {
                    xAdjusted = gap;
                }
            }

            // If there is no room above the point, the tooltip goes below it.
            if ((double)point.Y - toolTipHeight < 0)
            {
                yAdjusted = (double)point.Y;
            }

            return new CGPoint(xAdjusted, yAdjusted);
        }

    }
}
