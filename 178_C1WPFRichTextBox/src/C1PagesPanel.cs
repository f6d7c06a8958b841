// Written from its caller (ScrollPresenter, which re-measures it with the presenters when the text wraps
// anew): the panel of the print view, in which each page's presenter stands. It stands in no part. It stacks
// its pages from top to bottom, centred across its width, with a gap around each.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.RichTextBox
#else
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.RichTextBox
#endif
{
    public class C1PagesPanel : Panel
    {
        /// <summary>Gets or sets the gap around each page.</summary>
        public double PageGap { get; set; } = 10;

        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0, height = PageGap;
            foreach (UIElement page in Children)
            {
                page.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                width = Math.Max(width, page.DesiredSize.Width);
                height += page.DesiredSize.Height + PageGap;
            }
            return new Size(width + 2 * PageGap, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double top = PageGap;
            foreach (UIElement page in Children)
            {
                var size = page.DesiredSize;
                page.Arrange(new Rect(Math.Max(PageGap, (finalSize.Width - size.Width) / 2), top, size.Width, size.Height));
                top += size.Height + PageGap;
            }
            return finalSize;
        }
    }
}
