/*
 * Draws one point marker and raises the per-symbol customization and rendering events around it.
 * Draw grows the marker with the load animation, and DrawSymbol lets a line element place it at
 * animated coordinates. DrawUpdate moves and resizes it between the states set by
 * PrepareUpdateAnimationStartAndEndStatus. All three pass x, y and size to DrawElementBase as an
 * object array, and DrawElement reads the same three entries in that order. In DrawElement, a
 * customization entry or a SymbolRendering handler can change the size or style, or cancel the
 * built-in marker, before SymbolRendered is raised.
 */
using System;
using System.Collections.Specialized;
using C1.Android.Core;
using Android.Views;

namespace C1.Android.Chart
{
    internal class SymbolToDraw : PlotElementToDraw
    {
        /// <summary>
        /// Marker centre; the Dot and Box shapes are both drawn around this point.
        /// </summary>
        internal double x, y;
        internal double symbolSize;
        /// <summary>
        /// Size used for a custom view in chart types other than LineSymbols and SplineSymbols,
        /// when it is set.
        /// </summary>
        internal C1Size? pointSize;
        internal ChartMarkerType marker;
        internal bool isSelected;

        /// <summary>
        /// Animation endpoints written by PrepareUpdateAnimationStartAndEndStatus and read by
        /// DrawUpdate.
        /// </summary>
        double startX, endX, startY, endY, startSymbolSize, endSymbolSize;

        /// <summary>
        /// Once set, it stays true and suppresses the built-in marker on every later draw.
        /// </summary>
        private bool isCustomSymbol;

        public SymbolToDraw(double x, double y, _Style style, int pointIndex, bool isCustom = false) : base(style, pointIndex)
        {
            this.x = x;
            this.y = y;
            this.isCustomSymbol = isCustom;
        }

        /// <summary>
        /// Grows the marker from nothing while the position stays fixed; for example, size 10 at
        /// animationValue 0.3 is drawn at 3.
        /// </summary>
        internal override void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0)
                return;

