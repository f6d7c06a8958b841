/*
 * Holds one worksheet cell's value, format reference, format index, text and optional formula, and
 * converts cells to and from binary spreadsheet records. Reading enters through ReadCellRecord,
 * which sends single-cell records to ReadSingleCell and run records to ReadMultiCell. Both end in
 * StoreCell, which turns date-formatted numbers into DateTime and writes the cell's fields.
 * Writing enters through WriteCellRun, which packs runs of blank cells or small whole numbers into
 * one record each and otherwise hands the cell to WriteCell. ErrorFromCode with ErrorToCode, and
 * ToDateTime with FromDateTime, are paired conversions shared by both paths so values round-trip.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace C1.ZenraFen
{
    internal class Cell2 : ICloneable
    {
        /// <summary>
        /// The cell's value: a string, number, bool, DateTime, an Exception standing for an error
        /// code, or null. The read path assigns it directly and so bypasses the Value setter and
        /// its formula cleanup.
        /// </summary>
        internal object StoredValue;
        internal SellaRex2 FormatRef;
        /// <summary>
        /// Format index written into records. 0 counts as unset, and the writers then fall back to
        /// the row's index and then to the column's index.
        /// </summary>
        internal int XfIndex;
        /// <summary>
        /// When non-empty, WriteCell writes a Hyperlink record for this text ahead of the cell's
        /// value record.
        /// </summary>
        internal string TextValue;
        internal CellFormula FormulaObject;

        internal Cell2()
        {

        }

        /// <summary>
        /// Same as Duplicate, so a clone made through ICloneable never keeps a formula.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Duplicate();
        }

        public Cell2 Duplicate()
        {
            // Passing no sheet means the copy always comes back without a formula.
            return this.CloneForSheet(null);
        }

        /// <summary>
        /// Makes a shallow copy. FormatRef, XfIndex and TextValue come across as they stand, and
        /// only a StoredValue that implements ICloneable gets its own copy. The formula is carried
        /// over only when a sheet belonging to a workbook is given; it is then cloned for that
        /// sheet and owned by it.
        /// </summary>
        internal Cell2 CloneForSheet(Worksheet sheet)
        {
            Cell2 clone = (Cell2)MemberwiseClone();
            if (this.StoredValue is ICloneable)
            {
                clone.StoredValue = ((ICloneable)this.StoredValue).Clone();
            }
            // Cleared because MemberwiseClone copied the reference; without this the clone would
            // share this cell's formula object whenever no suitable sheet is passed.
            clone.FormulaObject = null;
            if (this.FormulaObject != null && sheet != null && sheet.OwnerWorkbook != null)
            {
                clone.FormulaObject = this.FormulaObject.CloneForOwner(sheet);
                clone.FormulaObject.owner = sheet;
            }
            return clone;
        }

        public object Value
        {
            get
            {
                return this.StoredValue;
            }
            set
            {
                // Setting any value replaces the formula. If the formula is registered in its
                // sheet and spans a range, every other cell in that range loses its formula too.
                // The formula is also taken out of the sheet's HyperlinkList before this cell lets
                // go of it.
                this.StoredValue = value;
                if (this.FormulaObject != null)
                {
                    if (this.FormulaObject.GetIndexInSheet() != -1)
                    {
                        if (this.FormulaObject.GetRange() != null)
                        {
                            // The loops go from corners[0] to corners[1] inclusive. For rows 2..3
                            // and columns 1..2 that is four cells, and EnsureCell may create any
                            // that are missing.
                            CellAddress[] corners = this.FormulaObject.GetRange().GetCorners();
                            int row = corners[0].Row;
                            while (row <= corners[1].Row)
                            {
                                int col = corners[0].Column;
                                while (col <= corners[1].Column)
                                {
                                    Cell2 cell = this.FormulaObject.GetOwnerWorksheet().EnsureCell(row, col);
                                    // This cell is skipped here because its formula is still
                                    // needed for the list removal below. It is cleared last.
                                    if (cell != null && cell != this)
                                    {
                                        cell.FormulaObject = null;
                                    }
                                    col++;
                                }
                                row++;
                            }
                        }
                        this.FormulaObject.GetOwnerWorksheet().HyperlinkList.Remove(this.FormulaObject);
                    }
                    this.FormulaObject = null;
                }
            }
        }

        internal SellaRex2 Format
        {
            get
            {
                return this.FormatRef;
            }
            set
            {
                this.FormatRef = value;
            }
        }

        public string Text
        {
            get
            {
                return this.TextValue;
            }
            set
            {
                // Also fills the value when the cell has none, so a cell given only text is not
                // treated as empty when written. An existing value is left untouched.
                this.TextValue = value;
                if (this.StoredValue == null)
                {
                    this.StoredValue = value;
                }
            }
        }

        public String Formula
        {
            // Reads back the formula object's text, or an empty string when there is none.
            get
            {
                if (this.FormulaObject == null)
                {
                    return string.Empty;
                }
                return this.FormulaObject.ToText();
            }
            set
            {
                // Null or empty text removes the formula. Any other text builds a new CellFormula
                // that has no owner sheet yet; WriteCell attaches the sheet and compiles it when
                // saving.
                this.FormulaObject = (String.IsNullOrEmpty(value) ? null : new CellFormula(value));
            }
        }

        public void SetValueAndFormat(object value, SellaRex2 format)
        {
            // Goes through the Value setter, so any formula on the cell is dropped as well.
            this.Value = value;
            this.Format = format;
        }

        public String GetDisplayText()
        {
            // The checks run in order: string, Exception, null, DateTime, then any other value
            // shown as a double.
            if (this.StoredValue is String)
            {
                // A string starting with an RTF header is parsed with a throwaway workbook, and
                // only its plain text is returned.
                if (((String)this.StoredValue).StartsWith("{\\rtf"))
                {
                    Workbook book = new Workbook();
                    RtfParser parser = new RtfParser(book);
                    parser.RtfText = (String)this.StoredValue;
                    return parser.PlainText;
                }
                return (String)this.StoredValue;
            }
            if (this.StoredValue is Exception)
            {
                return ((Exception)this.StoredValue).Message;
            }
            if (this.StoredValue == null)
            {
                return string.Empty;
            }
            if (this.StoredValue is DateTime)
            {
                // Uses the current culture's short date pattern. The numeric branch below also
                // formats with the current culture.
                return ((DateTime)this.StoredValue).ToShortDateString();
            }
            try
            {
                // Other values print as doubles, so an int 5 shows as 5 and a bool true as 1. A
                // type that Convert cannot turn into a double, such as a Guid, throws
                // InvalidCastException and falls back to its own ToString.
                return Convert.ToDouble(this.StoredValue).ToString();
            }
            catch (InvalidCastException)
            {
                return this.StoredValue.ToString();
            }
        }

        internal static void ReadCellRecord(Worksheet sheet, BiffReader reader)
        {
            // Record types that are not listed are ignored and leave the sheet unchanged.
            switch (reader.Type)
            {
                case RecordType.Formula:
                case RecordType.Blank:
                case RecordType.Number:
                case RecordType.BoolErr:
                case RecordType.Rk:
                case RecordType.Label:
                case RecordType.LabelSst:
                    {
                        ReadSingleCell(sheet, reader);
                        break;
                    }
                case RecordType.MulRk:
                case RecordType.MulBlank:
                    {
                        ReadMultiCell(sheet, reader);
                        break;
                    }
            }
        }

        internal static int WriteCellRun(Worksheet sheet, BiffWriter writer, int row, int col)
        {
            // Writes the cells from (row, col) and returns how many columns the call covered. Two
            // or more blanks become one MulBlank record. Otherwise two or more RK-sized numbers
            // become one MulRk record. Otherwise WriteCell writes the single cell and 1 is
            // returned. Because blanks are checked first, an empty cell never starts an RK run.
            int blankCount = CountBlankRun(sheet, row, col);
            if (blankCount > 1)
            {
                // Record layout: row, first column, one format index per cell, then last column.
                // For blanks at columns 3..6, blankCount is 4 and the last column is 3 + 4 - 1 =
                // 6.
                writer.BeginRecord(RecordType.MulBlank);
                writer.WriteInt16((short)row);
                writer.WriteInt16((short)col);
                int i = 0;
                while (i < blankCount)
                {
                    Cell2 cell = sheet.FindCell(row, col + i);
                    // Format index fallback: the cell's own index, then the row's, then the
                    // column's. A value of 0 at every level is written as 0.
                    int xf = (cell != null) ? cell.XfIndex : 0;
                    if (xf == 0)
                    {
                        xf = sheet.Rows[row].xfIndex;
                    }
                    if (xf == 0)
                    {
                        xf = sheet.Columns[col + i].xfIndex;
                    }
                    writer.WriteUInt16((ushort)xf);
                    i++;
                }
                writer.WriteInt16((short)((col + blankCount) - 1));
                writer.EndRecord();
                return blankCount;
            }
            int rkCount = CountRkRun(sheet, row, col);
            if (rkCount > 1)
            {
                writer.BeginRecord(RecordType.MulRk);
                writer.WriteInt16((short)row);
                writer.WriteInt16((short)col);
                for (int j = 0; j < rkCount; j++)
                {
                    Cell2 rkCell = sheet.FindCell(row, col + j);
                    int rkXf = (rkCell != null) ? rkCell.XfIndex : 0;
                    if (rkXf == 0)
                    {
                        rkXf = sheet.Rows[row].xfIndex;
                    }
                    if (rkXf == 0)
                    {
                        rkXf = sheet.Columns[col + j].xfIndex;
                    }
                    writer.WriteUInt16((ushort)rkXf);
                    // CountRkRun stops at missing cells, so rkCell is set here and its value
                    // already passed FitsRk.
                    double number = Convert.ToDouble(rkCell.Value);
                    // RK packing: the whole number is shifted left two bits and bit 1 is set. For
                    // example, 7 gives 28 | 2 = 30.
                    int rk = (((int)number) << 2) | 2;
                    writer.WriteInt32(rk);
                }
                writer.WriteInt16((short)((col + rkCount) - 1));
                writer.EndRecord();
                return rkCount;
            }
            WriteCell(sheet, writer, row, col);
            return 1;
        }

        /// <summary>
        /// Counts consecutive columns from col, stopping at the sheet's column count. A column
        /// counts while its cell is missing or has no formula, value or text. A cell with only a
        /// format still counts as blank, and its format index goes into the MulBlank record.
        /// </summary>
        private static int CountBlankRun(Worksheet sheet, int row, int col)
        {
            int current = col;
            while (true)
            {
                if (current >= sheet.Columns.Count)
                {
                    break;
                }
                Cell2 cell = sheet.FindCell(row, current);
                if ((cell != null) && ((cell == null) || (((cell.FormulaObject != null) || (cell.Value != null)) || (cell.Text != null))))
                {
                    break;
                }
                current++;
            }
            return (current - col);
        }

        private static int CountRkRun(Worksheet sheet, int row, int col)
        {
            // Counts consecutive existing cells that hold an RK-sized number with no formula and
            // no text. A cell with text ends the run so that WriteCell can write its hyperlink
            // record.
            int current = col;
            while (current < sheet.Columns.Count)
            {
                Cell2 cell = sheet.FindCell(row, current);
                if ((cell == null) || (!cell.IsRkCompatible || (cell.Text != null)))
                {
                    break;
                }
                current++;
            }
            return (current - col);
        }

        private bool IsRkCompatible
        {
            get
            {
                // True only for a cell without a formula whose value is one of the eleven numeric
                // types listed and passes FitsRk. A string of digits does not qualify.
                if (this.FormulaObject != null)
                {
                    return false;
                }
                if (!(this.StoredValue is byte || this.StoredValue is sbyte || this.StoredValue is short || this.StoredValue is ushort ||
                      this.StoredValue is int || this.StoredValue is uint || this.StoredValue is long || this.StoredValue is ulong ||
                      this.StoredValue is float || this.StoredValue is double || this.StoredValue is decimal))
                {
                    return false;
                }
                double doubleValue = Convert.ToDouble(this.StoredValue);
                return FitsRk(doubleValue);
            }
        }

        private static bool FitsRk(double number)
        {
            // True when the number is whole and survives packing into 30 bits. 5.0 packs to 22 and
            // unpacks to 5, so it fits. 5.5 also packs to 22, but 5 differs from 5.5, so it does
            // not. In the default unchecked context 536870912 (2^29) shifts into the sign bit and
            // unpacks as -536870912, so whole numbers fit only from -2^29 to 2^29 - 1.
            int rk = (((int)number) << 2) | 2;
            return (number == (rk >> 2));
        }

        private static bool IsEmptyValue(object value)
        {
            // Null, DBNull, the empty string and Image or Shape values all count as empty. Such
            // cells are written as Blank records or skipped, never as data.
            return value == null || value == DBNull.Value || value.Equals(string.Empty) || value is Image || value is Shape;
        }

        private static void WriteCell(Worksheet sheet, BiffWriter writer, int row, int col)
        {
            // Writes one cell: first a Hyperlink record when the cell has text, then one record
            // chosen by the value's type. A formula takes precedence over the plain value records,
            // as long as it has tokens.
            Row2 rowData = sheet.Rows[row];
            // Reads the row's cell list directly rather than through EnsureCell, so a missing cell
            // at this position is not created and nothing is written for it.
            if ((rowData.cells == null) || (col >= rowData.cells.Count))
            {
                return;
            }
            Cell2 cell = rowData.cells[col];
            if (cell == null)
            {
                return;
            }
            if ((cell.Text != null) && (cell.Text.Length > 0))
            {
                // Widens the hyperlink to the right while neighbours have equal text, then
                // downward by whole rows. If (2,3), (2,4), (3,3) and (3,4) all hold "X", colCount
                // and rowCount are both 2 and one record covers the 2x2 block.
                int colCount = 1;
                for (int i = col + 1; i < sheet.Columns.Count; i++)
                {
                    if (!cell.Text.Equals(sheet.EnsureCell(row, i).Text))
                    {
                        break;
                    }
                    // Matched neighbours lose their text so that they do not write their own
                    // hyperlink records when their columns come up.
                    sheet.EnsureCell(row, i).Text = null;
                    colCount++;
                }
                int rowCount = 1;
                for (int j = row + 1; j < sheet.Rows.Count; j++)
                {
                    int matched = 0;
                    // A row joins only when all colCount cells match. A partial match leaves the
                    // cells' text in place and ends the rectangle.
                    for (int k = col; k < (col + colCount); k++)
                    {
                        if (cell.Text.Equals(sheet.EnsureCell(j, k).Text))
                        {
                            matched++;
                        }
                    }
                    if (matched != colCount)
                    {
                        break;
                    }
                    for (int k = col; k < (col + colCount); k++)
                    {
                        sheet.EnsureCell(j, k).Text = null;
                    }
                    rowCount++;
                }
                HyperlinkRecord link = new HyperlinkRecord(row, col, rowCount, colCount, cell.Text);
                writer.BeginRecord(RecordType.Hyperlink);
                link.Write(writer);
                writer.EndRecord();
            }
            object value = cell.Value;
            // An empty value is still written, as a Blank record, when the cell has a format or a
            // formula. Otherwise nothing follows for this cell.
            if (IsEmptyValue(value))
            {
                if ((cell.Format == null) && (cell.FormulaObject == null))
                {
                    return;
                }
            }
            // Same fallback as the run writers: the cell's index, then the row's, then the
            // column's.
            int xf = cell.XfIndex;
            if (xf == 0)
            {
                xf = sheet.Rows[row].xfIndex;
            }
            if (xf == 0)
            {
                xf = sheet.Columns[col].xfIndex;
            }
            if (cell.FormulaObject != null)
            {
                // A formula set from text has no owner sheet yet, so it gets the sheet being
                // written.
                if (cell.FormulaObject.GetOwnerWorksheet() == null)
                {
                    cell.FormulaObject.SetOwnerWorksheet(sheet);
                }
                // A formula without owner and tokens is compiled by setting its text again. If
                // that throws, the cell loses its formula and the exception still reaches the
                // caller.
                if (!cell.FormulaObject.HasOwnerAndTokens)
                {
                    try
                    {
                        cell.FormulaObject.SetFormulaText((string)cell.FormulaObject.GetFormulaText());
                    }
                    catch (Exception)
                    {
                        cell.FormulaObject = null;
                        throw;
                    }
                }
                byte[] tokens = cell.FormulaObject.TokenBytes;
                // When compiling yields no tokens, control falls through and the cached value is
                // written as a plain record below.
                if (tokens != null)
                {
                    writer.BeginRecord(RecordType.Formula);
                    writer.WriteUInt16((ushort)row);
                    writer.WriteUInt16((ushort)col);
                    writer.WriteUInt16((ushort)xf);
                    // The next 8 bytes carry the cached result. A non-double result uses a type
                    // byte (0 string, 1 bool, 2 error, 3 empty), a data byte at offset 2 and
                    // ushort.MaxValue in the last two bytes, which matches what ReadSingleCell
                    // parses. Any other result is one 8-byte double.
                    if (value is string)
                    {
                        // A string result only flags type 0 here. The text itself follows in a
                        // String record after the formula's other records.
                        writer.WriteByte((byte)0);
                        writer.WriteByte((byte)0);
                        writer.WriteInt32(0);
                        writer.WriteUInt16(ushort.MaxValue);
                    }
                    else if (value is bool)
                    {
                        writer.WriteByte((byte)1);
                        writer.WriteByte((byte)0);
                        writer.WriteByte((byte)(((bool)value) ? 1 : 0));
                        writer.WriteInt16((short)0);
                        writer.WriteByte((byte)0);
                        writer.WriteUInt16(ushort.MaxValue);
                    }
                    else if (value is Exception)
                    {
                        value = ErrorToCode((Exception)value);
                        writer.WriteByte((byte)2);
                        writer.WriteByte((byte)0);
                        writer.WriteByte((byte)value);
                        writer.WriteInt16((short)0);
                        writer.WriteByte((byte)0);
                        writer.WriteUInt16(ushort.MaxValue);
                    }
                    else if (value == null)
                    {
                        writer.WriteByte((byte)3);
                        writer.WriteByte((byte)0);
                        writer.WriteInt32(0);
                        writer.WriteUInt16(ushort.MaxValue);
                    }
                    else if (value is DateTime)
                    {
                        writer.WriteDouble(FromDateTime((DateTime)value));
                    }
                    else
                    {
                        writer.WriteDouble(Convert.ToDouble(value));
                    }
                    // Only the low 8 flag bits go into the options field. A nonzero workbook calc
                    // mode forces AlwaysCalc on.
                    FormulaFlags flags = cell.FormulaObject.GetFlags();
                    if ((sheet.Book != null) && ((int)sheet.Book.CalcMode != 0))
                    {
                        flags |= FormulaFlags.AlwaysCalc;
                    }
                    ushort options = (ushort)(((int)flags) & 0xff);
                    writer.WriteUInt16(options);
                    writer.WriteInt32(0);
                    writer.WriteBytes(tokens);
                    writer.EndRecord();
                    // Array or shared-formula bytes, when present, follow as their own record.
                    // Otherwise a data-table formula writes a Table record with its range and
                    // parameters.
                    byte[] arrayBytes = cell.FormulaObject.ArrayBytes;
                    if (arrayBytes != null)
                    {
                        writer.BeginRecord(cell.FormulaObject.IsArrayFormula ? RecordType.Array : RecordType.SharedFormula);
                        writer.WriteBytes(arrayBytes);
                        writer.EndRecord();
                    }
                    else if (cell.FormulaObject.IsDataTable)
                    {
                        writer.BeginRecord(RecordType.Table);
                        CellAddress[] corners = cell.FormulaObject.GetRange().GetCorners();
                        writer.WriteUInt16((ushort)corners[0].Row);
                        // A single-corner range uses the same row and column for both first and
                        // last.
                        writer.WriteUInt16((ushort)((corners.Length > 1) ? corners[1].Row : corners[0].Row));
                        writer.WriteByte((byte)corners[0].Column);
                        writer.WriteByte((byte)((corners.Length > 1) ? corners[1].Column : corners[0].Column));
                        // The Table options add the formula flags above bit 16 to the low byte
                        // already written in the Formula record.
                        options |= (ushort)(((int)cell.FormulaObject.GetFlags()) >> 0x10);
                        writer.WriteUInt16(options);
                        writer.WriteUInt16((ushort)cell.FormulaObject.GetBaseRow());
                        writer.WriteUInt16((ushort)cell.FormulaObject.GetBaseColumn());
                        writer.WriteUInt16((ushort)cell.FormulaObject.GetOffsetRow());
                        writer.WriteUInt16((ushort)cell.FormulaObject.GetOffsetColumn());
                        writer.EndRecord();
                    }
                    // The String record comes last. That is the order ReadSingleCell expects when
                    // it loads the next block for a type 0 result.
                    if (value is string)
                    {
                        writer.BeginRecord(RecordType.String);
                        writer.WriteString((string)value);
                        writer.EndRecord();
                    }
                    return;
                }
            }
            if (IsEmptyValue(value))
            {
                writer.BeginRecord(RecordType.Blank);
                writer.WriteUInt16((ushort)row);
                writer.WriteUInt16((ushort)col);
                writer.WriteUInt16((ushort)xf);
                writer.EndRecord();
                return;
            }
            if (value is string)
            {
                // A string already in the workbook's shared string table is written as a 4-byte
                // index. Any other string is written inline as a Label.
                int stringIndex = sheet.Book.SharedStrings.IndexOf((string)value);
                if (stringIndex > -1)
                {
                    writer.BeginRecord(RecordType.LabelSst);
                    writer.WriteUInt16((ushort)row);
                    writer.WriteUInt16((ushort)col);
                    writer.WriteUInt16((ushort)xf);
                    writer.WriteInt32(stringIndex);
                    writer.EndRecord();
                    return;
                }
                writer.BeginRecord(RecordType.Label);
                writer.WriteUInt16((ushort)row);
                writer.WriteUInt16((ushort)col);
                writer.WriteUInt16((ushort)xf);
                writer.WriteString((string)value);
                writer.EndRecord();
                return;
            }
            if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint ||
                value is long || value is ulong || value is float || value is double || value is decimal)
            {
                // A float goes through decimal first, so its shortest decimal form converts to
                // double. For example, 0.1f gives 0.1 instead of 0.100000001490116. NaN, infinity
                // and floats beyond decimal's range stay floats.
                if (value is float)
                {
                    try
                    {
                        value = Convert.ToDecimal(value);
                    }
                    catch (OverflowException)
                    {
                    }
                }
                double number = Convert.ToDouble(value);
                // NaN becomes code 0x2a and infinity code 7, which ErrorFromCode reads back as
                // "#N/A!" and "#DIV/0!". The final byte 1 marks an error rather than a bool.
                if (double.IsNaN(number) || double.IsInfinity(number))
                {
                    int errorCode = double.IsNaN(number) ? 0x2a : 7;
                    writer.BeginRecord(RecordType.BoolErr);
                    writer.WriteUInt16((ushort)row);
                    writer.WriteUInt16((ushort)col);
                    writer.WriteUInt16((ushort)xf);
                    writer.WriteByte((byte)errorCode);
                    writer.WriteByte((byte)1);
                    writer.EndRecord();
                    return;
                }
                // Whole numbers within RK range use the 4-byte Rk record. Values such as 5.5 or
                // 1e12 use the 8-byte Number record.
                if (FitsRk(number))
                {
                    int rk = (((int)number) << 2) | 2;
                    writer.BeginRecord(RecordType.Rk);
                    writer.WriteUInt16((ushort)row);
                    writer.WriteUInt16((ushort)col);
                    writer.WriteUInt16((ushort)xf);
                    writer.WriteInt32(rk);
                    writer.EndRecord();
                    return;
                }
                writer.BeginRecord(RecordType.Number);
                writer.WriteUInt16((ushort)row);
                writer.WriteUInt16((ushort)col);
                writer.WriteUInt16((ushort)xf);
                writer.WriteDouble(number);
                writer.EndRecord();
                return;
            }
            if (value is bool)
            {
                // A bool is written as BoolErr with data 1 or 0 and a final byte 0, marking a bool
                // rather than an error.
                value = (byte)(((bool)value) ? 1 : 0);
                writer.BeginRecord(RecordType.BoolErr);
                writer.WriteUInt16((ushort)row);
                writer.WriteUInt16((ushort)col);
                writer.WriteUInt16((ushort)xf);
                writer.WriteByte((byte)value);
                writer.WriteByte((byte)0);
                writer.EndRecord();
                return;
            }
            if (value is DateTime)
            {
                // Dates are stored as serial numbers. On reading, StoreCell turns them back into
                // DateTime only when the cell's format is a date format.
                value = FromDateTime((DateTime)value);
                writer.BeginRecord(RecordType.Number);
                writer.WriteUInt16((ushort)row);
                writer.WriteUInt16((ushort)col);
                writer.WriteUInt16((ushort)xf);
                writer.WriteDouble((double)value);
                writer.EndRecord();
                return;
            }
            if (value is Exception)
            {
                // The error's message is mapped to its code by ErrorToCode, and the final byte 1
                // marks it as an error.
                value = ErrorToCode((Exception)value);
                writer.BeginRecord(RecordType.BoolErr);
                writer.WriteUInt16((ushort)row);
                writer.WriteUInt16((ushort)col);
                writer.WriteUInt16((ushort)xf);
                writer.WriteByte((byte)value);
                writer.WriteByte((byte)1);
                writer.EndRecord();
                return;
            }
            SellaRex2 format = cell.Format;
            // Any other value becomes a Label. An IFormattable value with a non-empty number
            // format is formatted with that format in the invariant culture; anything else uses
            // ToString. These labels never go through the shared string table.
            value = ((value is IFormattable) && (format != null)) && ((format.NumberFormat != null) && (format.NumberFormat.Length > 0)) ? ((IFormattable)value).ToString(format.NumberFormat, CultureInfo.InvariantCulture) : value.ToString();
            writer.BeginRecord(RecordType.Label);
            writer.WriteUInt16((ushort)row);
            writer.WriteUInt16((ushort)col);
            writer.WriteUInt16((ushort)xf);
            writer.WriteString((string)value);
            writer.EndRecord();
        }

        private static void ReadSingleCell(Worksheet sheet, BiffReader reader)
        {
            // Reads the common header of row, column and format index, decodes the value by record
            // type, then passes everything to StoreCell. An unhandled record type returns without
            // storing.
            Workbook book = sheet.Book;
            int row = reader.ReadUInt16();
            int col = reader.ReadUInt16();
            int xf = reader.ReadWord();
            object value = null;
            CellFormula formula = null;
            switch (reader.Type)
            {
                case RecordType.Label:
                    {
                        value = reader.ReadString();
                        break;
                    }
                case RecordType.BoolErr:
                    {
                        byte data = reader.ReadByte();
                        byte isError = reader.ReadByte();
                        if (isError != 0)
                        {
                            value = ErrorFromCode(data);
                        }
                        else
                        {
                            value = (data != 0);
                        }
                        break;
                    }
                case RecordType.LabelSst:
                    {
                        int stringIndex = reader.ReadInt32();
                        // An index outside the shared string table leaves the value null.
                        if ((stringIndex > -1) && (stringIndex < book.SharedStrings.Count))
                        {
                            value = book.SharedStrings[stringIndex];
                        }
                        break;
                    }
                case RecordType.Number:
                    {
                        value = reader.ReadDouble();
                        break;
                    }
                case RecordType.Rk:
                    {
                        value = reader.ReadRkNumber();
                        break;
                    }
                case RecordType.Formula:
                    {
                        // The 8 result bytes are read as a type byte, a skipped byte, the data
                        // byte, three skipped bytes and the marker.
                        byte resultType = reader.ReadByte();
                        reader.ReadByte();
                        byte resultData = reader.ReadByte();
                        reader.ReadBytes(3);
                        ushort marker = reader.ReadUInt16();
                        // Any marker other than 0xffff means the 8 bytes were a double, so the
                        // reader moves back to offset 6, just past row, column and format index,
                        // and reads them again as one value.
                        if (marker == 0xffff)
                        {
                            // An unknown type byte leaves the value null.
                            switch (resultType)
                            {
                                case 0:
                                    {
                                        value = string.Empty;
                                        break;
                                    }
                                case 1:
                                    {
                                        value = resultData != 0;
                                        break;
                                    }
                                case 2:
                                    {
                                        value = ErrorFromCode(resultData);
                                        break;
                                    }
                                case 3:
                                    {
                                        value = null;
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            reader.Position = 6L;
                            value = reader.ReadDouble();
                        }
                        formula = new CellFormula(sheet, reader);
                        // A shared formula is anchored at this cell's row and column. Shared
                        // formulas with multi-cell references go into the sheet's HyperlinkList,
                        // and data-table formulas go into its CommentList.
                        if (formula.IsSharedFormula)
                        {
                            formula.SetOffsetRow(row);
                            formula.SetOffsetColumn(col);
                            if (formula.IsMultiCellReference)
                            {
                                sheet.HyperlinkList.Add(formula);
                            }
                        }
                        else if (formula.IsDataTable)
                        {
                            sheet.CommentList.Add(formula);
                        }
                        // The text of a string result is in the record that follows. If that
                        // record is of another type, the value stays the empty string.
                        if ((marker == 0xffff) && (resultType == 0))
                        {
                            reader.LoadNextBlock();
                            if (reader.Type == RecordType.String)
                            {
                                value = reader.ReadString();
                            }
                        }
                        break;
                    }
                case RecordType.Blank:
                    {
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            StoreCell(sheet, row, col, xf, value, formula);
        }

        private static void ReadMultiCell(Worksheet sheet, BiffReader reader)
        {
            // Expands a MulBlank or MulRk record into one StoreCell call per column, starting at
            // firstCol.
            int row = reader.ReadUInt16();
            int firstCol = reader.ReadUInt16();
            int count = 0;
            ushort[] xfIndexes = null;
            double[] numbers = null;
            switch (reader.Type)
            {
                case RecordType.MulBlank:
                    {
                        // The 6 fixed bytes are row, first column and the trailing last column. A
                        // MulBlank entry is a 2-byte format index, and a MulRk entry is 6 bytes:
                        // the index plus a 4-byte RK. For example, a MulRk of length 24 holds (24
                        // - 6) / 6 = 3 cells.
                        count = (reader.RecordLength - 6) / 2;
                        xfIndexes = new ushort[count];
                        for (int j = 0; j < count; j++)
                        {
                            xfIndexes[j] = reader.ReadWord();
                        }
                        break;
                    }
                case RecordType.MulRk:
                    {
                        count = (reader.RecordLength - 6) / 6;
                        xfIndexes = new ushort[count];
                        numbers = new double[count];
                        for (int i = 0; i < count; i++)
                        {
                            xfIndexes[i] = reader.ReadWord();
                            numbers[i] = reader.ReadRkNumber();
                        }
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
            // The trailing last-column field is read and discarded, since the count already fixes
            // the run length.
            reader.ReadInt16();
            object value = null;
            for (int k = 0; k < count; k++)
            {
                // MulBlank leaves numbers null, so each of its cells gets a null value and only a
                // format.
                if (numbers != null)
                {
                    value = numbers[k];
                }
                StoreCell(sheet, row, firstCol + k, xfIndexes[k], value, null);
            }
        }

        private static void StoreCell(Worksheet sheet, int row, int col, int xf, object value, CellFormula formula)
        {
            // Looks up the format by index and turns a double into a DateTime when that format is
            // a date format. The fields are then assigned directly rather than through the Value
            // setter, so no formula cleanup runs. The parsed formula is kept only when the
            // workbook's PreserveRawRecords is set.
            SellaRex2 style = sheet.Book.CellFormats[xf];
            if (((value is double) && (style != null)) && (style.NumberFormat != null))
            {
                if (style.isDateFormat)
                {
                    value = ToDateTime((double)value, sheet.Book.Uses1904DateSystem);
                }
            }
            Cell2 cell = sheet.EnsureCell(row, col);
            cell.StoredValue = value;
            cell.FormatRef = style;
            cell.FormulaObject = sheet.Book.PreserveRawRecords ? formula : null;
        }

        internal static Exception ErrorFromCode(byte code)
        {
            // Turns an error code into an Exception whose message is the error text. Unknown codes
            // give "#N/A!", the same as 0x2a.
            switch (code)
            {
                case 0:
                    {
                        return new Exception("#NULL!");
                    }
                case 7:
                    {
                        return new Exception("#DIV/0!");
                    }
                case 15:
                    {
                        return new Exception("#VALUE!");
                    }
                case 0x17:
                    {
                        return new Exception("#REF!");
                    }
                case 0x1d:
                    {
                        return new Exception("#NAME?");
                    }
                case 0x24:
                    {
                        return new Exception("#NUM!");
                    }
                case 0x2a:
                    {
                        return new Exception("#N/A!");
                    }
            }
            return new Exception("#N/A!");
        }

        internal static byte ErrorToCode(Exception error)
        {
            // The inverse of ErrorFromCode, done by substring search on the upper-cased message;
            // the first match wins. Every message ErrorFromCode produces maps back to its own
            // code, and a message matching none, such as "oops", gives 0x2a.
            string upper = error.Message.ToUpper();
            if (upper.IndexOf("NULL") >= 0)
            {
                return 0;
            }
            if (upper.IndexOf("DIV") >= 0)
            {
                return 7;
            }
            if (upper.IndexOf("VALUE") >= 0)
            {
                return 15;
            }
            if (upper.IndexOf("REF") >= 0)
            {
                return 0x17;
            }
            if (upper.IndexOf("NAME") >= 0)
            {
                return 0x1d;
            }
            if (upper.IndexOf("NUM") >= 0)
            {
                return 0x24;
            }
            if (upper.IndexOf("N/A") >= 0)
            {
                return 0x2a;
            }
            return 0x2a;
        }

        internal static DateTime ToDateTime(double serial, bool uses1904)
        {
            // Serial 1.0 gives 1899-12-31 from FromOADate and 1900-01-01 after the day added below
            // the cutoff, while serial 61 gives 1900-03-01 unchanged. With the 1904 system, serial
            // 1.0 becomes 1899-12-31 plus four years and a day, which is 1904-01-01.
            DateTime time = DateTime.FromOADate(serial);
            if (uses1904)
            {
                time = time.AddYears(4);
                time = time.AddDays(1.0);
            }
            if (time < leapYearCutoff)
            {
                time = time.AddDays(1.0);
            }
            return time;
        }

        internal static double FromDateTime(DateTime date)
        {
            // Reverses ToDateTime's cutoff shift for the 1900 system. 1900-01-01 has OA date 2.0
            // and is stored as 1.0. Dates from 1900-03-01 on keep their OA value.
            double oADate = date.ToOADate();
            if ((date < leapYearCutoff) && (oADate > 1.0))
            {
                oADate -= 1.0;
            }
            return oADate;
        }

        /// <summary>
        /// Dates before this day are shifted by one day in both conversions.
        /// </summary>
        private static DateTime leapYearCutoff = new DateTime(1900, 3, 1);
    }
}
