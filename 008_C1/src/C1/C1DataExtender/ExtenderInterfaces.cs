// Written for 008_C1 from their implementers and callers: the interfaces between the data extender's views,
// columns, schema extensions and rows, which stand in no part. Where implementers named a member differently,
// the callers' name is kept and the implementers were mended.
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace C1.C1DataExtender
{
	/// <summary>
	/// Provides access to row data based on column names.
	/// </summary>
    public interface IRowAccessor
    {
       /// <summary>
       /// Gets the current row accessor item by column name.
       /// </summary>
		object this[string columnName] { get; }
	};

	/// <summary>What owns rows displayed by a RowDisplayBase: the culture names are compared in.</summary>
	internal interface ITableOwner
	{
		CultureInfo Culture { get; }
	}

	/// <summary>An item with key values: the saved ones and the current ones.</summary>
	public interface IKeyValueSource
	{
		object[] SavedValues { get; }
		object[] Values { get; }
	}
}

/// <summary>Hears of the row changes of a table that a table extender tracks.</summary>
internal interface IRowChangeListener
{
	void RowChanged(DataRowChangeEventArgs e);
	void RowChanging(DataRowChangeEventArgs e);
	void TableCleared(DataTableClearEventArgs e);
	void AvailableColumnsChanged(CollectionChangeEventArgs e);
}

/// <summary>A diagram's request for the context menu of its selected object; a listener sets the menu.</summary>
internal class ChangeEventArgs : EventArgs
{
	private readonly object _item;
	private System.Windows.Forms.ContextMenuStrip _contextMenuStrip;

	public ChangeEventArgs(object item)
	{
		_item = item;
	}

	public object Item
	{
		get { return _item; }
	}

	public System.Windows.Forms.ContextMenuStrip ContextMenuStrip
	{
		get { return _contextMenuStrip; }
		set { _contextMenuStrip = value; }
	}
}
