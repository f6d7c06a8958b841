/*
 * Builds a join of a main table with one or more linked tables from a settings object. Each
 * setting is either a single main-table column, output under the setting's name, or a Columns
 * group. Groups from the main table add main columns, while groups from other tables must carry
 * join columns and become linked tables. Activate chains one JoinQueryImpl per linked table, each
 * joining the previous result with the next table, and ExecuteInternal runs the last one and wraps
 * its columns in a TableView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Represents a query for joining two tables on one or more columns
    /// </summary>
    [DataContract]
    public partial class JoinQuery : Query
    {
        [DataMember]
        internal string MainTableName
        {
			get { return _mainTable != null ? _mainTable.Name : _mainTableName; }
			private set { _mainTableName = value; }
		}

		internal override BaseQueryImpl BaseQueryImpl
		{
			get { return QueryImpls.Count == 0 ? null : QueryImpls[QueryImpls.Count - 1]; }
		}

		internal override List<Column> OutputColumns
		{
			// Assignments are ignored; the output columns are always the query's own Columns list.
			set { }
			get { return Columns; }
		}

        internal JoinQuery(object settings, Table mainTable)
			: this("", mainTable)
		{
			ParseSettings(settings);
        }

        internal JoinQuery(string name, Table mainTable)
            : base(name)
		{
            _mainColumns = new Columns();
            _mainTableName = string.Empty;
            _linkedTables = new List<Columns>();
            _mainTable = mainTable;
			QueryImpls = new List<JoinQueryImpl>();
		}

        internal override void Init(Workspace ws)
		{
			base.Init(ws);
			_mainTable = ws.AllTables[MainTableName];
			foreach (Columns cols in _linkedTables)
				cols.Init(ws);
		}

        protected override void ParseSettings(object settings)
		{
			var dictSettings = settings as IDictionary<string, object>;

			if (dictSettings != null)
				// dictionary-based initialization
				foreach (KeyValuePair<string, object> kv in dictSettings)
				{
					ParseProperty(kv.Key, kv.Value);
				}
			else
				// anonymous type-based initialization
				foreach (PropertyInfo prop in settings.GetType().GetProperties())
				{
					ParseProperty(prop.Name, prop.GetValue(settings, null));
				}
			
			// Main columns are added before Validate, so columns added here are also checked for
			// duplicate names.
			EnsureMainTableColumns();
			Validate();
		}

        protected override void ParseProperty(string name, object value)
        {
            // Only an object whose exact type is Column takes this branch, and it must belong to
            // the main table.
            if (value is Column && value.GetType() == typeof(Column))
            {
                Column col = value as Column;
                if (!ReferenceEquals(col.Table, _mainTable))
                    throw new Exception();
                _mainColumns.Add(col);
                // The output column takes the setting's key as its name, not the column's own
                // name.
                this.Columns.Add(new ColumnCopy(this, name, col));
            }
            else if (value is Columns)
            {
                Columns cols = value as Columns;

                if (cols.Table == null)
                    throw new Exception();

                if (ReferenceEquals(cols.Table, _mainTable))
                {
                    foreach (Column col in cols.ColumnList)
                        _mainColumns.Add(col);
                }
                else
                {
                    // this is a linked table
                    if (cols.JoinCols == null)
                        throw new Exception(); // linked join tables need join columns
                    // Linked tables are joined in the order their settings are read.
                    _linkedTables.Add(cols);
                }

                // Populate the output columns.
                foreach (Column col in cols.ColumnList)
                {
                    // Columns from a linked table use their alias when one is set, so a linked
                    // "Name" aliased as "CustName" is output as "CustName". Main-table columns
                    // keep their own name.
                    string colName = !ReferenceEquals(col.Table, _mainTable) ? (col.Alias != null ? col.Alias : col.Name) : col.Name;
                    this.Columns.Add(new ColumnCopy(this, colName, col));
                }
            }
            else
                throw new NotSupportedException();
        }

        internal override void Activate()
        {
            // Activation happens once; a second call returns as soon as it finds the chain already
            // built.
            if (QueryImpls.Count > 0)   // already activated.
                return;

            _mainColumns.Activate();

            // The chain starts from the main columns' implementation, which may be a table or a
            // query. Each pass replaces it with the new link, so two linked tables give (main join
            // L1) join L2.
            object impl = _mainColumns.Impl;
            foreach (Columns linkedColumns in _linkedTables)
            {
				JoinQueryImpl qi = null;
				if (impl is BaseQueryImpl)
					qi = new JoinQueryImpl((BaseQueryImpl)impl, Name);
				else
					qi = new JoinQueryImpl((TableImpl)impl, Name);

                linkedColumns.Activate();
                if (linkedColumns.Impl is BaseQueryImpl)
                    qi.Link = new JoinLink((BaseQueryImpl)linkedColumns.Impl, linkedColumns.JoinCols.OuterCols.ColumnFullNames, linkedColumns.JoinCols.InnerCols.ColumnFullNames, linkedColumns.GetAliases());
                else
                    qi.Link = new JoinLink((TableImpl)linkedColumns.Impl, linkedColumns.JoinCols.OuterCols.ColumnFullNames, linkedColumns.JoinCols.InnerCols.ColumnFullNames, linkedColumns.GetAliases());

				QueryImpls.Add(qi);

				impl = qi;
			}
		}

        internal override IDataList ExecuteInternal()
		{
			Activate();

			var lastImpl = QueryImpls.Last();

			// create temp table with metadata of last impl execution
			var resultTable = new TableImpl(lastImpl.Meta, Name);

			// add all result columns for which the (last) temp table does not contain an imlementation
			// --> columns from main table and column which ends up in (last column impl).
            foreach (ColumnImpl col in lastImpl.Execute())
				if (resultTable.GetColumn(col.Name) == null)
					resultTable.AddColumn(col);

			// return TableView of temp result table
			return new TableView(resultTable, 0);
		}

		private void EnsureMainTableColumns()
		{
			// Without any main-table columns, all output columns of the main table are included.
			foreach (Column col in Columns)
			{
				var copyCol = col as ColumnCopy;
				// Any output column copied from a main-table column means the main columns were
				// chosen explicitly, so nothing is added.
				if ((object)copyCol != null && ReferenceEquals(copyCol.BaseTable, _mainTable))
					return;
			}

			// Walks the main table's output columns backwards and inserts each at position 0,
			// which keeps their order at the front: A, B, C are inserted as C, then B, then A.
			for (int i = _mainTable.OutputColumns.Count - 1; i >= 0; i--)
			{
				Column col = _mainTable.OutputColumns[i];
				_mainColumns.Insert(0, col);
                this.Columns.Insert(0, new ColumnCopy(this, col.Name, col));
			}
		}

        private void Validate()
        {
			// Ensure no duplicate column names in output
			var outColNames = new Dictionary<string, Column>();
			// Dictionary.Add throws ArgumentException on a repeated name, which is how a duplicate
			// is reported, for example a main-table "Id" and a linked "Id" without an alias.
			foreach (Column col in this.OutputColumns)
				outColNames.Add(col.Name, col);
		}
    }
}
