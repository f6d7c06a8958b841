using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Localization;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a basic FlexChart control.
    /// </summary>
    /// <typeparam name="T">The type of the data items.</typeparam>
    public class FlexChart<T> : FlexChartCore<T>
    {
        /// <summary>
        /// Created lazily by _GetOptions. It stays null until Options is first read.
        /// </summary>
        private ExtraOptions _options;
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChart{T}"/> class.
        /// </summary>
        /// <param name="helper">The HtmlHelper.</param>
        /// <param name="selector">The css selector.</param>
        public FlexChart(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Initialize has an empty body, so the chart keeps only the settings made by the base
            // constructor.
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the type of the chart.
        /// </summary>
        /// <value>
        /// The type of the chart.
        /// </value>
        public ChartType ChartType { get; set; }
        /// <summary>
        /// Gets or sets the stacking type.
        /// </summary>
        public Stacking Stacking { get; set; }
        /// <summary>
        /// Gets value if the chart is rotated.
        /// </summary>
        public bool Rotated { get; set; }
        /// <summary>
        /// Gets the ExtraOptions for charts.
        /// </summary>
        public ExtraOptions Options
        {
            // Read-only. Page code changes the options object it gets back, and never replaces it.
            get
            {
                // The first read creates the object, so Options is never null.
                return _GetOptions();
            }
        }
        /// <summary>
        /// Determines whether the Options should be serialized.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeOptions()
        {
            // Follows the ShouldSerializeX naming pattern, so the options are written out only
            // when they differ from their defaults. The method is hidden from IntelliSense because
            // it is for serializers only.
            return _ShouldSerializeOptions();
        }

        /// <summary>
        /// Each later call returns the same instance, so changes made through Options are kept.
        /// </summary>
        private ExtraOptions _GetOptions()
        {
            return _options ?? (_options = new ExtraOptions());
        }
        private bool _ShouldSerializeOptions()
        {
            // Reading Options here also creates the object, so even a check for defaults allocates
            // it once.
            return !Options.IsDefault;
        }

    }
}
