/*
 * Wraps an index made of several value columns, the matching oid column and an optional grouping
 * column. The constructor registers these columns in Metadata under the source column names, so
 * later lookups by "IndexValues", "IndexOids" and "Grouping" can find them. CreateGrouping
 * rebuilds the groups from the index contents. GetProjection reuses a stored projection or
 * computes a new one through Projection. The index always reports itself as read-only, and Open
 * and Close pass through to whichever of the three parts are present.
 */
using System.Linq;

namespace C1.DataEngine
{
    internal class BaseIndex2 : IIndex
    {
        internal MultiColumn _values;
        internal MultiColumn _currentValues;
        internal Column _oids;
        internal Column _groups;
        internal Grouping _grouping;
        /// <summary>
        /// Stays empty when the index is built without a source column.
        /// </summary>
        internal string _name = "";

        public BaseIndex2()
        {
        }
        public BaseIndex2(MultiColumn column, MultiColumn values, Column oids, Column groups)
        {
            _name = column != null ? column.FullName : "";
            _values = values;
            _oids = oids;
            _groups = groups;
            // Both fields start as the same column object; nothing shown here changes
            // _currentValues afterwards.
            _currentValues = values;

            if (column != null)
            {
                var columns = Utils.GetColumnNames(column);
                // A stored "Grouping" entry for the same source columns is looked up only when no
                // group column was passed in; the lookup may still return null.
                if (values != null && values.Columns.Length > 0 && _groups == null)
                {
                    _groups = Metadata.Find("Grouping", columns, false);
                }
                // With several value columns, each is registered under a key that starts with its
                // own full name and is followed by all source column names, so each entry stays
                // distinct. A single value column is registered under the source names alone.
                if (_values.Columns.Length > 1)
                {
                    for (int i = 0; i < columns.Length; i++)
                    {
                        var query = new string[columns.Length + 1];
                        query[0] = _values.Columns[i].FullName;
                        columns.CopyTo(query, 1);
                        Metadata.Add(_values.Columns[i], "IndexValues", query, "", column.Columns[i].Info.Source);
                    }
                }
                else
                {
                    Metadata.Add(_values.Columns[0], "IndexValues", columns, "", column.Columns[0].Info.Source);
                }
                // The oid column is registered under the plain source column names, beside the
                // value columns.
                Metadata.Add(_oids, "IndexOids", columns, "", "");
            }
        }

        public bool ReadOnly
        {
            get
            {
                return true;
            }
        }
        public string Name
        {
            get { return _name; }
        }
        public MultiColumn Values
        {
            get { return _values; }
        }
        public MultiColumn CurrentValues
        {
            get { return _currentValues; }
        }
        public Column Oids
        {
            get { return _oids; }
        }
        public long Count
        {
            get
            {
                // Without value columns the index counts as empty, both in rows and in columns.
                if (_values == null)
                    return 0;
                return _values.Count;
            }
        }
        public int ColumnsCount
        {
            get
            {
                if (_values == null)
                    return 0;
                return _values.Columns.Length;
            }
        }
        public Column Groups
        {
            get
            {
                return _groups;
            }
        }

        internal virtual void Load() { }
        public virtual void Exec() { }
        public virtual void Exec(long count) { }
        /// <summary>
        /// The Grouping object is created once and then reused, but it runs again on every call, so
        /// Groups follows the current index contents.
        /// </summary>
        public void CreateGrouping()
        {
            if (_grouping == null)
            {
                _grouping = new Grouping(this);
            }
            _grouping.Exec(null, null);
            _groups = _grouping.Groups;
        }

        public void Close()
        {
            if (Values != null)
                Values.Close(true);
            if (Oids != null)
                Oids.Close(true);
            if (Groups != null)
                Groups.Close(true);
        }
        public void Open()
        {
            if (Values != null)
                Values.Open();
            if (Oids != null)
                Oids.Open();
            if (Groups != null)
                Groups.Open();
        }

        public Column GetProjection(Column col, string name = null, object nullValue = null)
        {
            // An existing projection is reused only when it covers at least as many rows as col; a
            // shorter or missing one is rebuilt.
            var projection = Values != null ? Find.Projection(Utils.GetColumnNames(Values), col) : null;

            if (projection == null || projection.Count < col.Count)
            {
                var p = new Projection(this, col, name, false);
                //if the column is String -> set the null as -1, else - set the minimum value
                if (nullValue == null && col.DisplayType == typeof(string))
                {
                    nullValue = -1L;
                }
                p.NullValue = nullValue;
                projection = p.Exec(null, null);
            }
            return projection;
        }
    }
}
