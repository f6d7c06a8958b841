// Moved out of C1/JsonNet/Converters/C1.AspNetCore.Mvc.FlexSheet.mvc.cs as it stood, so that the MVC 5 build (062's
// files) compiles it too: the view's HTML helper is ASP.NET Core's IHtmlHelper here and MVC 5's HtmlHelper there.
using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.Rendering;
#else
using IHtmlHelper = System.Web.Mvc.HtmlHelper;
#endif

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represent a sheet that can bind data from data source.
    /// </summary>
    /// <typeparam name="T">The generic type of data item in data source.</typeparam>
    public class BoundSheet<T> : Sheet, IItemsSourceContainer<T>
    {
        private IList<SortDescription> _sortDescriptions;
        /// <summary>
        /// Gets the list of <see cref="SortDescription"/> objects to sort rows in the sheet.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IList<SortDescription> SortDescriptions
        {
            // Created on first read, so the getter never returns null.
            get { return _sortDescriptions ?? (_sortDescriptions = new List<SortDescription>()); }
        }

        /// <summary>
        /// Each description goes both to this sheet's list and to the items source, which keeps the
        /// two in step.
        /// </summary>
        internal void AddSortDescriptions(IEnumerable<SortDescription> sds)
        {
            if(sds != null)
            {
                foreach(var sd in sds)
                {
                    SortDescriptions.Add(sd);
                    // ItemsSource is null when the sheet has no helper and no source was assigned,
                    // so calling this with descriptions then throws.
                    this.ItemsSource.SortDescriptions.Add(sd);
                }
            }
        }
        

        private IList<GroupDescription> _groupDescriptions;
        /// <summary>
        /// Gets the list of <see cref="GroupDescription"/> objects to group rows.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IList<GroupDescription> GroupDescriptions
        {
            // Created on first read, so the getter never returns null.
            get { return _groupDescriptions ?? (_groupDescriptions = new List<GroupDescription>()); }
        }

        /// <summary>
        /// Mirrors AddSortDescriptions: each group description is added to this sheet and to the
        /// items source.
        /// </summary>
        internal void AddGroupDescriptions(IEnumerable<GroupDescription> gds)
        {
            if (gds != null)
            {
                foreach (var gd in gds)
                {
                    GroupDescriptions.Add(gd);
                    this.ItemsSource.GroupDescriptions.Add(gd);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of rows per page in the sheet.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int PageSize { get; set; }

        internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<T>
        {
            // Resolves the data source through this sheet's helper, so a sheet built without a
            // helper has none to pass.
            return BaseCollectionViewService<T>.GetDataSource<TDataSource>(this, Helper);
        }

        private void Initialize()
        {
        }

        private IItemsSource<T> _itemsSource;

        /// <summary>
        /// Gets or sets a data source from which to retrieve data to display in the sheet.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        public IItemsSource<T> ItemsSource
        {
            // The getter may create a default source, so reading this property has a side effect.
            get { return _GetItemsSource(); }
            set { _SetItemsSource(value); }
        }

        /// <summary>
        /// A value indicates whether the ItemsSource should be serialized.
        /// </summary>
        /// <returns>
        /// True if the ItemsSource should be serialized, False otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            // Used by the serializer to decide whether to write the source inline or leave it to
            // ItemsSourceId.
            return _ShouldSerializeItemsSource();
        }

        /// <summary>
        /// Gets or sets a unique ID that is used by JavaScript code to refer to the items-source object.
        /// </summary>
        [Json(true, 1, "itemsSource")]
        [JsonConverter(typeof(ServiceConverter))]
        public string ItemsSourceId
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundSheet{T}" /> class.
        /// </summary>
        public BoundSheet():this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundSheet{T}" /> class.
        /// </summary>
        /// <param name="helper">The helper.</param>
        public BoundSheet(IHtmlHelper helper):base(helper)
        {
            Initialize();
        }

        private IItemsSource<T> _GetItemsSource()
        {
            // A default source is created only when a helper exists; without a helper the property
            // stays null until set.
            if (_itemsSource == null && Helper != null)
            {
                _itemsSource = new CollectionViewService<T>(Helper);
                // Server reads are turned off for the created source; the data comes from what is
                // bound on the server at render time.
                _itemsSource.DisableServerRead = true;
            }
            return _itemsSource;
        }

        private void _SetItemsSource(IItemsSource<T> value)
        {
            _itemsSource = value;
        }

        /// <summary>
        /// A value indicates whether the ItemsSource should be serialized.
        /// </summary>
        /// <returns>
        /// True if the ItemsSource should be serialized, False otherwise.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _ShouldSerializeItemsSource()
        {
            // The source is serialized inline only while no ID is set; once an ID is given, the
            // client resolves the source by that ID.
            return string.IsNullOrEmpty(ItemsSourceId);
        }

    }
}
