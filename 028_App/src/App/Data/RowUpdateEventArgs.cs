using System;
using System.ComponentModel;
using C1.Data.InternalImpl;

namespace C1.Data
{
    /// <summary>
    /// Provides data for the BeforeUpdate and AfterUpdate events.
    /// </summary>
	public class RowUpdateEventArgs : EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowUpdateEventArgs(DiagramSession diagramSession, C1DataRow row, RowEventStatusEnum status, 
			Exception exception, SqlResultStatusEnum sqlStatus, object insertCommand, object deleteCommand, object updateCommand,
			object selectCommand)
		{
			// The commands are held as object and may be replaced by handlers before the row is
			// written.
			_diagramSession = diagramSession;
			_row = row;
			_status = status;
			_error = exception;
			_sqlStatus = sqlStatus;
			_insertCommand = insertCommand;
			_deleteCommand = deleteCommand;
			_updateCommand = updateCommand;
			_selectCommand = selectCommand;
		}

		DiagramSession _diagramSession;

		C1DataTableCollection _tables;
		/// <exclude />		
		public C1DataTableCollection Tables 
		{
			get 
			{
				// Built lazily from the session on first access and cached afterwards.
				if (_tables == null)
					_tables = new C1DataTableCollection(_diagramSession, false);
				return _tables;
			}
		}
		
		C1DataTableCollection _tableViews;
		/// <exclude />
		public C1DataTableCollection TableViews 
		{
			get 
			{
				// The same lazy pattern as Tables, passing true to get the table view collection.
				if (_tableViews == null)
					_tableViews = new C1DataTableCollection(_diagramSession, true);
				return _tableViews;
			}
		}
		
		C1DataRow _row;
		/// <summary>
		/// The row being updated.
		/// </summary>
		public C1DataRow Row
		{
			get 
			{
				return _row;
			}
		}
		
		RowEventStatusEnum _status;
		/// <summary>
		/// The status of the operation being performed.
		/// </summary>
		public RowEventStatusEnum Status 
		{
			get 
			{
				return _status;
			}
			// Handlers may change the status, the error and the SQL result status.
			set
			{
				_status = value;
			}
		}

		Exception _error;
		/// <summary>
		/// The error that occurred while updating the row.
		/// </summary>
		public Exception Error 
		{
			get 
			{
				return _error;
			}
			set 
			{
				_error = value;
			}
		}

		SqlResultStatusEnum _sqlStatus;
		/// <summary>
		/// The status of the Update
		/// </summary>
		public SqlResultStatusEnum SqlStatus 
		{
			get 
			{
				return _sqlStatus;
			}
			set 
			{
				_sqlStatus = value;
			}
		}

		object _insertCommand;
		/// <summary>
		/// The command used to insert the row.
		/// </summary>
		public object InsertCommand 
		{
			get 
			{
				return _insertCommand;
			}
			// Replacing a command here affects only this row's update.
			set 
			{
				_insertCommand = value;
			}
		}

		object _deleteCommand;
		/// <summary>
		/// The command used to delete the row.
		/// </summary>
		public object DeleteCommand 
		{
			get 
			{
				return _deleteCommand;
			}
			set 
			{
				_deleteCommand = value;
			}
		}

		object _updateCommand;
		/// <summary>
		/// The command used to update the row.
		/// </summary>
		public object UpdateCommand 
		{
			get 
			{
				return _updateCommand;
			}			
			set 
			{
				_updateCommand = value;
			}
		}

		object _selectCommand;
		/// <summary>
		/// The command used to query the row.
		/// </summary>
		public object SelectCommand
		{
			get 
			{
				return _selectCommand;
			}			
			set 
			{
				_selectCommand = value;
			}
		}
	}
}
