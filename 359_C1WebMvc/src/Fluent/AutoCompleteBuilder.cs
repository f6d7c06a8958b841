namespace C1.Web.Mvc.Fluent
{
    using System;
    using Microsoft.AspNetCore.Mvc.Rendering;

    /// <summary>
    /// builder for <see cref="AutoComplete{T}"/> component.
    /// </summary>
    /// <typeparam name="T">Type of item.</typeparam>
    public class AutoCompleteBuilder<T> : AutoCompleteBaseBuilder<T, AutoComplete<T>, AutoCompleteBuilder<T>>
    {
        /// <summary>
        /// Set the value of AutoComplete.
        /// </summary>
        /// <param name="value">The value of AutoComplete.</param>
        /// <returns>Current builder</returns>
        internal AutoCompleteBuilder<T> Value(object value)
        {
            // A single value is wrapped in a one-element array, which replaces any earlier Values.
            this.Object.Values = new object[] { value };
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompleteBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component to build.</param>
        public AutoCompleteBuilder(AutoComplete<T> component)
            : base(component)
        {
        }
}
}
