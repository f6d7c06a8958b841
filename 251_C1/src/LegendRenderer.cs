/*
 * Lays out and draws a map legend. On the first Measure or Draw after construction or Invalidate,
 * it builds one row per legend item and a layout object chosen from the legend's Layout setting.
 * It then measures or arranges those rows through that layout. Rows the arrangement marks as
 * overflowed are skipped when drawing, and drawing is bracketed by the device's legend begin and
 * end calls. With no items Measure returns Size.Empty and Draw does nothing.
 */
using C1.FlexMap;
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal class LegendRenderer
{
    private readonly MapLegend legend;

    private ILayoutElement layout;

    private IEnumerable<LegendRow> rows;

    /// <summary>
    /// Starts true so the first Measure or Draw builds the rows; Invalidate sets it again so the
    /// next call rebuilds from legend.Items and legend.Layout.
    /// </summary>
    private bool needsInit = true;

    public LegendRenderer(MapLegend legend)
    {
        this.legend = legend;
    }

    public void Invalidate()
    {
        needsInit = true;
    }

    public Size Measure(IMapDevice device, Size availableSize)
    {
        if (needsInit)
        {
            // The device's right-to-left flag is read only at rebuild time; reordering symbol and
            // text cells after a direction change needs Invalidate.
            Init(device.RightToLeft);
            needsInit = false;
        }

        if (rows == null || rows.Any() == false)
        {
            return Size.Empty;
        }

        bool shouldShrink;
        Size size = layout.Measure(device, availableSize, out shouldShrink);
        // The layout may ask for more room than offered; the result is clamped to the available
        // size on each axis.
        return new Size(Math.Min(size.Width, availableSize.Width), Math.Min(size.Height, availableSize.Height));
    }

    public void Draw(IMapDevice device, Rect bounds)
    {
        if (needsInit)
        {
            Init(device.RightToLeft);
            needsInit = false;
        }

        if (rows == null || rows.Any() == false)
        {
            return;
        }

        bool shouldShrink;
        // Arrangement runs before the loop because the rows' IsOverflowed flags are read right
        // after it.
        layout.Arrange(device, bounds, out shouldShrink);

        device.BeforeRenderLegend(legend);
        foreach (var item in rows)
        {
            if (!item.IsOverflowed)
            {
                item.Draw(device);
            }
        }
        device.AfterRenderLegend(legend);
    }

    /// <summary>
    /// Right-to-left puts the text cell before the symbol cell; otherwise the symbol comes first.
    /// </summary>
    private LegendRow CreateRow(MapLegendItem item, bool rightToLeft)
    {
        if (!rightToLeft)
        {
            return new LegendRow(new LegendCell[] { new LegendCell(new LegendSymbol(item)), new LegendCell(new TextLegendItem(WrapLabel(item.Label), item.Style)) });
        }
        else
        {
            return new LegendRow(new LegendCell[] { new LegendCell(new TextLegendItem(WrapLabel(item.Label), item.Style)), new LegendCell(new LegendSymbol(item)) });
        }
    }

    private string WrapLabel(string label)
    {
        if (string.IsNullOrEmpty(label))
        {
            return label;
        }

        // legend.Spacing is compared with character counts here; a value of zero or below, or a
        // label no longer than it, leaves the label unwrapped.
        int maxWidth = legend.Spacing;

        if (maxWidth <= 0 || label.Length <= maxWidth)
        {
            return label;
        }

        var builder = new StringBuilder(label.Length);
        int count = 0;
        // Breaks only after a whitespace character once the line has reached maxWidth characters,
        // so words are never split. Whitespace at the start of a new line is dropped, and an
        // embedded newline restarts the count. Example: maxWidth 5 and "aaaa bbbb cc" become "aaaa
        // ", "bbbb ", "cc" on three lines.
        foreach (char c in label)
        {
            if (char.IsWhiteSpace(c) && count == 0 && builder.Length > 0)
            {
                continue;
            }

            builder.Append(c);
            count++;
            if (c == '\n')
            {
                count = 0;
            }

            if (char.IsWhiteSpace(c) && count >= maxWidth)
            {
                count = 0;
                builder.AppendLine();
            }
        }

        return builder.ToString();
    }

    private void Init(bool rightToLeft)
    {
        // Rows are built first because CreateLayout passes them to the layout; ToArray makes the
        // layout and the draw loop share the same row objects.
        rows = legend.Items.Select(item => CreateRow(item, rightToLeft)).ToArray();
        layout = CreateLayout(legend.Layout);
    }

    private ILayoutElement CreateLayout(MapLegendLayout legendLayout)
    {
        switch (legendLayout)
        {
            case MapLegendLayout.AutoTable:
                return new AutoTableLayout(legend, rows);
            case MapLegendLayout.Row:
                return new StackedLayout(legend, rows);
            case MapLegendLayout.TallTable:
                return new ColumnFlowLayout(legend, rows);
            case MapLegendLayout.WideTable:
                return new ColumnGridLayout(legend, rows);
            // Layout values not listed above fall back to the default layout.
            default:
                return new DefaultLegendLayout(legend, rows);
        }
    }
}
