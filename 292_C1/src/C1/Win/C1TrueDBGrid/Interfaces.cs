// Written from the grid's callers: the interfaces, event handler delegates and small enums that the grid's files
// name and no part declares. Members are those the callers use (View's explicit IGridBase implementation in 451's
// 1916236_view.cs, the filter editors of 131's FilterHandler.cs and ConditionFilterEditor.cs, C1TrueDBDropdown's
// consumer, BaseIOFile's open results).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	public delegate void ColEventHandler(object sender, ColEventArgs e);
	public delegate void ColMoveEventHandler(object sender, ColMoveEventArgs e);
	public delegate void ColResizeEventHandler(object sender, ColResizeEventArgs e);
	public delegate void SplitEventHandler(object sender, SplitEventArgs e);
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
	public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);
	public delegate void FetchGroupSellaRexEventHandler(object sender, FetchGroupSellaRexEventArgs e);
	public delegate void FetchScrollTipsEventHandler(object sender, FetchScrollTipsEventArgs e);
	internal delegate void GridBorderEventHandler(object sender, EventArgs e);
	internal delegate void C1ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

	/// <summary>
	/// The grid's glyphs (GridGlyphs' keys): the images of the record selectors, the sort and filter marks.
	/// </summary>
	public enum GlyphType
	{
		StandardRow,
		CurrentRow,
		ModifiedRow,
		AddNewRow,
		FilterBar,
		HeaderRow,
		FooterRow,
		SortAscending,
		SortDescending,
		FilteredColumn,
		FilterEditor,
		ExpressionEditor,
	}

	/// <summary>
	/// How BaseIOFile's open calls end.
	/// </summary>
	internal enum FileOpenResult
	{
		Success,
		CanNotFindFile,
		CanNotOpenFile,
	}

	/// <summary>
	/// How a column filters: by its values, by conditions, or as its value items imply.
	/// </summary>
	internal enum AllowFiltering
	{
		Default,
		ByValue,
		ByCondition,
		None,
	}

	/// <summary>
	/// A column as the filter handler and the filter editors see it.
	/// </summary>
	internal interface IColumn
	{
		string Name { get; }
		int Index { get; }
		Type DataType { get; }
		System.Collections.IDictionary DataMap { get; }
		string Format { get; }
		AllowFiltering AllowFiltering { get; }
		IC1ColumnFilter Filter { get; set; }
		IC1ColumnFilter ActiveFilter { get; }
		bool CanFilterHeader { get; }
	}

	/// <summary>
	/// A column filter: whether it filters, which values pass, and the editor that sets it.
	/// </summary>
	internal interface IC1ColumnFilter
	{
		bool IsActive { get; }
		void Reset();
		bool Apply(object value);
		IC1ColumnFilterEditor GetEditor();
	}

	/// <summary>
	/// The editor of a column filter, shown by FilterEditorForm.
	/// </summary>
	internal interface IC1ColumnFilterEditor
	{
		void Initialize(IGridBase grid, int columnIndex, IC1ColumnFilter filter);
		void ApplyChanges();
		bool KeepFormOpen { get; }
	}

	/// <summary>
	/// What the filter handler and the filter editors ask of the grid view that holds the columns.
	/// </summary>
	internal interface IGridBase
	{
		void RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e);
		int ColCount { get; }
		IColumn ColByName(string name);
		IColumn ColByIndex(int index);
		RightToLeft RightToLeft { get; }
		Font FilterEditorFont { get; }
		Color FilterEditorBackColor { get; }
		Rectangle GetControlBounds();
		Control Window { get; }
		void ApplyFilters();
		bool ApplyThemeToControl(Control control);
		void Invalidate();
		CultureInfo GetCulture();
		string SetNullString(Predicate<string> predicate);
		int FixedCols { get; }
		Rectangle GetCellRectDisplay(int row, int column);
		Rectangle RectangleToScreen(Rectangle value);
		ValueSet GetUniqueValues(int columnIndex);
	}

	/// <summary>
	/// The owner of a drop-down (C1TrueDBDropdown), told when the drop-down's value or state changes.
	/// </summary>
	internal interface IDropDownConsumer
	{
		void OnDropDownChanged();
		void OnValueChanged();
	}
}

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
	/// <summary>
	/// What the cell editors ask of the view that hosts them (View's explicit implementation in 292's View.7.cs).
	/// </summary>
	internal interface IGridHost
	{
		void textSelect();
		void resetCbSetsFocus();
		bool shouldCbPost();
	}

	/// <summary>
	/// The view as 292's filter editors take it; those editors are another version of 131's and stay out, so no
	/// member is called through it here.
	/// </summary>
	internal interface IViewHost
	{
	}
}
