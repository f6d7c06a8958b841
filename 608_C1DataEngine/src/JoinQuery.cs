/*
 * Builds a joined result from a main table and one or more linked column sets. Parsing sorts the
 * settings into main-table columns and linked `Columns` groups, and each linked group must carry
 * join columns. Every selected column is also added to `Columns` as a `ColumnCopy`. `Build` then
 * chains `JoinView` objects: the main table's view is the left side of the first join, and each
 * new join becomes the left side of the next. `CreateView` builds the chain and copies the
 * resolved columns of the last join into a new table view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Dynamic;
using System.Data;
using System.Data.Common;

namespace C1.DataEngine
{
    /// <summary>
    /// Represents a join between two or more <see cref="Table"/> objects.
    /// </summary>
    [DataContract]
    public partial class JoinQuery : Query
    {
        [DataMember]
        internal string MainTableName 
        { 
            // Returns the bound table's name when there is one; otherwise it returns the stored
            // name, which `Bind` uses to find the table again.
            get { return _mainTable == null ? _mainTableName : _mainTable.Name; }
            private set { _mainTableName = value; }
        }

        internal List<JoinView> Links
        {
            get { return _joinSets; }
            private set { _joinSets = value; }
        }

        internal override TableView2 Source
        {
            get
            {
                // `Links` is empty until `Build` runs, so there is no source yet.
                if (Links.Count == 0)
                {
                    return null;
                }
                // Each join wraps the previous one, so the last link covers the main table and
                // every linked table.
                return Links[Links.Count - 1];
            }
        }

        internal override List<Column> ResultColumns
        {
            get
            {
                // Result columns are `Columns` itself, in the order parsing left them.
                return Columns;
            }
            set
            {
            }
        }

        internal JoinQuery(object settings, Table joinBase)
            : this("", joinBase)
        {       
            // Parsing runs after the other constructor has set `_mainTable` and the lists, because
            // `ParseProperty` compares each column against `_mainTable`.
            ParseSettings(settings);
        }

        internal JoinQuery(string name, Table joinBase)
            : base(name)
        {
            _mainTableColumns = new Columns();
            _mainTableName = string.Empty;
            _linkedTables = new List<Columns>();
            _mainTable = joinBase;
            Links = new List<JoinView>();
        }

        internal override void Bind(Workspace ws)
        {
            base.Bind(ws);
            // The main table is looked up by its stored name, and each linked column set is bound
            // to the same workspace.
            _mainTable = ws._tables[MainTableName];
            foreach (var columns in _linkedTables)
            {
                columns.Bind(ws);
            }
        }

        protected override void ParseSettings(object settings)
        {
            // Settings may be a string-keyed dictionary or any object whose public properties are
            // read by reflection; either way the key or property name is passed as the column
            // name.
            var settingsDict = settings as IDictionary<string, object>;
            if (settingsDict != null)
            {
                foreach (var item in settingsDict)
                {
                    this.ParseProperty(item.Key, item.Value);
                }
            }
            else
            {
                foreach (var propInfo in settings.GetType().GetProperties())
                {
                    this.ParseProperty(propInfo.Name, propInfo.GetValue(settings, null));
                }
            }
            // The main table's columns are added only when none were selected, and the
            // duplicate-name check then runs on the final list.
            this.AddMainTableColumnsIfNeeded();
            this.ProcessRepetitions();
        }

        protected override void ParseProperty(string name, object value)
        {
            // Only an exact `Column` is handled here, so subclasses of `Column` skip this branch.
            // A single column must come from the main table, otherwise an exception is thrown.
            if (value is Column && value.GetType() == typeof(Column))
            {
                var col = (Column)value;
                if (col.Table != this._mainTable)
                {
                    throw new Exception();
                }
                _mainTableColumns.Add(col);
                this.Columns.Add(new ColumnCopy(this, name, col));
            }
            else if (value is Columns)
            {
                var columns = (Columns)value;
                // A group with no table throws. A group over the main table feeds
                // `_mainTableColumns`, while a group over any other table must have `JoinCols` to
                // become a link.
                if (columns._table == null)
                {
                    throw new Exception();
                }
                if (columns._table == this._mainTable)
                {
                    foreach (Column c in columns.ColumnList)
                    {
                        _mainTableColumns.Add(c);
                    }
                }
                else
                {
                    if (columns.JoinCols == null)
                    {
                        throw new Exception();
                    }
                    _linkedTables.Add(columns);
                }
                foreach (var col in columns.ColumnList)
                {
                    // Linked-table columns take their alias when one is set, so columns with the
                    // same name in different tables can be kept apart. The setting's key is not
                    // used for groups.
                    var name1 = col.Table != _mainTable ? (col.Alias ?? col.Name) : col.Name;
                    this.Columns.Add(new ColumnCopy(this, name1, col));
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        internal override void Build()
        {
            // `Build` runs once; a non-empty `Links` means the chain already exists.
            if (Links.Count != 0)
            {
                return;
            }
            _mainTableColumns.Prepare();

            // `View` may be a `TableView2` or a `TableImpl`, so `joinLeft` is an `object` and the
            // casts pick the matching constructor.
            object joinLeft = _mainTableColumns.View;

            foreach (var columns in _linkedTables)
            {
                JoinView lastJoin = null;
                if (joinLeft is TableView2)
                {
                    lastJoin = new JoinView((TableView2)joinLeft, Name);
                }
                else
                {
                    lastJoin = new JoinView((TableImpl)joinLeft, Name);
                }

                columns.Prepare();
                // For a moment `joinLeft` holds the right side of this join. It is reset to the
                // new join below.
                joinLeft = columns.View;

                if (joinLeft is TableView2)
                {
                    // Outer and inner join columns are matched by full name, in order. For main M
                    // and links A and B, `Links[0]` joins M to A and `Links[1]` joins `Links[0]`
                    // to B.
                    lastJoin.Join = new JoinSpec((TableView2)joinLeft, columns.JoinCols.OuterCols.ColumnFullNames, columns.JoinCols.InnerCols.ColumnFullNames, columns.GetNameMap());
                }
                else
                {
                    lastJoin.Join = new JoinSpec((TableImpl)joinLeft, columns.JoinCols.OuterCols.ColumnFullNames, columns.JoinCols.InnerCols.ColumnFullNames, columns.GetNameMap());
                }
                Links.Add(lastJoin);
                joinLeft = lastJoin;
            }
        }

        internal override IDataList CreateView()
        {
            Build();
            // With no linked column sets, `Links` stays empty and `Last` throws.
            var js = Links.Last();

            TableImpl impl = new TableImpl(js.Metadata, Name); 
            
            foreach (ColumnImpl col in js.Resolve())
            {
                // The first resolved column with a given name is kept, and later ones with the
                // same name are dropped.
                if (impl.GetColumn(col.Name) == null)
                {
                    impl.AddColumn(col);
                }
            }

            return new TableView(impl, 0);
        }

        /// <summary>
        /// Checks if main table columns are already in the Columns list (i.e., were explicitly selected) and if they are not,
        /// inserts them.
        /// </summary>
        private void AddMainTableColumnsIfNeeded()
        {
            // Returns at the first `ColumnCopy` based on the main table, so selecting any
            // main-table column stops the automatic insert.
            foreach (var col in Columns)
            {
                var copyCol = col as ColumnCopy;
                if (copyCol != null && copyCol._baseTable == this._mainTable)
                {
                    return;
                }
            }
            // Going backwards and inserting at index 0 keeps the table's order at the front. For
            // a, b, c the inserts are c, then b, then a, which gives a, b, c.
            for (int i = _mainTable.ResultColumns.Count - 1; i >= 0; i--)
            {
                var c = _mainTable.ResultColumns[i];
                _mainTableColumns.Insert(0, c);
                Columns.Insert(0, new ColumnCopy(this, c.Name, c));
            }
        }

        /// <summary>
        /// Verifies that all columns have distinct names. Throws an exception if a repeated name is found.
        /// </summary>
        private void ProcessRepetitions()
        {
            // `Dictionary.Add` throws `ArgumentException` on a repeated name, which compares
            // case-sensitively. For example, a main column "Id" and a linked "Id" with no alias
            // fail here. The dictionary is used only for this check.
            var dict = new Dictionary<string, Column>();
            foreach (var col in this.ResultColumns)
            {
                dict.Add(col.Name, col);
            }
        }
    }
}
