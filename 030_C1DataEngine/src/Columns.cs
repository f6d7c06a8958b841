/*
 * Gathers ColumnDef objects into an ordered list and lets callers build join specifications with
 * operators: + appends a column, == pairs two collections into a JoinColumns, and | stores that
 * pairing on the left collection.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    class Columns
    {
        internal List<ColumnDef> ColumnList { get; private set; }
        private JoinColumns _joinCols;

        internal Columns()
        {
            ColumnList = new List<ColumnDef>();
        }

        /// <summary>
        /// Taken from the first column only, so an empty collection gives null and later columns
        /// are not checked against it.
        /// </summary>
        internal TableDef Table
        {
            get
            {
                if (ColumnList.Count > 0)
                    return ColumnList[0].Table;
                else
                    return null;
            }
        }

        internal void Add(ColumnDef col)
        {
            ColumnList.Add(col);
        }

        /// <summary>
        /// Mutates and returns the left operand rather than creating a new collection.
        /// </summary>
        public static Columns operator +(Columns cols, ColumnDef col)
        {
            cols.ColumnList.Add(col);
            return cols;
        }

        public static JoinColumns operator ==(Columns outerCols, Columns innerCols)
        {
            return new JoinColumns(outerCols, innerCols);
        }

        /// <summary>
        /// C# requires == and != to be declared as a pair; this one throws when called.
        /// </summary>
        public static JoinColumns operator !=(Columns outerCols, Columns innerCols)
        {
            throw new Exception();
        }

        /// <summary>
        /// Equals and GetHashCode keep reference behaviour, since == here returns a JoinColumns
        /// rather than a bool.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Columns operator |(Columns cols, JoinColumns joinCols)
        {
            cols._joinCols = joinCols;
            return cols;
        }
    }
}
