// Moved out of C1/JsonNet/Converters/C1.AspNetCore.Mvc.FlexSheet.mvc.cs as it stood, so that the MVC 5 build (062's
// files) compiles it too: the view's HTML helper is ASP.NET Core's IHtmlHelper here and MVC 5's HtmlHelper there.
using System.Collections.Generic;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
#if ASPNETCORE
using Microsoft.AspNetCore.Mvc.Rendering;
#else
using IHtmlHelper = System.Web.Mvc.HtmlHelper;
#endif

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Represents a table in <see cref="FlexSheet"/> control.
    /// </summary>
    public class Table : IItemsSourceContainer<object>
    {
        private readonly IHtmlHelper _helper;

        private IList<TableColumn> _columns;

        internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<object>
        {
            // Resolves the data source through the helper given to the constructor, which may be
            // null.
            return BaseCollectionViewService<object>.GetDataSource<TDataSource>(this, _helper);
        }

        private void Initialize()
        {
            // These defaults must match the DefaultValue attributes on ShowHeaderRow and
            // ShowBandedRows.
            ShowHeaderRow = true;
            ShowBandedRows = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter row (for auto-filtering) is visible or not.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHeaderRow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the total row in the sheet table is visible or not.
        /// </summary>
        public bool ShowTotalRow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display colors in columns that alternate (band).
        /// </summary>
        public bool ShowBandedColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display colors in rows that alternate (band).
        /// </summary>
        [DefaultValue(true)]
        public bool ShowBandedRows { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the first column in the sheet table should be formatted 
        /// differently than the other columns.
        /// </summary>
        public bool AlterFirstColumn { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the last column in the sheet table should be formatted 
        /// differently than the other columns.
        /// </summary>
        public bool AlterLastColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the sheet table.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the range of <see cref="Table"/> object.
        /// </summary>
        public CellRange Range { get; set; }

        /// <summary>
        /// Gets or sets the style of <see cref="Table"/> object.
        /// </summary>
        public TableStyle Style { get; set; }

        /// <summary>
        /// Gets the columns collection.
        /// </summary>
        public IList<TableColumn> Columns
        {
            get { return _GetColumns(); }
        }

        private IItemsSource<object> _itemsSource;

        /// <summary>
        /// Gets or sets a data source from which to retrieve data to display in the table.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        public IItemsSource<object> ItemsSource
        {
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
            return _ShouldSerializeItemsSource();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Table" /> class.
        /// </summary>
        public Table() : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Table" /> class.
        /// </summary>
        /// <param name="helper">The helper.</param>
        public Table(IHtmlHelper helper)
        {
            _helper = helper;
            Initialize();
        }

        private IList<TableColumn> _GetColumns()
        {
            return _columns ?? (_columns = new List<TableColumn>());
        }

        private IItemsSource<object> _GetItemsSource()
        {
            // A default source is created only when a helper exists, and that source has server
            // reads disabled.
            if (_itemsSource == null && _helper != null)
            {
                _itemsSource = new CollectionViewService<object>(_helper);
                _itemsSource.DisableServerRead = true;
            }
            return _itemsSource;
        }

        private void _SetItemsSource(IItemsSource<object> value)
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
            // Unlike BoundSheet, the rule here is whether a source exists at all, not
            // ItemsSourceId; reading ItemsSource may create one first.
            return _itemsSource != null;
        }
    }
}
