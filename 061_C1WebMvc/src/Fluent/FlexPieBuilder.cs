using C1.Web.Mvc.Chart;
using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for <see cref="FlexPie{T}" />.
    /// </summary>
    /// <typeparam name="T">Type of the concrete Pie control.</typeparam>
    public class FlexPieBuilder<T> : FlexPieBaseBuilder<T, FlexPie<T>, FlexPieBuilder<T>>
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPieBuilder{T}" /> class.
        /// </summary>
        /// <param name="component">The <see cref="FlexPie{T}" /> component to configure.</param>
        public FlexPieBuilder(FlexPie<T> component) : base(component)
        {
        }
        #endregion
    }
}
