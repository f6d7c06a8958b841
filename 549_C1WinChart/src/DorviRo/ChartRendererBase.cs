namespace DorviRo
{
    /// <summary>
    /// What the chart renderers (Cartesian, pie, radar, ...) share: the places of the legend, header and footer
    /// within the chart, measuring the legend and drawing the titles. Written from its callers.
    /// </summary>
    internal class ChartRendererBase
    {
        protected IChartBase _chartBase;

        // the legend's, header's and footer's rectangles within the chart
        protected _Rect _legendRect;
        protected _Rect _headerRect;
        protected _Rect _footerRect;

        protected Position _legendPosition;

        /// <summary>The header's rectangle of the last render (empty without a header).</summary>
        internal _Rect HeaderRect { get { return _headerRect; } }

        /// <summary>The footer's rectangle of the last render (empty without a footer).</summary>
        internal _Rect FooterRect { get { return _footerRect; } }

        /// <summary>
        /// Places the legend at its side of rect (centred along it) and returns what is left of rect.
        /// </summary>
        protected _Rect MeasureLegend(IRenderEngine engine, ILegend legend, _Rect rect)
        {
            double width = rect.Width, height = rect.Height;
            _legendPosition = legend.GetPosition(width, height);
            _Size sz = legend.GetDesiredSize(engine, width, height);
            var p = new _Point();
            switch (_legendPosition)
            {
                case Position.Right:
                    width -= sz.Width;
                    p = new _Point(rect.Left + width, rect.Top + 0.5 * (height - sz.Height));
                    break;
                case Position.Left:
                    width -= sz.Width;
                    p = new _Point(rect.Left, rect.Top + 0.5 * (height - sz.Height));
                    rect.Left += sz.Width;
                    break;
                case Position.Bottom:
                    height -= sz.Height;
                    p = new _Point(rect.Left + 0.5 * (width - sz.Width), rect.Top + height);
                    break;
                case Position.Top:
                    height -= sz.Height;
                    p = new _Point(rect.Left + 0.5 * (width - sz.Width), rect.Top);
                    rect.Top += sz.Height;
                    break;
                default:
                    sz = new _Size(0, 0);
                    break;
            }
            _legendRect = new _Rect(p.X, p.Y, sz.Width, sz.Height);
            rect.Width = width;
            rect.Height = height;
            return rect;
        }

        /// <summary>
        /// Draws the header (at the top of rect) or the footer (at its bottom) with its style ("Header", "Footer")
        /// and border ("HeaderBorder", "FooterBorder"), aligned by the style's HAlign (0 left, 1 centre, 2 right),
        /// and returns what is left of rect. An empty title takes no room.
        /// </summary>
        protected _Rect DrawTitle(IRenderEngine engine, _Rect rect, string title, bool isFooter)
        {
            if (isFooter)
                _footerRect = _Rect.Empty;
            else
                _headerRect = _Rect.Empty;
            if (string.IsNullOrEmpty(title))
                return rect;

            var style = _chartBase.GetStyle(null);
            var titleStyle = _chartBase.GetStyle(isFooter ? "Footer" : "Header");
            if (titleStyle == null)
                titleStyle = style;
            else
            {
                // the text is drawn with the stroke: with none, the fill
                if (titleStyle.Stroke == null)
                    titleStyle.Stroke = titleStyle.Fill;
                if (style != null)
                    titleStyle = titleStyle.Combine(style);
            }
            var borderStyle = _chartBase.GetStyle(isFooter ? "FooterBorder" : "HeaderBorder");

            engine.SetFont(titleStyle?.Font);
            _Size titleSize = engine.MeasureString(title);
            double border = borderStyle != null ? borderStyle.StrokeThickness : 0, padding = 2;
            double boxHeight = titleSize.Height + 2 * border + 2 * padding;
            double boxWidth = titleSize.Width + 2 * border + 2 * padding;
            int alignment = titleStyle != null ? titleStyle.HAlign : 1;

            rect.Height -= boxHeight;
            double top = isFooter ? rect.Bottom : rect.Top;
            double left = alignment == 0 ? rect.Left : alignment == 2 ? rect.Right - boxWidth : rect.Left + 0.5 * (rect.Width - boxWidth);
            var box = new _Rect(left, top, boxWidth, boxHeight);
            if (isFooter)
                _footerRect = box;
            else
            {
                _headerRect = box;
                rect.Top += boxHeight;
            }

            if (borderStyle != null && border > 0)
            {
                engine.SetFill(borderStyle.Fill);
                engine.SetStroke(borderStyle.Stroke);
                engine.SetStrokePattern(borderStyle.StrokePattern);
                engine.SetStrokeThickness(border);
                engine.DrawRect(box.Left + 0.5 * border, box.Top + 0.5 * border, box.Width - border, box.Height - border);
            }
            engine.SetFill(titleStyle?.Stroke);
            var textRect = new _Rect(box.Left + border + padding, box.Top + border + padding, titleSize.Width, titleSize.Height);
            engine.DrawString(title, new _Point(textRect.Left, textRect.Top));
            return rect;
        }
    }
}
