/*
 * Draws histogram series as columns. AdjustLimits widens the data range so every bin fits and
 * records the axis origin that bars grow from. PlotSeries turns each pair of position and height
 * into a screen rectangle one BinWidth wide, stores it as a ColumnToDraw, registers it with the
 * hit tester and, for custom symbols, adds a symbol decorator and parameter entry. The virtual
 * hooks GetSymbolOrigin and GetSymbolStyle let a derived plotter vary origin and colours per
 * point. PlotSeries reads the _origin that AdjustLimits last stored.
 */
namespace DorviRo.Plotters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    using C1.Android.Chart;
    using C1.Android.Core;


    internal class HistogramPlotter : BasePlotter
    {
        /// <summary>
        /// Fallback bin spacing used when the data info reports a spacing of zero or less.
        /// </summary>
        const double DEFAULT_WIDTH = 1.0;

        /// <summary>
        /// Axis origin in data units, written by AdjustLimits and read at the start of each
        /// PlotSeries call. Until AdjustLimits runs it is 0.
        /// </summary>
        double _origin;

        public HistogramPlotter(IChart chart, DataInfo info)
            : base(chart, info)
        {
        }

        /// <summary>
        /// Clear all shape collection used in plot and so on.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// This method adjust the range of the specified rectangle sent to the portion of rectangle
        /// and return this adjusted value
        /// </summary>
        /// <param name="plotRect">data rectangle of view port</param>
        /// <returns>adjusted data rectangle of view port</returns>
        public override _Rect AdjustLimits(_Rect plotRect)
        {

            // The value range is widened to include the origin, and the position range to hold a
            // whole bin after the largest position.
            IChart chart = this.Chart;
            double minX = _dataInfo.getMinX();
            double minY = _dataInfo.getMinY();
            double maxX = _dataInfo.getMaxX();
            double maxY = _dataInfo.getMaxY();
            double deltaX = _dataInfo.getDeltaX();
            if (deltaX <= 0)
            {
                deltaX = DEFAULT_WIDTH;
            }

            // Histogram bins start at their position, while other types centre on it. With minX 0,
            // maxX 10 and deltaX 2, a histogram gets 0 to 12 and other types get -1 to 11.
            double leftWidth = (chart.ChartType == ChartType.Histogram) ? 0 : 0.5;


            if (chart.IsRotated())
            {
                // A NaN origin means 0. On a linear value axis the range grows to include it: minY
                // 5, maxY 20 and origin 0 give minY 0, so bars from zero stay visible. On a log
                // axis the range is left alone.
                _origin = double.IsNaN(chart.AxisY.Origin) ? 0 : chart.AxisY.Origin;
                if (double.IsNaN(chart.AxisY.LogBase))
                {
                    if (_origin > maxY)
                    {
                        maxY = _origin;
                    }
                    else if (_origin < minY)
                    {
                        minY = _origin;
                    }
                }
                // Rotated charts swap the rectangle's axes so the value range runs horizontally.
                return new _Rect(minY, minX - leftWidth * deltaX, maxY - minY, maxX - minX + deltaX);
            }
            else
            {
                _origin = double.IsNaN(chart.AxisX.Origin) ? 0 : chart.AxisX.Origin;
                if (double.IsNaN(Chart.AxisY.LogBase))
                {
                    if (_origin > maxY)
                    {
                        maxY = _origin;
                    }
                    else if (_origin < minY)
                    {
                        minY = _origin;
                    }
                }
                return new _Rect(minX - leftWidth * deltaX, minY, maxX - minX + deltaX, maxY - minY);
            }
        }

        /// <summary>
        /// Hook for a per-point bar origin in data units. By default every bar starts at the
        /// shared, clamped origin.
        /// </summary>
        public virtual double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len)
        {
            return origin;
        }

        /// <summary>
        /// Hook for a per-point style. Returning null keeps the series colours.
        /// </summary>
        public virtual _Style GetSymbolStyle(IChartSeries ser, int i, int len)
        {
            return null;
        }



        /// <summary>
        /// Plot the specific series item.
        /// </summary>
        /// <param name="engine">reference the engine for C1.Android.Core.IRenderEngine</param>
        /// <param name="series">reference the series for IChartSeries</param>
        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            ((ChartSeries)series).PlotElementToDrawList.Clear();
            ((ChartSeries)series).AnimationPlotElementToDrawList.Clear();
           
            // The draw lists are emptied before the type checks, so a series that is not a
            // histogram ends up with nothing to draw. A series without its own type uses the
            // chart's type.
            var type = series.ChartType ?? (Chart != null ? Chart.ChartType : series.ChartType);


            if (type != ChartType.Histogram)
            {
                return;
            }
            IHistogramSeries hs = null;
            if (series is IHistogramSeries)
            {
                hs = (IHistogramSeries)series;
            }
            else
            {
                //this plotter is only used for histogram type
                return;
            }
            var valueVec = series.GetValues(1);
            string[] labelVec = null;
            if (valueVec != null)
            {
                if (valueVec.Length != 0)
                {
                    if (labelVec != null)
                    {
                        if (labelVec.Length != 0)
                        {
                            Dictionary<double, string> labelMap = new Dictionary<double, string>();
                            for (int i = 0; i < valueVec.Length; i++)
                            {
                                labelMap.Add(valueVec[i], (labelVec[i]));
                            }
                            IChartAxis Axis = (series.AxisX == null) ? series.Chart.AxisX : series.AxisX;
                            Axis.CustomLabels = labelMap;
                        }
                    }
                }
            }

            var seriesIndex = Chart.Series.IndexOf(series);

            double binWidth = 1;
            double delta = 0;

            IChartAxis axis_x = GetAxisX(series);
            IChartAxis axis_y = GetAxisY(series);

            double barWidth = binWidth;

            double scaleWidth = barWidth;

            double len_1 = scaleWidth;
           
           
            double[] xVals = series.GetValues(0);
            double[] yVals = series.GetValues(1);
            if (xVals == null) return;
            if (type == ChartType.Histogram)
            {
                // Every bar spans BinWidth in data units, because both binWidth and len_1 start at
                // 1.
                binWidth *= hs.BinWidth;
                len_1 *= hs.BinWidth;
            }

            _Style symbolStyle = new _Style();

            
            int series_index = Chart.Series.IndexOf(series);
            _Style style = GetStyle(series);
            _Style selectedStyle = GetSelectedSymStyle(series);

            // set selection style fill when not
            if (selectedStyle != null && selectedStyle.Fill == null)
                selectedStyle.Fill = _chart.GetColor(series_index);

            // The optional AltStyle is used for negative bars that are not selected.
            _Style altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
            // Only the selected series has a selected point index. Every other series uses -1,
            // which matches no point.
            int seriesSelectedIndex = (Chart.SelectedSeries == series)
                ? Chart.SelectedIndex
                : -1;


            object stroke = style.Stroke;   // reference to stoke property
            object fill = style.Fill;

            // With neither colour set, both default to the palette colour and the fill is made
            // semi-transparent. A selected series without a fill gets a semi-transparent fill.
            // Otherwise the fill may stay null.
            if (stroke == null && fill == null)
            {
                stroke = fill = _chart.GetColor(series_index);  // set default color
                fill = AddTransparency(fill);
            }
            else if (fill == null && IsSelected(series)) // fill transparent
            {
                fill = _chart.GetColor(series_index);
                fill = AddTransparency(fill);
            }

            // Positions come from GetValues(1) and heights from GetValues(0). Without positions
            // the point index is used, and only as many points as both arrays hold are drawn.
            int num = xVals.Length;

            if (yVals != null)
                num = Math.Min(num, yVals.Length);

            // The local copy lets the origin be clamped per call without changing the stored
            // field.
            double _origin = this._origin;

            bool isRotated = Chart.IsRotated();

            _Rect clipRectBounds = GetClipRect(axis_x, axis_y);

            // The clip rectangle set here is cleared at the end of the method.
            engine.SetClipRect(new C1Rect(clipRectBounds.Left, clipRectBounds.Top, clipRectBounds.Width, clipRectBounds.Height));
            ;

            bool HasCustomSymbol = series.HasCustomSymbol;
            List<object[]> symbolParameters = ((ChartSeries)series).SymbolParameters;

            // Symbol parameters are rebuilt on every plot, one entry per saved bar.
            symbolParameters.Clear();


            if (!isRotated)
            {
                // Vertical ( X is axisX, Y is axisY)

                if (_origin < axis_y.GetMin())
                {
                    _origin = axis_y.GetMin();
                }
                else if (_origin > axis_y.GetMax())
                {
                    _origin = axis_y.GetMax();
                }
                double zeroHeight = axis_y.Convert(_origin);

                double minVal = axis_x.GetMin();
                double maxVal = axis_x.GetMax();

                for (int i = 0; i < num; ++i)
                {
                    double xVal = (yVals != null) ? yVals[i] : i;
                    double yVal = xVals[i];

                    // A style from the hook replaces fill and stroke, and they stay in effect for
                    // later points whose hook returns null.
                    _Style symStyle = GetSymbolStyle(series, i, num);
                    if (symStyle != null)
                    {
                        fill = symStyle.Fill;
                        stroke = symStyle.Stroke;
                    }


                    /// just calculates differential values from baseline
                    zeroHeight = axis_y.Convert(GetSymbolOrigin(series, _origin, i, num));

                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);

                    symbolStyle.Fill = fill;
                    symbolStyle.Stroke = stroke;
                    symbolStyle.StrokeThickness = style.StrokeThickness;
                    symbolStyle.StrokePattern = style.StrokePattern;
                    // don't draw missing value. 
                    if (DataUtils.IsValid(xVal, yVal))
                    {
                        // PlotSeries has already returned for any other type, so leftBreath is 0
                        // here and each bar runs from xVal to xVal plus BinWidth.
                        var leftBreath = (type == ChartType.Histogram) ? 0 : ((-0.5) * binWidth);

                        double startPoint = xVal + leftBreath;
                        double endPoint = xVal + leftBreath + len_1;
                        // A bar is skipped only when both edges lie on the same side outside the
                        // axis. On a 0 to 10 axis with width 2, a bar at -3 (-3 to -1) is skipped,
                        // while one at -1 (-1 to 1) is kept.
                        if (startPoint < minVal && endPoint < minVal) continue;

                        if (startPoint > maxVal && endPoint > maxVal) continue;
                        startPoint = axis_x.Convert(startPoint);
                        endPoint = axis_x.Convert(endPoint);

                        // An edge that does not convert to a valid screen value also drops the
                        // bar.
                        if (!DataUtils.IsValid(startPoint) || !DataUtils.IsValid(endPoint))
                        {
                            continue;
                        }

                        double height = axis_y.Convert(yVal);
                        // Min and Abs make the rectangle valid for negative values and reversed
                        // axes. With zeroHeight 300 and height 120 the bar is top 120, height 180.
                        // A negative value at 380 gives top 300, height 80.
                        _Rect rect = new _Rect(Math.Min(startPoint, endPoint),
                            Math.Min(height, zeroHeight), Math.Abs(endPoint - startPoint),
                            Math.Abs(zeroHeight - height));

                        if (delta > 0)
                        {
                            double newWidth = delta;
                            double factor = 1 - (newWidth / rect.Width);

                            if (factor < 0)
                                factor = 0;

                            double newX = axis_x.Convert(xVal);
                            rect.Left += (newX - rect.Left) * factor;
                            rect.Width = Math.Min(newWidth, rect.Width);
                        }
                        var rectAreaHT = new RectArea(rect);
                        //1.When there are more than one styles or a special point, use style item
                        _Style htStyle = (selectedStyle != null && i == seriesSelectedIndex) ? selectedStyle : null;
                        if (altStyle != null)
                        {
                            if (htStyle == null && yVal < 0)
                            {
                                htStyle = altStyle;
                            }
                        }

                        if (htStyle == null)
                        {
                            htStyle = symbolStyle;
                        }
                        ;
                        // The column stores the origin's screen position as its baseline.
                        var ed = SaveElementToDraw(rect, htStyle, series, i, zeroHeight);

                        if (HasCustomSymbol)
                        {
                            object[] sym = SaveSymbolParameters(symbolParameters, rect);
                            SaveSymbolToDraw(ed, i, rect, sym);
                        }
                        // The tag uses the raw point index i, since histogram points are not
                        // reordered.
                        rectAreaHT.Tag = new ChartDataPoint(seriesIndex, i, xVal, yVal);
                        HitTester.Add(rectAreaHT, seriesIndex);

                    }

                }
            }
            else
            {
                // Horizontal ( X is axisY, Y is axisX)

                if (_origin < axis_x.GetMin())
                {
                    _origin = axis_x.GetMin();
                }
                else if (_origin > axis_x.GetMax())
                {
                    _origin = axis_x.GetMax();
                }
                // Rotated bars grow horizontally from the origin on axis_x and span their bin
                // along axis_y. The same rules apply except that converted edges are not checked
                // for validity.
                double zeroHeight = axis_x.Convert(_origin);

                double minVal = axis_y.GetMin();
                double maxVal = axis_y.GetMax();

                for (int i = 0; i < num; ++i)
                {
                    double xVal = (yVals != null) ? yVals[i] : i;
                    double yVal = xVals[i];

                    zeroHeight = axis_x.Convert(GetSymbolOrigin(series, _origin, i, num));
                    _Style symStyle = GetSymbolStyle(series, i, num);

                    if (symStyle != null)
                    {
                        fill = symStyle.Fill;
                        stroke = symStyle.Stroke;
                    }

                    engine.SetFill(fill);
                    engine.SetStroke(stroke);
                    engine.SetStrokeThickness(style.StrokeThickness);

                    symbolStyle.Fill = fill;
                    symbolStyle.Stroke = stroke;
                    symbolStyle.StrokeThickness = style.StrokeThickness;
                    symbolStyle.StrokePattern = style.StrokePattern;
                    // don't draw missing value. 
                    if (DataUtils.IsValid(xVal) && DataUtils.IsValid(yVal))
                    {
                        var leftBreath = (type == ChartType.Histogram) ? 0 : (-0.5) * binWidth;

                        double startPoint = xVal + leftBreath;
                        double endPoint = xVal + leftBreath + len_1;

                        if (startPoint < minVal && endPoint < minVal)
                            continue;

                        if (startPoint > maxVal && endPoint > maxVal)
                            continue;
                        startPoint = axis_y.Convert(startPoint);
                        endPoint = axis_y.Convert(endPoint);

                        double height = axis_x.Convert(yVal);
                        // The rectangle is the upright one with its axes swapped: value extent
                        // across, bin extent down.
                        _Rect rect = new _Rect(Math.Min(height, zeroHeight), Math.Min(startPoint, endPoint),
                            Math.Abs(zeroHeight - height), Math.Abs(endPoint - startPoint));
                        if (delta > 0)
                        {
                            double newWidth = delta;
                            double factor = 1 - (newWidth / rect.Height);

                            if (factor < 0)
                                factor = 0;

                            double newY = axis_y.Convert(xVal);
                            rect.Top += (newY - rect.Top) * factor;
                            rect.Height = Math.Min(newWidth, rect.Height);
                        }

                        var rectAreaHT = new RectArea(rect);

                        //1.When there are more than one styles or a special point, use style item
                        _Style htStyle = (selectedStyle != null && i == seriesSelectedIndex) ? selectedStyle : null;
                        if (altStyle != null)
                        {
                            if (htStyle == null && yVal < 0)
                            {
                                htStyle = altStyle;
                            }
                        }

                        //if the htStyle is null
                        if (htStyle == null)
                        {
                            htStyle = symbolStyle;
                        }
                        var ed = SaveElementToDraw(rect, htStyle, series, i, zeroHeight);

                        if (HasCustomSymbol)
                        {
                            object[] sym = SaveSymbolParameters(symbolParameters, rect);
                            SaveSymbolToDraw(ed, i, rect, sym);
                        }
                        // The tag gives the height first and the position second, the reverse of
                        // the upright branch.
                        rectAreaHT.Tag = new ChartDataPoint(seriesIndex, i, yVal, xVal);
                        HitTester.Add(rectAreaHT, seriesIndex);
                    }
                    else
                    {
                        // An invalid rotated point adds a null entry to the symbol parameters.
                        symbolParameters.Add(null);
                    }
                }
            }


            // Custom symbol event data is configured once, after all symbol parameters for this
            // plot have been collected.
            if (series.HasCustomSymbol)
                ((ChartSeries)series).ConfigureRealSymbolEventArgs();

            engine.SetClipRect(null);
        }

        /// <summary>
        /// Records a bar's bounds as left, top, width, height and a true flag, and returns the same
        /// array so the decorator shares it.
        /// </summary>
        object[] SaveSymbolParameters(List<object[]> symbolParameters, _Rect rect)
        {
            object[] parameters = new object[] { rect.Left, rect.Top, rect.Width, rect.Height, true };
            symbolParameters.Add(parameters);
            return parameters;
        }

        /// <summary>
        /// Attaches a symbol the size of the bar at its top-left corner to the column, carrying the
        /// point index and the parameter array.
        /// </summary>
        void SaveSymbolToDraw(PlotElementToDraw element, int i, _Rect rect, object[] parameters)
        {
            element.Decorators.Add(new PlotElementDecorator(new SymbolToDraw(rect.Left, rect.Top, new _Style(), i, true) { pointSize = new C1Size(rect.Width, rect.Height) }, parameters));
        }

        /// <summary>
        /// Creates one column for a bar, records the origin's screen position as its baseline, and
        /// appends it to the series' draw list.
        /// </summary>
        private ColumnToDraw SaveElementToDraw(_Rect rect, _Style style, IChartSeries series, int pointIndex, double originScreen)
        {
            var fChart = ((FlexChart)Chart);
            NotifyCollectionChangedEventArgs args = fChart.collectionChangedEventArgs;
            var plotElementToDrawList = ((ChartSeries)series).PlotElementToDrawList;

            var elementToDraw = new ColumnToDraw(style, rect, pointIndex);
            elementToDraw.baseLine = originScreen;
            plotElementToDrawList.Add(elementToDraw);
            return elementToDraw;
        }


    }
}
