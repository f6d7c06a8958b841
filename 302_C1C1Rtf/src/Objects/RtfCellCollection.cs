/*
 * Holds one table row's cells and reads them from RTF in two passes. The first reads the run of
 * control words whose names start with "cl" as cell definitions. The second reads each cell's
 * content in order. Cells are reused by position when the collection was not cleared first, so
 * definitions read again update those cells instead of adding new ones. Adding a cell can raise
 * the table's ColumnCount.
 */
using System;
using C1.C1Rtf.Objects;

namespace C1.C1Rtf.Objects
{
    public class RtfCellCollection : RtfCollection
    {
        #region ** object creator

        // prevent to crate instanse out of namespace
        internal RtfCellCollection(RtfRow owner)
            : base(owner)
        {
        }

        #endregion 

        #region ** object model

        internal RtfRow Row
        {
            get { return Owner as RtfRow; }
        }

        internal RtfTable Table
        {
            // Goes two owner levels above the row and gives null when that object is not an
            // RtfTable.
            get { return (this.Row == null) ? null : this.Row.Owner.Owner as RtfTable; }
        }

        #endregion

        #region ** object operations

        #region ** instance operations

        internal void ReadContent(RtfReader reader)
        {
            // read content of each cell
            for (int i = 0; i < this.Count; i++)
            {
                var item = this[i];
                item.ReadContent(reader);
                // Running out of input stops the loop even if later cells have not read content.
                if (!reader.Read())
                    return;
            }
        }

        #endregion
        #region ** interface implementations

        internal override void Read(RtfReader reader)
        {
            // read cell definitions
            int index = 0;

            // At nesting level 0 or 1 old cells are dropped. At deeper levels they are kept and
            // refreshed by index.
            if (this.Table.NestedLevel < 2)
                this.Clear();

            // Names of two characters or fewer end the loop, as do names not starting with "cl".
            while (reader.Name.Length > 2 && reader.Name.Substring(0, 2) == "cl")
            {
                bool extant = index < Count;
                RtfCell cell = extant ? this[index] : new RtfCell(this);

                cell.Read(reader);
                if (!extant)
                    this.Add(cell);

                index++;
                // Whitespace after a definition is skipped; running out of input ends Read without
                // reading content.
                do
                {
                    if (!reader.Read())
                        return;
                } while (reader.IsSpace);
            }

            // read cell conetent
            if (this.Table.NestedLevel <= 1)
                this.ReadContent(reader);
        }

        internal override void Write(RtfWriter writer)
        {
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        #endregion
        #region ** reimplements

        public new RtfCell this[int index]
        {
            get { return (RtfCell)base[index]; }
            set { base[index] = value; }
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            // The target row's own Cells collection is cleared and refilled, so the result is that
            // existing collection, not a new one.
            if (!(owner is RtfRow))
                throw new FormatException("The owner is RTF row only.");

            var collection = ((RtfRow)owner).Cells;
            collection.Clear();

            for (int i = 0; i < Count; i++)
            {
                var cell = (RtfCell)this[i].Clone();
                collection.Add(cell);
            }

            return collection;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            // A non-cell throws rather than returning false, so Add, Insert and the setter raise
            // ArgumentException; the base then sets the owner.
            if (!(obj is RtfCell))
                throw new ArgumentException("Need real RTF cell object.");
            return base.OnValidate(obj);
        }
        internal override void OnAdded(RtfObject obj)
        {
            // Only grows the count: a table with 3 columns stays at 3 when a row gets its 2nd cell
            // and becomes 4 when a row gets a 4th.
            var table = this.Table;
            if (table != null)
                table.ColumnCount = Math.Max(Count, table.ColumnCount);
        }

        #endregion

        #endregion
    }
}
