namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a declarative syntax for populating an <see cref="ODataCollectionViewService{T}" /> component for HttpRequest way.
    /// </summary>
    /// <typeparam name="T">
    /// The type of data bound to the control from an <see cref="ControlBuilder{TControl,TBuilder}.Bind(IEnumerable{T})" /> call.
    /// </typeparam>
    public class ODataCollectionViewServiceBuilder<T> : BaseODataCollectionViewServiceBuilder<T, ODataCollectionViewService<T>, ODataCollectionViewServiceBuilder<T>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ODataCollectionViewServiceBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public ODataCollectionViewServiceBuilder(ODataCollectionViewService<T> component)
            : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="ODataCollectionViewService{T}.PageOnServer" /> property.
        /// </summary>
        /// <param name="value">
        /// <see cref="ODataCollectionViewService{T}.PageOnServer" /> property.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public ODataCollectionViewServiceBuilder<T> PageOnServer(bool value)
        {
            // Each flag is independent; nothing here ties paging on the server to sorting or
            // filtering on the server.
            this.Object.PageOnServer = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ODataCollectionViewService{T}.SortOnServer" /> property.
        /// </summary>
        /// <param name="value">
        /// <see cref="ODataCollectionViewService{T}.SortOnServer" /> property.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public ODataCollectionViewServiceBuilder<T> SortOnServer(bool value)
        {
            this.Object.SortOnServer = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ODataCollectionViewService{T}.FilterOnServer" /> property.
        /// </summary>
        /// <param name="value">
        /// <see cref="ODataCollectionViewService{T}.FilterOnServer" /> property.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public ODataCollectionViewServiceBuilder<T> FilterOnServer(bool value)
        {
            this.Object.FilterOnServer = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ODataCollectionViewService{T}.DeferCommits" /> property.
        /// </summary>
        /// <param name="value">
        /// <see cref="ODataCollectionViewService{T}.DeferCommits" /> property.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public ODataCollectionViewServiceBuilder<T> DeferCommits(bool value)
        {
            // Stored as given; this builder does not commit or batch anything itself.
            this.Object.DeferCommits = value;
            return this;
        }

    }
}
