using System;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Provides data for the notification that lets a handler change
	/// the text of a group row.
	/// </summary> 
	public class C1GroupTextEventArgs : EventArgs
	{
		/// <summary>
		/// Immutable snapshot of one group row, except Text, which a handler may replace to change
		/// what the row shows.
		/// </summary>
		private C1ListItemType		_type;
		private string				_groupText;
		private string				_text;
		private int					_groupingStart;
		private int					_groupingEnd;
		private C1Column			_column;

		/// <summary>
		/// Create a new instance of the <see cref="C1GroupTextEventArgs"/> extends
		/// <see cref="EventArgs"/>.
		/// </summary>
		/// <param name="col">Column that raise event.</param> 
		/// <param name="itemType"><see cref="C1ListItemType"/> of cells row.</param> 
		/// <param name="groupText">GroupText for this notify event.</param> 
		/// <param name="text">For client that can change text.</param> 
		/// <param name="groupingStart">Item row index, 
		/// with which the grouping is started.</param> 
		/// <param name="groupingEnd">Item row index, 
		/// where the grouping is ended.</param> 
		internal C1GroupTextEventArgs(C1Column col, C1ListItemType itemType, string groupText, string text, int groupingStart, int groupingEnd) : base()
		{
			_column			= col;
			_type			= itemType;
			_groupText		= groupText;
			_text			= text;
			_groupingStart	= groupingStart;
			_groupingEnd	= groupingEnd;
		}

		/// <summary>
		/// Custom text for the grouped row.
		/// </summary>
		[C1.Util.Localization.Text("Custom text for the grouped row.")]
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
		
		/// <summary>
		/// Value that the data is being grouped on.
		/// </summary>
		[C1.Util.Localization.Text("Value that the data is being grouped on.")]
		public string GroupText
		{
			get { return _groupText; }
		}

		/// <summary>
		/// Column that is being grouped.
		/// </summary>
		[C1.Util.Localization.Text("Column that is being grouped.")]
		public C1Column Col
		{
			get { return _column; }
		}

		/// <summary>
		/// Type of item being grouped.
		/// </summary>
		[C1.Util.Localization.Text("Type of item being grouped.")]
		public C1ListItemType ItemType
		{
			get { return _type; }
		}

		/// <summary>
		/// First item index that is being grouped.
		/// </summary>
		[C1.Util.Localization.Text("First item index that is being grouped.")]
		public int StartItemIndex
		{
			get { return _groupingStart; }
		}

		/// <summary>
		/// Last item index that is being grouped.
		/// </summary>
		[C1.Util.Localization.Text("Last item index that is being grouped.")]
		public int EndItemIndex
		{
			get { return _groupingEnd; }
		}
	}
}
