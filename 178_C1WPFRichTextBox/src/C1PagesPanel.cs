// Written from its caller (ScrollPresenter, which re-measures it with the presenters when the text wraps
// anew): the panel of the print view, in which each page's presenter stands. It stands in no part. It stacks
// its pages from top to bottom in rows of Columns pages (the ribbon's views set it), each row centred across its width, with a gap around each.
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

        /// <summary>
        /// Gets or sets how many pages stand side by side in a row (the ribbon's one page and two pages views set 1
        /// and 2); less than 1 counts as 1.
        /// </summary>
        public int Columns { get; set; } = 1;

        private int ColumnCount { get { return Math.Max(1, Columns); } }

        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0, height = PageGap, rowWidth = PageGap, rowHeight = 0;
            var column = 0;
            foreach (UIElement page in Children)
            {
                page.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                rowWidth += page.DesiredSize.Width + PageGap;
                rowHeight = Math.Max(rowHeight, page.DesiredSize.Height);
                if (++column == ColumnCount)
                {
                    width = Math.Max(width, rowWidth);
                    height += rowHeight + PageGap;
                    column = 0;
                    rowWidth = PageGap;
                    rowHeight = 0;
                }
            }
            if (column > 0)
            {
                width = Math.Max(width, rowWidth);
                height += rowHeight + PageGap;
            }
            return new Size(Math.Max(width, 2 * PageGap), height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Each row of ColumnCount pages is centred across the width, as one page alone was.
            var pages = new UIElement[Children.Count];
            for (var i = 0; i < pages.Length; i++) pages[i] = Children[i];
            double top = PageGap;
            for (var first = 0; first < pages.Length; first += ColumnCount)
            {
                var count = Math.Min(ColumnCount, pages.Length - first);
                double rowWidth = PageGap * (count - 1), rowHeight = 0;
                for (var i = first; i < first + count; i++)
                {
                    rowWidth += pages[i].DesiredSize.Width;
                    rowHeight = Math.Max(rowHeight, pages[i].DesiredSize.Height);
                }
                var left = Math.Max(PageGap, (finalSize.Width - rowWidth) / 2);
                for (var i = first; i < first + count; i++)
                {
                    var size = pages[i].DesiredSize;
                    pages[i].Arrange(new Rect(left, top, size.Width, size.Height));
                    left += size.Width + PageGap;
                }
                top += rowHeight + PageGap;
            }
            return finalSize;
        }
    }
}
