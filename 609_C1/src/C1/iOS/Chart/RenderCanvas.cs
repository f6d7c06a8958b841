/*
 * UIView classes that paint a chart's plot area. UIKit calls Draw, which passes the size to
 * Arrange. The base Arrange draws each visible FlexChart series through a ChartRenderEngine, then
 * data labels and OnRendered once no animation is running. PieRenderCanvasPlotArea overrides
 * Arrange so that PieRenderer draws with optional rotation and clipping. Invalidate asks UIKit for
 * a redraw, and RemoveFromSuperview disposes the render helper.
 */
using C1.iOS.Core;
using CoreGraphics;
using Foundation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UIKit;

namespace C1.iOS.Chart
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class RenderCanvasPlotArea : UIView
    {
        /// <summary>
        /// renderHelper and engine are set together to one ChartRenderEngine.
        /// </summary>
        RenderHelper renderHelper;
        protected ChartRenderEngine engine;

        internal ChartRenderer ChartRenderer { get; set; }
        internal IChart Chart { get; set; }

        internal AnimationManager animationManager { get; set; }
        internal bool Dirty { get; set; }

        CGSize last = CGSize.Empty;

        public RenderCanvasPlotArea()
        {
            BackgroundColor = UIColor.Clear;
        }

        public override void RemoveFromSuperview()
        {
            base.RemoveFromSuperview();
            RenderCanvas_Unloaded();
        }

        protected virtual void Arrange(CGSize arrangeSize)
        {
            var size = arrangeSize;
            // A zero width or height returns before Dirty is cleared.
            if (size.Height == 0 || size.Width == 0)
            {
                return;
            }

            if (ChartRenderer != null && Chart != null)
            {
                // Created lazily, and created again after RenderCanvas_Unloaded sets renderHelper
                // to null.
                if (engine == null || renderHelper == null)
                {
                    renderHelper = engine = new ChartRenderEngine();
                }

                renderHelper.SetCanvas(this);
                renderHelper.BeginDraw(true, BackgroundColor, arrangeSize);

                // The base Arrange works only with a FlexChart; other IChart types fail this cast.
                var fc = (FlexChart)Chart;

                // A copy, so that appending removed series for animation does not change
                // Chart.Series.
                IList<IChartSeries> seriesList = new List<IChartSeries>(Chart.Series);

                bool updateItems = false;
                if (fc.animationProcessType == AnimationProcessType.Update_Series || fc.animationProcessType == AnimationProcessType.Update_Point)
                {
                    updateItems = true;
                }

                // for animation
                if (fc.animationProcessType == AnimationProcessType.Update_Series && fc.collectionChangedEventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (ChartSeries series in fc.collectionChangedEventArgs.OldItems)
                    {
                        seriesList.Add(series);
                    }
                }

                var isRotated = ((IChart)Chart).IsRotated();
                var isStacked = (Chart as FlexChart).Stacking != ChartStackingType.None;

                foreach (var series in SortSeriesList(fc, seriesList))
                {
                    // Hidden series and legend-only series are not drawn.
                    if (series.Visibility == ChartSeriesVisibilityType.Hidden || series.Visibility == ChartSeriesVisibilityType.Legend)
                    {
                        continue;
                    }
                    var chartType = series.ChartType.HasValue ? series.ChartType.Value : Chart.ChartType;

                    // Clipping applies to area types and when either axis Scale lies strictly
                    // between 0 and 1.
                    bool clipPlotRect = (chartType == ChartType.Area ||
                                         chartType == ChartType.SplineArea ||
                                         ((Chart as FlexChart).AxisX.Scale > 0.0 && (Chart as FlexChart).AxisX.Scale < 1.0) ||
                                         ((Chart as FlexChart).AxisY.Scale > 0.0 && (Chart as FlexChart).AxisY.Scale < 1.0));

                    if (clipPlotRect)
                    {
                        var plotRect = Chart.GetPlotRect();
                        engine.SetClipRect(new CGRect(plotRect.Left, plotRect.Top, plotRect.Width, plotRect.Height));
                    }

                    var elements = ((ChartSeries)series).GetRealPlotElementToDrawList();
                    for (int i = 0; i < elements.Count; i++)
                    {
                        if (updateItems)
                        {
                            elements[i].DrawUpdate(series, i, engine, fc.collectionChangedEventArgs, isRotated, isStacked);
                        }
                        else
                        {
                            elements[i].Draw(series, i, engine, Chart.AnimationMode, isRotated, isStacked);
                        }
                    }

                    // The clip is cleared after each series so it does not carry over to the next
                    // series.
                    if (clipPlotRect)
                    {
                        engine.SetClipRect(null);
                    }
                }

                // Data labels and OnRendered are skipped while an animation is running.
                if (animationManager == null || !animationManager.IsAnimating)
                {
                    IChartDataLabel ctdl = Chart.DataLabel;
                    if (ctdl != null && !string.IsNullOrEmpty(ctdl.Content))
                    {
                        ChartRenderer.RenderDataLabels(engine);
                    }

                    Chart.OnRendered(engine, arrangeSize.Width, arrangeSize.Height);
                }

                renderHelper.EndDraw();
            }
            Dirty = false;
        }

        IList<IChartSeries> SortSeriesList(FlexChart chart, IList<IChartSeries> seriesList)
        {
            IList<IChartSeries> list = seriesList;

            if (chart.Stacking == ChartStackingType.None)
            {
                // This list is rebuilt from the given list, so removed series appended by the
                // caller are drawn when Stacking is None too.
                list = new List<IChartSeries>();
                int selectedI = -1;
                for (int i = 0; i < seriesList.Count; i++)
                {
                    var sd = seriesList[i];
                    if (SeriesIsEqual(chart.SelectedSeries, sd))
                    {
                        selectedI = i;
                    }
                    else
                    {
                        list.Add(sd);
                    }
                }
                // The selected series goes last so it is drawn on top; if several series match,
                // only the last match is added and earlier matches are left out.
                if (selectedI != -1)
                {
                    list.Add(seriesList[selectedI]);
                }
            }

            return list;
        }

        internal bool SeriesIsEqual(IChartSeries s1, IChartSeries s2)
        {
            if (s1 == null || s2 == null)
            {
                return false;
            }

            // Two series count as equal when Binding and SeriesName both match; both must be
            // ChartSeries or the cast throws.
            if (s1.Binding == s2.Binding && ((ChartSeries)s1).SeriesName == ((ChartSeries)s2).SeriesName)
            {
                return true;
            }

            return false;
        }

        public override void Draw(CGRect rect)
        {
            base.Draw(rect);
            // UIKit calls Draw after Invalidate's SetNeedsDisplay, so all painting happens here.
            Arrange(rect.Size);
        }

        void RenderCanvas_Unloaded()
        {
            if (renderHelper != null)
            {
                renderHelper.Dispose();
                renderHelper = null;
            }
        }

        internal void Invalidate()
        {
            SetNeedsDisplay();
        }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class PieRenderCanvasPlotArea : RenderCanvasPlotArea
    {
        internal PieRenderer PieRenderer { get; set; }
        /// <summary>
        /// This hides the base Chart with an IPieChart type, so the base class's Chart is not set
        /// through this property.
        /// </summary>
        internal IPieChart Chart { get; set; }

        /// <summary>
        /// Unlike the base version, this draws straight onto the engine without the
        /// BeginDraw/EndDraw pair.
        /// </summary>
        protected override void Arrange(CGSize arrangeSize)
        {
            if (engine == null)
            {
                engine = new ChartRenderEngine();
            }

            if (PieRenderer != null && Chart != null)
            {
                engine.SetCanvas(this);

                // A NaN animationAngle means no rotation; when a rotation is applied, it is undone
                // at the end.
                if (!double.IsNaN(PieRenderer.animationAngle))
                {
                    engine.RotateCanvas((float)PieRenderer._center.X, (float)PieRenderer._center.Y, (float)PieRenderer.animationAngle);
                }

                var r = new CGRect(PieRenderer._plotRect.Left, PieRenderer._plotRect.Top, PieRenderer._plotRect.Width, PieRenderer._plotRect.Height);
                // The clip is set for the slices only and cleared before labels, so labels can be
                // drawn outside the plot rectangle.
                engine.SetClipRect(r);

                PieRenderer.Draw(engine);

                engine.ClearClipRect();

                if (animationManager == null || !animationManager.IsAnimating)
                {
                    IPieDataLabel df = Chart.DataLabel;
                    if (df != null && df.Position != PieLabelPosition.None)
                    {
                        PieRenderer.RenderLabels(engine);
                    }
                }

                if (!double.IsNaN(PieRenderer.animationAngle))
                {
                    engine.ResetRotateCanvas();
                }
            }
        }
    }
}
