using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// A range selector extender for a FlexChartCore target, configured through the default
    /// initialize call.
    /// </summary>
    public class RangeSelector<T> : Extender
    {
        internal override string ClientSubModule
        {
            get
            {
                return "chart.interaction.";
            }
        }

        /// <summary>
        /// Creates a new instance of RangeSelector.
        /// </summary>
        /// <param name="target">The target FlexChart.</param>
        public RangeSelector(FlexChartCore<T> target) : base(target)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Min and Max stay null unless set, which leaves the starting range to the client and
            // Seamless.
            IsVisible = true;
            Seamless = false;
            // MinScale and MaxScale are fractions of the total range, e.g. 0.1 on a 500px
            // horizontal range allows no selection narrower than 50px.
            MinScale = 0;
            MaxScale = 1;
        }

        /// <summary>
        /// Gets or sets a value that determines whether the range selector is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets the minimum value of selected range.
        /// </summary>
        public float? Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum value of selected range.
        /// </summary>
        public float? Max { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether the orientation of range selector is Horizontal or Vertical.
        /// Orientation.Auto indicates to set orientation automatically according to current axis.
        /// </summary>
        public Chart.Orientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets a value of clientside event handler that occurs after the range of RangeSelector changes.
        /// </summary>
        public string OnClientRangeChanged { get; set; }

        /// <summary>
        /// If true, initial range will be full range. If false, initial range will be the first 25% of range
        /// for a horizontal RangeSelector, or last 25% of range for a vertical RangeSelector.
        /// </summary>
        [DefaultValue(false)]
        public bool Seamless { get; set; }

        /// <summary>
        /// Gets or sets minimal resizable scale in percentage of total range. For example, for a horizontal RangeSelector MinScale sets minimal width = totalWidth * value.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0d)]
        public double MinScale { get; set; }

        /// <summary>
        /// Sets maximal draggable scale in percentage of total range. For example, for a vertical RangeSelector MaxScale sets maximal height = totalHeight * value.
        /// Default value is 1.
        /// </summary>
        [DefaultValue(1d)]
        public double MaxScale { get; set; }
    }
}
