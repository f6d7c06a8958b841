/*
 * Holds a zoom mode for a chart as a bindable property and links to that chart through IBehavior.
 * Because ParentChart is private, the interface setter is the only place that assigns it.
 * CaculateScaleAndScrollPosition recomputes an axis's Scale, ScrollPosition and DisplayedRange
 * from its actual visible range, using the same formulas as the translate behavior.
 */
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Chart.Interaction
{
    /// <summary>
    /// Implements zoom behavior.
    /// </summary>
    public class ZoomBehavior : BindableObject, IBehavior
    {
        /// <summary>
        /// Identifies the ZoomMode dependency property.
        /// </summary>
        public static readonly BindableProperty ZoomModeProperty = BindablePropertyEx.Register<ZoomBehavior, GestureMode>("ZoomMode",
            GestureMode.XY, (s, o, n) => s.OnZoomModeChanged(o));

        private Point _ptStart;
        private const double ScaleValue = 2;

        /// <summary>
        /// Gets or sets the Zoom Mode.
        /// </summary>
        public GestureMode ZoomMode
        {
            get
            {
                return (GestureMode)GetValue(ZoomModeProperty);
            }
            set
            {
                SetValue(ZoomModeProperty, value);
            }
        }


        private ChartBase ParentChart { get; set; }

        /// <summary>
        /// As with translation, assigning a chart that is not a ChartBase leaves ParentChart null.
        /// </summary>
        IChartBase IBehavior.Chart { get => ParentChart; set => ParentChart = value as ChartBase; }

        void IBehavior.OnAttach()
        {            
        }

        void IBehavior.OnDetach()
        {
        }

        private void CaculateScaleAndScrollPosition(ChartAxis axis)
        {
            // Data from 0 to 200 with an actual range of 50 to 150 gives Scale 0.5, ScrollPosition
            // 50 / 100 = 0.5 and DisplayedRange 100.
            axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
            axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (axis.actualMax - axis.actualMin));
            axis.DisplayedRange = axis.actualMax - axis.actualMin;
        }

        private void PerformScale(double scaleX, double scaleY, Point pt, Point ht)
        {
        }

        /// <summary>
        /// Zoom mode change.
        /// </summary>
        /// <param name="oldValue">Old ZoomMode value.</param>
        private void OnZoomModeChanged(GestureMode oldValue)
        {
        }
    }
}