            double value = animationValue == 1 ? this.symbolSize : this.symbolSize * animationValue;
            DrawElementBase(series, engine, isRotated, new object[] { x, y, value});
        }

        /// <summary>
        /// Draws at the given position with the full stored size, so a line can place its markers
        /// at animated coordinates.
        /// </summary>
        internal void DrawSymbol(IChartSeries series, ChartRenderEngine engine, bool isRotated, double x, double y)
        {
            engine.Style = this.style;

            DrawElementBase(series, engine, isRotated, new object[] { x, y, this.symbolSize });
        }

        /// <summary>
        /// Does nothing, events included, when either coordinate is NaN.
        /// </summary>
        protected override void DrawElement(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] parameters)
        {
            engine.Style = this.style;

            var x = (double)parameters[0];
            var y = (double)parameters[1];
            var symbolSize = (double)parameters[2];

            C1Size? pointSize = null;
            bool cancel = false;

            if (!double.IsNaN(x) && !double.IsNaN(y))
            {
                SymbolEventArgs customElement = null;
                var flexChart = series.Chart as FlexChart;
                // symbol customization
                if (series.HasCustomSymbol)
                {       
                    var symbolCustomizationList = ((ChartSeries)series).SymbolEventArgsCopy;

                    if (symbolCustomizationList != null && symbolCustomizationList.Count > 0)
                    {
                        // The customization list is indexed by point index, so it must reach
                        // PointIndex.
                        customElement = symbolCustomizationList[this.PointIndex];
        
                        if (customElement != null)
                        {
                            View customView = customElement.PlotElement.Content;
                            cancel = customElement.Cancel;
                            // The customization's size, cancel flag and colours replace the
                            // defaults for this draw.
                            symbolSize = customElement.SymbolSize;
                            UpdateRenderEngineStyle(engine, customElement.PlotElement);
                            if (customView != null)
                            {
                                // LineSymbols and SplineSymbols charts size the view through
                                // GetCustomLineSymbolRect. Other chart types use pointSize when it
                                // is set, otherwise a symbolSize square.
                                var isLineNSpline = flexChart.ChartType == ChartType.LineSymbols ||
                                    flexChart.ChartType == ChartType.SplineSymbols;
                                if (isLineNSpline)
                                {
                                    var rect = flexChart.GetCustomLineSymbolRect(customView, x, y, 0.0, 0.0);
                                    pointSize = new C1Size(rect.Width, rect.Height);
                                    flexChart.LayoutCustomElements(customView, rect.Left, rect.Top, rect.Width, rect.Height);
                                }
                                else
                                {
                                    var width = this.pointSize.HasValue ? this.pointSize.Value.Width : symbolSize;
                                    var height = this.pointSize.HasValue ? this.pointSize.Value.Height : symbolSize;
                                    pointSize = new C1Size(width, height);

                                    flexChart.LayoutCustomElements(customView, x, y, width, height);
                                }

                                isCustomSymbol = true;
                            }
                        }
                    }
                }

                // symbol rendering
                SymbolEventArgs renderEventArgs = null;
                if (series.HasCustomSymbolRendering)
                {
                    // The handler sees the size and cancel flag left by the customization step and
                    // may change both, as well as the plot element's style.
                    renderEventArgs = CreateRenderSymbolEventArgs(series, engine, isRotated, pointSize, new object[] { x, y, symbolSize });
                    renderEventArgs.PlotElement = customElement != null ? customElement.PlotElement : new ChartPlotElement();
                    renderEventArgs.Cancel = cancel;
                    series.OnSymbolRendering(renderEventArgs);
                    cancel = renderEventArgs.Cancel;
                    symbolSize = renderEventArgs.SymbolSize;
                    UpdateRenderEngineStyle(engine, renderEventArgs.PlotElement);
                    if (!flexChart.IsXF && customElement != null && customElement.PlotElement != null && customElement.PlotElement.Content == null)
                    {
                        flexChart.HandleDefaultPlotElementAppearance(renderEventArgs);
                    }
                }

                // The built-in marker is drawn only for Dot, an ellipse with radius half the size,
                // and Box, a square centred on the point; other marker types draw nothing here.
                if (!isCustomSymbol && !cancel)
                {
                    if (this.marker == ChartMarkerType.Dot)
                    {
                        engine.DrawEllipse(x, y, 0.5 * symbolSize, 0.5 * symbolSize);
                    }
                    else if (this.marker == ChartMarkerType.Box)
                    {
                        engine.DrawRect(x - 0.5 * symbolSize, y - 0.5 * symbolSize, symbolSize, symbolSize);
                    }
                }

                // symbol rendered
                if (((ChartSeries)series).HasSymbolRendered())
                {
                    // SymbolRendered gets the customization's plot element first, then the
                    // rendering handler's, and otherwise a fresh one.
                    var eventArgs = CreateRenderSymbolEventArgs(series, engine, isRotated, pointSize, new object[] { x, y, symbolSize });
                    if (customElement != null || renderEventArgs != null)
                    {
                        eventArgs.PlotElement = (customElement != null) ? customElement.PlotElement : renderEventArgs.PlotElement;
                    }
                    else
                    {
                        eventArgs.PlotElement = new ChartPlotElement();
                    }
                    series.OnSymbolRendered(eventArgs);
                }
            }
        }

        /// <summary>
        /// Applies a plot element's overrides to the engine. Border width is set before symbol
        /// border width, so when both are given and differ from the style, the symbol border width
        /// wins. Opacity is applied to the element's colour when that colour differs from the style
        /// fill, and to the style fill when no colour is given. A colour equal to the style fill
        /// gets no opacity.
        /// </summary>
        private void UpdateRenderEngineStyle(ChartRenderEngine renderEngine, ChartPlotElement plotElement)
        {
           if (plotElement.Color.HasValue)
            {
                renderEngine.SetFill(plotElement.Color);
            }
            if (plotElement.BorderColor.HasValue)
            {
                if (!plotElement.BorderColor.Equals(this.style.Stroke))
                {
                    renderEngine.SetStroke(plotElement.BorderColor);
                }
            }

            if (!double.IsNaN(plotElement.BorderWidth))
            {
                if (plotElement.BorderWidth != style.StrokeThickness)
                {
                    renderEngine.SetStrokeThickness(plotElement.BorderWidth);
                }
            }

            if (!double.IsNaN(plotElement.SymbolBorderWidth))
            {
                if (plotElement.SymbolBorderWidth != style.StrokeThickness)
                {
                    renderEngine.SetStrokeThickness(plotElement.SymbolBorderWidth);
                }
            }

            if (!double.IsNaN(plotElement.Opacity))
            {
                if (plotElement.Color.HasValue)
                {
                    if (!plotElement.Color.Equals(style.Fill))
                    {
                        renderEngine.SetFill(renderEngine.SetOpacity(plotElement.Color, plotElement.Opacity));
                    }
                }
            }

            if (!double.IsNaN(plotElement.Opacity))
            {
                if (!plotElement.Color.HasValue)
                {
                    renderEngine.SetFill(renderEngine.SetOpacity(style.Fill, plotElement.Opacity));
                }
            }
        }

        /// <summary>
        /// The event size is the given size, or a symbolSize square when none was computed.
        /// </summary>
        private SymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, ChartRenderEngine engine, bool isRotated, C1Size? size, object[] parameters)
        {
            var x = (double)parameters[0];
            var y = (double)parameters[1];
            var symbolSize = (double)parameters[2];
            
            var location = new C1Point(x, y);
            var pointSize = size != null ? size.Value : new C1Size(symbolSize, symbolSize);

            var eventArgs = new SymbolEventArgs(engine, (ChartSeries)series, PointIndex, location, pointSize);
            eventArgs.SymbolSize = symbolSize;
            return eventArgs;
        }

        /// <summary>
        /// The same three values Draw passes at full size.
        /// </summary>
        internal override object[] GetOriginalParameters()
        {
            return new object[] { x, y, symbolSize };
        }

        /// <summary>
        /// Linear interpolation of the centre and the size; for example, a size going from 0 to 8
        /// at animationValue 0.25 gives 2.
        /// </summary>
        internal override void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
        {
            var x = startX + (endX - startX) * animationValue;
            var y = startY + (endY - startY) * animationValue;
            var symbolSize = startSymbolSize + (endSymbolSize - startSymbolSize) * animationValue;
            DrawElementBase(series, engine, isRotated, new object[] { x, y, symbolSize });
        }

        /// <summary>
        /// Nothing to save: the previous state arrives as oldElementToDraw instead.
        /// </summary>
        internal override void BackupData()
        {
        }

        /// <summary>
        /// A point with no predecessor grows in place from size 0, and a point whose series is
        /// removed shrinks to 0 where it stood. Otherwise the marker slides and resizes from the
        /// old symbol to this one. oldElementToDraw is cast to SymbolToDraw, so it must be one.
        /// </summary>
        internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
        {
            if (oldElementToDraw == null)
            {
                startSymbolSize = 0;
                endSymbolSize = this.symbolSize;
                startX = endX = this.x;
                startY = endY = this.y;
                return;
            }

            if (eventArgs.Action == NotifyCollectionChangedAction.Remove && isProcessSeries)
            {
                startSymbolSize = ((SymbolToDraw)oldElementToDraw).symbolSize;
                endSymbolSize = 0;
                startX = endX = ((SymbolToDraw)oldElementToDraw).x;
                startY = endY = ((SymbolToDraw)oldElementToDraw).y;
            }
            else
            {
                startSymbolSize = ((SymbolToDraw)oldElementToDraw).symbolSize;
                endSymbolSize = this.symbolSize;
                startX = ((SymbolToDraw)oldElementToDraw).x;
                startY = ((SymbolToDraw)oldElementToDraw).y;
                endX = this.x;
                endY = this.y;
            }
        }
    }
}
