/*
 * Turns a MapLegend into drawable rows and hands their sizing and placement to a layout object
 * chosen from the legend's Layout value. Rows and layout are built lazily by Init on the first
 * Measure or Render, and again after SetFullRepaint, with both methods checking the shared
 * _fullRepaint flag. Render arranges the rows inside the given bounds, then draws each visible row
 * between BeforeRenderLegend and AfterRenderLegend. Right-to-left devices get the text cell before
 * the marker.
 */
using C1.Win.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.FlexMap
{
    internal class LegendRenderer
    {
        private readonly MapLegend _legend;
        private IMapLegendLayout _legendLayout;
        private IEnumerable<MapLegendRow> _legendRows;
        /// <summary>
        /// The flag starts true so that the first Measure or Render builds the rows.
        /// </summary>
        private bool _fullRepaint = true;

        public LegendRenderer(MapLegend legend)
        {
            _legend = legend;
        }

        private void Init(bool rightToLeft)
        {
            // Rows must be built before the layout, because CreateLayout hands _legendRows to the
            // layout. ToArray fixes the row objects, so the layout and Render use the same
            // instances.
            _legendRows = _legend.Items.Select(x => CreateLegendRow(x, rightToLeft)).ToArray();
            _legendLayout = CreateLayout(_legend.Layout);
        }

        public void SetFullRepaint()
        {
            _fullRepaint = true;
        }

        public Size Measure(IMapDevice device, Size constaints)
        {
            if (_fullRepaint)
            {
                Init(device.RightToLeft);
                _fullRepaint = false;
            }
            // A legend with no items measures as Size.Empty and renders nothing.
            if (_legendRows == null || !_legendRows.Any())
                return Size.Empty;
            bool isFit;
            var measuredSize = _legendLayout.Measure(device, constaints, out isFit);

            // The layout's fit flag is ignored, and the result is clamped so it never exceeds the
            // constraints.
            return new Size(
                Math.Min(measuredSize.Width, constaints.Width),
                Math.Min(measuredSize.Height, constaints.Height));
        }

        public void Render(IMapDevice device, Rect bounds)
        {
            if (_fullRepaint)
            {
                Init(device.RightToLeft);
                _fullRepaint = false;
            }
            if (_legendRows == null || !_legendRows.Any())
                return;
            bool isFit;
            // Arrange runs first so every row has bounds before it is drawn.
            _legendLayout.Arrange(device, bounds, out isFit);
            device.BeforeRenderLegend(_legend);
            foreach (var row in _legendRows)
            {
                if(!row.IsHidden)
                    row.Draw(device);
            }
            device.AfterRenderLegend(_legend);
        }

        private MapLegendRow CreateLegendRow(MapLegendItem item, bool rightToLeft)
        {
            return rightToLeft 
                ? new MapLegendRow(
                    new MapLegendCell((IMapLegendItemPart)new MapLegendText(WrapTextByThreshold(item.Label), item.Style)), 
                    new MapLegendCell((IMapLegendItemPart)new MapLegendMarker(item))) 
                : new MapLegendRow(
                    new MapLegendCell((IMapLegendItemPart)new MapLegendMarker(item)), 
                    new MapLegendCell((IMapLegendItemPart)new MapLegendText(WrapTextByThreshold(item.Label), item.Style)));
        }

        /// <summary>
        /// Inserts a line break after any whitespace character that brings the current line to the
        /// threshold, so words are never split. A threshold of 0 or less disables wrapping. Example
        /// with threshold 5: "aaaa bbbbbb cc" becomes "aaaa ", a break, "bbbbbb ", a break, then
        /// "cc".
        /// </summary>
        private string WrapTextByThreshold(string text)
        {
            if(string.IsNullOrEmpty(text))
                return text;
            var textWrapThreshold = _legend.TextWrapThreshold;
            if (textWrapThreshold > 0 && text.Length > textWrapThreshold)
            {
                var sb = new StringBuilder(text.Length);
                int lineStart = 0;
                foreach (var ch in text)
                {
                    // Whitespace at the start of a wrapped line is skipped, but leading whitespace
                    // of the whole text is kept because the builder is still empty then.
                    if (char.IsWhiteSpace(ch) && lineStart == 0 && sb.Length > 0)
                    {
                        continue;
                    }
                    sb.Append(ch);
                    lineStart++;
                    // A newline already in the text restarts the count, so existing lines are
                    // measured separately.
                    if (ch == '\n')
                        lineStart = 0;
                    if (char.IsWhiteSpace(ch) && lineStart >= textWrapThreshold)
                    {
                        lineStart = 0;
                        sb.AppendLine();
                    }
                }
                return sb.ToString();
            }
            return text;
        }

        private IMapLegendLayout CreateLayout(MapLegendLayout layout)
        {
            switch (layout)
            {
                case MapLegendLayout.AutoTable:
                    return new MapLegendAutoTableLayout(_legend, _legendRows);
                case MapLegendLayout.Row:
                    return new MapLegendRowLayout(_legend, _legendRows);
                case MapLegendLayout.TallTable:
                    return new MapLegendTallTableLayout(_legend, _legendRows);
                case MapLegendLayout.WideTable:
                    return new MapLegendWideTableLayout(_legend, _legendRows);
                // Column and any unlisted value fall back to the column layout.
                default:
                    return new MapLegendColumnLayout(_legend, _legendRows);
            }
        }
    }
}
