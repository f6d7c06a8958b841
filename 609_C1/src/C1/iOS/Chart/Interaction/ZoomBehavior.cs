/*
 * Zooms a chart in response to pinch gestures. Attaching creates a C1ZoomHelper whose start event
 * records the gesture point and whose delta events feed the scale and offset into the zoom. For a
 * FlexChart, ZoomMode masks the X or Y scale. Each axis range is then scaled about the data value
 * under the start point, shifted by the gesture offset and clamped to its initial and explicit
 * bounds. Its Scale, ScrollPosition and DisplayedRange are recomputed, and the first X and Y
 * ranges are written to axisXM and axisYM. For a FlexPie the scale change is added to the pie's
 * Scale, and changing ZoomMode while attached re-creates the helper.
 */
using System;
using System.Linq;
using CoreGraphics;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Interaction

{    /// <summary>
     /// Defines a zoom behavior extension that enables zooming for <see cref="FlexChart"/> or pinch for <see cref="FlexPie"/>.
     /// </summary>
    public class ZoomBehavior:IDependencyObject, IBehavior
    {
        #region public
        
        /// <summary>
        /// Identifies the <see cref="ZoomMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyPropertyEx.Register<ZoomBehavior, GestureMode>(p => p.ZoomMode, GestureMode.XY, null,
                                                            (s, o, n) => s.OnZoomModeChanged(o));

        /// <summary>
        /// Gets or sets the zoom mode to enable horizontal zoom and(or) vertical zoom.
        /// </summary>
        public GestureMode ZoomMode
        {
            get { return (GestureMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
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

        private ChartBase ParentChart { get; set; }

        /// <summary>
        /// Pinch start point in chart coordinates; it is both the zoom focus and the origin for the
        /// pan offset.
        /// </summary>
        CGPoint _ptStart;
        C1ZoomHelper _zoomHelper;
        const double ScaleValue = 2;
        C1TapHelper _tapHelper;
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
                ParentChart = value as ChartBase;
            }
        }

        void IBehavior.OnAttach()
        {
            if (_zoomHelper == null)
            {
               
                // The helper is built the same way for every ZoomMode; the mode is applied per
                // event in HandleZoomDelta.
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
        #endregion


        /// <summary>
        /// Same derivation as in panning: Scale is visible over data span, ScrollPosition the
        /// offset through the remaining slack, and DisplayedRange the visible span. A zero divisor
        /// when the spans match gives NaN or infinity.
        /// </summary>
        private void CaculateScaleAndScrollPosition(ChartAxis axis)
        {
            axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
            axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / ((axis._actualDataMax - axis._actualDataMin) - (axis.actualMax - axis.actualMin));
            axis.DisplayedRange = (axis.actualMax - axis.actualMin);
        }

        void PerformScale(double scaleX, double scaleY, CGPoint pt,CGPoint ht)
        {
            var chart = (FlexChart)ParentChart;
            // The gesture scale is inverted because the visible range shrinks as the fingers
            // spread: a DeltaScale of 2 halves the span.
            scaleX = 1/scaleX;
            scaleY = 1/scaleY;
            var axes = ((IChart)ParentChart).GetAxes();
            var htNew = new CGPoint(ht.X+pt.X,ht.Y+pt.Y);
            var ptStart = chart.PointToData(ht);
            var ptEnd = chart.PointToData(htNew);
            chart.axisXM.Clear();
            chart.axisYM.Clear();
            for (int i = 0; i < axes.Count; i++)
            {
                var curChartAxis = axes[i] as ChartAxis;
                curChartAxis.IsGesture = true;
                var min = ((IChartAxis)curChartAxis).GetMin();
                var max = ((IChartAxis)curChartAxis).GetMax();
                var scale = curChartAxis.AxisType == AxisType.X ? scaleX : scaleY;
                var focuse = (curChartAxis.AxisType == AxisType.X ? ptStart.X : ptStart.Y);
                // Each edge's distance from the focus is scaled, so the focus keeps its data
                // value. For range 0..100, focus 40 and scale 0.5, max1 = 40 + 60*0.5 = 70 and
                // min1 = 40 - 40*0.5 = 20.
                var max1 = focuse + ((max - focuse)*scale);
                var min1 = focuse - ((focuse - min)*scale);
                // Zooming out is capped at InitMin and InitMax.
                curChartAxis.actualMin = Math.Max(min1, curChartAxis.InitMin);
                curChartAxis.actualMax = Math.Min(max1, curChartAxis.InitMax);
                var delta = (curChartAxis.AxisType == AxisType.X ? ptStart.X- ptEnd.X : ptStart.Y - ptEnd.Y);
                var dataMin = curChartAxis.InitMin;
                var dataMax = curChartAxis.InitMax;
                // The pan test uses the pre-zoom min and max, but the shift is applied to the
                // zoomed edges. As in panning, a step that would leave the initial bounds is
                // skipped whole.
                if (((delta <= 0) && ((min + delta) >= dataMin)) ||
                    ((delta >= 0) && ((max + delta) <= dataMax)))
                {
                    curChartAxis.actualMin =Math.Max(curChartAxis.actualMin + delta, dataMin);
                    curChartAxis.actualMax = Math.Min(curChartAxis.actualMax + delta, dataMax);
                }	
                // Explicit Min and Max are applied last, after both zoom and pan.
                if (!double.IsNaN( curChartAxis.Min) && curChartAxis.actualMin < curChartAxis.Min)
                {
                    curChartAxis.actualMin = curChartAxis.Min;
                }
                if (!double.IsNaN( curChartAxis.Max) && curChartAxis.actualMax > curChartAxis.Max)
                {
                    curChartAxis.actualMax = curChartAxis.Max;
                }
                CaculateScaleAndScrollPosition(curChartAxis);
                // Same list rule as panning: the first axis of each kind fills the list, and
                // Rotated swaps which list receives X and Y.
                if(((curChartAxis.AxisType == AxisType.X) && (chart.axisXM.Count < 2)) && (!chart.Rotated))
                {
                    chart.axisXM.Add(curChartAxis.actualMin);
                    chart.axisXM.Add(curChartAxis.actualMax);
                }
                if(((curChartAxis.AxisType == AxisType.Y) && (chart.axisYM.Count < 2)) && (!chart.Rotated))
                {
                    chart.axisYM.Add(curChartAxis.actualMin);
                    chart.axisYM.Add(curChartAxis.actualMax);
                }
                if(((curChartAxis.AxisType == AxisType.X) && (chart.axisYM.Count < 2)) && (chart.Rotated))
                {
                    chart.axisYM.Add(curChartAxis.actualMin);
                    chart.axisYM.Add(curChartAxis.actualMax);
                }
                if(((curChartAxis.AxisType == AxisType.Y) &&(chart.axisXM.Count < 2)) && (chart.Rotated))
                {
                    chart.axisXM.Add(curChartAxis.actualMin);
                    chart.axisXM.Add(curChartAxis.actualMax);
                }	
            }
        }

        private void OnZoomModeChanged(GestureMode oldValue)
        {
            if (ParentChart != null)
            {
                var self = this as IBehavior;
                self.OnDetach();
                self.OnAttach();
            }
            
        }

        private void HandleZoomStarted(object sender, C1ZoomStartedEventArgs e)
        {
            _ptStart = e.GetPosition(ParentChart);
        }
        void HandleZoomDelta(object sender, C1ZoomDeltaEventArgs e)
        {
            if (sender is FlexChart)
            {
                
                double scaleX = e.DeltaScale.X;
                double scaleY = e.DeltaScale.Y;
                
                // A scale of 1 stays 1 after inversion and leaves that axis span unchanged, so
                // masking a direction means setting it to 1. With None both are 1, but
                // PerformScale still runs and the pan offset still moves the axes.
                switch (ZoomMode)
                {
                    case GestureMode.X:
                        scaleY = 1;
                        break;
                    case GestureMode.Y:
                        scaleX = 1;
                        break;
                    case GestureMode.None:
                        scaleX = 1; scaleY = 1;
                        break;
                    default:
                        
                        break;
                }
                // The stored start point serves as both zoom focus and pan origin.
                PerformScale(scaleX,scaleY,e. DeltaTranslation, _ptStart);
            }
            else if (sender is FlexPie)
            {
                ((FlexPie)ParentChart).Scale += (e.DeltaScale.X - 1);
            }
        }
    }
}
