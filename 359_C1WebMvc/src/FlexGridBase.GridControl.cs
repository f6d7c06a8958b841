using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Web.Mvc.Grid;

using C1.Web.Mvc.Serialization;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    /// the base class for FlexGrid
    /// </summary>
    public abstract class FlexGridBase<T> : ItemsBoundControl<T>, IExtendable
    {

        /// <summary>
        /// Backing list for SortDescriptions, created on first read so a grid that never sorts
        /// holds no list.
        /// </summary>
        private IList<SortDescription> _sortDescriptions;

        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IList<SortDescription> SortDescriptions
        {
            // Lazily creates the list, so callers always get a non-null collection they can add
            // to.
            get
            {
                if (_sortDescriptions == null)
                {
                    _sortDescriptions = new List<SortDescription>();
                }
                return _sortDescriptions;
            }
        }

        /// <summary>
        /// Copies each description into both this grid's list and ItemsSource's list, so the two
        /// stay in step. Null input is ignored, and duplicates are added again without any check.
        /// </summary>
        internal void AddSortDescriptions(IEnumerable<SortDescription> sds)
        {
            if (sds != null)
            {
                foreach (var sd in sds)
                {
                    SortDescriptions.Add(sd);
                    // ItemsSource is dereferenced without a null check, so it must be set before
                    // this is called, or the first item throws.
                    ItemsSource.SortDescriptions.Add(sd);
                }
            }
        }

        /// <summary>
        /// Backing list for GroupDescriptions, created on first read.
        /// </summary>
        private IList<GroupDescription> _groupDescriptions;

        [C1Ignore]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual IList<GroupDescription> GroupDescriptions
        {
            get
            {
                if (_groupDescriptions == null)
                {
                    _groupDescriptions = new List<GroupDescription>();
                }
                return _groupDescriptions;
            }
        }

        /// <summary>
        /// Works like AddSortDescriptions: every group description goes into both lists, and a null
        /// sequence does nothing.
        /// </summary>
        internal void AddGroupDescriptions(IEnumerable<GroupDescription> gds)
        {
            if (gds != null)
            {
                foreach (var sd in gds)
                {
                    GroupDescriptions.Add(sd);
                    // As above, ItemsSource must be non-null by the time any description is added.
                    ItemsSource.GroupDescriptions.Add(sd);
                }
            }
        }

        /// <summary>
        /// Returns the columns as a flat sequence. Derived grids can override it so that script
        /// rendering and other callers see every leaf column.
        /// </summary>
        [DoNotObfuscate]
        internal virtual IEnumerable<ColumnBase> GetFlatColumns()
        {
            return Columns;
        }

        /// <summary>
        /// Off in the base class, so ValidationAttributesMap returns null unless a derived grid
        /// turns it on.
        /// </summary>
        [DoNotObfuscate]
        internal virtual bool SupportsUnobtrusiveValidation
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Cache for ValidationAttributesMap. It stays null until the first successful build.
        /// </summary>
        IDictionary<string, IDictionary<string, object>> _validationAttributesMap;

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public IDictionary<string, IDictionary<string, object>> ValidationAttributesMap
        {
            // The result is cached once built. If no metadata is found, the field stays null and
            // the lookup runs again on the next read.
            get
            {
                if (!SupportsUnobtrusiveValidation)
                {
                    return null;
                }

                if (_validationAttributesMap != null)
                {
                    return _validationAttributesMap;
                }

                // A property whose helper returns no attributes, or an empty set, is left out of
                // the map, so callers only ever see properties that have attributes.
                var metadatas = GetMetadatas();
                if (metadatas != null)
                {
                    _validationAttributesMap = new Dictionary<string, IDictionary<string, object>>();
                    foreach (var p in metadatas)
                    {
                        var attr = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(Helper, p.PropertyName, p);

                        if ((attr != null) && (attr.Count > 0))
                        {
                            _validationAttributesMap[p.PropertyName] = attr;
                        }
                    }
                }
                return _validationAttributesMap;
            }
        }

        // for adding validation attributes
        private IEnumerable<Microsoft.AspNetCore.Mvc.ModelBinding.ModelMetadata> GetMetadatas()
        {
            // Finds the item type in three steps: the generic argument T, then the source
            // collection's first generic argument, then the view model's element metadata.
            Type itemType = null;

            // ItemsSource are defined as <T>
            if (typeof(T) != typeof(object))
            {
                itemType = typeof(T);
            } // else get from source collection.
            else
            {
                // Only the first generic argument of the collection's runtime type is used. A
                // non-generic collection would throw here because the argument array is empty.
                if (ItemsSource != null && ItemsSource.SourceCollection != null)
                {
                    var sourceType = ItemsSource.SourceCollection.GetType();
                    itemType = sourceType.GetGenericArguments()[0];
                }
            }
            // If the item type is unknown or only object, view data metadata for the elements is
            // used when it exists. Otherwise the code falls through.
            if (itemType == null || itemType == typeof(object))
            {
                var md = Helper.ViewContext.ViewData.ModelMetadata;
                if (md == null)
                {
                    return null;
                }
                else
                {
                    if (md.ElementMetadata != null)
                    {
                        return md.ElementMetadata.Properties;
                    }
                }
            }
            // When there is no item type at all, there is nothing to build metadata from.
            if (itemType == null)
            {
                return null;
            }

            // Reaching this line with itemType equal to object means metadata is built for object
            // itself.
            return UnobtrusiveValidationHelper.GetMetadataForProperties(Helper, itemType);
        }

        [C1Ignore]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual int PageSize { get; set; }

        /// <summary>
        /// Renders JavaScript initialization code to specified text writer.
        /// </summary>
        /// <param name="writer">the specified writer</param>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            // Data-map collections are written out before the grid's own script, and filter data
            // maps before each extender's script. This order lets the client services exist before
            // the controls that point at them are created.
            foreach (var column in GetFlatColumns())
            {
                if (column.DataMap.ShouldSerializeItemsSource())
                {
                    // Only collection view services of object are rendered here. Any other kind of
                    // ItemsSource is skipped quietly.
                    var cvs = column.DataMap.ItemsSource as BaseCollectionViewService<object>;
                    cvs?.RenderScripts(writer, false);
                }
            }

            // The grid's own initialization is written after the column data-map services and
            // before every extender.
            base.RegisterStartupScript(writer);
            
            foreach (var extender in Extenders)
            {
                // For filter extenders, the value-filter data-map services of each column filter
                // are written before the filter's own script.
                var flexgridFilter = extender as FlexGridFilter<T>;
                if (flexgridFilter != null)
                {
                    foreach (ColumnFilter cf in flexgridFilter.ColumnFilters)
                    {
                        var valueFilter = cf.ValueFilter.DataMap;
                        if (valueFilter.ShouldSerializeItemsSource())
                        {
                            var cvs = valueFilter.ItemsSource as BaseCollectionViewService<object>;
                            cvs?.RenderScripts(writer, false);
                        }
                    }
                }
                // Every extender renders its script, whether or not it is a filter.
                extender.RenderScripts(writer, false);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Web.Mvc.FlexGridBase{T}"/> class.
        /// </summary>
		/// <param name="helper">
        /// An HtmlHelper instance used while rendering the control.
        /// </param>
        /// <param name="selector">
        /// The selector used to individualize the HTML tag when rendering the control.
        /// </param>
        protected FlexGridBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// The assigned values match each property's DefaultValue attribute, so a newly built grid
        /// does not serialize them as changes.
        /// </summary>
        private  void Initialize()
        {
            this.AllowDragging = AllowDragging.Columns;
            this.AllowMerging = AllowMerging.None;
            this.AllowResizing = C1.Web.Mvc.Grid.AllowResizing.Columns;
            this.AllowSorting = true;
            this.AutoClipboard = true;
            this.AutoGenerateColumns = true;
            this.AutoSizeMode = AutoSizeMode.Both;
            
            this.HeadersVisibility = C1.Web.Mvc.Grid.HeadersVisibility.All;
            this.SelectionMode = C1.Web.Mvc.Grid.SelectionMode.CellRange;
            
            this.ShowGroups = true;
            
            this.ShowSort = true;
            this.TreeIndent = 14;
            this.DeferResizing = false;

            // Obsolete members are set here as well, to keep their backing values consistent with
            // their DefaultValue attributes.
            this.SortRowIndex = null;
            this.ShowSelectedHeaders = HeadersVisibility.None;
            this.PreserveOutlineState = true;
            this.PreserveSelectedState = true;
            this.ShowErrors = true;
            this.ValidateEdits = true;

            // Goes through the obsolete wrapper, which sets AlternatingRowStep to 1. The explicit
            // assignment below then sets the same value.
            this.ShowAlternatingRows = true;

            this.KeyActionEnter = KeyAction.MoveDown;
            this.KeyActionTab = KeyAction.None;
            this.ShowDropDown = true;
            this.AutoScroll = true;
            this.AlternatingRowStep = 1;
            this.LazyRender = true;
            this.RefreshOnEdit = true;
            this.SortingType = C1.Web.Mvc.Grid.AllowSorting.SingleColumn;
            this.CopyHeaders = CopyHeader.None;
            this.AllowPinning = false;
            this.PinningType = PinningType.None;
            this.BigCheckboxes = false;
            this.PreserveWhiteSpace = false;
            this.ExpandSelectionOnCopyPaste = true;
            this.AnchorCursor = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the 'new item' row.
        /// By default this property drives the 'addnew' row and not the 'AllowEditing'.
        /// If you set 'AllowEditing=false' , 'addnew' row will still appear. But user will not be able
        /// to edit any cell.
        /// To set row to read only 'isReadOnly' property of GridCellFactory.
        /// </summary>
		[Json(JsonMode.Wijmo)]
        public virtual bool AllowAddNew { get; set; }

        public virtual bool AllowDelete { get; set; }

        [DefaultValue(AllowDragging.Columns)]
        public virtual AllowDragging AllowDragging { get; set; }

        [DefaultValue(AllowMerging.None)]
        virtual public AllowMerging AllowMerging { get; set; }

        [DefaultValue(AllowResizing.Columns)]
        virtual public AllowResizing AllowResizing { get; set; }

        /// <summary>
        /// Please use <see cref="SortingType"/> instead.
        /// </summary>
        [Obsolete("Please use SortingType instead.")]
        [DefaultValue(true)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool AllowSorting { get; set; }

        [DefaultValue(true)]
        public virtual bool AutoClipboard { get; set; }

		[Json(JsonMode.C1WebMvc)]
        [DefaultValue(true)]
        public virtual bool AutoGenerateColumns { get; set; }

        [DefaultValue(AutoSizeMode.Both)]
        public virtual AutoSizeMode AutoSizeMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the children path;
        /// </summary>
        public virtual string ChildItemsPath { get; set; }

        /// <summary>
        /// Gets or sets the number of columns to freeze.
        /// </summary>
        public virtual int FrozenColumns { get; set; }

        /// <summary>
        /// Gets or sets the number of rows to freeze.
        /// </summary>
        public virtual int FrozenRows { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the grouphead's format.
        /// </summary>
        public virtual string GroupHeaderFormat { get; set; }

        [DefaultValue(HeadersVisibility.All)]
        public virtual HeadersVisibility HeadersVisibility { get; set; }

        /// <summary>
        /// Gets or sets whether grid is readonly.
        /// </summary>
        public virtual bool IsReadOnly { get; set; }

        [DefaultValue(SelectionMode.CellRange)]
        public virtual SelectionMode SelectionMode { get; set; }

        [DefaultValue(true)]
        public virtual bool ShowGroups { get; set; }

        [DefaultValue(true)]
        public virtual bool ShowSort { get; set; }

        [DefaultValue(14)]
        public virtual int TreeIndent { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// AutoSizedColumn event.
        /// </summary>
        public virtual string OnClientAutoSizedColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// AutoSizedRow event
        /// </summary>
        public virtual string OnClientAutoSizedRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side AutoSizingColumn event.
        /// </summary>
        public virtual string OnClientAutoSizingColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side AutoSizingRow event.
        /// </summary>
        public virtual string OnClientAutoSizingRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side BeginningEdit event.
        /// </summary>
        public virtual string OnClientBeginningEdit { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side CellEditEnded event.
        /// </summary>
        public virtual string OnClientCellEditEnded { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side CellEditEnding event.
        /// </summary>
        public virtual string OnClientCellEditEnding { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side Copied event.
        /// </summary>
        public virtual string OnClientCopied { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side Copying event.
        /// </summary>
        public virtual string OnClientCopying { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DeletedRow event.
        /// </summary>
        public virtual string OnClientDeletedRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DeletingRow event.
        /// </summary>
        public virtual string OnClientDeletingRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DraggedColumn event.
        /// </summary>
        public virtual string OnClientDraggedColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DraggedRow event.
        /// </summary>
        public virtual string OnClientDraggedRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DraggingColumn event.
        /// </summary>
        public virtual string OnClientDraggingColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DraggingRow event.
        /// </summary>
        public virtual string OnClientDraggingRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side FormatItem event.
        /// </summary>
        public virtual string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side GroupCollapsedChanged event.
        /// </summary>
        public virtual string OnClientGroupCollapsedChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side GroupCollapsedChanging event.
        /// </summary>
        public virtual string OnClientGroupCollapsedChanging { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side ItemsSourceChanged event.
        /// </summary>
        public virtual string OnClientItemsSourceChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side LoadedRows event.
        /// </summary>
        [Json(true, 2, "loadedRows")]
        public virtual string OnClientLoadedRows { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side LoadingRows event.
        /// </summary>
        [Json(true, 2, "loadingRows")]
        public virtual string OnClientLoadingRows { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side Pasted event.
        /// </summary>
        public virtual string OnClientPasted { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side Pasting event.
        /// </summary>
        public virtual string OnClientPasting { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side PrepareCellForEdit event.
        /// </summary>
        public virtual string OnClientPrepareCellForEdit { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side ResizedColumn event.
        /// </summary>
        public virtual string OnClientResizedColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side ResizedRow event.
        /// </summary>
        public virtual string OnClientResizedRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side ResizingColumn event.
        /// </summary>
        public virtual string OnClientResizingColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side ResizingRow event.
        /// </summary>
        public virtual string OnClientResizingRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side RowAdded event.
        /// </summary>
        public virtual string OnClientRowAdded { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side RowEditEnded event.
        /// </summary>
        public virtual string OnClientRowEditEnded { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side RowEditEnding event.
        /// </summary>
        public virtual string OnClientRowEditEnding { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side ScrollPositionChanged event.
        /// </summary>
        public virtual string OnClientScrollPositionChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side SelectionChanged event.
        /// </summary>
        public virtual string OnClientSelectionChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side SelectionChanging event.
        /// </summary>
        public virtual string OnClientSelectionChanging { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side SortedColumn event.
        /// </summary>
        public virtual string OnClientSortedColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side SortingColumn event.
        /// </summary>
        public virtual string OnClientSortingColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side UpdatedLayout event.
        /// </summary>
        public virtual string OnClientUpdatedLayout { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side UpdatingLayout event.
        /// </summary>
        public virtual string OnClientUpdatingLayout { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side UpdatedView event.
        /// </summary>
        public virtual string OnClientUpdatedView { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side UpdatingView event.
        /// </summary>
        public virtual string OnClientUpdatingView { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DraggingColumnOver event.
        /// </summary>
        public virtual string OnClientDraggingColumnOver { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side DraggingRowOver event.
        /// </summary>
        public virtual string OnClientDraggingRowOver { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side PastedCell event.
        /// </summary>
        public virtual string OnClientPastedCell { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side PastingCell event.
        /// </summary>
        public virtual string OnClientPastingCell { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side RowEditStarted event.
        /// </summary>
        public virtual string OnClientRowEditStarted { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side event handler which is associated with the 
        /// client side RowEditStarting event.
        /// </summary>
        public virtual string OnClientRowEditStarting { get; set; }

        /// <summary>
        /// A delegate defining the function 
        /// invoked to format items. This delegate accepts 3 parameters: panel, rng and cell element,
        /// And sample usage: function (panel, r, c, cell) { cell.innerHTML = 'item ' + panel.getCellData(r, c); }
        ///  });
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets the selected range. It starts as a clone of the shared (0, 0) default.
        /// </summary>
        public virtual C1.Web.Mvc.Grid.CellRange Selection
        {
            get
            {
                return _GetSelection();
            }
            set
            {
                _SetSelection(value);
            }
        }

        /// <summary>
        /// Selection is serialized only when it differs from the (0, 0) default.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeSelection()
        {
            return _ShouldSerializeSelection();
        }

        [Json(JsonMode.C1WebMvc)]
        public virtual IList<Column> Columns { get { return _GetColumns(); } }
        public virtual CellTemplate RowHeadersTemplate { get { return _GetRowHeadersTemplate(); } }
        public virtual CellTemplate ColumnHeadersTemplate { get { return _GetColumnHeadersTemplate(); } }
        public virtual CellTemplate CellsTemplate { get { return _GetCellsTemplate(); } }
        public virtual CellTemplate TopLeftCellsTemplate { get { return _GetTopLeftCellsTemplate(); } }

        [DefaultValue(false)]
        public virtual bool DeferResizing { get; set; }
        [DefaultValue(null)]
        public virtual int? SortRowIndex { get; set; }
        public virtual string ColumnLayout { get; set; }
        /// <summary>
        /// ColumnLayout is serialized only when it is non-empty.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeColumnLayout()
        {
            return _ShouldSerializeColumnLayout();
        }
        public virtual bool ShowMarquee { get; set; }
        [DefaultValue(HeadersVisibility.None)]
        public virtual HeadersVisibility ShowSelectedHeaders { get; set; }
        public virtual bool StickyHeaders { get; set; }
        public virtual bool ImeEnabled { get; set; }
        [DefaultValue(true)]
        public virtual bool PreserveOutlineState { get; set; }
        [DefaultValue(true)]
        public virtual bool PreserveSelectedState { get; set; }
        public virtual bool ShowColumnFooters { get; set; }
        public virtual string ColumnFootersRowHeaderText { get; set; }
        [DefaultValue(true)]
        public virtual bool ShowErrors { get; set; }
        [DefaultValue(true)]
        public virtual bool ValidateEdits { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the new item row is shown at the top of the grid.
        /// </summary>
        [Json(JsonMode.C1WebMvc)]
        public virtual bool NewRowAtTop { get; set; }

        /// <summary>
        /// A wrapper over AlternatingRowStep: true writes 1, false writes 0, and reading it returns
        /// whether the step is above zero. For example, a step of 3 reads back as true.
        /// </summary>
        [Obsolete("ShowAlternatingRows has been deprecated; please use AlternatingRowStep instead.")]
        [DefaultValue(true)]
        public virtual bool ShowAlternatingRows { get { return _GetShowAlternatingRows(); } set { _SetShowAlternatingRows(value); } }

        public virtual CellTemplate ColumnFootersTemplate { get { return _GetColumnFootersTemplate(); } }
        public virtual CellTemplate BottomLeftCellsTemplate { get { return _GetBottomLeftCellsTemplate(); } }

        public virtual System.Drawing.Point ScrollPosition { get; set; }

        public virtual bool? CloneFrozenCells { get; set; }

        /// <summary>
        /// Gets or sets a function that takes a DataItem and a property value and return true if value is valid for the item, false otherwise.
        /// </summary>
        /// <example>
        /// <code>
        /// <![CDATA[
        /// @(Html.C1().FlexGrid<T>().ItemValidator("function(item, prop, value) { return value > 500; }"))
        /// ]]>
        /// </code>
        /// </example>
        [JsonConverter(typeof(FunctionConverter))]
        public virtual string ItemValidator { get; set; }

        [DefaultValue(KeyAction.MoveDown)]
        public virtual KeyAction KeyActionEnter { get; set; }

        [DefaultValue(KeyAction.None)]
        public virtual KeyAction KeyActionTab { get; set; }

        public virtual string RowHeaderPath { get; set; }

        public virtual bool? QuickAutoSize { get; set; }

        [DefaultValue(true)]
        public virtual bool ShowDropDown { get; set; }

        /// <summary>
        /// A wrapper over the first entry of VirtualizationThresholds.
        /// </summary>
        [C1Ignore]
        [Obsolete("Please use VirtualizationThresholds instead of.")]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual int VirtualizationThreshold { get { return _GetVirtualizationThreshold(); } set { _SetVirtualizationThreshold(value); } }

        [DefaultValue(true)]
        public bool AutoScroll { get; set; }

        public string OnClientItemsSourceChanging { get; set; }

        /// <summary>
        /// Holds two entries and is allocated on first use by the VirtualizationThresholds getter.
        /// </summary>
        int[] _virtualThresholds;
        /// <summary>
        /// Serialized under the client name virtualizationThreshold, and only when one of its two
        /// entries is non-zero.
        /// </summary>
        [Json("virtualizationThreshold")]
        public virtual Int32[] VirtualizationThresholds { get { return _GetVirtualizationThresholds(); } }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public bool ShouldSerializeVirtualizationThresholds()
        {
            return _ShouldSerializeVirtualizationThresholds();
        }

        public bool AutoSearch { get; set; }

        public virtual int DefaultRowSize { get; set; }
        public virtual int DefaultColumnSize { get; set; }

        HeaderTemplate _headerTemplate;
        public virtual HeaderTemplate HeaderTemplate { get { return this._GetHeaderTemplate(); } set { this._SetHeaderTemplate(value); } }
        [DefaultValue(1)]
        public virtual int AlternatingRowStep { get; set; }

        ErrorTooltip _errorTip;

        public ErrorTooltip ErrorTip
        {
            get
            {
                return _GetErrorTip();
            }
        }

        public virtual bool AutoRowHeights { get; set; }

        [DefaultValue(true)]
        public virtual bool LazyRender { get; set; }

        [DefaultValue(true)]
        public virtual bool RefreshOnEdit { get; set; }
        [DefaultValue(C1.Web.Mvc.Grid.AllowSorting.SingleColumn)]
        public virtual AllowSorting SortingType { get; set; }

        /// <summary>
        /// Each grid instance has its own dictionary, so a change made through DefaultTypeWidth on
        /// one grid does not affect others.
        /// </summary>
        readonly Dictionary<string, int> _defaultTypeWidth = new Dictionary<string, int>();

        public virtual IDictionary<string, int> DefaultTypeWidth { get { return _GetDefaultTypeWidth(); } }

        [DefaultValue(CopyHeader.None)]
        public virtual CopyHeader CopyHeaders { get; set; }

        /// <summary>
        /// The shared default is never handed out directly. Each grid starts from its own clone, so
        /// changing one grid's selection does not change the default used for comparison.
        /// </summary>
        static readonly C1.Web.Mvc.Grid.CellRange _defaultSelection = new C1.Web.Mvc.Grid.CellRange(0, 0);
        C1.Web.Mvc.Grid.CellRange _selection = FlexGridBase<T>._defaultSelection.Clone();

        IList<Extender> _extenders;
        [Ignore]
        public IList<Extender> Extenders
        {
            get
            {
                if (_extenders == null)
                {
                    _extenders = new List<Extender>();
                }
                return _extenders;
            }
        }

        /// <summary>
        /// Please use <see cref="PinningType"/> instead.
        /// </summary>
        [Obsolete("Please use PinningType instead.")]
        [DefaultValue(false)]
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public virtual bool AllowPinning { get; set; }

        public virtual string OnClientPinningColumn { get; set; }
        public virtual string OnClientPinnedColumn { get; set; }

        [DefaultValue(PinningType.None)]
        public virtual PinningType PinningType { get; set; }

        [DefaultValue(false)]
        public virtual bool BigCheckboxes { get; set; }

        /// <summary>
		/// This member is reserved for API use and is not intended to be used directly from your code.
		/// </summary>
        [DefaultValue(false)]
        public virtual bool PreserveWhiteSpace { get; set; }

        public bool CaseSensitiveSearch { get; set; }

        [DefaultValue(true)]
        public bool ExpandSelectionOnCopyPaste { get; set; }

        public virtual bool ShowPlaceholders { get; set; }
        [DefaultValue(false)]
        public virtual bool AnchorCursor { get; set; }



        /// <summary>
        /// Allocates the two-entry array lazily. Index 0 is also what the obsolete single-value
        /// property reads and writes.
        /// </summary>
        int[] _GetVirtualizationThresholds()
        {
            return this._virtualThresholds ?? (this._virtualThresholds = new int[2]);
        }

        void _SetVirtualizationThreshold(int value)
        {
            this.VirtualizationThresholds[0] = value;
        }

        int _GetVirtualizationThreshold()
        {
            return this.VirtualizationThresholds[0];
        }

        /// <summary>
        /// Skipped when the array was never allocated or was not two long. For example, {0, 0} is
        /// not serialized, and {0, 50} is.
        /// </summary>
        bool _ShouldSerializeVirtualizationThresholds()
        {
            if (this._virtualThresholds == null || this._virtualThresholds.Length != 2)
            {
                return false;
            }

            return this._virtualThresholds[0] != 0 || this._virtualThresholds[1] != 0;
        }


        
        HeaderTemplate _GetHeaderTemplate()
        {
            return this._headerTemplate;
        }
        void _SetHeaderTemplate(HeaderTemplate value)
        {
            this._headerTemplate = value;
        }
        /// <summary>
        /// Only a header template that has been set is serialized.
        /// </summary>
        bool _ShouldSerializeHeaderTemplate()
        {
            return this._headerTemplate != null;
        }


        C1.Web.Mvc.Grid.CellRange _GetSelection()
        {
            return this._selection;
        }

        void _SetSelection(C1.Web.Mvc.Grid.CellRange value)
        {
            this._selection = value;
        }

        /// <summary>
        /// Uses Equals against the static default. A selection set to null therefore counts as
        /// different from the default and is serialized.
        /// </summary>
        bool _ShouldSerializeSelection()
        {
            return !Equals(FlexGridBase<T>._defaultSelection, this._selection);
        }

        bool _ShouldSerializeColumnLayout()
        {
            return !string.IsNullOrEmpty(this.ColumnLayout);
        }

        private IList<Column> _columns;

        IList<Column> _GetColumns()
        {
            if (this._columns == null)
            {
                this._columns = new List<Column>();
            }

            return this._columns;
        }

        CellTemplate _rowHeadersTemplate;
        CellTemplate _columnHeadersTemplate;
        CellTemplate _cellsTemplate;
        CellTemplate _topLeftCellsTemplate;
        CellTemplate _columnFootersTemplate;
        CellTemplate _bottomLeftCellsTemplate;

        /// <summary>
        /// Each template getter creates its template on first read, so callers can configure it
        /// directly without a null check.
        /// </summary>
        CellTemplate _GetRowHeadersTemplate()
        {
            return this._rowHeadersTemplate ?? (this._rowHeadersTemplate = new CellTemplate());
        }

        CellTemplate _GetColumnHeadersTemplate()
        {
            return this._columnHeadersTemplate ?? (this._columnHeadersTemplate = new CellTemplate());

        }

        CellTemplate _GetCellsTemplate()
        {
            return this._cellsTemplate ?? (this._cellsTemplate = new CellTemplate());
        }

        CellTemplate _GetTopLeftCellsTemplate()
        {
            return this._topLeftCellsTemplate ?? (this._topLeftCellsTemplate = new CellTemplate());
        }

        CellTemplate _GetColumnFootersTemplate()
        {
            return this._columnFootersTemplate ?? (this._columnFootersTemplate = new CellTemplate());
        }

        CellTemplate _GetBottomLeftCellsTemplate()
        {
            return this._bottomLeftCellsTemplate ?? (this._bottomLeftCellsTemplate = new CellTemplate());
        }

        void _SetShowAlternatingRows(bool value)
        {
            this.AlternatingRowStep = value ? 1 : 0;
        }

        bool _GetShowAlternatingRows()
        {
            return this.AlternatingRowStep > 0;
        }

        ErrorTooltip _GetErrorTip()
        {
            return this._errorTip ?? (this._errorTip = new ErrorTooltip());
        }

        /// <summary>
        /// Returns the grid's own dictionary itself, not a copy.
        /// </summary>
        Dictionary<string, int> _GetDefaultTypeWidth()
        {
            return _defaultTypeWidth;
        }
    }
}
