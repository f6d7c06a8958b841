/*
 * Scroll panel around the check list whose height follows its content up to MaxHeight, 200 by
 * default. Layout runs on the scrollable content first, sizes the panel, then lays out again at
 * the final height.
 */
using C1.Framework;
using C1.Win.DataFilter.Styles;
using System.Windows.Forms;
using C1.Win.C1Themes;
using System.Drawing;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    // wrap CheckList to horizontal varying lenght
    internal class ListScrollBarPanel : ScrollBarPanel
    {
        public ListScrollBarPanel()
        {
            ScrollablePanel.HitTestable = true;
        }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                ScrollablePanel.Layout(g);

                base.Layout(g);
                Size sz = ContentElement.Size;

                if (sz.Height > MaxHeight)
                {
                    // Content taller than MaxHeight is clipped to it and left to the scroll bar.
                    Height = MaxHeight;
                }
                else
                {
                    Height = sz.Height;
                    ScrollBarElement scrollH = ScrollBarHorizontal;
                    if (scrollH.IsVisible)
                    {
                        // Room for the horizontal scroll bar scales with zoom and rounds: 17 ×
                        // 1.25 + 0.5 = 21.75 becomes 21.
                        Height += (int)(SystemInformation.HorizontalScrollBarHeight * scrollH.ZoomFactor + 0.5f);
                    }
                }
                // The second base layout lets children arrange themselves at the new height.
                base.Layout(g);
            }
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            theme.ScrollBar.ApplyToScrollBarPanel(this);
            SetDirty(true);
        }

        public int MaxHeight { get; set; } = 200;
    }
}
