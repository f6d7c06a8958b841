using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Chart;
using System;
using C1.JsonNet;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the FlexChart in ASP.NET MVC framework.
    /// </summary>
    /// <typeparam name="T">Type of items in the source.</typeparam>
    public class FlexChart<T> : FlexChartCore<T>
    {
        /// <summary>
        /// Created on first access, so ShouldSerializeOptions always has an instance to test.
        /// </summary>
        private ExtraOptions _options;

        private ExtraOptions _GetOptions()
        {
            return _options ?? (_options = new ExtraOptions());
        }

        private bool _ShouldSerializeOptions()
        {
            // Reading Options here creates the ExtraOptions if needed; it is serialized only when
            // some value differs from its defaults.
            return !Options.IsDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexChart{T}"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> instance.</param>
        /// <param name="selector">Single CSS selector of a script element where the control will be instantiated.</param>
        public FlexChart(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the <see cref="C1.Web.Mvc.Chart.FlexChartBase{T}"/> type.
        /// </summary>
        public C1.Web.Mvc.Chart.ChartType ChartType { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether and how series objects are stacked.
        /// </summary>
        public C1.Web.Mvc.Chart.Stacking Stacking { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the chart is rotated.
        /// </summary>
        public bool Rotated { get; set; }

        /// <summary>
        /// Gets the extra options.
        /// </summary>
        public ExtraOptions Options
        {
            get
            {
                return _GetOptions();
            }
        }

        /// <summary>
        /// Identifies whether <see cref="Options"/> should be serialized. 
        /// </summary>
        /// <returns>true to serialize <see cref="Options"/>, otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOptions()
        {
            return _ShouldSerializeOptions();
        }
    }
}
