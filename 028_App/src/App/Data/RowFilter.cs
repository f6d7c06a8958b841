using System.Collections;
using System.Data;
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// A schema relation seen from the table being written: its child fields are shared with
    /// the parent row, and a written row "matches" when its parent row is found in the parent
    /// rowset by the joined field values. Written from its callers (TableUpdateSet.FromRelation,
    /// Child; TableRowProcessor AddFilter, FindFilter, MatchesField); no part declares it.
    /// </summary>
    internal class RowFilter
    {
        private DiagramSession session;
        private SimpleRelation relation;
        private ArrayList fields = new ArrayList();

        private RowFilter(DiagramSession session, SimpleRelation relation)
        {
            this.session = session;
            this.relation = relation;
            foreach (JoinCondition join in relation.Joins)
                fields.Add(join.ChildField);
        }

        /// <summary>
        /// Returns the filter of a simple relation with joins, or null for any other relation.
        /// </summary>
        internal static RowFilter FromRelation(DiagramSession session, Relation relation)
        {
            SimpleRelation simple = relation as SimpleRelation;
            if (simple == null || simple.Joins.Count == 0 || simple.Parent == null || simple.Child == null)
                return null;
            return new RowFilter(session, simple);
        }

        internal Table Child
        {
            get { return relation.Child; }
        }

        internal ArrayList GetFields()
        {
            return fields;
        }

        /// <summary>
        /// Returns the parent row of the item, or null when it has none.
        /// </summary>
        internal RowMatch Match(DataItem item)
        {
            RowsetBase parent = session.FindRowset(relation.Parent);
            if (parent == null)
                return null;
            DataRow child = item.StorageRow;
            foreach (DataRow row in parent.GetStorage().Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                bool equal = true;
                foreach (JoinCondition join in relation.Joins)
                {
                    if (!object.Equals(row[join.ParentField.Name], child[join.ChildField.Name]))
                    {
                        equal = false;
                        break;
                    }
                }
                if (equal)
                    return new RowMatch(relation, row);
            }
            return null;
        }
    }

    /// <summary>
    /// The parent storage row of a written row, with the relation that found it.
    /// </summary>
    internal class RowMatch
    {
        internal readonly Relation Relation;
        internal readonly DataRow Row;

        internal RowMatch(Relation relation, DataRow row)
        {
            Relation = relation;
            Row = row;
        }
    }
}
