using System;
using System.ComponentModel;
using C1.Data.InternalImpl;

namespace C1.Data
{

	/// <summary>
	/// Provides data for the BeforeUpdate and AfterUpdate events.
	/// </summary>
	public class DataSetEventArgs : EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetEventArgs(C1DataSet dataSet, 
			DataSetEventStatusEnum status, Exception exception)
		{
			_dataSet = dataSet;
			_status = status;
			_error = exception;
		}

		private C1DataSet _dataSet;
		/// <summary>
		/// Set only by the session overload; the data set overload leaves it null.
		/// </summary>
		private DiagramSession _diagramSession;
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetEventArgs(DiagramSession diagramSession, DataSetEventStatusEnum status, Exception exception)
		{
			_diagramSession = diagramSession;
			// The data set is taken from the session at construction, so a null session throws
			// here.
			_dataSet = _diagramSession.DataSet;
			_status = status;
			_error = exception;
		}

		/// <summary>
		/// The C1DataSet involved in the operation.
		/// </summary>
		public C1DataSet DataSet 
		{
			get 
			{
				return _dataSet;
			}
		}

		DataSetEventStatusEnum _status;
		/// <summary>
		/// The status of the operation.
		/// </summary>
		public DataSetEventStatusEnum Status 
		{
			get 
			{
				return _status;
			}
			set
			{
				_status = value;
			}
		}
        
		Exception _error;
		/// <summary>
		/// The error that have occurred while updating the database.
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

		C1DataTableCollection _tables;
		/// <exclude />
		public C1DataTableCollection Tables 
		{
			get 
			{
				// When a data set is present its own tables are returned and the session is not
				// used.
				if (_dataSet != null)
					return _dataSet.Tables;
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
				// Same preference as Tables: the data set's collection first, otherwise a cached
				// one built from the session.
				if (_dataSet != null)
					return _dataSet.TableViews;
				if (_tableViews == null)
					_tableViews = new C1DataTableCollection(_diagramSession, true);
				return _tableViews;
			}
		}
	}

}
