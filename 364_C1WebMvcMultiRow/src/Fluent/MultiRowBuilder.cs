using System;
using System.ComponentModel;
using C1.Web.Mvc.Fluent;
using C1.Web.Mvc.Grid;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc.MultiRow.Fluent
{
	/// <summary>
	/// {cs} 
	/// The <see cref="MultiRow{T}"/> Fluent API Helper.
	/// </summary>
	/// <typeparam name="T">The MultiRow{T} generic type parameter.</typeparam>
    public class MultiRowBuilder<T> : FlexGridBaseBuilder<T, MultiRow<T>, MultiRowBuilder<T>>
    {
		/// <summary>
        /// 
		/// Initializes a new instance of the <see cref="MultiRowBuilder{T}"/> class.
		/// </summary>
		/// <param name="component">The <see cref="MultiRow{T}"/> object to be configured.</param>
		public MultiRowBuilder(MultiRow<T> component) : base(component)
        {
        }

        #region ** obsolete options
        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> AutoGenerateColumns(bool value)
        {
            Object.AutoGenerateColumns = value;
            return this;
        }

        /// <summary>
        /// This property has meaning for <see cref="MultiRow{T}"/>, but should not be changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> AllowDragging(AllowDragging value)
        {
            // Changing this away from Columns also disables per-cell dragging.
            Object.AllowDragging = value;
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> AllowMerging(AllowMerging value)
        {
            Object.AllowMerging = value;
            return this;
        }

        /// <summary>
        /// This property has meaning for <see cref="MultiRow{T}"/>, but should not be changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> ChildItemsPath(string value)
        {
            Object.ChildItemsPath = value;
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> OnClientDraggedColumn(string value)
        {
            Object.OnClientDraggedColumn = value;
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> OnClientDraggedRow(string value)
        {
            Object.OnClientDraggedRow = value;
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> OnClientDraggingColumn(string value)
        {
            Object.OnClientDraggingColumn = value;
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> OnClientDraggingRow(string value)
        {
            Object.OnClientDraggingRow = value;
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> OnClientDraggingColumnOver(string value)
        {
            // Intentionally a no-op: the value is dropped and the property on the grid is left
            // unchanged, unlike the other drag handlers.
            return this;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> OnClientDraggingRowOver(string value)
        {
            // Same no-op as OnClientDraggingColumnOver; the value is never stored.
            return this;
        }

        /// <summary>
        /// This property has meaning for <see cref="MultiRow{T}"/>, but should not be changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> ColumnLayout(string value)
        {
            Object.ColumnLayout = value;
            return this;
        }

        #endregion

        #region ** pass-thru option properties

        /// <summary>
        /// {cs} 
        /// The <see cref="MultiRow{T}.NewRowAtTop"/> Fluent API.
        /// Gets or sets a value indicating whether to add new rows at the top of 
        /// the grid or bottom.
        /// </summary>
        public override MultiRowBuilder<T> NewRowAtTop(bool value)
        {
            Object.NewRowAtTop = value;
            return this;
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="MultiRow{T}.CenterHeadersVertically"/> Fluent API.
        /// Gets or sets a value indicating whether to center cells vertically inside the <see cref="MultiRow{T}"/> header.
        /// </summary>
        public MultiRowBuilder<T> CenterHeadersVertically(bool value)
        {
            Object.CenterHeadersVertically = value;
            return this;
        }

        /// <summary>
        /// {cs} 
        /// The <see cref="MultiRow{T}.CollapsedHeaders"/> Fluent API.
        /// Gets or sets a value indicating whether the <see cref="MultiRow{T}"/> headers are collapsed.
        /// </summary>
        public MultiRowBuilder<T> CollapsedHeaders(bool? value)
        {
            // Null is accepted and stored, overriding the false set in the constructor.
            Object.CollapsedHeaders = value;
            return this;
        }
        
        /// <summary>
        /// {cs} 
        /// The <see cref="MultiRow{T}.ShowHeaderCollapseButton"/> Fluent API.
        /// Gets or sets a value indicating whether <see cref="MultiRow{T}"/> headers can be collapsed.
        /// </summary>
        public MultiRowBuilder<T> ShowHeaderCollapseButton(bool value)
        {
            Object.ShowHeaderCollapseButton = value;
            return this;
        }
		/// <summary>
		/// The <see cref="MultiRow{T}.OnClientCollapsedHeadersChanging"/> Fluent API.
		/// Gets or sets the name of the JavaScript function that is called before the <see cref="MultiRow{T}.CollapsedHeaders"/> is changed.
		/// </summary>
		/// <remarks>
		/// Using this property you can specify the name of a function that is called before the <see cref="MultiRow{T}.CollapsedHeaders"/> property is changed.
		/// The function allows you to cancel the change if necessary.
		/// <para>Your function should have the following signature:</para>
		/// <code>
		///  function onClientCollapsedHeadersChanging(sender, e)
		///  {
		///  }
		/// </code>
		/// <para>The first parameter, 'sender', refers to the <see cref="MultiRow{T}"/> object that is firing the event. 
		/// The second parameter, 'e', is always empty, and you can safely ignore it.</para>
		/// <para>
		/// In addition to the arguments above, you may also specify
		/// a particular object inside the html helper method call. This object will be forwarded to the event handler,
		/// and can be accessed through the <b>data</b> property of the event argument object. 
		/// This allows you to customise your controls and pass context-dependent data to the event handler:
		/// </para>
		/// <code language="cshtml">
		/// @Html.C1().MultiRow().CollapsedHeaders(true).OnClientCollapsedHeadersChanging(&quot;multiRow_CollapsedHeadersChanging&quot;, &quot;A&quot;)
		///     .OnClientCollapsedHeadersChanged(&quot;multiRow_CollapsedHeadersChanged&quot;, &quot;B&quot;)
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
		public MultiRowBuilder<T> OnClientCollapsedHeadersChanging(string value)
        {
            Object.OnClientCollapsedHeadersChanging = value;
            return this;
        }
        /// <summary>
        /// The <see cref="MultiRow{T}.OnClientCollapsedHeadersChanged"/> Fluent API.
        /// Gets or sets the name of the JavaScript function that is called when the <see cref="MultiRow{T}.CollapsedHeaders"/> changed.
        /// </summary>
		/// <remarks>
		/// Using this property you can specify the name of a function that is called when the <see cref="MultiRow{T}.CollapsedHeaders"/> property changed.
		/// The function allows you to perform some work after the changed.
		/// <para>Your function should have the following signature:</para>
		/// <code>
		///  function onClientCollapsedHeadersChanged(sender, e)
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
		/// @Html.C1().MultiRow().CollapsedHeaders(true).OnClientCollapsedHeadersChanging(&quot;multiRow_CollapsedHeadersChanging&quot;, &quot;A&quot;)
		///     .OnClientCollapsedHeadersChanged(&quot;multiRow_CollapsedHeadersChanged&quot;, &quot;B&quot;)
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
		public MultiRowBuilder<T> OnClientCollapsedHeadersChanged(string value)
        {
            Object.OnClientCollapsedHeadersChanged = value;
            return this;
        }
        #endregion
        #region ** serialized methods

        /// <summary>
        /// {cs} 
        /// The <see cref="MultiRow{T}.LayoutDefinition"/> Fluent API.
        /// Gets the list of cell group headers for the <see cref="MultiRow{T}"/> control.
        /// </summary>
        /// <remarks>
        /// When specifying the layout definition, make sure the sum of the colspans of all CellGroups is equal to the
        /// number of columns in the <see cref="MultiRow{T}"/> layout. Otherwise, some columns
        /// will not be covered by the header cells.
        /// </remarks>
        public virtual MultiRowBuilder<T> LayoutDefinition(Action<ListItemFactory<CellGroup, CellGroupBuilder>> builder)
        {
            // New groups are created through CreateCellGroup so that they carry the grid's helper
            // to their cells.
            builder(new ListItemFactory<CellGroup, CellGroupBuilder>(
                Object.LayoutDefinition, () => CreateCellGroup(), c => new CellGroupBuilder(c)));
            return this;
        }
        
        /// <summary>
        /// The <see cref="MultiRow{T}.HeaderLayoutDefinition"/> Fluent API: creates the header cell groups.
        /// </summary>
        public virtual MultiRowBuilder<T> HeaderLayoutDefinition(Action<ListItemFactory<HeaderCellGroup, HeaderCellGroupBuilder>> builder)
        {
            // Header groups fill HeaderLayoutDefinition, separate from LayoutDefinition, and carry the grid's helper.
            builder(new ListItemFactory<HeaderCellGroup, HeaderCellGroupBuilder>(
                Object.HeaderLayoutDefinition, () => new HeaderCellGroup(Object.Helper), c => new HeaderCellGroupBuilder(c)));
            return this;
        }

        /// <summary>
        /// The <see cref="MultiRow{T}.MultiRowGroupHeaders"/> Fluent API.
        /// </summary>
        public MultiRowBuilder<T> MultiRowGroupHeaders(bool value)
        {
            Object.MultiRowGroupHeaders = value;
            return this;
        }

        private CellGroup CreateCellGroup()
        {
            // Passes the grid's helper down, so cells added through CellGroupBuilder.Cells get it
            // as well.
            var result = new CellGroup(Object.Helper);
            return result;
        }

        /// <summary>
        /// This property has no meaning for <see cref="MultiRow{T}"/>, defined for compatibility with <see cref="FlexGrid{T}"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override MultiRowBuilder<T> Columns(Action<ListItemFactory<Column, ColumnBuilder>> builder)
        {
            // Still fills base.Columns, which the grid ignores when it builds its columns from
            // LayoutDefinition.
            return base.Columns(builder);
        }

        #endregion

	}

}
