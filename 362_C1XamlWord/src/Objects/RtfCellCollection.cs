using System;
using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// The collection of the RTF table cells.
    /// </summary>
    /// <seealso cref="RtfCell"/>
    public class RtfCellCollection : RtfCollection
    {
        internal RtfCellCollection(RtfRow owner)
            : base(owner)
        {
        }

        internal RtfRow Row
        {
            get
            {
                return this.Owner as RtfRow;
            }
        }

        internal RtfTable Table
        {
            get
            {
                if (this.Row == null)
                    return null;
                // A row's owner is its row collection, and that collection's owner is the table.
                return this.Row.Owner.Owner as RtfTable;
            }
        }

        #region Read/write method

        /// <summary>
        /// Reads the content of each cell in order and stops early when the reader runs out of
        /// input.
        /// </summary>
        internal void ReadContent(RtfReader reader)
        {
            for (int index = 0; index < this.Count; index++)
            {
                this[index].ReadContent(reader);
                if (!reader.Read())
                    break;
            }
        }

        /// <summary>
        /// Consumes consecutive cell-definition words that start with "cl". Existing cells are
        /// reused by position and new ones are appended. Cell content is read only at nesting level
        /// 1 or lower.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int index = 0;
            // Nested tables below level 2 restart their cell list, and deeper levels keep the
            // earlier cells so their definitions are refined in place.
            if (this.Table.NestedLevel < 2)
                this.Clear();
            while (reader.Name.Length > 2 && reader.Name.Substring(0, 2) == "cl")
            {
                bool insert = index < this.Count;
                RtfCell cell = insert ? this[index] : new RtfCell(this);
                cell.Read(reader);
                if (!insert)
                    this.Add(cell);
                index++;
                do
                {
                    if (!reader.Read())
                        return;
                } while (reader.IsSpace);
            }
            if (this.Table.NestedLevel <= 1)
                this.ReadContent(reader);
        }

        internal override void Write(RtfWriter writer)
        {
            // do nothing
        }

        internal override void Read(XmlReader reader)
        {
            // do nothing
        }

        internal override void Write(XmlWriter writer)
        {
            // do nothing
        }

        internal override void Read(TextReader reader)
        {
            // do nothing
        }

        internal override void Write(TextWriter writer)
        {
            // do nothing
        }
        #endregion

        /// <summary>
        /// Gets or sets element by index.
        /// </summary>
        public new RtfCell this[int index]
        {
            get
            {
                return (RtfCell)base[index];
            }

            set
            {
                base[index] = value;
            }
        }

        #region Object cloning

        /// <summary>
        /// Creating a copy of the table cell collection.
        /// </summary>
        /// <param name="owner">The row, that will own the collection.</param>
        /// <returns>A duplicate of the collection.</returns>
        /// <seealso cref="RtfRow"/>
        public override RtfCollection Clone(RtfObject owner)
        {
            if (!(owner is RtfRow))
                throw new FormatException("The owner is RTF row only.");
            // The cells are copied into the owner row's existing collection, which is cleared
            // first. The clone is therefore not a new object.
            RtfCellCollection cells = ((RtfRow)owner).Cells;
            cells.Clear();
            for (int index = 0; index < this.Count; index++)
            {
                RtfCell cell = (RtfCell)this[index].Clone();
                cells.Add(cell);
            }
            return cells;
        }
        #endregion

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfCell))
                throw new ArgumentException("Need real RTF cell object.");
            return base.OnValidate(obj);
        }

        /// <summary>
        /// The table's column count only grows, to the widest row seen. Removing cells never lowers
        /// it.
        /// </summary>
        internal override void OnAdded(RtfObject obj)
        {
            RtfTable table = this.Table;
            if (table != null)
                table.ColumnCount = Math.Max(this.Count, table.ColumnCount);
        }
    }
}
