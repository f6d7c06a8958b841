using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the FlexSheet tag helper helper for cshtml mark up.
	/// </summary>
	[RestrictChildren("c1-bound-sheet", "c1-unbound-sheet", "c1-formula-bar", "c1-defined-name", "c1-flex-sheet-filter")]
	[HtmlTargetElement("c1-flex-sheet")]
	public class FlexSheetTagHelper : FlexGridBaseTagHelper<object, FlexSheet>
	{

		#region public members

		// hide members
		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowAddNew
		{
			// These hidden overrides use auto-properties, so values set in markup stay in this tag
			// helper and are never copied to the FlexSheet object.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowSorting
		{
			// Sorting is left out of the control, and this override has its own backing field.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool? QuickAutoSize
		{
			// Hidden from the editor; any value set in markup is kept only on the tag helper.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ChildItemsPath
		{
			// Hidden from the editor; a value here never reaches the FlexSheet object.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GroupHeaderFormat
		{
			// Grouping options are hidden, and a value given for the header format is stored
			// locally only.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1.Web.Mvc.Grid.HeadersVisibility HeadersVisibility
		{
			// The headers-visibility value is kept on this helper and is not forwarded.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ItemFormatter
		{
			// An item formatter name set here is not passed to the sheet.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShowGroups
		{
			// The show-groups flag stays local to this helper.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool StickyHeaders
		{
			// The sticky-headers flag stays local to this helper.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShowSort
		{
			// The show-sort flag stays local to this helper.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int? SortRowIndex
		{
			// The sort row index defaults to null and is never forwarded.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int TreeIndent
		{
			// The tree indent defaults to 0 and is never forwarded.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShowColumnFooters
		{
			// The column-footers flag is stored here but has no effect on the sheet.
			get;
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ColumnFootersRowHeaderText
		{
			// The footer row header text is stored here but has no effect on the sheet.
			get; 
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GroupBy
		{
			// GroupBy stays on the helper, so it does not group the sheet's data.
			get; 
			set;
		}

		/// <summary>
		/// This property is not available in this control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OrderBy
		{
			// OrderBy stays on the helper, so it does not order the sheet's data.
			get; 
			set;
		}

		/// <summary>
		/// Gets or sets the selected sheet.
		/// </summary>
		public int? SelectedSheetIndex
		{
			// From here on, properties write straight through to the FlexSheet object instead of
			// going to a property bag.
			get { return TObject.SelectedSheetIndex; }
			set { TObject.SelectedSheetIndex = value; }
		}

		/// <summary>
		/// Gets or sets a value whether to show sheet tabs.
		/// </summary>
		public bool IsTabHolderVisible
		{
			get { return TObject.IsTabHolderVisible; }
			set { TObject.IsTabHolderVisible = value; }
		}

		/// <summary>
		/// Gets or sets the file path to be loaded in this sheet.
		/// </summary>
		public string FilePath
		{
			get { return TObject.FilePath; }
			set { TObject.FilePath = value; }
		}

		/// <summary>
		/// Gets the binded workbook.
		/// </summary>
		public Workbook Workbook
		{
			get { return TObject.Workbook; }
			set { TObject.Workbook = value; }
		}

		/// <summary>
		/// Gets or sets the action url on the server, where to deal with save action.
		/// </summary>
		public string SaveActionUrl
		{
			get { return TObject.SaveActionUrl; }
			set { TObject.SaveActionUrl = value; }
		}

		/// <summary>
		/// Gets or sets the action url on the server, where to deal with load action.
		/// </summary>
		public string LoadActionUrl
		{
			get { return TObject.LoadActionUrl; }
			set { TObject.LoadActionUrl = value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether to scroll the new selection into view with animations.
		/// </summary>
		public bool ScrollToSelection
		{
			get { return TObject.ScrollToSelection; }
			set { TObject.ScrollToSelection = value; }
		}

		/// <summary>
		/// Sets the function name to be called when the value of the selected sheet on the FlexSheet is changed.
		/// </summary>
		public string SelectedSheetChanged
		{
			// The tag attribute names drop the OnClient prefix, while the object keeps it; each
			// value is the name of a client-side function.
			get { return TObject.OnClientSelectedSheetChanged; }
			set { TObject.OnClientSelectedSheetChanged = value; }
		}

		/// <summary>
		/// Sets the function name to be called after a row or column is dragged.
		/// </summary>
		public string DraggingRowColumn
		{
			get { return TObject.OnClientDraggingRowColumn; }
			set { TObject.OnClientDraggingRowColumn = value; }
		}
		
		/// <summary>
		/// Sets the function name to be called after a row or column is dropped.
		/// </summary>
		[Obsolete("This property is deprecated, please use OnClientBeginDroppingRowColumn and OnClientEndDroppingRowColumn alternatively")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string DroppingRowColumn
		{
			get { return TObject.OnClientDroppingRowColumn; }
			set { TObject.OnClientDroppingRowColumn = value; }
		}

		/// <summary>
		/// Sets the function name to be called before saving to the file.
		/// </summary>
		public string RemoteSaving
		{
			get { return TObject.OnClientRemoteSaving; }
			set { TObject.OnClientRemoteSaving = value; }
		}

		/// <summary>
		/// Sets the function name to be called after saving to the file process is finished.
		/// </summary>
		public string RemoteSaved
		{
			get { return TObject.OnClientRemoteSaved; }
			set { TObject.OnClientRemoteSaved = value; }
		}

		/// <summary>
		/// Gets or sets the stream to load.
		/// </summary>
		public Stream FileStream
		{
			// The stream reference is handed to the object as is, and nothing here opens, reads or
			// disposes it.
			get { return TObject.FileStream; }
			set { TObject.FileStream = value; }
		}

		/// <summary>
		/// Sets the function name to be called after the workbook has been loaded.
		/// </summary>
		public string Loaded
		{
			get { return TObject.OnClientLoaded; }
			set { TObject.OnClientLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the file type to be saved as.
		/// </summary>
		public ContentType SaveContentType
		{
			get { return TObject.SaveContentType; }
			set { TObject.SaveContentType = value; }
		}

		/// <summary>
		/// Sets the function name to be called before loading from the remote file or stream.
		/// </summary>
		public string RemoteLoading
		{
			get { return TObject.OnClientRemoteLoading; }
			set { TObject.OnClientRemoteLoading = value; } 
		}

		/// <summary>
		/// Sets the function name to be called after the remote file or stream is loaded.
		/// </summary>
		public string RemoteLoaded
		{
			get { return TObject.OnClientRemoteLoaded; }
			set { TObject.OnClientRemoteLoaded = value; } 
		}

		/// <summary>
		/// Sets the function name to be called when there is a formula in the cell referencing unknown function.
		/// </summary>
		public string UnknownFunction
		{
			get { return TObject.OnClientUnknownFunction; }
			set { TObject.OnClientUnknownFunction = value; }
		}

		/// <summary>
		/// Sets the function name to be called when the value of the SheetVisible property of a sheet is changed by UI.
		/// </summary>
		public string SheetVisibleChanged
		{
			get { return TObject.OnClientSheetVisibleChanged; }
			set { TObject.OnClientSheetVisibleChanged = value; }
		}

		/// <summary>
		/// Sets the function name to be called before the sorting column index is changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SortingColumn
		{
			// SortingColumn and SortedColumn are hidden but still forward to the object, unlike
			// the hidden auto-properties above.
			get { return TObject.OnClientSortingColumn; }
			set { TObject.OnClientSortingColumn = value; }
		}

		/// <summary>
		/// Sets the function name to be called after the sorting column index is changed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string SortedColumn
		{
			get { return TObject.OnClientSortedColumn; }
			set { TObject.OnClientSortedColumn = value; }
		}

		/// <summary>
		/// Sets the function name to be called after the SetLocation or SetActive method of the owner WorkbookView is finished
		/// to refresh the sheet UI.
		/// </summary>
		public string SheetCleared
		{
			get { return TObject.OnClientSheetCleared; }
			set { TObject.OnClientSheetCleared = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether to show filter icons.
		/// </summary>
		public bool ShowFilterIcons
		{
			get { return TObject.ShowFilterIcons; }
			set { TObject.ShowFilterIcons = value; }
		}

		/// <summary>
		/// Sets the function name to be called after the Column property of the SheetCell belonging to
		/// the current selection is changed.
		/// </summary>
		public string ColumnChanged
		{
			get { return TObject.OnClientColumnChanged; }
			set { TObject.OnClientColumnChanged = value; }
		}

		/// <summary>
		/// Sets the function name to be called before the value of the Column property of the SheetCell
		/// belonging to the current selection is changed.
		/// </summary>
		public string PrepareChangingColumn
		{
			get { return TObject.OnClientPrepareChangingColumn; }
			set { TObject.OnClientPrepareChangingColumn = value; }
		}

		/// <summary>
		/// Sets the function name to be called before the value of the Row property of the SheetCell
		/// belonging to the current selection is changed.
		/// </summary>
		public string PrepareChangingRow
		{
			get { return TObject.OnClientPrepareChangingRow; }
			set { TObject.OnClientPrepareChangingRow = value; }
		}

		/// <summary>
		/// Sets the function name to be called after the Row property of the SheetCell belonging to the
		/// current selection is changed.
		/// </summary>
		public string RowChanged
		{
			get { return TObject.OnClientRowChanged; }
			set { TObject.OnClientRowChanged = value; }
		}

		/// <summary>
		/// Gets or sets a value whether to show thenew row on the bottom of the sheet.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool NewRowAtTop
		{
			// Hidden from the editor, yet a value set here still reaches the sheet object.
			get { return TObject.NewRowAtTop; }
			set { TObject.NewRowAtTop = value; }
		}

		/// <summary>
		/// Gets or sets a value that determines whether to enable drag and drop for selection.
		/// </summary>
		public bool EnableDragDrop
		{
			get { return TObject.EnableDragDrop; }
			set { TObject.EnableDragDrop = value; }
		}

		/// <summary>
		/// Gets or sets a value whether to enable formulas on the sheet.
		/// </summary>
		public bool EnableFormulas
		{
			get { return TObject.EnableFormulas; }
			set { TObject.EnableFormulas = value; }
		}

		/// <summary>
		/// Sets the function name to be called before moving a row or column to a new index.
		/// </summary>
		public string BeginDroppingRowColumn
		{
			get { return TObject.OnClientBeginDroppingRowColumn; }
			set { TObject.OnClientBeginDroppingRowColumn = value; }
		}
		
		/// <summary>
		/// Sets the function name to be called after moving a row or column to a new index.
		/// </summary>
		public string EndDroppingRowColumn
		{
			get { return TObject.OnClientEndDroppingRowColumn; }
			set { TObject.OnClientEndDroppingRowColumn = value; }
		}

		#endregion
	}
}
