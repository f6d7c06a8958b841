/*
 * Lays out and draws the frame around a chart's plot area. MeasureLegend and DrawTitle each take
 * the remaining rectangle and carve a strip off one side for the legend, header or footer. Each
 * records where its element sits in _legendRect, _headerRect or _footerRect and returns the
 * smaller rectangle for the next step. DrawTitle also draws the title border and text through the
 * render engine, while MeasureLegend only measures. _chartBase must be set before DrawTitle is
 * called with a non-empty title, because the styles come from it.
 */
using C1.UWP.Core;

namespace C1.UWP.Chart
{
    internal class ChartRendererBase
    {
        /// <summary>
        /// Source of named styles. DrawTitle reads the default style (null key), the Header or
        /// Footer style, and the HeaderBorder or FooterBorder style from it.
        /// </summary>
        protected IChartBase _chartBase;

        // actual legend/header/footer rectangles within overal chart area 
        protected _Rect _legendRect;
        protected _Rect _headerRect;
        protected _Rect _footerRect;

        /// <summary>
        /// Side the legend reported in the latest MeasureLegend call.
        /// </summary>
        protected ChartPositionType _legendPosition;

        /// <summary>
        /// Reserves space for the legend on the side it reports and returns the remaining
        /// rectangle. Example: with rect (0,0,400,300) and an 80x50 legend on the Right, width
        /// becomes 320, _legendRect is (320,125,80,50) and the returned rect is (0,0,320,300). Left
        /// and Top also move rect.Left or rect.Top past the legend; Right and Bottom only shrink
        /// the size. Any other position leaves the size unchanged and places _legendRect at the
        /// default point.
        /// </summary>
        protected _Rect MeasureLegend(C1.UWP.Core.IRenderEngine engine, IChartLegend legend, _Rect rect)
        {
            double width = rect.Width;
            double height = rect.Height;

            // The legend chooses its position from the full available size, before anything is
            // subtracted.
            _legendPosition = legend.GetPosition(width, height);

            _Size sz = legend.GetDesiredSize(engine, width, height);
            
            _Point p = new _Point();
            switch (_legendPosition)
            {
                case ChartPositionType.Right:
                    width -= sz.Width;
                    // Vertically centred: the top sits half the spare height below rect.Top.
                    p = new _Point(rect.Left + width, rect.Top + 0.5 * (height - sz.Height));
                    break;

                case ChartPositionType.Left:
                    width -= sz.Width;
                    p = new _Point(rect.Left, rect.Top + 0.5 * (height - sz.Height));
                    rect.Left += sz.Width;
                    break;

                case ChartPositionType.Bottom:
                    height -= sz.Height;
                    // Bottom and top legends are centred in x from rect.Left, like the vertical
                    // cases are centred in y from rect.Top.
                    p = new _Point(rect.Left + 0.5 * (width - sz.Width), rect.Top + height);
                    break;

                case ChartPositionType.Top:
                    height -= sz.Height;
                    p = new _Point(rect.Left + 0.5 * (width - sz.Width), rect.Top);
                    rect.Top += sz.Height;
                    break;
            }
            _legendRect = new _Rect(p.X, p.Y, sz.Width, sz.Height);

            // Width and height were reduced only in the locals, so they are written back here.
            // Left and Top were already moved in the Left and Top cases.
            rect.Width = width;
            rect.Height = height;
            return rect;
        }

