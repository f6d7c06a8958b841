/*
 * Animates a chart's plot elements by writing an animationValue between 0 and 1 to each element on
 * every animation tick, then invalidating the plot area so it redraws. Load animations stagger
 * that value per point, per series or not at all, depending on the chart's AnimationMode. Update
 * animations depend on BackupUpdateAnimationElements having run before the data or series change,
 * so that OldPlotElementToDrawList holds the earlier elements. StartUpdateAnimation then pairs
 * each current element with its earlier counterpart using the change arguments stored on the
 * chart, and animates them. Column and bar series move old values during the first half of the
 * time and new values during the second. AnimationEnd empties the per-series lists built for the
 * update.
 */
using C1.iOS.Core;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace C1.iOS.Chart
{
    internal class FlexChartAnimationManager : AnimationManager
    {
        internal ChartRenderer Renderer
        {
            get;
            set;
        }

        internal FlexChartAnimationManager(ChartBase chart, RenderCanvasPlotArea renderCanvasPlotArea) : base(chart, renderCanvasPlotArea)
        {
        }

        internal override void StartLoadAnimation()
        {
            IsAnimating = true;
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

        /// <summary>
        /// The timer runs with linear easing, so timeSequence is raw progress from 0 to 1, and the
        /// requested easing is applied per element in GetSubAnimationValue. For discrete chart
        /// types each point gets half of the total time, and the start times are spread evenly.
        /// With 5 points, deltaDelay is 0.125, so point 2 runs from 0.25 to 0.75. At progress 0.5
        /// that point is at (0.5 - 0.25) / 0.5 = 0.5 before easing.
        /// </summary>
        private void StartPointLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // The chart-wide type is read once, and a series' own ChartType overrides it when it
            // is set.
            var type = ((FlexChart)chart).ChartType;
            StartAnimation(duration, startDelay, C1Easing.Linear, timeSequence =>
            {
                foreach (var series in ((FlexChart)chart).Series)
                {
                    var elementList = series.PlotElementToDrawList;
                    var chartType = series.ChartType.HasValue ? series.ChartType.Value : type;
                    // Only these discrete types stagger their points; every other type is handled
                    // in the else branch.
                    if(chartType == ChartType.Column || chartType == ChartType.Bar || chartType == ChartType.Candlestick || chartType == ChartType.HighLowOpenClose|| chartType == ChartType.Scatter || chartType == ChartType.Bubble)
                    {
                        double deltaDelay = 0;
                        double pointDuration = 1;
                        // A single element keeps the full window with no delay, which also avoids
                        // dividing by zero in Count - 1.
                        if (elementList.Count > 1)
                        {
                            pointDuration = 0.5;
                            deltaDelay = 0.5 / (elementList.Count - 1);
                        }
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            var delay = deltaDelay * i;
                            var animationValue = GetSubAnimationValue(delay, pointDuration, timeSequence, easing);
                            elementList[i].animationValue = animationValue;
                        }
                    }
                    else
                    {
                        // Line-style series move all their elements together, with the easing
                        // applied to the overall progress.
                        for (var i = 0; i < elementList.Count; i++)
                        {
                            elementList[i].animationValue = easing.Ease(timeSequence);
                        }
                    }
                }
                plotArea.Invalidate();
            }, null);
        }

        private void StartSeriesLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // The series count is captured before the animation starts for the stagger; series
            // removed while it runs are skipped.
            int seriesCount = ((FlexChart)chart).Series.Count;
            double deltaDelay = 0;
            double seriesDuration = 1;
            if (seriesCount > 1)
            {
                // With 3 series, deltaDelay is 0.25 and each series runs for half the time, so
                // series 0, 1 and 2 animate over 0-0.5, 0.25-0.75 and 0.5-1.0.
                deltaDelay = (0.5 / (seriesCount - 1));
                seriesDuration = 0.5;
            }
            StartAnimation(duration, startDelay, C1Easing.Linear, timeSequence =>
            {
                var seriesList = ((FlexChart)chart).Series;
                for (int i = 0; i < seriesCount && i < seriesList.Count; i++)
                {
                    var delay = deltaDelay * i;
                    var animationValue = GetSubAnimationValue(delay, seriesDuration, timeSequence, easing);
                    // Every element of a series shares the value computed for that series.
                    foreach (var plotElement in seriesList[i].PlotElementToDrawList)
                    {
                        plotElement.animationValue = animationValue;
                    }
                }
                plotArea.Invalidate();
            }, null);
        }

        private void StartAllLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // Unlike the other two modes, the easing goes to StartAnimation itself, so d arrives
            // already eased and is written unchanged to every element.
            StartAnimation(duration, startDelay, easing, d =>
            {
                var seriesList = ((FlexChart)chart).Series;
                for (int i = 0; i < seriesList.Count; i++)
                {
                    foreach (var plotElement in seriesList[i].PlotElementToDrawList)
                    {
                        plotElement.animationValue = d;
                    }
                }
                plotArea.Invalidate();
            }, null);
        }

        /// <summary>
        /// Maps overall progress onto the window from start to start + duration, clamps it to 0
        /// before the window and 1 after it, then eases it. For example, start 0.25, duration 0.5
        /// and progress 0.4 give 0.3 before easing. A zero duration never divides, because every
        /// progress value is either at most start or at least start + duration.
        /// </summary>
        private double GetSubAnimationValue(double start, double duration, double animationValue, C1Easing easing)
        {
            double result = 0;
            if (animationValue <= start)
            {
                result = 0;
            }
            else if (animationValue >= start + duration)
            {
                result = 1;
            }
            else
            {
                result = (animationValue - start) / duration;
            }
            result = easing.Ease(result);
            return result;
        }

        /// <summary>
        /// The change arguments and process type come from the chart and must describe the most
        /// recent change. Current series are prepared first.
        /// </summary>
        internal override void StartUpdateAnimation()
        {
            IsAnimating = true;
            bool isRotated = ((IChart)chart).IsRotated();
            var eventArgs = ((FlexChart)chart).collectionChangedEventArgs;
            var processType = ((FlexChart)chart).animationProcessType;
            var animationSeries = new List<ChartSeries>();
            foreach (var series in ((FlexChart)chart).Series)
            {
                PrepareUpdateElements(series, eventArgs, processType, isRotated);
                animationSeries.Add(series);
            }
            // Removed series are no longer in Series, so they are taken from OldItems and prepared
            // as well, which lets them animate out.
            if(processType == AnimationProcessType.Update_Series && eventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach(var series in eventArgs.OldItems)
                {
                    PrepareUpdateElements((ChartSeries)series, eventArgs, processType, isRotated);
                    animationSeries.Add((ChartSeries)series);
                }
            }
            var updateAnimation = chart.UpdateAnimation;
            var type = ((FlexChart)chart).ChartType;
            // Each tick reads GetRealPlotElementToDrawList, which is expected to return the list
            // prepared above. Column and bar series get the two-phase timing of ProcessColumn, and
            // every other type gets the eased overall progress.
            StartAnimation(updateAnimation.Duration, updateAnimation.StartDelay, C1Easing.Linear, timeSequence =>
            {
                foreach (var series in animationSeries)
                {
                    var elementList = series.GetRealPlotElementToDrawList();
                    var chartType = series.ChartType.HasValue ? series.ChartType.Value : type;
                    if(chartType == ChartType.Column || chartType == ChartType.Bar)
                    {
                        ProcessColumn(processType, eventArgs, elementList, series, timeSequence, updateAnimation.Easing);
                    }
                    else
                    {
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            elementList[i].animationValue = updateAnimation.Easing.Ease(timeSequence);
                        }
                    }
                }
                plotArea.Invalidate();
            }, null);
        }

        /// <summary>
        /// Fills AnimationPlotElementToDrawList for discrete chart types, pairing each element with
        /// its earlier counterpart. A null old element marks an element with no predecessor.
        /// Line-style series only prepare their current elements, always with a null old element.
        /// </summary>
        private void PrepareUpdateElements(ChartSeries series, NotifyCollectionChangedEventArgs eventArgs,AnimationProcessType processType, bool isRotated)
        {
            //some specal status indicate whether the series is a new added or removed series.
            //the new added and removed series have some different process with the stable series.
            bool isNewAddedOrRemovedSeries = false;
            // True only when this series itself is among the added or removed items of the change.
            if((eventArgs.Action == NotifyCollectionChangedAction.Add && eventArgs.NewItems.Contains(series))
                || (eventArgs.Action == NotifyCollectionChangedAction.Remove && eventArgs.OldItems.Contains(series)))
            {
                isNewAddedOrRemovedSeries = true;
            }
            if(!IsLineStyleChartType(series))
            {
                var curList = series.PlotElementToDrawList;
                var realList = series.AnimationPlotElementToDrawList;
                realList.Clear();
                // For series-level changes, whole series are added or removed, so elements are
                // paired either with nothing, with themselves or by index.
                if (processType == AnimationProcessType.Update_Series)
                {
                    // An added series has no earlier state, so every element gets a null old
                    // element.
                    if (eventArgs.Action == NotifyCollectionChangedAction.Add && eventArgs.NewItems.Contains(series))
                    {
                        foreach(var element in curList)
                        {
                            element.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, null);
                            realList.Add(element);
                        }
                    }
                    else if(eventArgs.Action == NotifyCollectionChangedAction.Remove && eventArgs.OldItems.Contains(series))
                    {
                        foreach(var element in curList)
                        {
                            // A removed series has no later state, so each element serves as its
                            // own old element.
                            element.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, element);
                            realList.Add(element);
                        }
                    }
                    else
                    {
                        for(int i = 0; i < curList.Count; i++)
                        {
                            // An unchanged series is paired by index with its backup, so
                            // OldPlotElementToDrawList needs at least as many entries as the
                            // current list.
                            curList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, series.OldPlotElementToDrawList[i]);
                            realList.Add(curList[i]);
                        }
                    }
                }
                else
                {
                    var oldList = series.OldPlotElementToDrawList;
                    if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                    {
                        // For example, adding 3 points at index 2 gives newStart 5: current 0-1
                        // pair with old 0-1, current 2-4 get null, and current 6 pairs with old 3.
                        int newStart = eventArgs.NewStartingIndex + eventArgs.NewItems.Count;
                        for (int i = 0; i < curList.Count; i++)
                        {
                            PlotElementToDraw oldElement = null;
                            if(i < eventArgs.NewStartingIndex)
                            {
                                oldElement = oldList[i];
                            }
                            else if(i >= newStart)
                            {
                                oldElement = oldList[i - eventArgs.NewItems.Count];
                            }
                            curList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, oldElement);
                            realList.Add(curList[i]);
                        }
                    }
                    else if(eventArgs.Action == NotifyCollectionChangedAction.Remove)
                    {
                        // The loop walks the old list so that removed points stay in realList at
                        // their old positions. For example, removing 2 points at index 1 gives
                        // oldEnd 3: old 0 pairs with current 0, old 1 and 2 are prepared as
                        // removed, and old 4 pairs with current 2. realList ends up as long as the
                        // old list.
                        int removeCount = eventArgs.OldItems.Count;
                        int oldEnd = eventArgs.OldStartingIndex + removeCount;
                        for(int i = 0; i <oldList.Count; i++)
                        {
                            if(i < eventArgs.OldStartingIndex)
                            {
                                curList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, false, isRotated, oldList[i]);
                                realList.Add(curList[i]);
                            }
                            else if( i < oldEnd)
                            {
                                // Removed points are flagged with true whatever the series-level
                                // flag says, and each is its own old element.
                                oldList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, true, isRotated, oldList[i]);
                                realList.Add(oldList[i]);
                            }
                            else
                            {
                                curList[i - removeCount].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, oldList[i]);
                                realList.Add(curList[i - removeCount]);
                            }
                        }
                    }
                    else
                    {
                        // Replace, Move and Reset only prepare elements and leave realList empty,
                        // so GetRealPlotElementToDrawList is expected to fall back to the plain
                        // list. Elements beyond the end of the old list get a null old element.
                        for (int i = 0; i < curList.Count; i++)
                        {
                            curList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, i < oldList.Count ? oldList[i] : null);
                        }
                    }
                }
            }
            else
            {
                foreach (var element in series.PlotElementToDrawList)
                {
                    element.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewAddedOrRemovedSeries, isRotated, null);
                }
            }
        }

        private bool IsLineStyleChartType(ChartSeries series)
        {
            // Uses the series' resolved chart type. Anything outside the six discrete types counts
            // as line-style.
            var type = series.GetFinalChartType();

            if(type == ChartType.Column || type == ChartType.Bar || type == ChartType.Candlestick || type == ChartType.HighLowOpenClose
                || type == ChartType.Scatter || type == ChartType.Bubble)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// oldValue runs from 0 to 1 over the first half of the progress, and newValue over the
        /// second half. For example, at timeSequence 0.75, oldValue is Ease(1) and newValue is
        /// Ease(0.5). Elements that are leaving, or that show earlier values, take oldValue, and
        /// elements that arrive take newValue.
        /// </summary>
        private void ProcessColumn(AnimationProcessType processType, NotifyCollectionChangedEventArgs eventArgs,List<PlotElementToDraw> elementList, ChartSeries series,double timeSequence, C1Easing easing)
        {
            double oldValue = GetSubAnimationValue(0, 0.5, timeSequence, easing);
            double newValue = GetSubAnimationValue(0.5, 0.5, timeSequence, easing);
            if (processType == AnimationProcessType.Update_Series)
            {
                // When a series is added, the new series grows in during the second half after the
                // existing series have finished their first-half move.
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    if (eventArgs.NewItems.Contains(series))
                    {
                        foreach(var ele in elementList)
                        {
                            ele.animationValue = newValue;
                        }
                    }
                    else
                    {
                        foreach (var ele in elementList)
                        {
                            ele.animationValue = oldValue;
                        }
                    }
                }
                else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    // When a series is removed, it animates in the first half and the remaining
                    // series follow in the second.
                    if (eventArgs.OldItems.Contains(series))
                    {
                        foreach (var ele in elementList)
                        {
                            ele.animationValue = oldValue;
                        }
                    }
                    else
                    {
                        foreach (var ele in elementList)
                        {
                            ele.animationValue = newValue;
                        }
                    }
                }
                else
                {
                    // Other series-level actions use the eased overall progress for every element.
                    foreach(var ele in elementList)
                    {
                        ele.animationValue = easing.Ease(timeSequence);
                    }
                }
            }
            else
            {
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    // The indices of the added points match the current list, because
                    // PrepareUpdateElements built realList in current order for an Add.
                    int newEnd = eventArgs.NewStartingIndex + eventArgs.NewItems.Count;
                    for (int i = 0; i < elementList.Count; i++)
                    {
                        if (i >= eventArgs.NewStartingIndex && i < newEnd)
                        {
                            elementList[i].animationValue = newValue;
                        }
                        else
                        {
                            elementList[i].animationValue = oldValue;
                        }
                    }
                }
                else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    // These indices refer to the old-order list built by PrepareUpdateElements for
                    // a Remove, in which the removed points keep their old positions.
                    int oldEnd = eventArgs.OldStartingIndex + eventArgs.OldItems.Count;
                    for (int i = 0; i < elementList.Count; i++)
                    {
                        if (i >= eventArgs.OldStartingIndex && i < oldEnd)
                        {
                            elementList[i].animationValue = oldValue;
                        }
                        else
                        {
                            elementList[i].animationValue = newValue;
                        }
                    }
                }
                else
                {
                    foreach (var ele in elementList)
                    {
                        ele.animationValue = easing.Ease(timeSequence);
                    }
                }
            }
        }

        /// <summary>
        /// Must run before the chart's data or series change. The new list is a copy of the element
        /// list holding the same element objects, and each element stores its own current data
        /// through BackupData. A series with no elements keeps whatever backup it already had.
        /// </summary>
        internal void BackupUpdateAnimationElements()
        {
            foreach(var series in ((FlexChart)chart).Series)
            {
                var elementList = series.PlotElementToDrawList;
                if(elementList.Count > 0)
                {
                    series.OldPlotElementToDrawList = new List<PlotElementToDraw>(elementList);
                    foreach (var element in elementList)
                    {
                        element.BackupData();
                    }
                }
            }
        }

        /// <summary>
        /// Empties each current series' prepared update list before the base class finishes the
        /// animation.
        /// </summary>
        protected override void AnimationEnd()
        {
            foreach (var series in ((FlexChart)chart).Series)
            {
                series.AnimationPlotElementToDrawList.Clear();
            }
            base.AnimationEnd();
        }
    }
}
