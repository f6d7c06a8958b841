using C1.Android.Core;
using System.Linq;
using System.Linq.Expressions;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Android.Views.Animations;

namespace C1.Android.Chart
{
    /// <summary>
    /// Determines the additional options of the control that provide access to values such as:
    /// All measurements you can make in the charting library, such as InterpolateNulls, ClusterSize, BubbleMinSize and BubbleMaxSize.
    /// </summary>
    public class ChartOptions : IDependencyObject
    {
        /// <summary>
        /// Values are stored on the dependency property against this instance; the true argument is
        /// passed with every set.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            ((DependencyProperty)dp).SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return ((DependencyProperty)dp).GetValue(this);
        }

        #region Fields
        /// <summary>
        /// Set by the owning chart. Until then, option changes cause no redraw.
        /// </summary>
        internal FlexChart Chart { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.Android.Chart.ChartOptions"/> class.
        /// </summary>
        public ChartOptions() { }
        #endregion

        #region Public Properties

        /// <summary>
        /// Identifies the <see cref="InterpolateNulls"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InterpolateNullsProperty =
            DependencyPropertyEx.Register<ChartOptions, bool>(nameof(InterpolateNulls), false, null, (s, o, n) => { s.OnPropertyChanged(); });
        /// <summary>
        /// Gets or sets a value indicating whether the series line should be interpolated over null values, or if there should be a gap.
        /// </summary>
        /// <remarks>
        /// The default value of <see cref="InterpolateNulls"/> property is <c>false</c>.
        /// </remarks>
        public bool InterpolateNulls
        {
            get { return (bool)GetValue(InterpolateNullsProperty); }
            set { SetValue(InterpolateNullsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ClusterSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClusterSizeProperty =
            DependencyPropertyEx.Register<ChartOptions, ElementSize>(nameof(ClusterSize), new ElementSize() { SizeType = ElementSizeType.Percentage, Value = 70 }, null, (s, o, n) => { s.OnPropertyChanged(); });
        /// <summary>
        /// Gets or sets the width of the columns or bars relative to other visual elements on the chart.
        /// </summary>
        /// <remarks>
        /// If the lenght is set equal to 100%, the bar or columns width equal to available space.
        /// </remarks>
        /// <remarks>
        /// The default of <see cref="ClusterSize"/> property is 70.0%.
        /// </remarks>
        public ElementSize ClusterSize
        {
            get { return (ElementSize)GetValue(ClusterSizeProperty); }
            set { SetValue(ClusterSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BubbleMinSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleMinSizeProperty =
            DependencyPropertyEx.Register<ChartOptions, double>(nameof(BubbleMinSize), 5, null, (s, o, n) => { s.OnPropertyChanged(); });
        /// <summary>
        /// Gets or sets the minimum size of a bubble presented as an interval of percentage value from 0 to 100
        /// indicates the diameter of the smallest bubble in the chart as a percent of the total chart area.
        /// </summary>
        /// <remarks>
        /// The default value of <see cref="BubbleMinSize"/> property is <c>5%</c>.
        /// </remarks>
        public double BubbleMinSize
        {
            get { return (double)GetValue(BubbleMinSizeProperty); }
            set { SetValue(BubbleMinSizeProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="BubbleMaxSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleMaxSizeProperty =
            DependencyPropertyEx.Register<ChartOptions, double>(nameof(BubbleMaxSize), 30, null, (s, o, n) => { s.OnPropertyChanged(); });
        /// <summary>
        /// Gets or sets the maximum size of a bubble presented as an interval of percentage value from 0 to 100
        /// indicates the diameter of the largest bubble in the chart as a percent of the total chart area.
        /// </summary> 
        /// <remarks>
        /// The default value of <see cref="BubbleMaxSize"/> property is <c>30%</c>.
        /// </remarks>
        public double BubbleMaxSize
        {
            get { return (double)GetValue(BubbleMaxSizeProperty); }
            set { SetValue(BubbleMaxSizeProperty, value); }
        }

        #endregion

        #region Private methods

        // updates the chart when any option is changed.
        private void OnPropertyChanged()
        {
            // The null-conditional lets options be changed before they are attached to a chart
            // without throwing.
            var parent = this.Chart;
            parent?.Invalidate();
        }

        #endregion
    }
}
