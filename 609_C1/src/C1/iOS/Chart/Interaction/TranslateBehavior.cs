/*
 * Pans a chart in response to drag gestures. Attaching creates a C1DragHelper whose flags follow
 * TranslationMode. Its drag-start event stores the gesture origin, and each drag-delta event
 * drives the pan. For a FlexChart, each delta is converted to data units and shifts every axis's
 * visible range within its initial bounds and any explicit Min and Max. For a FlexPie, the pie
 * moves by the pixel offset. After each chart move the axis Scale, ScrollPosition and
 * DisplayedRange are recomputed, the first moved X and Y ranges go to axisXM and axisYM, and
 * changing TranslationMode while attached rebuilds the helper.
 */
using System;
using System.Linq;
using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Interaction

{    /// <summary>
     /// Defines a pan behavior extension that enables panning for chart.
     /// </summary>
    public class TranslateBehavior:IDependencyObject, IBehavior
    {
        /// <summary>
        /// Gesture start point in chart coordinates, set on each drag start and used by every later
        /// delta of that drag as the origin for converting to data units.
        /// </summary>
        private CGPoint _ptStart;
        /// <summary>
        /// Non-null only while attached; the null check in OnAttach relies on it to avoid creating
        /// and subscribing a second helper.
        /// </summary>
        private C1DragHelper _dragHelper;
        #region public

        /// <summary>
        /// Identifies the <see cref="TranslationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TranslationModeProperty =
            DependencyPropertyEx.Register<TranslateBehavior, GestureMode>(p => p.TranslationMode, GestureMode.XY, null,
                                                            (s, o, n) => s.OnTranslationModeChanged(o));

        /// <summary>
        /// Gets or sets the translation mode to enable horizontal and(or) vertical panning.
        /// </summary>
        public GestureMode TranslationMode
        {
            get { return (GestureMode)GetValue(TranslationModeProperty); }
            set { SetValue(TranslationModeProperty, value); }
        }
        #endregion

        #region private
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        internal ChartBase ParentChart { get; set; }
       
        #endregion
        #region Implements
        IChartBase IBehavior.Chart
        {
            get
            {
                return ParentChart;
            }
            set
            {
                // Any chart that is not a ChartBase leaves ParentChart null.
                ParentChart = value as ChartBase;
            }
        }

        void IBehavior.OnAttach()
        {
            if (_dragHelper == null)
            {
                // GestureMode.None still gets a full XY helper; panning for None is suppressed
                // later in HandleDragDelta, and only for FlexChart senders.
                switch (TranslationMode)
                {
                    case GestureMode.X:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.TranslateX | C1DragHelperMode.Inertia | C1DragHelperMode.TranslateRailX);
                        break;
                    case GestureMode.Y:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.TranslateY | C1DragHelperMode.Inertia | C1DragHelperMode.TranslateRailY);
                        break;
                    case GestureMode.None:
                    case GestureMode.XY:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperMode.TranslateXY | C1DragHelperMode.Inertia | C1DragHelperMode.TranslateRailX | C1DragHelperMode.TranslateRailY);
                        break;
                }
                // Handlers are subscribed only when a new helper is created, so each helper gets
                // them once.
                _dragHelper.DragStarted += HandleDragStarted;
                _dragHelper.DragDelta += HandleDragDelta;
            }
        }

        void IBehavior.OnDetach()
        {
            if (_dragHelper != null)
            {
                _dragHelper.DragStarted -=HandleDragStarted;
                _dragHelper.DragDelta -= HandleDragDelta;
                // Handlers are removed before the helper is finalized and dropped, so a later
                // OnAttach starts from a fresh helper.
                _dragHelper.FinalizeHelper();
                _dragHelper = null;
            }
        }
        #endregion 
       
        /// <summary>
        /// Decides whether an axis may move by delta. The bounds are the explicit Min and Max where
        /// set, otherwise the data extent (_actualDataMin, _actualDataMax). With both unset it is
        /// true whenever the visible range is narrower than the data on either side. With a bound
        /// set it is true when the range is strictly inside both bounds, touches the lower bound
        /// with delta &gt; 0, or touches the upper bound with delta &lt; 0. For example, with Min
        /// 0, data max 100 and visible 0..50, delta 5 passes and delta -5 fails. Every other case
        /// returns false.
        /// </summary>
        private bool CanDrag(ChartAxis axis, double delta)
        {
            if (double.IsNaN(axis.Min) && double.IsNaN(axis.Max))
            {
                if (axis.actualMin > axis._actualDataMin || axis.actualMax < axis._actualDataMax)
                {
                    return true;
                }
            }
            if (!(double.IsNaN(axis.Min) && double.IsNaN(axis.Max)))
            {
                if (!double.IsNaN(axis.Min) && double.IsNaN(axis.Max))
                {
                    if (axis.actualMin > axis.Min || axis.actualMax < axis._actualDataMax)
                    {
                        if((axis.actualMin > axis.Min && axis.actualMax < axis._actualDataMax) || 
                            (axis.actualMin == axis.Min && delta > 0 ) || (axis.actualMax == axis._actualDataMax && delta < 0))
                        {
                            return true;
                        }
                        
                    }
                    else
                    {
                        return false;
                    }

                }
                else if (double.IsNaN(axis.Min) && !double.IsNaN(axis.Max))
                {
                    if (axis.actualMin > axis._actualDataMin || axis.actualMax < axis.Max)
                    {
                        if ((axis.actualMin > axis._actualDataMin && axis.actualMax < axis.Max) ||
                            (axis.actualMin == axis._actualDataMin && delta > 0) || (axis.actualMax == axis.Max && delta < 0))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
                else if (axis.actualMin > axis.Min || axis.actualMax < axis.Max)
                {
                    if ((axis.actualMin > axis.Min && axis.actualMax < axis.Max) ||
                        (axis.actualMin == axis.Min && delta > 0) || (axis.actualMax == axis.Max && delta < 0))
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Derives the axis view state from the visible range. Scale is visible span over data
        /// span, ScrollPosition is the offset through the slack between the two, and DisplayedRange
        /// is the visible span. For data 0..100 and visible 20..60 this gives Scale 0.4,
        /// ScrollPosition 20/60 ≈ 0.33 and DisplayedRange 40. When the spans are equal the
        /// ScrollPosition divisor is zero, which in double arithmetic yields NaN or infinity rather
        /// than throwing.
        /// </summary>
        private void CaculateScaleAndScrollPosition(ChartAxis axis)
        {
            axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
            axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / ((axis._actualDataMax - axis._actualDataMin) - (axis.actualMax - axis.actualMin));
            axis.DisplayedRange = (axis.actualMax - axis.actualMin);
        }

        /// <summary>
        /// pt is the offset reported by the drag helper and ht the drag start point; both are in
        /// chart coordinates and are mapped to data space before being compared.
        /// </summary>
        internal void PerformTranslation(CGPoint pt,CGPoint ht)
        {
            var chart = (FlexChart)ParentChart;
            var axes = ((IChart)ParentChart).GetAxes();
            // The range lists are emptied first so they hold only this call's ranges; the Count <
            // 2 checks below then keep just the first axis of each kind that moved.
            chart.axisXM.Clear();
            chart.axisYM.Clear();
            var htNew = new CGPoint(ht.X + pt.X, ht.Y + pt.Y);
            var ptStart = chart.PointToData(ht);
            var ptEnd = chart.PointToData(htNew);
            for (int i = 0; i < axes.Count; i++)
            {   
                var curChartAxis = axes[i] as ChartAxis;
                // Every axis is flagged as under gesture, including ones that end up not moving.
                curChartAxis.IsGesture = true;
                var min = ((IChartAxis)curChartAxis).GetMin();
                var max = ((IChartAxis)curChartAxis).GetMax();
                // delta is the data distance from the moved point back to the start, so the window
                // moves opposite the finger. Dragging toward larger data X gives a negative delta
                // and lowers min and max, so the content follows the finger.
                var delta = (curChartAxis.AxisType == AxisType.X ? ptStart.X - ptEnd.X : ptStart.Y - ptEnd.Y);
                if (CanDrag(curChartAxis, delta))
                {
                    var dataMin = curChartAxis.InitMin;
                    var dataMax = curChartAxis.InitMax;
                    // A step is applied only when the shifted edge on the side of motion stays
                    // within InitMin/InitMax; otherwise the whole step is dropped rather than
                    // shortened. With InitMin 0, min 2 and delta -5, min + delta is -3, so this
                    // event leaves the axis unchanged.
                    if(((delta <= 0) && ((min + delta) >= dataMin)) ||
                        ((delta >= 0) && ((max + delta) <= dataMax)))
                    {
                        curChartAxis.actualMin = Math.Max(min + delta, dataMin);
                        curChartAxis.actualMax = Math.Min(max + delta, dataMax);
                        // Explicit Min and Max override the initial bounds, pulling the edges back
                        // inside them.
                        if (!double.IsNaN(curChartAxis.Min) && curChartAxis.actualMin < curChartAxis.Min)
                        {
                            curChartAxis.actualMin = curChartAxis.Min;
                        }
                        if (!double.IsNaN(curChartAxis.Max) && curChartAxis.actualMax > curChartAxis.Max)
                        {
                            curChartAxis.actualMax = curChartAxis.Max;
                        }
                        CaculateScaleAndScrollPosition(curChartAxis);
                        // When Rotated, the lists are swapped: X-axis ranges go to axisYM and
                        // Y-axis ranges to axisXM.
                        if (((curChartAxis.AxisType == AxisType.X) && (chart.axisXM.Count < 2)) &&
                            (!chart.Rotated))
                        {
                            chart.axisXM.Add(curChartAxis.actualMin);
                            chart.axisXM.Add(curChartAxis.actualMax);
                        }
                        if (((curChartAxis.AxisType == AxisType.Y) && (chart.axisYM.Count < 2)) && (!chart.Rotated))
                        {
                            chart.axisYM.Add(curChartAxis.actualMin);
                            chart.axisYM.Add(curChartAxis.actualMax);
                        }
                        if (((curChartAxis.AxisType == AxisType.X) && (chart.axisYM.Count < 2)) && (chart.Rotated))
                        {
                            chart.axisYM.Add(curChartAxis.actualMin);
                            chart.axisYM.Add(curChartAxis.actualMax);
                        }
                        if (((curChartAxis.AxisType == AxisType.Y) && (chart.axisXM.Count < 2)) && (chart.Rotated))
                        {
                            chart.axisXM.Add(curChartAxis.actualMin);
                            chart.axisXM.Add(curChartAxis.actualMax);
                        }	
                    }
                }
            }
        }

        private void OnTranslationModeChanged(GestureMode oldValue)
        {
             // Rebuilds only when attached, so the new mode's helper flags take effect; before
             // attachment, OnAttach reads the mode itself.
             if (ParentChart != null)
            {
                var self = this as IBehavior;
                self.OnDetach();
                self.OnAttach();
            }
        }
        private void HandleDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Position is taken relative to the chart so it can be passed to PointToData.
            _ptStart = e.GetPosition(ParentChart);
        }
        private void HandleDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (sender is FlexChart)
            {
                if (TranslationMode == GestureMode.None)
                {
                    return;
                }
                // The stored drag start, not the latest touch position, is passed as the origin.
                PerformTranslation(e.DeltaTranslation, _ptStart);
            }
            else if (sender is FlexPie)
            {
                ((FlexPie)ParentChart).TranslationX += e.DeltaTranslation.X;
                ((FlexPie)ParentChart).TranslationY += e.DeltaTranslation.Y;

            }
        }
    }
}
