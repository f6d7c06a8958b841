using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using C1.JsonNet;
using C1.JsonNet.Converters;
using C1.Util.Licensing;
using C1.Web.Mvc;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Hosting;
using System.Collections;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc.Sheet
{
    /// <summary>
    /// Supplies the run-time key from LicenseManager to the license checks on the FlexSheet types.
    /// </summary>
    internal class LicenseProviderAttribute : BaseLicenseProviderAttribute
    {
        public override string RunTimeKey
        {
            get{ return LicenseManager.Key; }
        }

        public LicenseProviderAttribute() { }
    }

    /// <summary>
    /// Represents the save request of <see cref="FlexSheet"/> control.
    /// </summary>
    public class FlexSheetSaveRequest
    {
        private Stream _fileStream;
        /// <summary>
        /// Initializes a new instance of <see cref="FlexSheetSaveRequest"/> class.
        /// </summary>
        public FlexSheetSaveRequest() { }

        /// <summary>
        /// A null value is ignored, so a stream once set cannot be cleared through this method.
        /// </summary>
        internal void SetFileStream(Stream value)
        {
            if (value != null)
                _fileStream = value;
        }

        /// <summary>
        /// Gets the stream containing the workbook content.
        /// </summary>
        /// <remarks>The FormData parameter set with FlexSheet.FileStream property is available only 
        /// when sending an AJAX request by using the remoteSave() function.</remarks>
        public Stream GetFileStream()
        {
            return _fileStream;
        }

        /// <summary>
        /// Gets or sets the workbook of <see cref="Workbook"/> data.
        /// </summary>
        /// <remarks>The WorkbookInfo parameter set with FlexSheet.Workbook property is available
        /// when sending an AJAX request by using the remoteSave() function.</remarks>
        public Workbook Workbook { get; set; }

        /// <summary>
        /// Gets or sets the extra data sent when sending an AJAX request by using the remoteSave() function.
        /// </summary>
        /// <remarks>If the extra data is set by the FlexSheet.FileStreamParams property, 
        /// then the data is of <see cref="IDictionary{String, Object}"/> type.
        /// Otherwise the data is of string type.</remarks>
        public object ExtraData { get; set; }
    }

    /// <summary>
    /// Represents the save response of <see cref="FlexSheet"/> control.
    /// </summary>
    public class FlexSheetSaveResponse : OperationResult
    {
        /// <summary>
        /// Instances a new <see cref="FlexSheetSaveResponse"/> object.
        /// </summary>
        public FlexSheetSaveResponse() { }
    }


    /// <summary>
    /// Represents the FlexSheet control.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.FlexSheet))]
    public class FlexSheet : FlexGridBase<object>
    {
        /// <summary>
        /// Licensing for this control is checked with the FlexSheet detector rather than the grid's
        /// own.
        /// </summary>
        internal override Type LicenseDetectorType
        {
            get
            {
                return typeof(LicenseDetector);
            }
        }

        internal override string ClientSubModule
        {
            get
            {
                // Names the client module path where the FlexSheet script class is found.
                return CLIENT_MODULE_FLEXSHEET;
            }
        }
        private const string CLIENT_MODULE_FLEXSHEET = "grid.sheet.";

        /// <summary>
        /// Called before the server component register the client script.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            (
                from boundSheet in AppendedSheets.OfType<BoundSheet<object>>().Where(b=>b.ShouldSerializeItemsSource())//serialize ItemsSource by ItemSourceId, so no need to render ItemsSource script
                    select boundSheet.ItemsSource
                ).Union(
                    from table in AppendedSheets.SelectMany(s=>s.Tables).Where(t=>t.ShouldSerializeItemsSource())//serialize ItemsSource by ItemSourceId, so no need to render ItemsSource script
                    select table.ItemsSource
                ).Union(
                    from dataMap in AppendedSheets.SelectMany(s => s.Filter.ColumnFilters).SelectMany(f => new List<DataMap>(){f.DataMap,f.ValueFilter.DataMap,f.ConditionFilter.DataMap}).Where(d=>d.ShouldSerializeItemsSource())//serialize ItemsSource by ItemSourceId, so no need to render ItemsSource script
                    select (IItemsSource<object>)dataMap.ItemsSource
                ).ToList().ForEach(itemsSource =>
                {
                    //Register ItemSource scripts for appendedSheets
                    var service = itemsSource as BaseCollectionViewService<object>;
                    // Only BaseCollectionViewService sources can render their own scripts; other
                    // IItemsSource implementations are skipped.
                    if (service != null)
                    {
                        // Each source's script is written before the base script, so the sheet's
                        // startup code can already refer to these sources.
                        service.RenderScripts(writer, false);
                    }
                });

            // The base registration must come after the items-source scripts written above.
            base.RegisterStartupScript(writer);
        }


        /// <summary>
        /// Override to Create Services folder under Html.C1().
        /// </summary>
        protected override void CreateChildComponents()
        {
            // Only sheets with object items are found here; a BoundSheet of any other T is not
            // matched by OfType and its service is not registered.
            var collectionViewServiceList = AppendedSheets.OfType<BoundSheet<object>>()
                .Where(boundSheet => boundSheet.ItemsSource != null).ToList();
            collectionViewServiceList.ForEach(boundSheet => {
                var cvs = boundSheet.ItemsSource as CollectionViewService<object>;
                if (cvs != null)
                {
                    // Registering the service as a child component lets it take part in the
                    // control's lifecycle alongside the sheet.
                    this.Components.Add(cvs);
                }
            });
            // Children are added before the base call, so the base sees them when it builds its
            // own child components.
            base.CreateChildComponents();
        }
       

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexSheet"/> control.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="selector">The jquery selector used to set the <see cref="Extender.TargetSelector"/> property.</param>
        public FlexSheet(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // These defaults must match the DefaultValue attributes below, because serialization
            // leaves out values equal to their default.
            IsTabHolderVisible = true;
            ScrollToSelection = true;
            // Row and column dragging is off by default, unlike the plain grid.
            AllowDragging = AllowDragging.None;
            AllowResizing = AllowResizing.Both;
            ShowSelectedHeaders = HeadersVisibility.All;
            ShowMarquee = true;
            ShowFilterIcons = true;
            EnableDragDrop = true;
            EnableFormulas = true;
        }

        /// <summary>
        /// Gets or sets the index of the selected sheet.
        /// </summary>
        public Int32? SelectedSheetIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show a panel containing tabs at the bottom of the grid.
        /// </summary>
        [DefaultValue(true)]
        public bool IsTabHolderVisible { get; set; }

        /// <summary>
        /// Only the original path is kept here; the opened file lives in _fileStream.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Gets or sets the full path of the Excel file which associated with the flex sheet control.
        /// </summary>
        /// <remarks>If this property is set, <see cref="FileStream"/> property is ignored.</remarks>
        [C1Ignore]
        public string FilePath
        {
            get
            {
                // Returns the path as given, including a leading "~", not the mapped path.
                return _GetFilePath();
            }

            set
            {
                // Setting the path opens the file at once, so a missing file throws
                // FileNotFoundException when the property is set, not when the page renders.
                _SetFilePath(value);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Workbook"/> data to persistent.
        /// </summary>
        /// <remarks>If this property is set, <see cref="FileStream"/> property is ignored.</remarks>
        public Workbook Workbook { get; set; }

        /// <summary>
        /// Gets or sets the URL of the action that FlexSheet should call 
        /// when saving the contents of the grid to the server.
        /// </summary>
        public string SaveActionUrl { get; set; }

        /// <summary>
        /// Gets or sets the URL of the action that FlexSheet should call 
        /// when loading data from the server.
        /// </summary>
        public string LoadActionUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the grid should display 
        /// empty rows and columns at the bottom when the user approaches the edge.
        /// </summary>
        [DefaultValue(true)]
        public bool ScrollToSelection
        {
            get;
            set;
        }

        /// <summary>
        /// Filled lazily by _GetAppendedSheets, so AppendedSheets is never null.
        /// </summary>
        private List<Sheet> _appendedSheets;
        /// <summary>
        /// Gets the list of appended sheets in <see cref="FlexSheet"/> control.
        /// </summary>
        public IList<Sheet> AppendedSheets
        {
            get
            {
                return _GetAppendedSheets();
            }
        }

        /// <summary>
        /// Gets or sets a JavaScript function to call when the selected sheet is changed.
        /// </summary>
        public string OnClientSelectedSheetChanged { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when a row or column being dragged over the sheet.
        /// </summary>
        public string OnClientDraggingRowColumn { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when a row or column dropped over the sheet.
        /// </summary>
        /// <remarks>This property is deprecated. Please use <see cref="OnClientBeginDroppingRowColumn"/> and <see cref="OnClientEndDroppingRowColumn"/> properties instead.</remarks>
        [Obsolete("This property is deprecated, please use OnClientBeginDroppingRowColumn and OnClientEndDroppingRowColumn alternatively")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string OnClientDroppingRowColumn { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call before sending an AJAX request to the server.
        /// </summary>
        public string OnClientRemoteSaving { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call after completing an AJAX request to the server.
        /// </summary>
        public string OnClientRemoteSaved { get; set; }
        /// <summary>
        /// The control owns this stream and disposes the previous one whenever a new one is set.
        /// </summary>
        private Stream _fileStream;

        /// <summary>
        /// Gets or sets a stream containing the data of the Excel file associated with the flex sheet control.
        /// </summary>
        /// <remarks>If <see cref="FilePath"/> property is set, this property is ignored.</remarks>
        [Json("file")]
        [JsonConverter(typeof(StreamConverter))]
        public Stream FileStream
        {
            get
            {
                // The stream is written as base64 under the JSON name "file", the same key the
                // save binder reads back.
                return _GetFileStream();
            }

            set
            {
                // A copy is stored, so the caller keeps ownership of the stream passed in and may
                // dispose it.
                _SetFileStream(value);
            }
        }

        /// <summary>
        /// Gets or sets a JavaScript function to call after loading the content of the grid from the server.
        /// </summary>
        public string OnClientLoaded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if and how the user can drag rows in the grid using the mouse.
        /// </summary>
        [DefaultValue(AllowDragging.None)]
        public override AllowDragging AllowDragging
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can resize rows and columns in the grid using the mouse.
        /// </summary>
        [DefaultValue(AllowResizing.Both)]
        public override AllowResizing AllowResizing
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to highlight the row and column headers for the current selection.
        /// </summary>
        [DefaultValue(HeadersVisibility.All)]
        public override HeadersVisibility ShowSelectedHeaders
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to highlight the entire row and column when a cell is focused.
        /// </summary>
        [DefaultValue(true)]
        public override bool ShowMarquee
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the mime type of the saved file when save to server.
        /// </summary>
        public ContentType SaveContentType { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call before loading data from the server.
        /// </summary>
        public string OnClientRemoteLoading { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call after loading data from the server.
        /// </summary>
        public string OnClientRemoteLoaded { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when cannot recognize a function(not supported) in Excel file.
        /// </summary>
        public string OnClientUnknownFunction { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when a sheet's visible property changed.
        /// </summary>
        public string OnClientSheetVisibleChanged { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript handler for the event fired before sorting a column.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientSortingColumn { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript handler for the event fired after sorting a column.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OnClientSortedColumn { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when a sheet is cleared.
        /// </summary>
        public string OnClientSheetCleared { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display the filter drop-down.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowFilterIcons { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when a column is modified.
        /// </summary>
        public string OnClientColumnChanged { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call before a column is modified.
        /// </summary>
        public string OnClientPrepareChangingColumn { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call before a row is modified.
        /// </summary>
        public string OnClientPrepareChangingRow { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call when a row is modified.
        /// </summary>
        public string OnClientRowChanged { get; set; }

        /// <summary>
        /// Filled lazily by _GetDefinedNames, so DefinedNames is never null.
        /// </summary>
        private List<DefinedName> _definedNames;

        /// <summary>
        /// Gets or sets a value indicating whether a new row template is displayed at the top or at 
        /// the bottom of the grid.
        /// </summary>
        [C1Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool NewRowAtTop
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the list of <see cref="DefinedName"/> objects to define a name that gives a more descriptive
        /// identification to a range of cells or a value to differentiate it from similar element types.
        /// </summary>
        public IList<DefinedName> DefinedNames
        {
            get
            {
                return _GetDefinedNames();
            }
        }

        /// <summary>
        /// Gets <see cref="FlexSheetFilter"/> object to filter data in the active sheet using the value of one column.
        /// </summary>
        public FlexSheetFilter Filter
        {
            get
            {
                return _GetFilter();
            }
        }

        /// <summary>
        /// Filled lazily by _GetFilter, so Filter is never null.
        /// </summary>
        private FlexSheetFilter _filter;

        /// <summary>
        /// Gets or sets a value indicating whether dragging and dropping feature is active in the <see cref="FlexSheet"/> control.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableDragDrop { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to enable calculating formula of <see cref="FlexSheet"/> control.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableFormulas { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call before a row or column is dropped.
        /// </summary>
        public string OnClientBeginDroppingRowColumn { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function to call after a row or column is dropped.
        /// </summary>
        public string OnClientEndDroppingRowColumn { get; set; }

        private List<Sheet> _GetAppendedSheets()
        {
            return _appendedSheets ?? (_appendedSheets = new List<Sheet>());
        }

        private List<DefinedName> _GetDefinedNames()
        {
            return _definedNames ?? (_definedNames = new List<DefinedName>());
        }

        private FlexSheetFilter _GetFilter()
        {
            return _filter ?? (_filter = new FlexSheetFilter());
        }

        private void _SetFilePath(string value)
        {
            // A null or empty path is ignored and keeps the previous path and stream.
            if (!string.IsNullOrEmpty(value))
            {
                _filePath = value;
                var mappedPath = _filePath;
                // Only app-relative paths starting with "~" are mapped; any other path is opened
                // as given, relative to the process working directory.
                if (mappedPath.StartsWith("~"))
                {
                    mappedPath = Component.HostingEnvironment.MapPath(mappedPath);
                }
                // The file is opened read-only and held open until the stream is replaced or
                // serialized, at which point StreamConverter disposes it.
                _SetFileStreamDirectly(new FileStream(mappedPath, FileMode.Open , FileAccess.Read));
            }
        }

        private string _GetFilePath()
        {
            return _filePath;
        }

        private Stream _GetFileStream()
        {
            return _fileStream;
        }

        private void _SetFileStream(Stream value)
        {
            // Null is ignored, so setting FileStream to null does not clear the stream already
            // held.
            if (value != null)
            {
                //avoid set the stream outside the control,which could be disposed by user.
                var valueOwned = new MemoryStream();
                // Copies from the start whatever the caller's position; the source stream must be
                // seekable or Seek throws.
                value.Seek(0, SeekOrigin.Begin);
                value.CopyTo(valueOwned);
                // The copy is left positioned at its end; StreamConverter seeks back to zero
                // before reading it.
                _SetFileStreamDirectly(valueOwned);
            }
        }

        private void _SetFileStreamDirectly(Stream value)
        {
            if (value != null)
            {
                // The previous stream is disposed before the new one is stored, so an earlier file
                // handle is released.
                if (_fileStream != null)
                {
                    _fileStream.Dispose();
                }
                _fileStream = value;
            }
        }

        /// <summary>
        /// Gets the data source of the control. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override IItemsSource<object> ItemsSource
        {
            get
            {
                return base.ItemsSource;
            }
        }

        internal override bool _ShouldSerializeItemsSource()
        {
            // The sheet's own ItemsSource is never serialized; data binding goes through
            // BoundSheet and Table instead.
            return false;
        }

        /// <summary>
        /// Gets or sets the ID of the items source. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override string ItemsSourceId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can sort the columns. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override bool AllowSorting
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether columns are generated automatically.
        /// </summary>
        public override bool AutoGenerateColumns
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether quick auto size is used. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override bool? QuickAutoSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the template of the cells. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override CellTemplate CellsTemplate
        {
            get
            {
                return base.CellsTemplate;
            }
        }

        /// <summary>
        /// Gets or sets the path of the child items. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override string ChildItemsPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the template of the column headers. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override CellTemplate ColumnHeadersTemplate
        {
            get
            {
                return base.ColumnHeadersTemplate;
            }
        }

        /// <summary>
        /// Gets or sets the format of the group headers. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override string GroupHeaderFormat
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets which headers are visible. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override HeadersVisibility HeadersVisibility
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the item formatter function. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override string ItemFormatter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the template of the row headers. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override CellTemplate RowHeadersTemplate
        {
            get
            {
                return base.RowHeadersTemplate;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether group rows are shown. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override bool ShowGroups
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether sort indicators are shown. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override bool ShowSort
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether headers stay visible while scrolling. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override bool StickyHeaders
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the index of the row that shows the sort indicators. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override int? SortRowIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the template of the top left cells. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override CellTemplate TopLeftCellsTemplate
        {
            get
            {
                return base.TopLeftCellsTemplate;
            }
        }

        /// <summary>
        /// Gets or sets the indent of tree nodes. It is not serialized for <see cref="FlexSheet"/>.
        /// </summary>
        [Ignore]
        public override int TreeIndent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the collection of columns.
        /// </summary>
        public override IList<C1.Web.Mvc.Column> Columns
        {
            get
            {
                return base.Columns;
            }
        }
    }

    /// <summary>
    /// Provides helper for FlexSheet server related operations.
    /// </summary>
    public static class FlexSheetHelper
    {
        /// <summary>
        /// Loads sheet content from a stream.
        /// </summary>
        /// <param name="fileStream">A stream containing sheet content.</param>
        /// <returns>A <see cref="FlexSheetLoadResponse"/> object.</returns>
        public static FlexSheetLoadResponse Load(Stream fileStream)
        {
            // Only the property that matches the overload is set; the others keep their defaults.
            return new FlexSheetLoadResponse
            {
               FileStream = fileStream
            };
        }

        /// <summary>
        /// Loads sheet content from an Excel file.
        /// </summary>
        /// <param name="filePath">The relative path of an excel file.</param>
        /// <returns>A <see cref="FlexSheetLoadResponse"/> object.</returns>
        public static FlexSheetLoadResponse Load(string filePath)
        {
            return new FlexSheetLoadResponse
            {
                FilePath = filePath
            };
        }

        /// <summary>
        /// Loades sheet content from a <see cref="Workbook"/> object.
        /// </summary>
        /// <param name="workbook">A <see cref="Workbook"/> object.</param>
        /// <returns>A <see cref="FlexSheetLoadResponse"/> object.</returns>
        public static FlexSheetLoadResponse Load(Workbook workbook)
        {
            return new FlexSheetLoadResponse
            {
                Workbook = workbook
            };
        }

        /// <summary>
        /// Sends a response in FlexSheet save process.
        /// </summary>
        /// <param name="success">A value indicating whether the save process succeed or not.</param>
        /// <param name="error">Possible error message when save process failed.</param>
        /// <returns>A <see cref="FlexSheetSaveResponse"/> object</returns>
        public static FlexSheetSaveResponse Save(bool success = true, string error = "")
        {
            // A failed save should pass success false together with the message, since the error
            // string is empty by default.
            return new FlexSheetSaveResponse
            {
                Success = success,
                Error = error
            };
        }
    }



    /// <summary>
    /// Represents the FormulaBar control.
    /// </summary>
    [Scripts(typeof(WebResources.Definitions.FormulaBar))]
    public class FormulaBar : Extender
    {
        /// <summary>
        /// Render FormulaBar html element to <see cref="TextWriter" />.
        /// </summary>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            // Without a selector, a new div is created and inserted just before the sheet's host
            // element, so the bar appears above the sheet.
            if (string.IsNullOrEmpty(Selector))
            {
                writer.Write("var {0} = document.createElement('div'); {1}.hostElement.parentNode.insertBefore({0}, {1}.hostElement);",
                        ClientElement,
                        GetTargetInstance());
            }
            else
            {
                // With a selector, the client variable holds the selector string rather than an
                // element; the selector is embedded in single quotes without escaping.
                writer.Write("var {0} = '{1}';",
                    ClientElement,
                    Selector);
            }

            // The base script uses the variable declared above, so this write must come first.
            base.RegisterStartupScript(writer);
        }

        internal override string ClientSubModule
        {
            get
            {
                return CLIENT_MODULE_FLEXSHEET;
            }
        }
        private const string CLIENT_MODULE_FLEXSHEET = "grid.sheet.";

        internal override string ClientClass
        {
            get
            {
                return "FormulaBar";
            }
        }


        /// <summary>
        /// Gets the div element referenced by client side formulaBar which decorate the selected cell reference and formulas.
        /// </summary>
        private string ClientElement
        {
            // Uses the unique ID, so several formula bars on one page get separate variable names.
            get { return this.UniqueId; }
        }

        internal override string ClientConstructorArgs
        {
            get
            {
                // The client constructor receives the element variable, or the selector, followed
                // by the target sheet instance.
                return ClientElement + "," + GetTargetInstance();
            }
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the jQuery selector used to attach the FormulaBar control to an HTML element.
        /// </summary>
        /// <remarks>If this property is set, a new HTML element is added to the page and bind to the client side FormulaBar control.</remarks>
        [C1Ignore]
        public string Selector { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the formula bar is disabled or not.
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaBar"/> control.
        /// </summary>
        /// <param name="sheet">The sheet to associated with the FormulaBar control.</param>
        /// <param name="selector">The jquery selector used to set the <see cref="Selector"/> property.</param>
        public FormulaBar(FlexSheet sheet, string selector = null):base(sheet)
        {
            Initialize();
            // Selector is set after Initialize, so it is the last value assigned in construction.
            this.Selector = selector;
        }
    }
}
