using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.JsonNet;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.MultiRow
{
    /// <summary>
    /// The @Html.C1().MultiRow component creates a grid control suitable for editing and displaying
    /// multiple rows of cells bound to a remote data source.
    /// </summary>
	[Scripts(typeof(WebResources.Definitions.MultiRow))]
    public class MultiRow<T> : FlexGridBase<T>
    {

		#region ** static
		/// <summary>
		/// The key under which sorting of CellInfo items is registered with SortHelper.
		/// </summary>
		private const string MultiRowSort = "MultiRowSort";
		/// <summary>
		/// Client module name with a trailing dot; the base presumably appends the client class
		/// name to it.
		/// </summary>
		private const string ClientModuleMultirow = "grid.multirow.";

		/// <summary>
		/// The static constructor runs once per closed generic type, so the registration is
		/// repeated for each T used.
		/// </summary>
		static MultiRow()
		{
			SortHelper.AddSortDescriptor<CellInfo>(MultiRowSort);
		}

		#endregion

		#region ** overrides

		/// <summary>
		/// Points the base licensing check at this assembly's detector rather than the general grid
		/// detector.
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
				return ClientModuleMultirow;
			}
		}

		/// <summary>
		/// Turns on unobtrusive validation output for this grid.
		/// </summary>
		internal override bool SupportsUnobtrusiveValidation
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// The columns the base works with are all cells of every group in layout order; the
		/// Columns collection is never used here. An empty layout gives no columns.
		/// </summary>
		internal override IEnumerable<ColumnBase> GetFlatColumns()
		{
			return LayoutDefinition.SelectMany(g => g.Cells);
		}

		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the @Html.C1().MultiRow helper class.
		/// </summary>
		/// <param name="helper">An <see cref="IHtmlHelper"/> object.</param>
		/// <param name="selector">A CSS selector string that is used to locate the MultiRow control.</param>
		public MultiRow(IHtmlHelper helper, string selector = null)
			: base(helper, selector)
        {
            // Overrides the base defaults after the base constructor has run, so these values win
            // over FlexGrid's.
            Initialize();
        }

        private void Initialize()
        {
            // Columns come only from LayoutDefinition, so columns generated from the data would
            // clash with the cell layout.
            AutoGenerateColumns = false;
            // Only columns may be dragged; the builder marks this as a value that should not be
            // changed.
            AllowDragging = AllowDragging.Columns;
            // Merging is turned off because the cell layout itself decides which cells span.
            AllowMerging = AllowMerging.None;
            CenterHeadersVertically = true;
            // Set explicitly to false rather than left null, so a fresh grid always starts with
            // expanded headers.
            CollapsedHeaders = false;
            ShowHeaderCollapseButton = false;
        }
		#endregion

		#region ** options
        /// <summary>
        /// Gets or sets a value that indicates whether to generate columns automatically 
        /// based on the <see cref="ItemsSource"/> contents when <see cref="ItemsSource"/> property is set.
        /// </summary>
		[DefaultValue(false)]
        [Json(JsonConverterLevel.Child)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoGenerateColumns { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether and how the user can drag columns or rows to new locations.
        /// </summary>
		[DefaultValue(AllowDragging.Columns)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override AllowDragging AllowDragging { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether cells can be merged, and the merge directions.
        /// </summary>
		[DefaultValue(AllowMerging.None)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override AllowMerging AllowMerging { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that contains child items for hierarchical data.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ChildItemsPath { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when dragging a column has completed.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientDraggedColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when dragging a row has completed.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientDraggedRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when dragging a column has started.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientDraggingColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when dragging a row has started.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientDraggingRow { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a column has been dragged over the new position.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientDraggingColumnOver { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler that is called when a row has been dragged over the new position.
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientDraggingRowOver { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether and how the column layout of the <see cref="MultiRow{T}"/> should persist between sessions.
		/// </summary>
		/// <remarks>
		/// The user may change the column layout at run time by clicking column headers or dragging them to  
		/// new locations. Changes in column layout are stored in a column layout object and are automatically 
		/// re-applied the next time the application is executed. 
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ColumnLayout { get; set; }
		#endregion

		#region ** object model

		/// <summary>
		/// Gets the list of cell group headers for the <see cref="MultiRow{T}"/> control.</summary>
		/// <remarks>
		/// When specifying the layout definition, make sure the sum of the colspans of all CellGroups is equal to the
		/// number of columns in the <see cref="MultiRow{T}"/> layout. Otherwise, some columns
		/// will not be covered by the header cells.
		/// </remarks>
		public IList<CellGroup> LayoutDefinition
		{
			// Never returns null and returns the same list on every read, so the builder and tag
			// helpers add to one shared collection.
			get
			{
				return _GetLayoutDefinition();
			}
		}

        private IList<CellGroup> _layoutDefinition;
        
        /// <summary>
        /// Created on first access; an empty layout yields no columns at all.
        /// </summary>
        private IList<CellGroup> _GetLayoutDefinition()
        {
            return _layoutDefinition ?? (_layoutDefinition = new List<CellGroup>());
        }

        /// <summary>
        /// Gets the list of header cell groups that lay out the <see cref="MultiRow{T}"/> column headers apart from
        /// the <see cref="LayoutDefinition"/>; when it is empty, the headers follow the layout definition.
        /// </summary>
        public IList<HeaderCellGroup> HeaderLayoutDefinition
        {
            get
            {
                return _headerLayoutDefinition ?? (_headerLayoutDefinition = new List<HeaderCellGroup>());
            }
        }

        private IList<HeaderCellGroup> _headerLayoutDefinition;

        /// <summary>
        /// Read by the options writer: an empty header layout is not written, so the client's headers follow the
        /// layout definition as they do when it has none.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderLayoutDefinition()
        {
            return HeaderLayoutDefinition.Count > 0;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the group header rows span the cell layout's rows.
        /// </summary>
        [DefaultValue(false)]
        public bool MultiRowGroupHeaders { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to add new rows at the top of 
        /// the grid or bottom.
        /// </summary>
        public override bool NewRowAtTop { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to center cells vertically inside the <see cref="MultiRow{T}"/> header.
        /// </summary>
        [DefaultValue(true)]
        public bool CenterHeadersVertically { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="MultiRow{T}"/> headers are collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool? CollapsedHeaders { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="MultiRow{T}"/> headers can be collapsed.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowHeaderCollapseButton { get; set; }
		/// <summary>
		/// Gets or sets the name of the JavaScript function that is called before the <see cref="CollapsedHeaders"/> is changed.
		/// </summary>
		/// <remarks>
		/// Using this property you can specify the name of a function that is called before the <see cref="CollapsedHeaders"/> property is changed.
		/// The function allows you to cancel the change if necessary.
		/// <para>Your function should have the following signature:</para>
		/// <code>
		///  function onClientCollapsedHeadersChanging(sender, e)
		///  {
		///  }
		/// </code>
		/// <para>The first parameter, 'sender', refers to the <see cref="MultiRow{T}"/> object that is firing the event.
		/// The second parameter, 'e', is always empty, and you can safely ignore it.
		/// </para>
		/// <para>
		/// In addition to the arguments above, you may also specify
		/// a particular object inside the html helper method call. This object will be forwarded to the event handler,
		/// and can be accessed through the <b>data</b> property of the event argument object. 
		/// This allows you to customise your controls and pass context-dependent data to the event handler:
		/// </para>
		/// <code language="cshtml">
		/// @Html.C1().MultiRow().CollapsedHeaders(true).OnClientCollapsedHeadersChanging("multiRow_CollapsedHeadersChanging", "A").OnClientCollapsedHeadersChanged("multiRow_CollapsedHeadersChanged", "B")
		/// &lt;script type="text/javascript"&gt;
		/// function multiRow_CollapsedHeadersChanging(sender, e, data)
		/// {
		///     if (data == "A") // optional 'data' argument passed to  OnClientCollapsedHeadersChanging().
		///     {  
		///         // return false to cancel the change.
		///         return false;
		///     }
		///     return true; // or don't return value at all to allow the change.
		/// }
		/// function multiRow_CollapsedHeadersChanged(sender, e, data)
		/// {
		///     if (data == "B") // optional 'data' argument passed to  OnClientCollapsedHeadersChanged().
		///     {  
		///         // Do something?!
		///     }
		/// }
		/// &lt;/script&gt;
		/// </code>
		/// </remarks>
		public string OnClientCollapsedHeadersChanging { get; set; }
		/// <summary>
		/// Gets or sets the name of the JavaScript function that is called when the <see cref="CollapsedHeaders"/> changed.
		/// </summary>
		/// <remarks>
		/// Using this property you can specify the name of a function that is called when the <see cref="CollapsedHeaders"/> property changed.
		/// The function allows you to perform some work after the changed.
		/// <para>Your function should have the following signature:</para>
		/// <code>
		///  function onClientCollapsedHeadersChanged(sender, e)
		///  {
		///  }
		/// </code>
		/// <para>The first parameter, 'sender', refers to the <see cref="MultiRow{T}"/> object that is firing the event. The second parameter, 'e', is always empty, and you can safely ignore it.
		/// </para>
		/// <para>
		/// In addition to the arguments above, you may also specify
		/// a particular object inside the html helper method call. This object will be forwarded to the event handler,
		/// and can be accessed through the <b>data</b> property of the event argument object. 
		/// This allows you to customise your controls and pass context-dependent data to the event handler:
		/// </para>
		/// <code language="cshtml">
		/// @Html.C1().MultiRow().CollapsedHeaders(true).OnClientCollapsedHeadersChanging("multiRow_CollapsedHeadersChanging", "A").OnClientCollapsedHeadersChanged("multiRow_CollapsedHeadersChanged", "B")
		/// &lt;script type="text/javascript"&gt;
		/// function multiRow_CollapsedHeadersChanging(sender, e, data)
		/// {
		///     if (data == "A") // optional 'data' argument passed to  OnClientCollapsedHeadersChanging().
		///     {  
		///         // return false to cancel the change.
		///         return false;
		///     }
		///     return true; // or don't return value at all to allow the change.
		/// }
		/// function multiRow_CollapsedHeadersChanged(sender, e, data)
		/// {
		///     if (data == "B") // optional 'data' argument passed to  OnClientCollapsedHeadersChanged().
		///     {  
		///         // Do something?!
		///     }
		/// }
		/// &lt;/script&gt;
		/// </code>
		/// </remarks>
		public string OnClientCollapsedHeadersChanged { get; set; }
		#endregion

		#region ** obsolete
		/// <summary>
		/// This property has no meaning for <see cref="MultiRow{T}"/>, use the <see cref="LayoutDefinition"/> property instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override IList<Column> Columns
		{
			// Hidden from editors only; it still returns the base list, although the grid builds
			// its columns from LayoutDefinition instead.
			get
			{
				return base.Columns;
			}
		}
		#endregion
	}
}
