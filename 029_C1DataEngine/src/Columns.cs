using static C1.DataEngine.Query;
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    /// <summary>
    /// Ordered list of columns for output, which can also carry a join built with == and |.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
#endif
    public partial class Columns
    {
        internal List<Column> ColumnList { get; private set; }

#if REPEATED_MEMBER
        [DataMember]
        internal JoinColumns JoinCols { get; private set; }
#endif

#if REPEATED_MEMBER
        internal string[] ColumnNames { get { return ColumnList.Select(c => c.Name).ToArray(); } }
#endif

#if REPEATED_MEMBER
        private string[] _columnFullNames;
#endif
        /// <summary>
        /// Saved as full "table.column" names; Init resolves each against the workspace tables.
        /// </summary>
#if REPEATED_MEMBER
        [DataMember]
        internal string[] ColumnFullNames
        {
            get
            {
                if (_columnFullNames != null) return _columnFullNames;
                return ColumnList.Select(c => c.FullOriginalName).ToArray();
            }
            private set
            {
                _columnFullNames = value;
            }
        }
#endif

        /// <summary>
        /// Returns null rather than an empty dictionary when no column has an alias. Two columns
        /// with the same name and an alias make Add throw.
        /// </summary>
#if REPEATED_MEMBER
        internal Dictionary<string, string> GetAliases()
        {
            Dictionary<string, string> aliases = null;
            foreach (var col in ColumnList)
            {
                if (!string.IsNullOrEmpty(col.Alias))
                {
                    if (aliases == null) aliases = new Dictionary<string, string>();
                    aliases.Add(col.Name, col.Alias);
                }
            }
            return aliases;
        }
#endif

#if REPEATED_MEMBER
        [IgnoreDataMember]
        internal object Impl { get; private set; }
#endif

#if REPEATED_MEMBER
        internal Columns()
        {
            ColumnList = new List<Column>();
        }
#endif

        /// <summary>
        /// The owning table is taken from the first column; an empty list has no table.
        /// </summary>
#if REPEATED_MEMBER
        internal Table Table
        {
            get
            {
                if (ColumnList.Count == 0) return null;
                return ColumnList[0].Table;
            }
        }
#endif

        /// <summary>
        /// Builds Impl only once. When the column count equals the table's output column count, the
        /// table's own implementation is reused; otherwise a new query is made that selects just
        /// these columns, in list order.
        /// </summary>
#if REPEATED_MEMBER
        internal void Activate()
        {
            if (Impl != null) return;
            // Nothing is built for an empty list, so Impl stays null.
            if (this.Table == null) return;
            this.Table.Activate();

            if (ColumnList.Count == this.Table.OutputColumns.Count)
            {
                if (this.Table is Query.Query) Impl = (this.Table as Query.Query).QueryImpl;
                else Impl = this.Table.TableImpl;
            }
            else
            {
                QueryImpl impl = null;
                if (this.Table is Query.Query) impl = new QueryImpl((this.Table as Query.Query).QueryImpl);
                else impl = new QueryImpl(this.Table.TableImpl);

                foreach (var col in ColumnList)
                {
                    impl.AddColumns(new string[] { col.FullOriginalName });
                }
                Impl = impl;
            }
        }
#endif

        /// <summary>
        /// Replaces the whole column list using the saved names; a missing table throws, and a
        /// missing column adds null.
        /// </summary>
#if REPEATED_MEMBER
        internal void Init(Workspace ws)
        {
            ColumnList = new List<Column>();
            foreach (var fullColName in ColumnFullNames)
            {
                var tableName = fullColName.Split('.')[0];
                var colName = fullColName.Split('.')[1];
                Table table = ws.AllTables[tableName];
                Column column = table.Columns.Find(c => c.Name == colName);
                ColumnList.Add(column);
            }
        }
#endif

#if REPEATED_MEMBER
        internal void Add(Column col)
        {
            ColumnList.Add(col);
        }
#endif
#if REPEATED_MEMBER
        internal void Insert(int index, Column col)
        {
            ColumnList.Insert(index, col);
        }
#endif

#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator +(Columns cols, Column col)
        {
            // Allows "null + col" to start a new collection, so a column list can be built from an
            // empty variable.
            if ((object)cols == null) cols = new Columns();
            cols.ColumnList.Add(col);
            return cols;
        }
#endif

        /// <summary>
        /// Builds a join pair instead of comparing, so "outer == inner" inside a join expression
        /// makes the pair of column lists.
        /// </summary>
#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator ==(Columns outerCols, Columns innerCols)
        {
            return new JoinColumns(outerCols, innerCols);
        }
#endif
#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator !=(Columns outerCols, Columns innerCols)
        {
            throw new Exception();
        }
#endif

        /// <summary>
        /// Equals and GetHashCode keep reference behaviour, because == is overloaded to build a
        /// join.
        /// </summary>
#if REPEATED_MEMBER
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
#endif
#if REPEATED_MEMBER
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
#endif

        /// <summary>
        /// Stores the join on the left-hand list and returns that same list, so "cols | (a == b)"
        /// changes cols itself.
        /// </summary>
#if REPEATED_MEMBER
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator |(Columns cols, JoinColumns joinCols)
        {
            cols.JoinCols = joinCols;
            return cols;
        }
#endif
    }

    /// <summary>
    /// Pairs the outer and inner column lists that are matched in a join.
    /// </summary>
#if REPEATED_MEMBER
    [DataContract]
    public class JoinColumns
    {
        [DataMember]
        internal Columns OuterCols { get; private set; }

        [DataMember]
        internal Columns InnerCols { get; private set; }

        internal JoinColumns(Columns outerCols, Columns innerCols)
        {
            OuterCols = outerCols;
            InnerCols = innerCols;
        }
    }
#endif
}
