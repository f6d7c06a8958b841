/*
 * Draws one line series as polylines with optional per-point markers, and computes the in-between
 * shapes for its animations. Draw handles the load animation: at animationValue 0 it draws nothing
 * and at 1 it draws the full data. Between those values it draws either a growth from baseLine or
 * a point-by-point reveal built by GenerateAnimationLines. Data-change animations need a set order
 * of calls. BackupData keeps the current arrays as the old state before new data arrives,
 * PrepareUpdateAnimationStartAndEndStatus builds matched start and end arrays, and DrawUpdate
 * interpolates between them on each frame. A NaN coordinate acts as a gap that splits the line
 * into separate runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// Reads style, animationValue, baseLine and isAxisXReverted from its base class, and passes -1
    /// as the point index where SymbolToDraw passes a real one.
    /// </summary>
    internal class LineToDraw : PlotElementToDraw
    {
        /// <summary>
        /// Parallel arrays: index i in xs, ys and symbolsToDraw refers to the same point, and NaN
        /// in either coordinate marks a gap. symbolsToDraw and its entries may be null.
        /// </summary>
        internal double[] xs;
        internal double[] ys;
        internal SymbolToDraw[] symbolsToDraw;

        /// <summary>
        /// Data saved by BackupData before an update and read as the starting state of update
        /// animations; it stays null until the first backup.
        /// </summary>
        protected double[] oldXS, oldYS;
        private SymbolToDraw[] oldSymbolsToDraw;
        /// <summary>
        /// Start and end arrays of equal length, filled by the Prepare methods; DrawUpdate
        /// interpolates between them element by element.
        /// </summary>
        protected double[] animationStartXS, animationStartYS, animationEndXS, animationEndYS;
        /// <summary>
        /// Set for point removals, so that in-between frames draw the backed-up symbols, whose
        /// indices match the old arrays.
        /// </summary>
        protected bool isDrawOldSymbols;
        /// <summary>
        /// Set when the whole series is being removed, so the final frame draws nothing.
        /// </summary>
        protected bool isRemove = false;


        public LineToDraw(double[] xs, double[] ys, _Style style) : base(style, -1)
        {
            this.xs = xs;
            this.ys = ys;
        }

        internal override void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0)
                return;

            if (animationValue == 1)
            {
                if (!isRemove)
                {
                    DrawLines(engine, xs, ys);
                    DrawSymbols(series, isRotated, engine, xs, ys);
                }
                return;
            }

            double[] newXS;
            double[] newYS;
            // In-between frame: build a partial shape for the current animation value and draw it,
            // symbols included.
            GenerateAnimationLines(xs, ys, out newXS, out newYS, animationMode, isRotated);
            DrawLines(engine, newXS, newYS);
            DrawSymbols(series, isRotated, engine, newXS, newYS);
        }

        /// <summary>
        /// Returns the input arrays unchanged unless a coordinate must move. Point mode cuts the
        /// line off at a moving boundary. Other modes move each value-axis coordinate (y, or x when
        /// rotated) from baseLine toward its data value. For example, baseLine 100, value 40 and
        /// animationValue 0.5 give 100 - 60 × 0.5 = 70.
        /// </summary>
        protected void GenerateAnimationLines(double[] xs, double[] ys, out double[] newXS, out double[] newYS, AnimationMode animationMode, bool isRotated)
        {
            newXS = xs;
            newYS = ys;
            if (animationMode == AnimationMode.Point)
            {
                var count = xs.Length;
                // The reveal runs along x, or along y when the chart is rotated; the other
                // coordinate is carried along with it.
                var endValue = xs;
                var splitValue = ys;
                if (isRotated)
                {
                    endValue = ys;
                    splitValue = xs;
                }
                var minMax = GetStartEndNotNullValues(endValue);
                // The cutoff moves linearly from the first to the last non-NaN coordinate. For
                // example, 0 and 200 at animationValue 0.25 give 50.
                var end = minMax[0] + (minMax[1] - minMax[0]) * animationValue;
                // Points are kept while they are below the cutoff, or above it when rotated; a
                // reverted X axis flips that test.
                var lessThan = !isRotated;
                if (isAxisXReverted)
                {
                    lessThan = !lessThan;
                }
                GeneratePointsThanEnd(endValue, splitValue, end, lessThan, out newXS, out newYS);
                // Swap back so the outputs are again x and y.
                if (isRotated)
                {
                    double[] temp = newXS;
                    newXS = newYS;
                    newYS = temp;
                }
            }
            else if (isRotated)
            {
                // Clone so the caller's array is not overwritten; the other coordinate still
                // refers to the original array.
                newXS = (double[])xs.Clone();
                for (int i = 0; i < newXS.Length; i++)
                    newXS[i] = baseLine - (baseLine - xs[i]) * animationValue;
            }
            else
            {
                newYS = (double[])ys.Clone();
                for (int i = 0; i < newYS.Length; i++)
                    newYS[i] = baseLine - (baseLine - ys[i]) * animationValue;
            }
        }

        /// <summary>
        /// Copies points from the start until the first one that falls on the wrong side of end,
        /// keeping NaN entries along the way. It then appends a point exactly at end, interpolated
        /// between the last kept point and the first dropped one. For example, xs 0, 10, 20 with ys
        /// 5, 15, 25 and end 15 keep the first two points and stop at 20. They then add x 15 with
        /// rate (15 − 10) / (20 − 10) = 0.5, so y = 15 + 10 × 0.5 = 20.
        /// </summary>
        private void GeneratePointsThanEnd(double[] xs, double[] ys, double end, bool isLessThan, out double[] newXS, out double[] newYS)
        {
            List<double> liXS = new List<double>();
            List<double> liYS = new List<double>();

            int i = 0;
            for (; i < xs.Length; i++)
            {
                if (double.IsNaN(xs[i]))
                {
                    liXS.Add(xs[i]);
                    liYS.Add(ys[i]);
                }
                else if (isLessThan)
                {
                    if (!(xs[i] < end))
                        break;

                    liXS.Add(xs[i]);
                    liYS.Add(ys[i]);
                }
                else
                {
                    if (!(xs[i] > end))
                        break;

                    liXS.Add(xs[i]);
                    liYS.Add(ys[i]);
                }
            }
            // i is 0 when the very first point already fails, and equals the length when every
            // point passed; neither case adds a point.
            if (i > 0 && i < xs.Length && !double.IsNaN(xs[i]))
            {
                liXS.Add(end);
                var rate = (end - xs[i - 1]) / (xs[i] - xs[i - 1]);
                liYS.Add(ys[i - 1] + (ys[i] - ys[i - 1]) * rate);
            }

            newXS = liXS.ToArray();
            newYS = liYS.ToArray();
        }

        /// <summary>
        /// Returns the first and last non-NaN entries, found by scanning in from each end. An empty
        /// or all-NaN array leaves both as 0.
        /// </summary>
        private double[] GetStartEndNotNullValues(double[] array)
        {
            double[] mm = new double[2];

            // min
            for (int i = 0; i < array.Length; i++)
            {
                if (!double.IsNaN(array[i]))
                {
                    mm[0] = array[i];
                    break;
                }
            }

            // max
            for (int i = array.Length - 1; i >= 0; i--)
            {
                if (!double.IsNaN(array[i]))
                {
                    mm[1] = array[i];
                    break;
                }
            }

            return mm;
        }

        /// <summary>
        /// Sets the engine style, then draws each unbroken run of non-NaN points as its own
        /// polyline. A run of a single point draws no line.
        /// </summary>
        protected void DrawLines(ChartRenderEngine engine, double[] xs, double[] ys)
        {
            engine.Style = this.style;

            List<double> listX = new List<double>();
            List<double> listY = new List<double>();

            for (int i = 0; i < xs.Length; i++)
            {
                if (double.IsNaN(xs[i]) || double.IsNaN(ys[i]))
                {
                    // A NaN ends the current run; it is flushed only if it has enough points to
                    // form a segment.
                    if (listX.Count > 1)
                        engine.DrawLines(listX.ToArray(), listY.ToArray());

                    listX.Clear();
                    listY.Clear();
                }
                else
                {
                    listX.Add(xs[i]);
                    listY.Add(ys[i]);
                }
            }

            // Flush the run left after the last point.
            if (listX.Count > 1)
                engine.DrawLines(listX.ToArray(), listY.ToArray());
        }

        /// <summary>
        /// Draws the marker for index i at (xs[i], ys[i]) rather than at the symbol's stored
        /// position, so markers follow the animated coordinates. In a point reveal, the
        /// interpolated tip takes the next index, so that marker travels with the line's end. With
        /// isDrawOldSymbols the backed-up symbols are used and indices beyond them are skipped.
        /// Nothing is drawn while symbolsToDraw is null.
        /// </summary>
        protected void DrawSymbols(IChartSeries series, bool isRotated, ChartRenderEngine engine, double[] xs, double[] ys, bool isDrawOldSymbols = false)
        {
            if (symbolsToDraw == null)
                return;

            for (int i = 0; i < xs.Length; i ++)
            {
                if (isDrawOldSymbols)
                {
                    if (i < oldSymbolsToDraw.Length && oldSymbolsToDraw[i] != null)
                        oldSymbolsToDraw[i].DrawSymbol(series, engine, isRotated, xs[i], ys[i]);
                }
                else if (symbolsToDraw[i] != null)
                {
                    symbolsToDraw[i].DrawSymbol(series, engine, isRotated, xs[i], ys[i]);
                }
            }
        }

        /// <summary>
        /// Returns null; the line's coordinates live in its arrays instead.
        /// </summary>
        internal override object[] GetOriginalParameters()
        {
            return null;
        }

        /// <summary>
        /// At 0 the backed-up line is shown, and at 1 the current one, or nothing after a series
        /// removal. In between, each coordinate is start + (end − start) × animationValue; for
        /// example, start 10 and end 30 at 0.5 give 20. In-between frames need the arrays from
        /// PrepareUpdateAnimationStartAndEndStatus.
        /// </summary>
        internal override void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0)
            {
                // Nothing was backed up, so there is no old line to show.
                if (oldXS != null)
                {
                    DrawLines(engine, oldXS, oldYS);
                    DrawSymbols(series, isRotated, engine, oldXS, oldYS, true);
                }
                return;
            }

            if (animationValue == 1)
            {
                if (!isRemove)
                {
                    DrawLines(engine, xs, ys);
                    DrawSymbols(series, isRotated, engine, xs, ys);
                }
                return;
            }

            int count = animationStartXS.Length;
            double[] tempXS = new double[count];
            double[] tempYS = new double[count];
            for (int i = 0; i < count; i++)
            {
                tempXS[i] = animationStartXS[i] + (animationEndXS[i] - animationStartXS[i]) * animationValue;
                tempYS[i] = animationStartYS[i] + (animationEndYS[i] - animationStartYS[i]) * animationValue;
            }
            DrawLines(engine, tempXS, tempYS);
            DrawSymbols(series, isRotated, engine, tempXS, tempYS, isDrawOldSymbols);
        }

        /// <summary>
        /// Whole-series changes go through the series mapping, and every other process type through
        /// the point mapping. Both read the backed-up arrays, so BackupData is expected to have run
        /// before the data changed.
        /// </summary>
        internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs,
            AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
        {
            if (processType == AnimationProcessType.Update_Series)
            {
                PrepareSeriesUpdateAnimationStartEndStatus(eventArgs, isProcessSeries, isRotated, oldXS, oldYS, xs, ys,
                    out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
            else
            {
                PreparePointUpdateAnimationStartEndStatus(eventArgs, oldXS, oldYS, xs, ys, out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
        }

        /// <summary>
        /// Builds equal-length start and end arrays so that points keep their place across an
        /// insert or a removal. Points up to the change index move straight to their new positions.
        /// Points on the longer side just past that index are pinned to the shorter side's point at
        /// the index, and later points pair with their shifted counterparts. The oldXS and oldYS
        /// parameters hide the fields of the same name; this.oldXS is used where the field is
        /// meant.
        /// </summary>
        protected void PreparePointUpdateAnimationStartEndStatus(NotifyCollectionChangedEventArgs eventArgs, double[] oldXS, double[] oldYS, double[] newXS, double[] newYS,
            out double[] animationStartXS, out double[] animationStartYS, out double[] animationEndXS, out double[] animationEndYS)
        {
            isDrawOldSymbols = false;
            // A series that had no points has no backed-up arrays.
            oldXS = oldXS ?? new double[0];
            oldYS = oldYS ?? new double[0];
            int startIndex;
            // For removals the change index refers to the old collection, and the old symbols are
            // drawn because the interpolated arrays then have the old length.
            if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                isDrawOldSymbols = true;
                startIndex = eventArgs.OldStartingIndex;
                // With no points left there is nothing to glide toward, so the old points stay put.
                if (xs.Length == 0)
                {
                    animationStartXS = animationEndXS = oldXS;
                    animationStartYS = animationEndYS = oldYS;
                    return;
                }
                // A removal at the end yields an index one past the new last point; clamping it
                // keeps newXS[startIndex] in range.
                if (startIndex == xs.Length)
                    startIndex = xs.Length - 1;
            }
            else
            {
                startIndex = eventArgs.NewStartingIndex;
                // An append reports an index equal to the old length; clamping it to the last old
                // point makes the new points grow out of it.
                if (this.oldXS != null && startIndex == this.oldXS.Length)
                    startIndex = this.oldXS.Length - 1;
            }
            // Subclasses can rescale the index here when their arrays are denser than the data.
            startIndex = GetStartIndex(startIndex);

            // Positive when points were added, negative when points were removed.
            int newCount = newXS.Length - oldXS.Length;

            if (oldXS.Length == 0 || newXS.Length == 0)
            {
                // With one side empty there is no point to grow from or collapse into, so the
                // non-empty side is held still.
                animationStartXS = animationEndXS = oldXS.Length == 0 ? newXS : oldXS;
                animationStartYS = animationEndYS = oldXS.Length == 0 ? newYS : oldYS;
            }
            else if (newCount > 0)
            {
                // Example: 4 old and 6 new points with startIndex 2 give newCount 2 and
                // replaceIndex 4. New indices 0–2 start at old 0–2, index 3 starts at old[2], and
                // indices 4 and 5 start at old[2] and old[3].
                animationStartXS = new double[newXS.Length];
                animationStartYS = new double[newXS.Length];
                animationEndXS = newXS;
                animationEndYS = newYS;
                int replaceIndex = startIndex + newCount;
                for (int i = 0; i < newXS.Length; i++)
                {
                    if (i <= startIndex)
                    {
                        animationStartXS[i] = oldXS[i];
                        animationStartYS[i] = oldYS[i];
                    }
                    else if (i < replaceIndex)
                    {
                        animationStartXS[i] = oldXS[startIndex];
                        animationStartYS[i] = oldYS[startIndex];
                    }
                    else
                    {
                        animationStartXS[i] = oldXS[i - newCount];
                        animationStartYS[i] = oldYS[i - newCount];
                    }
                }
            }
            else if (newCount < 0)
            {
                // Mirror of the growth case over the old length. Example: 5 old and 3 new points
                // with startIndex 1 give replaceIndex 3. Old indices 0 and 1 end at new 0 and 1,
                // index 2 at new[1], and indices 3 and 4 at new[1] and new[2].
                animationStartXS = oldXS;
                animationStartYS = oldYS;
                animationEndXS = new double[oldXS.Length];
                animationEndYS = new double[oldXS.Length];
                int replaceIndex = startIndex - newCount;
                for (int i = 0; i < oldXS.Length; i++)
                {
                    if (i <= startIndex)
                    {
                        animationEndXS[i] = newXS[i];
                        animationEndYS[i] = newYS[i];
                    }
                    else if (i < replaceIndex)
                    {
                        animationEndXS[i] = newXS[startIndex];
                        animationEndYS[i] = newYS[startIndex];
                    }
                    else
                    {
                        animationEndXS[i] = newXS[i + newCount];
                        animationEndYS[i] = newYS[i + newCount];
                    }
                }
            }
            else
            {
                // Same count: each point moves from its old position to its new one.
                animationStartXS = oldXS;
                animationStartYS = oldYS;
                animationEndXS = newXS;
                animationEndYS = newYS;
            }
        }

        /// <summary>
        /// With isProcessSeries, an added series rises from baseLine on its value axis to its data,
        /// and a removed series sinks back to baseLine; the other coordinate stays fixed. Other
        /// actions, and changes not marked as series-level, use the replace mapping.
        /// </summary>
        protected void PrepareSeriesUpdateAnimationStartEndStatus(NotifyCollectionChangedEventArgs eventArgs, bool isProcessSeries, bool isRotated, double[] oldXS, double[] oldYS, double[] xs, double[] ys,
        out double[] animationStartXS, out double[] animationStartYS, out double[] animationEndXS, out double[] animationEndYS)
        {
            if (isProcessSeries)
            {
                switch (eventArgs.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        animationStartXS = new double[xs.Length];
                        animationStartYS = new double[xs.Length];
                        for (int i = 0; i < xs.Length; i++)
                        {
                            if (isRotated)
                            {
                                animationStartXS[i] = baseLine;
                                animationStartYS[i] = ys[i];
                            }
                            else
                            {
                                animationStartXS[i] = xs[i];
                                animationStartYS[i] = baseLine;
                            }
                        }
                        animationEndXS = xs;
                        animationEndYS = ys;
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        animationEndXS = new double[xs.Length];
                        animationEndYS = new double[xs.Length];
                        for (int i = 0; i < xs.Length; i++)
                        {
                            if (isRotated)
                            {
                                animationEndXS[i] = baseLine;
                                animationEndYS[i] = ys[i];
                            }
                            else
                            {
                                animationEndXS[i] = xs[i];
                                animationEndYS[i] = baseLine;
                            }
                        }
                        animationStartXS = xs;
                        animationStartYS = ys;
                        // Makes the final frame draw nothing, since the series is gone.
                        isRemove = true;
                        break;
                    default:
                        PrepareSeriesUpdateAnimationStartEndStatus_Replace(oldXS, oldYS, xs, ys, out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
                        break;
                }
            }
            else
            {
                PrepareSeriesUpdateAnimationStartEndStatus_Replace(oldXS, oldYS, xs, ys, out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
        }

        /// <summary>
        /// When the lengths differ, extra new points start from the old last point. An empty old
        /// array starts from the new values.
        /// </summary>
        private void PrepareSeriesUpdateAnimationStartEndStatus_Replace(double[] oldXS, double[] oldYS, double[] xs, double[] ys,
            out double[] animationStartXS, out double[] animationStartYS, out double[] animationEndXS, out double[] animationEndYS)
        {
            if (oldXS.Length == xs.Length)
            {
                animationStartXS = oldXS;
                animationStartYS = oldYS;
            }
            else if (oldXS.Length == 0)
            {
                animationStartXS = xs;
                animationStartYS = ys;
            }
            else
            {
                // Example: 3 old and 5 new points take start indices 0, 1, 2, 2, 2. When there are
                // more old points than new, the extra old ones are not used.
                animationStartXS = new double[xs.Length];
                animationStartYS = new double[xs.Length];
                for (int i = 0; i< xs.Length; i ++)
                {
                    int index = i;
                    if (i >= oldXS.Length)
                        index = oldXS.Length - 1;

                    animationStartXS[i] = oldXS[index];
                    animationStartYS[i] = oldYS[index];
                }
            }
            animationEndXS = xs;
            animationEndYS = ys;
        }

        /// <summary>
        /// Identity here; SplineToDraw overrides it to map a data index onto its denser curve
        /// arrays.
        /// </summary>
        protected virtual int GetStartIndex(int startIndex)
        {
            return startIndex;
        }

        /// <summary>
        /// Keeps references to the current arrays, not copies, as the old state for the next update
        /// animation. The old symbol set is replaced only when a current set exists, so a null
        /// symbolsToDraw leaves the previous set in place.
        /// </summary>
        internal override void BackupData()
        {
            this.oldXS = this.xs;
            this.oldYS = this.ys;

            if (symbolsToDraw != null)
                this.oldSymbolsToDraw = this.symbolsToDraw;
        }
    }
}
