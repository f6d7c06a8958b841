/*
 * Holds FlexChart drawing options (null interpolation, cluster width and bubble size limits) as
 * dependency properties stored through DependencyProperty.GetValue/SetValue. Every property change
 * runs OnPropertyChanged, which invalidates the chart set in Chart; before Chart is assigned,
 * values are stored but nothing is redrawn.
 */
using CoreGraphics;

namespace C1.iOS.Chart
{
    public class ChartOptions : C1.iOS.Core.IDependencyObject
    {
        private void SetValue(C1.iOS.Core.DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(C1.iOS.Core.DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Assigned from inside the assembly; while it is null, option changes cause no redraw.
        /// </summary>
        internal FlexChart Chart { get; set; }

        public ChartOptions()
        {
        }

        #region Public Properities
        public bool InterpolateNulls
        {
            get { return (bool)GetValue(InterpolateNullsProperty); }
            set { SetValue(InterpolateNullsProperty, value); }
        }

        public ElementSize ClusterSize
        {
            get { return (ElementSize)GetValue(ClusterSizeProperty); }
            set { SetValue(ClusterSizeProperty, value); }
        }

        public double BubbleMinSize
        {
            get { return (double)GetValue(BubbleMinSizeProperty); }
            set { SetValue(BubbleMinSizeProperty, value); }
        }

        public double BubbleMaxSize
        {
            get { return (double)GetValue(BubbleMaxSizeProperty); }
            set { SetValue(BubbleMaxSizeProperty, value); }
        }

        #endregion

        #region protected methods

        void OnPropertyChanged()
        {
            var fc = this.Chart;
            // Invalidate only asks for a redraw, so several option changes in a row lead to one
            // repaint later.
            if (fc != null) fc.Invalidate();
        }

        #endregion

        #region Dependency Property

         public static readonly C1.iOS.Core.DependencyProperty InterpolateNullsProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartOptions, bool>(
            p => p.InterpolateNulls, false, null, (s, o, n) => s.OnPropertyChanged());

         /// <summary>
         /// The default clusters take 70 percent of the available width, given as a Percentage
         /// ElementSize.
         /// </summary>
         public static readonly C1.iOS.Core.DependencyProperty ClusterSizeProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartOptions, ElementSize>(
            p => p.ClusterSize, new ElementSize { SizeType = ElementSizeType.Percentage, Value = 70.0 }, null, (s, o, n) => s.OnPropertyChanged());

         /// <summary>
         /// Min and max bubble sizes default to 5 and 30; this class does not check that the
         /// minimum stays below the maximum.
         /// </summary>
         public static readonly C1.iOS.Core.DependencyProperty BubbleMinSizeProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartOptions, double>(
            p => p.BubbleMinSize, 5.0, null, (s, o, n) => s.OnPropertyChanged());

         public static readonly C1.iOS.Core.DependencyProperty BubbleMaxSizeProperty = C1.iOS.Core.DependencyPropertyEx.Register<ChartOptions, double>(
             p => p.BubbleMaxSize, 30.0, null, (s, o, n) => s.OnPropertyChanged());

        #endregion
    }
}
