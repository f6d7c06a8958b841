/*
 * Pans a chart in response to drag gestures. Attaching creates a C1DragHelper whose direction
 * constraint follows TranslationMode, and changing the mode while attached rebuilds that helper.
 * The start event stores the gesture origin in _ptStart. Each delta maps that origin and the
 * origin plus the translation into data space, shifts every axis's visible range by the difference
 * within its bounds, and refreshes that axis's scroll state. The ranges are also copied into the
 * chart's axisXM and axisYM lists, while a FlexPie is simply offset by the raw pixel delta.
 */
using C1.UWP.Core;
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Chart.Interaction
{
    /// <summary>
    /// Defines a behavior that implements the translation functionality in the chart.
    /// </summary>
    public class TranslateBehavior : DependencyObject, IBehavior
    {
        /// <summary>
        /// Identifies the <see cref="TranslationMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TranslationModeProperty =
            DependencyPropertyEx.Register<TranslateBehavior, GestureMode>(p => p.TranslationMode, GestureMode.XY, null,
                (s, o, n) => s.OnTranslationModeChanged(o));

        /// <summary>
        /// Gets or sets the mode of translation.
        /// </summary>
        /// <value>The mode of translation.</value>
        public GestureMode TranslationMode
        {
            get { return (GestureMode)GetValue(TranslationModeProperty); }
            set { SetValue(TranslationModeProperty, value); }
        }

        /// <summary>
        /// Pointer position, relative to ParentChart, where the current drag began; every delta
        /// translation is measured from this fixed origin.
        /// </summary>
        private Point _ptStart;

        internal ChartBase ParentChart
        {
            get;
            set;
        }

        IChartBase IBehavior.Chart
        {
            get
            {
                return ParentChart;
            }
            set
            {
                ParentChart = value as ChartBase;
            }
        }

        private C1DragHelper _dragHelper;

        void IBehavior.OnAttach()
        {
            // The null check stops repeated attaches from creating a second helper and subscribing
            // the handlers twice. None still gets an unconstrained touch helper, and
            // HandleDragDelta then ignores its deltas for a FlexChart.
            if (_dragHelper == null)
            {
                switch (TranslationMode)
                {
                    case GestureMode.X:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperModeEx.TouchHorizontal);
                        break;
                    case GestureMode.Y:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperModeEx.TouchVertical);
                        break;
                    case GestureMode.None:
                    case GestureMode.XY:
                        _dragHelper = new C1DragHelper(ParentChart, C1DragHelperModeEx.Touch);
                        break;
                }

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

        /// <summary>
        /// Decides whether the axis may move by delta data units; an unset (NaN) Min or Max falls
        /// back to the data extreme on that side. If there is room on either side, the move is
        /// allowed when the range lies strictly inside both limits, or sits on the lower limit with
        /// delta &gt; 0, or on the upper limit with delta &lt; 0. Example: Min 10, data max 100,
        /// visible 10..50 allows delta 5 but refuses delta -5.
        /// </summary>
        private bool CanDrag(ChartAxis axis, double delta)
        {
            if (Double.IsNaN(axis.Min) && Double.IsNaN(axis.Max))
            {
                //NaN, NaN
                if (axis.actualMin > axis._actualDataMin || axis.actualMax < axis._actualDataMax)
                {   //move both sides.
                    // With neither limit set, room on either side allows the move in any
                    // direction; PerformTranslation's clamping then bounds the result.
                    return true;
                }
            }

            if (!(Double.IsNaN(axis.Min) && Double.IsNaN(axis.Max)))
            {
                if (!Double.IsNaN(axis.Min) && Double.IsNaN(axis.Max))
                {
                    //10, NaN
                    if (axis.actualMin > axis.Min || axis.actualMax < axis._actualDataMax)
                    {
                        if ((axis.actualMin > axis.Min && axis.actualMax < axis._actualDataMax)
                            || (axis.actualMin == axis.Min && delta > 0)
                            || (axis.actualMax == axis._actualDataMax && delta < 0))
                        {
                            return true;
                        }

                        return false;
                    }
                }
                else if (Double.IsNaN(axis.Min) && !Double.IsNaN(axis.Max))
                {
                    //NaN, 10
                    if (axis.actualMin > axis._actualDataMin || axis.actualMax < axis.Max)
                    {
                        if ((axis.actualMin > axis._actualDataMin && axis.actualMax < axis.Max)
                            || (axis.actualMin == axis._actualDataMin && delta > 0)
                            || (axis.actualMax == axis.Max && delta < 0))
                        {
                            return true;
                        }

                        return false;
                    }
                }
                else
                {
                    //10, 20
                    if (axis.actualMin > axis.Min || axis.actualMax < axis.Max)
                    {
                        if ((axis.actualMin > axis.Min && axis.actualMax < axis.Max)
                            || (axis.actualMin == axis.Min && delta > 0)
                            || (axis.actualMax == axis.Max && delta < 0))
                        {
                            return true;
                        }

                        return false;
                    }
                }
            }
            // Reached when neither side has room, for example when the visible range already spans
            // both limits.
            return false;
        }

        /// <summary>
        /// Scale is the visible width over the data width, and ScrollPosition is the lower offset
        /// over the slack width. Example: data 0..100 and visible 20..60 give Scale 0.4,
        /// ScrollPosition 20/60 ≈ 0.33 and DisplayedRange 40. A visible range equal to the data
        /// range makes the slack zero, so ScrollPosition becomes NaN or infinite.
        /// </summary>
        private void CaculateScaleAndScrollPosition(ChartAxis axis)
        {
            axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
            axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (axis.actualMax - axis.actualMin));
            axis.DisplayedRange = axis.actualMax - axis.actualMin;
        }

        /// <summary>
        /// pt is the drag translation in pixels and ht is the drag start; both are mapped to data
        /// space so each axis shifts in its own units.
        /// </summary>
        internal void PerformTranslation(Point pt, Point ht)
        {
            FlexChart flexChart = (FlexChart)ParentChart;

            var listAxis = ((IChart)ParentChart).GetAxes();

            flexChart.axisXM.Clear();
            flexChart.axisYM.Clear();

            Point end = new Point(ht.X + pt.X, ht.Y + pt.Y);
            Point st = flexChart.PointToData(ht);
            Point et = flexChart.PointToData(end);

            for (int i = 0; i < listAxis.Count; i++)
            {
                ChartAxis caxis = (listAxis[i] as ChartAxis);
                caxis.IsGesture = true;

                double min = caxis.GetMin();
                double max = caxis.GetMax();

                // change is start minus end in data units. If the start maps to 40 and the end to
                // 45, change is -5 and the range moves down by 5.
                double change = caxis.AxisType == AxisType.X ? st.X - et.X : st.Y - et.Y;

                if (CanDrag(caxis, change))
                {
                    double init_min = caxis.InitMin;
                    double init_max = caxis.InitMax;

                    // The shift happens only if the edge on the side of travel stays within
                    // InitMin or InitMax. Example: min 3, change -5 and InitMin 0 fail both tests,
                    // so the axis stays put.
                    if ((change <= 0 && (min + change) >= init_min) || (change >= 0 && (max + change) <= init_max))
                    {
                        // Clamping to the Init bounds and then to any explicit Min/Max keeps the
                        // range inside both limits.
                        caxis.actualMin = Math.Max(min + change, init_min);
                        caxis.actualMax = Math.Min(max + change, init_max);

                        if (!Double.IsNaN(caxis.Min) && caxis.actualMin < caxis.Min)
                        {
                            caxis.actualMin = caxis.Min;
                        }

                        if (!Double.IsNaN(caxis.Max) && caxis.actualMax > caxis.Max)
                        {
                            caxis.actualMax = caxis.Max;
                        }

                        CaculateScaleAndScrollPosition(caxis);

                        //Keep axisX min/max to perform calculation for point or bubble chart.
                        if (caxis.AxisType == AxisType.X && flexChart.axisXM.Count < 2 && !flexChart.Rotated)
                        {
                            // The Count < 2 checks record only the first axis of each orientation.
                            // When Rotated is set, X-axis ranges go to axisYM and Y-axis ranges go
                            // to axisXM.
                            flexChart.axisXM.Add(caxis.actualMin);
                            flexChart.axisXM.Add(caxis.actualMax);
                        }

                        if (caxis.AxisType == AxisType.Y && flexChart.axisYM.Count < 2 && !flexChart.Rotated)
                        {
                            flexChart.axisYM.Add(caxis.actualMin);
                            flexChart.axisYM.Add(caxis.actualMax);
                        }

                        if (caxis.AxisType == AxisType.X && flexChart.axisYM.Count < 2 && flexChart.Rotated)
                        {
                            flexChart.axisYM.Add(caxis.actualMin);
                            flexChart.axisYM.Add(caxis.actualMax);
                        }

                        if (caxis.AxisType == AxisType.Y && flexChart.axisXM.Count < 2 && flexChart.Rotated)
                        {
                            flexChart.axisXM.Add(caxis.actualMin);
                            flexChart.axisXM.Add(caxis.actualMax);
                        }
                    }
                }
            }
        }

        private void OnTranslationModeChanged(GestureMode oldValue)
        {
            if (ParentChart != null)
            {
                var proxy = ((IBehavior)this);
                // Detaching and then attaching rebuilds the helper so the new constraint applies.
                // This is skipped until a chart is attached, because OnAttach needs ParentChart.
                proxy.OnDetach();
                proxy.OnAttach();
            }
        }

        private void HandleDragStarted(object sender, C1DragStartedEventArgs e)
        {
            _ptStart = e.GetPosition(ParentChart);
        }

        private void HandleDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // A FlexPie instead gets the raw pixel delta added to TranslationX/Y, with no mode
            // check or bounds.
            if (sender is FlexChart)
            {
                if (TranslationMode == GestureMode.None)
                    return;

                ManipulationDeltaRoutedEventArgs args = e.OriginalEventArgs as ManipulationDeltaRoutedEventArgs;
                // Only manipulation deltas with no pinch scaling pan the chart. Other event-args
                // types make args null and are ignored.
                if (args != null && args.Delta.Scale == 1.0f)
                {
                    PerformTranslation(e.DeltaTranslation, _ptStart);
                }
            }
            else if (sender is FlexPie)
            {
                ((FlexPie)ParentChart).TranslationX += e.DeltaTranslation.X;
                ((FlexPie)ParentChart).TranslationY += e.DeltaTranslation.Y;
            }
        }
    }
}
