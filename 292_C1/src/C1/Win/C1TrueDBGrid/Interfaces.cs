// Written from the grid's callers: small interfaces, delegates and enums that the grid's files name and no part
// declares. Members are those the callers use (131's FilterData.cs and ConditionValueEditor.cs, GridGlyphs' keys,
// BaseIOFile's open results, C1DataColumn's filtering, C1TrueDBDropdown's consumer, View's IGridHost in 292's
// View.LayoutAndProperties.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Run when a filter value's check box changes (C1FilterVal.Selected), with the values beside it.
	/// </summary>
	internal delegate void FilterCheckBoxClicked(C1FilterVal value, C1FilterVal[] values);

	/// <summary>
	/// A control that edits a condition filter's operand itself (ConditionValueEditor asks it first).
	/// </summary>
	internal interface IConditionValueEditor
	{
		void SetValue(object value);
		object GetValue();
		bool IsDroppedDown { get; }
	}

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
	/// What the cell editors ask of the view that hosts them (View's explicit implementation in 292's View.LayoutAndProperties.cs).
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
