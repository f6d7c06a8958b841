using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Data;

using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data
{
	/// <summary>
	/// Defines the layout of an entire data structure within a data source.
	/// </summary>
	/// <remarks>
	/// <para>A schema definition typically contains several <see cref="C1TableLogic"/> components.
	/// The schema definition is represented at run-time by a <see cref="C1DataSet"/> that contains <see cref="C1DataTable"/>'s.</para>
	/// <para>This component does not actually fetch or store any data <i>per se</i>. Instead it specifies how to do that.</para>
	/// </remarks>
	[ToolboxBitmap(typeof(C1DataSetLogic), "C1DataSetLogic.png")]
	public class C1DataSetLogic : BaseLogic
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1DataSetLogic"/> class.
		/// </summary>
		public C1DataSetLogic() { }

		/// <summary>
		/// Returns or sets the name of the data set represented by this component.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.DataSetDef", "Returns or sets the name of the data set represented by this component.")]
		[Editor("C1.Data.Design.DiagramNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
		[LocalizedCategory("Schema")]
		public string DataSetDef
		{
			get { return _dataSetDef; }
			set { _dataSetDef = value; }
		}

		/// <summary>
		/// Fired before generating the SQL SELECT statement for fetching a table view from the database.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.BeforeGenerateSql", "Fired before generating the SQL SELECT statement for fetching a table view from the database.")]
		[LocalizedCategory("Fill")]
		public event GenerateSqlEventHandler BeforeGenerateSql;

		/// <summary>
		/// Fired after C1DataObjects has generated the SQL SELECT statement for fetching a table view from the database.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.AfterGenerateSql", "Fired after C1DataObjects has generated the SQL SELECT statement for fetching a table view from the database.")]
		[LocalizedCategory("Fill")]
		public event GenerateSqlEventHandler AfterGenerateSql;

		/// <summary>
		/// Fired before a table view is fetched from the database.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.BeforeFetch", "Fired before a table view is fetched from the database.")]
		[LocalizedCategory("Fill")]
		public event FetchEventHandler BeforeFetch;

		/// <summary>
		/// Fired after a table view has been fetched from the database.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.AfterFetch", "Fired after a table view has been fetched from the database.")]
		[LocalizedCategory("Fill")]
		public event FetchEventHandler AfterFetch;

		/// <summary>
		/// Fired before all changes in the data set are updated to the database.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.BeforeUpdate", "Fired before all changes in the data set are updated to the database.")]
		[LocalizedCategory("Update")]
		public event DataSetEventHandler BeforeUpdate;

		/// <summary>
		/// Fired after all changes in the data set have been updated to the database.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.AfterUpdate", "Fired after all changes in the data set have been updated to the database.")]
		[LocalizedCategory("Update")]
		public event DataSetEventHandler AfterUpdate;

		/// <summary>
		/// Used to programmatically specify the list of child rows for a relation.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.GetChildRows", "Used to programmatically specify the list of child rows for a relation.")]
		[LocalizedCategory("Misc")]
		public event GetListEventHandler GetChildRows;

		/// <summary>
		/// Used to programmatically specify the parent row for a relation.
		/// </summary>
		[LocalizedDescription("C1DataSetLogic.GetParenRow", "Used to programmatically specify the parent row for a relation.")]
		[LocalizedCategory("Misc")]
		public event GetListEventHandler GetParentRow;

		internal DataSetEventStatusEnum RaiseBeforeGenerateSql(TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, ref object command, ref string sql)
		{
			// With no handler attached, the caller's status, command and sql pass through
			// unchanged.
			if (this.BeforeGenerateSql != null)
			{
				GenerateSqlEventArgs eh = new GenerateSqlEventArgs(tableView, filter, status, command, sql);
				this.BeforeGenerateSql(tableView, eh);
				// Handlers may replace the command and the SQL text, so both are copied back
				// through the ref parameters before the status is returned.
				command = eh.Command;
				sql = eh.Sql;
				return eh.Status;
			}
			return status;
		}

		/// <summary>
		/// This returns the status left by handlers when any are attached, and Continue when
		/// none are.
		/// </summary>
		internal DataSetEventStatusEnum RaiseAfterGenerateSql(TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, ref object command, ref string sql, string clauseFields, string clauseFrom, string clauseWhere, string clauseOrderBy)
		{
			if (this.AfterGenerateSql != null)
			{
				// The four clause strings are passed to handlers for reading only; only Command
				// and Sql changes reach the caller.
				GenerateSqlEventArgs eh = new GenerateSqlEventArgs(tableView, filter, status, command, sql, clauseFields, clauseFrom, clauseWhere, clauseOrderBy);
				this.AfterGenerateSql(tableView, eh);
				command = eh.Command;
				sql = eh.Sql;
				return eh.Status;
			}
			return DataSetEventStatusEnum.Continue;
		}

		internal DataSetEventStatusEnum RaiseBeforeFetch(DiagramSession ds, TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql, ref IDataReader reader)
		{
			if (this.BeforeFetch != null)
			{
				FetchEventArgs eh = new FetchEventArgs(ds, tableView, filter, status, command, sql, reader);
				this.BeforeFetch(tableView, eh);
				// A handler may supply its own reader, which replaces the caller's reader through
				// the ref parameter.
				reader = eh.Reader;
				return eh.Status;
			}
			return status;
		}

		/// <summary>
		/// The reader is passed by value here, so a reader set by an AfterFetch handler does not
		/// reach the caller.
		/// </summary>
		internal DataSetEventStatusEnum RaiseAfterFetch(DiagramSession ds, TableView tableView, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql, IDataReader reader)
		{
			if (this.AfterFetch != null)
			{
				FetchEventArgs eh = new FetchEventArgs(ds, tableView, filter, status, command, sql, reader);
				this.AfterFetch(tableView, eh);
				return eh.Status;
			}
			// With no handler attached, Continue is returned whatever status came in.
			return DataSetEventStatusEnum.Continue;
		}

		internal DataSetEventStatusEnum RaiseBeforeUpdate(DiagramSession ds, ref Exception error)
		{
			if (this.BeforeUpdate != null)
			{
				// Handlers always start from Continue with no error, whatever state the session is
				// in.
				DataSetEventArgs eh = new DataSetEventArgs(ds, DataSetEventStatusEnum.Continue, null);
				this.BeforeUpdate(ds.DataSet, eh);
				// The error set by a handler is copied back to the caller, so a handler can report
				// a failure without throwing.
				error = eh.Error;
				return eh.Status;
			}
			return DataSetEventStatusEnum.Continue;
		}

		internal DataSetEventStatusEnum RaiseAfterUpdate(DiagramSession ds, DataSetEventStatusEnum status, Exception error)
		{
			// With no handler attached, the incoming status is returned unchanged.
			if (this.AfterUpdate != null)
			{
				DataSetEventArgs eh = new DataSetEventArgs(ds, status, error);
				this.AfterUpdate(ds.DataSet, eh);
				return eh.Status;
			}
			return status;
		}

		internal void RaiseGetChildRows(C1DataRow row, string relDef, ref ArrayList list)
		{
			if (this.GetChildRows != null)
			{
				// Handlers receive the caller's list and may fill it or replace it; the
				// replacement is copied back through the ref parameter.
				GetListEventArgs gh = new GetListEventArgs(list, row, relDef);
				this.GetChildRows(this, gh);
				list = gh.List;
			}
		}

		/// <summary>
		/// Returns null when no handler is attached or when a handler adds nothing to the list.
		/// </summary>
		internal C1DataRow RaiseGetParentRow(C1DataRow row, string relDef)
		{
			C1DataRow parentRow = null;
			if (this.GetParentRow != null)
			{
				System.Collections.ArrayList lst = new System.Collections.ArrayList();
				GetListEventArgs gh = new GetListEventArgs(lst, row, relDef);
				// Only the list created here is read afterwards, so a handler that assigns a new
				// List instead of adding to this one has its answer ignored.
				this.GetParentRow(this, gh);
				if (lst.Count > 0)
				{
					// Only the first entry counts. If it is not a C1DataRow, an exception is
					// thrown and does not fall back to null.
					parentRow = lst[0] as C1DataRow;
					if (parentRow == null)
						throw new C1DataException(ResourceStrings.GetParentRowInvalidObjectMessage, row.DataTable);
				}
			}
			return parentRow;
		}

		protected internal override string StandardName()
		{
			// With the default empty data-set name this returns the prefix alone.
			return ResourceStrings.DataSetPrefix + _dataSetDef;
		}

		private string _dataSetDef = "";
	}
}
