/*
 * Keeps a sheet's ordered list of Column2 objects and keeps every row's cell list in step with it,
 * since cells live in each Row2 at the column's position. Every addition goes through
 * InsertWithCells. It checks the column limit, passes the position to the defined names and the
 * selection, and shifts merged ranges unless the workbook is reading. It then inserts a cell slot
 * into each row and attaches the column. Remove undoes those steps, and Item grows the list on
 * demand. ReadColumnRecord and WriteColumns map columns to and from ColInfo records.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.ZenraFen
{
    [System.Reflection.DefaultMember("Item")]
    internal class ColumnCollection2 : IEnumerable
    {
        private Worksheet sheet;
        private List<Column2> columns;
        private int scrollPosition;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        internal ColumnCollection2(Worksheet sheet)
        {
            this.sheet = sheet;
            columns = new List<Column2>();
        }

        public int Count()
        {
            return columns.Count;
        }

        public Workbook Workbook()
        {
            return sheet.Book();
        }

        public Worksheet Sheet()
        {
            return sheet;
        }

        public void Clear()
        {
            // Cells are stored per row by column position, so dropping all columns also drops each
            // row's cell list.
            foreach (Row2 row in sheet.Rows())
            {
                row.cells = null;
            }
            columns.Clear();
            scrollPosition = 0;
        }

        public Column2 AddNew()
        {
            return this.InsertNew(this.Count());
        }

        public Column2 Add(Column2 column)
        {
            return this.Insert(this.Count(), column);
        }

        public Column2 InsertNew(int index)
        {
            return this.Insert(index, new Column2());
        }

        public bool Contains(Column2 column)
        {
            return columns.Contains(column);
        }

        public int IndexOf(Column2 column)
        {
            return columns.IndexOf(column);
        }

        public Column2 Ensure(int index)
        {
            if (index < 0 || index >= this.Count())
            {
                columns.RemoveAt(index);
            }
            Column2 column = this.Item(index);
            return this.Remove(column);
        }

        public Column2 Insert(int index, Column2 column)
        {
            return this.InsertWithCells(index, column, null);
        }

        public Column2 InsertWithCells(int index, Column2 column, Cell2[] cells)
        {
            Workbook book = this.Workbook();
            // Without a workbook the limit is 256 columns.
            int maxColumns = book != null ? book.MaxColumns() : 256;
            
            {
                if (this.Count() >= maxColumns)
                {
                    String message = Strings.TooManyColsFmt;
                    message = string.Format(message, maxColumns);
                    throw new System.ArgumentException(message);
                }
                // A column still listed by any sheet's collection, this one included, is rejected;
                // a Duplicate copy, whose sheet is null, passes.
                if (column.sheet != null && column.sheet.Columns().Contains(column))
                {
                    throw new System.ArgumentException(Strings.ColumnFromOtherSheet);
                }
                // Skipped while ReadInProgress is set, so loading columns from a file does not
                // move names, merged ranges or the selection.
                if (book != null && !book.ReadInProgress)
                {
                    book.DefinedNames().a(sheet, index, 1);
                    foreach (CellRange4 range in sheet.Merges())
                    {
                        range.InsertColumns(sheet, index, 1);
                    }
                    book.Selection.a(sheet, index, 1);
                }
            }
            {
                {
                    {
                        int cellCount;
                        int r;
                        Cell2 cell;
                        Row2 row;
                        cellCount = cells != null ? cells.Length : 0;
                        // Runs over the longer of the supplied cells and the existing rows; Item
                        // adds rows when cells has more entries than the sheet has rows.
                        for (r = 0; r < Math.Max(cellCount, this.sheet.Rows().Count()); r++)
                        {
                            cell = null;
                            if (r < cellCount && cells[r] != null)
                            {
                                // Supplied cells are duplicated, so the caller's array is not
                                // shared with the sheet.
                                cell = cells[r].Duplicate();
                            }
                            row = this.sheet.Rows().Item(r);
                            if (row.cells == null)
                            {
                                row.cells = new List<Cell2>();
                            }
                            // Pads short rows with nulls so Insert at index is in range. For
                            // example, an empty row with index 2 gets three nulls, then the new
                            // cell goes in at position 2, leaving four entries.
                            while (row.cells.Count <= index)
                            {
                                row.cells.Add(null);
                            }
                            row.cells.Insert(index, cell);
                        }
                    }
                    // Setting sheet here is what lets Width and Workbook on the column reach the
                    // book.
                    column.sheet = sheet;
                    columns.Insert(index, column);
                    return column;
                }
            }
        }

        public Column2 Remove(Column2 column)
        {
            Workbook book = this.Workbook();
            int index = this.IndexOf(column);

            if (book != null)
            {
                // Removal passes index + 1 with a count of -1, where insertion passes index with a
                // count of 1.
                book.DefinedNames().a(sheet, index + 1, -1);
            }
            // Merged ranges that lie wholly in this single column on one sheet are deleted after
            // the loop, not while Merges is being enumerated; every other range is shifted by
            // InsertColumns with -1.
            List<CellRange4> removed = new List<CellRange4>();
            foreach (CellRange4 range in sheet.Merges())
            {
                if (range.SheetCount() == 1 && range.FirstCol() == index && range.LastCol() == index)
                {
                    removed.Add(range);
                }
                else
                {
                    range.InsertColumns(sheet, index + 1, -1);
                }
            }
            foreach (CellRange4 range in removed)
            {
                sheet.Merges().b(range);
            }
            if (book != null)
            {
                book.Selection.a(sheet, index + 1, -1);
            }
            List<Cell2> rowCells;
            foreach (Row2 row in sheet.Rows())
            {
                rowCells = row.cells;
                // Rows whose lists end before this position hold no cell for the column and are
                // left as they are.
                if (rowCells != null && index < rowCells.Count)
                {
                    rowCells.RemoveAt(index);
                }
            }
            columns.Remove(column);
            return column;
        }

        public Column2 Item(int index)
        {
            // Reading past the end appends columns until index exists. Each append is a full
            // Insert, so it also pads every row, shifts names and merges outside reading, and can
            // throw at the column limit.
            while (this.Count() <= index)
            {
                AddNew();
            }
            return columns[index];
        }

        public int ScrollPosition()
        {
            return scrollPosition;
        }

        public void ScrollPosition(int value)
        {
            // Negative positions clamp to 0.
            scrollPosition = Math.Max(0, value);
        }

        internal ColumnCollection2 CopyToSheet(Worksheet target)
        {
            // The copy's list is filled directly, bypassing Insert, so no limit is checked and no
            // row cells, names or merges are touched.
            ColumnCollection2 copy = new ColumnCollection2(target);
            copy.ScrollPosition(this.ScrollPosition());
            for (int i = 0; i < this.Count(); i++)
            {
                Column2 column = this.Item(i).Duplicate();
                column.sheet = target;
                copy.columns.Add(column);
            }
            return copy;
        }

        internal void ReadColumnRecord(BiffReader reader)
        {
            // ColInfo layout: first column, last column, raw width, format index and option bits.
            int first = reader.ReadUInt16();
            int last = reader.ReadUInt16();
            int width = reader.ReadUInt16();
            int xf = reader.ReadWord();
            int options = reader.ReadUInt16();
            
            {
                // Columns above 255 are clamped to 255.
                if (last > 255)
                {
                    last = 255;
                }
                // A record running to column 255 from below 100, with no options and format 15, is
                // ignored, so it does not make Item create columns up to 255.
                if (last == 255 && first < 100 && options == 0 && xf == 15)
                {
                    return;
                }
                SellaRex2 style = null;
                // An out-of-range format index leaves the format null.
                if (xf >= 0 && xf < this.sheet.Book().CellFormats.Count)
                {
                    style = this.sheet.Book().CellFormats[xf];
                }
                for (int col = first; col <= last; col++)
                {
                    Column2 column = sheet.Columns().Item(col);
                    column.rawWidth = width;
                    // Option bits: 1 hidden, 4096 collapsed, 0xF00 outline level. For example,
                    // 0x1201 gives a hidden, collapsed column at level 2.
                    column.hidden = (options & 1) != 0;
                    column.collapsed = (options & 4096) != 0;
                    column.outlineLevel = (options & 0xF00) >> 8;
                    column.Format(style);
                }
            }
        }

        internal void WriteColumns(BiffWriter writer)
        {
            for (int i = 0; i < this.Count(); i++)
            {
                Column2 column = Item(i);
                // Only columns with an explicit width (which also needs a workbook), a hidden
                // state, a format or an outline level get a record.
                if (column.Width() >= 0 || !column.Visible() || column.Format() != null || column.OutlineLevel() != 0)
                {
                    // With no explicit width the sheet's DefaultColumnWidthUnits is written
                    // instead; values of 65534 and above are capped at 65533.
                    int width = column.rawWidth < 0 ? this.sheet.DefaultColumnWidthUnits : column.rawWidth;
                    if (width >= 65534)
                    {
                        width = 65533;
                    }
                    int flags = 0;
                    if (column.hidden)
                    {
                        flags |= 1;
                    }
                    if (column.rawWidth >= 0)
                    {
                        // Flag 2 marks an explicit width, matching the rawWidth >= 0 test used for
                        // the width value.
                        flags |= 2;
                    }
                    if (column.collapsed)
                    {
                        flags |= 4096;
                    }
                    if (column.outlineLevel > 0)
                    {
                        flags |= column.outlineLevel << 8;
                    }
                    writer.BeginRecord(RecordType.ColInfo);
                    // Each record covers one column, with first and last both i. It writes
                    // formatIndex rather than the format object and ends with a zero word.
                    writer.WriteUInt16((ushort)i);
                    writer.WriteUInt16((ushort)i);
                    writer.WriteUInt16((ushort)width);
                    writer.WriteUInt16((ushort)column.formatIndex);
                    writer.WriteUInt16((ushort)flags);
                    writer.WriteUInt16((ushort)0);
                    writer.EndRecord();
                }
            }
        }
    }
}
