using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder to configure the <see cref="FlexGrid{T}" /> control.
    /// </summary>
    /// <typeparam name="T">The wrapped object type.</typeparam>

    public class FlexGridBuilder<T> : FlexGridBaseBuilder<T, FlexGrid<T>, FlexGridBuilder<T>>
    {
        /// <summary>
        /// Creates one <see cref="FlexGridBuilder{T}"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public FlexGridBuilder(FlexGrid<T> component) : base(component)
        {
        }
    }
}
