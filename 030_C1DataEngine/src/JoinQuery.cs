/*
 * Extends a query with a join. After the base columns are produced, a linked inner query is
 * executed and matched to the outer key columns. The result is rebuilt as the join column,
 * followed by every outer column and every non-key inner column, each projected under this query's
 * name. JoinLink carries the inner query and the paired key column names.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
	internal class JoinQuery : BaseQuery
	{
		private JoinLink _link;

		public JoinQuery(Table table)
			: base(table)
		{
		}

		public JoinQuery(BaseQuery previous)
			: base(previous)
		{
		}

		public JoinQuery(Table table, string name)
			: base(table, name)
		{
		}

		public JoinQuery(BaseQuery previous, string name)
			: base(previous, name)
		{
		}

		public override Column[] Execute()
		{
			_columns = new List<Column>(base.Execute());

			ExecuteLink();

			return _columns.ToArray();
		}

		public JoinLink Link
		{
			get
			{
				return _link;
			}

			set
			{
				_link = value;
			}
		}

		private void ExecuteLink()
		{
			if (_link == null)
				return;

			// process direct link in inner
			Column joinIndex = null;
			// create new index
			IIndex joinColumnsIndex = null;
			List<Column> innerColumns = new List<Column>(_link.InnerQuery.Execute());

			if (_link.OuterColumns.Length == 1)
			{
				// Outer keys resolve against the previous step and inner keys against the inner
				// query. The inner key is removed from the inner list, so it is not added to the
				// result as a separate column.
				Column outerColumn = Metadata.Find(_link.OuterColumns[0], Previous);
				Column innerColumn = Metadata.Find(_link.InnerColumns[0], _link.InnerQuery);
				innerColumns.Remove(innerColumn);
				joinColumnsIndex = outerColumn.Index;
				joinIndex = Join.OuterJoin(outerColumn, innerColumn);
			}
			else
			{
				Column[] outerColumns = new Column[_link.OuterColumns.Length];
				Column[] innerColumns2 = new Column[_link.OuterColumns.Length];
				// Keys pair by position, so InnerColumns needs at least as many names as
				// OuterColumns; extra inner names are ignored.
				for (int i = 0; i < _link.OuterColumns.Length; i++)
				{
					outerColumns[i] = Metadata.Find(_link.OuterColumns[i], Previous);
					innerColumns2[i] = Metadata.Find(_link.InnerColumns[i], _link.InnerQuery);
					innerColumns.Remove(innerColumns2[i]);
				}
				MultiColumn outerMC = new MultiColumn(outerColumns);
				joinColumnsIndex = outerMC.Index;
				joinIndex = Join.OuterJoin(outerMC, new MultiColumn(innerColumns2));
			}

			// projections
			List<Column> res = new List<Column>();
			res.Add(joinIndex);
			foreach (Column column in _columns)
			{
				ColumnId newName = new ColumnId(column.Name, _name);
				Column col = joinColumnsIndex.GetProjection(column, newName.FullName);
				res.Add(col);
				// Outer projections are registered as virtual columns under this query's name,
				// with the projected file, display type and source.
				Metadata.AddVirtual(column.Name, Name, col.Filename, null, null, null, col.DisplayType.FullName, col.Info.Source);
			}

			foreach (Column column in innerColumns)
			{
				// Each remaining inner column is projected through an index over a blank column of
				// its type, whose count equals the join result's count.
				Column empty = new Column(string.Empty, column.Type, null, Utils.GetTypeSize(column.Type));
				empty.Count = joinIndex.Count;

				IIndex ind = new BaseIndex(string.Empty, empty, joinIndex);

				ColumnId newName = new ColumnId(column.Name, _name);
				res.Add(ind.GetProjection(column, newName.FullName));
			}

			_columns = res;
		}
	}

	internal partial class JoinLink
	{
		public JoinLink(Table table, string outerColumn, string innerColumn)
			: this(new BaseQuery(table), outerColumn, innerColumn)
		{
		}

		public JoinLink(Table table, string[] outerColumns, string[] innerColumns)
			: this(new BaseQuery(table), outerColumns, innerColumns)
		{
		}

		public JoinLink(BaseQuery innerQuery, string[] outerColumns, string[] innerColumns)
		{
			this.InnerQuery = innerQuery;
			OuterColumns = outerColumns;
			InnerColumns = innerColumns;
		}

		public BaseQuery InnerQuery { get; set; }

		public string[] OuterColumns { get; set; }

		public string[] InnerColumns { get; set; }
	}
}
