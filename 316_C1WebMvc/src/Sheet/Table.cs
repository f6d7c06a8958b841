using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Converters;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Define a table that you can use to simplify data entry into FlexGrid control.
    /// </summary>
    [C1TagHelperName("c1-sheet-table")]
    public class Table : IBindingHolder, IDbContextHolder, IModelTypeHolder
    {
        /// <summary>
        /// Runs from the constructor, so the header row and banded rows start on, matching their
        /// DefaultValue(true) attributes; the other boolean options stay false.
        /// </summary>
        private void Initialize()
        {
            // Set default value for properies, event handlers, etc.
            ShowHeaderRow = true;
            ShowBandedRows = true;
        }

        /// <summary>
        /// Created on first read of Columns, so an unused table never allocates a list.
        /// </summary>
        private IList<TableColumn> _columns;

        /// <summary>
        /// Gets or sets a value that indicates whether the table header row is visible.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ShowHeaderRow { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the table total row is visible.
        /// </summary>
        [C1Ignore]
        public bool ShowTotalRow { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the table banded columns is visible.
        /// </summary>
        [C1Ignore]
        public bool ShowBandedColumns { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the table banded rows is visible.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ShowBandedRows { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the table first column is different style than the others.
        /// </summary>
        [C1Ignore]
        public bool AlterFirstColumn { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the table last column is different style than the others.
        /// </summary>
        [C1Ignore]
        public bool AlterLastColumn { get; set; }

        /// <summary>
        /// Name of the table.
        /// </summary>
        [C1Ignore]
        public string Name { get; set; }

        /// <summary>
        /// Range of the table.
        /// </summary>
        [C1Ignore]
        public C1.Web.Mvc.Grid.CellRange Range { get; set; }

        /// <summary>
        /// Table style.
        /// </summary>
        [C1Ignore]
        public TableStyle Style { get; set; }

        /// <summary>
        /// Column collection.
        /// </summary>
        [C1Ignore]
        public IList<TableColumn> Columns 
        { 
            get
            {
                // Never returns null; the first call creates and caches an empty list that callers
                // fill in place.
                return _GetColumns();
            } 
        }

        /// <summary>
        /// Gets or set the data source.
        /// </summary>
        /// <remarks>
        /// You can specify the list being displayed by setting this property. 
        /// </remarks>
        [C1HtmlHelperBuilderName("Bind")]
        [C1TagHelperIsAttribute(false)]
        [System.ComponentModel.Browsable(false)]
        public IItemsSource<object> ItemsSource
        {
            // The getter never returns null: an unset source is replaced by a lazily created empty
            // collection view.
            get { return _GetItemsSource(); }
            set { _SetItemsSource(value); }
        }

        /// <summary>
        /// Serializer hook found by name; hidden from IntelliSense because it is not meant for
        /// direct calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsSource()
        {
            return _ShouldSerializeItemsSource();
        }

        public Table()
        {
            Initialize();
        }

        private IList<TableColumn> _GetColumns()
        {
            // Lazy creation keeps one list per table, so items added through Columns are kept.
            return _columns ?? (_columns = new List<TableColumn>());
        }

        private IItemsSource<object> _itemsSource;

        private IItemsSource<object> _GetItemsSource()
        {
            if (_itemsSource == null)
            {
                // Created with a null source, so it holds no data until a binding is applied.
                _itemsSource = new CollectionViewService<object>(null);
                //to avoid reading data when binding to razor dynamic
                _itemsSource.DisableServerRead = true;
            }
            return _itemsSource;
        }

        private void _SetItemsSource(IItemsSource<object> value)
        {
            _itemsSource = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool _ShouldSerializeItemsSource()
        {
            // Serialization depends only on the model and data context types, not on what the
            // collection holds.
            return ItemsSourceBinding.IsItemsSourceDirty(DbContextType, ModelType);
        }

        /// <summary>
        /// Gets or sets the DataSourceModel class.
        /// </summary>
        /// <remarks>
        /// ModelType is the full qualified class, including assembly name.
        /// When ModelType is not null, the ItemsSource is the model data entity accessor.
        /// </remarks>
        [DisplayName("ModelClass")]
        [C1Description("Table_ModelType")]
        [TypeConverter(typeof(ModelTypeConverter))]
        [C1Ignore]
        public IModelTypeDescription ModelType { get; set; }

        /// <summary>
        /// Gets or sets the EF context class.
        /// </summary>
        [DisplayName("DataContext")]
        [C1Description("Table_DbContextType")]
        [TypeConverter(typeof(DbContextTypeConverter))]
        [C1Ignore]
        public IModelTypeDescription DbContextType { get; set; }
    }
}
