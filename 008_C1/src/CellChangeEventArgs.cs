/*
 * Event data for a cell change: column name, new value, a setByUser flag read back as IsCommitted,
 * and a settable IsAccepted flag.
 */
using System;

internal class CellChangeEventArgs : EventArgs
{
	object _newValue;
	bool _setByUser;
	string _name = "";
	/// <summary>
	/// Backs IsAccepted and starts true, so a change is accepted unless something sets it false.
	/// </summary>
	bool _cancellable = true;

	internal CellChangeEventArgs(string name, object newValue, bool setByUser)
	{
		_name = name;
		_newValue = newValue;
		_setByUser = setByUser;
	}

	internal bool IsAccepted
	{
		get
		{
			return _cancellable;
		}
		set
		{
			_cancellable = value;
		}
	}

	internal string ColumnName
	{
		get
		{
			return _name;
		}
		set
		{
			_name = value;
		}
	}

	internal object Value
	{
		get
		{
			return _newValue;
		}
	}

	internal bool IsCommitted
	{
		get
		{
			return _setByUser;
		}
	}

}
