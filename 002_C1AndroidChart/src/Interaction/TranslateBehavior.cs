// The chart's pan behaviour. No Android part holds it: written from its caller (the Xamarin.Forms renderer 192 adds
// one to the chart's Behaviors for a Forms TranslateBehavior) after the iOS chart's (609), over the core's drag helper.
using System;
using C1.Android.Core;

namespace C1.Android.Chart.Interaction
{
    /// <summary>
    /// Pans a FlexChart by dragging: each move shifts every axis by the data distance the finger went, as long as the
    /// shown range stays within the axis' first range and its Min/Max. A FlexPie is moved instead.
    /// </summary>
    public class TranslateBehavior : IBehavior
    {
        private C1DragHelper _dragHelper;
        private C1Point _ptStart;

        internal ChartBase ParentChart { get; set; }

        IChartBase IBehavior.Chart
        {
            get => ParentChart;
            set => ParentChart = value as ChartBase;
        }

        void IBehavior.OnAttach()
        {
            if (_dragHelper == null)
            {
                _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.Translate);
                _dragHelper.DragStarted += HandleDragStarted;
                _dragHelper.DragDelta += HandleDragDelta;
            }
        }

        void IBehavior.OnDetach()
        {
            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -= HandleDragStarted;
                _dragHelper.DragDelta -= HandleDragDelta;
                _dragHelper.FinalizeHelper();
                _dragHelper = null;
            }
        }

        private void HandleDragStarted(object sender, C1DragStartedEventArgs e)
        {
            _ptStart = e.GetPosition(ParentChart);
        }

        private void HandleDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // two fingers pinch (the zoom behaviour's), one pans
            if (e.OriginalEventArgs.Event.PointerCount > 1)
                return;
            if (ParentChart is FlexChart chart)
                PerformTranslation(chart, e.DeltaTranslation, _ptStart);
            else if (ParentChart is FlexPie pie)
            {
                pie.TranslationX += e.DeltaTranslation.X;
                pie.TranslationY += e.DeltaTranslation.Y;
            }
        }

        /// <summary>
        /// Shifts each axis by the data distance between the drag's start and that point moved by delta (the view
        /// moves against the finger), recording the first X and Y ranges for the next layout as the zoom does.
        /// </summary>
        internal static void PerformTranslation(FlexChart chart, C1Point delta, C1Point start)
        {
            var from = chart.PointToData(start);
            var to = chart.PointToData(new C1Point(start.X + delta.X, start.Y + delta.Y));
            chart.axisXM.Clear();
            chart.axisYM.Clear();
            foreach (ChartAxis axis in ((IChart)chart).GetAxes())
            {
                axis.IsGesture = true;
                double min = ((IChartAxis)axis).GetMin(), max = ((IChartAxis)axis).GetMax();
                double shift = axis.AxisType == AxisType.X ? from.X - to.X : from.Y - to.Y;
                double lo = double.IsNaN(axis.Min) ? axis.InitMin : Math.Max(axis.Min, axis.InitMin);
                double hi = double.IsNaN(axis.Max) ? axis.InitMax : Math.Min(axis.Max, axis.InitMax);
                if (min + shift < lo || max + shift > hi)
                    continue;
                axis.actualMin = min + shift;
                axis.actualMax = max + shift;
                ZoomBehavior.CaculateScaleAndScrollPosition(axis);
                // on a rotated chart the X axis runs up the screen, so its range goes to the vertical record
                var record = (axis.AxisType == AxisType.X) != chart.Rotated ? chart.axisXM : chart.axisYM;
                if (record.Count < 2)
                {
                    record.Add(axis.actualMin);
                    record.Add(axis.actualMax);
                }
            }
        }
    }
}
