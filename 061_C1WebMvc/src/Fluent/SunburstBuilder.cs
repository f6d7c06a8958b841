using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Sunburst builder that reuses the pie chart base and adds hierarchical binding options.
    /// </summary>
    public class SunburstBuilder<T> : FlexPieBaseBuilder<T, Sunburst<T>, SunburstBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="SunburstBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Sunburst{T}"/> object you want to build.</param>
        public SunburstBuilder(Sunburst<T> component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="Sunburst{T}.ChildItemsPath" /> property of the <see cref="Sunburst{T}" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="Sunburst{T}.ChildItemsPath"/> to set.</param>
        public SunburstBuilder<T> ChildItemsPath(string value)
        {
            Object.ChildItemsPath = value;
            return this;
        }

        /// <summary>
        /// Sets the names for data binding of the <see cref="Sunburst{T}"/>.
        /// </summary>
        /// <param name="names">The names for data binding.</param>
        public SunburstBuilder<T> BindingName(params string[] names)
        {
            // Multiple binding names are joined with commas into the single string the base
            // accepts. For example, BindingName("year", "quarter") passes "year,quarter". Passing
            // no names gives an empty string.
            return base.BindingName(string.Join(",", names));
        }
    }
}
