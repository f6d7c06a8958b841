namespace C1.DataFilter
{
    /// <summary>
    /// Represents the method that will handle the <see cref="PriteVel.FilterAutoGenerating"/> event.
    /// </summary>
    public delegate void FilterAutoGeneratingEventHandler(object sender, FilterAutoGeneratingEventArgs e);

    /// <summary>
    /// Provides event data for the Filter Auto Generating event. 
    /// </summary>
    public class FilterAutoGeneratingEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the FilterAutoGeneratingEventArgs.
        /// </summary>
        /// <param name="property">Provides information about a property of data source.</param>
        /// <param name="filter">Specifies the filter.</param>
        public FilterAutoGeneratingEventArgs(System.ComponentModel.PropertyDescriptor property, Filter filter)
        {
            // Property is fixed for the event. Filter stays settable, so a handler can swap in
            // another generated filter or set it to null. Cancel comes from CancelEventArgs and
            // starts false.
            this.Property = property;
            this.Filter = filter;
        }

        /// <summary>
        /// Gets a <see cref="System.ComponentModel.PropertyDescriptor" /> that represents the property for this filter.
        /// </summary>
        public System.ComponentModel.PropertyDescriptor Property { get; }

        /// <summary>
        /// Gets or sets a relevant filter object, to be added to collection.
        /// </summary>
        /// <remarks>
        /// If the filter property is set to null within the FilterAutoGenerating event, 
        /// it will not be added to the collection.
        /// </remarks>
        public Filter Filter { get; set; }
    }
}
