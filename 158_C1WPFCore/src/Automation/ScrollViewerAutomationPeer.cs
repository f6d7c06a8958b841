/*
 * Exposes a C1ScrollViewer to UI Automation as a Pane that also serves as its own Scroll pattern
 * provider. The view-size and scroll-percent properties are computed on demand from the owner's
 * extent, viewport and offset values. Scroll finds the child scroll bar peers and runs ScrollBar
 * line and page commands on their bars, while SetScrollPercent turns percentages into offsets for
 * one ChangeView call. RaiseAutomationEvents rebuilds the previous scroll values from the numbers
 * it is given, using the static helpers, and reports each property whose value has changed.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Core.Automation
{
    /// <summary>
    /// Every member reads through the Owner cast to C1ScrollViewer, which the constructor
    /// guarantees by accepting only that type.
    /// </summary>
    public class ScrollViewerAutomationPeer : FrameworkElementAutomationPeer, IScrollProvider
    {
        public ScrollViewerAutomationPeer(C1ScrollViewer owner)
            : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return "C1ScrollViewer";
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Pane;
        }

        /// <summary>
        /// Answering with this for Scroll makes the peer itself the IScrollProvider; every other
        /// pattern request goes to the base peer.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Scroll)
                return this;

            return base.GetPattern(patternInterface);
        }

        /// <summary>
        /// Owner is a C1ScrollViewer for every instance built through the constructor, so this cast
        /// does not yield null.
        /// </summary>
        public C1ScrollViewer ScrollViewer
        {
            get { return Owner as C1ScrollViewer; }
        }

        public bool HorizontallyScrollable
        {
            get { return ScrollViewer.ScrollableWidth > 0; }
        }

        public bool VerticallyScrollable
        {
            get { return ScrollViewer.ScrollableHeight > 0; }
        }

        public double HorizontalViewSize
        {
            get
            {
                // The result is the visible share of the content as a percentage, e.g. viewport
                // 200 over extent 800 gives 25. An empty extent reports 100, meaning everything is
                // visible, instead of dividing by zero.
                return ScrollViewer.ExtentWidth != 0 ? ScrollViewer.ViewportWidth * 100 / ScrollViewer.ExtentWidth : 100;
            }
        }

        public double VerticalViewSize
        {
            get { return ScrollViewer.ExtentHeight != 0 ? ScrollViewer.ViewportHeight * 100 / ScrollViewer.ExtentHeight : 100; }
        }

        public double HorizontalScrollPercent
        {
            // The offset is measured against the scrollable range, not the extent, e.g. offset 150
            // of scrollable width 300 gives 50. A zero range reports 0.
            get { return ScrollViewer.ScrollableWidth > 0 ? ScrollViewer.HorizontalOffset * 100 / ScrollViewer.ScrollableWidth : 0; }
        }

        public double VerticalScrollPercent
        {
            get { return ScrollViewer.ScrollableHeight > 0 ? ScrollViewer.VerticalOffset * 100 / ScrollViewer.ScrollableHeight : 0; }
        }

        /// <summary>
        /// Each axis is handled on its own: increments map to right or down and decrements to left
        /// or up, Large maps to a page and Small to a line. An amount such as NoScroll matches no
        /// case, so that axis does not move.
        /// </summary>
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            // The horizontal bar is the Owner of the first child ScrollBarAutomationPeer whose
            // orientation is horizontal, and the routed command below is executed with that bar as
            // its target.
            var horizontalScroll = (base.GetChildren().OfType<ScrollBarAutomationPeer>().FirstOrDefault(c =>
            {
                return c.GetOrientation() == AutomationOrientation.Horizontal;
            })).Owner as ScrollBar;
            // The vertical bar is found the same way, by the first child scroll bar peer with
            // vertical orientation.
            var verticalScroll = (base.GetChildren().OfType<ScrollBarAutomationPeer>().FirstOrDefault(c =>
            {
                return c.GetOrientation() == AutomationOrientation.Vertical;
            })).Owner as ScrollBar;

            switch (horizontalAmount)
            {
                case ScrollAmount.LargeIncrement:
                    ScrollBar.PageRightCommand.Execute(null, horizontalScroll);
                    break;

                case ScrollAmount.LargeDecrement:
                    ScrollBar.PageLeftCommand.Execute(null, horizontalScroll);
                    break;

                case ScrollAmount.SmallIncrement:
                    ScrollBar.LineRightCommand.Execute(null, horizontalScroll);
                    break;

                case ScrollAmount.SmallDecrement:
                    ScrollBar.LineLeftCommand.Execute(null, horizontalScroll);
                    break;
            }

            switch (verticalAmount)
            {
                case ScrollAmount.LargeIncrement:
                    ScrollBar.PageDownCommand.Execute(null, verticalScroll);
                    break;

                case ScrollAmount.LargeDecrement:
                    ScrollBar.PageUpCommand.Execute(null, verticalScroll);
                    break;

                case ScrollAmount.SmallIncrement:
                    ScrollBar.LineDownCommand.Execute(null, verticalScroll);
                    break;

                case ScrollAmount.SmallDecrement:
                    ScrollBar.LineUpCommand.Execute(null, verticalScroll);
                    break;
            }
        }

        /// <summary>
        /// NoScroll keeps the current offset on that axis; any other value is a share of the
        /// scrollable range, e.g. 40 percent of scrollable width 500 gives offset 200.
        /// </summary>
        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            var horizontalOffset = horizontalPercent == ScrollPatternIdentifiers.NoScroll ? ScrollViewer.HorizontalOffset : ScrollViewer.ScrollableWidth * horizontalPercent / 100;
            var verticalOffset = verticalPercent == ScrollPatternIdentifiers.NoScroll ? ScrollViewer.VerticalOffset : ScrollViewer.ScrollableHeight * verticalPercent / 100;

            // Both offsets are passed together, so one call moves both axes.
            ScrollViewer.ChangeView(horizontalOffset, verticalOffset, null, false);
        }

        /// <summary>
        /// Content counts as scrollable only when the extent is larger than the viewport; equal
        /// sizes are not scrollable.
        /// </summary>
        private static bool AutomationIsScrollable(double extent, double viewport)
        {
            return extent > viewport;
        }

        /// <summary>
        /// This rebuilds a scroll percent from explicit values, returning -1 when nothing can
        /// scroll. For example, extent 1000, viewport 400 and offset 300 give 300 * 100 / 600 = 50.
        /// </summary>
        private static double AutomationGetScrollPercent(double extent, double viewport, double actualOffset)
        {
            if (!AutomationIsScrollable(extent, viewport))
                return -1;

            return actualOffset * 100 / (extent - viewport);
        }

        /// <summary>
        /// The result is capped at 100 and an empty extent gives 100, e.g. viewport 500 over extent
        /// 400 gives 125, which is reported as 100.
        /// </summary>
        private static double AutomationGetViewSize(double extent, double viewport)
        {
            if (extent == 0)
                return 100;

            return System.Math.Min(100, viewport * 100 / extent);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RaiseAutomationEvents(double extentX, double extentY, double viewportX, double viewportY, double offsetX, double offsetY)
        {
            // The supplied extents are the values from before the view changed (C1ScrollViewer reads
            // them first), and the properties give the new values.
            if (ListenerExists(AutomationEvents.PropertyChanged))
            {
                if (AutomationIsScrollable(extentX, viewportX) != HorizontallyScrollable)
                    RaisePropertyChangedEvent(ScrollPatternIdentifiers.HorizontallyScrollableProperty, AutomationIsScrollable(extentX, viewportX), HorizontallyScrollable);

                if (AutomationIsScrollable(extentY, viewportY) != VerticallyScrollable)
                    RaisePropertyChangedEvent(ScrollPatternIdentifiers.VerticallyScrollableProperty, AutomationIsScrollable(extentY, viewportY), VerticallyScrollable);

                if (AutomationGetViewSize(extentX, viewportX) != HorizontalViewSize)
                    RaisePropertyChangedEvent(ScrollPatternIdentifiers.HorizontalViewSizeProperty, AutomationGetViewSize(extentX, viewportX), HorizontalViewSize);

                if (AutomationGetViewSize(extentY, viewportY) != VerticalViewSize)
                    RaisePropertyChangedEvent(ScrollPatternIdentifiers.VerticalViewSizeProperty, AutomationGetViewSize(extentY, viewportY), VerticalViewSize);

                // The rebuilt old percent is -1 when the content was not scrollable, while the
                // property reports 0 in that case, so the two are compared as they stand.
                if (AutomationGetScrollPercent(extentX, viewportX, offsetX) != HorizontalScrollPercent)
                    RaisePropertyChangedEvent(ScrollPatternIdentifiers.HorizontalScrollPercentProperty, AutomationGetScrollPercent(extentX, viewportX, offsetX), HorizontalScrollPercent);

                if (AutomationGetScrollPercent(extentY, viewportY, offsetY) != VerticalScrollPercent)
                    RaisePropertyChangedEvent(ScrollPatternIdentifiers.VerticalScrollPercentProperty, AutomationGetScrollPercent(extentY, viewportY, offsetY), VerticalScrollPercent);
            }
        }
    }
}
