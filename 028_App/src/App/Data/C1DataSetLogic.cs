using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;

namespace C1.Data {
	/// <summary>
	/// The <see cref="C1DataSetLogic"/> class is handling disconnected updates, 
	/// effectively reading data into the <see cref="C1DataSet"/>, capturing user
	/// changes in the <see cref="C1DataSet"/> and then committing all updates to the database. 
	/// </summary>
	[ToolboxBitmap(typeof(C1DataSetLogic), "C1DataSetLogic.png")]
	public class C1DataSetLogic : BaseLogic
	{
		/// <summary>
		/// Fired before generating the SQL SELECT statement for fetching a table view from the database.
		/// </summary>
		[C1.Util.Localization.LocalizedCategory("Fill"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.BeforeGenerateSql", "Fired before generating the SQL SELECT statement for fetching a table view from the database.")]
		public event GenerateSqlEventHandler BeforeGenerateSql;
        /// <summary>
        /// Fired after C1DataObjects has generated the SQL SELECT statement for fetching a table view from the database.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Fill"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.AfterGenerateSql", "Fired after C1DataObjects has generated the SQL SELECT statement for fetching a table view from the database.")]
		public event GenerateSqlEventHandler AfterGenerateSql;
        /// <summary>
        /// Fired before a table view is fetched from the database.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Fill"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.BeforeFetch", "Fired before a table view is fetched from the database.")]
        public event FetchEventHandler BeforeFetch;
        /// <summary>
        /// Fired after a table view has been fetched from the database.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Fill"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.AfterFetch", "Fired after a table view has been fetched from the database.")]
        public event FetchEventHandler AfterFetch;
        /// <summary>
        /// Fired before all changes in the data set are updated to the database.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Update"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.BeforeUpdate", "Fired before all changes in the data set are updated to the database.")]
        public event DataSetEventHandler BeforeUpdate;
        /// <summary>
        /// Fired after all changes in the data set have been updated to the database.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Update"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.AfterUpdate", "Fired after all changes in the data set have been updated to the database.")]
        public event DataSetEventHandler AfterUpdate;
        /// <summary>
        /// Used to programmatically specify the list of child rows for a relation.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Misc"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.GetChildRows", "Used to programmatically specify the list of child rows for a relation.")]
        public event GetListEventHandler GetChildRows;
        /// <summary>
        /// Used to programmatically specify the parent row for a relation.
        /// </summary>
        [C1.Util.Localization.LocalizedCategory("Misc"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.GetParenRow", "Used to programmatically specify the parent row for a relation.")]
        public event GetListEventHandler GetParentRow;

        /// <summary>
		/// Creates and initializes a new instance of the <see cref="C1DataSetLogic"/> component.
		/// </summary>
		public C1DataSetLogic()
		{
		}


		internal protected override string StandardName()
		{
			// The name is the data set prefix followed by DataSetDef; with an empty definition
			// only the prefix remains.
			return Messages.DataSetPrefix+_diagramName;
		}

		/// <summary>
		/// Returns or sets the name of the data set represented by this component.
		/// </summary>
		[C1.Util.Localization.LocalizedCategory("Schema"), C1.Util.Localization.LocalizedDescription("C1DataSetLogic.DataSetDef", "Returns or sets the name of the data set represented by this component."), Editor("C1.Data.Design.DiagramNameEditor, C1.Data.Design.2", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataSetDef 
		{
			get
			{
				return _diagramName;
			}
			set
			{
				_diagramName = value;
			}
		}		
		string _diagramName="";
	
		/// <summary>
		/// Handlers may replace the command and the SQL and change the status; all three are copied
		/// back only when a handler is attached, otherwise the inputs pass through unchanged.
		/// </summary>
		internal DataSetEventStatusEnum RaiseBeforeGenerateSql(C1.Data.SchemaObjects.TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, ref object command, ref string sql)
		{
			if (BeforeGenerateSql != null) 
			{
				GenerateSqlEventArgs args = new GenerateSqlEventArgs(tableView, filter, status, command, sql);
				BeforeGenerateSql(tableView, args);
				command = args.Command;
				sql = args.Sql;
				return args.Status;
			}
			return status;
		}

		/// <summary>
		/// The status a handler sets on the arguments is returned, and Continue is returned when
		/// no handler is attached.
		/// </summary>
		internal DataSetEventStatusEnum RaiseAfterGenerateSql(C1.Data.SchemaObjects.TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, ref object command, ref string sql, string clauseFields, string clauseFrom, string clauseWhere, string clauseOrderBy)
		{
			if (AfterGenerateSql != null) 
			{
				GenerateSqlEventArgs args = new GenerateSqlEventArgs(tableView, filter, status, command, sql, clauseFields, clauseFrom, clauseWhere, clauseOrderBy);
				AfterGenerateSql(tableView, args);
				command = args.Command;
				sql = args.Sql;
				// The status the handler sets on args is returned.
				return args.Status;
			}
			return DataSetEventStatusEnum.Continue;
		}

		/// <summary>
		/// A handler may supply its own reader and change the status; both flow back to the caller.
		/// </summary>
		internal DataSetEventStatusEnum RaiseBeforeFetch(C1.Data.InternalImpl.DiagramSession diagramSession, C1.Data.SchemaObjects.TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql, ref IDataReader reader)
		{
			if (BeforeFetch != null) 
			{
				FetchEventArgs args = new FetchEventArgs(diagramSession, tableView, filter, status, command, sql, reader);
				BeforeFetch(tableView, args);
				reader = args.Reader;
				status = args.Status;
			}						
			return status;
		}

		/// <summary>
		/// The reader is passed in by value, so a handler's replacement reader is not returned;
		/// only the status is.
		/// </summary>
		internal DataSetEventStatusEnum RaiseAfterFetch(C1.Data.InternalImpl.DiagramSession diagramSession, C1.Data.SchemaObjects.TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql, IDataReader reader)
		{
			if (AfterFetch != null) 
			{
				FetchEventArgs args = new FetchEventArgs(diagramSession, tableView, filter, status, command, sql, reader);
				AfterFetch(tableView, args);
				return args.Status;
			}						
			// With no handler, Continue is returned rather than the status passed in.
			return DataSetEventStatusEnum.Continue;
		}

		/// <summary>
		/// The arguments always start at Continue with no error, and whatever the handler sets on
		/// Error is written to the caller's error, null included.
		/// </summary>
		internal DataSetEventStatusEnum RaiseBeforeUpdate(C1.Data.InternalImpl.DiagramSession diagramSession, ref Exception error)
		{
			if (BeforeUpdate !=null) 
			{
				DataSetEventArgs args = new DataSetEventArgs(diagramSession, DataSetEventStatusEnum.Continue, null);
				// The sender is the session's data set, not this component.
				BeforeUpdate(diagramSession.DataSet, args);
				error = args.Error;
				return args.Status;
			}
			return DataSetEventStatusEnum.Continue;
		}

		/// <summary>
		/// Without a handler the incoming status is returned unchanged.
		/// </summary>
		internal DataSetEventStatusEnum RaiseAfterUpdate(C1.Data.InternalImpl.DiagramSession diagramSession, DataSetEventStatusEnum status, Exception error)
		{
			if (AfterUpdate != null) 
			{
				DataSetEventArgs args = new DataSetEventArgs(diagramSession, status, error);
				AfterUpdate(diagramSession.DataSet, args);
				return args.Status;
			}
			return status;
		}

		/// <summary>
		/// The caller's list is passed in and the handler may fill it or replace it; result is
		/// overwritten with args.List, which may be null if a handler sets it so.
		/// </summary>
		internal void RaiseGetChildRows(C1DataRow row, string relName, ref ArrayList result)
		{
			if (GetChildRows != null) 
			{
				GetListEventArgs args = new GetListEventArgs(result, row, relName);
				GetChildRows(this, args);
				result = args.List;
			}
		}

		/// <summary>
		/// Returns null when no handler is attached or the handler leaves the list empty; only the
		/// first entry is used, any further entries are ignored.
		/// </summary>
		internal C1DataRow RaiseGetParentRow(C1DataRow row, string relName)
		{
			C1DataRow rowResult = null;
			if (GetParentRow != null) 
			{
				// The list is read from this local reference, so a handler that assigns a new list
				// to args.List instead of filling this one produces no parent row.
				ArrayList list = new ArrayList();
				GetListEventArgs args = new GetListEventArgs(list, row, relName);
				GetParentRow(this, args);
				// check that parent rows are actually what we expect them to be:
				if (list.Count > 0) 
				{
					// A first entry that is not a C1DataRow, null included, raises an error naming
					// the row's table.
					rowResult = list[0] as C1DataRow;
					if (rowResult == null)
						throw new C1DataException(Messages.GetParentRowInvalidError, row.DataTable);
				}
			}
			return rowResult;
		}
	}
}
