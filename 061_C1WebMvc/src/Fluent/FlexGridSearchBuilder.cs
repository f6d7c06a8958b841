using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for <see cref="C1.Web.Mvc.Grid.FlexGridSearch"/>.
    /// </summary>
    public class FlexGridSearchBuilder : ControlBuilder<FlexGridSearch, FlexGridSearchBuilder>
    {
        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridSearchBuilder"/> class.
        /// </summary>
        /// <param name="component">The <see cref="C1.Web.Mvc.Grid.FlexGridSearch"/> component to configure.</param>
        public FlexGridSearchBuilder(FlexGridSearch component) : base(component)
        {
        }
        #endregion

        /// <summary>
        /// Sets the FlexGrid instance to search on. Required.
        /// </summary>
        /// <param name="value">The CSS selector string to select the FlexGrid object,
        /// or an expression that returns a grid object,
        /// or the reference to a FlexGrid instance itself.</param>
        /// <returns>Current builder.</returns>
        public FlexGridSearchBuilder Grid(string value)
        {
            // Required by the summary above, but not enforced here: a null or empty value is
            // stored without error.
            Object.Grid = value;
            return this;
        }

        /// <summary>
        /// Sets the search string that represents the content to search for.
        /// </summary>
        /// <param name="value">A string value.</param>
        /// <returns>Current builder.</returns>
        public FlexGridSearchBuilder Text(string value)
        {
            // The text is stored as given, including null or empty.
            Object.Text = value;
            return this;
        }

        /// <summary>
        /// Sets the time delay between when a key is released and when the grid is updated indicating the matches (in milliseconds).
        /// </summary>
        /// <param name="value">An integer value.</param>
        /// <returns>Current builder.</returns>
        public FlexGridSearchBuilder Delay(int value)
        {
            // No range check is made here; zero and negative delays are stored unchanged.
            Object.Delay = value;
            return this;
        }

        /// <summary>
        /// Sets the place holder of search editor. Optional.
        /// </summary>
        /// <param name="value">A string value.</param>
        /// <returns>Current builder.</returns>
        public FlexGridSearchBuilder Placeholder(string value)
        {
            // Optional; leaving it unset keeps whatever the component already holds.
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Sets the CSS style used to highlight text in matched cells.
        /// </summary>
        /// <param name="value">A string value.</param>
        /// <returns>Current builder.</returns>
        public FlexGridSearchBuilder CssMatch(string value)
        {
            // The style string is passed through without any parsing here.
            Object.CssMatch = value;
            return this;
        }
    }
}
