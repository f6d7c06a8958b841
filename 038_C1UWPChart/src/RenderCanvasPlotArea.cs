/*
 * Canvas that redraws the chart's series, data labels and post-render hook each time it is
 * measured. MeasureOverride clamps infinite sizes to 100 and calls Arrange, which draws each
 * visible series through a ChartRenderEngine bound to this canvas. Invalidate requests a new
 * measure and so a redraw. ChartRenderer and Chart must both be set for anything to be drawn, and
 * Chart is cast to FlexChart inside Arrange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using System.Collections.Specialized;
using C1.CollectionView;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class RenderCanvasPlotArea : Windows.UI.Xaml.Controls.Canvas
    {
        private Size last = new Size();

        internal ChartRenderer ChartRenderer
        {
            get;
            set;
        }

        internal IChart Chart
        {
            get;
            set;
        }

        internal AnimationManager animationManager
        {
            get;set;
        }

        internal bool Dirty
        {
            get;
            set;
        }

        /// <summary>
        /// Same instance as engine once created. BeginDraw and EndDraw go through this reference,
        /// and the drawing calls go through engine.
        /// </summary>
        private RenderHelper renderHelper;

        protected ChartRenderEngine engine;
        /// <summary>
        /// Draws the whole plot area for arrangeSize. A zero width or height returns at once and
        /// leaves Dirty unchanged; otherwise Dirty is cleared at the end, even when nothing was
        /// drawn.
        /// </summary>
        protected virtual void Arrange(Size arrangeSize)
        {
            if (arrangeSize.Height == 0 || arrangeSize.Width == 0)
                return;

            if (ChartRenderer != null && Chart != null)
            {
                if (engine == null || renderHelper == null)
                {
                    renderHelper = this.engine = new ChartRenderEngine();
                }
                renderHelper.SetCanvas(this);
                renderHelper.BeginDraw(true, Background, arrangeSize);

                FlexChart flexChart = (FlexChart)Chart;

                var list = new List<IChartSeries>(Chart.Series);

                bool isAnimationGenerating = false;

                // While a series or point update is animating, elements are drawn with DrawUpdate
                // and the collection change arguments instead of the normal Draw.
                if (flexChart.animationProcessType == AnimationProcessType.Update_Series ||
                    flexChart.animationProcessType == AnimationProcessType.Update_Point)
                {
                    isAnimationGenerating = true;
                }

                if (flexChart.animationProcessType 
                    == AnimationProcessType.Update_Series && 
                    flexChart.collectionChangedEventArgs.Action
                    == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    
                    foreach (ChartSeries item in flexChart.collectionChangedEventArgs.OldItems)
                    {
                        list.Add(item as IChartSeries);
                    }

                }

                // The sort keeps the series that were just removed, so their exit animation is
                // drawn with or without stacking.
                foreach (IChartSeries chartSeriesBase in SortSeriesList(flexChart, list))
                {

                    if (chartSeriesBase.Visibility != ChartSeriesVisibilityType.Hidden &&
                        chartSeriesBase.Visibility != ChartSeriesVisibilityType.Legend)
                    {
                        ChartType chartType = chartSeriesBase.ChartType != null ? (ChartType)chartSeriesBase.ChartType : Chart.ChartType;

                        // Area and spline area series, and any axis scale strictly between 0 and
                        // 1, are clipped to the plot rectangle while drawn. The clip is removed
                        // again after that series.
                        bool isOpenGL = chartType == ChartType.Area || chartType == ChartType.SplineArea || (((FlexChart)Chart).AxisX.Scale > 0 && ((FlexChart)Chart).AxisX.Scale < 1) || (((FlexChart)Chart).AxisY.Scale > 0 && ((FlexChart)Chart).AxisY.Scale < 1);
                        if (isOpenGL)
                        {
                            _Rect plotRect = Chart.GetPlotRect();
                            engine.SetClipRect(new Rect(plotRect.Left, plotRect.Top, plotRect.Width, plotRect.Height));
                        }

                        bool isRotated = Chart.IsRotated();
                        bool isStacked = Chart.Stacking != Stacking.None;

                        List<PlotElementToDraw> plotElementToDrawList = ((ChartSeries)chartSeriesBase).GetRealPlotElementToDrawList();

                        for (int i = 0; i < plotElementToDrawList.Count; i++)
                        {
                            PlotElementToDraw plotElementToDraw = plotElementToDrawList[i];

                            if (isAnimationGenerating)
                            {
                                plotElementToDraw.DrawUpdate(chartSeriesBase, i, engine, flexChart.collectionChangedEventArgs, isRotated, isStacked);
                            }
                            else
                            {
                                plotElementToDraw.Draw(chartSeriesBase, i, engine, Chart.AnimationMode, isRotated, isStacked);
                            }
                        }

                        if (isOpenGL)
                        {
                            engine.SetClipRect(null);
                        }

                    }
                }

                

                // Labels and OnRendered run only when no animation is in progress, so they are
                // drawn over the final frame.
                if (animationManager == null || !animationManager.IsAnimating)
                {

                    IChartDataLabel dataLabel = Chart.DataLabel;
                    if (dataLabel != null && !string.IsNullOrEmpty(dataLabel.Content))
                    {
                        ChartRenderer.RenderDataLabels(engine);

                    }

                    Chart.OnRendered(engine, arrangeSize.Width, arrangeSize.Height);

                }

                renderHelper.EndDraw();
            }
            Dirty = false;
        }

        /// <summary>
        /// Without stacking, moves the selected series to the end so it is drawn last, on top of
        /// the others; with stacking the order is kept. For series A, B, C with B selected, the
        /// result is A, C, B. If several series match, only the last match is appended and the
        /// earlier matches are left out.
        /// </summary>
        private IList<IChartSeries> SortSeriesList(FlexChart chart, IList<IChartSeries> seriesList)
        {
            IList<IChartSeries> list = seriesList;
            if (chart.Stacking == Stacking.None)
            {
                list = new List<IChartSeries>();
                int num = -1;
                for (int i = 0; i < seriesList.Count; i++)
                {
                    IChartSeries chartSeries = seriesList[i];
                    if (SeriesIsEqual(chart.SelectedSeries, chartSeries))
                    {
                        num = i;
                    }
                    else
                    {
                        list.Add(chartSeries);
                    }
                }
                if (num != -1)
                {
                    list.Add(seriesList[num]);
                }
            }
            return list;
        }

        /// <summary>
        /// Two series match when neither is null and both Binding and SeriesName are equal. Both
        /// must be ChartSeries for the casts to succeed.
        /// </summary>
        internal bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
        {
            if (s1 == null || s2 == null)
            {
                return false;
            }
            else if (s1.Binding == s2.Binding && ((ChartSeries)s1).SeriesName == ((ChartSeries)s2).SeriesName)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Infinite sizes become 100 so drawing gets a finite area. The clamped size is also
        /// returned as the desired size.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = 100;
            }
            if (double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = 100;
            }
            Arrange(availableSize);
            return availableSize;
        }

        /// <summary>
        /// Invalidating measure makes the layout pass call MeasureOverride, and so Arrange, again.
        /// </summary>
        internal void Invalidate()
        {
            InvalidateMeasure();
        }

    }
}
