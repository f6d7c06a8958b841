using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Shared base for data collection service tags, where T is the item type. Most values go
    /// through InnerHelper's property bag by name, and UpdateProperty below converts some of them
    /// to typed members on TObject.
    /// </summary>
    public abstract class BaseCollectionViewServiceTagHelper<T, TControl> : ServiceTagHelper<TControl>
        where TControl : BaseCollectionViewService<T>
    {
        private string _collectionName = "BaseCollectionViewServices";
        /// <summary>
        /// Gets a string containing the name of the collection that contains
        /// the child services associated with the control.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Gets or sets the page index of the displayed items.
        /// </summary>
        public virtual int PageIndex
        {
            get
            {
                return InnerHelper.GetPropertyValue<int>("PageIndex", 0);
            }
            set
            {
                InnerHelper.SetPropertyValue("PageIndex", value);
            }
        }
        /// <summary>
        /// Gets or sets the maximum number of items to show on one page.
        /// </summary>
        public virtual int PageSize
        {
            get
            {
                return InnerHelper.GetPropertyValue<int>("PageSize", 0);
            }
            set
            {
                InnerHelper.SetPropertyValue("PageSize", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke when data can not be fetched.
        /// </summary>
        public string GetError
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("GetError", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("GetError", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke when the items in the ItemsSource changed.
        /// </summary>
        public string CollectionChanged
        {
            get
            {
                // The property-bag key differs from the attribute name (OnClient prefix), and
                // UpdateProperty or the serializer matches on the key, so the two must stay in
                // step.
                return InnerHelper.GetPropertyValue<string>("OnClientCollectionChanged", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientCollectionChanged", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke after the current item has changed.
        /// </summary>
        public string CurrentChanged
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientCurrentChanged", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientCurrentChanged", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke before changing the current item.
        /// </summary>
        public string CurrentChanging
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientCurrentChanging", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientCurrentChanging", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke after the page index has changed.
        /// </summary>
        public virtual string PageChanged
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientPageChanged", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientPageChanged", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke before the page index is changed.
        /// </summary>
        /// <remarks>
        /// You can call preventDefault on the event object provided as the first client parameter to cancel the page change.
        /// </remarks>
        public virtual string PageChanging
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientPageChanging", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientPageChanging", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke when new item is about to be created.
        /// </summary>
        /// <remarks>
        /// A system variable, e, is provided to this event and has the following properties:
        /// newItemPosition: The index of the newly created item. 0 means the first item of the page, -1 means the new item will be created after the page (if not paging, the last).
        /// cancel: A value indicating whether to cancel the new item operation..
        /// </remarks>
        public virtual string NewItemCreator
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("NewItemCreator", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("NewItemCreator", value);
            }
        }

        /// <summary>
        /// Gets or sets the action URL from which to retrieve data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string ReadActionUrl
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("ReadActionUrl", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("ReadActionUrl", value);
            }
        }

        /// <summary>
        /// Gets or sets the URL for performing CRUD operation on creating data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string CreateActionUrl
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("CreateActionUrl", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("CreateActionUrl", value);
            }
        }

        /// <summary>
        /// Gets or sets the URL for performing CRUD operation on updating data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string UpdateActionUrl
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("UpdateActionUrl", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("UpdateActionUrl", value);
            }
        }
        
        /// <summary>
        /// Gets or sets the URL for performing CRUD operation on deleting data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string DeleteActionUrl
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("DeleteActionUrl", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("DeleteActionUrl", value);
            }
        }
        /// <summary>
        /// Gets or sets whether to disable automatic server side reading.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool DisableServerRead
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("DisableServerRead", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("DisableServerRead", value);
            }
        }

        /// <summary>
        /// Gets or sets the collection that will be used to fetch the data from.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IEnumerable<T> SourceCollection
        {
            get
            {
                return InnerHelper.GetPropertyValue<IEnumerable<T>>("SourceCollection", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("SourceCollection", value);
            }
        }
        /// <summary>
        /// Gets or sets a callback that determines which items of a view match a specified set of criteria.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Predicate<T> Filter
        {
            get
            {
                return InnerHelper.GetPropertyValue<Predicate<T>>("Filter", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("Filter", value);
            }
        }

        /// <summary>
        /// Gets or sets the URL for performing batch editing of data.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string BatchEditActionUrl
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("BatchEditActionUrl", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("BatchEditActionUrl", value);
            }
        }

        /// <summary>
        /// Gets or sets the initial number of items to fetch from the server.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int? InitialItemsCount
        {
            get
            {
                return InnerHelper.GetPropertyValue<int?>("InitialItemsCount", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("InitialItemsCount", value);
            }
        }

        /// <summary>
        /// Gets or sets whether the edits should be sent immediately to the datasource or the changes should be sent in batch.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool BatchEdit
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("BatchEdit", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("BatchEdit", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke when data is being updated for sending react request (Created, edited, deleted items or paging info).
        /// </summary>
        /// <remarks>
        /// A system variable, e, is provided to this event and has the following value:
        /// data: The data containing the changes.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use OnClientQueryData instead.")]
        public string CollectingQueryData
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientCollectingQueryData", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientCollectingQueryData", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke when data is being updated for sending react request (Created, edited, deleted items or paging info).
        /// </summary>
        /// <remarks>
        /// A system variable, e, is provided to this event and has the following value:
        /// data: The data containing the changes.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string QueryData
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientQueryData", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientQueryData", value);
            }
        }

        /// <summary>
        /// Gets or sets the callback to invoke when new data had been read from the server.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string QueryComplete
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientQueryComplete", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientQueryComplete", value);
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke before the items source is changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string SourceCollectionChanging
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientSourceCollectionChanging", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientSourceCollectionChanging", value);
            }
        }
        /// <summary>
        /// Gets or sets the callback to invoke when the items source is changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string SourceCollectionChanged
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientSourceCollectionChanged", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientSourceCollectionChanged", value);
            }
        }

        /// <summary>
        /// Occurs when service has raised error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string Error
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>("OnClientError", null);
            }
            set
            {
                InnerHelper.SetPropertyValue("OnClientError", value);
            }
        }

        /// <summary>
        /// Gets or sets whether to show dates as Universal Time Coordinated
        /// </summary>
        public virtual bool ShowDatesAsGmt
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("ShowDatesAsGmt", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("ShowDatesAsGmt", value);
            }
        }

        /// <summary>
        /// Gets or sets whether to sort null values first or last.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Please use SortNulls instead.")]
        public virtual bool SortNullsFirst
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("SortNullsFirst", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("SortNullsFirst", value);
            }
        }
        /// <summary>
        /// Gets or sets whether to refresh data on add and remove operations.
        /// </summary>
        public virtual bool RefreshOnEdit
        {
            get
            {
                return InnerHelper.GetPropertyValue<bool>("RefreshOnEdit", false);
            }
            set
            {
                InnerHelper.SetPropertyValue("RefreshOnEdit", value);
            }
        }
        /// <summary>
        /// Gets or sets whether to sort null values first or last.
        /// </summary>
        public CollectionViewSortNulls SortNulls
        {
            get
            {
                return InnerHelper.GetPropertyValue<CollectionViewSortNulls>("SortNulls", CollectionViewSortNulls.Natural);
            }
            set
            {
                InnerHelper.SetPropertyValue("SortNulls", value);
            }
        }
        /// <summary>
        /// Gets or sets sort description in string.
        /// </summary>
        /// <seealso cref="C1.Web.Mvc.CollectionViewService{T}.SortDescriptions"/>
        public string OrderBy
        {
            get
            {
                // Stores the raw string under "SortDescriptions"; UpdateProperty later parses it
                // into SortDescription objects.
                return InnerHelper.GetPropertyValue<string>("SortDescriptions", null);
            }
            set
            {
                // An empty or null attribute is ignored, so existing sort descriptions on the
                // service are never cleared through this attribute.
                if(!string.IsNullOrEmpty(value))
                    InnerHelper.SetPropertyValue("SortDescriptions", value);
            }
        }
        /// <summary>
        /// Gets or sets group description in string.
        /// </summary>
        /// <seealso cref="C1.Web.Mvc.CollectionViewService{T}.GroupDescriptions"/>
        public string GroupBy
        {
            get
            {
                // Stores the raw string under "GroupDescriptions"; UpdateProperty later parses it
                // into group descriptions.
                return InnerHelper.GetPropertyValue<string>("GroupDescriptions", null);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    InnerHelper.SetPropertyValue("GroupDescriptions", value);
            }
        }

        /// <inheritdoc/>
        protected override string CustomDefaultPropertyName
        {
            get
            {
                // When a bare value is given to the tag, it is treated as ItemsSource.
                return "ItemsSource";
            }
        }
        /// <inheritdoc/>
        protected override bool UpdateProperty(string propertyName, object value)
        {
            // These keys hold strings or anonymous objects that must be converted before they
            // reach TObject; returning true stops the base class from assigning the raw value.
            switch (propertyName)
            {
                case "SortDescriptions":
                    // A null value here would throw in GetSortDesciptions; the OrderBy setter only
                    // stores non-empty strings.
                    var sortDescriptions = (string)value;
                    // Clearing first makes the attribute replace earlier sort descriptions rather
                    // than add to them.
                    TObject.SortDescriptions.Clear();
                    foreach (var sd in GetSortDesciptions(sortDescriptions))
                    {
                        TObject.SortDescriptions.Add(sd);
                    }
                    return true;
                case "GroupDescriptions":
                    var groupTemplate = (string)value;
                    // Clearing first replaces groups rather than adding to them. Each
                    // comma-separated name becomes one group level, in order.
                    TObject.GroupDescriptions.Clear();
                    foreach (var gd in GetGroupDescriptions(groupTemplate))
                    {
                        TObject.GroupDescriptions.Add(gd);
                    }
                    return true;
                case "TemplateBindings":
                    ApplyTemplateBindings(value);
                    return true;
            }
            return base.UpdateProperty(propertyName, value);
        }

        internal override void ProcessService(object parent)
        {
            // Inside a control that accepts an items source, the service is fetched from that
            // container instead of being built as a standalone service, so settings go to the
            // service the control already uses.
            var container = parent as IItemsSourceContainer<T>;
            if (null != container)
            {
                TObject = BaseCollectionViewService<T>.GetDataSource<TControl>(container, HtmlHelper);
            }
            else
            {
                base.ProcessService(parent);
            }
        }

        private void ApplyTemplateBindings(object templateBindings)
        {
            // Cleared even when templateBindings is null, so null removes all bindings.
            TObject.TemplateBindings.Clear();
            if (templateBindings != null)
            {
                // Every public property of the supplied object, usually an anonymous type, becomes
                // one binding keyed by the property name. For example new { Text = "Name" } gives
                // Text -> "Name".
                foreach (PropertyInfo item in templateBindings.GetType().GetProperties())
                {
                    // This cast throws InvalidCastException if a property is not a string.
                    string value = (string)item.GetValue(templateBindings);
                    TObject.TemplateBindings.Add(item.Name, value);
                }
            }
        }

        internal static IEnumerable<SortDescription> GetSortDesciptions(string value)
        {
            // Each comma-separated part becomes one SortDescription, and the list keeps the
            // written order as sort priority.
            return value.Split(',').Select(c => GetSortDescription(c)).Where(sd => sd != null);
        }

        internal static IEnumerable<GroupDescription> GetGroupDescriptions(string value)
        {
            // Names are trimmed of spaces only, e.g. "Country, City" gives the groups Country then
            // City.
            return value.Split(',').Select(n => new PropertyGroupDescription() { PropertyName = n.Trim(' ') });
        }

        private static SortDescription GetSortDescription(string sortExpression)
        {
            // Each part is "Property [ASC|DESC]". For example " Price desc" is trimmed and split
            // into ["Price","desc"], giving Price descending.
            var s = sortExpression.Trim(' ').Split(' ');
            bool ascending = true;
            // The direction check ignores case. Anything other than DESC, including a missing
            // word, means ascending, and extra words are ignored.
            if (s.Length > 1 && string.Compare("DESC", s[1], true) == 0)
            {
                ascending = false;
            }
            return new SortDescription() { Property = s[0], Ascending = ascending };
        }
    }
}
