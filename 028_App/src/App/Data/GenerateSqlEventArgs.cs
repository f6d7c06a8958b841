using System;
using System.ComponentModel;
using C1.Data.SchemaObjects;

namespace C1.Data
{

	/// <summary>
	/// Indicates the data required for the BeforeGenerateSql and AfterGenerateSql events.
	/// </summary>
	public class GenerateSqlEventArgs :  EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GenerateSqlEventArgs(TableView diagEntity, FilterConditions filter, 
			DataSetEventStatusEnum status, object command, string sql)
		{
			// The clause fields keep their empty defaults with this overload, so the Clause
			// properties read empty before generation.
			_tableView = diagEntity;
			_filter = filter;
			_commandOle = command;
			_sql = sql;
			_status = status;
		}
        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
		public GenerateSqlEventArgs(TableView diagEntity, FilterConditions filter, 
			DataSetEventStatusEnum status, object command, string sql, 
			string clauseFields, string clauseFrom, string clauseWhere, string clauseOrderBy)
		{
			// This overload is used after generation, so handlers can see the separate clauses
			// next to the full SQL.
			_tableView = diagEntity;
			_filter = filter;
			_commandOle = command;
			_sql = sql;
			_clauseFields = clauseFields;
			_clauseFrom = clauseFrom;
			_clauseWhere = clauseWhere;
			_clauseOrderBy = clauseOrderBy;
			_status = status;
		}

		
		TableView _tableView;
		///<summary>
		///The entity of C1DataSet to populate.
		///</summary>
		public virtual TableView TableView 
		{
			get 
			{
				return _tableView;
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
        /// The data command based on which the result set will be populated.
        /// </summary>
		public object Command
		{
			get 
			{
				return _commandOle;
			}
			// Handlers may replace the command; RaiseBeforeGenerateSql and RaiseAfterGenerateSql
			// copy it back to the caller.
			set 
			{
				_commandOle  = value;
			}
		}

		string _sql = "";
        /// <summary>
        /// The SQL string based on which the result set for a view will be populated.
        /// </summary>
		public string Sql
		{
			get 
			{
				return _sql;
			}
			// Handlers may rewrite the SQL; both generate events copy it back to the caller.
			set 
			{
				_sql  = value;
			}
		}

        /// <summary>
        /// The clauses are read only; changing them has no effect, only Sql and Command are
        /// returned.
        /// </summary>
        string _clauseFields = "";
        /// <summary>
        /// The default query SELECT clause.
        /// </summary>
        public string ClauseSelect
        {
            get
            {
                return _clauseFields;
            }
        }

        string _clauseFrom = "";
        /// <summary>
        /// The default query FROM clause.
        /// </summary>
        public string ClauseFrom
        {
            get
            {
                return _clauseFrom;
            }
        }

        string _clauseWhere = "";
        /// <summary>
        /// The default query WHERE clause.
        /// </summary>
        public string ClauseWhere
        {
            get
            {
                return _clauseWhere;
            }
        }

        string _clauseOrderBy = "";
        /// <summary>
        /// The default query ORDER BY clause.
        /// </summary>
        public string ClauseOrderBy
        {
            get
            {
                return _clauseOrderBy;
            }
        }

		DataSetEventStatusEnum _status;
		/// <summary>
		/// The status of the operation.
		/// </summary>
		public DataSetEventStatusEnum Status 
		{
			// Only the before event returns this value; after generation the caller's own status
			// is kept.
			get 
			{
				return _status;
			}
			set
			{
				_status = value;
			}
		}		
	}

}
