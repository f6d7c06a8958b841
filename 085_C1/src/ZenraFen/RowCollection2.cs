using System;
using System.Collections;
using System.Reflection;
using C1.Util.Localization;

namespace C1.ZenraFen
{
    /// <summary>
    /// Collection of rows for an Excel sheet.
    /// </summary>
    [DefaultMember("Item")]
    internal class RowCollection2 : ICollection
    {
        /// <summary>
        /// Rows are kept densely by index; reading past the end through the indexer creates empty
        /// rows.
        /// </summary>
        Worksheet _sheet;
        ArrayList _rows;

        /// <summary>
        /// Stored and cloned but never written to a record here; the FirstIndex setter keeps it at
        /// 0 or more.
        /// </summary>
        int _dwGcw;

        internal RowCollection2(Worksheet sheet)
        {
            _sheet = sheet;
            _rows = new ArrayList();
        }

        #region ICollection Members

        int ICollection.Count
        {
            get
            {
                return _rows.Count;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return _rows.IsSynchronized;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return _rows.SyncRoot;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            _rows.CopyTo(array, index);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        #endregion



        public Workbook Workbook
        {
            get { return _sheet.Book; }
        }


        /// <summary>
        /// Determines the number of rows in the collection.
        /// </summary>
        public int RowCount
        {
            get { return _rows.Count; }
        }

        public Worksheet Sheet
        {
            get { return _sheet; }
        }


        /// <summary>
        /// Removes all rows from the collection.
        /// </summary>
        public void Clear()
        {
            _rows.Clear();
            _dwGcw = 0;
        }


        /// <summary>
        /// Adds a new row to the end of the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="Row2"/> object that represents the new row.
        /// </returns>
        public Row2 AddNewRow()
        {
            return this.InsertNewRow(this.RowCount);
        }


        /// <summary>
        /// Adds a row to the end of the collection.
        /// </summary>
        /// <param name="row">
        /// A <see cref="Row2"/> object representing the row to
        /// add to the collection.
        /// </param>
        /// <returns>
        /// The <see cref="Row2"/> that was added.
        /// </returns>
        public Row2 AddRow(Row2 row)
        {
            return this.InsertRow(this.RowCount, row);
        }


        /// <summary>
        /// Indicates whether a specific row is contained by the collection.
        /// </summary>
        /// <param name="row"></param>
        /// <returns><b>true</b> if the row is in the collection, otherwise <b>false</b>.</returns>
        public bool ContainsRow(Row2 row)
        {
            return _rows.Contains(row);
        }


        /// <summary>
        /// Returns the zero-based index of the specified <i>row</i>.
        /// </summary>
        /// <param name="row">A <see cref="Row2"/> for which the index is being searched.</param>
        public int IndexOfRow(Row2 row)
        {
            return _rows.IndexOf(row);
        }


        /// <summary>
        /// Removes the row at the specified <i>index</i> position.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the row to remove.
        /// </param>
        public Row2 RemoveRowAt(int index)
        {
            if (index < 0 || index >= this.RowCount)
            {
                _rows.RemoveAt(index);
            }
            return this.RemoveRow(this[index]);
        }


        /// <summary>
        /// Adds a new empty row to the collection at the specified <i>index</i> position.
        /// </summary>
        /// <param name="index">
        /// The index position where the new row should be added.
        /// </param>
        /// <returns>
        /// A <see cref="Row2"/> that represents the new row that was added.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <i>index</i> is not a valid index position.
        /// </exception>
        public Row2 InsertNewRow(int index)
        {
            return this.InsertRow(index, new Row2());
        }


        /// <summary>
        /// Adds an existing <i>row</i> to the collection at the specified <i>index</i> position.
        /// </summary>
        /// <param name="index">
        /// The index position where the row should be added.
        /// </param>
        /// <param name="row">
        /// The <see cref="Row2"/> to add to the collection.
        /// </param>
        /// <returns>
        /// The <see cref="Row2"/> that was added.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// The maximum number of rows is reached, or the row is already contained
        /// in the collection, or the row belongs to another sheet.
        /// </exception>
        public Row2 InsertRow(int index, Row2 row)
        {
            // The row limit is checked before ownership, so a full sheet throws even for a row
            // already in it.
            if (this.RowCount >= this.Workbook.MaxRows)
            {
                string msg = Localizer.GetString("Maximum number of rows exceeded ({0:N0}).");
                msg = string.Format(msg, this.Workbook.MaxRows);
                throw new ArgumentException(msg);
            }


            // this only checks the new parent.. old parent must remove first
            if (row.OwnerSheet != null)
            {
                if (_rows.Contains(row))
                {
                    throw new ArgumentException(Localizer.GetString("Row is already a member of this sheet."));
                }
                if (row.OwnerSheet.Rows.ContainsRow(row))
                {
                    throw new ArgumentException(Localizer.GetString("Row belongs to another sheet."));
                }
            }

            // adjust the row's parent
            row.OwnerSheet = _sheet;

            _rows.Insert(index, row);
            return row;
        }


        /// <summary>
        /// Removes a row from the collection.
        /// </summary>
        /// <param name="row">
        /// The <see cref="Row2"/> to remove from the collection.
        /// </param>
        /// <returns>
        /// The <see cref="Row2"/> that was removed.
        /// </returns>
        public Row2 RemoveRow(Row2 row)
        {
            _rows.Remove(row);
            return row;
        }


        /// <summary>
        /// Determines the row at the specified <i>index</i> position.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the row to return.
        /// </param>
        /// <remarks>
        /// This property returns a row regardless of sparseness in the underlying file.
        /// New rows will be added as necessary to extend the collection until <i>index</i>
        /// is a valid index.  You should not use this property to test the number of rows
        /// in the collection (use the RowCount property instead).
        /// </remarks>
        public Row2 this[int index]
        {
            get
            {
                // Reading an index past the end adds empty rows up to it, so this getter can grow
                // the collection.
                while (this.RowCount <= index)
                {
                    this.AddNewRow();
                }
                return (Row2)_rows[index];
            }
        }


        public int FirstIndex
        {
            get { return _dwGcw; }
            set { _dwGcw = Math.Max(0, value); }
        }


        internal RowCollection2 CloneFor(Worksheet sheet)
        {
            RowCollection2 r = new RowCollection2(sheet);
            r.FirstIndex = this.FirstIndex;

            for (int i = 0; i < this.RowCount; i++)
            {
                Row2 newrow = this[i].Clone();
                newrow.OwnerSheet = sheet;
                r._rows.Add(newrow);
            }

            return r;
        }

        /// <summary>
        /// Reads one row record and applies height, hidden state and style to the row at that
        /// index, creating rows up to it if needed.
        /// </summary>
        internal void Load(RecordReader s)
        {
            int row = s.GetUShort();
            s.GetUShort();
            s.GetUShort();
            int rwMac = s.GetUShort();
            s.GetInt();
            int grbit = s.GetUShort();
            int ixfe = s.GetIndex();

            Row2 exrow = _sheet.Rows[row];

            // Bit 15 of the height marks a default height, so only a custom height different from
            // the sheet default is stored.
            if ((rwMac & 0x8000) == 0 && rwMac != _sheet.DefaultRowHeight)
            {
                exrow.RowIndex = rwMac;
            }

            // hidden row
            if ((grbit & 0x20) != 0)
            {
                exrow.Visible = false;
            }

            // IXFE
            if ((grbit & 0x80) != 0)
            {
                // The full value is tried as a style index first; if out of range, only its low 12
                // bits are tried.
                if (ixfe > 0 && ixfe < _sheet.Book._pg_fonts.Count)
                {
                    exrow.Style = _sheet.Book._pg_fonts[ixfe] as CellFormat;
                    return;
                }
                ixfe &= 0x0FFF;
                if (ixfe > 0 && ixfe < _sheet.Book._pg_fonts.Count)
                {
                    exrow.Style = _sheet.Book._pg_fonts[ixfe] as CellFormat;
                }
            }
        }

        internal void Save(FileWriter f)
        {
            for (int i = 0; i < this.RowCount; i++)
            {
                this.SaveRow(f, i);
            }
        }

        internal void SaveRow(FileWriter f, int i)
        {
            Row2 row = _sheet.Rows[i];

            // The sheet's column count is written as the last-column field of every row.
            int dwGcw = _sheet.Columns.ColumnCount;
            // Rows with no columns, style or custom height that are visible are skipped entirely.
            if (dwGcw == 0 && row.Style == null && row.RowIndex < 0 && row.Visible)
            {
                // if all zero, don't bother writing row
                return;
            }

            // A row without its own index uses the sheet default format with bit 15 set.
            int attr = _sheet._def_xfe | 0x8000;
            if (row.Index >= 0)
            {
                attr = row.Index & 0x7FFF;
            }
            int grbit = 0x100;
            if (row.IsHidden) grbit |= 0x20; // row is hidden
            if (row.Index >= 0) grbit |= 0x40;
            if (row.RowStyle != null) grbit |= 0x80;// row is formatted
            grbit |= row.OutlineLevel & 0x07; // outline level

            // The record is written only when the flags differ from the sheet default or the row
            // has a positive index.
            if (grbit != _sheet._def_rw || row.Index > 0)
            {
                // row definition
                f.WriteRecord(BiffRecordType.Row);
                f.Write((ushort)i); // row index number (0 based)
                f.Write((ushort)0);
                f.Write((ushort)dwGcw);
                f.Write((ushort)attr);
                f.Write(0u);
                f.Write((ushort)grbit);
                f.Write((ushort)(row.RowStyle != null ? _sheet.Book._pg_fonts.IndexOf(row.RowStyle) : 0));
                f.RigorousWrite();
            }
        }
    }
}
