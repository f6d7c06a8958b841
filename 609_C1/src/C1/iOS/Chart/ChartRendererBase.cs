using C1.iOS.Core;
using CoreGraphics;

namespace C1.iOS.Chart
{
    /// <summary>
    /// The base of the chart and pie renderers (the Android chart's form less its Render contract, which the iOS
    /// renderers do not take, over the iOS core's render engine): lays out the legend and the titles, shrinking the
    /// remaining chart rectangle as each one is placed. ClipHeaderAndFooterRect takes a title's room while the chart is laid out; DrawTitle draws
    /// it afterwards into the rectangle as it was before that clip.
    /// </summary>
    internal abstract class ChartRendererBase
    {
        protected IChartBase _chartBase;

        // actual legend/header/footer rectangles within overal chart area
        protected _Rect _legendRect;
        protected _Rect _headerRect;
        protected _Rect _footerRect;

        protected ChartPositionType _legendPosition;

        /// <summary>
        /// Returns the rectangle left for the chart after the legend.
        /// </summary>
        protected _Rect MeasureLegend(IRenderEngine engine, IChartLegend legend, _Rect rect)
        {
            double width = rect.Width;
            double height = rect.Height;

            _legendPosition = legend.GetPosition(width, height);

            _Size sz = legend.GetDesiredSize(engine, width, height);

            _Point p = new _Point();
            switch (_legendPosition)
            {
                case ChartPositionType.Right:
                    width -= sz.Width;
                    p = new _Point(rect.Left + width, rect.Top + 0.5 * (height - sz.Height));
                    break;

                case ChartPositionType.Left:
                    width -= sz.Width;
                    p = new _Point(rect.Left, rect.Top + 0.5 * (height - sz.Height));
                    rect.Left += sz.Width;
                    break;

                case ChartPositionType.Bottom:
                    height -= sz.Height;
                    p = new _Point(rect.Left + 0.5 * (width - sz.Width), rect.Top + height);
                    break;

                case ChartPositionType.Top:
                    height -= sz.Height;
                    p = new _Point(rect.Left + 0.5 * (width - sz.Width), rect.Top);
                    rect.Top += sz.Height;
                    break;
            }
            _legendRect = new _Rect(p.X, p.Y, sz.Width, sz.Height);

            rect.Width = width;
            rect.Height = height;
            return rect;
        }

        /// <summary>Takes the title's box from the rectangle, without drawing it.</summary>
        protected _Rect ClipHeaderAndFooterRect(IRenderEngine engine, _Rect rect, string title, bool isFooter)
        {
            return LayoutTitle(engine, rect, title, isFooter, false);
        }

        /// <summary>Draws the title into the rectangle as it was before ClipHeaderAndFooterRect took its box.</summary>
        protected _Rect DrawTitle(IRenderEngine engine, _Rect rect, string title, bool isFooter = false)
        {
            return LayoutTitle(engine, rect, title, isFooter, true);
        }

        /// <summary>
        /// Title box = text size + 2 × border + 2 × 2 padding, taken from rect.Height; a header also moves the
        /// top down. An empty title leaves its rectangle empty and rect unchanged.
        /// </summary>
        _Rect LayoutTitle(IRenderEngine engine, _Rect rect, string title, bool isFooter, bool draw)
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
            {
                titleStyle = style;
            }
            else
            {
                // Title text is drawn with the Stroke colour, so an unset Stroke falls back to Fill.
                if (titleStyle.Stroke == null)
                    titleStyle.Stroke = titleStyle.Fill;
                titleStyle = titleStyle.Combine(style);
            }
            var borderStyle = _chartBase.GetStyle(isFooter ? "FooterBorder" : "HeaderBorder");

            if (titleStyle != null && titleStyle.Font != null)
                engine.SetFont(titleStyle.Font as C1Font);
            CGSize sz = engine.MeasureString(title);

            // HAlign: 0 is left, 2 is right, anything else is centred.
            var alignment = titleStyle != null ? titleStyle.HAlign : 1;
            double titleBorderThickness = borderStyle != null ? borderStyle.StrokeThickness : 0, padding = 2;
            double boxHeight = sz.Height + 2 * titleBorderThickness + 2 * padding;
            double boxWidth = sz.Width + 2 * titleBorderThickness + 2 * padding;
            rect.Height -= boxHeight;

            double top = isFooter ? rect.Bottom : rect.Top;
            double left = alignment == 0 ? rect.Left : alignment == 2 ? rect.Left + rect.Width - boxWidth : rect.Left + 0.5 * (rect.Width - boxWidth);
            var box = new _Rect(left, top, boxWidth, boxHeight);
            if (isFooter)
                _footerRect = box;
            else
            {
                _headerRect = box;
                rect.Top += boxHeight;
            }

            if (draw)
            {
                if (borderStyle != null)
                {
                    engine.SetFill(borderStyle.Fill);
                    engine.SetStroke(borderStyle.Stroke);
                    engine.SetStrokePattern(borderStyle.StrokePattern);
                    engine.SetStrokeThickness(borderStyle.StrokeThickness);
                    if (borderStyle.StrokeThickness > 0)
                        engine.DrawRect(box.Left + 0.5 * titleBorderThickness, box.Top + 0.5 * titleBorderThickness, box.Width - titleBorderThickness, box.Height - titleBorderThickness);
                }
                engine.SetFill(titleStyle != null ? titleStyle.Stroke : null);
                var textRect = new _Rect(box.Left + titleBorderThickness + padding, box.Top + titleBorderThickness + padding, sz.Width, sz.Height);
                if (alignment == 0)
                    RenderUtils.RenderText(engine, title, new _Point(textRect.Left, textRect.Top), 0, 0, null, null, null);
                else if (alignment == 2)
                    RenderUtils.RenderText(engine, title, new _Point(textRect.Right, textRect.Top), 2, 0, null, null, null);
                else
                    RenderUtils.RenderText(engine, title, new _Point(textRect.Left + 0.5 * textRect.Width, textRect.Top), 1, 0, null, null, null);
            }
            return rect;
        }
    }
}
