using System;
using System.Collections;
using System.Data;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// Reads a table view's rows from the database into its rowset through a cursor, a query
	/// builder (ReaderFetcher) over the view: FetchRows builds the cursor, OpenCursor runs it,
	/// MoveCursor steps it, ReadRow turns its current row into a rowset row. Composite views
	/// (RelationChain, ChainLink) override these steps. Written from its callers and subclasses
	/// (DiagramLoader.FetchRowset, QueryBuilderBase, SelectStatementBuilder, ReaderFetcher,
	/// RelationChain, ChainLink, RelationNode); no part declares it.
	/// </summary>
	internal abstract class VirtualFetcher
	{
		protected DiagramSession session;
		protected TableView tableView;
		protected RowsetBase rowset;
		protected Connection connection;
		protected QueryBuilderBase cursor;
		// While set, ReadRow collects the values of the rows instead of adding them.
		protected ArrayList collectedRows;
		protected ArrayList collectedRowArrays = new ArrayList();

		internal VirtualFetcher(DiagramSession session, TableView tableView, RowsetBase rowset, Connection connection)
		{
			this.session = session;
			this.tableView = tableView;
			this.rowset = rowset;
			this.connection = connection;
		}

		internal DiagramSession Session
		{
			get { return session; }
		}

		internal TableView TableView
		{
			get { return tableView; }
		}

		internal RowsetBase Rowset
		{
			get { return rowset; }
		}

		internal Connection Connection
		{
			get { return connection; }
		}

		internal QueryBuilderBase Cursor
		{
			get { return cursor; }
		}

		/// <summary>
		/// Builds the cursor: a select of the view's table, filtered by the conditions, from row
		/// start on and at most length rows (0: all).
		/// </summary>
		internal virtual void FetchRows(FilterConditions filterConditions, VirtualFetchInfo virtualFetchInfo, int start, int length)
		{
			SelectStatementBuilder builder = new TableDataReader(this, null, filterConditions, virtualFetchInfo, start, length);
			builder.AddJoinedView(tableView, null, null);
			cursor = builder;
		}

		/// <summary>
		/// Builds the cursor's statement and runs it; the first row is read ahead.
		/// </summary>
		internal virtual void OpenCursor()
		{
			cursor.Initialize();
			cursor.IsReady();
		}

		internal virtual void CloseCursor()
		{
			if (cursor != null)
				cursor.Reset();
		}

		/// <summary>
		/// Moves to the next row; force returns the row read ahead by OpenCursor.
		/// </summary>
		internal virtual bool MoveCursor(bool force)
		{
			return cursor.ShouldApply(force);
		}

		/// <summary>
		/// Adds (or finds) the cursor's current row in the rowset and returns its row number.
		/// </summary>
		internal abstract int ReadRow(QueryBuilderBase source, bool isUpdateEvent);

		/// <summary>
		/// Adds rows collected before (value arrays) to the rowset.
		/// </summary>
		internal virtual void ApplyRows(IList pendingOperationInfo, bool isDelete)
		{
			foreach (object[] values in pendingOperationInfo)
			{
				DataItem item = rowset.AddRow(values);
				if (!isDelete)
					item.StorageRow.IncrementRefCount();
			}
		}

		/// <summary>
		/// Keeps the values of the cursor's current row.
		/// </summary>
		internal virtual void CopyCurrentValues(QueryBuilderBase source)
		{
			object[] values = new object[source.RowCount];
			for (int i = 0; i < values.Length; i++)
				values[i] = source.GetValueAt(i);
			collectedRowArrays.Add(values);
		}

		/// <summary>
		/// Reads the rows of the open cursor into the rowset; returns how many were read.
		/// </summary>
		internal virtual int FetchSegment(FilterConditions filterConditions, VirtualFetchInfo virtualFetchInfo, int start, int length, DateTime startTime)
		{
			int count = 0;
			bool first = true;
			while ((length == 0 || count < length) && MoveCursor(first))
			{
				first = false;
				ReadRow(cursor, false);
				count++;
			}
			return count;
		}

		/// <summary>
		/// Fetches the rows of the view (a segment of SegmentSize rows for a virtual fetch).
		/// </summary>
		internal void FetchWindow(FilterConditions filterConditions, ref VirtualFetchInfo virtualFetchInfo, DateTime startTime)
		{
			int length = virtualFetchInfo == null ? 0 : virtualFetchInfo.SegmentSize;
			FetchRows(filterConditions, virtualFetchInfo, 0, length);
			OpenCursor();
			try
			{
				FetchSegment(filterConditions, virtualFetchInfo, 0, length, startTime);
			}
			finally
			{
				CloseCursor();
			}
		}
	}

	/// <summary>
	/// Fetcher of a simple table view: each cursor row goes to the table's entity rowset (through
	/// a SimpleTableFetcher) and the view's rowset gets a row pointing at it in its key column.
	/// Written from its callers (DiagramLoader, RelationNode); no part declares it.
	/// </summary>
	internal class ComplexTableFetcher : VirtualFetcher
	{
		protected IndexedRowBinding keyColumn;
		protected SimpleTableFetcher simpleFetcher;

		internal ComplexTableFetcher(DiagramSession session, TableView tableView, RowsetBase rowset, Connection connection, IndexedRowBinding link)
			: base(session, tableView, rowset, connection)
		{
			keyColumn = link;
			simpleFetcher = new SimpleTableFetcher(session, tableView, (SimpleTable)tableView.Table, (SimpleEntityRowset)link.Target(), connection);
		}

		internal override int ReadRow(QueryBuilderBase source, bool isUpdateEvent)
		{
			int entityRow = simpleFetcher.ReadRow(source, isUpdateEvent);
			object[] values = new object[rowset.GetStorage().Columns.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = DBNull.Value;
			values[keyColumn.KeyColumn()] = entityRow;
			DataItem item = rowset.AddRow(values);
			if (!isUpdateEvent)
				item.StorageRow.IncrementRefCount();
			return item.RowNo;
		}
	}

	/// <summary>
	/// Reads the columns of one table from the cursor into the table's entity rowset; a row whose
	/// key is there already is not added again. Written from its callers (DiagramLoader,
	/// ComplexTableFetcher, RelationNode); no part declares it.
	/// </summary>
	internal class SimpleTableFetcher : VirtualFetcher
	{
		private SimpleTable table;
		private bool hasCurrentRow;

		internal SimpleTableFetcher(DiagramSession session, TableView tableView, SimpleTable table, SimpleEntityRowset rowset, Connection connection)
			: base(session, tableView, rowset, connection)
		{
			this.table = table;
		}

		/// <summary>
		/// False when the last row read had no key values (an outer join found no row).
		/// </summary>
		internal bool HasCurrentRow
		{
			get { return hasCurrentRow; }
		}

		internal override int ReadRow(QueryBuilderBase source, bool isUpdateEvent)
		{
			DataTable storage = rowset.GetStorage();
			object[] values = new object[storage.Columns.Count];
			for (int i = 0; i < values.Length; i++)
				values[i] = DBNull.Value;
			ArrayList keyValues = new ArrayList();
			bool keyIsNull = true;
			TableSource view = source.FindView(tableView);
			foreach (JoinField column in view.Fields)
			{
				int ordinal = storage.Columns.IndexOf(column.Field.Name);
				if (ordinal == -1)
					continue;
				object value = source.GetFieldValue(column);
				values[ordinal] = value;
				if (column.Field.PrimaryKey)
				{
					keyValues.Add(value);
					if (value != null && value != DBNull.Value)
						keyIsNull = false;
				}
			}
			hasCurrentRow = keyValues.Count == 0 || !keyIsNull;
			if (!hasCurrentRow)
				return -1;
			if (keyValues.Count != 0)
			{
				int existing = rowset.IndexOfValues(keyValues.ToArray());
				if (existing != -1)
					return existing;
			}
			DataItem item = rowset.AddRow(values);
			if (!isUpdateEvent)
				item.StorageRow.IncrementRefCount();
			return item.RowNo;
		}
	}
}
