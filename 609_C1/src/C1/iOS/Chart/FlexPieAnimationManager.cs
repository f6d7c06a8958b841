// The pie's animations on iOS: their UWP form, over a UIView plot area.
using C1.iOS.Core;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UIKit;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Drives pie slice animations by snapshotting the current slices into segmentList before each
    /// run; lastSegmentList holds the previous snapshot, which update and hole-size animations
    /// compare against.
    /// </summary>
    internal class FlexPieAnimationManager : AnimationManager
    {
        private List<PieSegment> segmentList = new List<PieSegment>();
        private List<PieSegment> lastSegmentList = new List<PieSegment>();
        /// <summary>
        /// The max radius of all children FlexPies.
        /// </summary>
        private double maxRadius;
        /// <summary>
        /// The min radius of all children FlexPies.
        /// </summary>
        private double minRadius;
        /// <summary>
        /// The last middle angle of the first slice.
        /// </summary>
        private float lastRotateAngle;
        /// <summary>
        /// The ending angle of selecting slice - The last middle angle of the first slice.
        /// </summary>
        private double maxDeltaAngle;

        /// <summary>
        /// The top-level( level = 1) PieSegments have been sorted by Tag(DataIndex) after collection is changed.
        /// </summary>
        private List<PieSegment> sortedSegmentList;
        /// <summary>
        /// The top-level( level = 1) last PieSegments have been sorted by Tag(DataIndex) after collection is changed.
        /// </summary>
        private List<PieSegment> sortedLastSegmentList;
        /// <summary>
        /// The top-level( level = 1) areas have been sorted by Tag(DataIndex) after collection is changed.
        /// </summary>
        private List<IHitArea> sortedAreasList;
        /// <summary>
        /// The count of top-level(level = 1) PieSegments.
        /// </summary>
        private int topLevelSegmentListCount;
        /// <summary>
        /// The min starting angle of all top-level(level = 1) PieSegments
        /// </summary>
        private double startAngle;

        /// <summary>
        /// The starting inner radius of DonutSegments.
        /// </summary>
        private double startInnerRadius;
        /// <summary>
        /// The ending inner radius of DonutSegments.
        /// </summary>
        private double endInnerRadius;

        internal FlexPieAnimationManager(ChartBase chart, UIView plotArea) : base(chart, plotArea)
        {
        }

        internal PieRenderer Renderer { get; set; }

        /// <summary>
        /// Load animation grows the pie. In Point mode slices sweep open around the circle;
        /// otherwise every slice's radius grows from minRadius to maxRadius.
        /// </summary>
        internal override void StartLoadAnimation()
        {
            this.IsAnimating = true;

            // The snapshot has to be taken before the animation starts, because the Point-mode
            // callback clears Renderer.Areas and rebuilds it from segmentList each frame.
            CloneElementsToDraw();
            Renderer.AnimationSegements.Clear();

            C1Animation animation = chart.LoadAnimation;
            // Radii matter only to updatePieBySeries, so Point mode skips computing them.
            if (chart.AnimationMode != AnimationMode.Point)
            {
                maxRadius = GetMaxRadius(Renderer.Areas);
                minRadius = GetMinRadius(Renderer.Areas);
            }

            this.StartLoadAnimation(animation.Duration, animation.StartDelay, animation.Easing);
        }

        /// <summary>
        /// Returns 0 when areas holds no PieSegment.
        /// </summary>
        private double GetMaxRadius(List<IHitArea> areas)
        {
            double max = 0;
            foreach (var area in areas)
            {
                if (area is PieSegment)
                {
                    max = Math.Max(((PieSegment)area).MaxRadius, max);
                }
            }
            return max;
        }

        /// <summary>
        /// A plain pie slice anywhere makes the minimum 0, so growth starts from the center. With
        /// no slices at all the result stays double.MaxValue.
        /// </summary>
        private double GetMinRadius(List<IHitArea> areas)
        {
            double min = double.MaxValue;
            foreach (var area in areas)
            {
                if (area is DonutSegment)
                {
                    min = Math.Min(((DonutSegment)area).InnerRadius, min);
                }
                else if (area is PieSegment)
                {
                    // DonutSegment is tested first because it is also a PieSegment; reaching this
                    // branch means a solid slice.
                    return 0;
                }
            }
            return min;
        }

        /// <summary>
        /// Turns the pie from where the first slice was at the last selection to where it is now,
        /// taking the shorter direction.
        /// </summary>
        internal void StartSelectionAnimation()
        {
            this.IsAnimating = true;

            CloneElementsToDraw();
            Renderer.AnimationSegements.Clear();

            float angle = getFirstSliceMiddleAngle();
            // Example: last 350, now 10 gives -340; that is below -180, so it becomes 20 and the
            // pie turns 20 degrees instead of 340.
            maxDeltaAngle = lastRotateAngle - angle;
            //Convert maxDeltaAngle between -360 to 360
            maxDeltaAngle %= 360;
            if (maxDeltaAngle > 180)
            {
                maxDeltaAngle -= 360;
            }
            else if (maxDeltaAngle < -180)
            {
                maxDeltaAngle += 360;
            }
            //Store the last middle angle of the first slice for the next selecting animation. 
            lastRotateAngle = angle;

            // Timing comes from LoadAnimation first, then UpdateAnimation, then 1 second with no
            // delay and linear easing.
            C1Animation animation = chart.LoadAnimation;
            TimeSpan duration, startDelay;
            C1Easing easing;
            if (animation != null)
            {
                duration = animation.Duration;
                startDelay = animation.StartDelay;
                easing = animation.Easing;
            }
            else if (chart.UpdateAnimation != null)
            {
                duration = chart.UpdateAnimation.Duration;
                startDelay = chart.UpdateAnimation.StartDelay;
                easing = chart.UpdateAnimation.Easing;
            }
            else
            {
                duration = new TimeSpan(0, 0, 1);
                startDelay = new TimeSpan(0);
                easing = C1Easing.Linear;
            }

            this.StartSelectionAnimation(duration, startDelay, easing);
        }

        /// <summary>
        /// Update animation for a collection change. Top-level slices are paired by Tag (data
        /// index) so old, new and drawn slices share positions in the sorted lists.
        /// </summary>
        internal override void StartUpdateAnimation()
        {
            this.IsAnimating = true;
            //Backup the original levels & angles.
            CloneElementsToDraw();

            //Clear the animating segement.
            Renderer.AnimationSegements.Clear();

            // Actions other than Add, Remove and Replace leave the sorted lists as they were, and
            // updateSliceByAngle does nothing for them.
            switch (chart.collectionChangedEventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    //Sort PieSegments by Tag(DataIndex).
                    sortedSegmentList = GetPieSegmentByLevel(segmentList, 1);
                    sortedSegmentList.Sort(delegate (PieSegment x, PieSegment y)
                    {
                        // The Tag subtraction assumes every top-level Tag is a boxed int.
                        return (int)x.Tag - (int)y.Tag;
                    });

                    sortedAreasList = GetHitAreasByLevel(Renderer.Areas, 1);
                    sortedAreasList.Sort(delegate (IHitArea x, IHitArea y)
                    {
                        return (int)x.Tag - (int)y.Tag;
                    });
                    break;
                case NotifyCollectionChangedAction.Remove:
                    //Calculate animation values for each slice. 
                    sortedLastSegmentList = GetPieSegmentByLevel(lastSegmentList, 1);
                    sortedLastSegmentList.Sort(delegate (PieSegment x, PieSegment y)
                    {
                        return (int)x.Tag - (int)y.Tag;
                    });

                    List<PieSegment> topLevelSegmentList = GetPieSegmentByLevel(segmentList, 1);
                    topLevelSegmentListCount = topLevelSegmentList.Count;

                    //Clone data items from segement lists when removing operation ocurred.
                    Renderer.Areas.Clear();
                    foreach (PieSegment segment in lastSegmentList)
                    {
                        PieSegment clonedSegment = segment.Clone();
                        Renderer.Areas.Add(clonedSegment);
                    }

                    sortedAreasList = GetHitAreasByLevel(Renderer.Areas, 1);
                    sortedAreasList.Sort(delegate (IHitArea x, IHitArea y)
                    {
                        return (int)x.Tag - (int)y.Tag;
                    });
                    break;
                case NotifyCollectionChangedAction.Replace:
                    sortedSegmentList = GetPieSegmentByLevel(segmentList, 1);
                    sortedSegmentList.Sort(delegate (PieSegment x, PieSegment y)
                    {
                        return (int)x.Tag - (int)y.Tag;
                    });

                    sortedLastSegmentList = GetPieSegmentByLevel(lastSegmentList, 1);
                    sortedLastSegmentList.Sort(delegate (PieSegment x, PieSegment y)
                    {
                        return (int)x.Tag - (int)y.Tag;
                    });

                    sortedAreasList = GetHitAreasByLevel(Renderer.Areas, 1);
                    sortedAreasList.Sort(delegate (IHitArea x, IHitArea y)
                    {
                        return (int)x.Tag - (int)y.Tag;
                    });
                    break;
            }

            C1Animation animation = chart.UpdateAnimation;
            // This reads UpdateAnimation without a null check; callers must set it.
            this.StartUpdateAnimation(animation.Duration, animation.StartDelay, animation.Easing);
        }

        /// <summary>
        /// Animates a change of hole size. Every slice is redrawn as a donut whose inner radius
        /// moves from the old value to the new one.
        /// </summary>
        internal void StartUpdateInnerRadiusAnimation()
        {
            this.IsAnimating = true;
            //Backup the original levels & angles.
            CloneElementsToDraw();

            //Clear the animating segement.
            Renderer.AnimationSegements.Clear();

            // With no earlier snapshot nothing can animate, so the current slices become the
            // baseline and the method returns.
            if (lastSegmentList.Count > 0)
            {
                if (lastSegmentList[0] is DonutSegment)
                {
                    startInnerRadius = ((DonutSegment)lastSegmentList[0]).InnerRadius;
                }
                else
                {
                    startInnerRadius = 0;
                }

                // Reads the new hole size from the first area only; all slices are assumed to
                // share one inner radius.
                if (Renderer.Areas[0] is DonutSegment)
                {
                    endInnerRadius = ((DonutSegment)Renderer.Areas[0]).InnerRadius;
                }
                else if(Renderer.Areas[0] is PieSegment)
                {
                    endInnerRadius = 0;
                }

                for (int i = 0; i < Renderer.Areas.Count; i++)
                {
                    if (Renderer.Areas[i] is PieSegment)
                    {
                        var pieSegment = (PieSegment)Renderer.Areas[i];
                        var donutSegmentFromPieSegment = new DonutSegment(pieSegment.Center, pieSegment.Radius, endInnerRadius, pieSegment.OriginalAngle, pieSegment.OriginalSweep, pieSegment.Style, 1);

                        Renderer.AnimationSegements.Add(donutSegmentFromPieSegment);
                    }
                }
            }
            else
            {
                // Makes a new list, so later clears of segmentList leave this baseline untouched.
                lastSegmentList = new List<PieSegment>(this.segmentList);
                return;
            }

            C1Animation animation = chart.UpdateAnimation;
            this.StartAnimation(animation.Duration, animation.StartDelay, animation.Easing, delegate (double d) {
                //Run animation when the change of start and end inner radius is not 0.
                if (d < 1 || endInnerRadius != 0)
                {
                    foreach (var area in Renderer.AnimationSegements)
                    {
                        if (area is DonutSegment)
                        {
                            ((DonutSegment)area).InnerRadius = startInnerRadius + (endInnerRadius - startInnerRadius) * d;
                        }
                    }
                }
                else
                {
                    Renderer.AnimationSegements.Clear();
                }

                ((PieRenderCanvasPlotArea)this.plotArea).Invalidate();
                return;
            }, null);
        }

        /// <summary>
        /// The animation mode is read once, so a mode change during the run has no effect on it.
        /// </summary>
        private void StartLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            AnimationMode animationMode = chart.AnimationMode;
            this.StartAnimation(duration, startDelay, easing, delegate (double d)
            {
                if (animationMode == AnimationMode.Point)
                {
                    updatePieByPoint(d);
                }
                else
                {
                    updatePieBySeries(d);
                }
                ((PieRenderCanvasPlotArea)this.plotArea).Invalidate();
            }, null);
        }

        private void StartSelectionAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            AnimationMode animationMode = chart.AnimationMode;
            this.StartAnimation(duration, startDelay, easing, delegate (double d)
            {
                if (animationMode != AnimationMode.Point)
                {
                    // The offset goes from maxDeltaAngle down to 0. For example, 20 at d=0, 10 at
                    // d=0.5 and 0 at the end.
                    double angle = maxDeltaAngle * (1 - d);
                    Renderer.animationAngle = angle;
                    ((PieRenderCanvasPlotArea)this.plotArea).Invalidate();
                }
            }, delegate {
                // NaN tells the renderer no selection rotation is active.
                Renderer.animationAngle = double.NaN;
            });
        }

        /// <summary>
        /// Fields are copied to locals so a later update that overwrites them leaves this running
        /// animation alone. Easing is applied inside the callback so the raw value d can still be
        /// tested for the final frame.
        /// </summary>
        private void StartUpdateAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            AnimationMode animationMode = chart.AnimationMode;
            NotifyCollectionChangedEventArgs eventArgs = chart.collectionChangedEventArgs;
            List<IHitArea> sortedAreasList = this.sortedAreasList;
            List<PieSegment> sortedSegmentList = this.sortedSegmentList;
            List<PieSegment> sortedLastSegmentList = this.sortedLastSegmentList;
            int topLevelSegmentListCount = this.topLevelSegmentListCount; 

            this.StartAnimation(duration, startDelay, C1Easing.Linear, delegate (double d)
            {
                if (animationMode != AnimationMode.Point)
                {
                    double animationValue = easing.Ease(d);
                    this.updateSliceByAngle(eventArgs, sortedAreasList, sortedSegmentList, sortedLastSegmentList, topLevelSegmentListCount, d, animationValue);
                    ((PieRenderCanvasPlotArea)this.plotArea).Invalidate();
                }
            }, null);
        }

        /// <summary>
        /// Update pie elements by animation value.
        /// </summary>
        /// <param name="animationValue"></param>
        private void updatePieByPoint(double animationValue)
        {
            // Sweep limit in radians, from startAngle (d=0) to a full turn past it (d=1).
            double angle = this.startAngle + 2 * Math.PI * animationValue;

            ClearElementsToDraw();
            int index = 0;
            // Slices wholly before the limit are drawn in full, the slice it crosses is cut at the
            // limit, and later slices are left out.
            foreach (PieSegment segment in segmentList)
            {
                if (this.startAngle <= segment.OriginalAngle)
                {
                    if (segment.OriginalAngle + segment.OriginalSweep <= angle)
                    {
                        if (segment is DonutSegment)
                        {
                            Renderer.Areas.Add(((DonutSegment)segment).Clone());
                        }
                        else
                        {
                            Renderer.Areas.Add(segment.Clone());
                        }
                    }
                    else if (segment.OriginalAngle < angle)
                    {
                        if (segment is DonutSegment)
                        {
                            PieSegment clonedSegment = ((DonutSegment)segment).Clone();
                            clonedSegment.OriginalSweep = angle - clonedSegment.OriginalAngle;

                            Renderer.Areas.Add(clonedSegment);
                        }
                        else
                        {
                            PieSegment clonedSegment = segment.Clone();
                            clonedSegment.OriginalSweep = angle - clonedSegment.OriginalAngle;
                            Renderer.Areas.Add(clonedSegment);
                        }
                    }
                }
                index++;
            }
        }

        private void updatePieBySeries(double animationValue)
        {
            // The radius goes linearly from minRadius to maxRadius. Each slice is then clamped to
            // its own range, so a smaller ring stops growing once it reaches its MaxRadius.
            double radius = this.minRadius + (maxRadius - minRadius) * animationValue;
            foreach (var area in Renderer.Areas)
            {
                //Donut radius must between inner radius and max radius
                if (area is DonutSegment)
                {
                    DonutSegment donutSegment = (DonutSegment)area;

                    if (radius < donutSegment.InnerRadius)
                    {
                        donutSegment.Radius = donutSegment.InnerRadius;
                    }
                    else if (radius <= donutSegment.MaxRadius)
                    {
                        donutSegment.Radius = radius;
                    }
                    else
                    {
                        donutSegment.Radius = donutSegment.MaxRadius;
                    }

                    if (donutSegment.Radius < 0)
                    {
                        donutSegment.Radius = 0;
                    }
                }
                //Pie radius must between 0 and max radius
                else if (area is PieSegment)
                {
                    PieSegment pieSegment = (PieSegment)area;

                    if (radius <= pieSegment.MaxRadius)
                    {
                        pieSegment.Radius = radius;
                    }
                    else
                    {
                        pieSegment.Radius = pieSegment.MaxRadius;
                    }

                    if (pieSegment.Radius < 0)
                    {
                        pieSegment.Radius = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the sweeps of sortedAreasList toward the target for each action, then normalizes
        /// so the slices again add up to a full circle.
        /// </summary>
        private void updateSliceByAngle(NotifyCollectionChangedEventArgs eventArgs, List<IHitArea> sortedAreasList, List<PieSegment> sortedSegmentList, List<PieSegment> sortedLastSegmentList, int topLevelSegmentListCount, double linearAnimationValue, double animationValue)
        {
            switch (eventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // NewStartingIndex is used as a position in the Tag-sorted top-level lists, so
                    // it assumes Tags match data indexes.
                    int newItemsCount = eventArgs.NewItems.Count;
                    for (int i = 0; i < newItemsCount; i++)
                    {
                        ((PieSegment)sortedAreasList[eventArgs.NewStartingIndex + i]).OriginalSweep = sortedSegmentList[eventArgs.NewStartingIndex + i].OriginalSweep * animationValue;
                    }
                    this.normlizePieAngles();
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (sortedAreasList.Count == 0)
                    {
                        return;
                    }
                    // On the last linear frame the removed clones go away and the current slices
                    // are drawn. The Count check stops this from repeating once the list has
                    // shrunk.
                    if (linearAnimationValue == 1)
                    {
                        if (sortedAreasList.Count > topLevelSegmentListCount)
                        {
                            for (int i = 0; i < eventArgs.OldItems.Count; i++)
                            {
                                int index = eventArgs.OldStartingIndex + i;
                                IHitArea removeSegment = sortedAreasList[eventArgs.OldStartingIndex];
                                // Each removal shifts the later items down, so the next old item
                                // is always found at OldStartingIndex.
                                sortedAreasList.Remove(removeSegment);

                                Renderer.Areas.Clear();
                                Renderer.Areas.AddRange(segmentList);

                                // The selection is cleared if it pointed at a removed slice.
                                if (chart.SelectedIndex == index)
                                {
                                    chart.SelectedIndex = -1;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < eventArgs.OldItems.Count; i++)
                        {
                            ((PieSegment)sortedAreasList[eventArgs.OldStartingIndex + i]).OriginalSweep = sortedLastSegmentList[eventArgs.OldStartingIndex + i].OriginalSweep * (1 - animationValue);
                        }
                    }
                    this.normlizePieAngles();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    int count = sortedSegmentList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Each sweep goes linearly from its old to its new value. This needs both
                        // snapshots to have the same top-level count.
                        double changedValue = sortedSegmentList[i].OriginalSweep - sortedLastSegmentList[i].OriginalSweep;
                        double value = sortedLastSegmentList[i].OriginalSweep + changedValue * animationValue;
                        ((PieSegment)sortedAreasList[i]).OriginalSweep = value;
                    }
                    this.normlizePieAngles();
                    break;
            }
        }

        /// <summary>
        /// Normlize the pie angles  to make whole pie areas surround pie Center clockwise.
        /// </summary>
        private void normlizePieAngles()
        {
            double sumSweepAngles = 0;
            foreach (PieSegment segment in sortedAreasList)
            {
                sumSweepAngles += segment.OriginalSweep;
            }
            double convertRatio = 2 * Math.PI / sumSweepAngles;

            // With no selection, slices are laid end to end from the first slice's current angle.
            if (chart.SelectedIndex == -1)
            {
                int index = 0;
                foreach (PieSegment segment in sortedAreasList)
                {
                    if (index == 0)
                    {
                        segment.OriginalSweep = segment.OriginalSweep * convertRatio;
                    }
                    else
                    {
                        PieSegment lastSegment = (PieSegment)sortedAreasList[index - 1];
                        segment.OriginalAngle = lastSegment.OriginalAngle + lastSegment.OriginalSweep;
                        segment.OriginalSweep = segment.OriginalSweep * convertRatio;
                    }
                    index++;
                }
            }
            else
            {
                //Update the bottom half.
                for (int i = chart.SelectedIndex; i < sortedAreasList.Count; i++)
                {
                    PieSegment segment = (PieSegment)sortedAreasList[i];
                    if (i == chart.SelectedIndex)
                    {
                        // The selected slice grows about its own middle so its center stays put.
                        // Later slices follow it, and earlier slices are laid backwards from it.
                        segment.OriginalAngle = segment.OriginalAngle - (segment.OriginalSweep * convertRatio - segment.OriginalSweep) / 2;
                        segment.OriginalSweep = segment.OriginalSweep * convertRatio;
                    }
                    else
                    {
                        PieSegment lastSegment = (PieSegment)sortedAreasList[i - 1];
                        segment.OriginalAngle = lastSegment.OriginalAngle + lastSegment.OriginalSweep;
                        segment.OriginalSweep = segment.OriginalSweep * convertRatio;
                    }
                }
                //Update the top half.
                for (int i = chart.SelectedIndex - 1; i >= 0; i--)
                {
                    PieSegment segment = (PieSegment)sortedAreasList[i];
                    PieSegment lastSegment = (PieSegment)sortedAreasList[i + 1];
                    segment.OriginalSweep = segment.OriginalSweep * convertRatio;
                    segment.OriginalAngle = lastSegment.OriginalAngle - segment.OriginalSweep;
                }
            }
        }

        /// <summary>
        /// Get the middle angle of the first slice from Canvas.
        /// The first Pie maybe is not the first current element of Canvas.
        /// </summary>
        private float getFirstSliceMiddleAngle()
        {
            foreach (var area in Renderer.Areas)
            {
                if (area is PieSegment)
                {
                    PieSegment pieSegment = (PieSegment)area;
                    //Get the first pie.
                    if ((int)pieSegment.Tag == 0)
                    {
                        return (float)(pieSegment.Angle + pieSegment.Sweep * 0.5);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Clone elements from Renderer.Areas into segmentList for animation changing.
        /// </summary>
        private void CloneElementsToDraw()
        {
            //Clear elements.
            this.segmentList.Clear();

            int index = 0;
            foreach (IHitArea area in Renderer.Areas)
            {
                PieSegment segment;

                if (area is PieSegment)
                {
                    PieSegment pieSegment = (PieSegment)area;
                    if (index == 0)
                    {
                        startAngle = pieSegment.OriginalAngle;
                    }
                    else
                    {
                        startAngle = Math.Min(startAngle, pieSegment.OriginalAngle);
                    }
                }

                if (area is DonutSegment)
                {
                    DonutSegment donutSegment = (DonutSegment)area;
                    segmentList.Add((PieSegment) donutSegment.Clone());
                }
                else if (area is PieSegment)
                {
                    PieSegment pieSegment = (PieSegment)area;
                    segmentList.Add(pieSegment.Clone());
                }

                index++;
            }
        }

        /// <summary>
        /// Get HitAreas by Level.
        /// </summary>
        private List<IHitArea> GetHitAreasByLevel(List<IHitArea> areas, int level)
        {
            List<IHitArea> values = new List<IHitArea>();
            foreach (IHitArea area in areas)
            {
                if (area is PieSegment && ((PieSegment)area).Level == level)
                {
                    values.Add(area);
                }
            }
            return values;
        }

        /// <summary>
        /// Get PieSegments by Level.
        /// </summary>
        private List<PieSegment> GetPieSegmentByLevel(List<PieSegment> segments, int level)
        {
            List<PieSegment> values = new List<PieSegment>();
            foreach (PieSegment segment in segments)
            {
                if (segment != null && segment.Level == level)
                {
                    values.Add(segment);
                }
            }
            return values;
        }

        /// <summary>
        /// Create a DonutSegment from a PieSegment with a tiny inner radius.
        /// </summary>
        private DonutSegment CreateDonutSegmentFromPieSegment(PieSegment pieSegment)
        {
            return new DonutSegment(pieSegment.Center, pieSegment.Radius, 0.001, pieSegment.OriginalAngle, pieSegment.OriginalSweep, pieSegment.Style, 1);
        }

        private void ClearElementsToDraw()
        {
            Renderer.Areas.RemoveAll(item => (item is PieSegment));
        }

        /// <summary>
        /// Keeps the current slices as the baseline for the next update. The segmentList reference
        /// is shared, so the next CloneElementsToDraw also clears this baseline.
        /// </summary>
        internal void BackupUpdateAnimationElements()
        {
            if(this.segmentList == null || this.segmentList.Count == 0)
            {
                CloneElementsToDraw();
            }
            this.lastSegmentList = new List<PieSegment>(this.segmentList);
        }
    }
}
