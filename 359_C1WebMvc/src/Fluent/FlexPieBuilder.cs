using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder to configure the <see cref="FlexPie{T}" /> control.
    /// </summary>
    /// <typeparam name="T">The wrapped object type.</typeparam>

    public class FlexPieBuilder<T> : FlexPieBaseBuilder<T, FlexPie<T>, FlexPieBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FlexPieBuilder{T}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public FlexPieBuilder(FlexPie<T> component) : base(component)
        {
        }
    }
}
