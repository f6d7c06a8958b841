/*
 * Holds an ordered list of Column objects that all come from one table, and turns it into an
 * engine-side implementation object on demand. The operators form a small expression syntax: +
 * appends a column and starts a new list from null, == pairs an outer and an inner set into a
 * JoinColumns, and | attaches that pair to a set. Activate must run before Impl is read. After
 * data-contract restore, the column objects are rebuilt from the stored "table.column" names by
 * calling Init with the workspace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public partial class Columns
    {       
        [DataMember]
        internal JoinColumns JoinCols { get; private set; }

        /// <summary>
        /// Rebuilt from the live list on every read, so later Add or Insert calls show up.
        /// </summary>
        internal string[] ColumnNames 
        {
            get
            {
                return ColumnList.Select(c => c.Name).ToArray(); 
            }
        }

        string[] _columnFullNames;
        [DataMember]
        internal string[] ColumnFullNames
        {
            get
            {
                // A stored array, filled through the private setter as on deserialization, takes
                // priority over the live list even if the list changes later.
                if (_columnFullNames != null)
                    return _columnFullNames;
                return ColumnList.Select(c => c.FullOriginalName).ToArray();
            }
            private set
            {
                _columnFullNames = value;
            }
        }

        /// <summary>
        /// Returns null rather than an empty dictionary when no column has an alias; Add throws if
        /// two aliased columns share a Name.
        /// </summary>
        internal Dictionary<string, string> GetAliases()
        {
            Dictionary<string, string> aliases = null;
            foreach(var c in ColumnList)
            {
                if(!string.IsNullOrEmpty(c.Alias))
                {
                    if (aliases == null)
                        aliases = new Dictionary<string, string>();
                    aliases.Add(c.Name, c.Alias);
                }
            }
            return aliases;
        }

        [IgnoreDataMember]
        internal object Impl { get; private set; }
        internal Columns()
        {
            this.ColumnList = new List<Column>();
        }

        /// <summary>
        /// The first column's table stands for the whole set, and an empty set has no table.
        /// </summary>
        internal Table Table
        {
            get
            {
                return ColumnList.Count == 0 ? null : ColumnList[0].Table;
            }
        }

        /// <summary>
        /// Runs only once, because a non-null Impl returns early, and does nothing for an empty
        /// set. Only the counts are compared: a table with 5 output columns and a set of 5 reuses
        /// the table's own impl, while a set of 2 gets a new QueryImpl with 2 AddColumns calls.
        /// </summary>
        internal void Activate()
        {
            if (Impl != null)
                return;
            if (Table == null)
                return;
            // The table is activated first so that its TableImpl, QueryImpl or BaseQueryImpl
            // exists before it is reused or wrapped.
            Table.Activate();
            if(ColumnList.Count == Table.OutputColumns.Count)
            {
                // A JoinQuery passes on its BaseQueryImpl, a Query its QueryImpl, and a plain
                // table its TableImpl.
                if (Table is JoinQuery)
                    Impl = ((JoinQuery)Table).BaseQueryImpl;
                else if (Table is Query)
                    Impl = ((Query)Table).QueryImpl;
                else
                    Impl = Table.TableImpl;
            }
            else
            {
                // The subset is a projection over the source impl, with columns added by full
                // original name in list order.
                QueryImpl qi = null;
                if (Table is Query)
                    qi = new QueryImpl(((Query)Table).QueryImpl);
                else
                    qi = new QueryImpl(((Table)Table).TableImpl);

                foreach (var c in ColumnList)
                    qi.AddColumns(new string[] { c.FullOriginalName});

                Impl = qi;
            }
        }

        /// <summary>
        /// Each stored name must hold a dot, as in "Orders.Id". A name without one throws on the
        /// [1] index, and a column name that Find cannot match adds null to the list.
        /// </summary>
        internal void Init(Workspace ws)
        {
            // The list is cleared first, so this loop depends on the stored _columnFullNames.
            // Without them the getter would read the now empty list and restore nothing.
            this.ColumnList = new List<Column>();
            foreach(var fullname in ColumnFullNames)
            {
                string tableName = fullname.Split('.')[0];
                string colName = fullname.Split('.')[1];

                Table t = ws.AllTables[tableName];
                Column c = t.Columns.Find(tt => tt.Name == colName);
                
                ColumnList.Add(c);
            }
        }

        internal void Add(Column col)
        {
            ColumnList.Add(col);
        }
        internal void Insert(int index, Column col)
        {
            ColumnList.Insert(index, col);
        }

        /// <summary>
        /// Changes and returns the left operand. A null left side, checked with ReferenceEquals
        /// because == is overloaded, starts a new set, so null + a + b yields [a, b].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator +(Columns cols, Column col)
        {
            if (ReferenceEquals(cols, null))
                cols = new Columns();
            cols.ColumnList.Add(col);
            return cols;
        }
        /// <summary>
        /// Builds a join pair instead of comparing, so == on Columns never tests equality.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator ==(Columns outerCols, Columns innerCols)
        {
            return new JoinColumns(outerCols, innerCols);
        }
        /// <summary>
        /// Declared only because C# requires == and != in pairs; any use throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static JoinColumns operator !=(Columns outerCols, Columns innerCols)
        {
            throw new Exception();
        }
        /// <summary>
        /// Equals and GetHashCode keep reference identity, since == no longer compares.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Stores the join pair on the left set and returns that set; a null left side throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Columns operator |(Columns cols, JoinColumns joinCols)
        {
            cols.JoinCols = joinCols;
            return cols;
        }
    }

    /// <summary>
    /// Outer and inner column sets that == has paired up for a join.
    /// </summary>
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
}
