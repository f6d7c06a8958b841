using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="SplitLayout"/> properties.
	/// </summary>
	public class SplitLayoutBuilder : LayoutBaseBuilder<SplitLayout, SplitLayoutBuilder>
	{
        /// <summary>
        /// Add <see cref="SplitTile"/> object to Items property of <see cref="SplitLayout" /> control.
        /// </summary>
        /// <param name="builder">Set <see cref="SplitTile" /> properties</param>
        /// <returns></returns>
        public SplitLayoutBuilder Items(Action<SplitLayoutItemFactoryBuilder> builder)
        {
            // The callback gets a factory that writes straight into Object.Items, so tiles it adds
            // become part of the layout immediately. Nothing is returned from the factory or
            // copied back afterwards.
            builder(new SplitLayoutItemFactoryBuilder(Object.Items));
            // Returning this keeps the chain going, so Orientation can still be called after
            // Items.
            return this;
        }

        /// <summary>
		/// Create a <see cref="SplitLayoutBuilder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="SplitLayout" /> object that current object manages.</param>
		/// <returns>A <see cref="SplitLayoutBuilder" /> object.</returns>
		public SplitLayoutBuilder(SplitLayout component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="SplitLayout.Orientation" /> property.
		/// </summary>
		/// <param name="value">Value of <see cref="LayoutOrientation"/></param>
		/// <returns>The current object.</returns>
		public SplitLayoutBuilder Orientation(LayoutOrientation value)
		{
			// Only the layout-level orientation is stored here. Nested SplitGroup instances carry
			// their own Orientation, set through SplitGroupBuilder.
			Object.Orientation = value;
			return this;
		}
    }
}
