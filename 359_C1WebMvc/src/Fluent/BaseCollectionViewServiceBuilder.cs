using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Provides a declarative syntax for populating a <see cref="BaseCollectionViewService{T}" /> component.
    /// </summary>
    /// <typeparam name="T">
    /// The type of data bound to the control from an <see cref="ControlBuilder{TControl,TBuilder}.Bind(IEnumerable{T})" /> call.
    /// </typeparam>
    /// <typeparam name="TControl">The type of editor to create from this builder.</typeparam>
    /// <typeparam name="TBuilder">The type of builder to use to populate the editor component.</typeparam>
    public abstract class BaseCollectionViewServiceBuilder<T, TControl, TBuilder> : ServiceBuilder<TControl, TBuilder>
        where TControl : BaseCollectionViewService<T>
        where TBuilder : BaseCollectionViewServiceBuilder<T, TControl, TBuilder>
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCollectionViewServiceBuilder{T,TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected BaseCollectionViewServiceBuilder(TControl component)
            : base(component)
        {
        }

        #endregion

        /// <summary>
        /// Sets the page index of the current page.
        /// </summary>
        /// <param name="value">
        /// The page index of the current page.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder MoveToPage(int value)
        {
            // The index is stored without being checked against PageSize or the item count.
            this.Object.PageIndex = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseCollectionViewService{T}.GroupDescriptions"/> property.
        /// </summary>
        /// <param name="value">Specifies the grouping rules.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder GroupDescriptions(IEnumerable<GroupDescription> value)
        {
            // A null sequence is ignored; otherwise descriptions are appended to the existing
            // ones, so repeated calls add grouping levels in call order rather than replacing
            // them.
            if (value != null)
            {
                foreach (GroupDescription groupDescription in value)
                {
                    this.Object.GroupDescriptions.Add(groupDescription);
                }
            }

            return this as TBuilder;
        }

        /// <summary>
        /// Specifies the collection of property part of the group key, for example, to group items by year and then by country.
        /// </summary>
        /// <param name="build">
        /// An array of strings that specifies the collection of property or get-only field name(s) part of the group key,
        /// for example, to group items by year and then by country.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder PropertyGroupDescriptions(Action<ListItemFactory<PropertyGroupDescription, PropertyGroupDescriptionBuilder>> build)
        {
            // Items are collected in a separate list and then routed through the virtual
            // GroupDescriptions, so a subclass override of that method also controls this path.
            List<PropertyGroupDescription> groupDescriptions = new List<PropertyGroupDescription>();
            build(new ListItemFactory<PropertyGroupDescription, PropertyGroupDescriptionBuilder>(groupDescriptions, p => new PropertyGroupDescriptionBuilder(p)));
            this.GroupDescriptions(groupDescriptions);
            return this as TBuilder;
        }

        /// <summary>
        /// Specifies the collection of property part of the group key, for example, to group items by year and then by country.
        /// </summary>
        /// <param name="names">
        /// An array of strings that specifies the collection of property or get-only field name(s) part of the group key,
        /// for example, to group items by year and then by country.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder GroupBy(params string[] names)
        {
            // Select is lazy, so the descriptions are created while GroupDescriptions enumerates
            // them; a null names array throws here, while an empty one adds nothing. For example,
            // GroupBy("Year", "Country") adds two levels, first Year and then Country.
            IEnumerable<PropertyGroupDescription> groupDescriptions = names.Select(n => new PropertyGroupDescription { PropertyName = n });
            this.GroupDescriptions(groupDescriptions);
            return this as TBuilder;
        }

        /// <summary>
        /// Sorts items by property name.
        /// </summary>
        /// <param name="names">Array for sorting.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OrderBy(params string[] names)
        {
            // Appends ascending sorts after any already present, so OrderBy("A") followed by
            // OrderByDescending("B") sorts by A and then by B.
            IEnumerable<SortDescription> sortDescriptions = names.Select(n => new SortDescription { Property = n, Ascending = true });
            this.SortDescriptions(sortDescriptions);
            return this as TBuilder;
        }

        /// <summary>
        /// Sorts items by property name in descending order.
        /// </summary>
        /// <param name="names">Array for sorting.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OrderByDescending(params string[] names)
        {
            IEnumerable<SortDescription> sortDescriptions = names.Select(n => new SortDescription { Property = n, Ascending = false });
            this.SortDescriptions(sortDescriptions);
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseCollectionViewService{T}.SortDescriptions"/> property
        /// with defines sorting rules and used when the <see cref="BaseCollectionViewService{T}.ShouldSortOnClient"/> property is true.
        /// </summary>
        /// <param name="build">Sets <see cref="BaseCollectionViewService{T}.SortDescriptions"/>.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder SortDescriptions(Action<ListItemFactory<SortDescription, SortDescriptionBuilder>> build)
        {
            // Unlike PropertyGroupDescriptions, the factory writes straight into the existing
            // SortDescriptions collection, so items are appended in place.
            build(new ListItemFactory<SortDescription, SortDescriptionBuilder>(this.Object.SortDescriptions, s => new SortDescriptionBuilder(s)));
            return this as TBuilder;
        }

        private void SortDescriptions(IEnumerable<SortDescription> sortDescriptions)
        {
            // Silently skips null input, although the callers shown never pass null.
            if (sortDescriptions == null)
            {
                return;
            }

            foreach (var desc in sortDescriptions)
            {
                this.Object.SortDescriptions.Add(desc);
            }
        }

        /// <summary>
        /// Gets or sets the calculated fields.
        /// </summary>
        /// <param name="build">
        /// Defines a collection of <see cref="CalculatedField"/> objects each of which are used to calculate a single field.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder CalculatedFields(Action<ListItemFactory<CalculatedField, CalculatedFieldBuilder>> build)
        {
            // Calculated fields are appended to the existing collection rather than replacing it.
            build(new ListItemFactory<CalculatedField, CalculatedFieldBuilder>(this.Object.CalculatedFields, c => new CalculatedFieldBuilder(c)));
            return this as TBuilder;
        }

        #region client-side events

        /// <summary>
        /// This event handler will be called when the collection is ready to execute an asynchronous request to retrieve data.
        /// Only used when binding UI to CollectionViewService.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called when the collection is ready to execute an asynchronous request to retrieve data.
        /// Only used when binding UI to CollectionViewService.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use OnClientQueryData instead.")]
        public virtual TBuilder OnClientCollectingQueryData(string value)
        {
            // Kept so that old callers still work, and forwards to the virtual OnClientQueryData
            // so that any override applies to both names.
            return this.OnClientQueryData(value);
        }

        /// <summary>
        /// Sets the <see cref="BaseCollectionViewService{T}.PageSize"/> property.
        /// </summary>
        /// <param name="value"><see cref="BaseCollectionViewService{T}.PageSize"/> property.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder PageSize(int value)
        {
            // Stored without being checked for zero or negative values.
            this.Object.PageSize = value;
            return this as TBuilder;
        }
        #endregion

        /// <summary>
        /// Sets the <see cref="BaseCollectionViewService{T}.GetError"/> property.
        /// </summary>
        /// <param name="value">
        /// The value of the GetError property.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder GetError(string value)
        {
            this.Object.GetError = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called after the collection of the view has changed.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called after the collection of the view has changed.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OnClientCollectionChanged(string value)
        {
            this.Object.OnClientCollectionChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called after the current item in the view moves.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called after the current item in the view moves.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OnClientCurrentChanged(string value)
        {
            this.Object.OnClientCurrentChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called before the current item in the view moves.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called before the current item in the view moves.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder OnClientCurrentChanging(string value)
        {
            this.Object.OnClientCurrentChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called after the current page of the view moves.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called after the current page of the view moves.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder OnClientPageChanged(string value)
        {
            this.Object.OnClientPageChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called before the current page of the view moves.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called before the current page of the view moves.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder OnClientPageChanging(string value)
        {
            this.Object.OnClientPageChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets a function that defines how new item is created.
        /// </summary>
        /// <param name="value">The expression that defines how new item is created.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder NewItemCreator(string value)
        {
            // The value is a script expression string that is passed through to the client without
            // any parsing here.
            this.Object.NewItemCreator = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for read data.
        /// </summary>
        /// <param name="value">
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for read data.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder ReadActionUrl(string value)
        {
            this.Object.ReadActionUrl = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for create data.
        /// </summary>
        /// <param name="value">
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for create data.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder CreateActionUrl(string value)
        {
            this.Object.CreateActionUrl = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for update data.
        /// </summary>
        /// <param name="value">
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for update data.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder UpdateActionUrl(string value)
        {
            this.Object.UpdateActionUrl = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for delete data.
        /// </summary>
        /// <param name="value">
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for delete data.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder DeleteActionUrl(string value)
        {
            this.Object.DeleteActionUrl = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Indicates whether to disable read data from the action specified by <see cref="CollectionViewService{T}.ReadActionUrl" />.
        /// </summary>
        /// <param name="value">
        /// Indicates whether to disable read data from the action specified by <see cref="CollectionViewService{T}.ReadActionUrl" />.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder DisableServerRead(bool value)
        {
            this.Object.DisableServerRead = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets the source collection of the view.
        /// </summary>
        /// <param name="value">
        /// Gets the source collection of the view.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder SourceCollection(IEnumerable<T> value)
        {
            // Stores the given sequence without enumerating it, so a lazy query runs only when the
            // data is read later.
            this.Object.SourceCollection = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a predicate used to filter the items in the collection.
        /// </summary>
        /// <param name="value">
        /// A predicate used to filter the items in the collection.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder Filter(Predicate<T> value)
        {
            // This is a server-side delegate, unlike the string-valued client event handlers set
            // elsewhere in this builder.
            this.Object.Filter = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for batch edit.
        /// </summary>
        /// <param name="value">
        /// Enables overriding the default action url ("" for FlexGrid and "" for CollectionView) for batch edit.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder BatchEditActionUrl(string value)
        {
            this.Object.BatchEditActionUrl = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="BaseCollectionViewService{T}.InitialItemsCount"/> property.
        /// </summary>
        /// <param name="value"><see cref="BaseCollectionViewService{T}.InitialItemsCount"/> property.</param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder InitialItemsCount(int? value)
        {
            // Null is passed through as a value rather than being treated as zero.
            this.Object.InitialItemsCount = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets value indicates whether to support batch editing. To enable server side batch editing support,
        /// set the property value to true, custom the server-side service class to implement IBatchEditing interface.
        /// </summary>
        /// <param name="value">
        /// Value indicates whether to support batch editing. To enable server side batch editing support,
        /// set the property value to true, custom the server-side service class to implement IBatchEditing interface.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder BatchEdit(bool value)
        {
            this.Object.BatchEdit = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event will be fired before an ajax request being sent to the server.
        /// You can change the ajax settings or the request data.
        /// </summary>
        /// <param name="value">
        /// The setup function of OnClientQueryData event.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder OnClientQueryData(string value)
        {
            this.Object.OnClientQueryData = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event is fired after a request to the server has completed.
        /// </summary>
        /// <param name="value">
        /// The setup function of OnClientQueryComplete event.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder OnClientQueryComplete(string value)
        {
            this.Object.OnClientQueryComplete = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called before the source collection has changed.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called before the source collection has changed.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder OnClientSourceCollectionChanging(string value)
        {
            this.Object.OnClientSourceCollectionChanging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// This event handler will be called after the source collection has changed.
        /// </summary>
        /// <param name="value">
        /// This event handler will be called after the source collection has changed.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder OnClientSourceCollectionChanged(string value)
        {
            this.Object.OnClientSourceCollectionChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Called if it fail to invoke AJAX requests (i.e. HTTP communication error, .NET error, Java error, PHP error, etc).
        /// </summary>
        /// <param name="value">
        /// The setup function of OnClientError event.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual TBuilder OnClientError(string value)
        {
            this.Object.OnClientError = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Gets or sets a value indicates whether show dates as GMT.
        /// </summary>
        /// <param name="value">
        /// Value indicates whether show dates as GMT.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder ShowDatesAsGmt(bool value)
        {
            this.Object.ShowDatesAsGmt = value;
            return this as TBuilder;
        }


        /// <summary>
        /// Indicates whether null values are sorted first.
        /// </summary>
        /// <param name="value">
        /// Indicates whether null values are sorted first.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use SortNulls instead.")]
        public virtual TBuilder SortNullsFirst(bool value)
        {
            // Obsolete; it still sets its own property and does not write SortNulls, so the two
            // settings are kept apart here.
            this.Object.SortNullsFirst = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Indicates whether to re-execute client side sort and auto row group after a cell is edited.
        /// </summary>
        /// <param name="value">
        /// Indicates whether to re-execute client side sort and auto row group after a cell is edited.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public virtual TBuilder RefreshOnEdit(bool value) {
            this.Object.RefreshOnEdit = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Specify how the null value sorts when sorting.
        /// </summary>
        /// <param name="value">
        /// Specify how the null value sorts when sorting.
        /// </param>
        /// <returns>
        /// Current builder.
        /// </returns>
        public TBuilder SortNulls(CollectionViewSortNulls value) {
            this.Object.SortNulls = value;
            return this as TBuilder;
        }
    }
}
