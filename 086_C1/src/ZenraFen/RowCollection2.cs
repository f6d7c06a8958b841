/*
 * Keeps a sheet's ordered list of Row2 objects. Each row carries its own cells, so inserting or
 * removing a row moves its cells with it and leaves other rows alone. Insert enforces the row
 * limit and passes the position to the defined names and the selection. Unless the workbook is
 * reading, it also shifts merged ranges. It then widens the sheet's column list to fit the row's
 * cells and attaches the row. Item grows the list on demand. ReadRowRecord and WriteRow map rows
 * to and from Row records, using the sheet's ColumnLimitValue as the default height.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    [System.Reflection.DefaultMember("Item")]
    internal class RowCollection2 : IEnumerable
    {
        private Worksheet sheet;
        private List<Row2> rows;
        private int scrollPosition;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        internal RowCollection2(Worksheet sheet)
        {
            this.sheet = sheet;
            rows = new List<Row2>();
        }

        public Workbook Workbook()
        {
            return sheet.Book();
        }

        public int Count()
        {
            return rows.Count;
        }

        public Worksheet Sheet()
        {
            return sheet;
        }

        public void Clear()
        {
            // Cells live in the rows, so clearing the list drops them too; the column list is left
            // unchanged.
            rows.Clear();
            scrollPosition = 0;
        }

        public Row2 AddNew()
        {
            return this.InsertNew(this.Count());
        }

        public Row2 Add(Row2 row)
        {
            return this.Insert(this.Count(), row);
        }

        public Row2 InsertNew(int index)
        {
            return this.Insert(index, new Row2());
        }

        public bool Contains(Row2 row)
        {
            return rows.Contains(row);
        }

        public int IndexOf(Row2 row)
        {
            return rows.IndexOf(row);
        }

        public Row2 Ensure(int index)
        {
            if (index < 0 || index >= this.Count())
            {
                rows.RemoveAt(index);
            }
            Row2 row = this.Item(index);
            return this.Remove(row);
        }

        public Row2 Insert(int index, Row2 row)
        {
            Workbook book = this.Workbook();
            // Without a workbook the limit is 65536 rows.
            int maxRows = book != null ? book.MaxRows() : 65536;
            
            {
                if (this.Count() >= maxRows)
                {
                    String message = Strings.TooManyRowsFmt;
                    message = string.Format(message, maxRows);
                    throw new System.ArgumentException(message);
                }
                // A row still listed by any sheet, this one included, is rejected; a Duplicate
                // copy, whose sheet is null, is accepted.
                if (row.sheet != null && row.sheet.Rows().Contains(row))
                {
                    throw new System.ArgumentException(Strings.RowFromOtherSheet);
                }
                if (book != null && !book.ReadInProgress)
                {
                    book.DefinedNames().b(sheet, index, 1);
                    foreach (CellRange4 range in sheet.Merges())
                    {
                        range.InsertRows(sheet, index, 1);
                    }
                    book.Selection.b(sheet, index, 1);
                }
                row.sheet = sheet;
                if (row.cells != null)
                {
                    // Adds columns until the column list is at least as long as the row's cell
                    // list, so every cell position has a Column2.
                    while (sheet.ColumnList.Count() < row.cells.Count)
                    {
                        sheet.ColumnList.AddNew();
                    }
                }
                rows.Insert(index, row);
                return row;
            }
        }

        public Row2 Remove(Row2 row)
        {
            Workbook book = this.Workbook();
            int index = this.IndexOf(row);

            if (book != null)
            {
                // Uses index + 1 with a count of -1, where insertion passes index with a count of
                // 1.
                book.DefinedNames().b(sheet, index + 1, -1);
            }
            List<CellRange4> removed = new List<CellRange4>();
            foreach (CellRange4 range in sheet.Merges())
            {
                // Merges that lie wholly in this row on one sheet are dropped after the loop;
                // every other range is shifted by InsertRows with -1.
                if (range.SheetCount() == 1 && range.FirstRow() == index && range.LastRow() == index)
                {
                    removed.Add(range);
                }
                else
                {
                    range.InsertRows(sheet, index + 1, -1);
                }
            }
            foreach (CellRange4 range in removed)
            {
                sheet.Merges().b(range);
            }
            if (book != null)
            {
                book.Selection.b(sheet, index + 1, -1);
            }
            // Cells go away with the row object, so no other row's list changes.
            rows.Remove(row);
            return row;
        }

        public Row2 Item(int index)
        {
            // Reading past the end appends rows until index exists; each append is a full Insert
            // and can throw at the row limit.
            while (this.Count() <= index)
            {
                AddNew();
            }
            return rows[index];
        }

        public int ScrollPosition()
        {
            return scrollPosition;
        }

        public void ScrollPosition(int value)
        {
            scrollPosition = Math.Max(0, value);
        }

        internal RowCollection2 CopyToSheet(Worksheet target)
        {
            // Each row is copied with its cells cloned for the target and added directly, skipping
            // Insert's checks and adjustments.
            RowCollection2 copy = new RowCollection2(target);
            copy.ScrollPosition(this.ScrollPosition());
            for (int i = 0; i < this.Count(); i++)
            {
                Row2 row = this.Item(i).CopyToSheet(target);
                copy.rows.Add(row);
            }
            return copy;
        }

        internal void ReadRowRecord(BiffReader reader)
        {
            // Fields as read: row index, two skipped words, height, a skipped 32-bit value, option
            // flags and format index.
            int index = reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            int height = reader.ReadUInt16();
            reader.ReadInt32();
            int flags = reader.ReadUInt16();
            int xf = reader.ReadWord();
            // Item creates rows up to index if the record points past the end.
            Row2 row = this.sheet.Rows().Item(index);
            // Bit 15 of the height marks a default height, so the height is applied only when that
            // bit is clear.
            if ((height & 32768) == 0)
            {
                row.Height(height);
            }
            // Flag bits: mask 15 outline level, 16 collapsed, 32 hidden, 64 custom height, 128 has
            // format.
            row.outlineLevel = flags & 15;
            row.collapsed = (flags & 16) != 0;
            row.hidden = (flags & 32) != 0;
            // Runs after Height(), which sets customHeight for any height, so the flag read from
            // the file is what stays.
            row.HasCustomHeight((flags & 64) != 0);
            {
                bool hasFormat = (flags & 128) != 0;
                if (hasFormat)
                {
                    if (xf > 0 && xf < this.sheet.Book().CellFormats.Count)
                    {
                        row.Format(this.sheet.Book().CellFormats[xf]);
                    }
                    else
                    {
                        // If the full value is not a valid index, only its low 12 bits are tried;
                        // for example, 0x100F becomes 15. Index 0 never sets a format.
                        xf &= 4095;
                        if (xf > 0 && xf < this.sheet.Book().CellFormats.Count)
                        {
                            row.Format(this.sheet.Book().CellFormats[xf]);
                        }
                    }
                }
            }
        }

        internal void WriteRows(BiffWriter writer)
        {
            for (int i = 0; i < this.Count(); i++)
            {
                this.WriteRow(writer, i);
            }
        }

        internal void WriteRow(BiffWriter writer, int index)
        {
            Row2 row = sheet.Rows().Item(index);
            int columnCount = this.sheet.Columns().Count();
            // A row with no columns, no format, the default height and a visible state writes
            // nothing.
            if (columnCount == 0 && row.Format() == null && row.Height() < 0 && row.Visible())
            {
                return;
            }
            // The default height is the sheet's ColumnLimitValue with bit 15 set; for example, 300
            // becomes 33068.
            int height = sheet.ColumnLimitValue | 32768;
            {
                if (row.height >= 0)
                {
                    // An explicit height keeps only its low 15 bits, with the default marker
                    // clear.
                    height = row.height & 32767;
                }
                else
                {
                    // With no row height, the marker is cleared whenever the sheet value is not
                    // 300.
                    bool nonDefault = sheet.ColumnLimitValue != 300;
                    if (nonDefault)
                    {
                        height &= 32767;
                    }
                }
                // Flag 256 is set in every record.
                int flags = 256;
                if (row.hidden)
                {
                    flags |= 32;
                }
                if (row.collapsed)
                {
                    flags |= 16;
                }
                if (row.HasCustomHeight())
                {
                    flags |= 64;
                }
                {
                    bool hasFormat = row.format != null;
                    if (hasFormat)
                    {
                        flags |= 128;
                    }
                }
                if (row.outlineLevel > 0)
                {
                    // The outline level goes into the low bits, the same bits ReadRowRecord masks
                    // with 15.
                    flags |= row.outlineLevel;
                }
                // Skipped when the flags equal the sheet's LastColumnSetting and the height is not
                // positive.
                if (flags != this.sheet.LastColumnSetting || row.height > 0)
                {
                    {
                        writer.BeginRecord(RecordType.Row);
                        // Writes the index, a zero, the column count, the height, a zero 32-bit
                        // value, the flags and xfIndex.
                        writer.WriteUInt16((ushort)index);
                        writer.WriteUInt16((ushort)0);
                        writer.WriteUInt16((ushort)columnCount);
                        writer.WriteUInt16((ushort)height);
                        writer.WriteUInt32(0u);
                        writer.WriteUInt16((ushort)flags);
                        writer.WriteUInt16((ushort)row.xfIndex);
                        writer.EndRecord();
                    }
                }
            }
        }
    }
}
