// The chart's drawing elements on iOS: their UWP form (the shape the iOS plotters and canvas call), over _Point,
// _Size and _Rect.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace C1.iOS.Chart
{
    /// <summary>
    /// Holds one line series as parallel x/y arrays plus a marker per point. A NaN in either array
    /// breaks the line into separate segments.
    /// </summary>
    internal class LineToDraw : PlotElementToDraw
    {
        internal double[] xs;
        internal double[] ys;
        internal SymbolToDraw[] symbolsToDraw;
        // Data using for update animation
        protected double[] oldXS;
        protected double[] oldYS;         
        private SymbolToDraw[] oldSymbolsToDraw;
        // Data using for update animation
        protected double[] animationStartXS;
        protected double[] animationStartYS;
        protected double[] animationEndXS;
        protected double[] animationEndYS;
        
        protected bool isDrawOldSymbols;
        /// <summary>
        /// Set only when a whole series is being removed. At animationValue 1 it suppresses the
        /// final draw so the removed line vanishes instead of snapping back.
        /// </summary>
        protected bool isRemove; // this variable use to draw symbol when isRemove is true in series update animation
        public LineToDraw(double[] xs, double[] ys, _Style style)
            : base(style)
        {
            this.xs = xs;
            this.ys = ys;
        }

        /// <summary>
        /// animationValue runs from 0 to 1. At 0 nothing is drawn, at 1 the real data is drawn, and
        /// values in between draw a partially animated line.
        /// </summary>
        internal override void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0) return;
            if (animationValue == 1)
            {
                if (!isRemove)
                {
                    DrawLines(engine, xs, ys);                    
                    DrawSymbols(series, pointIndex, isRotated, engine, xs, ys);
                }
                return;
            }

            // animation
            double[] animationXS;
            double[] animationYS;
            // Symbols are drawn against the animated arrays, so markers follow the growing or
            // rising line rather than sitting at their final positions.
            GenerateAnimationLines(xs, ys, out animationXS, out animationYS, animationMode, isRotated);
            DrawLines(engine, animationXS, animationYS);
            DrawSymbols(series, pointIndex, isRotated, engine, animationXS, animationYS);
        }

        /// <summary>
        /// _Point mode clips the line at a moving edge along the category axis. Any other mode
        /// scales each value from baseLine toward its target, e.g. baseLine 100, target 40,
        /// animationValue 0.5 gives 70.
        /// </summary>
        protected void GenerateAnimationLines(double[] xs, double[] ys, out double[] newXS, out double[] newYS, AnimationMode animationMode, bool isRotated)
        {
            newXS = xs;
            newYS = ys;
            if (animationMode == AnimationMode.Point)
            {
                double[] xsTemp, ysTemp;
                xsTemp = xs;
                ysTemp = ys;
                // In a rotated chart the category axis is y, so the arrays are swapped before
                // clipping and swapped back afterwards.
                if (isRotated)
                {
                    xsTemp = ys;
                    ysTemp = xs;
                }

                double[] endPoints = GetStartEndNotNullValues(xsTemp);
                // The clip edge moves linearly from the first to the last non-NaN coordinate. For
                // example, with first 10, last 110 and animationValue 0.25, the edge is at 35.
                double end = endPoints[0] + (endPoints[1] - endPoints[0]) * animationValue;

                // Points are kept while they lie before the edge. Rotation and a reversed x axis
                // each flip which side counts as "before".
                bool isLessThan = !isRotated;

                if (isAxisXReverted)
                    isLessThan = !isLessThan;

                GeneratePointsThanEnd(xsTemp, ysTemp, end, isLessThan, out newXS, out newYS);

                if (isRotated)
                {
                    double[] temp = newXS;
                    newXS = newYS;
                    newYS = temp;
                }
            }
            else
            {
                if (isRotated)
                {
                    newXS = (double[])xs.Clone();
                    for (int i = 0; i < newXS.Length; i++)
                    {
                        newXS[i] = baseLine - (baseLine - xs[i]) * animationValue;
                    }
                }
                else
                {
                    newYS = (double[])ys.Clone();
                    for (int i = 0; i < newYS.Length; i++)
                    {
                        newYS[i] = baseLine - (baseLine - ys[i]) * animationValue;
                    }
                }                
            }
        }

        /// <summary>
        /// Keeps the leading run of points that lie before end, keeping NaN gaps, then adds one
        /// interpolated point exactly at end. This makes the line stop at the edge instead of at
        /// the last whole point.
        /// </summary>
        private void GeneratePointsThanEnd(double[] xs, double[] ys, double end, bool isLessThan, out double[] newXS, out double[] newYS)
        {
            List<double> tempXs = new List<double>();
            List<double> tempYs = new List<double>();
            int i = 0;
            
            for (; i < xs.Length; i++)
            {
                if (double.IsNaN(xs[i]))
                {
                    tempXs.Add(xs[i]);
                    tempYs.Add(ys[i]);
                    continue;
                }
                if (isLessThan)
                {
                    if (!(xs[i] < end))
                    {
                        // Stops at the first point past the edge. This relies on the category
                        // coordinates being monotonic; a point that doubles back would cut the
                        // line early.
                        break;
                    }
                    tempXs.Add(xs[i]);
                    tempYs.Add(ys[i]);
                }
                else
                {
                    if (!(xs[i] > end))
                    {
                        break;
                    }
                    tempXs.Add(xs[i]);
                    tempYs.Add(ys[i]);
                }
            }
            // Interpolation needs a real previous point and a real next point. With i == 0 nothing
            // is drawn yet, and with i == Length every point already fits.
            if (i > 0 && i < xs.Length && !double.IsNaN(xs[i]))
            {
                tempXs.Add(end);
                // Fraction of the way from the previous point to the edge. For example, x from 30
                // to 40 with end at 35 gives rate 0.5, so y is halfway between the two values.
                double rate = (end - xs[i - 1]) / (xs[i] - xs[i - 1]);
                tempYs.Add(ys[i - 1] + (ys[i] - ys[i - 1]) * rate);
            }
            newXS = tempXs.ToArray();
            newYS = tempYs.ToArray();
        }

        /// <summary>
        /// Returns the first and last non-NaN values. If the array is all NaN or empty, both stay
        /// 0.
        /// </summary>
        private double[] GetStartEndNotNullValues(double[] array)
        {
            double[] values = new double[2];
            for (int i = 0; i < array.Length; i++)
            {
                if (!double.IsNaN(array[i]))
                {
                    values[0] = array[i];
                    break;
                }
            }
            for (int i = array.Length - 1; i >= 0; i--)
            {
                if (!double.IsNaN(array[i]))
                {
                    values[1] = array[i];
                    break;
                }
            }
            return values;
        }

        protected void DrawLines(ChartRenderEngine engine, double[] xs, double[] ys)
        {
            engine.Style = style;
            List<double> areaXs = new List<double>();
            List<double> areaYs = new List<double>();
            for (int i = 0; i < xs.Length; i++)
            {
                if (double.IsNaN(xs[i]) || double.IsNaN(ys[i]))
                {
                    // A segment needs at least two points. An isolated point between NaNs draws no
                    // line and is left to its marker.
                    if (areaXs.Count > 1)
                    {
                        engine.DrawLines(areaXs.ToArray(), areaYs.ToArray());
                    }
                    areaXs.Clear();
                    areaYs.Clear();
                    continue;
                }
                areaXs.Add(xs[i]);
                areaYs.Add(ys[i]);
            }
            if (areaXs.Count > 1)
            {
                engine.DrawLines(areaXs.ToArray(), areaYs.ToArray());
            }
        }

        /// <summary>
        /// The arrays passed in may be interpolated or old data. The symbol arrays are indexed by
        /// the same i, so they must be at least as long as xs.
        /// </summary>
        protected void DrawSymbols(IChartSeries series, int pointIndex, bool isRotated, ChartRenderEngine engine, double[] xs, double[] ys, bool isDrawOldSymbols = false)
        {
            if (symbolsToDraw != null)
            {
                for (int i = 0; i < xs.Length; i++)
                {
                    // During a point removal the animated arrays keep the old length, so the old
                    // markers are used to match those indices.
                    if (isDrawOldSymbols)
                    {
                        if (oldSymbolsToDraw[i] != null)
                            oldSymbolsToDraw[i].DrawSymbol(series, i, engine, isRotated, xs[i], ys[i]);
                    }
                    else
                    {
                        if (symbolsToDraw[i] != null)
                            symbolsToDraw[i].DrawSymbol(series, i, engine, isRotated, xs[i], ys[i]);
                    }
                }
            }
        }

        internal override void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
        {
            // At 0 the pre-update snapshot is shown, so the chart does not flash empty before the
            // animation starts.
            if (animationValue == 0)
            {
                //Draw old
                if(oldXS != null)
                {
                    DrawLines(engine, oldXS, oldYS);
                    DrawSymbols(series, pointIndex, isRotated, engine, oldXS, oldYS, true);
                }
                
                return;
            }
            if(animationValue == 1)
            {
                if (!isRemove)
                {
                    DrawLines(engine, xs, ys);                 
                    DrawSymbols(series, pointIndex, isRotated, engine, xs, ys);
                }
                return;
            }

            //Animation
            int length = animationStartXS.Length;
            double[] animationXs = new double[length];
            double[] animationYs = new double[length];
            for (int i = 0; i < length; i++)
            {
                animationXs[i] = animationStartXS[i] + (animationEndXS[i] - animationStartXS[i]) * animationValue;
                animationYs[i] = animationStartYS[i] + (animationEndYS[i] - animationStartYS[i]) * animationValue;
            }
            DrawLines(engine, animationXs, animationYs);            
            DrawSymbols(series, pointIndex, isRotated, engine, animationXs, animationYs, this.isDrawOldSymbols);
        }

        /// <summary>
        /// Series-level changes grow or shrink the whole line from the baseline. Point-level
        /// changes morph the old points into the new ones by index.
        /// </summary>
        internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
        {
            if(processType == AnimationProcessType.Update_Series)
            {
                PrepareSeriesUpdateAnimationStartEndStatus(eventArgs, isProcessSeries, isRotated, oldXS, oldYS, xs, ys,
                    out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
            else
            {
                PreparePointUpdateAnimationStartEndStatus(eventArgs, oldXS, oldYS, xs, ys,
                    out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
        }

        /// <summary>
        /// Aligns old and new arrays of different lengths so they can be interpolated index by
        /// index. Inserted points start collapsed onto the point at updateIndex; removed points end
        /// collapsed onto it.
        /// </summary>
        protected void PreparePointUpdateAnimationStartEndStatus(NotifyCollectionChangedEventArgs eventArgs,
            double[] oldXS, double[] oldYS, double[] newXS, double[] newYS,
            out double[] animationStartXS, out double[] animationStartYS, 
            out double[] animationEndXS, out double[] animationEndYS)
        {
            isDrawOldSymbols = false;
            // A series that had no points has no backed-up arrays.
            oldXS = oldXS ?? new double[0];
            oldYS = oldYS ?? new double[0];
            int updateIndex;
            if (eventArgs.Action == NotifyCollectionChangedAction.Remove)
            {
                isDrawOldSymbols = true;
                updateIndex = eventArgs.OldStartingIndex;
                // With no points left there is nothing to glide toward, so the old points stay put.
                if (this.xs.Length == 0)
                {
                    animationStartXS = oldXS;
                    animationStartYS = oldYS;
                    animationEndXS = oldXS;
                    animationEndYS = oldYS;
                    return;
                }
                // Removing the last item gives a starting index equal to the new length, so it is
                // clamped to the last valid new index.
                if (updateIndex == this.xs.Length)
                {
                    updateIndex = this.xs.Length - 1;
                }
            }
            else
            {
                updateIndex = eventArgs.NewStartingIndex;
                // Appending gives an index equal to the old length, so it is clamped to the last
                // old point, which becomes the anchor the new points grow from.
                if (this.oldXS != null && updateIndex == this.oldXS.Length)
                {
                    updateIndex = this.oldXS.Length - 1;
                }
            }
            // Subclasses map a data-point index into their own array space, such as a denser
            // spline array.
            updateIndex = GetStartIndex(updateIndex);

            int count = newXS.Length - oldXS.Length;
            if (oldXS.Length == 0 || newXS.Length == 0)
            {
                // With one side empty there is no point to grow from or collapse into, so the
                // non-empty side is held still.
                animationStartXS = animationEndXS = oldXS.Length == 0 ? newXS : oldXS;
                animationStartYS = animationEndYS = oldXS.Length == 0 ? newYS : oldYS;
            }
            else if (count > 0) // add
            {
                animationStartXS = new double[newXS.Length];
                animationStartYS = new double[newXS.Length];
                animationEndXS = newXS;
                animationEndYS = newYS;

                // Example: old length 5, new length 7, updateIndex 2. Indices 0 to 2 copy old
                // values, 3 and 4 start at old[2], and 5 and 6 start at old[3] and old[4].
                int end = updateIndex + count;
                for (int i = 0; i < newXS.Length; i++)
                {
                    if (i <= updateIndex)
                    {
                        animationStartXS[i] = oldXS[i];
                        animationStartYS[i] = oldYS[i];
                    }
                    else if (i < end)
                    {
                        animationStartXS[i] = oldXS[updateIndex];
                        animationStartYS[i] = oldYS[updateIndex];
                    }
                    else
                    {
                        animationStartXS[i] = oldXS[i - count];
                        animationStartYS[i] = oldYS[i - count];
                    }
                }
            }
            else if (count < 0) // remove
            {
                animationStartXS = oldXS;
                animationStartYS = oldYS;
                animationEndXS = new double[oldXS.Length];
                animationEndYS = new double[oldXS.Length];

                // This mirrors the add case. The animation runs over the old length, and the
                // removed indices glide to newXS[updateIndex] before disappearing at
                // animationValue 1.
                int end = updateIndex - count;
                for (int i = 0; i < oldXS.Length; i++)
                {
                    if (i <= updateIndex)
                    {
                        animationEndXS[i] = newXS[i];
                        animationEndYS[i] = newYS[i];
                    }
                    else if (i < end)
                    {
                        animationEndXS[i] = newXS[updateIndex];
                        animationEndYS[i] = newYS[updateIndex];
                    }
                    else
                    {
                        animationEndXS[i] = newXS[i + count];
                        animationEndYS[i] = newYS[i + count];
                    }
                }
            }
            else
            {
                animationStartXS = oldXS;
                animationStartYS = oldYS;
                animationEndXS = newXS;
                animationEndYS = newYS;
            }
        }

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
                        // Once the line has flattened to the baseline, nothing is drawn at the end
                        // of the animation.
                        isRemove = true;
                        break;
                    case NotifyCollectionChangedAction.Replace:
                    default:
                        PrepareSeriesUpdateAnimationStartEndStatus_Replace(oldXS, oldYS, xs, ys,
                            out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
                        break;
                }
            }
            else
            {
                PrepareSeriesUpdateAnimationStartEndStatus_Replace(oldXS, oldYS, xs, ys,
                            out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
        }

        /// <summary>
        /// If lengths differ, extra new points start from the last old point. An empty old array
        /// starts from the new values.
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
                animationStartXS = new double[xs.Length];
                animationStartYS = new double[xs.Length];
                for (int i = 0; i < xs.Length; i++)
                {
                    int index = i;
                    if (i >= oldXS.Length)
                    {
                        index = oldXS.Length - 1;
                    }
                    animationStartXS[i] = oldXS[index];
                    animationStartYS[i] = oldYS[index];
                }
            }

            animationEndXS = xs;
            animationEndYS = ys;
        }

        protected virtual int GetStartIndex(int startIndex)
        {
            return startIndex;
        }
        
        internal override void BackupData()
        {
            oldXS = this.xs;
            oldYS = this.ys;
            if (symbolsToDraw != null)
            {
                oldSymbolsToDraw = this.symbolsToDraw;
            }
        }
    }

    internal class SplineToDraw : LineToDraw
    {
        /// <summary>
        /// Dense interpolated curve used for the line itself. xs/ys still hold the data points used
        /// for the markers.
        /// </summary>
        internal double[] splineXS;
        internal double[] splineYS;
        private double[] oldSplineXS;
        private double[] oldSplineYS;
        internal SplineToDraw(double[] xs, double[] ys, double[] splineXS, double[] splineYS, _Style style) : base(xs, ys, style)
        {
            this.splineXS = splineXS;
            this.splineYS = splineYS;
        }

        internal override void Draw(IChartSeries series, int pointIndex, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0) return;
            if (animationValue == 1)
            {
                DrawLines(engine, splineXS, splineYS);
                DrawSymbols(series, pointIndex, isRotated, engine, xs, ys);
                return;
            }

            // animation
            double[] animationSplineXS;
            double[] animationSplineYS;
            GenerateAnimationLines(splineXS, splineYS, out animationSplineXS, out animationSplineYS, animationMode, isRotated);
            DrawLines(engine, animationSplineXS, animationSplineYS);

            double[] animationXS;
            double[] animationYS;
            GenerateAnimationLines(xs, ys, out animationXS, out animationYS, animationMode, isRotated);
            
            // Pins the last marker to the clipped spline tip, so the leading marker rides along
            // with the curve's edge.
            animationXS[animationXS.Length - 1] = animationSplineXS[animationSplineXS.Length - 1];
            animationYS[animationYS.Length - 1] = animationSplineYS[animationSplineYS.Length - 1];
            
            DrawSymbols(series, pointIndex, isRotated, engine, animationXS, animationYS);
        }

        internal override void DrawUpdate(IChartSeries series, int pointIndex, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0)
            {
                if (oldSplineXS != null)
                {
                    DrawLines(engine, oldSplineXS, oldSplineYS);

                    DrawSymbols(series, pointIndex, isRotated, engine, oldXS, oldYS, true); 
                }
                
                return;
            }
            if (animationValue == 1)
            {
                if (!isRemove)
                {
                    DrawLines(engine, splineXS, splineYS);
                    DrawSymbols(series, pointIndex, isRotated, engine, xs, ys);
                }
                return;
            }

            //Animation
            int length = animationStartXS.Length;
            double[] animationXs = new double[length];
            double[] animationYs = new double[length];
            for (int i = 0; i < length; i++)
            {
                animationXs[i] = animationStartXS[i] + (animationEndXS[i] - animationStartXS[i]) * animationValue;
                animationYs[i] = animationStartYS[i] + (animationEndYS[i] - animationStartYS[i]) * animationValue;
            }
            // Only the spline is interpolated here. The animation arrays are in spline space, so
            // markers are not drawn mid-animation.
            DrawLines(engine, animationXs, animationYs);            
        }

        internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw elementToDraw = null)
        {
            if (processType == AnimationProcessType.Update_Series)
            {
                PrepareSeriesUpdateAnimationStartEndStatus(eventArgs, isProcessSeries, isRotated, oldSplineXS, oldSplineYS, splineXS, splineYS,
                    out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
            else
            {
                PreparePointUpdateAnimationStartEndStatus(eventArgs, oldSplineXS, oldSplineYS, splineXS, splineYS,
                    out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
        }

        protected override int GetStartIndex(int startIndex)
        {
            // Scales a point index proportionally into the spline array. For example, index 3 of
            // 10 points with 100 spline points gives 30, using integer division.
            startIndex = startIndex * splineXS.Length / xs.Length;
            return startIndex;
        }

        internal override void BackupData()
        {
            base.BackupData();
            oldSplineXS = splineXS;
            oldSplineYS = splineYS;
        }
    }
}
