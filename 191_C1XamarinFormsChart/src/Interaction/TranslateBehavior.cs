/*
 * Holds a pan mode for a chart as a bindable property and links to that chart through IBehavior.
 * CanDrag decides, for one axis and one drag delta, whether the visible range may move within its
 * bounds. Those bounds are the user-set Min and Max where given, and the data extent otherwise.
 * CaculateScaleAndScrollPosition turns the axis's actual visible range back into Scale,
 * ScrollPosition and DisplayedRange. Changing TranslationMode re-runs detach and then attach while
 * a chart is set.
 */
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Chart.Interaction
{
    /// <summary>
    /// Implements translate behavior.
    /// </summary>
    public class TranslateBehavior : BindableObject, IBehavior
    {
        /// <summary>
        /// Identifies the TranslationMode dependency property.
        /// </summary>
        public static readonly BindableProperty TranslationModeProperty = BindablePropertyEx.Register<TranslateBehavior, GestureMode>("TranslationMode",
            GestureMode.XY, (s, o, n) => s.OnTranslationModeChanged(o));

        /// <summary>
        /// Gets or sets the Translation Mode.
        /// </summary>
        public GestureMode TranslationMode
        {
            get
            {
                return (GestureMode)GetValue(TranslationModeProperty);
            }
            set
            {
                SetValue(TranslationModeProperty, value);
            }
        }

        internal ChartBase ParentChart { get; set; }

        /// <summary>
        /// The cast uses as, so assigning a chart that is not a ChartBase leaves ParentChart null.
        /// </summary>
        IChartBase IBehavior.Chart { get => ParentChart; set => ParentChart = value as ChartBase; }

        void IBehavior.OnAttach()
        {
        }

        void IBehavior.OnDetach()
        {
        }

        /// <summary>
        /// Returns true when the axis is zoomed with no explicit limits, or when the visible range
        /// lies inside its bounds. At a bound, only a positive delta at the lower bound or a
        /// negative delta at the upper bound passes. For example, with Min 0, Max 100 and an actual
        /// range of 0 to 50, a delta of 5 returns true and a delta of -5 returns false.
        /// </summary>
        private bool CanDrag(ChartAxis axis, double delta)
        {
            if (axis.Scale > 0 && axis.Scale < 1 && double.IsNaN(axis.Min) && double.IsNaN(axis.Max))
            {
                // if user scrolled the axis
                return true;
            }
            else if (double.IsNaN(axis.Min) && double.IsNaN(axis.Max))
            {
                // allow translate when actualMin or actualMax is out of data range
                if (axis.actualMin > axis._actualDataMin || axis.actualMax < axis._actualDataMax)
                {
                    return true;
                }
            }

            // if axis min/max has been set
            if (!double.IsNaN(axis.Min) || !double.IsNaN(axis.Max))
            {
                // With only Min set, the upper bound falls back to the data maximum.
                if (!double.IsNaN(axis.Min) && double.IsNaN(axis.Max))
                {
                    if (axis.actualMin > axis.Min || axis.actualMax < axis._actualDataMax)
                    {
                        // allow translate when actualMin/actualMax is in input min/max
                        if ((axis.actualMin > axis.Min && axis.actualMax < axis._actualDataMax) ||
                            (axis.actualMin == axis.Min && delta > 0) ||
                            (axis.actualMax == axis._actualDataMax && delta < 0))
                        {
                            return true;
                        }

                        return false;
                    }
                }
                else if (double.IsNaN(axis.Min) && !double.IsNaN(axis.Max))
                {
                    // With only Max set, the lower bound falls back to the data minimum.
                    if (axis.actualMin > axis._actualDataMin || axis.actualMax < axis.Max)
                    {
                        // allow translate when actualMin/actualMax is in input min/max
                        if ((axis.actualMin > axis._actualDataMin && axis.actualMax < axis.Max) ||
                            (axis.actualMin == axis._actualDataMin && delta > 0) ||
                            (axis.actualMax == axis.Max && delta < 0))
                        {
                            return true;
                        }

                        return false;
                    }

                }
                else if (axis.actualMin > axis.Min || axis.actualMax < axis.Max)
                {
                    // allow translate when actualMin/actualMax is in input min/max
                    if ((axis.actualMin > axis.Min && axis.actualMax < axis.Max) ||
                        (axis.actualMin == axis.Min && delta > 0) ||
                        (axis.actualMax == axis.Max && delta < 0))
                    {
                        return true;
                    }
                    return false;
                }
            }

            // Reached when no case applied, including when the visible range already covers all of
            // its bounds.
            return false;
        }

        private void CaculateScaleAndScrollPosition(ChartAxis axis)
        {
            // Scale is the visible span over the data span, and ScrollPosition is the offset from
            // the data minimum over the room left to scroll. Data from 0 to 100 with an actual
            // range of 25 to 75 gives Scale 0.5, ScrollPosition 25 / 50 = 0.5 and DisplayedRange
            // 50. When the visible span equals the data span, the ScrollPosition denominator is
            // zero, so double division gives NaN or an infinity instead of throwing.
            axis.Scale = (axis.actualMax - axis.actualMin) / (axis._actualDataMax - axis._actualDataMin);
            axis.ScrollPosition = (axis.actualMin - axis._actualDataMin) / (axis._actualDataMax - axis._actualDataMin - (axis.actualMax - axis.actualMin));
            axis.DisplayedRange = axis.actualMax - axis.actualMin;
        }

        internal void PerformTranslation(Point pt, Point ht)
        {
        }

        /// <summary>
        /// Translation mode change.
        /// </summary>
        /// <param name="oldValue">Old Translation Value.</param>
        private void OnTranslationModeChanged(GestureMode oldValue)
        {
            // Only acts while attached to a chart. The cast is needed because OnDetach and
            // OnAttach are explicit interface implementations, and detach runs before attach.
            if (ParentChart != null)
            {
                var iBehavior = (IBehavior)this;
                iBehavior.OnDetach();
                iBehavior.OnAttach();
            }
        }
    }
}
