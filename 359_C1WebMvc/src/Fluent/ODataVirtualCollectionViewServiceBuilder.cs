using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a declarative syntax for populating an <see cref="ODataVirtualCollectionViewService{T}" /> component for HttpRequest way.
    /// </summary>
    /// <typeparam name="T">
    /// The type of data bound to the control from an <see cref="ControlBuilder{TControl,TBuilder}.Bind(IEnumerable{T})" /> call.
    /// </typeparam>
    public class ODataVirtualCollectionViewServiceBuilder<T> : BaseODataCollectionViewServiceBuilder<T, ODataVirtualCollectionViewService<T>, ODataVirtualCollectionViewServiceBuilder<T>>
    {
        /// <summary>
        /// Sets the page index of the current page.
        /// This property should not be used.
        /// </summary>
        /// <param name="value">
        /// This property should not be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ODataVirtualCollectionViewServiceBuilder<T> MoveToPage(int value)
        {
            // Virtual loading manages pages itself, so setting the page index is ignored on
            // purpose and the chain continues unchanged.
            return this;
        }

        /// <summary>
        /// Sets the <see cref="BaseCollectionViewService{T}.GroupDescriptions"/> property. This property should not be used.
        /// </summary>
        /// <param name="value">
        /// This property should not be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ODataVirtualCollectionViewServiceBuilder<T> GroupDescriptions(IEnumerable<GroupDescription> value)
        {
            // Grouping is not supported with virtual loading, so descriptions are dropped; because
            // the base class routes both GroupBy and PropertyGroupDescriptions through this
            // method, they would be dropped even without their own overrides.
            return this;
        }

        /// <summary>
        /// Specifies the collection of property part of the group key, for example, to group items by year and then by country.
        /// This property should not be used.
        /// </summary>
        /// <param name="build">
        /// This property should not be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ODataVirtualCollectionViewServiceBuilder<T> PropertyGroupDescriptions(Action<ListItemFactory<PropertyGroupDescription, PropertyGroupDescriptionBuilder>> build)
        {
            // The build delegate is never invoked, so any side effects inside it do not happen.
            return this;
        }

        /// <summary>
        /// Specifies the collection of property part of the group key, for example, to group items by year and then by country.
        /// This property should not be used.
        /// </summary>
        /// <param name="names">
        /// This property should not be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ODataVirtualCollectionViewServiceBuilder<T> GroupBy(params string[] names)
        {
            // A null names array does not throw here, unlike the base method.
            return this;
        }

        /// <summary>
        /// This event handler will be called after the current page of the view moves.
        /// This property should not be used.
        /// </summary>
        /// <param name="value">
        /// This property should not be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ODataVirtualCollectionViewServiceBuilder<T> OnClientPageChanged(string value)
        {
            // Page events are ignored because this service has no pages.
            return this;
        }

        /// <summary>
        /// This event handler will be called before the current page of the view moves.
        /// This property should not be used.
        /// </summary>
        /// <param name="value">
        /// This property should not be used.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override ODataVirtualCollectionViewServiceBuilder<T> OnClientPageChanging(string value)
        {
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ODataVirtualCollectionViewServiceBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        public ODataVirtualCollectionViewServiceBuilder(ODataVirtualCollectionViewService<T> component) : base(component)
        {
        }
    }
}
