/*
 * Runs FlexChart load and update animations. On each tick it gets a progress value from the base
 * class's StartAnimation, writes a 0-to-1 animationValue into every plot element of every series,
 * and then invalidates the plot area so it redraws. For load animations, AnimationMode picks the
 * pattern: points start one after another, series start one after another, or everything moves
 * together. For update animations, PrepareUpdateElements first pairs each new element with a
 * backed-up old element so it knows its start and end state; the ticks then advance them, and
 * columns and bars use a two-phase timeline. When an animation ends, the current element lists are
 * backed up into OldPlotElementToDrawList, and the next update pairs against that snapshot.
 */
using System;
using System.Linq;
using System.Timers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using C1.Android.Core;
using Android.Graphics;
using Android.Animation;

namespace C1.Android.Chart
{
    internal class FlexChartAnimationManager : AnimationManager
    {
        internal IChartRenderer Renderer { get; set; }

        #region Constructor

        internal FlexChartAnimationManager(ChartBase chart, FlexChartRenderCanvasPlotArea renderCanvasPlotArea)
            : base(chart, renderCanvasPlotArea)
        { 
        }

        #endregion Constructor

        #region Load Animation

        /// <summary>
        /// Sets IsAnimating and then hands the LoadAnimation's duration, delay and easing to the
        /// pattern for the chart's AnimationMode.
        /// </summary>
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
        /// Drives the overall timeline linearly and applies the easing per element through
        /// GetSubAnimationValue, so each point follows its own eased curve. Column, bar,
        /// candlestick, HLOC, scatter and bubble series are staggered point by point. Every other
        /// chart type moves all its elements together on one eased value.
        /// </summary>
        private void StartPointLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // Read once when the animation starts; a series whose own ChartType is null uses this
            // chart-level type.
            ChartType flexChartChartType = ((FlexChart)chart).ChartType;
            StartAnimation(duration, startDelay, C1Easing.Linear, delegate (double timeSequence)
            {
                foreach (var series in ((FlexChart)chart).Series)
                {
                    var elementList = series.PlotElementToDrawList;
                    ChartType serieChartType = series.ChartType == null ? flexChartChartType : series.ChartType.Value;
                    if (serieChartType == ChartType.Column || serieChartType == ChartType.Bar 
                        || serieChartType == ChartType.Candlestick || serieChartType == ChartType.HighLowOpenClose 
                        || serieChartType == ChartType.Scatter || serieChartType == ChartType.Bubble)
                    {
                        // A series with zero or one element uses the whole timeline with no delay.
                        // With more elements, each point runs for half the timeline and the start
                        // delays are spread over the other half. Example with 5 points: deltaDelay
                        // = 0.5 / 4 = 0.125, so point 2 starts at 0.25 and ends at 0.75, and the
                        // last point ends exactly at 1.
                        double deltaDelay = 0;
                        double pointDuration = 1;
                        if (elementList.Count > 1)
                        {
                            pointDuration = 0.5;
                            deltaDelay = pointDuration / (elementList.Count - 1);
                        }
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            double delay = deltaDelay * i;
                            double value = GetSubAnimationValue(delay, pointDuration, timeSequence, easing);
                            elementList[i].animationValue = value;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            elementList[i].animationValue = easing.Ease(timeSequence);
                        }
                    }
                }
                ((FlexChartRenderCanvasPlotArea)plotArea).Invalidate();
            }, null);
        }

        /// <summary>
        /// Works like the point stagger, but with whole series as the units. Every element of a
        /// series shares that series' value. Example with 3 series: deltaDelay is 0.25, so series 1
        /// runs from 0.25 to 0.75 and series 2 runs from 0.5 to 1.0.
        /// </summary>
        private void StartSeriesLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // The count and the stagger are fixed when the animation starts, and the delegate
            // loops over exactly this many series.
            int count = ((FlexChart)chart).Series.Count;

            double deltaDelay = 0;
            double seriesDuration = 1;
            if (count > 1)
            {
                deltaDelay = 0.5 / (count - 1);
                seriesDuration = 0.5;
            }

            StartAnimation(duration, startDelay, C1Easing.Linear, delegate (double timeSequence)
            {
                ObservableCollection<ChartSeries> seriesList = ((FlexChart)chart).Series;

                for (int i = 0; i < count; i++)
                {
                    double delay = deltaDelay * i;
                    double value = GetSubAnimationValue(delay, seriesDuration, timeSequence, easing);
                    var elementList = seriesList[i].PlotElementToDrawList;
                    foreach (var element in elementList)
                    {
                        element.animationValue = value;
                    }
                }

                ((FlexChartRenderCanvasPlotArea)plotArea).Invalidate();
            }, null);

        }

        /// <summary>
        /// The easing goes straight to StartAnimation instead of through GetSubAnimationValue, and
        /// every element gets the same timeSequence on each tick.
        /// </summary>
        private void StartAllLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            StartAnimation(duration, startDelay, easing, delegate (double timeSequence)
            {
                ObservableCollection<ChartSeries> seriesList = ((FlexChart)chart).Series;
                for (int i = 0; i < seriesList.Count; i++)
                {
                    var elementList = seriesList[i].PlotElementToDrawList;
                    foreach (var element in elementList)
                    {
                        element.animationValue = timeSequence;
                    }
                }

                ((FlexChartRenderCanvasPlotArea)plotArea).Invalidate();
            }, null);
        }

        /// <summary>
        /// Maps the overall progress into the window from start to start + duration, clamps it to
        /// 0..1 and then eases it. Example: start 0.25, duration 0.5, progress 0.5 gives (0.5 -
        /// 0.25) / 0.5 = 0.5 before easing. A zero duration never divides, because any progress
        /// past start hits the &gt;= branch and returns 1.
        /// </summary>
        private double GetSubAnimationValue(double start, double duration, double animationValue, C1Easing easing)
        {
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
        #endregion Load Animation

        #region Update Animation
        /// <summary>
        /// Reads the collection-change arguments and the process type that the chart stored. It
        /// prepares the start and end state of every current series and then animates them all.
        /// Columns and bars go through ProcessColumn; every other type gets one eased value per
        /// tick.
        /// </summary>
        internal override void StartUpdateAnimation()
        {
            IsAnimating = true;
            bool isRotated = ((IChart)chart).IsRotated();
            var args = ((FlexChart)chart).collectionChangedEventArgs;
            AnimationProcessType processType = ((FlexChart)chart).animationProcessType;

            List<ChartSeries> animationSeries = new List<ChartSeries>();
            foreach (var series in ((FlexChart)chart).Series)
            {
                PrepareUpdateElements(series, args, processType, isRotated);
                animationSeries.Add(series);
            }

            // A removed series is no longer in Series, so it is taken from OldItems and prepared
            // as well, which lets it animate out.
            if (processType == AnimationProcessType.Update_Series && args.Action == NotifyCollectionChangedAction.Remove)
            {
                //handle removed series
                foreach (ChartSeries removedSeries in args.OldItems)
                {
                    PrepareUpdateElements(removedSeries, args, processType, isRotated);
                    animationSeries.Add(removedSeries);
                }
            }

            C1Animation updateAnimation = chart.UpdateAnimation;
            ChartType flexChartChartType = ((FlexChart)chart).ChartType;
            StartAnimation(updateAnimation.Duration, updateAnimation.StartDelay, C1Easing.Linear, delegate (double timeSequence)
            {
                foreach (var series in animationSeries)
                {
                    var elementList = series.GetRealPlotElementToDrawList();
                    ChartType serieChartType = series.ChartType == null ? flexChartChartType : series.ChartType.Value;
                    if (serieChartType == ChartType.Column || serieChartType == ChartType.Bar)
                    {
                        ProcessColumn(processType, args, elementList, series, timeSequence, updateAnimation.Easing);
                    }
                    else
                    {
                        for (int i = 0; i < elementList.Count; i++)
                        {
                            elementList[i].animationValue = updateAnimation.Easing.Ease(timeSequence);
                        }
                    }
                }

                ((FlexChartRenderCanvasPlotArea)plotArea).Invalidate();
            }, null);
        }

        /// <summary>
        /// Gives each element its start and end state for an update. isNewSeries marks the series
        /// that was added or removed in a series-level change. Line-style series prepare every
        /// element with no old element and leave AnimationPlotElementToDrawList alone. Column-like
        /// series rebuild that list from the pairing of new and old elements.
        /// </summary>
        private void PrepareUpdateElements(ChartSeries series, NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isRotated)
        {
            bool isNewSeries = false;
            if ((eventArgs.Action == NotifyCollectionChangedAction.Add && eventArgs.NewItems.Contains(series))
                || (eventArgs.Action == NotifyCollectionChangedAction.Remove && eventArgs.OldItems.Contains(series)))
            {
                isNewSeries = true;
            }

            bool isLineStyleChartType = IsLineStyleChartType(series);
            if (!isLineStyleChartType)
            {
                var newElementList = series.PlotElementToDrawList;
                var animationElementList = series.AnimationPlotElementToDrawList;
                // Emptied first so that entries from an earlier update do not remain alongside the
                // new ones.
                animationElementList.Clear();

                // For a series-level change, elements of an added series have no old element.
                // Elements of a removed series use themselves as their old element. Any other
                // series pairs each new element with the old element at the same index, or with
                // null if nothing has been backed up yet.
                if (processType == AnimationProcessType.Update_Series)
                {
                    if (eventArgs.Action == NotifyCollectionChangedAction.Add && eventArgs.NewItems.Contains(series))
                    {
                        foreach (PlotElementToDraw element in newElementList)
                        {
                            element.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, null);
                            animationElementList.Add(element);
                        }
                    }
                    else if (eventArgs.Action == NotifyCollectionChangedAction.Remove && eventArgs.OldItems.Contains(series))
                    {
                        foreach (PlotElementToDraw element in newElementList)
                        {
                            element.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, element);
                            animationElementList.Add(element);
                        }
                    }
                    else
                    {
                        //data changed
                        bool isFirstLoad = series.OldPlotElementToDrawList.Count == 0;
                        for (int i = 0; i < newElementList.Count; i++)
                        {
                            newElementList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, isFirstLoad ? null : series.OldPlotElementToDrawList[i]);
                            animationElementList.Add(newElementList[i]);
                        }
                        return;
                    }
                }
                else
                {
                    //update data
                    var oldElementList = series.OldPlotElementToDrawList;
                    // The data points of this series changed. Example of an insert:
                    // NewStartingIndex 2 with 3 new items gives c = 5. New elements 0 and 1 pair
                    // with old 0 and 1, elements 2 to 4 get null because they are new, and element
                    // 5 pairs with old 2.
                    if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                    {
                        int c = eventArgs.NewStartingIndex + ((System.Collections.IList)(eventArgs.NewItems)).Count;
                        for (int i = 0; i < newElementList.Count; i++)
                        {
                            PlotElementToDraw oldElement = null;
                            if (i < eventArgs.NewStartingIndex)
                            {
                                oldElement = oldElementList[i];
                            }
                            else if (i >= c)
                            {
                                oldElement = oldElementList[i - ((System.Collections.IList)(eventArgs.NewItems)).Count];
                            }
                            newElementList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, oldElement);
                            animationElementList.Add(newElementList[i]);
                        }
                    }
                    else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                    {
                        // Walks the old list because it is the longer one. Before the removed
                        // block, elements pair by index. Inside the block, the old element is
                        // prepared as new and added itself so it can animate out. After the block,
                        // the new index is shifted back by count. Example: OldStartingIndex 1 and
                        // count 2 give endIndex 3; old 0 pairs with new 0, old 1 and 2 animate
                        // out, and old 3 pairs with new 1.
                        int count = ((System.Collections.IList)(eventArgs.OldItems)).Count;
                        int endIndex = eventArgs.OldStartingIndex + count;
                        for (int i = 0; i < oldElementList.Count; i++)
                        {
                            if (i < eventArgs.OldStartingIndex)
                            {
                                newElementList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, false, isRotated, oldElementList[i]);
                                animationElementList.Add(newElementList[i]);
                            }
                            else if (i >= eventArgs.OldStartingIndex && i < endIndex)
                            {
                                oldElementList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, true, isRotated, oldElementList[i]);
                                animationElementList.Add(oldElementList[i]);
                            }
                            else
                            {
                                newElementList[i - count].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, oldElementList[i]);
                                animationElementList.Add(newElementList[i - count]);
                            }
                        }
                    }
                    else
                    {
                        // reset data etc.
                        for (int i = 0; i < newElementList.Count; i++)
                        {
                            // For a reset, elements pair by position without being added to the
                            // animation list. Elements beyond the end of the old list get a null
                            // old element.
                            newElementList[i].PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, i < oldElementList.Count ? oldElementList[i] : null);
                        }
                    }
                }
            }
            else
            {
                var newElementList = series.PlotElementToDrawList;
                foreach (var element in newElementList)
                {
                    element.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isNewSeries, isRotated, null);
                }
            }
        }

        /// <summary>
        /// Treats every type outside the six column-like types as line style, using the series'
        /// final chart type.
        /// </summary>
        private bool IsLineStyleChartType(ChartSeries series)
        {
            ChartType chartType = series.GetFinalChartType();
            if (chartType == ChartType.Column
                || chartType == ChartType.Bar
                || chartType == ChartType.Candlestick
                || chartType == ChartType.HighLowOpenClose
                || chartType == ChartType.Scatter
                || chartType == ChartType.Bubble)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits the timeline into two halves. value moves over the first half and secondValue
        /// over the second. Example: at timeSequence 0.75, value is eased 1 and secondValue is
        /// eased 0.5. Added series or points wait for the second half while the existing ones
        /// adjust in the first half. Removed ones shrink in the first half and the rest adjust in
        /// the second half.
        /// </summary>
        private void ProcessColumn(AnimationProcessType processType, NotifyCollectionChangedEventArgs eventArgs, List<PlotElementToDraw> elementList, ChartSeries series, double timeSequence, C1Easing easing)
        {
            double delay = 0;
            double duration = 0.5;
            double value = GetSubAnimationValue(delay, duration, timeSequence, easing);
            double secondValue = GetSubAnimationValue(0.5, duration, timeSequence, easing);
            if (processType == AnimationProcessType.Update_Series)
            {
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    // The added series grows only after the other series have made room for it.
                    if (eventArgs.NewItems.Contains(series))
                    {
                        foreach (var element in elementList)
                        {
                            element.animationValue = secondValue;
                        }
                    }
                    else
                    {
                        foreach (var element in elementList)
                        {
                            element.animationValue = value;
                        }
                    }
                }
                else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    // The removed series goes away first, and the remaining series fill the space
                    // afterwards.
                    if (eventArgs.OldItems.Contains(series))
                    {
                        foreach (var element in elementList)
                        {
                            element.animationValue = value;
                        }
                    }
                    else
                    {
                        foreach (var element in elementList)
                        {
                            element.animationValue = secondValue;
                        }
                    }
                }
                else
                {
                    // Any other series-level action, such as a reset, uses one eased value over
                    // the whole duration.
                    foreach (var element in elementList)
                    {
                        element.animationValue = easing.Ease(timeSequence);
                    }
                }
            }
            else
            {
                if (eventArgs.Action == NotifyCollectionChangedAction.Add)
                {
                    // count is the index just past the inserted block, so only the inserted points
                    // wait for the second half.
                    int count = eventArgs.NewStartingIndex + ((System.Collections.IList)(eventArgs.NewItems)).Count;
                    for (int i = 0; i < elementList.Count; i++)
                    {
                        if (i >= eventArgs.NewStartingIndex && i < count)
                        {
                            elementList[i].animationValue = secondValue;
                        }
                        else
                        {
                            elementList[i].animationValue = value;
                        }
                    }
                }
                else if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
                {
                    // Points in the removed range animate in the first half; all other points
                    // adjust in the second half.
                    int count = eventArgs.OldStartingIndex + ((System.Collections.IList)(eventArgs.OldItems)).Count;
                    for (int i = 0; i < elementList.Count; i++)
                    {
                        if (i >= eventArgs.OldStartingIndex && i < count)
                        {
                            elementList[i].animationValue = value;
                        }
                        else
                        {
                            elementList[i].animationValue = secondValue;
                        }
                    }
                }
                else
                {
                    foreach (var element in elementList)
                    {
                        element.animationValue = easing.Ease(timeSequence);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a snapshot that the next update pairs against. The new List copies the element
        /// references, so later changes to PlotElementToDrawList do not alter this list. BackupData
        /// is called on each element. A series with no elements keeps its previous old list.
        /// </summary>
        internal void BackupUpdateAnimationElements()
        {
            foreach (var series in ((FlexChart)chart).Series)
            {
                var elementList = series.PlotElementToDrawList;
                if (elementList.Count > 0)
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
        /// Clears the per-series animation lists and finishes in the base class. Only then does it
        /// back up the elements, so the snapshot reflects the final state after the animation.
        /// </summary>
        protected override void AnimationEnd()
        {
            foreach (var series in ((FlexChart)chart).Series)
            {
                series.AnimationPlotElementToDrawList.Clear();
            }
            base.AnimationEnd();

            BackupUpdateAnimationElements();
        }
        #endregion Update Animation
    }
}
