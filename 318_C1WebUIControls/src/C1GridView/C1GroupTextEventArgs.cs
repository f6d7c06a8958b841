using System;
using C1.Util.Licensing;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Provides data for customizing the text of a grouped row.
	/// </summary>
	public class C1GroupTextEventArgs : EventArgs
	{
		private C1GridViewRowType _rowType;
		private string _groupText;
		private string _text;
		private int _start, _end;
		private C1Field _col;
		private C1Field _groupCol;

		/// <summary>
		/// Only Text can change after construction. groupingStart and groupingEnd are returned
		/// unchanged as StartItemIndex and EndItemIndex.
		/// </summary>
		internal C1GroupTextEventArgs(C1Field col, C1Field groupCol, C1GridViewRowType rowType, string groupText, string text,
			int groupingStart, int groupingEnd)
		{
			_col = col;
			_groupCol = groupCol;
			_rowType = rowType;
			_groupText = groupText;
			_text = text;
			_start = groupingStart;
			_end = groupingEnd;
		}

		/// <summary>
		/// Text of the grouped row. C1GridView will display this string
		/// or the string created by the group description.
		/// </summary>
		[C1Description("Custom text for the grouped row.")]
		public string Text
		{
			// Starts as the text passed to the constructor. A handler replaces it to change what
			// the grouped row shows.
			set { _text = value; }
			get { return _text; }
		}

		/// <summary>
		/// Value that the data is being grouped on. This is the value obtained from the recordset
		/// like a Country name, City name. Any other value could be defined in Text property.
		/// </summary>
		[C1Description("Value that the data is being grouped on.")]
		public string GroupText
		{
			get { return _groupText; }
		}

		/// <summary>
		/// Column that is being grouped.
		/// </summary>
		[C1Description("Column that is being grouped.")]
		public C1Field Col
		{
			get { return _col; }
		}

		/// <summary>
		/// Column initiated grouping.
		/// </summary>
		[C1Description("Column initiated grouping.")]
		public C1Field GroupCol
		{
			get { return _groupCol; }
		}

		/// <summary>
		/// Type of item being grouped.
		/// </summary>
		[C1Description("Type of item being grouped.")]
		public C1GridViewRowType RowType
		{
			get { return _rowType; }
		}

		/// <summary>
		/// First item index that is being grouped.
		/// </summary>
		[C1Description("First item index that is being grouped.")]
		public int StartItemIndex
		{
			get { return _start; }
		}

		/// <summary>
		/// Last item index that is being grouped.
		/// </summary>
		[C1Description("Last item index that is being grouped.")]
		public int EndItemIndex
		{
			get { return _end; }
		}
	}
}
