/*
 * Zooms a chart in response to pinch gestures, and declares the GestureMode enum that both
 * behaviors use. Attaching enables all manipulation modes on the chart and subscribes to a
 * C1ZoomHelper's start and delta events, and changing ZoomMode while attached rebuilds the helper.
 * Each delta first neutralizes the scale factor of any axis the mode excludes. PerformScale then
 * resizes every axis's visible range around the data point under the gesture origin, adds the
 * gesture's translation, clamps the result and updates scroll state and the axisXM/axisYM lists. A
 * FlexPie only has its Scale adjusted.
 */
using C1.UWP.Core;
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Chart.Interaction
{
    /// <summary>
    /// Specifies how the chart manipulability can be. The mode is specified by using the 
    /// <see cref="ZoomMode"/> property in the <see cref="T:ZoomBehavior"/> class.
    /// </summary>
    public enum GestureMode {
        /// <summary>
        /// Will not allow users to interact with the chart.
        /// </summary>
        None,
        /// <summary>
        /// Only allows interaction with the X axis. 
        /// </summary>
        X,
        /// <summary>
        /// Only allows interaction with the Y axis.
        /// </summary>
        Y,
        /// <summary>
        /// Allows interaction with both the X and Y axes.
        /// </summary>
        XY
    }

    /// <summary>
    /// Defines a behavior that implements the zooming functionality in the chart.
    /// </summary>
    public class ZoomBehavior : DependencyObject, IBehavior
    {
        /// <summary>
        /// Identifies the <see cref="ZoomMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyPropertyEx.Register<ZoomBehavior, GestureMode>(p => p.ZoomMode, GestureMode.XY, null,
                (s, o, n) => s.OnZoomModeChanged(o));

        /// <summary>
        /// Gets or sets the mode of the chart manipulability, which could be zooming only in the X axis, zooming only in the Y axis,
        /// zooming in both the X and Y axes, or no user interaction at all.
        /// </summary>
        public GestureMode ZoomMode
        {
            get { return (GestureMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Gesture origin relative to ParentChart, set when zooming starts; the zoom anchor and the
        /// pan shift are both measured from it.
        /// </summary>
        private Point _ptStart;
        private ChartBase ParentChart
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

        private C1ZoomHelper _zoomHelper;
        private C1TapHelper _tapHelper;
        private const double ScaleValue = 2.0;

        void IBehavior.OnAttach()
        {
            if (_zoomHelper == null)
            {
                // Allows every manipulation kind on the chart, including scaling, which UWP
                // reports only when ManipulationMode permits it.
                ParentChart.ManipulationMode = ManipulationModes.All;
                _zoomHelper = new C1ZoomHelper(ParentChart, false, true, true);
                _zoomHelper.ZoomStarted += HandleZoomStarted;
                _zoomHelper.ZoomDelta += HandleZoomDelta;
            }
        }

        void IBehavior.OnDetach()
        {
            if (_zoomHelper != null)
            {
                _zoomHelper.ZoomStarted -= HandleZoomStarted;
                _zoomHelper.ZoomDelta -= HandleZoomDelta;
                _zoomHelper.FinalizeHelper();
                _zoomHelper = null;
            }

            if (_tapHelper != null)
            {
                _tapHelper.FinalizeHelper();
                _tapHelper = null;
            }
        }

        private void CaculateScaleAndScrollPosition(ChartAxis axis)
        {
            axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
            axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (axis.actualMax - axis.actualMin));
            axis.DisplayedRange = axis.actualMax - axis.actualMin;
        }

        /// <summary>
        /// Inverting the gesture factors makes a pinch-out (factor above 1) narrow the visible
        /// range and a pinch-in widen it.
        /// </summary>
        private void PerformScale(double scaleX, double scaleY, Point pt, Point ht)
        {
            FlexChart flexChart = (FlexChart)ParentChart;
            scaleX = 1 / scaleX;
            scaleY = 1 / scaleY;

            var listAxis = ((IChart)ParentChart).GetAxes();

            Point end = new Point(ht.X + pt.X, ht.Y + pt.Y);
            Point ptData = flexChart.PointToData(ht);
            Point etData = flexChart.PointToData(end);
            flexChart.axisXM.Clear();
            flexChart.axisYM.Clear();

            for (int i = 0; i < listAxis.Count; i++)
            {
                ChartAxis caxis = (listAxis[i] as ChartAxis);
                caxis.IsGesture = true;
                double min = caxis.GetMin();
                double max = caxis.GetMax();

                double unit = (caxis.AxisType == AxisType.X) ? scaleX : scaleY;
                double dt = (caxis.AxisType == AxisType.X) ? ptData.X : ptData.Y;

                // Both ends scale toward the anchor dt, so dt keeps its relative position.
                // Example: min 0, max 100, dt 40 and scale 2 give unit 0.5, a = 70 and b = 20, a
                // 50-wide range with 40 still two-fifths of the way in.
                double a = dt + (max - dt) * unit;
                double b = dt - (dt - min) * unit;

                caxis.actualMin = Math.Max(b, caxis.InitMin);
                caxis.actualMax = Math.Min(a, caxis.InitMax);

                double change = caxis.AxisType == AxisType.X ? ptData.X - etData.X : ptData.Y - etData.Y;

                double init_min = caxis.InitMin;
                double init_max = caxis.InitMax;

                // The pan shift is added after the zoom, guarded by the pre-zoom min and max
                // against the Init bounds, so one gesture can both zoom and pan.
                if ((change <= 0 && (min + change) >= init_min) || (change >= 0 && (max + change) <= init_max))
                {
                    caxis.actualMin = Math.Max(caxis.actualMin + change, init_min);
                    caxis.actualMax = Math.Min(caxis.actualMax + change, init_max);
                }

                // When explicit Min and Max are set, they tighten the Init clamp on each side.
                if (!Double.IsNaN(caxis.Min) && caxis.actualMin < caxis.Min)
                {
                    caxis.actualMin = caxis.Min;
                }

                if (!Double.IsNaN(caxis.Max) && caxis.actualMax > caxis.Max)
                {
                    caxis.actualMax = caxis.Max;
                }

                // Same derivation as in TranslateBehavior; a visible range equal to the data range
                // makes the ScrollPosition denominator zero.
                CaculateScaleAndScrollPosition(caxis);

                //Keep axisX min/max to perform calculation for point or bubble chart.
                if (caxis.AxisType == AxisType.X && flexChart.axisXM.Count < 2 && !flexChart.Rotated)
                {
                    // Count < 2 stores only the first axis of each orientation, and Rotated swaps
                    // which list receives X-axis and Y-axis ranges.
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
        private void OnZoomModeChanged(GestureMode oldValue)
        {
            if (ParentChart != null)
            {
                var proxy = ((IBehavior)this);
                // Rebuilds the zoom helper; this is skipped before a chart is attached, because
                // OnAttach uses ParentChart.
                proxy.OnDetach();
                proxy.OnAttach();
            }

        }

        private void HandleZoomStarted(object sender, C1ZoomStartedEventArgs e)
        {
            _ptStart = e.GetPosition(ParentChart);
        }

        private void HandleZoomDelta(object sender, C1ZoomDeltaEventArgs e)
        {
            // For a FlexPie, Scale grows by the X factor's excess over 1, so a delta scale of 1.1
            // adds 0.1.
            if (sender is FlexChart)
            {
                double scaleX = e.DeltaScale.X;
                double scaleY = e.DeltaScale.Y;

                // XY keeps both factors as reported. None sets both to 1, so PerformScale keeps
                // the widths and only the translation shift can move the range.
                switch (ZoomMode)
                {
                    case GestureMode.X:
                        scaleY = 1;
                        break;
                    case GestureMode.Y:
                        scaleX = 1;
                        break;
                    case GestureMode.None:
                        scaleX = scaleY = 1;
                        break;
                }

                PerformScale(scaleX, scaleY, e.DeltaTranslation, _ptStart);
            }
            else if(sender is FlexPie)
            {
                ((FlexPie)ParentChart).Scale += (e.DeltaScale.X - 1);
            }
        }
    }
}
