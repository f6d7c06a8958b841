/*
 * Draws a smoothed line: splineXS and splineYS hold the dense curve that is stroked, while the
 * inherited xs and ys hold the data points where markers go. It reuses LineToDraw's animation
 * helpers but runs the update mappings on the curve arrays. Because of that, GetStartIndex must
 * turn a data index into a curve index. BackupData saves both sets so the old curve and the old
 * markers can be shown together.
 */
using System.Collections.Specialized;
using C1.Android.Core;

namespace C1.Android.Chart
{
    internal class SplineToDraw : LineToDraw
    {
        internal double[] splineXS;
        internal double[] splineYS;
        private double[] oldSplineXS, oldSplineYS;

        internal SplineToDraw(double[] xs, double[] ys, double[] splineXS, double[] splineYS, _Style style) : base(xs, ys, style)
        {
            this.splineXS = splineXS;
            this.splineYS = splineYS;
        }

        internal override void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0)
                return;

            if (animationValue == 1)
            {
                DrawLines(engine, splineXS, splineYS);
                DrawSymbols(series, isRotated, engine, xs, ys);
                return;
            }

            double[] newSplineXS;
            double[] newSplineYS;
            GenerateAnimationLines(splineXS, splineYS, out newSplineXS, out newSplineYS, animationMode, isRotated);
            // Skip the stroke when the reveal has kept no curve points yet.
            if (newSplineXS.Length != 0 && newSplineYS.Length != 0)
                DrawLines(engine, newSplineXS, newSplineYS);

            double[] newXS;
            double[] newYS;
            // The reveal is computed separately for the data points. The last kept marker is then
            // moved to the last point of the animated curve, so it sits on the drawn line.
            GenerateAnimationLines(xs, ys, out newXS, out newYS, animationMode, isRotated);
            if (newXS.Length != 0 && newYS.Length != 0)
            {
                newXS[newXS.Length - 1] = newSplineXS[newSplineXS.Length - 1];
                newYS[newYS.Length - 1] = newSplineYS[newSplineYS.Length - 1];
                DrawSymbols(series, isRotated, engine, newXS, newYS);
            }
        }

        /// <summary>
        /// In-between frames draw only the interpolated curve; markers reappear at the final frame.
        /// </summary>
        internal override void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
        {
            if (animationValue == 0)
            {
                if (oldSplineXS != null)
                {
                    DrawLines(engine, oldSplineXS, oldSplineYS);
                    DrawSymbols(series, isRotated, engine, oldXS, oldYS, true);
                }
                return;
            }

            if (animationValue == 1)
            {
                if (!isRemove)
                {
                    DrawLines(engine, splineXS, splineYS);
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
        }

        /// <summary>
        /// Both the point and series mappings run on the curve arrays rather than on the data
        /// arrays.
        /// </summary>
        internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs,
            AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw elementToDraw = null)
        {
            if (processType == AnimationProcessType.Update_Series)
            {
                PrepareSeriesUpdateAnimationStartEndStatus(eventArgs, isProcessSeries, isRotated, oldSplineXS, oldSplineYS, splineXS, splineYS,
                    out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
            else
            {
                PreparePointUpdateAnimationStartEndStatus(eventArgs, oldSplineXS, oldSplineYS, splineXS, splineYS, out animationStartXS, out animationStartYS, out animationEndXS, out animationEndYS);
            }
        }

        /// <summary>
        /// Scales a data index to the matching curve index by proportion, using integer division.
        /// For example, 10 data points and 100 curve points map index 4 to 4 × 100 / 10 = 40.
        /// </summary>
        protected override int GetStartIndex(int startIndex)
        {
            startIndex = startIndex * splineXS.Length / xs.Length;
            return startIndex;
        }

        /// <summary>
        /// Also saves the curve arrays, by reference, alongside the base data.
        /// </summary>
        internal override void BackupData()
        {
            base.BackupData();
            this.oldSplineXS = this.splineXS;
            this.oldSplineYS = this.splineYS;
        }
    }
}
