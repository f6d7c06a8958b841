/*
 * Draws every visible series' plot elements into the plot area, then, once no animation is
 * running, adds custom plot elements, data labels and the rendered callback. During series or
 * point update animations, each element draws with the collection-change arguments, and series
 * just removed from the chart are drawn too. Column and area-like types, and charts with either
 * axis Scale strictly between 0 and 1, are clipped to the plot rectangle, and the clip is cleared
 * after each series.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.Android.Core;

namespace C1.Android.Chart
{
    internal class PlotAreaRenderer : IChartRenderer
    {
        private ChartRenderer chartRenderer;

        public PlotAreaRenderer (ChartRenderer chartRenderer)
        {
            this.chartRenderer = chartRenderer;
        }

        /// <summary>
        /// Renders the plot area of the chart.
        /// </summary>
        /// <param name="chart">Chart.</param>
        /// <param name="engine">Render engine.</param>
        /// <param name="animationManager">Animation manager.</param>
        /// <param name="width">Width of the chart.</param>
        /// <param name="height">Height of the chart.</param>
        public void Render(IChartBase chart, IRenderEngine engine, AnimationManager animationManager, double width, double height)
        {
            var fc = (FlexChart)chart;
            var chartInterface = chart as IChart;

            // A copy, so appending removed series below leaves fc.Series untouched.
            IList<IChartSeries> seriesList = new List<IChartSeries>(fc.Series);
            bool needDealCollectionRemove = false;
            // Both update modes send drawing through DrawUpdate instead of Draw.
            if (fc.animationProcessType == AnimationProcessType.Update_Series ||
                fc.animationProcessType == AnimationProcessType.Update_Point)
            {
                needDealCollectionRemove = true;
            }

            // Removed series are no longer in fc.Series, so they are taken from OldItems and
            // appended, which lets their removal be drawn.
            if (fc.animationProcessType == AnimationProcessType.Update_Series &&
                fc.collectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var oldItem in fc.collectionChangedEventArgs.OldItems)
                {
                    ChartSeries removeSeriesItem = (ChartSeries)oldItem;
                    seriesList.Add(removeSeriesItem);
                }
            }
            
            var animatedSeriesList = SortSeriesList(fc, seriesList);
           
            foreach (IChartSeries series in animatedSeriesList)
            {
                if (series.Visibility == ChartSeriesVisibilityType.Hidden || series.Visibility == ChartSeriesVisibilityType.Legend)
                {
                    continue;
                }

                // A series' own ChartType overrides the chart's.
                var type = series.ChartType.HasValue ? series.ChartType.Value : chartInterface.ChartType;
                bool needSetClipRect = false;
                switch (type)
                {
                    case ChartType.Area:
                    case ChartType.SplineArea:
                    case ChartType.StepArea:
                    case ChartType.Histogram:
                    case ChartType.Column:
                        needSetClipRect = true;
                        break;
                    default:
                        if ((((FlexChart)chart).AxisX.Scale > 0d && ((FlexChart)chart).AxisX.Scale < 1d) ||
                            (((FlexChart)chart).AxisY.Scale > 0d && ((FlexChart)chart).AxisY.Scale < 1d))
                        {
                            needSetClipRect = true;
                        }
                        break;
                         
                }

                if (needSetClipRect)
                {
                    var clipRect = chartInterface.GetPlotRect();
                    engine.SetClipRect(new C1.Android.Core.C1Rect(clipRect.Left, clipRect.Top, clipRect.Width, clipRect.Height));
                }
                
                var isRotated = chartInterface.IsRotated();
                ChartStackingType stacking = chartInterface.Stacking;
                // The cast requires every entry, appended removed series included, to be a
                // ChartSeries.
                var plotElementToDrawList = ((ChartSeries)series).GetRealPlotElementToDrawList();
                for (int i = 0; i < plotElementToDrawList.Count; i++)
                {
                    if (needDealCollectionRemove)
                    {
                        plotElementToDrawList[i].DrawUpdate(series,
                                                            (ChartRenderEngine)engine,
                                                            fc.collectionChangedEventArgs,
                                                            isRotated,
                                                            stacking != ChartStackingType.None);
                    }
                    else
                    {
                        plotElementToDrawList[i].Draw(series, (ChartRenderEngine)engine, chart.AnimationMode, isRotated, stacking != ChartStackingType.None);
                    }
                    
                }

                // Cleared per series so the next series starts unclipped.
                if (needSetClipRect)
                {
                    engine.SetClipRect(null);
                }
            }

            // Custom elements, labels and OnRendered are skipped on any frame where an animation
            // is in progress.
            if (animationManager == null || !animationManager.IsAnimating)
            {
                fc.LoadCustomPlotElements();
                IChartDataLabel dataLabel = chartInterface.DataLabel;
                // Standard data labels render only when a Content template is set.
                if(dataLabel != null && !string.IsNullOrEmpty(dataLabel.Content)){
                    chartRenderer.RenderDataLabels(engine);
                }
                 
                if (fc.HasCustomDataLabel())
                {
                    chartRenderer.RenderCustomDataLabels(engine);   
                }
                chart.OnRendered(engine, width, height);
            }
        }

        // Without stacking, the selected series is drawn last.
        private IList<IChartSeries> SortSeriesList(FlexChart chart, IList<IChartSeries> seriesList)
        {
            // With stacking on, the list is returned as given, so drawing order follows the list.
            IList<IChartSeries> sortedSeriesList = seriesList;
            if (chart.Stacking == ChartStackingType.None)
            {
                sortedSeriesList = new List<IChartSeries>();
                var selectedIseriesIndex = -1;
                // Rebuilt from the given list, so removed series appended by the caller are
                // drawn in this mode too.
                for (int i = 0; i < seriesList.Count; i++)
                {
                    var series = seriesList[i];
                    // Matching is by value, not reference; if several series match, only the last
                    // one is kept, at the end.
                    var curIseriesIsSelected = SeriesIsEqual(chart.SelectedSeries as IChartSeries, series);
                    if (curIseriesIsSelected)
                    {
                        selectedIseriesIndex = i;
                    }
                    else
                    {
                        sortedSeriesList.Add(series);
                    }
                }
                if (selectedIseriesIndex != -1)
                {
                    sortedSeriesList.Add(seriesList[selectedIseriesIndex]);
                }
            }
            return sortedSeriesList;
        }

        /// <summary>
        /// Two series count as equal when Binding and SeriesName both match, and a null on either
        /// side never matches. Both must be ChartSeries for the cast to succeed.
        /// </summary>
        private bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
        {
            if (s1 == null || s2 == null)
            {
                return false;
            }
            else
            {
                var bindingEqual = s1.Binding == s2.Binding;
                var seriesNameEqual = ((ChartSeries)s1).SeriesName == ((ChartSeries)s2).SeriesName;
                if (bindingEqual && seriesNameEqual)
                {
                    return true;
                }
                return false;
            }
            
        }

    }
}
