using System;
using System.ComponentModel;
using System.Data;
using C1.Data.InternalImpl;

namespace C1.Data
{
	/// <summary>
	/// Indicates the data required for the BeforeFetch and AfterFetch events.
	/// </summary>
	public class FetchEventArgs :  EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FetchEventArgs(DiagramSession diagramSession, C1.Data.SchemaObjects.TableView diagEntity, FilterConditions filter, DataSetEventStatusEnum status, 
			object command, string sql, IDataReader reader)
		{			
			// The session is kept only to build the Tables and TableViews collections on demand.
			_diagramSession = diagramSession;
			_diagramEntity = diagEntity;
			_filter = filter;
			_commandOle = command;
			_sql = sql;
			_reader = reader;			
			_status = status;
		}		

		DiagramSession _diagramSession;

		C1.Data.SchemaObjects.TableView _diagramEntity;
		///<summary>
		///The entity description of C1DataSet to populate.
		///</summary>
		public C1.Data.SchemaObjects.TableView TableView 
		{
			get 
			{ 
				return _diagramEntity;
			}
		}		

		FilterConditions _filter;
		/// <summary>
		/// The row filter and ordering used to populate the C1DataSet.
		/// </summary>
		public FilterConditions Filter
		{
			get 
			{
				return _filter;
			}
		}

		object _commandOle;
        /// <summary>
        /// The data command used to extract the contents of the table or view.
        /// </summary>
        public  object Command
		{
			// Command and Sql are read only here, since by fetch time the query is fixed.
			get 
			{
				return _commandOle;
			}
		}

		string _sql = "";
        /// <summary>
        /// The SQL string based on which the result set will be populated.
        /// </summary>
		public string Sql
		{
			get 
			{
				return _sql;
			}
		}

		IDataReader _reader;
		/// <summary>
		/// The IDataReader containing the resultset to populate the entity.
		/// </summary>
		public IDataReader Reader
		{
			get 
			{
				return _reader;
			}
			// A handler in BeforeFetch may supply its own reader, which the caller then uses.
			set 
			{
				_reader = value;
			}
		}

		DataSetEventStatusEnum _status;
		/// <summary>
		/// The status of the fetch operation.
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

		C1DataTableCollection _tables;
		/// <exclude />
		public C1DataTableCollection Tables 
		{
			get 
			{
				// Built on first access and reused; the false and true arguments select the table
				// and table view collections.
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
				if (_tableViews == null)
					_tableViews = new C1DataTableCollection(_diagramSession, true);
				return _tableViews;
			}
		}
	}
}
