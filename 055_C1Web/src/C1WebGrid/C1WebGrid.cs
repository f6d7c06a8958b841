/*
 * Renders a data-bound HTML table as an ASP.NET server control, with paging, sorting, row editing,
 * column sizing and moving, fixed columns, scroll bars and grouping of rows by column. DataBind
 * binds the data source through a GridDataBinder, merges declared and generated columns into
 * allColumns and builds a nested table of C1GridItem rows. On later postbacks CreateChildControls
 * rebuilds the same tree from the row count kept in view state, so child controls get their state
 * back without the data. Client scripts report widths, group toggles and scroll offsets through
 * hidden fields read in LoadPostData, and commands arrive through RaisePostBackEvent and
 * OnBubbleEvent. OnPreRender settles group rows, layout flags and scripts, then Render styles rows
 * and cells and wraps the table in split or scroll panels.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Util.DLL2XSD;
using C1.Util.Localization;
using C1.Web.C1WebGrid.Data;
using C1.Web.C1WebGrid.Util.Serialization;
using C1.Web.Data.WebControls;

namespace C1.Web.C1WebGrid
{
    /// <summary>
    /// Implements INamingContainer so child control IDs are scoped under the grid,
    /// IPostBackDataHandler so the hidden fields filled by client script are read on postback, and
    /// IPostBackEventHandler so colon-separated event strings reach RaisePostBackEvent.
    /// </summary>
    [Intellisense(true, TopLevel = true)]
    [Localizable(true)]
    [System.Drawing.ToolboxBitmap(typeof(C1WebGrid))]
    [DefaultEvent("SelectedIndexChanged")]
    [DefaultProperty("DataSource")]
    [Designer(typeof(C1.Web.C1WebGrid.Design.C1WebGridDesigner), typeof(System.ComponentModel.Design.IDesigner))]
    [LicenseProvider(typeof(C1.Win.ProviderInfo))]
    [ToolboxData("<{0}:C1WebGrid runat=server></{0}:C1WebGrid>")]
    public class C1WebGrid : WebControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler
    {
        /// <summary>
        /// Row indexes below zero mark rows that are not data rows, while data rows are numbered
        /// from zero up, so these constants must stay negative and distinct. The pager constants
        /// also end up in the pager row IDs, for example pager_-3.
        /// </summary>
        internal const int HeaderRowIndex = -1;
        internal const int FooterRowIndex = -2;
        internal const int TopPagerRowIndex = -3;
        internal const int BottomPagerRowIndex = -4;
        internal const int SpacerRowIndex = -5;
        internal const int PlaceholderRowIndex = -6;

        /// <summary>
        /// Result of license validation in the constructor; only the parsed isLicensed flag is used
        /// afterwards, to decide whether OnPreRender registers the evaluation alert script.
        /// </summary>
        private License license;
        private TableItemStyle itemStyle;
        private TableItemStyle alternatingItemStyle;
        private TableItemStyle selectedItemStyle;
        private TableItemStyle editItemStyle;
        private TableItemStyle footerStyle;
        private TableItemStyle headerStyle;
        private TableItemStyle groupingStyle;
        /// <summary>
        /// Recreated by CreateDataBinder at the start of each hierarchy build. GetMainTable,
        /// PrepareControlHierarchy and BuildSplitLayout read its PagedSource, so they depend on a
        /// hierarchy having been built earlier in the same request.
        /// </summary>
        private GridDataBinder dataBinder;
        private object dataSource;
        /// <summary>
        /// Declared columns followed by generated ones, rebuilt by MergeColumns. Cells in every row
        /// are created in this order, so position i in allColumns describes cell i of a row, apart
        /// from spanning group cells.
        /// </summary>
        internal C1ColumnCollection allColumns;
        /// <summary>
        /// Columns produced by the binder when columns are generated; they are saved in slot 9 of
        /// the view state array so a postback can rebuild rows without the data source.
        /// </summary>
        internal C1ColumnCollection generatedColumns;
        private C1ColumnCollection declaredColumns;
        /// <summary>
        /// Columns dragged into the grouping area, in grouping order. It is read only while
        /// AllowGrouping is on and AutoGenerateColumns is off, and it is not part of the saved view
        /// state array.
        /// </summary>
        private GroupColumnCollection groupedColumns;
        /// <summary>
        /// Holds data rows only, kept apart from header, footer and group rows, so Items[i] lines
        /// up with data index i and with DataKeysArray[i].
        /// </summary>
        private C1ItemCollection items;
        private C1PagerStyle pagerStyle;
        private DataKeyCollection dataKeys;

        private bool isLicensed = false;
        /// <summary>
        /// Two comma-separated numbers pasted directly into the startup script calls. LoadPostData
        /// only replaces it with a posted value that matches a pair of signed decimals, so the
        /// script text stays numeric.
        /// </summary>
        private string scrollPosition = "0,0";
        /// <summary>
        /// Counter for tabIndex attributes. CreateControlHierarchy resets it to 100 and
        /// InitializeItem increments before each use, so the first web control in the grid gets 101
        /// and numbering runs on across all rows in build order.
        /// </summary>
        private short tabIndex = 100;
        /// <summary>
        /// Layout flags filled by UpdateLayoutFlags during OnPreRender. Until that call they hold
        /// their previous value, false on a new instance, so code that runs while the hierarchy is
        /// built sees the older state.
        /// </summary>
        private bool needsScrollLayout = false;
        private bool hasFixedColumns = false;
        private bool hasGroupLevels = false;

        /// <summary>
        /// True only inside a designer site; it turns off data key capture, group building, browser
        /// detection and client scripts.
        /// </summary>
        internal bool InDesignMode
        {
            get { return Site != null && Site.DesignMode; }
        }

        /// <summary>
        /// Compares the raw dir attribute, so only the exact lowercase value rtl counts.
        /// </summary>
        internal bool IsRightToLeft
        {
            get { return Attributes["dir"] == "rtl"; }
        }

        /// <summary>
        /// Width used wherever a column's own ColumnWidth value is zero, as in BuildGroupArea.
        /// Defaults to 120 pixels; a negative unit value throws.
        /// </summary>
        [Layout(LayoutTypeFlags.Sizes)]
        public Unit DefaultColumnWidth
        {
            get
            {
                object value = ViewState["DefColWidth"];
                if (value == null)
                    return Unit.Pixel(120);
                return (Unit)value;
            }
            set
            {
                if (value.Value < 0d)
                    throw new ArgumentOutOfRangeException("value");
                ViewState["DefColWidth"] = value;
            }
        }

        /// <summary>
        /// Defaults to 22 pixels when unset; a negative unit value throws.
        /// </summary>
        [Layout(LayoutTypeFlags.Sizes)]
        public Unit DefaultRowHeight
        {
            get
            {
                object value = ViewState["DefRowHeight"];
                if (value == null)
                    return Unit.Pixel(22);
                return (Unit)value;
            }
            set
            {
                if (value.Value < 0d)
                    throw new ArgumentOutOfRangeException("value");
                ViewState["DefRowHeight"] = value;
            }
        }

        /// <summary>
        /// Any value other than None on either scroll bar marks the header row Fixed in
        /// InitializeItem, which turns on the fixed layout at render and the scroll hidden field.
        /// ApplyScrollBarStyle maps the value to CSS overflow settings.
        /// </summary>
        [DefaultValue(C1ScrollBarStyle.None)]
        [Layout(LayoutTypeFlags.Appearance)]
        public C1ScrollBarStyle HScrollBarStyle
        {
            get
            {
                object value = ViewState["HScrollBarStyle"];
                if (value == null)
                    return C1ScrollBarStyle.None;
                return (C1ScrollBarStyle)value;
            }
            set { ViewState["HScrollBarStyle"] = value; }
        }

        [Layout(LayoutTypeFlags.Appearance)]
        [DefaultValue(C1ScrollBarStyle.None)]
        public C1ScrollBarStyle VScrollBarStyle
        {
            get
            {
                object value = ViewState["VScrollBarStyle"];
                if (value == null)
                    return C1ScrollBarStyle.None;
                return (C1ScrollBarStyle)value;
            }
            set { ViewState["VScrollBarStyle"] = value; }
        }

        /// <summary>
        /// Sizing only takes effect for Internet Explorer here: OnPreRender registers the
        /// resized-columns hidden field just for that browser, and LoadPostData reads widths from
        /// that field.
        /// </summary>
        [DefaultValue(false)]
        [Layout(LayoutTypeFlags.Behavior)]
        public bool AllowColSizing
        {
            get
            {
                object value = ViewState["AllowColSizing"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowColSizing"] = value; }
        }

        /// <summary>
        /// Allows the ColMove postback and adds the two hidden arrow images, but only while the
        /// header is shown and at least one declared column exists.
        /// </summary>
        [Layout(LayoutTypeFlags.Behavior)]
        [DefaultValue(false)]
        public bool AllowColMoving
        {
            get
            {
                object value = ViewState["AllowColMoving"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowColMoving"] = value; }
        }

        [Layout(LayoutTypeFlags.Behavior)]
        [DefaultValue(false)]
        public virtual bool AllowSorting
        {
            get
            {
                object value = ViewState["AllowSorting"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowSorting"] = value; }
        }

        /// <summary>
        /// When on, a Sort command cycles the clicked column's SortDirection and clears the other
        /// ungrouped columns, and binding sorts a DataView source by BuildSortExpression. Other
        /// source types are not sorted by the grid.
        /// </summary>
        [Layout(LayoutTypeFlags.Behavior)]
        [DefaultValue(false)]
        public virtual bool AllowAutoSort
        {
            get
            {
                object value = ViewState["AllowAutoSort"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowAutoSort"] = value; }
        }

        /// <summary>
        /// Copied into each new binder. When on, CreateControlHierarchy checks CurrentPageIndex
        /// against the page count and stores PageCount.
        /// </summary>
        [Layout(LayoutTypeFlags.Behavior)]
        [LocalizedCategory("Data")]
        [DefaultValue(false)]
        public bool AllowPaging
        {
            get
            {
                object value = ViewState["AllowPaging"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowPaging"] = value; }
        }

        /// <summary>
        /// Passed to the binder together with VirtualItemCount; this class does no paging
        /// arithmetic of its own.
        /// </summary>
        [DefaultValue(false)]
        [Layout(LayoutTypeFlags.Behavior)]
        [LocalizedCategory("Data")]
        public bool AllowCustomPaging
        {
            get
            {
                object value = ViewState["AllowCustomPaging"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowCustomPaging"] = value; }
        }

        /// <summary>
        /// Interactive grouping needs this on and AutoGenerateColumns off. That pair decides
        /// whether an outer container with a grouping area row is built, and the same test recurs
        /// in the layout methods below.
        /// </summary>
        [Layout(LayoutTypeFlags.Behavior)]
        [DefaultValue(false)]
        public bool AllowGrouping
        {
            get
            {
                object value = ViewState["AllowGrouping"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowGrouping"] = value; }
        }

        /// <summary>
        /// Prefix joined directly to file names by GetClientScriptUrl with no separator added, so a
        /// changed value must end with a slash.
        /// </summary>
        [DefaultValue("/c1webgrid_client/v1_13/")]
        [LocalizedDescription("The directory which contains client script and images.")]
        public string ClientDir
        {
            get
            {
                object value = ViewState["ClientDir"];
                if (value == null)
                    return "/c1webgrid_client/v1_13/";
                return (string)value;
            }
            set { ViewState["ClientDir"] = value; }
        }

        /// <summary>
        /// Rows per page handed to the binder; values below 1 throw.
        /// </summary>
        [Layout(LayoutTypeFlags.Sizes)]
        [DefaultValue(10)]
        public int PageSize
        {
            get
            {
                object value = ViewState["PageSize"];
                if (value == null)
                    return 10;
                return (int)value;
            }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                ViewState["PageSize"] = value;
            }
        }

        /// <summary>
        /// Written only by CreateControlHierarchy, with the binder's page count, when paging is on.
        /// Before any paged bind it reports 1, which the numeric pager then uses.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PageCount
        {
            get
            {
                object value = ViewState["PageCount"];
                if (value == null)
                    return 1;
                return (int)value;
            }
        }

        /// <summary>
        /// Not range-checked when set. The next bind throws if it is negative or not below the page
        /// count, and the Page command in OnBubbleEvent only reports a new index, so the page
        /// handler has to set this and rebind for the page to change.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentPageIndex
        {
            get
            {
                object value = ViewState["CurrentPageIndex"];
                if (value == null)
                    return 0;
                return (int)value;
            }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        /// <summary>
        /// Negative values throw; the value is passed to the binder for custom paging.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(0)]
        public virtual int VirtualItemCount
        {
            get
            {
                object value = ViewState["VirtualItemCount"];
                if (value == null)
                    return 0;
                return (int)value;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                ViewState["VirtualItemCount"] = value;
            }
        }

        /// <summary>
        /// -1 means no row is in edit mode and smaller values throw. The row whose data index
        /// matches is built as an EditItem, which wins over selection, and Update writes that row
        /// back.
        /// </summary>
        [DefaultValue(-1)]
        [Browsable(false)]
        public virtual int EditItemIndex
        {
            get
            {
                object value = ViewState["EditItemIndex"];
                if (value == null)
                    return -1;
                return (int)value;
            }
            set
            {
                if (value < -1)
                    throw new ArgumentOutOfRangeException("value");
                ViewState["EditItemIndex"] = value;
            }
        }

        [Bindable(true)]
        [LocalizedDescription("The index of the selected item.")]
        [DefaultValue(-1)]
        public virtual int SelectedIndex
        {
            get
            {
                object value = ViewState["SelectedIndex"];
                if (value == null)
                    return -1;
                return (int)value;
            }
            // Besides storing the index, the setter retypes rows already built so their style
            // follows without a rebind. The old row goes back to Item or AlternatingItem unless it
            // is being edited, and the new row becomes SelectedItem; an index at or past
            // Items.Count is stored but changes no row.
            set
            {
                if (value < -1)
                    throw new ArgumentOutOfRangeException();
                int oldIndex = SelectedIndex;
                ViewState["SelectedIndex"] = value;
                if (items != null)
                {
                    // Goes through Controls, which runs EnsureChildControls, so the rows exist
                    // before they are retyped; the returned table is not used.
                    GetMainTable();
                    C1GridItem item;
                    if (oldIndex != -1 && items.Count > oldIndex)
                    {
                        item = items[oldIndex];
                        if (item.ItemType != C1ListItemType.EditItem)
                        {
                            C1ListItemType itemType = C1ListItemType.Item;
                            // Parity matches how CreateControlHierarchy typed rows: index 3 goes
                            // back to AlternatingItem and index 4 to Item.
                            if (oldIndex % 2 != 0)
                                itemType = C1ListItemType.AlternatingItem;
                            item.SetItemType(itemType);
                        }
                    }
                    if (value != -1 && items.Count > value)
                    {
                        item = items[value];
                        item.SetItemType(C1ListItemType.SelectedItem);
                    }
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual C1GridItem SelectedItem
        {
            // Returns null only for -1; any other stored index is looked up in Items.
            get
            {
                if (SelectedIndex == -1)
                    return null;
                return Items[SelectedIndex];
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Layout(LayoutTypeFlags.Columns)]
        [Editor(typeof(C1.Web.C1WebGrid.Design.C1ColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual C1ColumnCollection Columns
        {
            // Created on first use and, if the grid already tracks view state, made to track at
            // once so later column changes are saved; TrackViewState covers a collection created
            // before tracking starts.
            get
            {
                if (declaredColumns == null)
                {
                    declaredColumns = new C1ColumnCollection(this);
                    if (IsTrackingViewState)
                        ((IStateManager)declaredColumns).TrackViewState();
                }
                return declaredColumns;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual GroupColumnCollection GroupedColumns
        {
            get
            {
                if (groupedColumns == null)
                    groupedColumns = new GroupColumnCollection(this);
                return groupedColumns;
            }
        }

        /// <summary>
        /// Makes every access to the children build them first, so helpers such as GetMainTable can
        /// trigger CreateChildControls just by reading Controls.
        /// </summary>
        public override ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual C1ItemCollection Items
        {
            get
            {
                if (items == null)
                    items = new C1ItemCollection();
                return items;
            }
        }

        [TypeConverter(typeof(System.Web.UI.Design.DataSourceConverter))]
        [Bindable(true)]
        [LocalizedCategory("Data")]
        [DefaultValue((string)null)]
        [LocalizedDescription("The data source used to build up the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            // Held only in a field, not in view state, so it must be assigned again before each
            // DataBind; rebuilding on postback does not use it.
            get { return dataSource; }
            set { dataSource = value; }
        }

        [LocalizedCategory("Data")]
        [DefaultValue("")]
        [LocalizedDescription("The data member used to build up the control.")]
        [TypeConverter(typeof(System.Web.UI.Design.DataMemberConverter))]
        [Bindable(true)]
        public string DataMember
        {
            // Returns null rather than an empty string when unset; the value goes to the binder as
            // is.
            get
            {
                object value = ViewState["DataMember"];
                if (value == null)
                    return null;
                return (string)value;
            }
            set { ViewState["DataMember"] = value; }
        }

        /// <summary>
        /// Defaults to true. While it is true, interactive grouping is off and ApplyGroups builds
        /// no group rows.
        /// </summary>
        [Layout(LayoutTypeFlags.Behavior)]
        [DefaultValue(true)]
        public virtual bool AutoGenerateColumns
        {
            get
            {
                object value = ViewState["AutoGenerateColumns"];
                if (value == null)
                    return true;
                return (bool)value;
            }
            set { ViewState["AutoGenerateColumns"] = value; }
        }

        /// <summary>
        /// Removes the stored value, so the getter falls back to an empty string.
        /// </summary>
        public void ResetDataKeyField()
        {
            object value = ViewState["DataKeyField"];
            if (value != null)
                ViewState.Remove("DataKeyField");
        }

        [DefaultValue("")]
        [LocalizedDescription("The field in the datasource used to populate the DataKeys collection")]
        [LocalizedCategory("Data")]
        public string DataKeyField
        {
            // May name several fields, which DataKeyHelper.SplitFieldNames separates. An empty
            // value turns off key capture during binding, leaving DataKeysArray empty, so
            // UpdateRow throws for every row.
            get
            {
                object value = ViewState["DataKeyField"];
                if (value == null)
                    return string.Empty;
                return (string)value;
            }
            set { ViewState["DataKeyField"] = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DataKeyCollection DataKeys
        {
            // Built once from DataKeysArray on first access and kept afterwards.
            get
            {
                if (dataKeys == null)
                    dataKeys = new DataKeyCollection(DataKeysArray);
                return dataKeys;
            }
        }

        /// <summary>
        /// Stored in view state so keys captured at bind time survive postbacks; the first read
        /// creates and stores an empty list. It holds one entry per bound row, in data index order,
        /// with the values of the key fields for that row.
        /// </summary>
        protected ArrayList DataKeysArray
        {
            get
            {
                object value = ViewState["DataKeys"];
                if (value == null)
                {
                    value = new ArrayList();
                    ViewState["DataKeys"] = value;
                }
                return (ArrayList)value;
            }
        }

        [Bindable(true)]
        [Layout(LayoutTypeFlags.Appearance)]
        [LocalizedCategory("Appearance")]
        [DefaultValue(-1)]
        [LocalizedDescription("The cell padding of the rendered table.")]
        public virtual int CellPadding
        {
            // Returns the default without touching ControlStyle, so reading does not create the
            // style object; the setter does create it through ControlStyle.
            get
            {
                if (!ControlStyleCreated)
                    return -1;
                return ((TableStyle)ControlStyle).CellPadding;
            }
            set { ((TableStyle)ControlStyle).CellPadding = value; }
        }

        [Bindable(true)]
        [LocalizedDescription("The cell spacing of the rendered table.")]
        [Layout(LayoutTypeFlags.Appearance)]
        [DefaultValue(0)]
        [LocalizedCategory("Appearance")]
        public virtual int CellSpacing
        {
            get
            {
                // Same pattern as CellPadding: default 0 until the style exists.
                if (!ControlStyleCreated)
                    return 0;
                return ((TableStyle)ControlStyle).CellSpacing;
            }
            set { ((TableStyle)ControlStyle).CellSpacing = value; }
        }

        public void ResetGroupIndent()
        {
            object value = ViewState["GroupIndent"];
            if (value != null)
                ViewState.Remove("GroupIndent");
        }

        /// <summary>
        /// Unit.Empty when unset; ResetGroupIndent removes the stored value.
        /// </summary>
        [Layout(LayoutTypeFlags.Appearance)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("The amount to indent data rows when grouped")]
        public Unit GroupIndent
        {
            get
            {
                object value = ViewState["GroupIndent"];
                if (value == null)
                    return Unit.Empty;
                return (Unit)value;
            }
            set { ViewState["GroupIndent"] = value; }
        }

        [LocalizedDescription("The grid lines to be shown in the rendered table.")]
        [Layout(LayoutTypeFlags.Appearance)]
        [LocalizedCategory("Appearance")]
        [DefaultValue(GridLines.Both)]
        [Bindable(true)]
        public virtual GridLines GridLines
        {
            // Besides the data table, PrepareControlHierarchy copies this value onto the grouping
            // area table.
            get
            {
                if (!ControlStyleCreated)
                    return GridLines.Both;
                return ((TableStyle)ControlStyle).GridLines;
            }
            set { ((TableStyle)ControlStyle).GridLines = value; }
        }

        [DefaultValue("Drag a column here to group by that column")]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Caption of the grouping area.")]
        [Layout(LayoutTypeFlags.Appearance)]
        public string GroupByCaption
        {
            // Text shown in the grouping area when no column is grouped. The default goes through
            // the localizer; a value that was set is used unchanged.
            get
            {
                object value = ViewState["GroupByCaption"];
                if (value == null)
                    return Localizer.GetString("Drag a column here to group by that column");
                return (string)value;
            }
            set { ViewState["GroupByCaption"] = value; }
        }

        [DefaultValue(HorizontalAlign.NotSet)]
        [Layout(LayoutTypeFlags.Appearance)]
        public virtual HorizontalAlign HorizontalAlign
        {
            get
            {
                if (!ControlStyleCreated)
                    return HorizontalAlign.NotSet;
                return ((TableStyle)ControlStyle).HorizontalAlign;
            }
            set { ((TableStyle)ControlStyle).HorizontalAlign = value; }
        }

        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        [Layout(LayoutTypeFlags.Appearance)]
        public virtual string BackImageUrl
        {
            get
            {
                if (!ControlStyleCreated)
                    return string.Empty;
                return ((TableStyle)ControlStyle).BackImageUrl;
            }
            set { ((TableStyle)ControlStyle).BackImageUrl = value; }
        }

        [Layout(LayoutTypeFlags.Appearance)]
        [DefaultValue(true)]
        public virtual bool ShowHeader
        {
            // The header row is always built; when this is false PrepareControlHierarchy hides it
            // at render and column moving is turned off.
            get
            {
                object value = ViewState["ShowHeader"];
                if (value == null)
                    return true;
                return (bool)value;
            }
            set { ViewState["ShowHeader"] = value; }
        }

        [DefaultValue(false)]
        [Layout(LayoutTypeFlags.Appearance)]
        public virtual bool ShowFooter
        {
            // The footer row is always built and only hidden at render when this is false.
            get
            {
                object value = ViewState["ShowFooter"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["ShowFooter"] = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [LocalizedCategory("Style")]
        [LocalizedDescription("The style to be applied to alternate items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Layout(LayoutTypeFlags.Styles)]
        public virtual TableItemStyle AlternatingItemStyle
        {
            // Each row style is created lazily and starts tracking at once if the grid already
            // tracks view state, so changes made after that point are saved in the style's own
            // slot of the view state array.
            get
            {
                if (alternatingItemStyle == null)
                {
                    alternatingItemStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)alternatingItemStyle).TrackViewState();
                }
                return alternatingItemStyle;
            }
        }

        [LocalizedCategory("Style")]
        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedDescription("The style to be applied to items being edited.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual TableItemStyle EditItemStyle
        {
            get
            {
                if (editItemStyle == null)
                {
                    editItemStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)editItemStyle).TrackViewState();
                }
                return editItemStyle;
            }
        }

        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedCategory("Style")]
        [LocalizedDescription("The style to be applied to the table footer.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual TableItemStyle FooterStyle
        {
            get
            {
                if (footerStyle == null)
                {
                    footerStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)footerStyle).TrackViewState();
                }
                return footerStyle;
            }
        }

        [NotifyParentProperty(true)]
        [LocalizedCategory("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedDescription("The style to be applied to grouping area.")]
        public virtual TableItemStyle GroupingStyle
        {
            get
            {
                if (groupingStyle == null)
                {
                    groupingStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)groupingStyle).TrackViewState();
                }
                return groupingStyle;
            }
        }

        [LocalizedDescription("The style to be applied to table headers.")]
        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedCategory("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual TableItemStyle HeaderStyle
        {
            get
            {
                if (headerStyle == null)
                {
                    headerStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)headerStyle).TrackViewState();
                }
                return headerStyle;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedDescription("The style to be applied to regular data items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [LocalizedCategory("Style")]
        public virtual TableItemStyle ItemStyle
        {
            get
            {
                if (itemStyle == null)
                {
                    itemStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)itemStyle).TrackViewState();
                }
                return itemStyle;
            }
        }

        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedCategory("Style")]
        [LocalizedDescription("The style to be applied to pager rows.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public virtual C1PagerStyle PagerStyle
        {
            // Unlike the table item styles, the pager style takes the grid in its constructor; it
            // also drives which pager rows are built and shown.
            get
            {
                if (pagerStyle == null)
                {
                    pagerStyle = new C1PagerStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)pagerStyle).TrackViewState();
                }
                return pagerStyle;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [LocalizedCategory("Style")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Layout(LayoutTypeFlags.Styles)]
        [LocalizedDescription("The style to be applied to the selected item.")]
        public virtual TableItemStyle SelectedItemStyle
        {
            get
            {
                if (selectedItemStyle == null)
                {
                    selectedItemStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)selectedItemStyle).TrackViewState();
                }
                return selectedItemStyle;
            }
        }

        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("/c1webgrid_client/v1_13/c1grid_group.gif")]
        [Layout(LayoutTypeFlags.Appearance)]
        public string ImageGroup
        {
            // The default lies under the default ClientDir and does not follow a changed
            // ClientDir; set it explicitly when scripts move.
            get
            {
                object value = ViewState["ImageGroup"];
                if (value == null)
                    return "/c1webgrid_client/v1_13/c1grid_group.gif";
                return (string)value;
            }
            set { ViewState["ImageGroup"] = value; }
        }

        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Layout(LayoutTypeFlags.Appearance)]
        [DefaultValue("/c1webgrid_client/v1_13/c1grid_ungroup.gif")]
        public string ImageUngroup
        {
            get
            {
                object value = ViewState["ImageUngroup"];
                if (value == null)
                    return "/c1webgrid_client/v1_13/c1grid_ungroup.gif";
                return (string)value;
            }
            set { ViewState["ImageUngroup"] = value; }
        }

        [Layout(LayoutTypeFlags.Appearance)]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("/c1webgrid_client/v1_13/c1grid_SortAsc.gif")]
        public string ImageSortAscending
        {
            get
            {
                object value = ViewState["ImageSortAscending"];
                if (value == null)
                    return "/c1webgrid_client/v1_13/c1grid_SortAsc.gif";
                return (string)value;
            }
            set { ViewState["ImageSortAscending"] = value; }
        }

        [Layout(LayoutTypeFlags.Appearance)]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("/c1webgrid_client/v1_13/c1grid_SortDsc.gif")]
        public string ImageSortDescending
        {
            get
            {
                object value = ViewState["ImageSortDescending"];
                if (value == null)
                    return "/c1webgrid_client/v1_13/c1grid_SortDsc.gif";
                return (string)value;
            }
            set { ViewState["ImageSortDescending"] = value; }
        }

        [DefaultValue(false)]
        public bool AllowAutoSize
        {
            // When on and fixed rows or columns are in use, rows whose own AllowAutoSize is off
            // get a fix attribute at render.
            get
            {
                object value = ViewState["AllowAutoSize"];
                if (value == null)
                    return false;
                return (bool)value;
            }
            set { ViewState["AllowAutoSize"] = value; }
        }

        /// <summary>
        /// Each On method raises its event only when a handler is attached; a derived class can
        /// override it to act before or instead of raising.
        /// </summary>
        protected virtual void OnCancelCommand(CalviNixEventArgs e)
        {
            if (CancelCommand != null)
                CancelCommand(this, e);
        }

        protected virtual void OnDeleteCommand(CalviNixEventArgs e)
        {
            if (DeleteCommand != null)
                DeleteCommand(this, e);
        }

        protected virtual void OnEditCommand(CalviNixEventArgs e)
        {
            if (EditCommand != null)
                EditCommand(this, e);
        }

        protected virtual void OnPageIndexChanged(C1PageChangedEventArgs e)
        {
            if (PageIndexChanged != null)
                PageIndexChanged(this, e);
        }

        protected virtual void OnItemCommand(CalviNixEventArgs e)
        {
            if (ItemCommand != null)
                ItemCommand(this, e);
        }

        /// <summary>
        /// Called from CreateItem after the cells exist but before the row joins its table, and
        /// from CreatePager after the pager cell is built.
        /// </summary>
        protected internal virtual void OnItemCreated(C1ItemEventArgs e)
        {
            if (ItemCreated != null)
                ItemCreated(this, e);
        }

        protected virtual void OnItemDataBound(C1ItemEventArgs e)
        {
            if (ItemDataBound != null)
                ItemDataBound(this, e);
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }

        protected virtual void OnSortCommand(C1SortCommandEventArgs e)
        {
            if (SortCommand != null)
                SortCommand(this, e);
        }

        protected virtual void OnUpdateCommand(CalviNixEventArgs e)
        {
            if (UpdateCommand != null)
                UpdateCommand(this, e);
        }

        protected virtual void OnColumnMove(C1ColMoveEventArgs e)
        {
            if (ColumnMoved != null)
                ColumnMoved(this, e);
        }

        protected virtual void OnGroupColumnMove(C1GroupColMoveEventArgs e)
        {
            if (GroupColumnMoved != null)
                GroupColumnMoved(this, e);
        }

        /// <summary>
        /// Declared protected internal along with OnGroupAggregate, so types in the same assembly
        /// can raise these group events.
        /// </summary>
        protected internal virtual void OnGroupText(C1GroupTextEventArgs e)
        {
            if (GroupText != null)
                GroupText(this, e);
        }

        protected internal virtual void OnGroupAggregate(C1GroupTextEventArgs e)
        {
            if (GroupAggregate != null)
                GroupAggregate(this, e);
        }

        public event CalviNixEventHandler CancelCommand;

        /// <summary>
        /// Raised through RaisePostDataChangedEvent after LoadPostData reports that widths or group
        /// toggles were posted.
        /// </summary>
        public event EventHandler DataChanged;

        public event CalviNixEventHandler DeleteCommand;

        public event CalviNixEventHandler EditCommand;

        [LocalizedDescription("Raised when a CommandEvent occurs within an item.")]
        [LocalizedCategory("Action")]
        public event CalviNixEventHandler ItemCommand;

        [LocalizedDescription("Raised when an item is created and is ready for customization.")]
        [LocalizedCategory("Behavior")]
        public event C1ItemEventHandler ItemCreated;

        [LocalizedDescription("Raised when an item is data-bound.")]
        [LocalizedCategory("Behavior")]
        public event C1ItemEventHandler ItemDataBound;

        [LocalizedDescription("Raised when the SelectedIndex property has changed.")]
        [LocalizedCategory("Action")]
        public event EventHandler SelectedIndexChanged;

        [LocalizedCategory("Action")]
        [LocalizedDescription("Raised when the current page index of the C1WebGrid has changed.")]
        public event C1PageChangedEventHandler PageIndexChanged;

        [LocalizedCategory("Action")]
        [LocalizedDescription("Raised when a Sort CommandEvent is generated within the C1WebGrid.")]
        public event C1SortCommandEventHandler SortCommand;

        [LocalizedDescription("Raised when an Update CommandEvent is generated within the C1WebGrid.")]
        [LocalizedCategory("Action")]
        public event CalviNixEventHandler UpdateCommand;

        [LocalizedDescription("Raised when a column has been moved.")]
        [LocalizedCategory("Action")]
        public event C1ColMoveEventHandler ColumnMoved;

        [LocalizedCategory("Action")]
        [LocalizedDescription("Raised when a column in the grouping area has been moved.")]
        public event C1GroupColMoveEventHandler GroupColumnMoved;

        [LocalizedDescription("Raised when a column in a grouped row is set to Custom.")]
        [LocalizedCategory("Action")]
        public event C1GroupTextEventHandler GroupText;

        [LocalizedDescription("Raised when a custom aggregate is specified for a grouped row.")]
        [LocalizedCategory("Action")]
        public event C1GroupAggregateEventHandler GroupAggregate;

        /// <summary>
        /// Validation runs on every construction, designer included; LicenseManager.Validate throws
        /// LicenseException when no license can be granted.
        /// </summary>
        public C1WebGrid()
        {
            license = LicenseManager.Validate(typeof(C1WebGrid), this);
            isLicensed = C1.Win.ProviderInfo.ParseLicenseKey(license.LicenseKey).IsLicensed;
        }

        /// <summary>
        /// Runs on postback or on the first access to Controls. A stored ItemCount means an earlier
        /// request bound data, so the tree is rebuilt from view state without a data source;
        /// without it nothing is built until DataBind.
        /// </summary>
        protected override void CreateChildControls()
        {
            Trace.WriteLine(ClientID + ":CreateChildControls", ClientID);
            Controls.Clear();
            if (ViewState["ItemCount"] != null)
                CreateControlHierarchy(false);
        }

        /// <summary>
        /// Copies the current paging settings into a fresh binder. Every hierarchy build calls it,
        /// so changes to those properties made before a bind are picked up.
        /// </summary>
        private void CreateDataBinder()
        {
            dataBinder = new GridDataBinder();
            dataBinder.CurrentPageIndex = CurrentPageIndex;
            dataBinder.AllowPaging = AllowPaging;
            dataBinder.AllowCustomPaging = AllowCustomPaging;
            dataBinder.PageSize = PageSize;
            dataBinder.VirtualItemCount = VirtualItemCount;
        }

        /// <summary>
        /// Rebuilds allColumns, declared first then generated, and points each column back at this
        /// grid. A declared column that groups with an outline also registers the grouping script
        /// and, when SupportsClientGrouping is false, the grouped-rows hidden field that carries
        /// toggles back on postback.
        /// </summary>
        internal void MergeColumns()
        {
            allColumns = new C1ColumnCollection(this);
            if (declaredColumns != null)
            {
                foreach (C1Column column in declaredColumns)
                {
                    column.Grid = this;
                    allColumns.Add(column);
                    GroupInfo info = column.RawGroupInfo;
                    if (info != null && info.Position != GroupPositionEnum.None && info.OutlineMode != OutlineModeEnum.None)
                    {
                        RegisterGroupingScript();
                        if (!SupportsClientGrouping())
                            Page.RegisterHiddenField(GroupedRowsFieldID, string.Empty);
                    }
                }
            }
            if (generatedColumns != null)
            {
                foreach (C1Column column in generatedColumns)
                {
                    column.Grid = this;
                    allColumns.Add(column);
                }
            }
        }

        /// <summary>
        /// Finds the ColumnHeaderTable holding the data rows. With the outer container, its rows
        /// are in order the grouping area, the pager placed before the header and the data cell,
        /// and any row left out shifts the data row up. Example: grouping on, paging with a fixed
        /// column and ShowsBottom put the data at row 2. Returns null when there are no children.
        /// </summary>
        internal Table GetMainTable()
        {
            if (Controls.Count > 0)
            {
                // && binds before ||, so this reads as grouping active, or paging enabled with a
                // fixed visible column; CreateControlHierarchy uses the same test to build the
                // outer container.
                if (AllowGrouping && !AutoGenerateColumns || dataBinder.PagedSource.IsPagingEnabled && LastFixedVisibleIndex >= 0)
                {
                    Table outer = (Table)Controls[0];
                    if (AllowGrouping && !AutoGenerateColumns)
                    {
                        if (dataBinder.PagedSource.IsPagingEnabled && LastFixedVisibleIndex >= 0 && PagerStyle.ShowsBottom)
                            return outer.Rows[2].Cells[0].Controls[0] as Table;
                        return outer.Rows[1].Cells[0].Controls[0] as Table;
                    }
                    if (PagerStyle.ShowsBottom)
                        return outer.Rows[1].Cells[0].Controls[0] as Table;
                    return outer.Rows[0].Cells[0].Controls[0] as Table;
                }
                return (Table)Controls[0];
            }
            return null;
        }

        internal void WriteInnerContents(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Returns the GroupTable in the first row of the outer container, or null when interactive
        /// grouping is off; the cast relies on CreateControlHierarchy having built that row.
        /// </summary>
        private Table GetGroupAreaTable()
        {
            if (AllowGrouping && !AutoGenerateColumns)
            {
                Table outer = (Table)Controls[0];
                return (Table)outer.Rows[0].Cells[0].Controls[0];
            }
            return null;
        }

        /// <summary>
        /// Fills the grouping area. With nothing grouped it shows one cell holding GroupByCaption;
        /// otherwise each grouped column gets its own row with as many cells as there are grouped
        /// columns, and only the diagonal cell is filled. Example: two grouped columns make a 2 by
        /// 2 table using cell 0 of row 0 and cell 1 of row 1, a staircase.
        /// </summary>
        private void BuildGroupArea()
        {
            Table groupArea = GetGroupAreaTable();
            if (groupArea == null)
                return;

            int count = GroupedColumns.Count;
            if (count == 0)
            {
                C1GridItem captionItem = new C1GridItem(0, C1ListItemType.Item);
                captionItem.SetGrid(this);
                TableCell cell = new TableCell();
                cell.Text = GroupByCaption;
                // The Group attribute carries the group position into the rendered cell; the empty
                // caption uses 0.
                cell.Attributes.Add("Group", "0");
                captionItem.Cells.Add(cell);
                Table captionTable = new Table();
                captionTable.Rows.Add(captionItem);
                cell = new TableCell();
                cell.Controls.Add(captionTable);
                TableRow row = new TableRow();
                row.Cells.Add(cell);
                groupArea.Rows.Add(row);
                groupArea.Height = new Unit("40px");
                return;
            }

            // Widths are left off when every declared column is hidden and scroll layout is on,
            // using the flag as last set by UpdateLayoutFlags.
            bool skipWidths = AllColumnsHidden && needsScrollLayout;
            TableRow areaRow = new TableRow();
            TableCell areaCell = new TableCell();
            Table columnsTable = new Table();
            areaCell.Controls.Add(columnsTable);
            areaRow.Cells.Add(areaCell);
            groupArea.Rows.Add(areaRow);
            for (int i = 0; i < count; i++)
            {
                C1GridItem item = new C1GridItem(i, C1ListItemType.GroupColumn);
                item.SetGrid(this);
                columnsTable.Rows.Add(item);
                for (int j = 0; j < count; j++)
                {
                    areaCell = new TableCell();
                    item.Cells.Add(areaCell);
                }
                areaCell = columnsTable.Rows[i].Cells[i];
                // The column fills its own group-column cell; the cell gets an ID from the grid's
                // client ID and group position, and a solid one-pixel black border.
                GroupedColumns[i].InitializeCell(areaCell, i, C1ListItemType.GroupColumn);
                areaCell.Attributes.Add("Group", i.ToString());
                areaCell.Attributes.Add("id", ClientID + "_GCOL_" + i.ToString());
                areaCell.BorderStyle = BorderStyle.Solid;
                areaCell.BorderWidth = new Unit("1px");
                areaCell.BorderColor = System.Drawing.Color.Black;
                // Takes the width of the matching declared column, or DefaultColumnWidth when its
                // value is zero. Indexes into declaredColumns and Columns agree, since Columns
                // returns declaredColumns.
                for (int k = 0; k < declaredColumns.Count && !skipWidths; k++)
                {
                    if (declaredColumns[k] == GroupedColumns[i])
                    {
                        Unit width = Columns[k].ColumnWidth.Value == 0d ? DefaultColumnWidth : Columns[k].ColumnWidth;
                        areaCell.Style.Add("width", width.ToString());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Called from PrepareControlHierarchy with the header row's final style. Each grouped
        /// column's diagonal cell gets the column's header style, with the row header style filling
        /// only values the column leaves unset, since MergeWith does not overwrite; link buttons
        /// get the foreground color set on them directly.
        /// </summary>
        private void ApplyGroupAreaStyle(TableItemStyle rowHeaderStyle)
        {
            int count = GroupedColumns.Count;
            if (count <= 0)
                return;
            Table groupArea = GetGroupAreaTable();
            if (groupArea == null)
                return;
            Table columnsTable = groupArea.Rows[0].Cells[0].Controls[0] as Table;
            if (columnsTable == null)
                return;
            for (int i = 0; i < count; i++)
            {
                TableCell cell = columnsTable.Rows[i].Cells[i];
                TableItemStyle style = new TableItemStyle();
                style.CopyFrom(GroupedColumns[i].HeaderStyle);
                style.MergeWith(rowHeaderStyle);
                cell.MergeStyle(style);
                foreach (object control in cell.Controls)
                {
                    WebControl link = control as ColorInheritingLinkButton;
                    if (link != null)
                        link.ForeColor = style.ForeColor;
                }
            }
        }

        /// <summary>
        /// Builds a DataView sort string: grouped columns first in grouping order, then every other
        /// sorted column in column order, so rows sort by group before the finer sort applies.
        /// Bound columns add their DataField and other columns their non-empty SortExpression, with
        /// Desc for descending. Example: Region grouped ascending and Name descending give
        /// Region,Name Desc.
        /// </summary>
        private string BuildSortExpression()
        {
            string sort = string.Empty;
            for (int i = 0; i < GroupedColumns.Count; i++)
            {
                C1BoundColumn boundColumn = GroupedColumns[i] as C1BoundColumn;
                if (boundColumn != null)
                {
                    if (boundColumn.SortDirection != C1SortDirection.NotSet)
                    {
                        sort += boundColumn.DataField;
                        if (boundColumn.SortDirection == C1SortDirection.Descending)
                            sort += " Desc";
                        sort += ",";
                    }
                }
                else
                {
                    C1Column column = GroupedColumns[i];
                    if (column.SortDirection != C1SortDirection.NotSet && column.SortExpression != string.Empty)
                    {
                        sort += column.SortExpression;
                        if (column.SortDirection == C1SortDirection.Descending)
                            sort += " Desc";
                        sort += ",";
                    }
                }
            }
            for (int i = 0; i < Columns.Count; i++)
            {
                C1BoundColumn boundColumn = Columns[i] as C1BoundColumn;
                if (boundColumn != null)
                {
                    if (boundColumn.SortDirection != C1SortDirection.NotSet && !boundColumn.IsGrouped)
                    {
                        sort += boundColumn.DataField;
                        if (boundColumn.SortDirection == C1SortDirection.Descending)
                            sort += " Desc";
                        sort += ",";
                    }
                }
                else
                {
                    C1Column column = Columns[i];
                    if (column.SortDirection != C1SortDirection.NotSet && column.SortExpression != string.Empty && !column.IsGrouped)
                    {
                        sort += column.SortExpression;
                        if (column.SortDirection == C1SortDirection.Descending)
                            sort += " Desc";
                        sort += ",";
                    }
                }
            }
            // Drops the comma left after the last term; an empty result means no sort.
            if (sort.Length <= 0)
                return string.Empty;
            return sort.Remove(sort.Length - 1, 1);
        }

        /// <summary>
        /// Only a DataView source is sorted, and only while AllowAutoSort is on.
        /// </summary>
        private void ApplyAutoSort(object source)
        {
            if (source != null && AllowAutoSort)
            {
                System.Data.DataView view = source as System.Data.DataView;
                if (view != null)
                    view.Sort = BuildSortExpression();
            }
        }

        /// <summary>
        /// Builds the whole child tree. With useDataSource false it replays the stored ItemCount
        /// through EmptyDataSource so each row and its controls exist again for view state; with
        /// true it binds DataSource, may generate columns, captures keys and stores the new
        /// ItemCount. Both paths share the layout code below, so bind and postback give matching
        /// trees.
        /// </summary>
        private void CreateControlHierarchy(bool useDataSource)
        {
            IEnumerator enumerator = null;
            int itemCount = -1;
            tabIndex = 100;
            CreateDataBinder();
            if (!useDataSource)
            {
                // -1 records a bind that had no data to enumerate; then the binder is not bound
                // and no data rows are rebuilt.
                itemCount = (int)ViewState["ItemCount"];
                if (itemCount != -1)
                {
                    enumerator = new EmptyDataSource(itemCount).GetEnumerator();
                    dataBinder.Bind(enumerator, null);
                }
            }
            else
            {
                // Clears rows from any previous build so Items holds only this bind's rows.
                Items.ClearItems();
                if (dataSource != null)
                    dataBinder.Bind(DataSource, DataMember);
                // A bind always starts from a fresh generated set, discarding generated columns
                // loaded from view state.
                generatedColumns = new C1ColumnCollection(this);
                if (dataBinder.PagedSource != null && dataBinder.PagedSource.DataSource != null)
                {
                    if (AllowPaging)
                    {
                        int pageIndex = dataBinder.PagedSource.CurrentPageIndex;
                        // Example: 25 rows with PageSize 10 give 3 pages, so CurrentPageIndex must
                        // be 0, 1 or 2; anything else throws.
                        if (pageIndex < 0 || pageIndex >= dataBinder.PagedSource.PageCount)
                            throw new Exception("Invalid CurrentPageIndex value. It must be >= 0 and < the PageCount.");
                        ViewState["PageCount"] = dataBinder.PageCount;
                    }
                    // Columns are generated when AutoGenerateColumns is on, or in the designer
                    // when none are declared.
                    if (AutoGenerateColumns || InDesignMode && !AutoGenerateColumns && (declaredColumns == null || declaredColumns.Count == 0))
                        dataBinder.GenerateColumns(generatedColumns);
                    enumerator = dataBinder.PagedSource.GetEnumerator();
                }
            }
            MergeColumns();
            // On a real bind, group values gathered by the previous build are cleared and a
            // DataView source is sorted before rows are created.
            if (useDataSource && !InDesignMode)
            {
                for (int i = 0; i < Columns.Count; i++)
                    Columns[i].GroupValues.Clear();
                ApplyAutoSort(dataBinder.ResolvedDataSource);
            }

            ColumnHeaderTable table = null;
            // The outer GroupContainerTable is used when grouping is active or paging meets a
            // fixed column; otherwise the ColumnHeaderTable is the first child. GetMainTable,
            // GetGroupAreaTable, PrepareControlHierarchy and BuildSplitLayout all assume this
            // shape.
            if (AllowGrouping && !AutoGenerateColumns || dataBinder.PagedSource.IsPagingEnabled && LastFixedVisibleIndex >= 0)
            {
                GroupContainerTable container = new GroupContainerTable(this);
                C1GridItem row = null;
                TableCell cell = null;
                Controls.Add(container);
                if (AllowGrouping && !AutoGenerateColumns)
                {
                    row = new C1GridItem(0, C1ListItemType.GroupArea);
                    row.SetGrid(this);
                    cell = new TableCell();
                    cell.Controls.Add(new GroupTable(this));
                    row.Cells.Add(cell);
                    container.Rows.Add(row);
                }
                row = new C1GridItem(1, C1ListItemType.Item);
                row.SetGrid(this);
                table = new ColumnHeaderTable(this);
                table.Style.Add("POSITION", "relative");
                table.Style.Add("LEFT", "0px");
                table.Style.Add("TOP", "0px");
                table.CellPadding = 0;
                table.CellSpacing = 0;
                cell = new TableCell();
                cell.Controls.Add(table);
                row.Cells.Add(cell);
                container.Rows.Add(row);
            }
            else
            {
                table = new ColumnHeaderTable(this);
                Controls.Add(table);
            }

            // The pager before the header uses TopPagerRowIndex and is built when
            // PagerStyle.ShowsBottom is set. With a fixed column it gets its own GridFrameTable
            // row in the outer table, after the grouping area when there is one; otherwise it is a
            // row of the data table.
            if (dataBinder.PagedSource.IsPagingEnabled && PagerStyle.ShowsBottom)
            {
                if (LastFixedVisibleIndex >= 0)
                {
                    Table outer = Controls[0] as Table;
                    TableRow pagerRow = new TableRow();
                    pagerRow.Cells.Add(new TableCell());
                    Table pagerTable = new GridFrameTable(this);
                    pagerRow.Cells[0].Controls.Add(pagerTable);
                    C1GridItem pager = CreatePager(pagerTable, TopPagerRowIndex, allColumns, dataBinder.PagedSource);
                    pager.MergeStyle(PagerStyle);
                    pagerTable.ID = "TopPager";
                    pagerTable.BorderWidth = Unit.Pixel(1);
                    pagerTable.Style.Add("BORDER-BOTTOM-STYLE", "none");
                    if (AllowGrouping && !AutoGenerateColumns)
                        outer.Rows.AddAt(1, pagerRow);
                    else
                        outer.Rows.AddAt(0, pagerRow);
                }
                else
                {
                    CreatePager(table, TopPagerRowIndex, allColumns, dataBinder.PagedSource);
                }
            }

            // The header is always built; whether it shows is decided later by ShowHeader in
            // PrepareControlHierarchy.
            CreateItem(table, HeaderRowIndex, C1ListItemType.Header, false, null, allColumns);
            BuildGroupArea();
            if (enumerator != null)
            {
                // Keys are cleared only on a real bind; on postback the keys loaded from view
                // state stay as they are.
                if (useDataSource)
                    DataKeysArray.Clear();
                bool storeKeys = DataKeyField != null && DataKeyField.Length > 0 && !InDesignMode;
                string[] keyFields = DataKeyHelper.SplitFieldNames(DataKeyField);
                itemCount = 0;
                while (enumerator.MoveNext())
                {
                    object dataItem = enumerator.Current;
                    if (storeKeys && dataItem != null)
                        DataKeysArray.Add(DataKeyHelper.GetPropertyValues(dataItem, keyFields));
                    // The edit index wins, then the selected index, then odd indexes alternate.
                    // Example: with EditItemIndex and SelectedIndex both 2, row 2 is an EditItem,
                    // and PrepareControlHierarchy still layers the selected style under the edit
                    // style for it.
                    C1ListItemType itemType = C1ListItemType.Item;
                    if (itemCount == EditItemIndex)
                        itemType = C1ListItemType.EditItem;
                    else if (itemCount == SelectedIndex)
                        itemType = C1ListItemType.SelectedItem;
                    else if (itemCount % 2 != 0)
                        itemType = C1ListItemType.AlternatingItem;
                    CreateItem(table, itemCount, itemType, useDataSource, dataItem, allColumns);
                    itemCount++;
                }
            }
            // The footer is always built and hidden at render when ShowFooter is off.
            CreateItem(table, FooterRowIndex, C1ListItemType.Footer, false, null, allColumns);

            // The pager after the rows uses BottomPagerRowIndex and is built when
            // PagerStyle.ShowsTop is set, as the last row of the outer table when a fixed column
            // is present.
            if (dataBinder.PagedSource.IsPagingEnabled && PagerStyle.ShowsTop)
            {
                if (LastFixedVisibleIndex >= 0)
                {
                    Table outer = Controls[0] as Table;
                    TableRow pagerRow = new TableRow();
                    pagerRow.Cells.Add(new TableCell());
                    Table pagerTable = new GridFrameTable(this);
                    pagerRow.Cells[0].Controls.Add(pagerTable);
                    pagerTable.ID = "BottomPager";
                    pagerTable.BorderWidth = Unit.Pixel(1);
                    pagerTable.Style.Add("BORDER-TOP-STYLE", "none");
                    C1GridItem pager = CreatePager(pagerTable, BottomPagerRowIndex, allColumns, dataBinder.PagedSource);
                    pager.MergeStyle(PagerStyle);
                    outer.Rows.Add(pagerRow);
                }
                else
                {
                    CreatePager(table, BottomPagerRowIndex, allColumns, dataBinder.PagedSource);
                }
            }

            // Saved only on a real bind; this count is what CreateChildControls replays on the
            // next postback.
            if (useDataSource)
                ViewState["ItemCount"] = enumerator != null ? itemCount : -1;

            // Same test as CanMoveColumns; the two arrow images are added after the table as
            // hidden, absolutely positioned elements with fixed IDs.
            if (AllowColMoving && ShowHeader && Columns.Count > 0)
            {
                AddColumnMoveImage("c1grid_ImgColDn.gif", "ImgColDn");
                AddColumnMoveImage("c1grid_ImgColUp.gif", "ImgColUp");
            }
        }

        private void AddColumnMoveImage(string imageName, string id)
        {
            Image image = new Image();
            image.ImageUrl = GetClientScriptUrl(imageName);
            image.BorderStyle = BorderStyle.None;
            image.Width = new Unit("10px");
            image.Height = new Unit("12px");
            image.ID = id;
            image.Style.Add("visibility", "hidden");
            image.Style.Add("LEFT", "0px");
            image.Style.Add("POSITION", "absolute");
            image.Style.Add("TOP", "0px");
            image.Style.Add("Z-INDEX", "1000");
            Controls.Add(image);
        }

        /// <summary>
        /// Backs the control style with the grid's own ViewState, so padding, spacing, grid lines
        /// and alignment are saved with the grid; the defaults match the DefaultValue attributes
        /// and the getters used before the style exists.
        /// </summary>
        protected override Style CreateControlStyle()
        {
            TableStyle style = new TableStyle(ViewState);
            style.CellSpacing = 0;
            style.GridLines = GridLines.Both;
            style.HorizontalAlign = HorizontalAlign.NotSet;
            style.CellPadding = -1;
            return style;
        }

        /// <summary>
        /// Builds one row that is not a pager: cells, ItemCreated, then the row joins the table
        /// and, for data rows, Items, and finally binding. The data item is attached only for that
        /// span and cleared afterwards, so the row does not keep it.
        /// </summary>
        private C1GridItem CreateItem(Table table, int itemIndex, C1ListItemType itemType, bool dataBind, object dataItem, C1ColumnCollection columns)
        {
            C1GridItem item = new C1GridItem(itemIndex, itemType);
            item.SetGrid(this);
            C1ItemEventArgs e = new C1ItemEventArgs(item);
            if (itemType != C1ListItemType.Pager)
            {
                InitializeItem(item, columns);
                // Set before ItemCreated so handlers can read the data item of the new row.
                if (dataBind)
                    item.DataItem = dataItem;
                OnItemCreated(e);
                table.Rows.Add(item);
                // Keeping header, footer and group rows out of Items keeps Items indexes equal to
                // data indexes.
                if (itemType != C1ListItemType.Header && itemType != C1ListItemType.Footer && itemType != C1ListItemType.GroupHeader && itemType != C1ListItemType.GroupFooter)
                    Items.AddItem(item);
                if (dataBind)
                {
                    item.DataBind();
                    OnItemDataBound(e);
                    item.DataItem = null;
                }
                // Header and footer rows get DataBind without a data item, even on postback
                // rebuilds.
                if (itemType == C1ListItemType.Header || itemType == C1ListItemType.Footer)
                    item.DataBind();
            }
            return item;
        }

        /// <summary>
        /// The pager cell spans all columns less the grouped ones when grouping is allowed;
        /// example: 6 columns with 2 grouped give a span of 4.
        /// </summary>
        private C1GridItem CreatePager(Table table, int itemIndex, C1ColumnCollection columns, PagedDataSource pagedSource)
        {
            C1GridItem item = new C1GridItem(itemIndex, C1ListItemType.Pager);
            item.SetGrid(this);
            C1ItemEventArgs e = new C1ItemEventArgs(item);
            InitializePager(item, columns.Count - (AllowGrouping ? GroupedColumns.Count : 0), pagedSource);
            OnItemCreated(e);
            table.Rows.Add(item);
            return item;
        }

        /// <summary>
        /// NextPrev mode shows Prev and Next as links except on the first or last page, where they
        /// become plain labels. Numeric mode shows a window of up to PageButtonCount numbers with
        /// the current page as a label and ... links to the page just outside each end.
        /// </summary>
        protected virtual void InitializePager(C1GridItem item, int columnSpan, PagedDataSource pagedDataSource)
        {
            TableCell cell = new TableCell();
            cell.ColumnSpan = columnSpan;
            C1PagerStyle style = PagerStyle;
            if (style.Mode == PagerMode.NextPrev)
            {
                if (!pagedDataSource.IsFirstPage)
                {
                    cell.Controls.Add(CreatePagerLink(style.PrevPageText, "Prev"));
                }
                else
                {
                    Label label = new Label();
                    label.Text = style.PrevPageText;
                    cell.Controls.Add(label);
                }
                cell.Controls.Add(new LiteralControl("&nbsp;"));
                if (!pagedDataSource.IsLastPage)
                {
                    cell.Controls.Add(CreatePagerLink(style.NextPageText, "Next"));
                }
                else
                {
                    Label label = new Label();
                    label.Text = style.NextPageText;
                    cell.Controls.Add(label);
                }
            }
            else
            {
                // Pages are 1-based here. Example: 25 pages, PageButtonCount 10 and
                // CurrentPageIndex 13 give current page 14, past the first window of 1 to 10, so
                // the window becomes 11 to 20 with ... links to 10 and 21.
                int currentPage = pagedDataSource.CurrentPageIndex + 1;
                int firstPage = 1;
                // In the designer two page buttons are shown whatever the data.
                int lastPage = InDesignMode ? 2 : Math.Min(PageCount, style.PageButtonCount);
                if (currentPage > lastPage)
                {
                    firstPage = pagedDataSource.CurrentPageIndex / style.PageButtonCount * style.PageButtonCount + 1;
                    lastPage = firstPage + style.PageButtonCount - 1;
                    if (lastPage > PageCount)
                        lastPage = PageCount;
                    // A short last window is pulled back to full width. Example: CurrentPageIndex
                    // 22 gives 21 to 25, only 5 buttons, so the first page moves to 16 and pages
                    // 16 to 25 show.
                    if (lastPage - firstPage + 1 < style.PageButtonCount)
                        firstPage = Math.Max(1, lastPage - style.PageButtonCount + 1);
                }
                if (firstPage != 1)
                {
                    // Ellipsis and number links both carry 1-based page numbers, which
                    // OnBubbleEvent turns back into a 0-based index.
                    cell.Controls.Add(CreatePagerLink("...", (firstPage - 1).ToString(NumberFormatInfo.InvariantInfo)));
                    cell.Controls.Add(new LiteralControl("&nbsp;"));
                }
                for (int page = firstPage; page <= lastPage; page++)
                {
                    string pageText = page.ToString(NumberFormatInfo.InvariantInfo);
                    if (page == currentPage)
                    {
                        Label label = new Label();
                        label.Text = pageText;
                        cell.Controls.Add(label);
                    }
                    else
                    {
                        cell.Controls.Add(CreatePagerLink(pageText, pageText));
                    }
                    if (page < lastPage)
                        cell.Controls.Add(new LiteralControl("&nbsp;"));
                }
                if (PageCount > lastPage)
                {
                    cell.Controls.Add(new LiteralControl("&nbsp;"));
                    cell.Controls.Add(CreatePagerLink("...", (lastPage + 1).ToString(NumberFormatInfo.InvariantInfo)));
                }
            }
            item.Cells.Add(cell);
            item.ID = "pager_" + item.ItemIndex.ToString();
        }

        /// <summary>
        /// The Page command bubbles to OnBubbleEvent; CausesValidation false keeps paging from
        /// running page validators.
        /// </summary>
        private ColorInheritingLinkButton CreatePagerLink(string text, string argument)
        {
            ColorInheritingLinkButton link = new ColorInheritingLinkButton();
            link.Text = text;
            link.CommandName = "Page";
            link.CommandArgument = argument;
            link.CausesValidation = false;
            return link;
        }

        /// <summary>
        /// Creates one cell per column and lets each column fill it. Outside the designer, header
        /// cells are th cells with scope col; Netscape and Gecko browsers get the BrowserCell
        /// types, which PrepareControlHierarchy sizes explicitly under the fixed layout.
        /// </summary>
        protected virtual void InitializeItem(C1GridItem item, C1ColumnCollection columns)
        {
            if (item.ItemType == C1ListItemType.Header)
            {
                // A Fixed header is what HasFixedRows later finds, which turns on the fixed layout
                // whenever a scroll bar is set.
                if (HScrollBarStyle != C1ScrollBarStyle.None || VScrollBarStyle != C1ScrollBarStyle.None)
                    item.Fixed = true;
                item.ID = "header";
            }
            TableCellCollection cells = item.Cells;
            for (int i = 0; i < columns.Count; i++)
            {
                TableCell cell;
                if (item.ItemType == C1ListItemType.Header && !InDesignMode)
                {
                    if (IsNonIEBrowser())
                        cell = new BrowserHeaderCell();
                    else
                        cell = new TableHeaderCell();
                    cell.Attributes.Add("scope", "col");
                }
                else
                {
                    if (IsNonIEBrowser())
                        cell = new BrowserCell();
                    else
                        cell = new TableCell();
                }
                columns[i].InitializeCell(cell, i, item.ItemType);
                // Every web control directly in a cell gets the next tab index, so keyboard order
                // follows build order across all rows.
                foreach (Control control in cell.Controls)
                {
                    WebControl webControl = control as WebControl;
                    if (webControl != null)
                    {
                        tabIndex++;
                        webControl.Attributes.Add("tabIndex", tabIndex.ToString());
                    }
                }
                cells.Add(cell);
            }
        }

        /// <summary>
        /// keepGroups false clears each declared column's ExpandInfo, so group rows lose their
        /// expanded or collapsed state; true keeps it across the rebind. The rest raises
        /// DataBinding, throws away the old tree and its child state, builds from data, marks
        /// children as created so CreateChildControls will not rebuild, and resumes tracking.
        /// </summary>
        public void DataBind(bool keepGroups)
        {
            if (!keepGroups && declaredColumns != null)
            {
                foreach (C1Column column in declaredColumns)
                    column.GroupInfo.ExpandInfo.Clear();
            }
            Trace.WriteLine(ClientID + ":DataBind", ClientID);
            base.OnDataBinding(EventArgs.Empty);
            Controls.Clear();
            // Old child state was recorded for the previous rows and must not be applied to the
            // new ones.
            ClearChildViewState();
            CreateControlHierarchy(true);
            ChildControlsCreated = true;
            TrackViewState();
        }

        /// <summary>
        /// A plain DataBind resets group expansion; call DataBind(true) to keep it.
        /// </summary>
        public override void DataBind()
        {
            DataBind(false);
        }

        public void SaveLayout(string filename)
        {
            LayoutSerializer serializer = new LayoutSerializer();
            serializer.SaveToFile(filename, this);
        }

        public void SaveLayout(Stream stream)
        {
            LayoutSerializer serializer = new LayoutSerializer();
            serializer.SaveToStream(stream, this);
        }

        public void LoadLayout(string filename)
        {
            LoadLayout(filename, LayoutTypeFlags.All);
        }

        public void LoadLayout(Stream stream)
        {
            LoadLayout(stream, LayoutTypeFlags.All);
        }

        /// <summary>
        /// layoutTypes picks which groups of properties to restore, using the same flags as the
        /// Layout attributes on the properties; MergeColumns then rebuilds allColumns from the
        /// loaded columns.
        /// </summary>
        public void LoadLayout(string filename, LayoutTypeFlags layoutTypes)
        {
            LayoutSerializer serializer = new LayoutSerializer();
            serializer.LoadFromFile(filename, this, layoutTypes);
            MergeColumns();
        }

        public void LoadLayout(Stream stream, LayoutTypeFlags layoutTypes)
        {
            LayoutSerializer serializer = new LayoutSerializer();
            serializer.LoadFromStream(stream, this, layoutTypes);
            MergeColumns();
        }

        /// <summary>
        /// argument holds a 1-based group level before the first colon and a row identifier after
        /// it, whose text after the last underscore is the key into that level's ExpandInfo. The
        /// level maps to GroupedColumns while grouping is active and enough columns are grouped,
        /// otherwise through GetGroupedColumnIndex. A known key has its flag flipped; an unknown
        /// key is ignored. Example: 2:r_7 flips key 7 at level index 1.
        /// </summary>
        private void ToggleGroupRow(string argument)
        {
            string[] parts = argument.Split(':');
            int index = Convert.ToInt32(parts[0]) - 1;
            GroupInfo info = null;
            if (AllowGrouping && !AutoGenerateColumns && GroupedColumns.Count > index)
            {
                C1Column column = GroupedColumns[index];
                int columnIndex = Columns.IndexOf(column);
                info = Columns[columnIndex].GroupInfo;
            }
            else
            {
                index = GetGroupedColumnIndex(index);
                if (index >= 0 && Columns.Count > index)
                    info = Columns[index].GroupInfo;
            }
            string key = parts[1].Substring(parts[1].LastIndexOf("_") + 1);
            if (info != null && info.ExpandInfo.Contains(key))
            {
                bool expanded = (bool)info.ExpandInfo[key];
                info.ExpandInfo[key] = !expanded;
            }
        }

        /// <summary>
        /// Reads three hidden fields: resized columns, group toggles and the scroll position.
        /// Returns true when widths or toggles were posted, which makes the page call
        /// RaisePostDataChangedEvent and so raise DataChanged.
        /// </summary>
        public virtual bool LoadPostData(string postDataKey, NameValueCollection values)
        {
            bool changed = false;
            Trace.WriteLine(ClientID + ":LoadPostData", ClientID);
            string value = values[ResizedColumnsFieldID];
            if (value != null && value != string.Empty)
            {
                // The resized value holds visible index and width pairs with the grid width last.
                // Example: 0:100px:2:80px:400px sets visible columns 0 and 2 and, with no scroll
                // bars, the grid width to 400px.
                string[] parts = value.Split(':');
                // The bound stops before the final element, which is the grid width, not a pair.
                for (int i = 0; i < parts.Length - 2; i += 2)
                {
                    // Posted indexes count visible columns only; out-of-range results are ignored.
                    int columnIndex = GetVisibleColumnIndex(Convert.ToInt32(parts[i]));
                    if (columnIndex >= 0 && columnIndex < Columns.Count)
                        Columns[columnIndex].ItemStyle.Width = new Unit(parts[i + 1]);
                }
                if (HScrollBarStyle == C1ScrollBarStyle.None && VScrollBarStyle == C1ScrollBarStyle.None)
                    Width = new Unit(parts[parts.Length - 1]);
                changed = true;
            }
            value = values[GroupedRowsFieldID];
            if (value != null && value != string.Empty)
            {
                // Toggles are colon-separated and each uses ~ for its own inner colon, which is
                // restored before ToggleGroupRow splits it.
                string[] rows = value.Split(':');
                for (int i = 0; i < rows.Length; i++)
                {
                    // Skips the empty entries that leading, trailing or doubled separators
                    // produce.
                    if (rows[i] != string.Empty)
                        ToggleGroupRow(rows[i].Replace('~', ':'));
                }
                changed = true;
            }
            value = values[ScrollFieldID];
            // Only a pair of signed decimals is accepted, since the value is pasted into startup
            // script.
            if (value != null && value != string.Empty && Regex.IsMatch(value, @"^-?\d+(\.\d+)?,-?\d+(\.\d+)?$"))
                scrollPosition = value;
            return changed;
        }

        public virtual void RaisePostDataChangedEvent()
        {
            Trace.WriteLine(ClientID + ":RaisePostDataChangedEvent", ClientID);
            OnDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Maps a count over visible declared columns to a declared position. Example: A visible, B
        /// hidden, C visible; visible index 1 returns 2. Returns -1 when there are fewer visible
        /// columns.
        /// </summary>
        private int GetVisibleColumnIndex(int visibleIndex)
        {
            int count = 0;
            for (int i = 0; i < declaredColumns.Count; i++)
            {
                if (declaredColumns[i].Visible)
                {
                    if (count == visibleIndex)
                        return i;
                    count++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Maps a group level to a Columns index, counting only columns whose group position is
        /// neither None nor Footer; -1 past the last such column.
        /// </summary>
        private int GetGroupedColumnIndex(int groupIndex)
        {
            int count = 0;
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].GroupInfo.Position != GroupPositionEnum.None && Columns[i].GroupInfo.Position != GroupPositionEnum.Footer)
                {
                    if (count == groupIndex)
                        return i;
                    count++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Also true when no columns are declared, since the loop never sets visible.
        /// </summary>
        private bool AllColumnsHidden
        {
            get
            {
                bool visible = false;
                for (int i = 0; i < declaredColumns.Count && !visible; i++)
                    visible = declaredColumns[i].Visible;
                return !visible;
            }
        }

        /// <summary>
        /// The argument parts are the event name, a source kind, a source index, a target kind and
        /// a target index. Source kind C drags a visible column into the group list at the target
        /// position; target kind G reorders within the group; anything else returns a grouped
        /// column to the columns. GroupColumnMoved reports the column, target and kind of move.
        /// </summary>
        private void HandleGroupColumnMove(string argument)
        {
            GroupMoveEnum moveType = GroupMoveEnum.ToGroup;
            string[] parts = argument.Split(':');
            int source = Convert.ToInt32(parts[2]);
            int target = Convert.ToInt32(parts[4]);
            C1Column column = null;
            if (parts[1] == "C")
            {
                int columnIndex = GetVisibleColumnIndex(source);
                column = declaredColumns[columnIndex];
                GroupedColumns.Insert(target, column);
            }
            else if (parts[3] == "G")
            {
                moveType = GroupMoveEnum.InGroup;
                column = GroupedColumns[source];
                // Dropping past the last grouped column arrives as a target equal to the count and
                // is pulled back to the last position; example: 3 grouped, target 3 becomes 2.
                if (GroupedColumns.Count == target)
                    target--;
                GroupedColumns.MoveGroupColumn(source, target);
            }
            else
            {
                moveType = GroupMoveEnum.FromGroup;
                column = GroupedColumns[source];
                // The column is taken out of the declared list first so the visible-index lookup
                // below sees the list without it.
                declaredColumns.Remove(column);
                int columnIndex = GetVisibleColumnIndex(target);
                // With every column hidden there is no visible target to map, so the column goes
                // to the front.
                if (AllColumnsHidden)
                    columnIndex = 0;
                if (columnIndex < 0)
                    declaredColumns.Add(column);
                else
                    declaredColumns.Insert(columnIndex, column);
                GroupedColumns.Remove(column);
            }
            OnGroupColumnMove(new C1GroupColMoveEventArgs(column, target, moveType));
        }

        /// <summary>
        /// Level n maps to GroupedColumns[n] while grouping is active with grouped columns;
        /// otherwise to the (n+1)th column whose group position is not None. Returns the row cell's
        /// text at that column, or an empty string when the level is too deep.
        /// </summary>
        internal string GetGroupCellText(TableRow row, int level)
        {
            if (AllowGrouping && !AutoGenerateColumns && GroupedColumns.Count > 0)
                return row.Cells[allColumns.IndexOf(groupedColumns[level])].Text;
            int count = 0;
            for (int i = 0; i < allColumns.Count; i++)
            {
                GroupInfo info = allColumns[i].RawGroupInfo;
                if (info != null && info.Position != GroupPositionEnum.None)
                {
                    count++;
                    if (count == level + 1)
                        return row.Cells[i].Text;
                }
            }
            return "";
        }

        /// <summary>
        /// Same level mapping as GetGroupCellText, returning the column itself or null.
        /// </summary>
        internal C1Column GetGroupColumn(int level)
        {
            if (AllowGrouping && !AutoGenerateColumns && GroupedColumns.Count > 0)
                return groupedColumns[level];
            int count = 0;
            for (int i = 0; i < allColumns.Count; i++)
            {
                GroupInfo info = allColumns[i].RawGroupInfo;
                if (info != null && info.Position != GroupPositionEnum.None)
                {
                    count++;
                    if (count == level + 1)
                        return allColumns[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Argument parts are the event name, a flag and an index. Flag 0 ungroups
        /// GroupedColumns[index] and reports its position in Columns; any other flag appends
        /// Columns[index] to the group and reports its new group position.
        /// </summary>
        private void HandleGroupHeadClick(string argument)
        {
            string[] parts = argument.Split(':');
            int index = Convert.ToInt32(parts[2]);
            GroupMoveEnum moveType;
            C1Column column;
            if (parts[1] == "0")
            {
                moveType = GroupMoveEnum.FromGroup;
                column = GroupedColumns[index];
                GroupedColumns.Remove(column);
                index = Columns.IndexOf(column);
            }
            else
            {
                moveType = GroupMoveEnum.ToGroup;
                column = Columns[index];
                GroupedColumns.Add(column);
                index = GroupedColumns.Count - 1;
            }
            OnGroupColumnMove(new C1GroupColMoveEventArgs(column, index, moveType));
        }

        /// <summary>
        /// Dispatches on the text before the first colon; unknown names are ignored. ColMove
        /// carries two visible indexes mapped to declared positions, and the column moves only when
        /// the target maps to a real column, though ColumnMoved is raised either way with the
        /// mapped target.
        /// </summary>
        public virtual void RaisePostBackEvent(string eventargs)
        {
            Trace.WriteLine(eventargs);
            string[] parts = eventargs.Split(':');
            switch (parts[0])
            {
                case "ColMove":
                {
                    int fromIndex = GetVisibleColumnIndex(Convert.ToInt32(parts[1]));
                    int toIndex = GetVisibleColumnIndex(Convert.ToInt32(parts[2]));
                    C1Column column = declaredColumns[fromIndex];
                    if (column != null && toIndex != -1)
                    {
                        declaredColumns.RemoveAt(fromIndex);
                        declaredColumns.Insert(toIndex, column);
                    }
                    OnColumnMove(new C1ColMoveEventArgs(column, toIndex));
                    break;
                }
                case "GroupColMove":
                    HandleGroupColumnMove(eventargs);
                    break;
                case "Edit":
                    // Puts row 0 into edit mode without raising EditCommand.
                    EditItemIndex = 0;
                    break;
                case "GroupImageClick":
                    // Passes everything after the first colon, so the level and row parts keep the
                    // colon between them.
                    ToggleGroupRow(eventargs.Remove(0, eventargs.IndexOf(":") + 1));
                    break;
                case "GroupHeadClick":
                    HandleGroupHeadClick(eventargs);
                    break;
                case "Select":
                    // Sets the index, which retypes built rows, without raising
                    // SelectedIndexChanged, unlike the bubbled Select command.
                    SelectedIndex = Convert.ToInt32(parts[1]);
                    break;
            }
        }

        /// <summary>
        /// RegisterRequiresPostBack makes the page call LoadPostData on every postback, even though
        /// no posted field is named after this control's UniqueID.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null)
                Page.RegisterRequiresPostBack(this);
        }

        protected virtual void OnDataChanged(EventArgs e)
        {
            Trace.WriteLine(ClientID + ":OnDataChanged", ClientID);
            if (DataChanged != null)
                DataChanged(this, e);
        }

        /// <summary>
        /// NotSet and Descending move to Ascending; Ascending moves to Descending.
        /// </summary>
        private C1SortDirection GetNextSortDirection(C1SortDirection direction)
        {
            switch (direction)
            {
                case C1SortDirection.NotSet:
                case C1SortDirection.Descending:
                    return C1SortDirection.Ascending;
                default:
                    return C1SortDirection.Descending;
            }
        }

        /// <summary>
        /// Handles command events bubbled up from row controls: ItemCommand is raised first for
        /// every such event and bubbling stops here, then the command name, matched ignoring case,
        /// picks a specific event. Other event argument types keep bubbling.
        /// </summary>
        protected override bool OnBubbleEvent(object sender, EventArgs e)
        {
            Trace.WriteLine(ClientID + ":OnBubbleEvent", ClientID);
            bool handled = false;
            CalviNixEventArgs args = e as CalviNixEventArgs;
            if (args != null)
            {
                OnItemCommand(args);
                handled = true;
                if (string.Compare(args.CommandName, "Select", true) == 0)
                {
                    // The bubbled Select sets the index from the row and raises
                    // SelectedIndexChanged.
                    SelectedIndex = args.Item.ItemIndex;
                    OnSelectedIndexChanged(EventArgs.Empty);
                }
                else if (string.Compare(args.CommandName, "Page", true) == 0)
                {
                    // Next from index 2 reports 3, Prev reports 1, and a number link 5 reports
                    // index 4. Only the event is raised; CurrentPageIndex is left unchanged.
                    string argument = (string)args.CommandArgument;
                    int pageIndex = CurrentPageIndex;
                    if (string.Compare(argument, "Next", true) == 0)
                        pageIndex++;
                    else
                        pageIndex = string.Compare(argument, "Prev", true) == 0 ? pageIndex - 1 : int.Parse(argument) - 1;
                    OnPageIndexChanged(new C1PageChangedEventArgs(sender, pageIndex));
                }
                else if (string.Compare(args.CommandName, 0, "Sort", 0, 4, true) == 0)
                {
                    C1Column column = null;
                    int columnIndex = Convert.ToInt32(args.CommandName.Substring(5));
                    if (columnIndex != -1)
                        column = Columns[columnIndex];
                    // With auto sort, a grouped column changes its own direction only, while an
                    // ungrouped one also resets the other ungrouped columns, so at most one
                    // ungrouped column keeps a direction from this path.
                    if (column != null && AllowAutoSort)
                    {
                        column.SortDirection = GetNextSortDirection(column.SortDirection);
                        if (!column.IsGrouped)
                        {
                            foreach (C1Column other in Columns)
                            {
                                if (other != column && !other.IsGrouped)
                                    other.SortDirection = C1SortDirection.NotSet;
                            }
                        }
                    }
                    OnSortCommand(new C1SortCommandEventArgs(sender, args, column));
                }
                else if (string.Compare(args.CommandName, "Edit", true) == 0)
                {
                    OnEditCommand(args);
                }
                else if (string.Compare(args.CommandName, "Update", true) == 0)
                {
                    OnUpdateCommand(args);
                }
                else if (string.Compare(args.CommandName, "Cancel", true) == 0)
                {
                    OnCancelCommand(args);
                }
                else if (string.Compare(args.CommandName, "Delete", true) == 0)
                {
                    OnDeleteCommand(args);
                }
            }
            return handled;
        }

        /// <summary>
        /// True only for Opera outside the designer. It picks the grouping script variant, and when
        /// it is false a grouped-rows hidden field is registered for postbacks.
        /// </summary>
        internal bool SupportsClientGrouping()
        {
            if (InDesignMode)
                return false;
            return IsOpera();
        }

        /// <summary>
        /// Each detector reports false in the designer, without a page, or when reading the browser
        /// capabilities throws; the matches on type and browser strings are case-sensitive.
        /// </summary>
        internal bool IsInternetExplorer()
        {
            bool result = false;
            try
            {
                result = !InDesignMode && Page != null && Page.Request.Browser.Type.IndexOf("IE") != -1;
            }
            catch
            {
            }
            return result;
        }

        internal bool IsGecko()
        {
            bool result = false;
            try
            {
                // Gecko counts when the browser name contains Gecko or the type contains FireFox.
                result = !InDesignMode && Page != null && (Page.Request.Browser.Browser.IndexOf("Gecko") != -1 || Page.Request.Browser.Type.IndexOf("FireFox") != -1);
            }
            catch
            {
            }
            return result;
        }

        internal bool IsNetscape()
        {
            bool result = false;
            try
            {
                result = !InDesignMode && Page != null && Page.Request.Browser.Type.IndexOf("Netscape") != -1;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Groups Netscape and Gecko; Opera and other browsers are not included.
        /// </summary>
        internal bool IsNonIEBrowser()
        {
            return IsNetscape() || IsGecko();
        }

        internal bool IsOpera()
        {
            bool result = false;
            try
            {
                result = !InDesignMode && Page != null && Page.Request.Browser.Type.IndexOf("Opera") != -1;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Group rows are built first, then the layout flags are computed from the built header and
        /// columns, and only then are scripts and hidden fields registered from those flags.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            Trace.WriteLine(ClientID + ":OnPreRender", ClientID);
            if (!InDesignMode)
            {
                ColumnHeaderTable dataTable = GetMainTable() as ColumnHeaderTable;
                ApplyGroups(dataTable, true);
            }
            UpdateLayoutFlags();
            // Registers the evaluation alert only on the first request of the page and only when
            // the license key did not parse as licensed.
            if (!Page.IsPostBack && !isLicensed)
            {
                string script = string.Format("<script language=\"JavaScript\"><!--\nalert(\"{0} Copyright 2002-2005, VelteNor, LLC.  All rights reserved.\")\n//--></script>", Localizer.GetString("VelteNor WebGrid for ASP.NET (Evaluation Version)."));
                Page.RegisterClientScriptBlock("Beta" + ClientID, script);
            }
            // With no child controls nothing was bound, so no scripts or hidden fields are
            // registered.
            if (!HasControls())
            {
                base.OnPreRender(e);
                return;
            }
            bool needsStartup = false;
            if (Columns.Count > 0)
            {
                // Sizing script is needed for scroll layout, or, with the header shown, for column
                // moving or Internet Explorer column sizing.
                if (NeedsScrollLayout() || (AllowColMoving || IsInternetExplorer() && AllowColSizing) && ShowHeader)
                {
                    needsStartup = true;
                    RegisterSizingScript();
                    if (IsInternetExplorer() && AllowColSizing)
                        Page.RegisterHiddenField(ResizedColumnsFieldID, string.Empty);
                }
            }
            if (AllowGrouping && !AutoGenerateColumns)
            {
                needsStartup = true;
                RegisterSizingScript();
                RegisterGroupingScript();
                if (!SupportsClientGrouping())
                    Page.RegisterHiddenField(GroupedRowsFieldID, string.Empty);
            }
            // Registers the locking script and a startup call passing the client ID and the last
            // accepted scroll position.
            if (NeedsScrollLayout())
            {
                RegisterSizingScript();
                RegisterLockingScript();
                string script = "<script language=\"JavaScript\">\n<!--\nc1g_layOut(\"" + ClientID + "\"," + scrollPosition + ");\n-->\n</script>";
                Page.RegisterStartupScript("C1WebGridBlocking" + ClientID, script);
            }
            // Registered with 0,0; LoadPostData keeps the posted value for the next render.
            if (HScrollBarStyle != C1ScrollBarStyle.None || VScrollBarStyle != C1ScrollBarStyle.None)
                Page.RegisterHiddenField(ScrollFieldID, "0,0");
            if (needsStartup)
            {
                Page.RegisterStartupScript("C1WebGridStartup" + ClientID, "<script language=\"JavaScript\"><!--\nc1g_init(\"" + ClientID + "\"," + scrollPosition + ");\n//--></script>");
            }
            else
            {
                // Without other features a lighter startup call runs, and only when some column
                // groups rows with an outline.
                bool hasOutline = false;
                for (int i = 0; i < Columns.Count && !hasOutline; i++)
                {
                    if (Columns[i].GroupInfo.Position != GroupPositionEnum.None && Columns[i].GroupInfo.OutlineMode != OutlineModeEnum.None)
                        hasOutline = true;
                }
                if (hasOutline)
                    Page.RegisterStartupScript("C1WebGridStartup" + ClientID, "<script language=\"JavaScript\"><!--\nc1g_ginit('" + ClientID + "');\n//--></script>");
            }
            base.OnPreRender(e);
        }

        /// <summary>
        /// Each name joins the client ID with a suffix, so several grids on one page keep separate
        /// fields; LoadPostData reads the same names.
        /// </summary>
        protected string ResizedColumnsFieldID
        {
            get { return "__" + ClientID + "_ResizedColumns"; }
        }

        protected string GroupedRowsFieldID
        {
            get { return "__" + ClientID + "_GroupedRows"; }
        }

        protected string ScrollFieldID
        {
            get { return "__" + ClientID + "_Scroll"; }
        }

        internal bool IsGroupingActive()
        {
            return AllowGrouping && !AutoGenerateColumns;
        }

        internal bool HasFixedColumns()
        {
            return hasFixedColumns;
        }

        internal bool NeedsScrollLayout()
        {
            return needsScrollLayout;
        }

        internal bool HasGroupLevels()
        {
            return hasGroupLevels;
        }

        /// <summary>
        /// Same test that adds the arrow images in CreateControlHierarchy.
        /// </summary>
        internal bool CanMoveColumns()
        {
            return AllowColMoving && ShowHeader && Columns.Count > 0;
        }

        /// <summary>
        /// True when columns are grouped interactively or any column carries a group position other
        /// than None.
        /// </summary>
        private bool ComputeHasGroupLevels()
        {
            if (AllowGrouping && !AutoGenerateColumns && GroupedColumns.Count > 0)
                return true;
            if (allColumns != null)
            {
                for (int i = 0; i < allColumns.Count; i++)
                {
                    GroupInfo info = allColumns[i].RawGroupInfo;
                    if (info != null && info.Position != GroupPositionEnum.None)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// hasFixedColumns is true with any Fixed row, which the header becomes when a scroll bar
        /// is set, or with a fixed visible column; needsScrollLayout adds scroll bars. Example:
        /// HScrollBarStyle Automatic alone makes the header Fixed, so both flags turn true and
        /// Render builds the split layout.
        /// </summary>
        private void UpdateLayoutFlags()
        {
            hasGroupLevels = ComputeHasGroupLevels();
            hasFixedColumns = HasFixedRows() || LastFixedVisibleIndex >= 0;
            needsScrollLayout = hasFixedColumns || HScrollBarStyle != C1ScrollBarStyle.None || VScrollBarStyle != C1ScrollBarStyle.None;
        }

        /// <summary>
        /// Applies final styles and layout just before rendering: finishes group rows, moves the
        /// grid's attributes and style onto the tables, builds composite row styles, styles each
        /// row and cell, then applies the fixed or scrolling layout. Running at render means later
        /// changes to styles still show.
        /// </summary>
        private void PrepareControlHierarchy(HtmlTextWriter writer)
        {
            Trace.WriteLine(ClientID + ":PrepareControlHierarchy", ClientID);
            if (!HasControls())
                return;
            if (!InDesignMode)
            {
                ColumnHeaderTable dataTable = GetMainTable() as ColumnHeaderTable;
                FinishGroups(dataTable);
            }
            Table table = (Table)Controls[0];
            // Render writes only the children, so the grid's own attributes and style go onto the
            // first table instead.
            table.CopyBaseAttributes(this);
            if (ControlStyleCreated)
                table.ApplyStyle(ControlStyle);
            // The outer container gets no padding, spacing, lines or border; the grouping area and
            // the data table inside it take the visible style instead.
            if (AllowGrouping && !AutoGenerateColumns || dataBinder.PagedSource.IsPagingEnabled && LastFixedVisibleIndex >= 0)
            {
                table.CellPadding = 0;
                table.CellSpacing = 0;
                table.GridLines = GridLines.None;
                table.BorderWidth = Unit.Empty;
                table.BorderStyle = BorderStyle.NotSet;
                if (AllowGrouping && !AutoGenerateColumns)
                {
                    Table groupArea = GetGroupAreaTable();
                    TableItemStyle groupStyle = new TableItemStyle();
                    groupStyle.CopyFrom(ControlStyle);
                    groupStyle.Width = new Unit("100%");
                    groupStyle.Height = new Unit("100%");
                    // GroupingStyle values override the control style copied just before, and the
                    // 100 percent sizes apply unless GroupingStyle sets its own.
                    if (groupingStyle != null)
                        groupStyle.CopyFrom(groupingStyle);
                    groupArea.ApplyStyle(groupStyle);
                    groupArea.Style.Add("background-image", "url('')");
                    groupArea.GridLines = GridLines;
                    groupArea.Rows[0].Cells[0].Wrap = groupStyle.Wrap;
                    groupArea.Rows[0].Cells[0].HorizontalAlign = groupStyle.HorizontalAlign;
                    groupArea.Rows[0].Cells[0].VerticalAlign = groupStyle.VerticalAlign;
                    Table columnsTable = groupArea.Rows[0].Cells[0].Controls[0] as Table;
                    if (columnsTable != null)
                    {
                        groupStyle.Width = Unit.Empty;
                        columnsTable.ApplyStyle(groupStyle);
                        columnsTable.BorderStyle = BorderStyle.None;
                        if (GroupedColumns.Count == 0)
                            columnsTable.Rows[0].VerticalAlign = groupStyle.VerticalAlign;
                    }
                }
                // The data table gets the grid's attributes and style as well and is stretched to
                // fill its cell.
                table = GetMainTable();
                table.CopyBaseAttributes(this);
                if (ControlStyleCreated)
                    table.ApplyStyle(ControlStyle);
                table.Style.Remove("POSITION");
                table.Style.Remove("TOP");
                table.Style.Add("background-image", "url('')");
                table.Width = new Unit("100%");
                table.Height = new Unit("100%");
            }

            // CopyFrom applies only the values set on the source, so each composite keeps item
            // style values that the override leaves unset. Example: ItemStyle with red text and
            // SelectedItemStyle with a yellow background give selected rows red text on yellow.
            TableItemStyle alternatingStyle = itemStyle;
            if (alternatingItemStyle != null)
            {
                alternatingStyle = new TableItemStyle();
                alternatingStyle.CopyFrom(itemStyle);
                alternatingStyle.CopyFrom(alternatingItemStyle);
            }
            TableItemStyle selectedStyle = itemStyle;
            if (selectedItemStyle != null)
            {
                selectedStyle = new TableItemStyle();
                selectedStyle.CopyFrom(itemStyle);
                selectedStyle.CopyFrom(selectedItemStyle);
            }
            // Selected rows at odd indexes build on the alternating style instead of the item
            // style.
            TableItemStyle selectedAlternatingStyle = alternatingStyle;
            if (selectedItemStyle != null)
            {
                selectedAlternatingStyle = new TableItemStyle();
                selectedAlternatingStyle.CopyFrom(alternatingStyle);
                selectedAlternatingStyle.CopyFrom(selectedItemStyle);
            }

            int rowCount = table.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                // The cast relies on every row of the data table being a C1GridItem.
                C1GridItem item = (C1GridItem)table.Rows[i];
                if (AllowAutoSize && !item.AllowAutoSize && HasFixedColumns())
                    item.Attributes.Add("fix", "1");
                TableItemStyle style = new TableItemStyle();
                switch (item.ItemType)
                {
                    // Group rows keep their custom style, with header or footer style filling only
                    // unset values.
                    case C1ListItemType.GroupHeader:
                        style.CopyFrom(item.CustomStyle);
                        style.MergeWith(headerStyle);
                        break;
                    case C1ListItemType.Header:
                        if (!ShowHeader)
                        {
                            item.Visible = false;
                            continue;
                        }
                        style.CopyFrom(headerStyle);
                        break;
                    case C1ListItemType.GroupFooter:
                        style.CopyFrom(item.CustomStyle);
                        style.MergeWith(footerStyle);
                        break;
                    case C1ListItemType.Footer:
                        if (!ShowFooter)
                        {
                            item.Visible = false;
                            continue;
                        }
                        style.CopyFrom(footerStyle);
                        break;
                    case C1ListItemType.Pager:
                        // Row 0 is the pager built before the header when it sits in the data
                        // table; ShowsBottom governs it and ShowsTop governs any later pager row.
                        // A first-row pager is marked Fixed when fixed rows exist, before the
                        // visibility checks.
                        if (i == 0 && HasFixedRows())
                            item.Fixed = true;
                        if (!pagerStyle.Visible)
                        {
                            item.Visible = false;
                            continue;
                        }
                        if (i == 0 && !pagerStyle.ShowsBottom)
                        {
                            item.Visible = false;
                            continue;
                        }
                        if (i > 0 && !pagerStyle.ShowsTop)
                        {
                            item.Visible = false;
                            continue;
                        }
                        style.CopyFrom(pagerStyle);
                        item.Attributes["pager"] = "true";
                        break;
                    case C1ListItemType.Item:
                        style.CopyFrom(itemStyle);
                        break;
                    case C1ListItemType.AlternatingItem:
                        style.CopyFrom(alternatingStyle);
                        break;
                    case C1ListItemType.SelectedItem:
                        style.CopyFrom(item.ItemIndex % 2 != 0 ? selectedAlternatingStyle : selectedStyle);
                        break;
                    // Edit rows layer parity style, then the selected style when the row is also
                    // selected, then the edit style, with later layers winning.
                    case C1ListItemType.EditItem:
                    {
                        TableItemStyle editStyle = new TableItemStyle();
                        if (item.ItemIndex % 2 != 0)
                            editStyle.CopyFrom(alternatingStyle);
                        else
                            editStyle.CopyFrom(itemStyle);
                        if (item.ItemIndex == SelectedIndex)
                            editStyle.CopyFrom(selectedItemStyle);
                        editStyle.CopyFrom(editItemStyle);
                        style.CopyFrom(editStyle);
                        break;
                    }
                }
                item.MergeStyle(style);
                if (item.ItemType == C1ListItemType.Header)
                    ApplyGroupAreaStyle(style);
                // Pager rows have a single spanning cell, so per-column styling is skipped.
                if (item.ItemType == C1ListItemType.Pager)
                    continue;

                // columnIndex tracks the column behind each cell and advances by the cell's span,
                // so spanning cells skip the columns they cover.
                int columnIndex = 0;
                foreach (TableCell cell in item.Cells)
                {
                    if (columnIndex < 0 || columnIndex > allColumns.Count - 1)
                        break;
                    C1Column column = allColumns[columnIndex];
                    if (hasFixedColumns && IsNonIEBrowser())
                    {
                        if (cell is BrowserCell || cell is BrowserHeaderCell)
                        {
                            cell.Width = allColumns[columnIndex].ColumnWidth;
                            cell.Height = item.Height;
                        }
                    }
                    int span = cell.ColumnSpan;
                    if (columnIndex == 0)
                    {
                        if (item.ItemType == C1ListItemType.GroupHeader || item.ItemType == C1ListItemType.GroupFooter)
                        {
                            // The first cell of a group row covers the leading columns without an
                            // aggregate. Example: Name and City without aggregates then Sales with
                            // Sum gives a span of 2, so the next cell maps to Sales.
                            span = 0;
                            for (int j = 0; j < allColumns.Count && allColumns[j].Aggregate == AggregateEnum.None; j++)
                                span++;
                        }
                    }
                    columnIndex += span > 0 ? span : 1;
                    // Cells of hidden columns are hidden, except in group rows, whose spanning
                    // cells do not match one column each.
                    if (!column.Visible)
                    {
                        if (item.ItemType != C1ListItemType.GroupHeader && item.ItemType != C1ListItemType.GroupFooter)
                            cell.Visible = false;
                        continue;
                    }

                    C1ListItemType cellType = item.ItemType;
                    // Aggregate cells in group rows are styled like item cells.
                    if (cellType == C1ListItemType.GroupHeader || cellType == C1ListItemType.GroupFooter)
                    {
                        if (column.Aggregate != AggregateEnum.None)
                            cellType = C1ListItemType.Item;
                    }
                    TableItemStyle rowStyle = null;
                    switch (cellType)
                    {
                        case C1ListItemType.Header:
                            style = column.HeaderStyleOrNull;
                            rowStyle = headerStyle;
                            break;
                        case C1ListItemType.Footer:
                            style = column.FooterStyleOrNull;
                            rowStyle = footerStyle;
                            break;
                        case C1ListItemType.GroupHeader:
                        case C1ListItemType.GroupFooter:
                            style = null;
                            break;
                        default:
                            style = column.ItemStyleOrNull;
                            rowStyle = itemStyle;
                            break;
                    }
                    if (style != null)
                        cell.MergeStyle(style);
                    // A cell wraps only if it, the column style and the row style all allow
                    // wrapping.
                    cell.Wrap = cell.Wrap && (style == null || style.Wrap) && (rowStyle == null || rowStyle.Wrap);
                    // Only the plain Text of item, header and selected cells is changed;
                    // alternating and edit cells keep raw line breaks.
                    if (cellType == C1ListItemType.Item || cellType == C1ListItemType.Header || cellType == C1ListItemType.SelectedItem)
                    {
                        string text = cell.Text;
                        if (text.IndexOf("\r\n") != -1)
                        {
                            StringBuilder builder = new StringBuilder(text);
                            builder.Replace("\r\n", "<BR>");
                            cell.Text = builder.ToString();
                        }
                    }
                    // Header cells render as th, which browsers show bold, so an explicit normal
                    // weight is added unless the cell, the row style or the grid font asks for
                    // bold.
                    if (cellType == C1ListItemType.Header)
                    {
                        if (cell != null && !cell.Font.Bold)
                        {
                            if ((rowStyle == null || !rowStyle.Font.Bold) && !Font.Bold)
                                cell.Attributes["style"] = cell.Attributes["style"] + "font-weight:normal;";
                        }
                        // Link buttons get the column header color, or the row header color when
                        // the column sets none.
                        foreach (object control in cell.Controls)
                        {
                            WebControl link = control as ColorInheritingLinkButton;
                            if (link != null)
                            {
                                if (style == null || style.ForeColor == System.Drawing.Color.Empty)
                                    style = rowStyle;
                                if (style != null)
                                    link.ForeColor = style.ForeColor;
                            }
                        }
                    }
                }
            }

            // The fixed layout replaces the table with split panels and returns before
            // ApplyCellValues; otherwise cell values are applied and, with scroll bars, the table
            // moves into a scrolling panel.
            if (!InDesignMode)
            {
                if (HasFixedColumns())
                {
                    BuildSplitLayout();
                    return;
                }
                ColumnHeaderTable dataTable = GetMainTable() as ColumnHeaderTable;
                ApplyCellValues(dataTable);
                if (HScrollBarStyle != C1ScrollBarStyle.None || VScrollBarStyle != C1ScrollBarStyle.None)
                    WrapInScrollPanel();
            }
        }

        /// <summary>
        /// Renders only the children, with no wrapper tag of its own, after the hierarchy has been
        /// prepared.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            Trace.WriteLine(ClientID + ":Render", ClientID);
            PrepareControlHierarchy(writer);
            RenderContents(writer);
        }

        internal virtual void NotifyPagerChanged()
        {
            Trace.WriteLine(ClientID + ":OnPagerChanged", ClientID);
        }

        internal virtual void NotifyColumnsChanged()
        {
            Trace.WriteLine(ClientID + ":OnColumnsChanged", ClientID);
        }

        private void ApplyCellValues(ColumnHeaderTable table)
        {
            CellValueHelper helper = new CellValueHelper(this, table);
            helper.Apply();
        }

        private void FinishGroups(ColumnHeaderTable table)
        {
            ApplyGroups(table, false);
        }

        /// <summary>
        /// Runs twice per request that renders: from OnPreRender with preRender true and from
        /// PrepareControlHierarchy with false. It is skipped without a data table or while columns
        /// are generated.
        /// </summary>
        private void ApplyGroups(ColumnHeaderTable table, bool preRender)
        {
            if (table != null && !AutoGenerateColumns)
            {
                GridGroupBuilder builder = new GridGroupBuilder(this, table, preRender);
                builder.BuildGroups();
            }
        }

        /// <summary>
        /// -1 whenever any column groups rows; otherwise the allColumns index of the last column
        /// that is both visible and Fixed.
        /// </summary>
        internal int LastFixedColumnIndex
        {
            get
            {
                int index = -1;
                if (!HasGroupLevels() && allColumns != null)
                {
                    for (int i = 0; i < allColumns.Count; i++)
                    {
                        if (allColumns[i].Visible && allColumns[i].Fixed)
                            index = i;
                    }
                }
                return index;
            }
        }

        /// <summary>
        /// Turns the last fixed column's index into a count of visible columns before it. Example:
        /// A hidden, B fixed, C fixed, D gives index 2, and hidden A lowers it to 1.
        /// </summary>
        internal int LastFixedVisibleIndex
        {
            get
            {
                int index = LastFixedColumnIndex;
                if (index >= 0)
                {
                    for (int i = 0, count = index; i < count; i++)
                    {
                        if (!allColumns[i].Visible)
                            index--;
                    }
                }
                return index;
            }
        }

        /// <summary>
        /// True when any row of the data table is Fixed; false before the tree exists.
        /// </summary>
        internal bool HasFixedRows()
        {
            Table table = GetMainTable();
            if (table != null)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    C1GridItem item = table.Rows[i] as C1GridItem;
                    if (item != null && item.Fixed)
                        return true;
                }
            }
            return false;
        }

        internal bool IsUngrouped
        {
            get { return !AllowGrouping || AutoGenerateColumns || GroupedColumns.Count <= 0; }
        }

        /// <summary>
        /// Moves the first child table into a relatively positioned panel sized like the grid and
        /// adds the panel in its place; adding a control to a new parent takes it out of the old
        /// one.
        /// </summary>
        private void WrapInScrollPanel()
        {
            Panel panel = new Panel();
            panel.ID = "scrolldiv";
            ApplyScrollBarStyle(panel);
            panel.Style.Add("POSITION", "relative");
            panel.Style.Add("LEFT", Style["LEFT"]);
            panel.Style.Add("TOP", Style["TOP"]);
            panel.Width = Width;
            panel.Height = Height;
            Table table = Controls[0] as Table;
            if (table != null)
            {
                table.Style.Add("POSITION", "relative");
                table.Style.Add("LEFT", "0px");
                table.Style.Add("TOP", "0px");
            }
            panel.Controls.Add(table);
            panel.Attributes.Add("onscroll", "c1g_onNoSplitScroll(\"" + ClientID + "\")");
            panel.Attributes.Add("onmousewheel", "c1g_onMouseWheel(\"" + ClientID + "\", event)");
            Controls.Add(panel);
        }

        /// <summary>
        /// Builds the fixed layout: maindiv, absolutely positioned with hidden overflow, holds the
        /// SplitGridTable, either inside the outer container in place of the data table or on its
        /// own. A scrolldiv with scroll bars and a dummydiv inside it is placed first; its scroll
        /// events go to the client script with the grid's ID.
        /// </summary>
        private void BuildSplitLayout()
        {
            Panel mainPanel = new Panel();
            mainPanel.ID = "maindiv";
            mainPanel.Style.Add("OVERFLOW", "hidden");
            mainPanel.Style.Add("POSITION", "absolute");
            mainPanel.Attributes.Add("onscroll", "c1g_onMainDivScroll(\"" + ClientID + "\")");
            mainPanel.Attributes.Add("onmousewheel", "c1g_onMouseWheel(\"" + ClientID + "\", event)");
            if (AllowGrouping && !AutoGenerateColumns)
            {
                mainPanel.Style.Add("LEFT", "0px");
                mainPanel.Style.Add("TOP", "0px");
            }
            else
            {
                mainPanel.Style.Add("LEFT", Style["LEFT"]);
                mainPanel.Style.Add("TOP", Style["TOP"]);
            }
            mainPanel.Width = Width;
            mainPanel.Height = Height;

            SplitGridTable splitTable = new SplitGridTable(this);
            bool grouping = AllowGrouping && !AutoGenerateColumns;
            bool frozenPaging = dataBinder.PagedSource.IsPagingEnabled && LastFixedVisibleIndex >= 0;
            if (grouping || frozenPaging)
            {
                int rowIndex = 0;
                Table outer = (Table)Controls[0];
                // The same row arithmetic as GetMainTable finds the data cell in the outer
                // container.
                if (grouping)
                    rowIndex = frozenPaging && PagerStyle.ShowsBottom ? 2 : 1;
                else if (PagerStyle.ShowsBottom)
                    rowIndex = 1;
                outer.Rows[rowIndex].Cells[0].Controls.Clear();
                outer.Rows[rowIndex].Cells[0].Controls.Add(splitTable);
                mainPanel.Controls.Add(outer);
            }
            else
            {
                mainPanel.Controls.Add(splitTable);
                ColumnHeaderTable dataTable = GetMainTable() as ColumnHeaderTable;
                if (dataTable != null)
                    Controls.Remove(dataTable);
            }
            Controls.Add(mainPanel);

            Panel scrollPanel = new Panel();
            scrollPanel.ID = "scrolldiv";
            ApplyScrollBarStyle(scrollPanel);
            if (Style != null && Style["POSITION"] != null)
                scrollPanel.Style.Add("POSITION", Style["POSITION"]);
            else
                scrollPanel.Style.Add("POSITION", "relative");
            scrollPanel.Style.Add("LEFT", Style["LEFT"]);
            scrollPanel.Style.Add("TOP", Style["TOP"]);
            scrollPanel.Width = Width;
            scrollPanel.Height = Height;
            scrollPanel.Attributes.Add("onscroll", "c1g_onScroll(\"" + ClientID + "\")");

            Panel dummyPanel = new Panel();
            dummyPanel.ID = "dummydiv";
            dummyPanel.Style.Add("OVERFLOW", "hidden");
            dummyPanel.Style.Add("POSITION", "relative");
            dummyPanel.Style.Add("LEFT", "0px");
            dummyPanel.Style.Add("TOP", "0px");
            dummyPanel.Width = Unit.Percentage(100d);
            dummyPanel.Height = Unit.Percentage(100d);
            scrollPanel.Controls.Add(dummyPanel);
            // Inserted at index 0 so scrolldiv renders before maindiv.
            Controls.AddAt(0, scrollPanel);
        }

        /// <summary>
        /// With both scroll bars set in Gecko a plain auto overflow is used. Otherwise Internet
        /// Explorer gets overflow-x and overflow-y values and Gecko gets -moz scrollbar values;
        /// other browsers get no overflow style here.
        /// </summary>
        private void ApplyScrollBarStyle(WebControl control)
        {
            if (HScrollBarStyle != C1ScrollBarStyle.None && VScrollBarStyle != C1ScrollBarStyle.None && IsGecko())
            {
                control.Style.Add("OVERFLOW", "auto");
                return;
            }
            switch (HScrollBarStyle)
            {
                case C1ScrollBarStyle.None:
                    if (IsInternetExplorer())
                        control.Style.Add("OVERFLOW-X", "hidden");
                    break;
                case C1ScrollBarStyle.Always:
                    if (IsInternetExplorer())
                        control.Style.Add("OVERFLOW-X", "scroll");
                    else if (IsGecko())
                        control.Style.Add("OVERFLOW", "-moz-scrollbars-horizontal");
                    break;
                case C1ScrollBarStyle.Automatic:
                    if (IsInternetExplorer())
                        control.Style.Add("OVERFLOW-X", "auto");
                    else if (IsGecko())
                        control.Style.Add("OVERFLOW", "-moz-scrollbars-horizontal");
                    break;
            }
            switch (VScrollBarStyle)
            {
                case C1ScrollBarStyle.None:
                    if (IsInternetExplorer())
                        control.Style.Add("OVERFLOW-Y", "hidden");
                    break;
                case C1ScrollBarStyle.Always:
                    if (IsInternetExplorer())
                        control.Style.Add("OVERFLOW-Y", "scroll");
                    else if (IsGecko())
                        control.Style.Add("OVERFLOW", "-moz-scrollbars-vertical");
                    break;
                case C1ScrollBarStyle.Automatic:
                    if (IsInternetExplorer())
                        control.Style.Add("OVERFLOW-Y", "auto");
                    else if (IsGecko())
                        control.Style.Add("OVERFLOW", "-moz-scrollbars-vertical");
                    break;
            }
        }

        /// <summary>
        /// Plain concatenation; ClientDir must supply the trailing slash.
        /// </summary>
        internal string GetClientScriptUrl(string fileName)
        {
            return ClientDir + fileName;
        }

        /// <summary>
        /// The common script is registered before the requested one, each keyed by its URL, so
        /// several grids on one page include each file once.
        /// </summary>
        internal void RegisterClientScript(string scriptName)
        {
            if (Page == null)
                return;
            string format = "<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>";
            string commonUrl = GetClientScriptUrl("c1grid_common.js");
            if (!Page.IsClientScriptBlockRegistered(commonUrl))
                Page.RegisterClientScriptBlock(commonUrl, string.Format(format, commonUrl));
            string url = GetClientScriptUrl(scriptName);
            if (Page.IsClientScriptBlockRegistered(url))
                return;
            Page.RegisterClientScriptBlock(url, string.Format(format, url));
        }

        /// <summary>
        /// Picks the script variant by browser in the order Opera, Netscape or Gecko, then Internet
        /// Explorer; other browsers get none.
        /// </summary>
        private void RegisterSizingScript()
        {
            if (InDesignMode)
                return;
            if (IsOpera())
            {
                RegisterClientScript("c1grid_sizing_dw.js");
                return;
            }
            if (IsNonIEBrowser())
            {
                RegisterClientScript("c1grid_sizing_ns.js");
                return;
            }
            if (IsInternetExplorer())
                RegisterClientScript("c1grid_sizing_ie.js");
        }

        private void RegisterGroupingScript()
        {
            if (SupportsClientGrouping())
            {
                RegisterClientScript("c1grid_grouping_dw.js");
                return;
            }
            RegisterClientScript("c1grid_grouping.js");
        }

        private void RegisterLockingScript()
        {
            RegisterClientScript("c1grid_locking.js");
        }

        /// <summary>
        /// Expects the 11-slot array from SaveViewState in the same order: base, pager, header,
        /// footer, item, alternating, selected, edit, declared columns, generated columns and
        /// grouping style. Loading through the public getters creates the styles and columns that
        /// had state, so the two methods must change together.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            Trace.WriteLine(ClientID + ":LoadViewState", ClientID);
            if (savedState == null)
                return;
            object[] state = (object[])savedState;
            if (state[0] != null)
                base.LoadViewState(state[0]);
            if (state[1] != null)
                ((IStateManager)PagerStyle).LoadViewState(state[1]);
            if (state[2] != null)
                ((IStateManager)HeaderStyle).LoadViewState(state[2]);
            if (state[3] != null)
                ((IStateManager)FooterStyle).LoadViewState(state[3]);
            if (state[4] != null)
                ((IStateManager)ItemStyle).LoadViewState(state[4]);
            if (state[5] != null)
                ((IStateManager)AlternatingItemStyle).LoadViewState(state[5]);
            if (state[6] != null)
                ((IStateManager)SelectedItemStyle).LoadViewState(state[6]);
            if (state[7] != null)
                ((IStateManager)EditItemStyle).LoadViewState(state[7]);
            if (state[8] != null)
                ((IStateManager)Columns).LoadViewState(state[8]);
            if (state[9] != null)
            {
                // Generated columns are created here, with the extra constructor flag, so a
                // postback can rebuild them before any bind.
                if (generatedColumns == null)
                    generatedColumns = new C1ColumnCollection(this, true);
                ((IStateManager)generatedColumns).LoadViewState(state[9]);
            }
            if (state[10] != null)
                ((IStateManager)GroupingStyle).LoadViewState(state[10]);
        }

        /// <summary>
        /// Styles and column sets never created save null, and LoadViewState skips null slots.
        /// </summary>
        protected override object SaveViewState()
        {
            Trace.WriteLine(ClientID + ":SaveViewState", ClientID);
            object baseState = base.SaveViewState();
            object pagerState = pagerStyle != null ? ((IStateManager)pagerStyle).SaveViewState() : null;
            object headerState = headerStyle != null ? ((IStateManager)headerStyle).SaveViewState() : null;
            object footerState = footerStyle != null ? ((IStateManager)footerStyle).SaveViewState() : null;
            object itemState = itemStyle != null ? ((IStateManager)itemStyle).SaveViewState() : null;
            object alternatingState = alternatingItemStyle != null ? ((IStateManager)alternatingItemStyle).SaveViewState() : null;
            object selectedState = selectedItemStyle != null ? ((IStateManager)selectedItemStyle).SaveViewState() : null;
            object editState = editItemStyle != null ? ((IStateManager)editItemStyle).SaveViewState() : null;
            object groupingState = groupingStyle != null ? ((IStateManager)groupingStyle).SaveViewState() : null;
            object columnsState = declaredColumns != null ? ((IStateManager)declaredColumns).SaveViewState() : null;
            object generatedState = generatedColumns != null ? ((IStateManager)generatedColumns).SaveViewState() : null;
            object[] state = new object[11];
            state[0] = baseState;
            state[1] = pagerState;
            state[2] = headerState;
            state[3] = footerState;
            state[4] = itemState;
            state[5] = alternatingState;
            state[6] = selectedState;
            state[7] = editState;
            state[8] = columnsState;
            state[9] = generatedState;
            state[10] = groupingState;
            return state;
        }

        /// <summary>
        /// Starts tracking only for objects that already exist; ones created later start tracking
        /// in their getters.
        /// </summary>
        protected override void TrackViewState()
        {
            Trace.WriteLine(ClientID + ":TrackViewState", ClientID);
            base.TrackViewState();
            if (pagerStyle != null)
                ((IStateManager)pagerStyle).TrackViewState();
            if (headerStyle != null)
                ((IStateManager)headerStyle).TrackViewState();
            if (footerStyle != null)
                ((IStateManager)footerStyle).TrackViewState();
            if (itemStyle != null)
                ((IStateManager)itemStyle).TrackViewState();
            if (alternatingItemStyle != null)
                ((IStateManager)alternatingItemStyle).TrackViewState();
            if (selectedItemStyle != null)
                ((IStateManager)selectedItemStyle).TrackViewState();
            if (editItemStyle != null)
                ((IStateManager)editItemStyle).TrackViewState();
            if (groupingStyle != null)
                ((IStateManager)groupingStyle).TrackViewState();
            if (declaredColumns != null)
                ((IStateManager)declaredColumns).TrackViewState();
            if (generatedColumns != null)
                ((IStateManager)generatedColumns).TrackViewState();
        }

        /// <summary>
        /// Gives UpdateRow the data without a full bind: it creates a binder if needed and binds
        /// only when nothing has been resolved yet. Returns null while DataSource is unset, as on a
        /// postback before it is assigned again.
        /// </summary>
        internal object ResolveDataSource()
        {
            if (dataSource == null)
                return null;
            if (dataBinder == null)
                CreateDataBinder();
            if (dataBinder.ResolvedDataSource == null)
                dataBinder.Bind(DataSource, DataMember);
            return dataBinder.ResolvedDataSource;
        }

        /// <summary>
        /// Writes one edited row back: the data row whose key fields equal DataKeysArray[rowIndex]
        /// is found, values are read from the row's controls and set field by field, then the
        /// update is applied. Template columns use their UpdateBindings and bound columns that are
        /// not read-only use the first TextBox in their cell. Each failure throws with a localized
        /// message.
        /// </summary>
        internal void UpdateRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex > Items.Count)
                throw new Exception(Localizer.GetString("Row index for update not found"));
            IList keys = DataKeysArray;
            if (keys == null || rowIndex >= keys.Count)
                throw new Exception(Localizer.GetString("Row key value not found in DataKeys"));
            C1GridItem item = Items[rowIndex];
            object source = ResolveDataSource();
            if (source == null)
                throw new Exception(Localizer.GetString("Invalid data source"));
            DataRowUpdater updater = new DataRowUpdater(source);
            if (!updater.MatchRow(DataKeyHelper.SplitFieldNames(DataKeyField), keys[rowIndex]))
                throw new Exception(Localizer.GetString("Row index for update not found in the data source"));

            for (int i = 0; i < allColumns.Count; i++)
            {
                C1Column column = allColumns[i];
                TableCell cell = item.Cells[i];

                C1TemplateColumn templateColumn = column as C1TemplateColumn;
                if (templateColumn != null)
                {
                    foreach (GridUpdateBinding binding in templateColumn.UpdateBindings)
                    {
                        if (binding.UpdateField == "")
                            continue;
                        // ControlProperty must be ControlId.Property with text on both sides of
                        // the first dot; example: txtCity.Text reads Text from control txtCity.
                        int dot = binding.ControlProperty.IndexOf('.');
                        if (dot <= 0 || dot >= binding.ControlProperty.Length - 1)
                            throw new Exception(Localizer.GetString("Invalid GridUpdateBinding.ControlProperty value: ") + binding.ControlProperty);
                        string controlId = binding.ControlProperty.Substring(0, dot);
                        string propertyName = binding.ControlProperty.Substring(dot + 1);
                        Control control = cell.FindControl(controlId);
                        // When the cell holds a user control first, the search also looks inside
                        // it.
                        if (control == null && cell.Controls.Count > 0 && cell.Controls[0] is UserControl)
                            control = cell.Controls[0].FindControl(controlId);
                        if (control == null)
                            throw new Exception(Localizer.GetString("Control not found: ") + controlId);
                        object value = DataBinder.Eval(control, propertyName);
                        try
                        {
                            updater.SetFieldValue(binding.UpdateField, value);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(Localizer.GetString("Error setting field ") + binding.UpdateField, ex);
                        }
                    }
                }

                C1BoundColumn boundColumn = column as C1BoundColumn;
                if (boundColumn != null && !boundColumn.ReadOnly)
                {
                    string field = boundColumn.DataField;
                    if (field != "")
                    {
                        foreach (Control control in cell.Controls)
                        {
                            TextBox textBox = control as TextBox;
                            if (textBox == null)
                                continue;
                            string text = textBox.Text;
                            IDictionary valueList = boundColumn.ValueList;
                            // Shown text is mapped back to its key: a case-sensitive pass first,
                            // then one that ignores case. Example: entry 1 shown as Yes stores 1
                            // for typed text yes on the second pass; text that matches no entry
                            // stores an empty string.
                            if (valueList != null)
                            {
                                bool found = false;
                                for (int pass = 0; !found && pass < 2; pass++)
                                {
                                    foreach (DictionaryEntry entry in valueList)
                                    {
                                        if (string.Compare(entry.Value.ToString(), text, pass == 1) == 0)
                                        {
                                            text = entry.Key.ToString();
                                            found = true;
                                            break;
                                        }
                                    }
                                }
                                if (!found)
                                    text = "";
                            }
                            try
                            {
                                updater.SetFieldValue(field, text);
                                // Only the first TextBox of the cell is written.
                                break;
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(Localizer.GetString("Error setting field ") + field, ex);
                            }
                        }
                    }
                }
            }
            // Field values are only set above; this call applies them to the matched row.
            updater.ApplyUpdate();
        }

        /// <summary>
        /// Writes the row in edit mode; with EditItemIndex -1 the index check in UpdateRow throws.
        /// </summary>
        public void Update()
        {
            UpdateRow(EditItemIndex);
        }
    }
}
