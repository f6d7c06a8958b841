/*
 * Holds one sheet's rows in order and grows whenever a row is read past the end. It also reads and
 * writes the file's Row records for them. Inserting checks a 65536-row limit and row ownership,
 * then makes the sheet the row's owner. The explicit ICollection members forward to the inner
 * list.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using C1.Util.Localization;

namespace C1.ZenraFen
{
    internal class RowCollection : ICollection, IEnumerable
    {
        // constructor
        internal RowCollection(Sheet sheet)
        {
            _sheet = sheet;
            _rows = new ArrayList();
        }

        // implement ICollection
        int ICollection.Count
        {
            get { return _rows.Count; }
        }
        bool ICollection.IsSynchronized
        {
            get { return _rows.IsSynchronized; }
        }
        object ICollection.SyncRoot
        {
            get { return _rows.SyncRoot; }
        }
        void ICollection.CopyTo(Array array, int index)
        {
            _rows.CopyTo(array, index);
        }

        // Implement ICollection.GetEnumerator
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        // public members
        public int Count
        {
            get { return _rows.Count; }
        }
        public Workbook Workbook
        {
            get { return _sheet.Workbook; }
        }
        public Sheet Sheet
        {
            get { return _sheet; }
        }
        /// <summary>
        /// Also resets the default row height to zero.
        /// </summary>
        public void Clear()
        {
            _rows.Clear();
            _defaultRowHeight = 0;
        }
        public Row AddNewRow()
        {
            return InsertNewRow(Count);
        }
        public Row AppendRow(Row row)
        {
            return InsertRow(Count, row);
        }
        public Row InsertNewRow(int index)
        {
            return InsertRow(index, new Row());
        }
        public bool Contains(Row row)
        {
            return _rows.Contains(row);
        }
        public int IndexOf(Row row)
        {
            return _rows.IndexOf(row);
        }
        public Row RemoveRowAt(int index)
        {
            if (index < 0 || index >= Count)
            {
                _rows.RemoveAt(index);
            }
            return RemoveRow(this[index]);
        }
        /// <summary>
        /// The limit is checked before inserting, so at most 65536 rows are held. A row with an
        /// owner is rejected if this collection or its owner's collection contains it; otherwise it
        /// is adopted.
        /// </summary>
        public Row InsertRow(int index, Row row)
        {
            if (Count >= 65536)
            {
                throw new ArgumentException(Localizer.GetString("Maximum number of rows exceeded (65536)."));
            }
            if (row.OwnerSheet != null)
            {
                if (_rows.Contains(row))
                {
                    throw new ArgumentException(Localizer.GetString("Row is already a member of this sheet."));
                }
                if (row.OwnerSheet.Rows.Contains(row))
                {
                    throw new ArgumentException(Localizer.GetString("Row belongs to another sheet."));
                }
            }
            row.OwnerSheet = _sheet;
            _rows.Insert(index, row);
            return row;
        }
        public Row RemoveRow(Row row)
        {
            _rows.Remove(row);
            return row;
        }
        /// <summary>
        /// Reading past the end appends new rows first: on an empty collection, this[5] creates six
        /// rows and returns the last.
        /// </summary>
        [IndexerName("Item")]
        public Row this[int index]
        {
            get
            {
                while (Count <= index)
                {
                    AddNewRow();
                }
                return (Row)_rows[index];
            }
        }
        public int DefaultRowHeightValue
        {
            get { return _defaultRowHeight; }
            // Negative values are stored as zero.
            set { _defaultRowHeight = Math.Max(0, value); }
        }

        //-----------------------------
        #region ** internal
        internal RowCollection Copy(Sheet sheet)
        {
            RowCollection rows = new RowCollection(sheet);
            rows.DefaultRowHeightValue = DefaultRowHeightValue;
            for (int i = 0; i < Count; i++)
            {
                Row row = this[i].Clone();
                row.OwnerSheet = sheet;
                rows._rows.Add(row);
            }
            return rows;
        }

        // read a ROW record
        internal void ReadRowRecord(BiffReader b)
        {
            int index = b.ReadUInt16();
            b.ReadUInt16();
            b.ReadUInt16();
            int height = b.ReadUInt16();
            b.ReadInt32();
            int flags = b.ReadUInt16();
            int format = b.ReadWord();

            Row row = _sheet.Rows[index];
            if ((height & 0x8000) == 0 && height != _sheet.DefaultRowHeight)
            {
                row.Height = height;
            }
            // hidden row
            if ((flags & 0x0020) != 0)
            {
                row.Visible = false;
            }
            // row has its own format
            if ((flags & 0x0080) != 0 && format > 0 && format < _sheet.Workbook.Styles.Count)
            {
                row.Format = _sheet.Workbook.Styles[format] as SellaRex;
            }
        }

        internal void WriteRows(RecordWriter writer)
        {
            for (int i = 0; i < Count; i++)
            {
                WriteRow(writer, i);
            }
        }
        internal void WriteRow(RecordWriter writer, int ix)
        {
            Row row = _sheet.Rows[ix];
            int columns = _sheet.Columns.Count;
            // A sheet with no columns writes nothing for a visible row with no format and a
            // negative height.
            if (columns == 0 && row.Format == null && row.Height < 0 && row.Visible)
            {
                return;
            }
            // Without a height of its own the row takes the sheet's raw default with bit 15 set;
            // otherwise its height is masked to 15 bits and flag 0x40 is set.
            int height = _sheet.DefaultRowHeightRaw | 0x8000;
            if (row.RowHeightRaw >= 0)
            {
                height = row.RowHeightRaw & 0x7FFF;
            }
            // encode flags
            int flags = 0x0100;
            if (row.IsHidden)
            {
                flags |= 0x0020;
            }
            if (row.RowHeightRaw >= 0)
            {
                flags |= 0x0040;
            }
            if (row.FormatRef != null)
            {
                flags |= 0x0080;
            }
            // Only the base flag left means nothing to record, so no record is written. A visible
            // row with raw height 300 and no format writes height 300 and flags 0x0140.
            if (flags == 0x0100)
            {
                return;
            }
            writer.BeginRecord(RecordType.Row);
            writer.WriteUInt16((ushort)ix);
            writer.WriteUInt16(0);
            writer.WriteUInt16((ushort)columns);
            writer.WriteUInt16((ushort)height);
            writer.WriteUInt32(0u);
            writer.WriteUInt16((ushort)flags);
            writer.WriteUInt16((ushort)row.Spare);
            writer.EndRecord();
        }

        private Sheet _sheet;						// the sheet the rows belong to
        private ArrayList _rows;					// holds the rows
        private int _defaultRowHeight;
        #endregion
    }
}
