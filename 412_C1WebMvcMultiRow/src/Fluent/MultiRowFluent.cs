/*
 * Fluent builders configure MultiRow grids from views. Each setter writes one property of the
 * wrapped object and returns the same builder, so calls can be chained. MultiRowBuilder<T> wraps a
 * MultiRow<T>. Its LayoutDefinition and HeaderLayoutDefinition methods, and
 * CellGroupBuilder.Cells, pass a ListItemFactory to the caller's lambda so that groups and cells
 * are built into the grid's own lists. Extension methods create the grid from a
 * ControlBuilderFactory, attach filter and group-panel extenders, and register the assembly's
 * client scripts.
 */
#pragma warning disable 1591
using System;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.MultiRow.Fluent
{
	/// <summary>
	/// Overrides marked EditorBrowsable Never are hidden from editor completion, but they still
	/// write their value through to the grid.
	/// </summary>
	public class MultiRowBuilder<T> : C1.Web.Mvc.Fluent.FlexGridBaseBuilder<T, MultiRow<T>, MultiRowBuilder<T>>
	{
		public MultiRowBuilder(MultiRow<T> component) : base(component)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> AutoGenerateColumns(bool value)
		{
			// MultiRow<T> sets this to false in its constructor, so its cells come from
			// LayoutDefinition unless a view turns generation back on.
			Object.AutoGenerateColumns = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> AllowDragging(global::C1.Web.Mvc.Grid.AllowDragging value)
		{
			// The grid starts at AllowDragging.None, and this call replaces that value.
			Object.AllowDragging = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> AllowMerging(global::C1.Web.Mvc.Grid.AllowMerging value)
		{
			Object.AllowMerging = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> ChildItemsPath(string value)
		{
			Object.ChildItemsPath = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> OnClientDraggedColumn(string value)
		{
			Object.OnClientDraggedColumn = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> OnClientDraggedRow(string value)
		{
			Object.OnClientDraggedRow = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> OnClientDraggingColumn(string value)
		{
			Object.OnClientDraggingColumn = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> OnClientDraggingRow(string value)
		{
			Object.OnClientDraggingRow = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> ColumnLayout(string value)
		{
			Object.ColumnLayout = value;
			return this;
		}

		public override MultiRowBuilder<T> NewRowAtTop(bool value)
		{
			Object.NewRowAtTop = value;
			return this;
		}

		public MultiRowBuilder<T> CenterHeadersVertically(bool value)
		{
			Object.CenterHeadersVertically = value;
			return this;
		}

		/// <summary>
		/// Null is accepted and stored as given, while a new grid starts at false.
		/// </summary>
		public MultiRowBuilder<T> CollapsedHeaders(bool? value)
		{
			Object.CollapsedHeaders = value;
			return this;
		}

		public MultiRowBuilder<T> ShowHeaderCollapseButton(bool value)
		{
			Object.ShowHeaderCollapseButton = value;
			return this;
		}

		public MultiRowBuilder<T> OnClientCollapsedHeadersChanging(string value)
		{
			Object.OnClientCollapsedHeadersChanging = value;
			return this;
		}

		public MultiRowBuilder<T> OnClientCollapsedHeadersChanged(string value)
		{
			Object.OnClientCollapsedHeadersChanged = value;
			return this;
		}

		public MultiRowBuilder<T> MultiRowGroupHeaders(bool value)
		{
			Object.MultiRowGroupHeaders = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> AllowPinning(bool value)
		{
			Object.AllowPinning = value;
			return this;
		}

		/// <summary>
		/// Creates one or more CellGroup declarative definitions.
		/// </summary>
		public virtual MultiRowBuilder<T> LayoutDefinition(Action<ListItemFactory<CellGroup, CellGroupBuilder>> builder)
		{
			// The factory gets three things: the grid's LayoutDefinition list as its target, a
			// creator that builds each CellGroup around the grid's HtmlHelper, and a wrapper that
			// hands the lambda a CellGroupBuilder. That helper is later passed down to each Cell
			// by CellGroupBuilder.Cells.
			builder(new ListItemFactory<CellGroup, CellGroupBuilder>(
				Object.LayoutDefinition,
				() => new CellGroup(Object.Helper),
				(c) => new CellGroupBuilder(c)));
			return this;
		}

		/// <summary>
		/// Creates one or more HeaderCellGroup declarative definitions.
		/// </summary>
		public virtual MultiRowBuilder<T> HeaderLayoutDefinition(Action<ListItemFactory<HeaderCellGroup, HeaderCellGroupBuilder>> builder)
		{
			// This follows the same pattern as LayoutDefinition but targets
			// HeaderLayoutDefinition, and each HeaderCellGroup is created with the grid's helper.
			builder(new ListItemFactory<HeaderCellGroup, HeaderCellGroupBuilder>(
				Object.HeaderLayoutDefinition,
				() => new HeaderCellGroup(Object.Helper),
				(c) => new HeaderCellGroupBuilder(c)));
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> Columns(Action<ListItemFactory<Column, ColumnBuilder>> builder)
		{
			// Delegates to the base unchanged, while GetFlatColumns takes the grid's cells from
			// LayoutDefinition rather than from Columns.
			return base.Columns(builder);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> OnClientDraggingColumnOver(string value)
		{
			// The value is discarded and nothing is assigned, so the grid's
			// OnClientDraggingColumnOver keeps whatever it already held.
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override MultiRowBuilder<T> OnClientDraggingRowOver(string value)
		{
			// Likewise discards the value, leaving OnClientDraggingRowOver untouched.
			return this;
		}
	}
}

namespace C1.Web.Mvc.MultiRow.Fluent
{
	/// <summary>
	/// Configures one Cell. Inherited column options pass through ColumnBaseBuilder, and the hidden
	/// overrides below still set merging, dragging, resizing and visibility.
	/// </summary>
	public class CellBuilder : C1.Web.Mvc.Fluent.ColumnBaseBuilder<Cell, CellBuilder>
	{
		public CellBuilder(Cell obj) : base(obj)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override CellBuilder AllowMerging(bool value)
		{
			Object.AllowMerging = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override CellBuilder AllowDragging(bool value)
		{
			Object.AllowDragging = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override CellBuilder AllowResizing(bool value)
		{
			Object.AllowResizing = value;
			return this;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override CellBuilder Visible(bool value)
		{
			Object.Visible = value;
			return this;
		}

		/// <summary>
		/// A new Cell starts with Colspan 1, while Rowspan has no initializer and starts at 0.
		/// </summary>
		public CellBuilder Colspan(int value)
		{
			Object.Colspan = value;
			return this;
		}

		public CellBuilder Rowspan(int value)
		{
			Object.Rowspan = value;
			return this;
		}
	}
}

namespace C1.Web.Mvc.MultiRow.Fluent
{
	/// <summary>
	/// Configures one CellGroup, which starts with Colspan 1 and IsRowHeader false.
	/// </summary>
	public class CellGroupBuilder : C1.Web.Mvc.Fluent.BaseBuilder<CellGroup, CellGroupBuilder>
	{
		public CellGroupBuilder(CellGroup obj) : base(obj)
		{
		}

		public CellGroupBuilder Header(string value)
		{
			Object.Header = value;
			return this;
		}

		public CellGroupBuilder Colspan(int value)
		{
			Object.Colspan = value;
			return this;
		}

		public CellGroupBuilder IsRowHeader(bool value)
		{
			Object.IsRowHeader = value;
			return this;
		}

		/// <summary>
		/// Creates one or more Cell declarative definitions.
		/// </summary>
		public virtual CellGroupBuilder Cells(Action<ListItemFactory<Cell, CellBuilder>> builder)
		{
			// Cells go into this group's Cells list, and each new Cell receives the group's
			// helper. That helper came from the grid when MultiRowBuilder.LayoutDefinition made
			// the group; a group made with its public constructor passes on null instead.
			builder(new ListItemFactory<Cell, CellBuilder>(
				Object.Cells,
				() => new Cell(Object.Helper),
				(c) => new CellBuilder(c)));
			return this;
		}
	}
}

namespace C1.Web.Mvc.MultiRow.Fluent {
	public static class ControlBuilderFactoryExtension {
		/// <summary>
		/// Entry point from a view's control factory. It creates the grid with the factory's helper
		/// and the optional selector, then wraps it in a builder.
		/// </summary>
		public static MultiRowBuilder<T> MultiRow<T>(this C1.Web.Mvc.Fluent.ControlBuilderFactory controlBuilderFactory, string selector = null) {
			return new MultiRowBuilder<T>(new MultiRow<T>(controlBuilderFactory._helper, selector));
		}
	}

	public static class MultiRowFilterExtension {
		/// <summary>
		/// The filter is bound to the grid, configured by the caller's lambda, and only then added
		/// to Extenders. Each call adds a new filter instance.
		/// </summary>
		public static MultiRowBuilder<T> Filterable<T>(this MultiRowBuilder<T> multiRowBuilder, Action<FlexGridFilterBuilder<T>> gridFilterBuilder) {
			MultiRow<T> grid = multiRowBuilder.Object;
			FlexGridFilter<T> gridFilter = new FlexGridFilter<T>(grid);
			gridFilterBuilder(new FlexGridFilterBuilder<T>(gridFilter));
			grid.Extenders.Add(gridFilter);
			return multiRowBuilder;
		}
		/// <summary>
		/// Adds a filter with its default settings.
		/// </summary>
		public static MultiRowBuilder<T> Filterable<T>(this MultiRowBuilder<T> multiRowBuilder) {
			MultiRow<T> grid = multiRowBuilder.Object;
			FlexGridFilter<T> gridFilter = new FlexGridFilter<T>(grid);
			grid.Extenders.Add(gridFilter);
			return multiRowBuilder;
		}
	}

	public static class MultiRowGroupPanelExtension {
		/// <summary>
		/// The selector goes to the group panel, not the grid, and the panel is configured before
		/// it is added to the grid's extenders.
		/// </summary>
		public static MultiRowBuilder<T> ShowGroupPanel<T>(this MultiRowBuilder<T> gridBuilder, Action<FlexGridGroupPanelBuilder<T>> gridGroupPanelBuilder, string selector = null) {
			MultiRow<T> grid = gridBuilder.Object;
			FlexGridGroupPanel<T> gridGroupPanel = new FlexGridGroupPanel<T>(grid, selector);
			gridGroupPanelBuilder(new FlexGridGroupPanelBuilder<T>(gridGroupPanel));
			grid.Extenders.Add(gridGroupPanel);
			return gridBuilder;
		}
		public static MultiRowBuilder<T> ShowGroupPanel<T>(this MultiRowBuilder<T> gridBuilder, string selector = null) {
			MultiRow<T> grid = gridBuilder.Object;
			FlexGridGroupPanel<T> gridGroupPanel = new FlexGridGroupPanel<T>(grid, selector);
			grid.Extenders.Add(gridGroupPanel);
			return gridBuilder;
		}
	}

	public static class ScriptsBuilderExtension {
		/// <summary>
		/// Adds every script owner type found in this assembly. The scan runs once, on first use of
		/// the Lazy value, and later calls reuse its result.
		/// </summary>
		public static C1.Web.Mvc.Fluent.ScriptsBuilder MultiRow(this C1.Web.Mvc.Fluent.ScriptsBuilder scriptsBuilder) {
			scriptsBuilder.OwnerTypes.AddRange(MultiRowWebResourcesHelper.AllScriptOwnerTypes.Value);
			return scriptsBuilder;
		}
	}
}