        /// <summary>
        /// Clears the header or footer rectangle. For a non-empty title it measures the text and
        /// reserves a box of text size plus border and padding on each side. It then draws the
        /// optional border and the text, and returns the rectangle left over. With text 100x20,
        /// border thickness 1 and padding 2, the box is 106x26. A header moves rect.Top down by the
        /// box height; a footer only shrinks rect.Height, so its box sits just below the new
        /// rect.Bottom.
        /// </summary>
        protected _Rect DrawTitle(C1.UWP.Core.IRenderEngine engine, _Rect rect, string title, bool isFooter)
        {
            _Size titleSize = new _Size();

            // Reset first, so an empty title leaves an empty rectangle instead of the previous
            // call's box.
            if (isFooter)
            {
                _footerRect = _Rect.Empty;
            }
            else
            {
                _headerRect = _Rect.Empty;
            }

            if (!string.IsNullOrEmpty(title))
            {
                var style = _chartBase.GetStyle(null);
                
                var titleStyle= _chartBase.GetStyle(isFooter ? "Footer" : "Header");
                if (titleStyle == null)
                {
                    titleStyle = style;
                }
                else
                {
                    // Title text is later drawn with SetFill(titleStyle.Stroke), so a style
                    // without a stroke falls back to its fill.
                    if (titleStyle.Stroke == null)
                        titleStyle.Stroke = titleStyle.Fill;

                    titleStyle = titleStyle.Combine(style);

                 }

                var borderStyle = _chartBase.GetStyle(isFooter ? "FooterBorder" : "HeaderBorder");

                // The font is set before MeasureString so the measured size matches the font the
                // text is rendered with.
                engine.SetFont(titleStyle.Font as C1Font);
                Windows.Foundation.Size sz = engine.MeasureString(title);
                titleSize = new _Size(sz.Width, sz.Height);

                // HAlign 0 anchors the box to the left edge, 2 to the right edge, and any other
                // value centres it. The matching value 0, 2 or 1 is passed on to RenderText.
                var alignment = titleStyle.HAlign;

                double titleBorderThickness = 0, padding = 2;
                if (borderStyle != null)
                {
                    titleBorderThickness = borderStyle.StrokeThickness;
                }

                double titleBoxHeight = titleSize.Height + 2 * titleBorderThickness + 2 * padding;
                double titleBoxWidth = titleSize.Width + 2 * titleBorderThickness + 2 * padding;
                // Only the height shrinks here; for a header the top edge is moved after drawing.
                rect.Height -= titleBoxHeight;

                if (isFooter)
                {
                    if (alignment == 0)
                    {
                        _footerRect = new _Rect(rect.Left, rect.Bottom, titleBoxWidth, titleBoxHeight);
                    }
                    else if (alignment == 2)
                    {
                        _footerRect = new _Rect(rect.Left + rect.Width - titleBoxWidth, rect.Bottom, titleBoxWidth, titleBoxHeight);
                    }
                    else
                    {
                        _footerRect = new _Rect(rect.Left + 0.5 * (rect.Width - titleBoxWidth), rect.Bottom, titleBoxWidth, titleBoxHeight);
                    }
                    if (borderStyle != null)
                    {
                        engine.SetFill(borderStyle.Fill);
                        engine.SetStroke(borderStyle.Stroke);
                        engine.SetStrokePattern(borderStyle.StrokePattern);
                        engine.SetStrokeThickness(borderStyle.StrokeThickness);
                        if (borderStyle.StrokeThickness > 0)
                        {
                            // A stroke is centred on its path, so insetting by half the thickness
                            // keeps the whole border inside the box.
                            engine.DrawRect(_footerRect.Left + 0.5 * titleBorderThickness, _footerRect.Top + 0.5 * titleBorderThickness, _footerRect.Width - titleBorderThickness, _footerRect.Height - titleBorderThickness);
                        }
                    }

                    engine.SetFill(titleStyle.Stroke);
                    // The text origin sits inside the border and padding. Right-aligned text is
                    // anchored at titleRect.Right and centred text at its midpoint.
                    _Rect titleRect = new _Rect(_footerRect.Left + titleBorderThickness + padding, _footerRect.Top + titleBorderThickness + padding, titleSize.Width, titleSize.Height);
                    if (alignment == 0)
                    {
                        RenderUtils.RenderText(engine, title, new _Point(titleRect.Left, titleRect.Top), 0, 0, null, null, null);
                    }
                    else if (alignment == 2)
                    {
                        RenderUtils.RenderText(engine, title, new _Point(titleRect.Right, titleRect.Top), 2, 0, null, null, null);
                    }
                    else
                    {
                        RenderUtils.RenderText(engine, title, new _Point(titleRect.Left + 0.5 * titleRect.Width, titleRect.Top), 1, 0, null, null, null);
                    }
                }
                else
                {
                    if (alignment == 0)
                    {
                        _headerRect = new _Rect(rect.Left, rect.Top, titleBoxWidth, titleBoxHeight);
                    }
                    else if (alignment == 2)
                    {
                        _headerRect = new _Rect(rect.Left + rect.Width - titleBoxWidth, rect.Top, titleBoxWidth, titleBoxHeight);
                    }
                    else
                    {
                        _headerRect = new _Rect(rect.Left + 0.5 * (rect.Width - titleBoxWidth), rect.Top, titleBoxWidth, titleBoxHeight);
                    }
                    if (borderStyle != null)
                    {
                        engine.SetFill(borderStyle.Fill);
                        engine.SetStroke(borderStyle.Stroke);
                        engine.SetStrokePattern(borderStyle.StrokePattern);
                        engine.SetStrokeThickness(borderStyle.StrokeThickness);
                        if (borderStyle.StrokeThickness > 0)
                        {
                            engine.DrawRect(_headerRect.Left + 0.5 * titleBorderThickness, _headerRect.Top + 0.5 * titleBorderThickness, _headerRect.Width - titleBorderThickness, _headerRect.Height - titleBorderThickness);
                        }
                    }

                    engine.SetFill(titleStyle.Stroke);
                    _Rect titleRect = new _Rect(_headerRect.Left + titleBorderThickness + padding, _headerRect.Top + titleBorderThickness + padding, titleSize.Width, titleSize.Height);
                    if (alignment == 0)
                    {
                        RenderUtils.RenderText(engine, title, new _Point(titleRect.Left, titleRect.Top), 0, 0, null, null, null);
                    }
                    else if (alignment == 2)
                    {
                        RenderUtils.RenderText(engine, title, new _Point(titleRect.Right, titleRect.Top), 2, 0, null, null, null);
                    }
                    else
                    {
                        RenderUtils.RenderText(engine, title, new _Point(titleRect.Left + 0.5 * titleRect.Width, titleRect.Top), 1, 0, null, null, null);
                    }
                    rect.Top += titleBoxHeight;
                }
            }
            return rect;
        }
    }
}
