/*
 * Holds one worksheet cell's value, style index, hyperlink and optional formula, and converts
 * cells to and from BIFF8 records. Reading starts in Read, which dispatches on the current record
 * code to single- or multi-cell parsers, which both end in StoreCell. StoreCell resolves the
 * style, turns date-formatted numbers into DateTime and keeps the formula only when the book asks
 * for it. Writing goes through WriteRecord, which first tries to cover a run of blank or
 * small-integer cells with one MULBLANK or MULRK record. Otherwise it calls WriteSingleCell, which
 * picks a record type from the value's runtime type. Both date converters share the March 1900
 * boundary held in _checkDate.
 */
using System;
using System.Globalization;
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Cell values are plain objects: strings, numeric types, bool, DateTime, Exception for error
    /// values, or null; WriteSingleCell chooses the record from that runtime type.
    /// </summary>
    internal class XLCell
    {
        /// <summary>
        /// Before 1 March 1900, OLE Automation dates and Excel's 1900 serials differ by one day
        /// because Excel counts a nonexistent 29 February 1900, so both converters shift by a day
        /// below this date.
        /// </summary>
        static private DateTime _checkDate = new DateTime(1900, 3, 1);

        internal object _value;
        internal XLStyle _style;
        /// <summary>
        /// Style record index written with the cell; 0 means none, in which case the writers fall
        /// back to the row's index and then the column's.
        /// </summary>
        internal int _ixfe;
        internal string _link;
        /// <summary>
        /// Formula tokens kept from a loaded file; null for plain values.
        /// </summary>
        internal XLFormula _formula;

        internal XLCell()
        {
        }

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                // Assigning a value drops any formula, so the cell is saved as a plain constant
                // afterwards; StoreCell sets the fields directly so that both are kept.
                _formula = null;
            }
        }
        internal XLStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }
        public string Hyperlink
        {
            get { return this._link; }
            set 
            { 
                this._link = value;
                // "Hyperlink" cells are always strings (treat it as a value, to get it saved in the file):
                if (_value == null)
                {
                    // Only an empty value is filled, so a link on a cell that already has content
                    // leaves that content as it is.
                    _value = value;
                }
            }
        }
        public void SetValue(object value, XLStyle style)
        {
            // Goes through the Value property, so any formula is cleared.
            Value = value;
            Style = style;
        }

        internal XLCell Clone()
        {
            // MemberwiseClone copies references, so style and formula stay shared with the
            // original; only a value that implements ICloneable gets its own copy.
            XLCell res = (XLCell)this.MemberwiseClone();
            if (_value is ICloneable)
            {
                res._value = ((ICloneable)_value).Clone();
            }
            return res;
        }

        #region biff8 records handling

        /// <summary>
        /// Handles biff8 records MULRK, MULBLANK, LABELSST, FORMULA, BLANK, NUMBER, LABEL, BOOLERR, RK
        /// </summary>
        internal static void Read(XLSheet sheet, BiffReader br)
        {
            // Record codes other than those listed are ignored here.
            switch (br.Code)
            {
                case BiffCode.FORMULA:
                case BiffCode.LABELSST:
                case BiffCode.BLANK:
                case BiffCode.NUMBER:
                case BiffCode.LABEL:
                case BiffCode.BOOLERR:
                case BiffCode.RK:
                    ReadSingleCell(sheet, br);
                    break;

                case BiffCode.MULRK:
                case BiffCode.MULBLANK:
                    ReadMultiCell(sheet, br);
                    break;
            }
        }

        /// <summary>
        /// returns number of cells in a row which were throughly processed
        /// </summary>
        internal static int WriteRecord(XLSheet sheet, BiffWriter bw, int rowIndex, int colIndex)
        {
            // optimization via MULBLANK / MULRK
            int mulBlankCount = GetMulBlankCount(sheet, rowIndex, colIndex);
            // A run needs at least two cells. A single empty cell goes to WriteSingleCell, which
            // writes a BLANK for it only if it has a style.
            if (mulBlankCount > 1)
            {
                bw.Open(BiffCode.MULBLANK);
                // Record layout is row, first column, one 2-byte style index per cell, then the
                // last column; for example, three blanks from column 4 end with last column 6.
                bw.Write((short)rowIndex);
                bw.Write((short)colIndex);
                for (int j = 0; j < mulBlankCount; j++)
                {
                    XLCell c = sheet.GetCell(rowIndex, colIndex + j);
                    int xf = c != null ? c._ixfe : 0;
                    // Style falls back from cell to row to column, and a missing cell counts as
                    // index 0.
                    if (xf == 0)
                    {
                        xf = sheet.Rows[rowIndex]._ixfe;
                    }
                    if (xf == 0)
                    {
                        xf = sheet.Columns[colIndex + j]._ixfe;
                    }
                    bw.Write((ushort)xf);
                }
                bw.Write((short)(colIndex + mulBlankCount - 1));
                bw.Close();
                return mulBlankCount;
            }
            // Reached only when the blank run is shorter than two, so the cell at colIndex holds a
            // value and may start a numeric run.
            int mulRKCount = GetMulRKCount(sheet, rowIndex, colIndex);
            if (mulRKCount > 1)
            {
                bw.Open(BiffCode.MULRK);
                bw.Write((short)rowIndex);
                bw.Write((short)colIndex);
                for (int k = 0; k < mulRKCount; k++)
                {
                    XLCell cell = sheet.GetCell(rowIndex, colIndex + k);
                    int xf = cell != null ? cell._ixfe : 0;
                    if (xf == 0)
                    {
                        xf = sheet.Rows[rowIndex]._ixfe;
                    }
                    if (xf == 0)
                    {
                        xf = sheet.Columns[colIndex + k]._ixfe;
                    }
                    bw.Write((ushort)xf);
                    // Cells in an RK run are never null, since GetMulRKCount stops at missing
                    // cells.
                    double dValue = Convert.ToDouble(cell.Value);
                    // RK integer encoding shifts the value left two bits and sets bit 1 as the
                    // integer flag; for example, 5 becomes (5 << 2) | 2 = 22 and -3 becomes -10.
                    int number = ((int)dValue << 2) | 2;
                    bw.Write(number);
                }
                bw.Write((short)(colIndex + mulRKCount - 1));
                bw.Close();
                return mulRKCount;
            }
            // single record (without optimization)
            WriteSingleCell(sheet, bw, rowIndex, colIndex);
            return 1;
        }

        // counts the cells from colIndex to the right which are either missing or hold neither value nor hyperlink
        static private int GetMulBlankCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int i = colIndex;
            // Scanning stops only at the sheet's column count, so a trailing empty run reaches the
            // last column; for example, with 5 columns and nothing from column 2 on, the count
            // from column 2 is 3.
            while (i < sheet.Columns.Count)
            {
                XLCell rightCell = sheet.GetCell(rowIndex, i);
                if (rightCell != null &&
                    (rightCell.Value != null || rightCell.Hyperlink != null))
                {
                    break;
                }
                i++;
            }
            return i - colIndex;
        }

        static private int GetMulRKCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int i = colIndex;
            while (i < sheet.Columns.Count)
            {
                XLCell rightCell = sheet.GetCell(rowIndex, i);
                // Stops at a missing cell, a non-RK value, a formula or a hyperlink, since those
                // need their own records and only WriteSingleCell writes HLINK.
                if (rightCell == null || !rightCell.IsRKValue || rightCell.Hyperlink != null)
                {
                    break;
                }
                i++;
            }
            return i - colIndex;
        }

        private bool IsRKValue
        {
            get
            {
                if (_formula != null)
                {
                    return false;
                }
                // Only numeric types qualify; strings, booleans and dates never do, even when they
                // hold small integers.
                if (_value is byte || _value is sbyte || _value is short || _value is ushort ||
                    _value is int || _value is uint || _value is long || _value is ulong ||
                    _value is float || _value is double || _value is decimal)
                {
                    double dValue = Convert.ToDouble(_value);
                    return IsValidRK(dValue);
                }
                else
                {
                    return false;
                }
            }
        }

        static private bool IsValidRK(double number)
        {
            // True only for whole numbers from -32767 through 32766; for example, 42.0 qualifies
            // while 42.5 and 40000 do not. Values outside int range can never equal their int
            // cast.
            return number == (int)number && number < 32767 && number > -32768;
        }

        static private void WriteSingleCell(XLSheet sheet, BiffWriter bw, int rowIndex, int colIndex)
        {
            XLRow row = sheet.Rows[rowIndex];
            // Nothing is written when the row has no cell list or the column lies beyond it.
            if (row._cells == null || colIndex >= row._cells.Count)
            {
                return;
            }

            XLCell c = (row._cells[colIndex] as XLCell);
            if (c == null)
            {
                return;
            }

            // A hyperlink is grown into the largest rectangle of identical links: first rightwards
            // along the row, then downwards for as long as every cell in that width repeats it.
            if (c.Hyperlink != null && c.Hyperlink.Length > 0)
            {
                // mergeRange width
                int mergeWidth = 1;
                for (int j = colIndex + 1; j < sheet.Columns.Count; j++)
                {
                    if (!c.Hyperlink.Equals(sheet[rowIndex, j].Hyperlink))
                    {
                        break;
                    }
                    sheet[rowIndex, j].Hyperlink = null; // reset link to prevent duplication next time
                    mergeWidth++;
                }

                // mergeRange height
                int mergeHeight = 1;
                for (int i = rowIndex + 1; i < sheet.Rows.Count; i++)
                {
                    int linkHitCount = 0;
                    for (int j = colIndex; j < colIndex + mergeWidth; j++)
                    {
                        if (c.Hyperlink.Equals(sheet[i, j].Hyperlink))
                        {
                            linkHitCount++;
                        }
                    }
                    // A row that repeats the link in only part of the width stops the growth; for
                    // example, a 3-wide link matched in 2 cells of the next row leaves the height
                    // at 1.
                    if (linkHitCount != mergeWidth)
                    {
                        break;
                    }
                    for (int j = colIndex; j < colIndex + mergeWidth; j++)
                    {
                        sheet[i, j].Hyperlink = null; // reset link to prevent duplication next time
                    }
                    mergeHeight++;
                }

                // HLINK comes before the cell's own record and is written even when the cell has
                // no value.
                XLHyperlink hyperlink = new XLHyperlink(rowIndex, colIndex, mergeHeight, mergeWidth, c.Hyperlink);
                bw.Open(BiffCode.HLINK);
                hyperlink.Save(bw);
                bw.Close();
            }

            object obj = c.Value;
            // Empty, DBNull, image and shape values with no style produce no record at all; with a
            // style they become a BLANK below, so the formatting survives.
            if ((obj == null || obj == System.DBNull.Value || obj.Equals(string.Empty)
                || obj is Image || obj is XLShape) && c.Style == null)
            {
                return;
            }

            int ixfe = c._ixfe;
            if (ixfe == 0)
            {
                ixfe = sheet.Rows[rowIndex]._ixfe;
            }
            if (ixfe == 0)
            {
                ixfe = sheet.Columns[colIndex]._ixfe;
            }

            // FORMULA holds row, column and style, then an 8-byte cached result, options, a 4-byte
            // zero and the token bytes. Non-numeric results start with a type byte (0 string, 1
            // boolean, 2 error, 3 empty) and end in 0xFFFF so they cannot be read as a double;
            // ReadSingleCell tests the same marker.
            if (c._formula != null)
            {
                bw.Open(BiffCode.FORMULA);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                if (obj is string)
                {
                    bw.Write((byte)0);
                    bw.Write((byte)0);
                    bw.Write((int)0);
                    bw.Write((ushort)0xffff);
                }
                else if (obj is bool)
                {
                    bw.Write((byte)1);
                    bw.Write((byte)0);
                    bw.Write((byte)((bool)obj ? 1 : 0));
                    bw.Write((short)0);
                    bw.Write((byte)0);
                    bw.Write((ushort)0xffff);
                }
                else if (obj is Exception)
                {
                    obj = GetErrorCode((Exception)obj);
                    bw.Write((byte)2);
                    bw.Write((byte)0);
                    bw.Write((byte)obj);
                    bw.Write((short)0);
                    bw.Write((byte)0);
                    bw.Write((ushort)0xffff);
                }
                else if (obj == null)
                {
                    bw.Write((byte)3);
                    bw.Write((byte)0);
                    bw.Write((int)0);
                    bw.Write((ushort)0xffff);
                }
                else if (obj is DateTime)
                {
                    // Numeric and date results fill the 8 bytes with the double itself.
                    bw.Write(ToExcelDate((DateTime)obj));
                }
                else
                {
                    bw.Write((double)obj);
                }
                bw.Write(c._formula.Options);
                bw.Write((int)0);
                bw.Write((c._formula.Data));
                bw.Close();
                // Shared formula data goes in its own SHRFMLA record right after FORMULA, matching
                // how XLFormula's constructor reads it back.
                if (c._formula.SharedData != null)
                {
                    bw.Open(BiffCode.SHRFMLA);
                    bw.Write(c._formula.SharedData);
                    bw.Close();
                }
                // The text of a string result goes in a STRINGRESULT record after the formula, and
                // after SHRFMLA if there is one.
                if (obj is string)
                {
                    bw.Open(BiffCode.STRINGRESULT);
                    bw.Write((string)obj);
                    bw.Close();
                }
            }
            else if (obj == null || obj == System.DBNull.Value || obj.Equals(string.Empty)
                 || obj is Image || obj is XLShape)
            {
                // the cell is unused
                bw.Open(BiffCode.BLANK);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Close();
            }
            else if (obj is string)
            {
                // Strings found in the book's shared string table are written by index; others are
                // written inline in a LABEL record.
                int index = sheet.Book._sst.IndexOf(obj);
                if (index > -1)
                {
                    bw.Open(BiffCode.LABELSST);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(index);
                    bw.Close();
                }
                else
                {
                    bw.Open(BiffCode.LABEL);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((string)obj);
                    bw.Close();
                }
            }
            else if (obj is byte || obj is sbyte || obj is short || obj is ushort ||
                obj is int || obj is uint || obj is long || obj is ulong || 
                obj is float || obj is double || obj is decimal)
            {
                // Passing a float through decimal rounds it to about seven significant digits, so
                // 0.1f is stored as 0.1 rather than 0.100000001490116. NaN, infinities and huge
                // floats overflow and stay float.
                if (obj is float)
                {
                    try
                    {
                        obj = Convert.ToDecimal(obj);
                    }
                    catch (OverflowException)
                    {
                    }
                }
                double dValue = Convert.ToDouble(obj);

                if (double.IsNaN(dValue) || double.IsInfinity(dValue))
                {
                    // 36 (0x24) and 7 (0x07) are the codes that GetErrorValue maps to #NUM! and
                    // #DIV/0!.
                    int errCode = double.IsNaN(dValue) ? 36 : 7;
                    // format as error
                    bw.Open(BiffCode.BOOLERR);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((byte)errCode);
                    bw.Write((byte)1);  // error value
                    bw.Close();
                }
                else if (IsValidRK(dValue))
                {
                    // optimization: save small integers as RK values
                    int number = ((int)dValue << 2) | 2;
                    // Same integer encoding as the MULRK branch of WriteRecord.
                    bw.Open(BiffCode.RK);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(number);
                    bw.Close();
                }
                else
                {
                    bw.Open(BiffCode.NUMBER);
                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(dValue);
                    bw.Close();
                }
            }
            else if (obj is bool)
            {
                // BOOLERR stores the value byte and then a flag byte, 0 for a boolean and 1 for an
                // error.
                obj = (byte)((bool)obj ? 1 : 0);
                bw.Open(BiffCode.BOOLERR);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((byte)obj);
                bw.Write((byte)0);  // boolean value
                bw.Close();
            }
            else if (obj is DateTime)
            {
                // Dates are written as plain NUMBER records; only the cell's style makes them
                // display as dates.
                obj = ToExcelDate((DateTime)obj);
                bw.Open(BiffCode.NUMBER);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((double)obj);
                bw.Close();
            }              
            else if (obj is Exception)
            {
                obj = GetErrorCode((Exception)obj);
                // error value, format as booleans
                bw.Open(BiffCode.BOOLERR);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((byte)obj);
                bw.Write((byte)1);  // error value
                bw.Close();
            }
            else
            {
                // apply format..
                XLStyle style = c.Style;
                // Any other type becomes text. It is formatted with the style's format under the
                // invariant culture when it is IFormattable and a format is set, and through
                // ToString otherwise.
                obj = obj is IFormattable && style != null && style.Format != null && style.Format.Length > 0
                    ? ((IFormattable)obj).ToString(style.Format, CultureInfo.InvariantCulture) : obj.ToString();

                bw.Open(BiffCode.LABEL);
                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((string)obj);
                bw.Close();
            }
        }

        static private void ReadSingleCell(XLSheet sheet, BiffReader br)
        {
            C1XLBook book = sheet.Book;
            int rowIndex = br.ReadUInt16();
            int colIndex = br.ReadUInt16();
            // Every single-cell record starts with row, column and style index, and the
            // code-specific payload follows.
            int ixfe = br.ReadIXFE();
            object value = null;
            XLFormula formula = null;
            switch (br.Code)
            {
                case BiffCode.LABEL:
                    // LABEL holds the text inline; LABELSST holds an index into the book's shared
                    // string table.
                    value = br.ReadString();
                    break;

                case BiffCode.LABELSST:
                    int sstIndex = br.ReadInt32();
                    // An out-of-range SST index leaves the value null instead of failing.
                    if (sstIndex > -1 && sstIndex < book._sst.Count)
                    {
                        value = book._sst[sstIndex];
                    }
                    break;

                case BiffCode.NUMBER:
                    value = br.ReadDouble();
                    break;

                case BiffCode.RK:
                    value = br.ReadRK();
                    break;

                case BiffCode.FORMULA:
                    // The result block is a type byte, a skipped byte, the value byte for booleans
                    // and errors, three skipped bytes and a 2-byte marker; 0xFFFF marks a
                    // non-numeric result.
                    byte result = br.ReadByte();
                    br.ReadByte();
                    byte n = br.ReadByte();
                    br.ReadBytes(3);
                    ushort flags = br.ReadUInt16();
                    if (flags != 0xffff)
                    {
                        // Otherwise the 8 bytes after row, column and style, at offset 6, are a
                        // double, so the reader is moved back to read them as one.
                        br.Position = 6;  // in QE biff5, a mistake in biff8 was found
                        value = br.ReadDouble();
                    }
                    else
                    {
                        switch (result)
                        {
                            case 0:
                                value = String.Empty;
                                break;
                            case 1:
                                value = n != 0;
                                break;
                            case 2:
                                value = GetErrorValue(n);
                                break;
                            case 3:   // empty cell
                                value = null;
                                break;
                        }
                    }
                    // Reads the rest of the record and any SHRFMLA record that follows, so the
                    // STRINGRESULT check below looks at the record after those.
                    formula = new XLFormula(br);
                    if (flags == 0xffff && result == 0)
                    {
                        // The text of a string result sits in the next record; if that record is
                        // not STRINGRESULT, the value stays an empty string.
                        br.Read();
                        if (br.Code == BiffCode.STRINGRESULT)
                        {
                            value = br.ReadString();
                        }
                    }
                    break;

                case BiffCode.BOOLERR:
                    byte b = br.ReadByte();
                    byte isErr = br.ReadByte();
                    if (isErr == 0)
                    {
                        // Flag byte 0 means boolean; any other value means an error code.
                        value = b != 0;
                    }
                    else
                    {
                        value = GetErrorValue(b);
                    }
                    break;

                case BiffCode.BLANK:
                    break;

                // this should never happen, we call this method only for supported codes:
                default:
                    return;
            }
            // BLANK arrives here with a null value, so only the style is stored.
            StoreCell(sheet, rowIndex, colIndex, ixfe, value, formula);
        }

        static private Exception GetErrorValue(short errorCode)
        {
            // Unknown codes fall back to #N/A!; the Exception only carries the text as the cell's
            // value and is not thrown.
            switch (errorCode)
            {
                case 0x00: return new Exception("#NULL!");
                case 0x07: return new Exception("#DIV/0!");
                case 0x0F: return new Exception("#VALUE!");
                case 0x17: return new Exception("#REF!");
                case 0x1D: return new Exception("#NAME?");
                case 0x24: return new Exception("#NUM!");
                case 0x2A: return new Exception("#N/A!");
                default: return new Exception("#N/A!");
            }
        }

        static private byte GetErrorCode(Exception x)
        {
            // Keywords are matched in a fixed order in the upper-cased message, so "#DIV/0!"
            // matches DIV at index 1. Because the test is > 0, a keyword at the very start, as in
            // a message "NULL", does not match, and the message falls through to 0x2A.
            string m = x.Message.ToUpper();
            if (m.IndexOf("NULL") > 0)
            {
                return 0x00;
            }
            else if (m.IndexOf("DIV") > 0)
            {
                return 0x07;
            }
            else if (m.IndexOf("VALUE") > 0)
            {
                return 0x0F;
            }
            else if (m.IndexOf("REF") > 0)
            {
                return 0x17;
            }
            else if (m.IndexOf("NAME") > 0)
            {
                return 0x1D;
            }
            else if (m.IndexOf("NUM") > 0)
            {
                return 0x24;
            }
            else if (m.IndexOf("N/A") > 0)
            {
                return 0x2A;
            }
            else
            {
                return 0x2A;    // #NA!
            }
        }

        static private void ReadMultiCell(XLSheet sheet, BiffReader br)
        {
            int rowIndex = br.ReadUInt16();
            int firstColIndex = br.ReadUInt16();
            int count = 0;
            ushort[] xfs = null;
            double[] numbers = null;
            switch (br.Code)
            {
                case BiffCode.MULBLANK:
                    // The payload is row, first column and last column (6 bytes) plus 2 bytes per
                    // cell; for example, a 12-byte MULBLANK holds 3 cells.
                    count = (br._size - 6) / 2;
                    xfs = new ushort[count];
                    for (int i = 0; i < count; i++)
                    {
                        xfs[i] = br.ReadIXFE();
                    }
                    break;

                case BiffCode.MULRK:
                    // Each MULRK entry is a 2-byte style index plus a 4-byte RK value; for
                    // example, 18 bytes hold 2 cells.
                    count = (br._size - 6) / (2 + 4);
                    xfs = new ushort[count];
                    numbers = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        xfs[i] = br.ReadIXFE();
                        numbers[i] = br.ReadRK();
                    }
                    break;

                default:
                    return;
            }
            // The last column follows from the count, so it is read only to move past it.
            br.ReadInt16(); // Ignore last column
            object value = null;
            for (int i = 0; i < count; i++)
            {
                // For MULBLANK, numbers stays null, so every cell is stored with a null value and
                // just its style.
                if (numbers != null) value = numbers[i];
                StoreCell(sheet, rowIndex, firstColIndex + i, xfs[i], value, null);
            }
        }

        static private void StoreCell(XLSheet sheet, int row, int col, int ixfe, object value, XLFormula formula)
        {
            // The style comes from the book's style list by index; an entry that is not an XLStyle
            // gives a null style.
            XLStyle style = sheet.Book._styles[ixfe] as XLStyle;
            if (value is double && style != null && style.Format != null)
            {
                // apply format..
                string format = XLStyle.FormatXLToDotNet(style.Format);
                format = format.ToLower();  // we don'e need to distinguish AM/PM and A/P
                // Only doubles whose style is flagged as a date format become DateTime; values
                // from MULRK also arrive as doubles and are converted the same way.
                if (style._isDateFormat)
                {
                    value = FromExcelDate((double)value, sheet.Book._use1904DateSystem);
                }
            }
            // Fields are set directly so the Value setter does not clear the formula; the formula
            // is kept only when the book's KeepFormulas is on.
            XLCell c = sheet[row, col];
            c._value = value;
            c._style = style;
            c._formula = sheet.Book.KeepFormulas ? formula : null;
        }

        // converts an excel date, which is aligned to 1900, to .Net's 1AD aligned date
        static internal DateTime FromExcelDate(double value, bool use1904DateSystem)
        {
            // For example, serial 1 gives 31 Dec 1899 from FromOADate, which is before _checkDate,
            // so a day is added to give 1 Jan 1900.
            DateTime res = DateTime.FromOADate(value);
            if (use1904DateSystem)
            {
                // Shifts the 1900-based result by four years and one day; for example, serial 1
                // goes from 31 Dec 1899 to 31 Dec 1903 and then to 1 Jan 1904.
                res = res.AddYears(4);
                res = res.AddDays(1);
            }
            // put bad 1/0/1900 dates to 1/1/1900
            if (res < _checkDate)
            {
                res = res.AddDays(1);
            }
            return res;
        }

        // converts a DateTime to excel 1900-based format
        static internal double ToExcelDate(DateTime date)
        {
            double res = date.ToOADate();
            // For example, 1 Jan 1900 has OLE date 2, which is above 1 and before _checkDate, so
            // it is written as 1. From 1 March 1900 on, the values pass through unchanged.
            if (date < _checkDate && res > 1)
            {
                res--;
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Keeps a formula record's raw token bytes, its options and any shared-formula record, so
        /// a formula that was read can be written back by WriteSingleCell.
        /// </summary>
        internal class XLFormula
        {
            private byte[] _data;
            private byte[] _sharedData;
            private short _options;

            internal XLFormula(BiffReader br)
            {
                // The reader stands just after the cached result. The options come next, then 4
                // skipped bytes, and the rest of the record is the token data.
                Options = br.ReadInt16();
                br.ReadInt32();
                int size = br._size - (int)br.Position;
                _data = br.ReadBytes(size);
                // A SHRFMLA record directly after the formula is consumed here, so the caller's
                // next Read moves past it.
                if (br.PeekCode() == BiffCode.SHRFMLA)
                {
                    br.Read();
                    size = br._size - (int)br.Position;
                    _sharedData = br.ReadBytes(size);
                }
            }

            internal byte[] Data
            {
                get { return _data; }
                set { _data = value; }
            }
            internal byte[] SharedData
            {
                get { return _sharedData; }
                set { _sharedData = value; }
            }
            internal short Options
            {
                get { return _options; }
                set { _options = value; }
            }
        }
    }
}
