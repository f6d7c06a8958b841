// In no part: the base of the data handlers over a table of rows (015's DataSetHandler and ChainedDataHandler in
// FieldDataHandler.cs) and a handler's saved position (DataHandlerPosition: 017's ScriptManagerBase and 155's
// RenderSection save and restore it around aggregates and page sections). Written from them and from
// IDataHandler (155), which the handlers implement for 019's C1DataBinding; and IDBDataHandler, the script
// context of a data set's field expressions (015's DataSetFieldScriptExpression, 155's NetScriptEngine, 519's
// ScriptTagEvaluator).
using System;
using System.Data;
using C1.FenleVel.Scripting;

namespace C1.FenleVel.DataBinding
{
    /// <summary>Where a data handler stands: the row it is on.</summary>
    public sealed class DataHandlerPosition
    {
        private readonly int _position;

        internal DataHandlerPosition(int position)
        {
            _position = position;
        }

        /// <summary>The index of the row in the handler's rows (-1 before the first).</summary>
        public int Position
        {
            get { return _position; }
        }

        public override bool Equals(object obj)
        {
            DataHandlerPosition other = obj as DataHandlerPosition;
            return other != null && other._position == _position;
        }

        public override int GetHashCode()
        {
            return _position;
        }
    }

    /// <summary>A data handler over a data set's rows, as the script expressions over the set's fields see it
    /// (015's DataSetFieldScriptExpression: the set, its document, a field's value in the current row).</summary>
    public interface IDBDataHandler : IScriptContext
    {
        DataSet DataSet { get; }

        object GetFieldValue(string fieldName);
    }

    /// <summary>
    /// A data handler over the rows of a table (seen through its default view, so sorted and filtered): it walks
    /// the rows one by one, or group by group where its binding groups them (rows next to each other with the same
    /// values of the grouping's columns), and hands the binding its fields and the current row's values. A
    /// binding under a grouped one takes the rows of the current group (CreateGroupDataHandler).
    /// </summary>
    internal abstract class DataHandlerBase : IDataHandler
    {
        private readonly C1DataBinding _owner;
        private int _position = -1;
        private bool _started;

        protected DataHandlerBase(C1DataBinding owner)
        {
            _owner = owner;
        }

        #region what the kinds give

        /// <summary>The table whose rows the handler walks.</summary>
        public abstract DataTable TableDefinition { get; }

        /// <summary>The handler whose table and position this one follows (a detail's master), or null.</summary>
        public virtual DataHandlerBase MasterHandler
        {
            get { return null; }
        }

        /// <summary>A handler of the kind for another binding over the same data.</summary>
        public abstract IDataHandler CopyFor(C1DataBinding binding);

        protected virtual void InternalPrepareDataEnumeration()
        {
        }

        /// <summary>Starts the walk: the kinds set the position before their first row (the walk then reads each
        /// row after a MoveNext, as 017's aggregates do).</summary>
        protected virtual void InternalBeginDataEnumeration()
        {
        }

        /// <summary>Goes back before the first row (the kinds set the position).</summary>
        protected virtual void InternalFirst()
        {
        }

        /// <summary>The first row the handler may stand on.</summary>
        protected virtual int FirstRow
        {
            get { return 0; }
        }

        /// <summary>The row after the last the handler may stand on.</summary>
        protected virtual int EndRow
        {
            get { return RowCount; }
        }

        #endregion

        #region rows

        /// <summary>The current row's index in the table's view (-1 before the first).</summary>
        public int Position
        {
            get { return _position; }
        }

        protected void SetPosition(int position)
        {
            _position = position;
        }

        private DataView View
        {
            get
            {
                DataTable table = TableDefinition;
                return table == null ? null : table.DefaultView;
            }
        }

        protected int RowCount
        {
            get
            {
                DataView view = View;
                return view == null ? 0 : view.Count;
            }
        }

        private bool OnRow
        {
            get { return _position >= FirstRow && _position < EndRow; }
        }

        public C1DataBinding Owner
        {
            get { return _owner; }
        }

        public bool DataEnumerationStarted
        {
            get { return _started; }
        }

        /// <summary>The current row's number from 1 within the handler's rows (0 off the rows).</summary>
        public int RowNumber
        {
            get { return OnRow ? _position - FirstRow + 1 : 0; }
        }

        public void BeginDataEnumeration()
        {
            InternalPrepareDataEnumeration();
            InternalBeginDataEnumeration();
            _started = true;
        }

        public void EndDataEnumeration()
        {
            _started = false;
        }

        public void First()
        {
            InternalFirst();
        }

        public bool MoveNext()
        {
            if (_position + 1 >= EndRow)
                return false;
            _position++;
            return true;
        }

        public bool IsOnLastRecord()
        {
            return _position >= EndRow - 1;
        }

        /// <summary>The current row's value of the column (null off the rows or for a column the table lacks).</summary>
        public object GetValue(string fieldName)
        {
            DataView view = View;
            if (view == null || !OnRow || !view.Table.Columns.Contains(fieldName))
                return null;
            return view[_position][fieldName];
        }

