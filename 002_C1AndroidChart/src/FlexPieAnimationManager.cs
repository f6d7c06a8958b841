/*
 * Animates pie and donut slices by rewriting the segments in the renderer's Areas list, or in its
 * separate AnimationSegements list, on each frame and then invalidating the plot area. Each Start
 * method first snapshots the current segments into segmentList through CloneElementsToDraw. Update
 * animations also need BackupUpdateAnimationElements to have saved the earlier segments into
 * lastSegmentList. Load animation sweeps slices in by angle or grows them by radius. Update
 * animation grows, shrinks or resizes slices for each collection change and rescales the angles to
 * a full circle. Selection animation rotates the pie, and inner-radius animation morphs between a
 * pie and a donut. Renderer is dereferenced without a check, so it must be set before any of these
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using C1.Android.Core;
using Android.Graphics;
using Android.Widget;

namespace C1.Android.Chart
{
    internal class FlexPieAnimationManager : AnimationManager
    {
        /// <summary>
        /// Clones of the current pie segments, refilled by CloneElementsToDraw at the start of
        /// every animation; update animations treat this as the target layout.
        /// </summary>
        List<PieSegment> segmentList = new List<PieSegment>();
        /// <summary>
        /// Segments as they were before a data change, set by BackupUpdateAnimationElements and by
        /// the inner-radius animation; Remove and Replace animations start from this layout.
        /// </summary>
        List<PieSegment> lastSegmentList = new List<PieSegment>();

        /// <summary>
        /// Radius range for the series-mode load animation, measured in StartLoadAnimation;
        /// minRadius is 0 whenever a plain pie slice is present.
        /// </summary>
        double maxRadius;
        double minRadius;
        /// <summary>
        /// Middle angle of the first slice at the previous selection animation, kept between calls
        /// so the next rotation is measured from it.
        /// </summary>
        float lastRotateAngle;
        double maxDeltaAngle;

        /// <summary>
        /// Level-1 lists sorted by Tag, built in StartUpdateAnimation and read while that update
        /// animation runs.
        /// </summary>
        List<PieSegment> sortedSegmentList;
        List<PieSegment> sortedLastSegmentList;

        List<IHitArea> sortedAreasList;
        /// <summary>
        /// Number of level-1 slices left after a removal, checked on the last frame of a Remove
        /// animation.
        /// </summary>
        int topLevelSegmentListCount;

        /// <summary>
        /// Lowest OriginalAngle found by CloneElementsToDraw; the point-mode load sweep starts from
        /// here.
        /// </summary>
        double startAngle;

        double startInnerRadius;
        double endInnerRadius;

        internal PieRenderer Renderer { get; set; }

        internal FlexPieAnimationManager(ChartBase chart, FrameLayout plotArea) : base(chart, plotArea)
        {
        }

        internal override void StartLoadAnimation()
        {
            IsAnimating = true;
            // The final layout is copied into segmentList and startAngle before any frame edits
            // Renderer.Areas, because point mode rebuilds Areas from this copy on every frame.
            CloneElementsToDraw();
            Renderer.AnimationSegements.Clear();

            var animation = chart.LoadAnimation;

            // If mode is based on Series
            if (chart.AnimationMode != AnimationMode.Point)
            {
                // Series mode grows every slice from the smallest inner radius to the largest
                // outer radius, so the range is measured once here from the finished areas.
                maxRadius = GetMaxRadius(Renderer.Areas);
                minRadius = GetMinRadius(Renderer.Areas);
            }

            StartLoadAnimation(animation.Duration, animation.StartDelay, animation.Easing);
        }

        /// <summary>
        /// Largest MaxRadius over the pie and donut segments, or 0 when there are none.
        /// </summary>
        private double GetMaxRadius(List<IHitArea> areas)
        {
            double maxRadius = 0;
            foreach (var area in areas)
            {
                if (area is PieSegment)
                {
                    maxRadius = Math.Max(((PieSegment)area).MaxRadius, maxRadius);
                }
            }
            return maxRadius;
        }

        private double GetMinRadius(List<IHitArea> areas)
        {
            // one minRadius in areas is less than 0, no need to animation.
            double minRadius = Double.MaxValue;
            foreach (var area in areas)
            {
                // DonutSegment is tested before PieSegment because a donut segment is also a
                // PieSegment. A plain slice has no hole, so the method returns 0 at once; with no
                // segments at all, Double.MaxValue comes back.
                if(area is DonutSegment)
                {
                    minRadius = Math.Min(((DonutSegment)area).InnerRadius, minRadius);
                }else if (area is PieSegment)
                {
                    return 0;
                }
            }
            return minRadius;
        }

        internal void StartSelectionAnimation()
        {
            IsAnimating = true;
            CloneElementsToDraw();
            Renderer.AnimationSegements.Clear();
            float firstAngle = getFirstSliceMiddleAngle();
            // Rotation from the previous slice position to the current one, wrapped into -180..180
            // so the pie turns the short way. For example, lastRotateAngle 10 and firstAngle 300
            // give -290; % 360 leaves -290, and the wrap turns it into 70.
            maxDeltaAngle = lastRotateAngle - firstAngle;
            maxDeltaAngle %= 360;
            if (maxDeltaAngle > 180)
            {
                maxDeltaAngle -= 360;
            }
            else if (maxDeltaAngle < -180)
            {
                maxDeltaAngle += 360;
            }
            // This position becomes the starting point of the next selection rotation.
            lastRotateAngle = firstAngle;

            var animation = chart.LoadAnimation;
            TimeSpan duration;
            TimeSpan startDelay;
            C1Easing easing;

            // Timing comes from LoadAnimation, else from UpdateAnimation, else one second with no
            // delay and linear easing.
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
                startDelay = new TimeSpan(0, 0, 0);
                easing = C1Easing.Linear;
            }

            StartSelectionAnimation(duration, startDelay, easing);
        }

        internal override void StartUpdateAnimation()
        {
            IsAnimating = true;
            CloneElementsToDraw();
            Renderer.AnimationSegements.Clear();

            // Hierarchical renderers animate through UpdateValue, so these lists are built only
            // for flat pies. Tag is cast to int and sorted on, which lines the three lists up item
            // by item by data index.
            if (!(Renderer is IHierachicalDataRender))
            {
                var collectionChangedEventArgs = chart.collectionChangedEventArgs;
                switch (collectionChangedEventArgs.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Add: new slices grow toward the target sweeps in segmentList while the
                        // live Areas are edited.
                        sortedSegmentList = GetPieSegmentByLevel(segmentList, 1);
                        sortedSegmentList.Sort((x, y) => (int)x.Tag - (int)y.Tag);

                        sortedAreasList = GetHitAreasByLevel(Renderer.Areas, 1);
                        sortedAreasList.Sort((x, y) => (int)x.Tag - (int)y.Tag);
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        sortedLastSegmentList = GetPieSegmentByLevel(lastSegmentList, 1);
                        sortedLastSegmentList.Sort((x, y) => (int)x.Tag - (int)y.Tag);

                        var tempSegmentList = GetPieSegmentByLevel(segmentList, 1);
                        topLevelSegmentListCount = tempSegmentList.Count;

                        // Remove: Areas are rebuilt from clones of the old segments so the removed
                        // slices still exist and can shrink; topLevelSegmentListCount keeps the
                        // new count for the final frame.
                        Renderer.Areas.Clear();
                        foreach (var area in lastSegmentList)
                        {
                            var temp = area.Clone();
                            Renderer.Areas.Add(temp);
                        }

                        sortedAreasList = GetHitAreasByLevel(Renderer.Areas, 1);
                        sortedAreasList.Sort((x, y) => (int)x.Tag - (int)y.Tag);
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        // Replace: every live slice is interpolated between its old and new sweep,
                        // so all three lists are needed.
                        sortedSegmentList = GetPieSegmentByLevel(segmentList, 1);
                        sortedSegmentList.Sort((x, y) => (int)x.Tag - (int)y.Tag);

                        sortedLastSegmentList = GetPieSegmentByLevel(lastSegmentList, 1);
                        sortedLastSegmentList.Sort((x, y) => (int)x.Tag - (int)y.Tag);

                        sortedAreasList = GetHitAreasByLevel(Renderer.Areas, 1);
                        sortedAreasList.Sort((x, y) => (int)x.Tag - (int)y.Tag);
                        break;
                }
            }

            var animation = chart.UpdateAnimation;
            StartUpdateAnimation(animation.Duration, animation.StartDelay, animation.Easing);
        }

        internal void StartUpdateInnerRadiusAnimation()
        {
            IsAnimating = true;

            CloneElementsToDraw();
            Renderer.AnimationSegements.Clear();

            // Start and end inner radii come from the first old segment and the first current
            // area, and a plain pie slice counts as radius 0.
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

                if (Renderer.Areas[0] is DonutSegment)
                {
                    endInnerRadius = ((DonutSegment)Renderer.Areas[0]).InnerRadius;
                }
                else if (Renderer.Areas[0] is PieSegment)
                {
                    endInnerRadius = 0;
                }

                // Every current slice is copied as a DonutSegment into AnimationSegements, so even
                // a pie target is drawn with a hole while that hole closes.
                for (int i = 0; i < Renderer.Areas.Count; i++)
                {
                    if (Renderer.Areas[i] is PieSegment)
                    {
                        PieSegment pieSegment = (PieSegment)Renderer.Areas[i];
                        PieSegment donutSegment = new DonutSegment(pieSegment.Center, pieSegment.Radius, endInnerRadius, pieSegment.OriginalAngle, pieSegment.OriginalSweep, pieSegment.Style);
                        Renderer.AnimationSegements.Add(donutSegment);
                    }
                }
            }
            else
            {
                // With no earlier segments there is nothing to morph from, so only the current
                // snapshot is kept as the new baseline.
                lastSegmentList = new List<PieSegment>(segmentList);
                return;
            }

            var animationUpdate = chart.UpdateAnimation;
            StartAnimation(animationUpdate.Duration, animationUpdate.StartDelay, animationUpdate.Easing, d =>
            {
                // Each frame interpolates the inner radius; for example, 0 to 50 at d = 0.4 gives
                // 20. When the target is a plain pie, the temporary donuts are dropped on the last
                // frame.
                if (d < 1 || endInnerRadius != 0)
                {
                    foreach (PieSegment pieSegment in Renderer.AnimationSegements)
                    {
                        if (pieSegment is DonutSegment item)
                        {
                            item.InnerRadius = startInnerRadius + (endInnerRadius - startInnerRadius) * d;
                        }
                    }
                }
                else
                {
                    Renderer.AnimationSegements.Clear();
                }
                ((PieRenderCanvasPlotArea)plotArea).Invalidate();
            }, null);
        }

        /// <summary>
        /// Frames either sweep slices in by angle in Point mode or grow them by radius in the other
        /// modes, then redraw the plot area.
        /// </summary>
        private void StartLoadAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            var mode = chart.AnimationMode;
            StartAnimation(duration, startDelay, easing, d =>
            {
                if (mode == AnimationMode.Point)
                {
                    updatePieByPoint(d);
                }
                else
                {
                    updatePieBySeries(d);
                }
                ((PieRenderCanvasPlotArea)plotArea).Invalidate();
            }, null);
        }

        private void StartSelectionAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            AnimationMode mode = chart.AnimationMode;

            // Renderer.animationAngle falls from maxDeltaAngle to 0 as d goes from 0 to 1; in All
            // mode no rotation frames are written.
            void onAnimating(double d)
            {
                if (mode != AnimationMode.All){
                    {
                        double animationAngle = maxDeltaAngle * (1 - d);
                        Renderer.animationAngle = animationAngle;
                        ((PieRenderCanvasPlotArea)plotArea).Invalidate();
                    }
                }
            }

            void onFinishing()
            {
                // NaN is written back once the animation finishes.
                Renderer.animationAngle = Double.NaN;
            }

            StartAnimation(
                duration,
                startDelay,
                easing,
                onAnimating,
                onFinishing);
        }

        private void StartUpdateAnimation(TimeSpan duration, TimeSpan startDelay, C1Easing easing)
        {
            // Fields are copied into locals so the frame callback keeps using this animation's
            // lists even if a later StartUpdateAnimation replaces the fields.
            var mode = chart.AnimationMode;
            var collectionChangedEventArgs = chart.collectionChangedEventArgs;
            var sortedAreasList = this.sortedAreasList;
            var sortedSegmentList = this.sortedSegmentList;
            var sortedLastSegmentList = this.sortedLastSegmentList;
            var topLevelSegmentListCount = this.topLevelSegmentListCount;

            // StartAnimation gets linear easing and the real easing is applied inside the
            // callback. This gives the callback both the raw d, which the Remove case compares
            // with 1 to detect the last frame, and the eased value that drives the sweeps.
            StartAnimation(
                duration,
                startDelay,
                C1Easing.Linear,
                d =>
                {
                    // In All mode only the frame with d equal to 1 is applied, so the pie jumps
                    // straight to the new layout.
                    if (mode != AnimationMode.All || d == 1)
                    {
                        var animationValue = easing.Ease(d);
                        updateSliceByAngle(collectionChangedEventArgs, sortedAreasList, sortedSegmentList, sortedLastSegmentList, topLevelSegmentListCount, d, animationValue);
                        ((PieRenderCanvasPlotArea)plotArea).Invalidate();
                    }
                },
                null);
        }

        private void updatePieByPoint(double animationValue)
        {
            // Slices are revealed in angle order from startAngle as endAngle advances by 2π ×
            // animationValue. Slices ending before endAngle are added whole, and the one
            // straddling it is cut to end there. For example, startAngle 0 and value 0.25 give
            // endAngle π/2, so a slice at 1.2 with sweep 0.6 is drawn with a sweep of about 0.37.
            double endAngle = startAngle + 2 * Math.PI * animationValue;
            // Areas are rebuilt from segmentList on every frame, so the previous frame's pie
            // segments are removed first while other area types stay.
            ClearElementsToDraw();
            int i = 0;
            foreach (PieSegment area in segmentList)
            {
                if (startAngle <= area.OriginalAngle)  // pie
                {
                    if (area.OriginalAngle + area.OriginalSweep <= endAngle)
                    {
                        // DonutSegment is checked first because it is also a PieSegment.
                        if (area is DonutSegment)
                        {
                            Renderer.Areas.Add(((DonutSegment)area).Clone());
                        }
                        else
                        {
                            Renderer.Areas.Add(area.Clone());
                        }

                    }
                    else if (area.OriginalAngle < endAngle)
                    {
                        if (area is DonutSegment)
                        {
                            var temp = ((DonutSegment)area).Clone();
                            temp.OriginalSweep = endAngle - temp.OriginalAngle;
                            Renderer.Areas.Add(temp);
                        }
                        else
                        {
                            var temp = area.Clone();
                            temp.OriginalSweep = endAngle - temp.OriginalAngle;
                            Renderer.Areas.Add(temp);
                        }
                    }
                }
                i++;
            }
        }

        private void updatePieBySeries(double animationValue)
        {
            // targetRadius runs from minRadius to maxRadius, and each slice's radius is clamped to
            // its own range. For example, a range of 0..100 at value 0.3 gives 30: a donut with
            // inner radius 40 stays collapsed at 40, and a slice with MaxRadius 25 is drawn at 25.
            var targetRadius = minRadius + (maxRadius - minRadius) * animationValue;
            foreach (IHitArea area in Renderer.Areas)
            {
                if (area is DonutSegment donutSegment)
                {
                    if (targetRadius < donutSegment.InnerRadius)
                    {
                        donutSegment.Radius = donutSegment.InnerRadius;
                    }
                    else if (targetRadius <= donutSegment.MaxRadius)
                    {
                        donutSegment.Radius = targetRadius;
                    }
                    else
                    {
                        donutSegment.Radius = donutSegment.MaxRadius;
                    }
                    // Radius is never left below 0.
                    if(donutSegment.Radius < 0)
                    {
                        donutSegment.Radius = 0;
                    }
                }
                else if (area is PieSegment pieSegment)
                {
                    if (targetRadius <= pieSegment.MaxRadius)
                    {
                        pieSegment.Radius = targetRadius;
                    }
                    else
                    {
                        pieSegment.Radius = pieSegment.MaxRadius;
                    }
                    if(pieSegment.Radius < 0)
                    {
                        pieSegment.Radius = 0;
                    }
                }
            }
        }

        private void updateSliceByAngle(NotifyCollectionChangedEventArgs eventArgs, List<IHitArea> sortedAreasList, List<PieSegment> sortedSegmentList, List<PieSegment> sortedLastSegmentList, int topLevelSegmentListCount, double linearAnimationValue, double animationValue)
        {
            // linearAnimationValue is the raw progress and animationValue is the eased one.
            switch (eventArgs.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Hierarchical renderers compute their own layout from the eased value and the
                    // index of the new item.
                    if (Renderer is IHierachicalDataRender)
                    {
                        (Renderer as IHierachicalDataRender).UpdateValue(animationValue, eventArgs.NewStartingIndex);
                    }
                    else
                    {
                        // Each new slice grows from 0 toward its target sweep; for example, a
                        // target of 1 radian at value 0.5 gives 0.5 before normlizePieAngles
                        // rescales all slices to fill the circle.
                        int count = eventArgs.NewItems.Count;
                        for (int i = 0; i < count; i++)
                        {
                            ((PieSegment)sortedAreasList[eventArgs.NewStartingIndex + i]).OriginalSweep = sortedSegmentList[eventArgs.NewStartingIndex + i].OriginalSweep * animationValue;
                        }

                        normlizePieAngles();
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (Renderer is IHierachicalDataRender)
                    {
                        // The item list as it was before the removal is rebuilt by putting the
                        // first removed item back at its old index. The removed item shrinks with
                        // 1 - animationValue, and the last frame switches to the current items.
                        var items = chart.ItemsSource as IEnumerable;
                        List<Object> objects = new List<Object>();
                        foreach (Object obj in items)
                        {
                            objects.Add(obj);
                        }
                        objects.Insert(eventArgs.OldStartingIndex, eventArgs.OldItems[0]);
                        if(animationValue != 1)
                        {
                            (Renderer as IHierachicalDataRender).UpdateValue(1 - animationValue, eventArgs.OldStartingIndex, objects);
                        }else
                        {
                            (Renderer as IHierachicalDataRender).UpdateValue(1, eventArgs.OldStartingIndex, items);
                        }
                    }
                    else
                    {
                        // With no level-1 slices there is nothing to resize.
                        if (sortedAreasList.Count == 0)
                        {
                            return;
                        }

                        // On the last raw frame the removed slices leave the sorted list and Areas
                        // takes the new layout from segmentList. The count check stops this from
                        // running again once the list is down to the new size.
                        if (linearAnimationValue == 1)
                        {
                            if (sortedAreasList.Count > topLevelSegmentListCount)
                            {
                                int count = eventArgs.OldItems.Count;
                                for (int i = 0; i < count; i++)
                                {
                                    int dataIndex = eventArgs.OldStartingIndex + i;
                                    // Each removal shifts the later items down, so the next old
                                    // item is always found at OldStartingIndex.
                                    var item = sortedAreasList[eventArgs.OldStartingIndex];

                                    sortedAreasList.Remove(item);

                                    Renderer.Areas.Clear();
                                    Renderer.Areas.AddRange(segmentList);

                                    // A selection that pointed at a removed index is cleared,
                                    // because normlizePieAngles anchors the layout on
                                    // SelectedIndex.
                                    if (chart.SelectedIndex == dataIndex)
                                    {
                                        chart.SelectedIndex = -1;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Before the end, each removed slice shrinks from its old sweep toward
                            // 0.
                            int count = eventArgs.OldItems.Count;
                            for (int i = 0; i < count; i++)
                            {
                                ((PieSegment)sortedAreasList[eventArgs.OldStartingIndex + i]).OriginalSweep = sortedLastSegmentList[eventArgs.OldStartingIndex + i].OriginalSweep * (1 - animationValue);
                            }
                        }
                        normlizePieAngles();
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    if (Renderer is IHierachicalDataRender)
                    {
                        // The item list is rebuilt with the old item back in place of its
                        // replacement, and the replacement is passed as removeItem; the last frame
                        // switches to the current items.
                        var items = chart.ItemsSource as IEnumerable;
                        List<Object> objs = new List<Object>();
                        foreach (Object obj in items)
                        {
                            objs.Add(obj);
                        }
                        var removeItem = objs[eventArgs.OldStartingIndex];
                        objs.Remove(removeItem);
                        objs.Insert(eventArgs.OldStartingIndex, eventArgs.OldItems[0]);

                        if(animationValue != 1)
                        {
                            (Renderer as IHierachicalDataRender).UpdateValue(animationValue, eventArgs.OldStartingIndex, objs, removeItem);
                        }else
                        {
                            (Renderer as IHierachicalDataRender).UpdateValue(1, eventArgs.OldStartingIndex, items);
                        }
                    }
                    else
                    {
                        // Each slice moves from its old to its new sweep in eased time; for
                        // example, old 1 and new 2 at value 0.25 give 1.25. All three lists are
                        // indexed together, so they must hold the same slices in the same order.
                        for (int i = 0; i < sortedSegmentList.Count; i++)
                        {
                            double diff = sortedSegmentList[i].OriginalSweep - sortedLastSegmentList[i].OriginalSweep;
                            double targetValue = sortedLastSegmentList[i].OriginalSweep + diff * animationValue;
                            ((PieSegment)sortedAreasList[i]).OriginalSweep = targetValue;
                        }

                        normlizePieAngles();
                    }

                    break;
            }
        }

        private void normlizePieAngles()
        {
            // Every level-1 sweep is scaled by 2π / total so the slices fill the circle, then the
            // slices are laid end to end. For example, sweeps 1, 1 and 2 give a total of 4 and a
            // factor of π/2, so the sweeps become π/2, π/2 and π. Without a selection, slice 0
            // keeps its start angle.
            double total = 0;
            foreach (IHitArea area in sortedAreasList)
            {
                var s = (PieSegment)area;
                total += s.OriginalSweep;
            }

            var dy = Math.PI * 2 / total;

            if (chart.SelectedIndex == -1)
            {
                int i = 0;
                foreach (IHitArea element in sortedAreasList)
                {
                    var s = (PieSegment)element;
                    if (i == 0)
                    {
                        s.OriginalSweep = s.OriginalSweep * dy;
                    }
                    else
                    {
                        var s1 = (PieSegment)sortedAreasList[i - 1];
                        s.OriginalAngle = s1.OriginalAngle + s1.OriginalSweep;
                        s.OriginalSweep = s.OriginalSweep * dy;
                    }

                    i++;
                }
            }
            else
            {
                for (int i = chart.SelectedIndex; i < sortedAreasList.Count; i++)
                {
                    var s = (PieSegment)sortedAreasList[i];

                    if (i == chart.SelectedIndex)
                    {
                        // Moving the start back by half the sweep growth keeps the selected
                        // slice's middle fixed; for example, a sweep of 1 scaled to 1.5 moves the
                        // start back by 0.25.
                        s.OriginalAngle -= (s.OriginalSweep * dy - s.OriginalSweep) / 2;
                        s.OriginalSweep = s.OriginalSweep * dy;
                    }
                    else
                    {
                        var s1 = (PieSegment)sortedAreasList[i - 1];
                        s.OriginalAngle = s1.OriginalAngle + s1.OriginalSweep;
                        s.OriginalSweep = s.OriginalSweep * dy;
                    }
                }

                // Slices before the selected one are placed in reverse, so each ends where its
                // successor starts.
                for (int i = chart.SelectedIndex - 1; i >= 0; i--)
                {
                    var s = (PieSegment)sortedAreasList[i];
                    var s1 = (PieSegment)sortedAreasList[i + 1];

                    s.OriginalSweep = s.OriginalSweep * dy;
                    s.OriginalAngle = s1.OriginalAngle - s.OriginalSweep;
                }
            }
        }

        /// <summary>
        /// Middle angle of the slice whose Tag is 0, using the drawn Angle and Sweep; 0 when no
        /// such slice exists.
        /// </summary>
        private float getFirstSliceMiddleAngle()
        {
            foreach (var area in Renderer.Areas)
            {
                if (area is PieSegment pie)
                {
                    if ((int)pie.Tag == 0)
                    {
                        // rotate to angle of first data point
                        return (float)(pie.Angle + pie.Sweep * 0.5);
                    }
                }
            }
            return 0;
        }

        private void CloneElementsToDraw()
        {
            segmentList.Clear();
            // startAngle is seeded from the first area and lowered to any later segment's
            // OriginalAngle that is smaller.
            int i = 0;
            foreach (var area in Renderer.Areas)
            {
                if (area is PieSegment)
                {
                    var pieSegment = (PieSegment)area;
                    if (i == 0)
                    {
                        startAngle = pieSegment.OriginalAngle;
                    }
                    else
                    {
                        startAngle = Math.Min(startAngle, pieSegment.OriginalAngle);
                    }
                }

                // The donut check comes first because DonutSegment is also a PieSegment; its clone
                // is cast back to PieSegment for the list.
                if(area is DonutSegment)
                {
                    var pie = (DonutSegment)area;
                    segmentList.Add((PieSegment)pie.Clone());
                }else if (area is PieSegment)
                {
                    var pie = (PieSegment)area;
                    segmentList.Add(pie.Clone());
                }

                i++;
            }
        }

        /// <summary>
        /// Only pie segments at the given level are kept; every caller here passes level 1.
        /// </summary>
        private List<IHitArea> GetHitAreasByLevel(List<IHitArea> areas, int level)
        {
            List<IHitArea> list = new List<IHitArea>();
            foreach (var element in areas)
            {
                if (element is PieSegment && ((PieSegment)element).Level == level)
                {
                    list.Add(element);
                }
            }
            return list;
        }

        private List<PieSegment> GetPieSegmentByLevel(List<PieSegment> segments, int level)
        {
            List<PieSegment> list = new List<PieSegment>();
            foreach (var element in segments)
            {
                if (element != null && element.Level == level)
                {
                    list.Add(element);
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a donut from a pie slice's geometry with an inner radius of 0.001.
        /// </summary>
        DonutSegment CreateDonutSegmentFromPieSegment(PieSegment pieSegment)
        {
            return new DonutSegment(pieSegment.Center, pieSegment.Radius, 0.001, pieSegment.OriginalAngle, pieSegment.OriginalSweep, pieSegment.Style);
        }

        /// <summary>
        /// Removes only pie and donut segments from Areas and leaves other hit areas in place.
        /// </summary>
        private void ClearElementsToDraw()
        {
            Renderer.Areas.RemoveAll(item =>
            {
                return item is PieSegment;
            });
        }

        internal void BackupUpdateAnimationElements()
        {
            // lastSegmentList is the starting layout for update animations, so this must run while
            // Renderer still holds the old layout. A new list is made because CloneElementsToDraw
            // clears segmentList in place; the segment objects themselves are shared.
            if (!(Renderer is IHierachicalDataRender))
            {
                if (segmentList == null || segmentList.Count == 0)
                {
                    CloneElementsToDraw();
                }

                lastSegmentList = new List<PieSegment>(segmentList); 
            }
        }
    }
}
