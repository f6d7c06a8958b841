/*
 * Scrollable panel whose height follows its content up to MaxHeight, which is 200 by default.
 * Layout measures the inner panel, lays out once to learn the content size, sets the height, then
 * lays out again so the scroll bars match the new height.
 */
using C1.Framework;
using System.Drawing;
using C1.Win.DataFilter.Styles;
using C1.Win.C1Themes;

internal class ScrollContainer : ScrollBarPanel
{
    int _maxHeight = 200;

    public ScrollContainer()
    {
        ScrollablePanel.HitTestable = true;
    }

    public int MaxHeight
    {
        get { return _maxHeight; }
        set { _maxHeight = value; }
    }

    public override void Layout(Graphics g)
    {
        if (IsDirty)
        {
            ScrollablePanel.Layout(g);

            base.Layout(g);

            Size sz = ContentElement.Size;

            // For example, content 350 high is clamped to 200 and scrolls, while content 120 high
            // with a visible horizontal bar 17 high gives a height of 137.
            if (sz.Height > MaxHeight)
            {
                Height = MaxHeight;
            }
            else
            {
                Height = sz.Height;

                ScrollBarElement hscroll = ScrollBarHorizontal;
                if (hscroll.IsVisible)
                {
                    Height = Height + hscroll.Height;
                }
            }

            base.Layout(g);
        }
    }

    public void ApplyTheme(DataFilterTheme theme)
    {
        theme.ScrollBar.ApplyScrollBarPanelStyle(this);
        SetDirty(true);
    }
}
