using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Contains a fluent API to set <see cref="SplitGroup"/> properties.
    /// </summary>
    public class SplitGroupBuilder : GroupBuilder<SplitGroup, SplitGroupBuilder>
    {
        /// <summary>
        /// Add <see cref="SplitTile"/> or <see cref="SplitGroup"/> object to Children property of <see cref="SplitGroup" /> control.
        /// </summary>
        /// <param name="builder">Set <see cref="SplitTile" /> or <see cref="SplitGroup"/> properties</param>
        /// <returns></returns>
        public SplitGroupBuilder Children(Action<SplitLayoutItemFactoryBuilder> builder)
        {
            // The factory wraps Object.Children rather than a new list, so each tile or group
            // added inside the callback is nested under this group. Calling Children twice appends
            // to the same list instead of replacing it.
            builder(new SplitLayoutItemFactoryBuilder(Object.Children));
            return this;
        }

        /// <summary>
        /// Create a <see cref="SplitGroupBuilder" /> instance.
        /// </summary>
        /// <param name="obj"><see cref="SplitGroup" /> object that current object manages.</param>
        /// <returns>A <see cref="SplitGroupBuilder" /> object.</returns>
		public SplitGroupBuilder(SplitGroup obj) : base(obj)
        {
        }
		/// <summary>
		/// Sets the <see cref="SplitGroup.Orientation" /> property.
		/// </summary>
		/// <param name="value">Value of <see cref="LayoutOrientation"/></param>
		/// <returns>The current object.</returns>
		public SplitGroupBuilder Orientation(LayoutOrientation value)
		{
			// This applies to this group's own children only. The enclosing layout or group keeps
			// its separate Orientation value.
			Object.Orientation = value; 
			return this;
		}

        /// <summary>
        /// Sets the <see cref="SplitGroup.Size" /> property.
        /// </summary>
        /// <param name="value">Size value</param>
        /// <returns>The current object.</returns>
        public SplitGroupBuilder Size(string value)
        {
            // Size is passed through as a string without parsing or checking. Any unit or format
            // it may carry is interpreted later, not here.
            Object.Size = value; 
            return this;
        }
	}
}
