namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Represents the builder for <see cref="CollectionViewNavigator"/> MVC component.
    /// </summary>
    public class CollectionViewNavigatorBuilder : ControlBuilder<CollectionViewNavigator, CollectionViewNavigatorBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionViewNavigatorBuilder"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public CollectionViewNavigatorBuilder(CollectionViewNavigator component)
          : base(component)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether to move by page or by item when the buttons are clicked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if moving by page; <c>false</c> if moving by item.
        /// </value>
        public CollectionViewNavigatorBuilder ByPage(bool value)
        {
          // true moves by page and false moves by item.
          this.Object.ByPage = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a format string used to format the position items in the header.
        /// </summary>
        /// <value>
        /// The header format.
        /// </value>
        public CollectionViewNavigatorBuilder HeaderFormat(string value)
        {
          // The format string is passed through unparsed.
          this.Object.HeaderFormat = value;
          return this;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the navigation buttons raise multiple Click events.
        /// </summary>
        /// <value>
        ///   <c>true</c> for buttons that raise click events continuously when pressed; <c>false</c> for buttons that raise click events only once per mouse click.
        /// </value>
        public CollectionViewNavigatorBuilder RepeatButtons(bool value)
        {
          this.Object.RepeatButtons = value;
          return this;
        }

        /// <summary>
        /// Sets the id of the element that serves as ItemsSource to the CollectionViewNavigator.
        /// </summary>
        /// <param name="value">The id of the element that serves as ItemsSource to the CollectionViewNavigator.</param>
        /// <returns>The builder.</returns>
        public new CollectionViewNavigatorBuilder ItemsSourceId(string value)
        {
          // "new" hides a base member of the same name, so a call through a base-typed reference
          // runs the base version instead.
          this.Object.ItemsSourceId = value;
          return this;
        }
    }
}
