using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;

namespace C1.Data
{
    /// <summary>
    /// Provides data for the OnCurrentRowPositionChange event.
    /// </summary>
    /// <remarks>Can be used by the container consumer to map the changed position within dataset to  
    /// the changed integer position within the specified datamember</remarks>
	public class PositionChangeEventArgs : EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PositionChangeEventArgs(int oldRowNo, CurrencyManager currencyManager, string dataMember) : base()
		{
			// The new position is read once from the currency manager, so the args keep the
			// position at raise time; a null manager throws here.
			_oldPos = oldRowNo;
			_currencyManager = currencyManager;
			_newPos = _currencyManager.Position;
			_dataMember = dataMember;
		}

		int _oldPos;
		/// <summary>
		/// The position of the previously accessed row.
		/// </summary>
		public int OldPosition 
		{
			get 
			{
				return _oldPos;
			}
		}

		int _newPos;
		/// <summary>
		/// The position of the currently accessed row.
		/// </summary>

		public int NewPosition 
		{
			get 
			{
				return _newPos;
			}
		}

		string _dataMember= "";
		/// <summary>
		/// The name of the data member whose position changed.
		/// </summary>
		public string DataMember
		{
			get 
			{
				return _dataMember;
			}
		}

		CurrencyManager _currencyManager;
		/// <summary>
		/// A reference to the <see cref="System.Windows.Forms.CurrencyManager"/>.
		/// </summary>
		public CurrencyManager CurrencyManager
		{
			get 
			{
				return _currencyManager;
			}
		}
		/// <summary>
		/// The current row.
		/// </summary>
		public C1DataRow Row
		{
			get 
			{
				// Returns null rather than throwing when the position is out of range, for example
				// -1 on an empty list.
				if (_currencyManager == null)
					return null;
				IList list = _currencyManager.List;
				if (list == null || _newPos < 0 || _newPos >= list.Count)
					return null;
				// Only DataItem entries yield a row; any other list entry gives null.
				DataItem item = list[_newPos] as DataItem;
				if (item == null)
					return null;
				return item.UserRowObj;
			}
		}
	}

	/// <summary>
	/// Provides data for the error occurred while updating changes made in <see cref="C1DataSet"/> to the database.
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
		private Exception _error;
		/// <summary>
		/// Errors are shown by default; a handler sets ShowMessage to false to suppress the
		/// message.
		/// </summary>
		private bool _display = true;

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ErrorEventArgs(Exception exception)
		{
			_error = exception;
		}

        /// <summary>
        /// Determines whether to display error message.
        /// </summary>
		public bool ShowMessage
		{
			get
			{
				return _display;
			}
			set
			{
				_display = value;
			}
		}

		/// <summary>
		/// The error that have occurred while updating the database.
		/// </summary>
		public Exception Error 
		{
			get 
			{ 
				return _error;
			}
		}
	}

	/// <summary>
	/// Provides data that is used by C1DataSetLogic events, such as GetChildRows and GetParentRow,
	/// used for getting row lists.
	/// </summary>
	/// <remarks>
	/// If the GetChildRows event is fired for a C1DataRow then the client code must
	/// specify in it a list of rows that will play the role of child rows for the C1DataRow
	/// passed into the event handler via the <see cref="Row"/> property;
	/// the <see cref="RelationName"/> property specifies the relation.
	/// 
	/// If the GetParentRow event is fired for a C1DataRow then the client code
	/// must specify in it a list (can contain either 0 or 1 element) of rows that will play
	/// the role of the parent row for the C1DataRow passed into the 
	/// event handler through the <see cref="Row"/> property;
	/// the <see cref="RelationName"/> property specifies the relation.
	/// </remarks>
	public class GetListEventArgs : EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GetListEventArgs(ArrayList list, C1DataRow row, string relName)
		{
			// The list is the one the handler fills; for a parent row lookup the caller reads this
			// original list, not one assigned later.
			_list = list;
			_row = row;
			_relName = relName;
		}

		ArrayList _list;
		/// <summary>
		/// Returns the list that must be initialized by the client code.
		/// </summary>
		public ArrayList List
		{
			get 
			{
				return _list;
			}
			// For child rows a replaced list is taken as the result; for the parent row lookup a
			// replaced list is ignored.
			set 
			{
				_list = value;
			}
		} 

		C1DataRow _row;
		/// <summary>
		/// Returns reference to row object, for which the list of related rows is determined.
		/// </summary>
		public C1DataRow Row 
		{
			get 
			{
				return _row;
			}
		}

		string _relName = "";
		/// <summary>
		/// Returns the name of the relation.
		/// </summary>
		public string RelationName 
		{
			get 
			{
				return _relName;
			}
		}
	}

    /// <summary>
    /// Provides data for the OnCurrentRowChanged event.
    /// </summary>
    public class CurrentRowChangedEventArgs : EventArgs
    {
		/// <exclude />
		public CurrentRowChangedEventArgs(RowChangedTypeEnum changeType, C1DataRow row, int position,
			string tableName, string tableViewName, string dataMember, System.Windows.Forms.CurrencyManager currencyManager) : base()
		{
			_changeType = changeType;
			_row = row;
			_position  = position;
			// Null names become empty strings, so handlers never receive null for these three.
			_tableName = (tableName == null)? "":tableName;
			_tableViewName = (tableViewName == null)? "":tableViewName;
			_dataMember = (dataMember == null)? "":dataMember;
			// The currency manager is stored as given and may be null.
			_currencyManager = currencyManager;
		}

		RowChangedTypeEnum _changeType;
		/// <summary>
		/// Indicates the kind of change that caused the event.
		/// </summary>
		public RowChangedTypeEnum ChangeType 
		{
			get 
			{
				return _changeType;
			}
		}

		C1DataRow _row;
		/// <summary>
		/// The new row to become the current row.
		/// </summary>
		public C1DataRow Row 
		{
			get 
			{
				return _row;
			}
		}

		int _position;
		/// <summary>
		/// The position of the new current row.
		/// </summary>
		public int Position 
		{
			get 
			{
				return _position;
			}
		}

		string _tableName;
		/// <summary>
		/// The name of a table to which the row belongs.
		/// </summary>
		public string TableName 
		{
			get 
			{
				return _tableName;
			}
		}

		string _tableViewName;
		/// <summary>
		/// The name of a tableview to which the row belongs.
		/// </summary>
		public string TableViewName 
		{
			get 
			{
				return _tableViewName;
			}
		}

		string _dataMember;
		/// <summary>
		/// The name of the data member.
		/// </summary>
		public string DataMember 
		{
			get 
			{
				return _dataMember;
			}
		}

		CurrencyManager _currencyManager;
		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.CurrencyManager"/> of the list containing the row.
		/// </summary>
		public CurrencyManager CurrencyManager 
		{
			get 
			{
				return _currencyManager;
			}
		}
    }
}
