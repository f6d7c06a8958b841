/*
 * Legend rows keep their own copy of their cells and report a content size built from the cells'
 * measured sizes. The text item measures and draws a string with a one-unit margin on each side.
 * Layout code reads a row's ContentSize, calls Arrange with the bounds it chose, and Draw then has
 * each cell update its layout rectangle on the device.
 */
using System;
using System.Collections.Generic;
using C1.FlexMap;
using C1.Win.Interop;

internal sealed class LegendRow
{
    private readonly IList<LegendCell> _cells;

    public LegendRow(IEnumerable<LegendCell> cells)
    {
        if (cells == null)
            throw new ArgumentNullException("cells");

        // Copies the sequence, so later changes to the caller's collection do not change the row.
        _cells = new List<LegendCell>(cells);
    }

    public IList<LegendCell> Cells
    {
        get { return _cells; }
    }

    public bool IsOverflowed { get; set; }

    public Rect Bounds { get; private set; }

    public Size ContentSize
    {
        get
        {
            // Cells sit side by side, so widths add up and the tallest cell sets the height: cells
            // of 30x10 and 20x14 give 50x14. The values come from each cell's stored
            // DesiredItemSize; no new measuring happens here.
            double max_width = 0, max_height = 0;
            foreach (var legend_item in Cells)
            {
                max_width += legend_item.DesiredItemSize.Width;
                max_height = Math.Max(max_height, legend_item.DesiredItemSize.Height);
            }
            return new Size(max_width, max_height);
        }
    }

    public void Arrange(IMapDevice device, Rect layoutSize)
    {
        Bounds = layoutSize;
    }

    public void Draw(IMapDevice device)
    {
        foreach (var cell in Cells)
            cell.UpdateLayoutRect(device);
    }
}

internal sealed class TextLegendItem : ILegendContent
{
    public TextLegendItem(string text, IMapStyle style)
    {
        Text = text;
        Style = style;
    }

    public string Text { get; private set; }
    public IMapStyle Style { get; private set; }

    public Size Measure(IMapDevice device, Size constraints)
    {
        var desired_size = device.MeasureString(Text, -1, Style);
        // Adds one unit on each side, which matches the inset Draw removes, so text measured at
        // 40x12 reserves 42x14.
        return new Size(desired_size.Width + 2, desired_size.Height + 2);
    }

    public void Draw(IMapDevice device, Rect rect)
    {
        var deflate_rect = new Rect(rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2);

        device.DrawString(Text, Style, deflate_rect);
    }
}
