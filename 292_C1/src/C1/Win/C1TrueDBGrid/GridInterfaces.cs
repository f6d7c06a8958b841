// Written from the grid's callers: the event handler delegates the grid's events name, and the interfaces through
// which the filter handler and the filter editors see the grid view, its columns and their filters. Members are
// those the callers use (View's explicit IGridBase implementation in 451's 1916236_view.cs, 131's FilterHandler.cs,
// ConditionFilterEditor.cs and FilterEditorForm.cs).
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

	/// <summary>
	/// A column as the filter handler and the filter editors see it.
	/// </summary>
	internal interface IColumn
	{
		string Name { get; }
		int Index { get; }
		Type DataType { get; }
		ValueItems DataMap { get; }
		string Format { get; }
		AllowFiltering AllowFiltering { get; set; }
		IC1ColumnFilter Filter { get; set; }
		IC1ColumnFilter ActiveFilter { get; }
		bool CanFilterHeader { get; }
		void ResetFilterText();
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
}