        /// <summary>Adds a field for each column of the table.</summary>
        public void GetFields(FieldCollection fields)
        {
            DataTable table = TableDefinition;
            if (table == null)
                return;
            foreach (DataColumn column in table.Columns)
                fields.Add(new Field(column.ColumnName));
        }

        public DataHandlerPosition GetPosition()
        {
            return new DataHandlerPosition(_position);
        }

        public void SetPosition(DataHandlerPosition position)
        {
            _position = position.Position;
        }

        #endregion

        #region groups

        /// <summary>The columns of the grouping's expressions: an expression naming a column (case ignored,
        /// brackets or a "Fields!" prefix around it allowed) groups by it.</summary>
        private DataColumn[] GroupColumns()
        {
            DataTable table = TableDefinition;
            if (table == null || !_owner.Grouping.Defined)
                return new DataColumn[0];
            ExpressionCollection expressions = _owner.Grouping.Expressions;
            var columns = new System.Collections.Generic.List<DataColumn>();
            for (int i = 0; i < expressions.Count; i++)
            {
                string name = (expressions[i].Text ?? string.Empty).Trim();
                if (name.StartsWith("=", StringComparison.Ordinal))
                    name = name.Substring(1).Trim();
                if (name.StartsWith("Fields!", StringComparison.OrdinalIgnoreCase))
                    name = name.Substring(7);
                if (name.EndsWith(".Value", StringComparison.OrdinalIgnoreCase))
                    name = name.Substring(0, name.Length - 6);
                name = name.Trim('[', ']', ' ');
                if (table.Columns.Contains(name))
                    columns.Add(table.Columns[name]);
            }
            return columns.ToArray();
        }

        private bool SameGroup(DataColumn[] columns, int row1, int row2)
        {
            DataView view = View;
            foreach (DataColumn column in columns)
                if (!object.Equals(view[row1][column.ColumnName], view[row2][column.ColumnName]))
                    return false;
            return true;
        }

        /// <summary>The row after the last of the group the row is in.</summary>
        internal int GroupEnd(int row)
        {
            DataColumn[] columns = GroupColumns();
            int end = row + 1;
            while (end < EndRow && SameGroup(columns, row, end))
                end++;
            return end;
        }

        public void BeginGroupEnumeration()
        {
            BeginDataEnumeration();
        }

        public void EndGroupEnumeration()
        {
            EndDataEnumeration();
        }

        public void GroupFirst()
        {
            First();
        }

        /// <summary>Moves to the first row of the next group.</summary>
        public bool GroupMoveNext()
        {
            if (!OnRow)
                return MoveNext();
            int next = GroupEnd(_position);
            if (next >= EndRow)
                return false;
            _position = next;
            return true;
        }

        /// <summary>A handler for the binding under this one over the rows of this one's current group.</summary>
        public IDataHandler CreateGroupDataHandler(C1DataBinding owner)
        {
            return new GroupDataHandler(owner, this);
        }

        private sealed class GroupDataHandler : DataHandlerBase
        {
            private readonly DataHandlerBase _group;
            private int _first;
            private int _end;

            public GroupDataHandler(C1DataBinding owner, DataHandlerBase group)
                : base(owner)
            {
                _group = group;
                TakeGroup();
            }

            /// <summary>Takes the rows of the group the grouped handler stands in now.</summary>
            private void TakeGroup()
            {
                _first = Math.Max(_group.Position, _group.FirstRow);
                _end = _first < _group.EndRow ? _group.GroupEnd(_first) : _first;
                SetPosition(_first - 1);
            }

            public override DataTable TableDefinition
            {
                get { return _group.TableDefinition; }
            }

            public override DataHandlerBase MasterHandler
            {
                get { return _group; }
            }

            protected override int FirstRow
            {
                get { return _first; }
            }

            protected override int EndRow
            {
                get { return _end; }
            }

            protected override void InternalBeginDataEnumeration()
            {
                TakeGroup();
            }

            protected override void InternalFirst()
            {
                SetPosition(_first - 1);
            }

            public override IDataHandler CopyFor(C1DataBinding binding)
            {
                return new GroupDataHandler(binding, _group);
            }
        }

        #endregion

        #region IScriptContext: the binding's

        C1PrintDocument IScriptContext.Document
        {
            get { return ((IScriptContext)_owner).Document; }
        }

        C1Page IScriptContext.Page
        {
            get { return ((IScriptContext)_owner).Page; }
        }

        C1DataBinding IScriptContext.GetActiveDataBinding()
        {
            return _owner;
        }

        C1Hyperlink IScriptContext.Hyperlink
        {
            get { return ((IScriptContext)_owner).Hyperlink; }
        }

        C1LinkTarget IScriptContext.LinkTarget
        {
            get { return ((IScriptContext)_owner).LinkTarget; }
        }

        #endregion

        /// <summary>Ends the enumeration (the table stays the kind's).</summary>
        public virtual void Dispose()
        {
            _started = false;
        }
    }
}
