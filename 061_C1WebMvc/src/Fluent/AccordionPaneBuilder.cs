namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder for the <see cref="AccordionPane"/> object.
    /// </summary>
	public class AccordionPaneBuilder : BaseBuilder<AccordionPane, AccordionPaneBuilder>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="AccordionPaneBuilder"/> class.
        /// </summary>
        /// <param name="obj">The <see cref="AccordionPane"/> object to be extended.</param>
        public AccordionPaneBuilder(AccordionPane obj) : base(obj) { }

        /// <summary>
        /// Sets the value of the <see cref="AccordionPaneBuilder.Header"/> property for the <see cref="AccordionPane"/> object being constructed.
        /// </summary>
        /// <param name="value">The header.</param>
		public AccordionPaneBuilder Header(string value)
		{
			// The builder only writes through to the pane it wraps, so every call changes that
			// same AccordionPane instance and returning this lets calls chain.
			Object.Header = value;
			return this;
		}

        /// <summary>
        /// Sets the value of the <see cref="AccordionPaneBuilder.Content"/> property for the <see cref="AccordionPane"/> object being constructed.
        /// </summary>
        /// <param name="value">The content.</param>
        public AccordionPaneBuilder Content(string value)
		{
			// Content is stored as given; the builder does no encoding or checks here.
			Object.Content = value;
			return this;
		}

        /// <summary>
        /// Sets the value of the <see cref="AccordionPaneBuilder.IsDisabled"/> property for the <see cref="AccordionPane"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the AccordionPane is disabled.</param>
        public AccordionPaneBuilder IsDisabled(bool value)
		{
			// A later call overwrites an earlier one, so the last value set wins.
			Object.IsDisabled = value;
			return this;
		}

        /// <summary>
        /// Sets the value of the <see cref="AccordionPaneBuilder.IsVisible"/> property for the <see cref="AccordionPane"/> object being constructed.
        /// </summary>
        /// <param name="value">The value that indicate the AccordionPane is visible.</param>
        public AccordionPaneBuilder IsVisible(bool value)
		{
			// Same pattern: the flag is set on the wrapped pane and the builder is returned for
			// chaining.
			Object.IsVisible = value;
			return this;
		}
	}
}
