/*
 * A tooltip view that shows a content object's text in a gray child TextView and places itself
 * near a touch point on each layout. IsOpen switches between Visible and Invisible and redraws
 * only when the visibility actually changes. OnLayout takes as its anchor either the public Point
 * or InternalPoint shifted 10 left and 25 down. AjustTooltipContentSize then places the tooltip
 * above that anchor, kept within the display.
 */
using C1.Android.Core;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;

namespace C1.Android.Chart
{
    public class ChartTooltip : FrameLayout
    {
        private const int Margin = 5;

        private C1Thickness pad;
        private object content;
        private bool isOpen;
        private double screenWidth;
        private double screenHeight;
        private TextView defaultTextView;
        private double contentWidth = 0;
        private double contentHeight = 0;
        private double gap = 10;

        public ChartTooltip(Context context) : base(context)
        {
            Initialize();
        }

        private void Initialize()
        {
            InternalPoint = new C1Point();
            // Read here to pad the text view; later assignments to Padding only change the size
            // used for placement.
            Padding = new C1Thickness(10, 10, 10, 10);
            defaultTextView = new TextView(this.Context);
            defaultTextView.SetBackgroundColor(Color.Gray);
            defaultTextView.SetTextColor(ThemeEx.HeaderForegroundColor);
            defaultTextView.SetPadding((int)Padding.Left, (int)Padding.Top, (int)Padding.Right, (int)Padding.Bottom);
            FrameLayout.LayoutParams lp = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.WrapContent, FrameLayout.LayoutParams.WrapContent);
            AddView(defaultTextView, lp);
            Visibility = ViewStates.Invisible;
            SetBackgroundColor(ThemeEx.HeaderBackgroundColor);
        }

        public C1Point? Point { get; set; }

        internal C1Point InternalPoint { get; set; }

        /// <summary>
        /// Stores the requested state, while InternalIsOpen reflects the actual visibility. The two
        /// can differ when only the internal setter is used.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
                InternalIsOpen = value;
            }
        }

        internal bool InternalIsOpen
        {
            get
            {
                return Visibility == ViewStates.Visible;
            }

            set
            {
                if (value)
                {
                    if (Visibility != ViewStates.Visible)
                    {
                        Visibility = ViewStates.Visible;
                        Invalidate();
                    }
                }
                else
                {
                    if (Visibility != ViewStates.Invisible)
                    {
                        Visibility = ViewStates.Invisible;
                        Invalidate();
                    }
                }
            }
        }

        public string Text
        {
            get
            {
                return defaultTextView.Text;
            }
            set
            {
                defaultTextView.Text = value;
            }
        }

        public object Content
        {
            get
            {
                return content;
            }

            set
            {
                content = value;
                InternalContent = value;
            }
        }

        /// <summary>
        /// Content keeps the object itself, while this shows its ToString text, with null shown as
        /// an empty string. The text is replaced only when it differs.
        /// </summary>
        internal object InternalContent
        {
            get
            {
                return Text;
            }

            set
            {
                string actualContent = "";
                if(value != null)
                {
                    actualContent = value.ToString();
                }

                if (Text != actualContent)
                {
                    Text = actualContent;
                }
            }
        }

        public C1Thickness Padding
        {
            get
            {
                return pad;
            }
            set
            {
                pad = value;
            }
        }

        /// <summary>
        /// The screen size is read again on every layout, so placement follows the current display
        /// metrics.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);

            double toolTipWidth = this.GetActualWidth();
            double toolTipHeight = this.GetActualHeight();

            var displayMetrics = Context.Resources.DisplayMetrics;
            screenWidth = displayMetrics.WidthPixels;
            screenHeight = displayMetrics.HeightPixels;

            double toolTipGapAboveTouch = 10.0;
            double toolTipGapFromLeftEdge = 25.0;
            // Used only when Point is null; for example, a touch at (300, 400) gives an anchor at
            // (290, 425).
            C1Point p = new C1Point(InternalPoint.X - toolTipGapAboveTouch, InternalPoint.Y + toolTipGapFromLeftEdge);
            C1Point b = (Point == null) ? p : Point.Value;
            C1Point c = AjustTooltipContentSize(b, toolTipWidth, toolTipHeight);

            this.SetX((float)c.X);
            this.SetY((float)c.Y);
        }

        private C1Point AjustTooltipContentSize(C1Point point, double toolTipWidth, double toolTipHeight)
        {
            // Padding is added to the measured size; for example, a 200 by 150 view is treated as
            // 220 by 170 for placement.
            toolTipWidth += Padding.Left + Padding.Right;
            toolTipHeight += Padding.Top + Padding.Bottom;

            double x = point.X;
            double y = point.Y - toolTipHeight;

            // Overflow past the right edge moves the tooltip left: with screenWidth 1080 and width
            // 220, an x of 950 becomes 850. A tooltip wider than the screen, say 1300, gives -230
            // and is pinned at x 10.
            if (x + toolTipWidth > screenWidth - gap)
            {
                x = screenWidth - gap - toolTipWidth;
                if (x + gap < 0)
                {
                    x = gap;
                }
            }

            // If the tooltip would cross the top edge, it goes below the anchor instead; for
            // example, anchor y 100 with height 170 gives y 100 rather than -70.
            if (point.Y - toolTipHeight < 0)
            {
                y = point.Y;
            }

            C1Point result = new C1Point(x, y);
            return result;
        }
    }
}
