/*
 * Animates a FlexChart by writing an animationValue into every plot element of each series on each
 * animation tick, then invalidating the plot area so the next render uses those values. Load
 * animations pick a timing scheme from AnimationMode: points staggered within a series, whole
 * series staggered, or one shared value. Update animations first pair each current element with
 * its counterpart in OldPlotElementToDrawList, which BackupUpdateAnimationElements fills from the
 * pre-change lists. On each tick, column and bar series split the timeline into a removal half and
 * an addition half. AnimationEnd empties the per-series AnimationPlotElementToDrawList built
 * during preparation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Core;
using Windows.UI.Xaml;
using System.Collections.Specialized;
using Rect = Windows.Foundation.Rect;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Specialises the base animation manager for FlexChart; every method casts chart to FlexChart,
    /// so it must only be built for that chart type.
    /// </summary>
    internal class FlexChartAnimationManager : AnimationManager
    {
        internal ChartRenderer Renderer { get; set; }

        internal FlexChartAnimationManager(ChartBase chart, RenderCanvasPlotArea renderCanvasPlotArea) : base(chart, renderCanvasPlotArea)
        {

        }

        #region LoadAnimation

        internal override void StartLoadAnimation()
        {
            // The flag is raised before dispatch; if AnimationMode is none of the three values
            // tested below, no load animation is started here.
            this.IsAnimating = true;
            
            C1Animation loadAnimation = chart.LoadAnimation;
            
            if (chart.AnimationMode == AnimationMode.Point)
            {
                StartPointLoadAnimation(loadAnimation.Duration, loadAnimation.StartDelay, loadAnimation.Easing);
            }
            else if (chart.AnimationMode == AnimationMode.Series)
            {
                StartSeriesLoadAnimation(loadAnimation.Duration, loadAnimation.StartDelay, loadAnimation.Easing);
            }
            else if (chart.AnimationMode == AnimationMode.All)
            {
                StartAllLoadAnimation(loadAnimation.Duration, loadAnimation.StartDelay, loadAnimation.Easing);
            }
        }

        private void StartPointLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            ChartType chartType = ((FlexChart)chart).ChartType;
            // The timeline runs linearly and the chosen easing is applied per element afterwards,
            // so each staggered sub-range eases on its own instead of sharing one eased curve.
            StartAnimation(duration, startDelay, C1Easing.Linear, (timeSequence) =>
            {
                foreach (ChartSeries series in ((FlexChart)chart).Series)
                {
                    List<PlotElementToDraw> plotElementToDraws = series.PlotElementToDrawList;

                    ChartType seriesType = series.ChartType != null ? series.ChartType.Value : chartType;

                    // Column-like and marker types grow point by point; every other type, such as
                    // line or area, gets one eased value for all its points.
                    if(seriesType == ChartType.Column || seriesType == ChartType.Bar || seriesType == ChartType.Candlestick 
                      || seriesType == ChartType.HighLowOpenClose || seriesType == ChartType.Scatter || seriesType == ChartType.Bubble)
                    {
                        // For several points each one animates over half the timeline, with start
                        // times spread evenly over the first half. For example, 5 points give
                        // deltaDelay 0.125, so point 0 runs 0.0 to 0.5 and point 4 runs 0.5 to
                        // 1.0. A single point uses the whole timeline.
                        double deltaDelay = 0;
                        double subDuration = 1;
                        if (plotElementToDraws.Count > 1)
                        {
                            subDuration = 0.5;
                            deltaDelay =  0.5 / (plotElementToDraws.Count - 1);
                        }

                        for (int b = 0; b < plotElementToDraws.Count; b++)
                        {
                            double start = deltaDelay * b;
                            double value = GetSubAnimationValue(start, subDuration, timeSequence, easing);
                            plotElementToDraws[b].animationValue = value;
                        }
                    }
                    else
                    {
                        for(int b = 0; b < plotElementToDraws.Count; b++)
                        {
                            plotElementToDraws[b].animationValue = easing.Ease(timeSequence);
                        }
                    }
                }
                // Runs on every tick so the renderer redraws with the values just written.
                plotArea.Invalidate();
            }, null);
        }

        private void StartSeriesLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // The series count is read once here and reused by every tick.
            int count = ((FlexChart)chart).Series.Count;
            // Same staggering as point mode but per series. For example, 3 series give deltaDelay
            // 0.25, so series 0 runs 0.0 to 0.5, series 1 runs 0.25 to 0.75 and series 2 runs 0.5
            // to 1.0. One series uses the full timeline.
            double deltaDelay = 0;
            double seriesDuration = 1;
            if(count > 1)
            {
                deltaDelay = 0.5 / (count - 1);
                seriesDuration = 0.5;
            }
            StartAnimation(duration, startDelay, C1Easing.Linear, (timeSequence) =>
            {
                var seriesCollection = ((FlexChart)chart).Series;
                for (int a = 0; a < count; a++)
                {
                    double start = deltaDelay * a;
                    double value = GetSubAnimationValue(start, seriesDuration, timeSequence, easing);

                    var plotElementToDraws = seriesCollection[a].PlotElementToDrawList;
                    foreach (PlotElementToDraw item in plotElementToDraws)
                    {
                        item.animationValue = value;
                    }

                }
                plotArea.Invalidate();
            }, null);
        }

        private void StartAllLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // The easing is handed to StartAnimation instead of C1Easing.Linear, so the tick value
            // d is written unchanged to every element of every series.
            StartAnimation(duration, startDelay, easing, (d) =>
            {
                var seriesCollection = ((FlexChart)chart).Series;
                for (int a = 0; a < seriesCollection.Count; a++)
                {
                    var plotElementToDraws = seriesCollection[a].PlotElementToDrawList;
                    foreach (PlotElementToDraw item in plotElementToDraws)
                    {
                        item.animationValue = d;
                    }
                }
                plotArea.Invalidate();
            }, null);
        }

        /// <summary>
        /// Calculate sub animation value, 
        /// for example, we have a sub animation start at 0.5 of a whole animation timeline, take 0.5 of the timeline to complete.
        /// if the whole animation timeline is [0.0, 1.0], and the current animation value is 0.6, 
        /// so we need transform the 0.6 to [0, 1.0] as the sub animation value for it's display, in this example, it should be 0.2.
        /// </summary>
        private double GetSubAnimationValue(double start, double duration, double animationValue, C1Easing easing)
        {
            // Clamps the position to the sub-range and maps it to [0, 1] before easing. For
            // example, start 0.125, duration 0.5 and animationValue 0.375 give (0.375 - 0.125) /
            // 0.5 = 0.5. Values before start give 0, values after start + duration give 1. Every
            // caller here passes a duration of 0.5 or 1, so the division never sees zero.
            double value = 0;
            if (animationValue <= start)
            {
                value = 0;
            }
            else if (animationValue >= start + duration)
            {
                value = 1;
            }
            else
            {
                value = (animationValue - start) / duration;
            }

            value = easing.Ease(value);

            return value;
        }

        #endregion

        #region UpdateAnimation
        /// <summary>
        /// Call this method after the collection changed, and before the chart re-rended
        /// </summary>
        internal override void StartUpdateAnimation()
        {
            this.IsAnimating = true;

            // Computed once and passed to every element so start and end states are built for the
            // chart's orientation.
            bool isRotated = ((IChart)chart).IsRotated();

            // FlexChart stores what changed and how; both drive the element pairing below and the
            // timing on each tick.
            NotifyCollectionChangedEventArgs eventArgs = ((FlexChart)chart).collectionChangedEventArgs;
            AnimationProcessType processType = ((FlexChart)chart).animationProcessType;

            List<ChartSeries> animationSeries = new List<ChartSeries>();

            foreach (ChartSeries series in ((FlexChart)chart).Series)
            {
                PrepareUpdateElements(series, eventArgs, processType, isRotated);
                animationSeries.Add(series);
            }
            // Removed series are gone from Series, so they are taken from OldItems and still
            // prepared and animated out. This needs OldItems to hold ChartSeries objects.
            if(processType == AnimationProcessType.Update_Series && eventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
               foreach(ChartSeries series in eventArgs.OldItems)
                {
                    PrepareUpdateElements(series, eventArgs, processType, isRotated);
                    animationSeries.Add(series);
                }
            }

            C1Animation updateAnimation = chart.UpdateAnimation;
            ChartType chartType = ((FlexChart)chart).ChartType;
            // As in load animation, the timeline is linear and easing is applied per element
            // inside the tick.
            StartAnimation(updateAnimation.Duration, updateAnimation.StartDelay, C1Easing.Linear, (timeSequence) =>
            {
                foreach(ChartSeries series in animationSeries)
                {
                    List<PlotElementToDraw> plotElementToDraws = series.GetRealPlotElementToDrawList();

                    ChartType seriesType = series.ChartType != null ? series.ChartType.Value : chartType;

                    // Only Column and Bar use the split removal and addition timing. Other types,
                    // including Candlestick and Scatter, get one eased value for all elements.
                    if (seriesType == ChartType.Column || seriesType == ChartType.Bar)
                    {
                        ProcessColumn(processType, eventArgs, plotElementToDraws, series, timeSequence, updateAnimation.Easing);
                    }
                    else
                    {
                        for (int b = 0; b < plotElementToDraws.Count; b++)
                        {
                            plotElementToDraws[b].animationValue = updateAnimation.Easing.Ease(timeSequence);
                        }
                    }

                }

                plotArea.Invalidate();

            }, null);
        }

        /// <summary>
        /// Gives each element its start and end state through
        /// PrepareUpdateAnimationStartAndEndStatus, passing the old element it pairs with, or null
        /// when it has none. For non-line types it also rebuilds AnimationPlotElementToDrawList.
        /// isNewSeries is true when this series is among the added or removed items.
        /// </summary>
        private void PrepareUpdateElements(ChartSeries series, NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isRotated)
        {
            bool isNewSeries = false;
            if (eventArgs.Action == NotifyCollectionChangedAction.Add && eventArgs.NewItems.Contains(series) 
                || eventArgs.Action == NotifyCollectionChangedAction.Remove && eventArgs.OldItems.Contains(series))
            {
                isNewSeries = true;
            }
            // Line-style series pass null as old data for every element and leave any pairing to
            // the element itself; their animation list is not touched.
            if (IsLineStyleChartType(series))
            {
                foreach (PlotElementToDraw item in series.PlotElementToDrawList)
                {
                    item.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, null);
                }
            }
            else
            {
                List<PlotElementToDraw> plotElementToDraws = series.PlotElementToDrawList;
                List<PlotElementToDraw> animationList = series.AnimationPlotElementToDrawList;
                // Cleared first so the list holds only elements of the current update.
                animationList.Clear();

                switch (processType)
                {
                    case AnimationProcessType.Update_Series:
                        {
                            if (eventArgs.Action == NotifyCollectionChangedAction.Add && eventArgs.NewItems.Contains(series))
                            {
                                foreach (PlotElementToDraw item in plotElementToDraws)
                                {
                                    item.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, null);
                                    animationList.Add(item);
                                }
                            }
                            else if (eventArgs.Action == NotifyCollectionChangedAction.Remove && eventArgs.OldItems.Contains(series))
                            {
                                foreach (PlotElementToDraw item in plotElementToDraws)
                                {
                                    // A removed series has no separate old counterpart, so each
                                    // element is passed as its own old data.
                                    item.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, item);
                                    animationList.Add(item);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < plotElementToDraws.Count; i++)
                                {
                                    // Pairs by equal index, so OldPlotElementToDrawList must have
                                    // at least as many entries as the current list. A shorter list
                                    // throws ArgumentOutOfRangeException.
                                    plotElementToDraws[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, series.OldPlotElementToDrawList[i]);
                                    animationList.Add(plotElementToDraws[i]);
                                }
                            }
                        }
                        break;
                    default:
                        {
                            var oldPlotElementToDrawList = series.OldPlotElementToDrawList;
                            if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                            {
                                // Old indices are shifted past the inserted block. For example, 4
                                // old points with 2 added at index 1 give endIndex 3. New points 0
                                // and 3 to 5 pair with old 0 and 1 to 3; points 1 and 2 pair with
                                // null because they are new.
                                int newItemsCount = ((ICollection)eventArgs.NewItems).Count;
                                int endIndex = eventArgs.NewStartingIndex + newItemsCount;
                                for (int i = 0; i < plotElementToDraws.Count; i++)
                                {
                                    PlotElementToDraw oldData = null;
                                    if(i < eventArgs.NewStartingIndex)
                                    {
                                        oldData = oldPlotElementToDrawList[i];
                                    }
                                    else if(i >= endIndex)
                                    {
                                        oldData = oldPlotElementToDrawList[i - newItemsCount];
                                    }
                                    plotElementToDraws[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, oldData);
                                    animationList.Add(plotElementToDraws[i]);
                                }
                            }
                            else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                            {
                                // Walks the old list so removed points are still animated. For
                                // example, 5 old points with 2 removed at index 1 give endIndex 3.
                                // Old 0 pairs with new 0; old 1 and 2 animate as themselves with
                                // the flag set to true; old 3 and 4 pair with new 1 and 2.
                                int deleteCount = ((ICollection)eventArgs.OldItems).Count;
                                int endIndex = eventArgs.OldStartingIndex + deleteCount;
                                for (int i = 0; i < oldPlotElementToDrawList.Count; i++)
                                {
                                    if(i < eventArgs.OldStartingIndex)//before removed element
                                    {
                                        plotElementToDraws[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, false, isRotated, oldPlotElementToDrawList[i]);
                                        animationList.Add(plotElementToDraws[i]);
                                    }
                                    else if(i < endIndex)//removed item
                                    {
                                        // Removed elements go into the animation list so they can
                                        // still be drawn while they animate out.
                                        oldPlotElementToDrawList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, true, isRotated, oldPlotElementToDrawList[i]);
                                        animationList.Add(oldPlotElementToDrawList[i]);
                                    }
                                    else
                                    {
                                        plotElementToDraws[i - deleteCount].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, oldPlotElementToDrawList[i]);
                                        animationList.Add(plotElementToDraws[i - deleteCount]);
                                    }
                                }
                            }
                            else
                            {
                                // For other actions each point is paired with the old point at the
                                // same index; points past the old list's end get null. Nothing is
                                // added to the animation list here.
                                for (int i = 0; i < plotElementToDraws.Count; i++)
                                {
                                    plotElementToDraws[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, i < oldPlotElementToDrawList.Count ? oldPlotElementToDrawList[i] : null);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Any type outside the six column-like or marker types counts as line style. The type
        /// comes from GetFinalChartType, while the tick code uses the series' own ChartType or the
        /// chart's.
        /// </summary>
        private bool IsLineStyleChartType(ChartSeries series)
        {
            ChartType seriesType = series.GetFinalChartType();

            if (seriesType != ChartType.Column && seriesType != ChartType.Bar && seriesType != ChartType.Candlestick 
                && seriesType != ChartType.HighLowOpenClose && seriesType != ChartType.Scatter && seriesType != ChartType.Bubble)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes each column or bar element's value for one tick based on whether it belongs to
        /// the added or the removed part. For example, at timeSequence 0.25 the removal value is
        /// Ease(0.5) and the addition value is Ease(0). At 0.75 they are Ease(1) and Ease(0.5).
        /// </summary>
        private void ProcessColumn(AnimationProcessType processType, NotifyCollectionChangedEventArgs eventArgs, List<PlotElementToDraw> elementList, ChartSeries series, double timeSequence, C1Easing easing)
        {
            //0 ~ 0.5 for deleted item and removed series
            //0.5 ~ 1 for new item and new series
            double subValueDelete = GetSubAnimationValue(0, 0.5, timeSequence, easing);
            double subValueAdd = GetSubAnimationValue(0.5, 0.5, timeSequence, easing);
            
            if (processType == AnimationProcessType.Update_Series)
            {
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    // When a series is added, that series grows in the second half while the
                    // series already present move in the first half.
                    if(eventArgs.NewItems.Contains(series))
                    {
                        foreach (PlotElementToDraw item in elementList)
                        {
                            item.animationValue = subValueAdd;
                        }
                    }
                    else
                    {
                        foreach (PlotElementToDraw item in elementList)
                        {
                            item.animationValue = subValueDelete;
                        }
                    }
                }
                else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    // When a series is removed, it shrinks in the first half while the remaining
                    // series settle in the second half.
                    if (eventArgs.OldItems.Contains(series))
                    {
                        foreach (PlotElementToDraw item in elementList)
                        {
                            item.animationValue = subValueDelete;
                        }
                    }
                    else
                    {
                        foreach (PlotElementToDraw item in elementList)
                        {
                            item.animationValue = subValueAdd;
                        }
                    }
                }
                else
                {
                    foreach(PlotElementToDraw item in elementList)
                    {
                        item.animationValue = easing.Ease(timeSequence);
                    }
                }
            }
            else
            {
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    // Indices in the inserted range get the addition half; all other elements take
                    // the first half.
                    int newItemsCount = ((ICollection)eventArgs.NewItems).Count;
                    int endIndex = eventArgs.NewStartingIndex + newItemsCount;
                    for (int i = 0; i < elementList.Count; i++)
                    {
                        if(i >= eventArgs.NewStartingIndex && i < endIndex)
                        {
                            elementList[i].animationValue = subValueAdd;
                        }
                        else
                        {
                            elementList[i].animationValue = subValueDelete;
                        }
                    }
                }
                else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    // Elements whose index falls in the removed range take the first half; the
                    // rest take the second half.
                    int deleteCount = ((ICollection)eventArgs.OldItems).Count;
                    int endIndex = eventArgs.OldStartingIndex + deleteCount;
                    for(int i = 0; i < elementList.Count; i++)
                    {
                        if(i >= eventArgs.OldStartingIndex && i < endIndex)
                        {
                            elementList[i].animationValue = subValueDelete;
                        }
                        else
                        {
                            elementList[i].animationValue = subValueAdd;
                        }
                    }
                }
                else
                {
                    // Other collection actions use the full eased timeline for every element.
                    foreach (PlotElementToDraw item in elementList)
                    {
                        item.animationValue = easing.Ease(timeSequence);
                    }
                }
            }
        }

        /// <summary>
        /// Must run before the collection changes so that PrepareUpdateElements has the old
        /// elements to pair with.
        /// </summary>
        internal void BackupUpdateAnimationElements()
        {
            foreach(ChartSeries series in ((FlexChart)chart).Series)
            {
                List<PlotElementToDraw> plotElementToDraws = series.PlotElementToDrawList;

                // Series with no elements are skipped and keep whatever old list they already had.
                if(plotElementToDraws.Count > 0)
                {
                    // A new list holding the same element objects, so later changes to
                    // PlotElementToDrawList itself do not change it; BackupData saves each
                    // element's own state.
                    series.OldPlotElementToDrawList = new List<PlotElementToDraw>(plotElementToDraws);
                    foreach(PlotElementToDraw element in plotElementToDraws)
                    {
                        element.BackupData();
                    }
                }

            }
        }

        /// <summary>
        /// Only series still in Series are cleared; removed series added from OldItems are not
        /// reached by this loop.
        /// </summary>
        protected override void AnimationEnd()
        {
            foreach (ChartSeries series in ((FlexChart)chart).Series)
            {
                series.AnimationPlotElementToDrawList.Clear();
            }
            base.AnimationEnd();
        }

        #endregion
    }
}
