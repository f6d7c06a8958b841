using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;

using C1.JsonNet;
using C1.JsonNet.Converters;
using JsonIgnoreAttribute = C1.JsonNet.IgnoreAttribute;

using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Sheet;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// The <see cref="FlexSheet "/>control displays tabular data in rows and columns.
    /// You may assign a <see cref="Workbook "/> instance to the <see cref="FlexSheet.Workbook "/>  
    /// property to specify the contents of the FlexSheet control. A Workbook instance is
    /// composed of several Sheet objects in which you may assign the properties directly 
    /// or assign a self-defined object to the <see cref="BoundSheet.ItemsSource "/>.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.FlexSheet))]
    public class FlexSheet : FlexGridBase<Object>
    {
        /// <summary>
        /// Appended to the base client module path to select the sheet sub-module; FormulaBar
        /// repeats the same literal, so both must change together.
        /// </summary>
        const string CLIENT_MODULE_FLEXSHEET = "grid.sheet.";
        List<Sheet> _appendedSheets;
        List<DefinedName> _definedNames;
        FlexSheetFilter _filter;
        string _filePath;
        Stream _fileStream;

        /// <summary>
        /// Sets the values named by the [DefaultValue] attributes below. The constructor runs it
        /// after the base constructor, so these assignments override whatever the base class set
        /// for the overridden properties.
        /// </summary>
        private void Initialize()
        {
            this.IsTabHolderVisible = true;
            this.ScrollToSelection = true;
            this.AllowDragging = C1.Web.Mvc.Grid.AllowDragging.None;
            this.AllowResizing = C1.Web.Mvc.Grid.AllowResizing.Both;
            this.ShowSelectedHeaders = HeadersVisibility.All;
            this.ShowMarquee = true;
            this.ShowFilterIcons = true;
            this.EnableDragDrop = true;
            this.EnableFormulas = true;
            this.AllowAutoFill = true;
            this.KeyActionTab = KeyAction.CycleOut;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexSheet"/> class.
        /// </summary>
        /// <param name="helper">the HTMLHelper instance</param>
        /// <param name="selector">A selector used to create a hosting element for the control.</param>
        public FlexSheet(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            this.Initialize();
        }

        ///<summary>
        /// The index of the selected sheet.
        ///</summary>
        public int? SelectedSheetIndex
        {
            get;
            set;
        }

        ///<summary>
        /// A value indicating whether sheets'names will be displayed 
        /// in Tabs under the FlexSheet control. 
        /// </summary>
        [DefaultValue(true)]
        public bool IsTabHolderVisible
        {
            get;
            set;
        }

        /// <summary>
        /// The path is not serialized itself; setting it opens the file and fills FileStream, which
        /// is what reaches the client.
        /// </summary>
        [C1Ignore]
        ///<summary>
        /// The path of JSON file containing Workbook definition.
        /// </summary>
        public string FilePath
        {
            // Returns the path exactly as given, including a leading "~", not the mapped physical
            // path.
            get { return this._GetFilePath(); }
            set { this._SetFilePath(value); }
        }

        ///<summary>
        /// The Workbook object associated to FlexSheet control.
        /// </summary>
        public Workbook Workbook
        {
            get;
            set;
        }

        ///<summary>
        /// Gets or sets the URL to send <see cref="FlexSheetSaveRequest "/> to server side
        /// which saving <see cref="Workbook "/> instance.
        ///</summary>
        public string SaveActionUrl
        {
            get;
            set;
        }

        ///<summary>
        /// Gets or sets the URL to send an empty request to server side 
        /// which loading content to <see cref="Workbook "/> instance.
        ///</summary>
        public string LoadActionUrl
        {
            get;
            set;
        }

        ///<summary>
        /// A value indicating whether to ensure that the selection is always visible.
        /// </summary>
        [DefaultValue(true)]
        public bool ScrollToSelection
        {
            get;
            set;
        }

        /// <summary>
        /// The following sheets will be added to the exist ones defines in
        /// the <see cref="FlexSheet.ItemsSource"/>.
        /// </summary>
        public IList<Sheet> AppendedSheets
        {
            get { return _GetAppendedSheets(); }
        }

        ///<summary>
        ///A function called before a <see cref="FlexSheet"/>' instance's sheet selection is changed.
        ///</summary>
        public string OnClientSelectedSheetChanged{get; set;}

        ///<summary>
        ///A function called before dragging a FlexSheet control's row or column.
        ///</summary>
        public string OnClientDraggingRowColumn{get; set;}

        ///<summary>
        ///A function called when a row or column is dropped onto the FlexSheet control.
        ///</summary>
        [Obsolete("This property is deprecated, please use OnClientBeginDroppingRowColumn and OnClientEndDroppingRowColumn alternatively")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string OnClientDroppingRowColumn{get; set;}

        ///<summary>
        ///A function will be called before saving a <see cref="FlexSheet"/> instance's file
        ///to a remote url.
        ///</summary>
        public string OnClientRemoteSaving{get; set;}

        ///<summary>
        ///A function will be called after saving a <see cref="FlexSheet"/> instance's file
        ///to a remote url.
        ///</summary>
        public string OnClientRemoteSaved{get; set;}

        /// <summary>
        /// Serialized under the "file" key through StreamConverter, so the client receives the
        /// workbook content rather than a path.
        /// </summary>
        [JsonAttribute("file")]
        [JsonConverter(typeof(StreamConverter))]
        /// <summary>
        /// *ignore
        /// </summary>
        public Stream FileStream
        {
            // Holds the private MemoryStream copy made by the setter, not the caller's stream.
            get { return this._GetFileStream(); }
            set { this._SetFileStream(value); }
        }

        ///<summary>
        ///A function will be called after a <see cref="FlexSheet"/> instance is loaded.
        ///</summary>
        public string OnClientLoaded{get; set;}

        ///<summary>
        ///A value indicating whether and how the user can drag rows and columns. Default is <see cref="AllowDragging.None"/>.
        ///</summary>
        [DefaultValue(AllowDragging.None)]
        public override AllowDragging AllowDragging { get; set; }

        ///<summary>
        ///A value indicating whether and how the grid can be resized by the user. Default is <see cref="AllowResizing.Both"/>.
        ///</summary>
        [DefaultValue(AllowResizing.Both)]
        public override AllowResizing AllowResizing { get; set; }

        ///<summary>
        ///A value indicating whether to highlight the headers for selected cells. Default is <see cref="HeadersVisibility.All"/>.
        ///</summary>
        [DefaultValue(HeadersVisibility.All)]
        public override HeadersVisibility ShowSelectedHeaders { get; set; }

        ///<summary>
        ///A value indicating whether to outline the selected cell. Default is <b>true</b>.
        ///</summary>
        [DefaultValue(true)]
        public override bool ShowMarquee { get; set; }

        ///<summary>
        ///A ContentType of the response when saving the grid to excel/pdf via form post.
        ///</summary>
        public ContentType SaveContentType { get; set; }

        ///<summary>
        ///A function will be called before loaded a <see cref="FlexSheet"/> instance's file
        ///from a remote url or from the blob of file content.
        ///</summary>
        public string OnClientRemoteLoading{get; set;}

        ///<summary>
        ///A function will be called after loaded a <see cref="FlexSheet"/> instance's file
        ///from a remote url or from the blob of file content.
        ///</summary>
        public string OnClientRemoteLoaded{get; set;}

        ///<summary>
        ///The name of a JavaScript function that will be called when the client fails 
        ///to find a custom function in the calculation engine. 
        ///</summary>
        public string OnClientUnknownFunction{get; set;}

        ///<summary>
        ///A function called before a <see cref="FlexSheet"/>'s sheet instance's visible changed.
        ///</summary>
        public string OnClientSheetVisibleChanged{get; set;}

        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientSortingColumn { get; set; }

        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientSortedColumn { get; set; }

        ///<summary>
        /// Fires after the currently selected sheet has been cleared.
        ///</summary>
        public string OnClientSheetCleared{ get; set; }

        ///<summary>
        /// A value indicating whether to show filter icon on the column header. Default is <b>true</b>.
        ///</summary>
        [DefaultValue(true)]
        public bool ShowFilterIcons
        {
            get;
            set;
        }

        /// <summary>
        /// Client event handler name with no server-side behaviour; it is only passed through to
        /// the client.
        /// </summary>
        public string OnClientColumnChanged{get; set;}

        ///<summary>
        /// A function will be called before a column is automatically added to the <see cref="Table "/>
        /// while typing numeric and formula in when there is a <see cref="Table"/>
        /// adjacent to current selected column header.
        ///</summary>
        public string OnClientPrepareChangingColumn{get; set;}

        ///<summary>
        /// A function will be called before a row is automatically added to the <see cref="Table "/>
        /// while typing numeric and formula in when there is a <see cref="Table"/>
        /// adjacent to current selected row header.
        ///</summary>
        public string OnClientPrepareChangingRow{get; set;}

        public string OnClientRowChanged{get; set;}

        ///<summary>
        /// Not supported in FlexSheet control.
        ///</summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool NewRowAtTop { get; set; }

        /// <summary>
        /// Specifies defined names.
        /// </summary>
        public IList<DefinedName> DefinedNames
        {
            get { return this._GetDefinedNames(); }
        }

        /// <summary>
        /// Specifies filter setting on columns.
        /// </summary>
        public FlexSheetFilter Filter
        {
            get { return this._GetFilter(); }
        }

        ///<summary>
        /// A value indicating whether enables  dragging and dropping rows or columns.
        ///</summary>
        [DefaultValue(true)]
        public bool EnableDragDrop
        {
            get;
            set;
        }

        ///<summary>
        /// A value indicating whether to recognize what is being 
        /// typed as a formula and evaluate it or just treat it as plain text.
        ///</summary>
        [DefaultValue(true)]
        public bool EnableFormulas
        {
            get;
            set;
        }

        /// <summary>
        /// A function will be called before dragging and dropping a row or column to another position in the <see cref="FlexSheet"/>.
        /// </summary>
        public string OnClientBeginDroppingRowColumn{get; set;}

        /// <summary>
        /// A function will be called after a row or column being dragged and dropped to another position in the <see cref="FlexSheet"/>.
        /// </summary>
        public string OnClientEndDroppingRowColumn{get; set;}

        ///<summary>
        /// A value indicating whether enabling auto fill selection by dragging
        /// the selection's fill handle in <see cref="FlexSheet"/>.
        ///</summary>
        [DefaultValue(true)]
        public virtual bool AllowAutoFill
        {
            get;
            set;
        }
        
        ///<summary>
        /// A function will be called while AutoFill draging was under going.
        ///</summary>
        public string OnClientAutoFilling{get; set;}

        ///<summary>
        /// A function will be called after AutoFill operation finished.
        ///</summary>
        public string OnClientAutoFilled{get; set;}

        /// <summary>
        /// Specifies the action to perform when the TAB key is pressed.
        /// </summary>
        [DefaultValue(KeyAction.CycleOut)]
        public override KeyAction KeyActionTab { get; set; }


        #region Unsupported-DataSource Member

        #region Attributes
        /// <summary>
        /// Data-source members of the base grid are hidden from serialization because each sheet
        /// carries its own items source.
        /// </summary>
        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override string ItemsSourceId { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override bool AllowSorting { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override AllowSorting SortingType { get; set; }

        ///<summary>
        ///Gets or sets a value indicating whether the bound grid to server side data source generates a column 
        ///foreach property in the underlying data source.
        ///</summary>
        public override bool AutoGenerateColumns { get; set; }

        ///<summary>
        /// Not supported in FlexSheet control.
        ///</summary>
        [JsonIgnore]
        public override bool? QuickAutoSize { get; set; }

        #endregion

        #region Not Supported

        #region Attributes

        ///<summary>
        /// Not supported in FlexSheet control.
        ///</summary>
        [JsonIgnore]
        public override CellTemplate CellsTemplate
        {
            get { return base.CellsTemplate; }
        }

        ///<summary>
        /// Not supported in FlexSheet control.
        ///</summary>
        [JsonIgnore]
        public override string ChildItemsPath { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override CellTemplate ColumnHeadersTemplate
        {
            get
            {
                return base.ColumnHeadersTemplate;
            }
        }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override string GroupHeaderFormat { get; set; }

        ///<summary>
        /// Not supported in FlexSheet control.
        ///</summary>
        [JsonIgnore]
        public override HeadersVisibility HeadersVisibility { get; set; }

        ///<summary>
        /// Not supported in FlexSheet control.
        ///</summary>
        [JsonIgnore]
        public override string ItemFormatter { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override CellTemplate RowHeadersTemplate
        {
            get
            {
                return base.RowHeadersTemplate;
            }
        }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override bool ShowGroups { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override bool ShowSort { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override bool StickyHeaders { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override int? SortRowIndex { get; set; }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override CellTemplate TopLeftCellsTemplate
        {
            get
            {
                return base.TopLeftCellsTemplate;
            }
        }

        [JsonIgnore]
        /// <summary>
        /// Not supported in FlexSheet control.
        /// </summary>
        public override int TreeIndent { get; set; }

        ///<summary>
        /// Not supported in FlexSheet control.
        /// 
        ///</summary>
        public override IList<C1.Web.Mvc.Column> Columns
        {
            get
            {
                return base.Columns;
            }
        }

        #endregion

        #endregion Not Supported

        #endregion

        #region ** Client resources

        /// <summary>
        /// Tells the base component which license detector to use for this control.
        /// </summary>
        internal override Type LicenseDetectorType
        {
            get
            {
                return typeof(LicenseDetector);
            }
        }

        override internal string ClientSubModule
        {
            get
            {
                return CLIENT_MODULE_FLEXSHEET;
            }
        }

        #endregion

        #region ** Initialization

        ///<summary>
        ///Registers client scripts for the FlexSheet control.
        ///</summary>
        ///<param name="writer">The HTML writer.</param>
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // Collects every server-side items source that will be serialized: bound sheets, sheet
            // tables, and the three data maps on each column filter. Union drops duplicates, so a
            // source shared by several of them renders its scripts only once.
            AppendedSheets
                .OfType<BoundSheet<Object>>()
                .Where(boundSheet => boundSheet.ShouldSerializeItemsSource())
                .Select(boundSheet => boundSheet.ItemsSource)
                .Union(AppendedSheets.SelectMany(sheet => sheet.Tables).Where(table => table.ShouldSerializeItemsSource()).Select(table => table.ItemsSource))
                .Union(AppendedSheets.SelectMany(sheet => sheet.Filter.ColumnFilters).SelectMany(filter => new List<DataMap>(){filter.DataMap, filter.ValueFilter.DataMap, filter.ConditionFilter.DataMap}).Where(dataMap => dataMap.ShouldSerializeItemsSource()).Select(dataMap => (IItemsSource<Object>)dataMap.ItemsSource))
                .ToList()
                .ForEach(itemsSource =>
                {
                    // Only collection view services emit scripts; any other IItemsSource is
                    // skipped here.
                    BaseCollectionViewService<object> collectionViewService = itemsSource as BaseCollectionViewService<object>;
                    if (collectionViewService != null)
                    {
                        // Scripts are written before the base call, so the collection objects
                        // already exist when the FlexSheet startup script references them.
                        collectionViewService.RenderScripts(writer, false);
                    }
                });
            base.RegisterStartupScript(writer);
        }

        /// <summary>
        /// Registers each bound sheet's collection view as a child component so it takes part in
        /// the component lifecycle like any other component.
        /// </summary>
        protected override void CreateChildComponents()
        {
            AppendedSheets
                .OfType<BoundSheet<Object>>()
                .Where(boundSheet => boundSheet.ItemsSource != null)
                .ToList()
                .ForEach(boundSheet =>
                {
                    var itemsSource = boundSheet.ItemsSource as CollectionViewService<object>;
                    if (itemsSource != null)
                    {
                        Components.Add(itemsSource);
                    }
                });

            base.CreateChildComponents();
        }

        #endregion

        #region ** object model

        [JsonIgnore]
        /// <summary>
        /// Gets the selected ItemsSource.
        /// </summary>
        public override IItemsSource<object> ItemsSource
        {
            get
            {
                return base.ItemsSource;
            }
        }

        /// <summary>
        /// Always false: the control's own ItemsSource is never serialized, because data comes from
        /// the sheets.
        /// </summary>
        internal override bool _ShouldSerializeItemsSource()
        {
            return false;
        }

        /// <summary>
        /// Created lazily on first access, so the getter never returns null and there is no setter.
        /// </summary>
        IList<Sheet> _GetAppendedSheets()
        {
            return _appendedSheets ?? (_appendedSheets = new List<Sheet>());
        }

        IList<DefinedName> _GetDefinedNames()
        {
            return _definedNames ?? (_definedNames = new List<DefinedName>());
        }

        FlexSheetFilter _GetFilter()
        {
            return _filter ?? (_filter = new FlexSheetFilter());
        }

        /// <summary>
        /// Null or empty values are ignored and keep the previous path and stream. The file is
        /// opened as soon as the path is set, so a path that does not exist throws here, in the
        /// setter.
        /// </summary>
        void _SetFilePath(String value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                _filePath = value;
                String path = _filePath;
                // A leading "~" marks an app-relative path, which must be mapped to a physical
                // path first. Any other path is used as it stands.
                if (path.StartsWith("~"))
                {
                    path = HostingEnvironment.MapPath(path);
                }
                // The FileStream is stored directly without copying; the control owns it and
                // disposes it when another stream replaces it.
                _SetFileStreamDirectly(new FileStream(path, FileMode.Open, FileAccess.Read));
            }
        }

        String _GetFilePath()
        {
            return _filePath;
        }

        Stream _GetFileStream()
        {
            return _fileStream;
        }

        /// <summary>
        /// A null value leaves the current stream in place. The caller's stream is copied, so it
        /// stays open and belongs to the caller.
        /// </summary>
        void _SetFileStream(Stream value)
        {
            if (value != null)
            {
                MemoryStream fileStream = new MemoryStream();

                // Rewinds first so the whole content is copied even if the caller had already read
                // from it. This requires a seekable stream, or Seek throws.
                value.Seek(0, SeekOrigin.Begin);
                value.CopyTo(fileStream);

                // The copy's position is left at its end; readers must rewind it before reading.
                _SetFileStreamDirectly(fileStream);
            }
        }

        /// <summary>
        /// Stores a stream owned by the control. The old stream is disposed before it is replaced.
        /// </summary>
        void _SetFileStreamDirectly(Stream value)
        {
            // A null value is ignored, so a stream once set can never be cleared through this
            // method.
            if (value != null)
            {
                if (_fileStream != null)
                {
                    _fileStream.Dispose();
                }

                _fileStream = value;
            }
        }
        #endregion
    }
}
