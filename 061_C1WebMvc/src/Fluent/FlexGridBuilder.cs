using System;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains methods for configuating the <see cref="FlexGrid"/> extender.
    /// </summary>
    /// <typeparam name="T">Type of a single item.</typeparam>
#if ASPNETCORE
    public class FlexGridBuilder<T> : FlexGridBaseBuilder<T, FlexGrid<T>, FlexGridBuilder<T>>
#else
    public class FlexGridBuilder<T> : FlexGridBaseBuilder<T, FlexGrid<T>, FlexGridBuilder<T>>
#endif
    {
        /// <summary>
        /// Lets you create <see cref="FlexGridBuilder{T}"/> instance.
        /// </summary>
        /// <param name="component">The <see cref="FlexGrid"/> to configurate.</param>
        public FlexGridBuilder(FlexGrid<T> component) : base (component)
        {
        }
    }
}
