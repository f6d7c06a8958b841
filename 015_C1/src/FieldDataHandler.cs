/*
 * Supplies table data to data bindings. DataSetHandler builds one DataTable from the bound data
 * set's query, either by loading an XML file or by filling it through a DbDataAdapter, and sorts
 * its default view using the render area's nested sort expressions. A missing data source, a null
 * command or a failed fill adds a warning to the document and gives back a one-row empty table
 * instead. ChainedDataHandler, which CopyFor creates, reads its master's table and sets its
 * starting position from the master's current position, so nested bindings walk the same rows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Globalization;
using C1.FenleVel;
using C1.FenleVel.DataBinding;
using Strings = C1.FenleVel.Localization.Strings;

#region DataSetHandler
internal class DataSetHandler : DataHandlerBase
{
	private DataTable tableDefinition;

	public DataSetHandler(C1DataBinding owner) : base(owner) {}

	#region Private Methods (4)

	/// <summary>
	/// The single row has no columns, so callers see one row rather than none when loading fails.
	/// </summary>
	private DataTable CreateEmptyTable()
	{
		var result = new DataTable();
		result.Rows.Add(result.NewRow());
		return result;
	}
	private DataTable CreateTable()
	{
		var source = (C1.FenleVel.DataBinding.DataSet)Owner.ResolvedValue;
		DataTable dt = null;
		if (source.Query.DataSource == null)
		{
			Owner.Owner.GetDocument().AddWarning(GenerateErrorEnum.DataBinding, Owner.Owner.GetDocumentLocation(), Strings.DataHandlerDataSetSimple.Errors.DataSourceNotDefined);
			return CreateEmptyTable();
		}

		if (source.Query.DataSource.ConnectionProperties.DataProvider == DataProviderEnum.XmlFile)
		{
			dt = source.Query.LoadXmlTable(Owner.Owner);
			if (dt == null) return CreateEmptyTable();
		}
		else
		{
			DbCommand command = source.Query.CreateCommand();
			if (command == null) return CreateEmptyTable();
			DbDataAdapter da = source.Query.DataSource.ConnectionProperties.CreateDataAdapter(command);
			try
			{
				dt = new DataTable();
				// A positive MaxRecords fills at most that many rows starting from record 0, and a
				// negative value fills all rows. Zero skips Fill entirely, which leaves a table
				// with no columns and no rows.
				if (source.MaxRecords > 0) da.Fill(0, source.MaxRecords, dt);
				else if (source.MaxRecords != 0) da.Fill(dt);
			}
			catch (Exception e)
			{
				// The partly filled table, the adapter and the command are disposed before the
				// warning is recorded and the empty table is returned.
				var currentdt = dt;
				if (currentdt != null) currentdt.Dispose();
				da.Dispose();
				command.Dispose();
				Owner.Owner.GetDocument().AddWarning(GenerateErrorEnum.DataBinding, Owner.Owner.GetDocumentLocation(), string.Format(Strings.DataHandlerDataSet.Errors.FillDataTable, source.Query.CommandText, e.Message));
				return CreateEmptyTable();
			}
		}
		var area = Owner.Owner as RenderArea;
		if (area != null)
		{
			StringBuilder sb = new StringBuilder();
			this.BuildSort(dt, sb, area);
			if (sb.Length > 0)
			{
				// Trims the comma BuildSort appends after each column; for example, "Name
				// DESC,Id," becomes "Name DESC,Id".
				sb.Remove(sb.Length - 1, 1);
				dt.DefaultView.Sort = sb.ToString();
			}
		}
		return dt;
	}

	/// <summary>
	/// Tries an exact, case-insensitive column name match first. Failing that, it picks the column
	/// whose lowercased name appears earliest in the expression as a whole word, not touching
	/// letters or digits. For "[Price] * [Qty]", Price matches at 1 and Qty at 11, so Price wins.
	/// Returns null when no column matches.
	/// </summary>
	private string GetSortColumn(DataTable table, SortExpression sort)
	{
		string expression = sort.Expression.Text;
		if (expression == null || expression.Length <= 0) return null;
		int columnIndex = -1;
		int i;
		// The loop condition stops at the first exact match.
		for(i = 0; i < table.Columns.Count && columnIndex < 0; ++i)
		{
			if (string.Compare(table.Columns[i].ColumnName, expression, true) == 0)
			{
				columnIndex = i;
			}
		}
		if (columnIndex < 0)
		{
			int bestPosition = -1;
			expression = expression.ToLower(CultureInfo.CurrentCulture);
			for(int j = 0; j < table.Columns.Count; ++j)
			{
				string columnName = table.Columns[j].ColumnName.ToLower(CultureInfo.CurrentCulture);
				int position = expression.IndexOf(columnName);
				if (position >= 0)
				{
					if (!(position > 0 && char.IsLetterOrDigit(expression[position - 1])))
					{
						if (!(position + columnName.Length < expression.Length && char.IsLetterOrDigit(expression[position + columnName.Length])))
						{
							if (bestPosition < 0 || position < bestPosition) 
							{ 
								bestPosition = position; 
								columnIndex = j;
							}
						}
					}
				}
			}
		}
		if (columnIndex < 0) return null;
		string result = Utils.IdName((table.Columns[columnIndex].ColumnName));
		if (sort.Direction == SortDirectionEnum.Descending) result += @" DESC";
		return result;
	}
	/// <summary>
	/// Only the first sort expression of each area is used. Recursion goes into the first child
	/// area that defines its own binding, so keys come outer level first. It stops at any area
	/// without defined sorting, even if deeper areas have sorting.
	/// </summary>
	private void BuildSort(DataTable table, StringBuilder sort, RenderArea area)
	{
		if (area.DataBinding.Sorting.Defined)
		{
			string column = this.GetSortColumn(table, area.DataBinding.Sorting.Expressions[0]);
			if (column != null && column.Length > 0)
			{
				sort.Append(column);
				sort.Append(@",");
			}

			if (area.HasChildren)
			{
				foreach(RenderObject child in area.Children)
				{
					var childArea = child as RenderArea;
					if (childArea != null && childArea.DataBindingDefined)
					{
						this.BuildSort(table, sort, childArea);
						break;
					}
				}
			}
		}
	}
	#endregion Private Methods 

	#region Protected Methods (3)

	protected override void InternalPrepareDataEnumeration()
	{
	}
	protected override void InternalBeginDataEnumeration()
	{
		DataTable table = this.TableDefinition;
		if (table != null)
		{
			// The row filter is read again at each enumeration start, while the table itself is
			// built only once.
			table.DefaultView.RowFilter = ((C1.FenleVel.DataBinding.DataSet)Owner.ResolvedValue).RowFilter;
		}

		// Position -1 places the cursor before the first row.
		this.SetPosition(-1);
		base.InternalBeginDataEnumeration();
	}
	protected override void InternalFirst()
	{
		this.SetPosition(-1);
		base.InternalFirst();
	}
	#endregion Protected Methods 

	#region Public Methods (2)
	public override IDataHandler CopyFor(C1DataBinding binding)
	{
		return new ChainedDataHandler(binding, this);
	}
	public override DataTable TableDefinition
	{
		get 
		{
			// The table is created on first access and cached for later calls and for chained
			// handlers.
			if (tableDefinition == null) tableDefinition = this.CreateTable();
			return tableDefinition;
		}
	}
	#endregion Public Methods 
}
#endregion

#region ChainedDataHandler
internal class ChainedDataHandler : DataHandlerBase
{
	private DataHandlerBase masterHandler;

	public ChainedDataHandler(C1DataBinding binding, DataHandlerBase master) : base(binding)
	{
		masterHandler = master;
	}

	#region Public Methods (1) 
	/// <summary>
	/// Chaining an already chained handler makes it the master, so the position follows the
	/// immediate parent.
	/// </summary>
	public override IDataHandler CopyFor(C1DataBinding binding)
	{
		return new ChainedDataHandler(binding, this);
	}
	#endregion Public Methods 

	#region Protected Methods (2) 
	protected override void InternalBeginDataEnumeration()
	{
		// When the master is at position p >= 0, this gives p - 1, so the handler starts just
		// before the master's current row. A negative master position is copied unchanged.
		this.SetPosition(this.MasterHandler.Position < 0 ? this.MasterHandler.Position : this.MasterHandler.Position - 1);
		base.InternalBeginDataEnumeration();
	}
	protected override void InternalFirst()
	{
		this.SetPosition(this.MasterHandler.Position < 0 ? this.MasterHandler.Position : this.MasterHandler.Position - 1);
		base.InternalFirst();
	}
	#endregion Protected Methods 

	#region Public properties (2)
	public override DataHandlerBase MasterHandler
	{
		get { return masterHandler; }
	}
	public override DataTable TableDefinition
	{
		// The whole chain shares one DataTable and its DefaultView, including the row filter and
		// the sort.
		get { return masterHandler.TableDefinition; }
	}
	#endregion Public properties 
}
#endregion
