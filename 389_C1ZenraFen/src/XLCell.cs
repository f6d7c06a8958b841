// Moved from part 015_C1 (src/ZenraFen/XLCell.cs), where nothing used it: the workbook library's cell,
// joined with what the library's files here use: public (XLSheet hands it out), its formula kept as a
// BiffFormula (which holds the record data that the nested XLFormula of that copy held), the Formula
// text, and XF indexes taken from the book's style list when the cell is written.
using System;

namespace C1.ZenraFen
{
    #region XLCell

    /// <summary>
    /// Holds one cell's value, style, hyperlink and optional formula; the static members read cell
    /// records into a sheet and write a sheet's cells back, one record or run of cells per
    /// WriteRecord call.
    /// </summary>
    public class XLCell
    {
        /// <summary>
        /// Strings, numbers, bool, DateTime, an Exception standing for an error value, or other
        /// objects; WriteSingleCell picks the record type from the runtime type.
        /// </summary>
        internal object _value;
        internal XLStyle _style;
        internal string _link;
        /// <summary>
        /// Null when the cell has no formula, or when the book does not keep formulas on read.
        /// </summary>
        internal BiffFormula _formula;

        internal XLCell()
        {
        }

        public object Value
        {
            get { return _value; }
            set 
            {
                // Writing a value drops the formula, so a cell read with a formula becomes a plain
                // value cell.
                _value = value;
                _formula = null;
            }
        }

        public XLStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public string Hyperlink
        {
            get { return _link; }

            set 
            { 
                // With no value, the link string also becomes the value; clearing the link later
                // leaves that value in place.
                _link = value;
                if (_value == null)
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the formula of the cell (null for none).
        /// </summary>
        public string Formula
        {
            get { return _formula != null ? _formula.Text : null; }
            // An empty string clears the formula like null. Value is left unchanged, but setting
            // Value afterwards clears the formula again, so Formula must be set last.
            set { _formula = string.IsNullOrEmpty(value) ? null : new BiffFormula(value); }
        }

        public void SetValue(object value, XLStyle style)
        {
            // Value goes first, which clears any formula, then Style.
            Value = value;
            Style = style;
        }

        #region ** cloneable

        /// <summary>
        /// The memberwise copy shares the style, link and formula objects; only a value that
        /// implements ICloneable gets its own copy.
        /// </summary>
        internal XLCell Clone()
        {
            XLCell cell = (XLCell)this.MemberwiseClone();

            if (_value is ICloneable)
            {
                cell._value = ((ICloneable)_value).Clone();
            }

            return cell;
        }

        #endregion

        #region ** read

        internal static void Read(XLSheet sheet, BiffReader br)
        {
            // Codes not listed leave the sheet unchanged.
            switch (br.Code)
            {
                case BiffCode.LABELSST:
                case BiffCode.BLANK:
                case BiffCode.RK:
                case BiffCode.NUMBER:
                case BiffCode.LABEL:
                case BiffCode.BOOLERR:
                case BiffCode.FORMULA:
                    ReadSingleCell(sheet, br);
                    break;

                case BiffCode.MULRK:
                case BiffCode.MULBLANK:
                    ReadMultiCell(sheet, br);
                    break;
            }
        }

        #endregion

        #region ** write

        /// <summary>
        /// Writes the record for the cell at rowIndex, colIndex and returns how many columns it
        /// covered, so the caller can step past them. A run of two or more blank cells becomes one
        /// MULBLANK; otherwise a run of two or more RK-ready numbers becomes one MULRK; otherwise
        /// one cell is written and 1 returned.
        /// </summary>
        internal static int WriteRecord(XLSheet sheet, BiffWriter bw, int rowIndex, int colIndex)
        {
            int count = GetMulBlankCount(sheet, rowIndex, colIndex);

            if (count > 1)
            {
                // Layout: row, first column, one XF index per cell, then last column. Three blanks
                // from column 2 give columns 2 and 4 around three indexes.
                bw.Open(BiffCode.MULBLANK);

                bw.Write((short)rowIndex);
                bw.Write((short)colIndex);

                for (int i = 0; i < count; i++)
                {
                    XLCell cell = sheet.GetCell(rowIndex, colIndex + i);
                    int ixfe = GetIxfe(sheet, cell, rowIndex, colIndex + i);

                    bw.Write((ushort)ixfe);
                }

                bw.Write((short)(colIndex + count - 1));

                bw.Close();

                return count;
            }

            int num = GetMulRKCount(sheet, rowIndex, colIndex);

            if (num > 1)
            {
                bw.Open(BiffCode.MULRK);

                bw.Write((short)rowIndex);
                bw.Write((short)colIndex);

                for (int i = 0; i < num; i++)
                {
                    XLCell cell = sheet.GetCell(rowIndex, colIndex + i);

                    int ixfe = GetIxfe(sheet, cell, rowIndex, colIndex + i);

                    bw.Write((ushort)ixfe);

                    // GetMulRKCount already checked that each value survives the RK round trip, so
                    // the int cast below loses nothing.
                    double number = Convert.ToDouble(cell.Value);

                    // Bit 1 set marks an integer held in the upper 30 bits: 5 becomes (5 << 2) | 2
                    // = 22.
                    int rk = (((int)number) << 2) | 2;
                    bw.Write(rk);
                }

                bw.Write((short)(colIndex + num - 1));

                bw.Close();

                return num;
            }

            WriteSingleCell(sheet, bw, rowIndex, colIndex);

            return 1;
        }

        // The XF index of a cell: its own style, else its row's, else its column's, else the
        // default cell XF (15).
        private static int GetIxfe(XLSheet sheet, XLCell cell, int rowIndex, int colIndex)
        {
            XLStyle style = cell != null ? cell._style : null;
            if (style == null) style = sheet.Rows[rowIndex]._style;
            if (style == null) style = sheet.Columns[colIndex]._style;
            return style != null ? sheet.Book.GetStyleIndex(style) : 15;
        }

        /// <summary>
        /// Counts blank columns from colIndex up to the sheet's column count. A missing cell, or
        /// one with no value and no hyperlink, counts as blank whatever its style. Example:
        /// starting at 2 with a value at column 5 gives 3.
        /// </summary>
        private static int GetMulBlankCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int i = colIndex;

            for (; i < sheet.Columns.Count; i++)
            {
                XLCell cell = sheet.GetCell(rowIndex, i);
                if ((cell != null) && ((cell == null) || (cell.Value != null) || (cell.Hyperlink != null)))
                {
                    break;
                }
            }

            return i - colIndex;
        }
        
        /// <summary>
        /// Counts cells from colIndex whose values pass IsRKValue and that carry no hyperlink; a
        /// missing cell ends the run, and 0 comes back when the first cell fails.
        /// </summary>
        private static int GetMulRKCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int i = colIndex;

            for (; i < sheet.Columns.Count; i++)
            {
                XLCell cell = sheet.GetCell(rowIndex, i);
                if ((cell == null) || !cell.IsRKValue || (cell.Hyperlink != null))
                {
                    break;
                }
            }

            return i - colIndex;
        }

        /// <summary>
        /// True only for a numeric value, with no formula, that IsValidRK accepts; strings,
        /// DateTime and bool never qualify, so they are written one cell at a time.
        /// </summary>
        private bool IsRKValue
        {
            get
            {
                //// formula values cannot be stored as RK
                if (_formula != null)
                {
                    return false;
                }

                if (
                    (_value is Byte) ||
                    (_value is SByte) ||
                    (_value is Int16) ||
                    (_value is UInt16) ||
                    (_value is Int32) ||
                    (_value is UInt32) ||
                    (_value is Int64) ||
                    (_value is ulong) ||
                    (_value is Single) ||
                    (_value is Double) ||
                    (_value is Decimal)
                    ) 
                {
                    double number = Convert.ToDouble(_value);
                    return IsValidRK(number);
                }

                return false;
            }
        }

        /// <summary>
        /// Sends the integer part through the 30-bit RK form and back, then compares with the
        /// original: 7 gives 30 and back 7, true; 2.5 gives 10 and back 2, false. Whole numbers
        /// outside -2^29..2^29-1 lose high bits in the shift and fail, and NaN or values beyond int
        /// range fail because rk &gt;&gt; 2 cannot equal them.
        /// </summary>
        private static bool IsValidRK(double number)
        {
            int rk = ((int)number << 2) | 2;

            return number == (rk >> 2);
        }

        /// <summary>
        /// Writes any hyperlink record first, then one value record chosen by formula and value
        /// type. A missing cell, or an empty-like value with no style, writes no value record.
        /// </summary>
        static void WriteSingleCell(XLSheet sheet, BiffWriter bw, int rowIndex, int colIndex)
        {
            XLRow row = sheet.Rows[rowIndex];
            // Columns past the end of the row's cell list have nothing to write.
            if ((row._cells == null) || (colIndex >= row._cells.Count))
            {
                return;
            }

            XLCell cell = row._cells[colIndex] as XLCell;
            if (cell == null)
            {
                return;
            }
            
            // HYPERLINK
            if ((cell.Hyperlink != null) && (cell.Hyperlink.Length > 0))
            {
                // Grows the link area right while neighbours hold an equal link string, then down
                // while every column of the span matches, so the area stays a rectangle. Absorbed
                // cells get their Hyperlink cleared on the sheet itself, so they add no HLINK of
                // their own. Example: the same link in a 2 by 2 block gives one record of 2 rows
                // and 2 columns.
                int colCount = 1;
                for (int i = colIndex + 1; i < sheet.Columns.Count; i++)
                {
                    if (!cell.Hyperlink.Equals(sheet[rowIndex, i].Hyperlink))
                    {
                        break;
                    }
                    sheet[rowIndex, i].Hyperlink = null;
                    colCount++;
                }

                int rowCount = 1;
                for (int j = rowIndex + 1; j < sheet.Rows.Count; j++)
                {
                    int count = 0;
                    for (int i = colIndex; i < colIndex + colCount; i++)
                    {
                        if (cell.Hyperlink.Equals(sheet[j, i].Hyperlink))
                        {
                            count++;
                        }
                    }

                    if (count != colCount)
                    {
                        break;
                    }
                    for (int i = colIndex; i < colIndex + colCount; i++)
                    {
                        sheet[j, i].Hyperlink = null;
                    }
                    rowCount++;
                }
                
                XLHyperlink hl = new XLHyperlink(rowIndex, colIndex, rowCount, colCount, cell.Hyperlink);

                bw.Open(BiffCode.HLINK);

                hl.Save(bw);

                bw.Close();
            }

            // VALUE
            object value = cell.Value;
            if ((value == null) || (value == DBNull.Value) || value.Equals(String.Empty) || (value is System.Drawing.Image) || (value is XLShape))
            {
                // Null, DBNull, empty string, Image and XLShape count as empty; with no style
                // nothing is written, while with a style they go on to a FORMULA or BLANK record
                // carrying the XF.
                if (cell.Style == null)
                {
                    return;
                }
            }

            int ixfe = GetIxfe(sheet, cell, rowIndex, colIndex);
            
            if (cell._formula != null)
            {
                // FORMULA
                bw.Open(BiffCode.FORMULA);

                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);

                if (value is String)
                {
                    bw.Write((byte)0);
                    bw.Write((byte)0);
                    bw.Write((int)0);
                    bw.Write((ushort)0xFFFF);
                }
                else if (value is bool)
                {
                    bw.Write((byte)1);
                    bw.Write((byte)0);
                    bw.Write((byte)((bool)value ? 1 : 0));
                    bw.Write((short)0);
                    bw.Write((byte)0);
                    bw.Write((ushort)0xFFFF);
                }
                else if (value is Exception)
                {
                    // The Exception is swapped for its error code byte before writing.
                    value = GetErrorCode((Exception)value);
                    bw.Write((byte)2);
                    bw.Write((byte)0);
                    bw.Write((byte)value);
                    bw.Write((short)0);
                    bw.Write((byte)0);
                    bw.Write((ushort)0xFFFF);
                }
                else if (value == null)
                {
                    bw.Write((byte)3);
                    bw.Write((byte)0);
                    bw.Write((int)0);
                    bw.Write((ushort)0xFFFF);
                }
                else if (value is DateTime)
                {
                    bw.Write(ToExcelDate((DateTime)value));
                }
                else
                {
                    bw.Write((double)value);
                }

                // Options, a zero int, then the formula's Data bytes.
                bw.Write((short)(cell._formula.Options));
                bw.Write((int)(0));
                bw.Write((byte[])(cell._formula.Data));

                bw.Close();

                // A shared formula's data follows in its own SHRFMLA record.
                if (cell._formula.SharedData != null)
                { 
                    bw.Open(BiffCode.SHRFMLA);

                    bw.Write((byte[])(cell._formula.SharedData));

                    bw.Close();
                }

                // The string result itself follows in a STRINGRESULT record after the FORMULA
                // record.
                if (value is String)
                {
                    bw.Open(BiffCode.STRINGRESULT);

                    bw.Write((string)value);

                    bw.Close();
                }
            }

            else if ((value == null) || (value == DBNull.Value) || value.Equals(String.Empty) || (value is System.Drawing.Image) || (value is XLShape))
            {
                // Reached only with a style, since unstyled empty-like cells returned earlier.
                bw.Open(BiffCode.BLANK);

                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);

                bw.Close();
            }

            else if (value is String)
            {
                // Strings already in the book's shared-string table go as LABELSST with their
                // table index; others are written inline as LABEL.
                int sst = sheet.Book._sst.IndexOf(value);
                if (sst > -1)
                {
                    bw.Open(BiffCode.LABELSST);

                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write(sst);

                    bw.Close();
                }
                else
                {
                    bw.Open(BiffCode.LABEL);

                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((string)value);

                    bw.Close();
                }
            }

            else if ((value is Byte) ||
                     (value is SByte) ||
                     (value is Int16) ||
                     (value is UInt16) ||
                     (value is Int32) ||
                     (value is UInt32) ||
                     (value is Int64) ||
                     (value is ulong) ||
                     (value is Single) ||
                     (value is Double) ||
                     (value is Decimal)
                     )
            {
                // A float is widened through decimal so the double keeps its printed digits: 0.1f
                // becomes 0.1, not 0.100000001490116. NaN, infinities and values too large for
                // decimal throw here and stay float.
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
                if (Double.IsNaN(number) || Double.IsInfinity(number))
                {
                    // NaN and infinities become error cells with codes 0x24 and 7, which
                    // GetErrorValue maps to #NUM! and #DIV/0!.
                    int errorCode = Double.IsNaN(number) ? 0x24 : 7;

                    bw.Open(BiffCode.BOOLERR);

                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((byte)errorCode); // e.g. #NUM!
                    bw.Write((byte)1); // Data = 0: The cell has a Boolean (0 or 1) value, the value is byte 10 in this case. The value 1 indicates an error value, the value is a byte error code. Byte 10 contains the error code.

                    bw.Close();
                }

                else if (IsValidRK(number))
                {
                    // Whole numbers in RK range use the shorter RK record; others, such as 2.5 or
                    // 1e10, go to NUMBER.
                    int rk = ((int)number << 2) | 2;
                    bw.Open(BiffCode.RK);

                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((int)rk);

                    bw.Close();
                }
                else
                {
                    bw.Open(BiffCode.NUMBER);

                    bw.Write((ushort)rowIndex);
                    bw.Write((ushort)colIndex);
                    bw.Write((ushort)ixfe);
                    bw.Write((double)number);

                    bw.Close();
                }
            }

            else if (value is bool)
            {
                value = ((bool)value) ? (byte)1 : (byte)0;

                bw.Open(BiffCode.BOOLERR);

                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((byte)value);
                bw.Write((byte)0); // Data = 0: The cell has a Boolean (0 or 1) value, the value is byte 10 in this case.

                bw.Close();
            }

            else if (value is DateTime)
            {
                // Dates go out as NUMBER records holding the ToExcelDate serial; only the cell's
                // XF index marks them as dates.
                value = ToExcelDate((DateTime)value);

                bw.Open(BiffCode.NUMBER);

                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((double)value);

                bw.Close();
            }

            else if (value is Exception)
            {
                // An Exception stands for an error value; GetErrorCode maps its message back to a
                // code byte.
                value = GetErrorCode((Exception)value);

                bw.Open(BiffCode.BOOLERR);

                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((byte)value);
                bw.Write((byte)1); // Data = 0: The cell has a Boolean (0 or 1) value, the value is byte 10 in this case. The value 1 indicates an error value, the value is a byte error code. Byte 10 contains the error code.

                bw.Close();
            }

            else
            {
                // Any other type becomes text: an IFormattable with a non-empty style Format is
                // formatted with it under the invariant culture, anything else uses ToString().
                XLStyle style = cell.Style;

                value = (value is IFormattable && (style != null) && (style.Format != null) && (style.Format.Length > 0)) ?
                    ((IFormattable)value).ToString(style.Format, System.Globalization.CultureInfo.InvariantCulture) : value.ToString();

                bw.Open(BiffCode.LABEL);

                bw.Write((ushort)rowIndex);
                bw.Write((ushort)colIndex);
                bw.Write((ushort)ixfe);
                bw.Write((string)value);

                bw.Close();
            }
        }

        /// <summary>
        /// Reads the row, column and XF index these records share, then a value by record type, and
        /// hands both to StoreCell; a BLANK stores a null value so only the style is kept.
        /// </summary>
        static void ReadSingleCell(XLSheet sheet, BiffReader br)
        {
            C1XLBook book = sheet.Book;

            int rowIndex = br.ReadUInt16();
            int colIndex = br.ReadUInt16();
            int ixfe = br.ReadIXFE();
            
            object value = null;
            BiffFormula formula = null;
            
            switch (br.Code)
            {
                case BiffCode.LABEL:
                {
                    value = br.ReadString();
                }
                break;


                case BiffCode.LABELSST:
                {
                    int sst = br.ReadInt32();
                    // An index outside the shared-string table leaves the value null.
                    if (sst > -1 && sst < book._sst.Count)
                    {
                        value = book._sst[sst];
                    }
                }
                break;

                case BiffCode.NUMBER:
                {
                    value = br.ReadDouble();
                }
                break;

                case BiffCode.RK:
                {
                    value = br.ReadRK();
                }
                break;

                case BiffCode.FORMULA:
                {
                    formula = new BiffFormula(sheet, br);
                    value = formula.Value;

                    // An empty string result means the text is in the next STRINGRESULT record, so
                    // the reader moves on one record; if that record has another code, the value
                    // stays an empty string.
                    if ((value is string) && ((string)value).Length == 0)
                    {
                        br.Read();

                        if (br.Code == BiffCode.STRINGRESULT)
                        {
                            value = br.ReadString();
                        }
                    }
                }
                break;

                case BiffCode.BOOLERR:
                {
                    byte b1 = br.ReadByte();
                    byte b2 = br.ReadByte();

                    // A second byte of 0 means the first byte is a Boolean; otherwise the first
                    // byte is an error code, turned into an Exception.
                    if (b2 == 0)
                    {
                        value = (b1 != 0) ? true : false;
                    }
                    else
                    {
                        value = GetErrorValue(b1);
                    }
                }
                break;

                case BiffCode.BLANK:
                break;

                default:
                {
                    return;
                }
            }

            StoreCell(sheet, rowIndex, colIndex, ixfe, value, formula);
        }

        /// <summary>
        /// Error values travel as Exceptions whose message is the error text; unknown codes give
        /// #N/A! like 0x2A.
        /// </summary>
        internal static Exception GetErrorValue(short errorCode)
        {
            switch (errorCode)
            {
                case 0x00:
                {
                    return new Exception("#NULL!");
                }
                case 0x07:
                {
                    return new Exception("#DIV/0!");
                }


                case 0x0F:
                {
                    return new Exception("#VALUE!");
                }

                case 0x17:
                {
                    return new Exception("#REF!");
                }

                case 0x1D:
                {
                    return new Exception("#NAME?");
                }

                case 0x24:
                {
                    return new Exception("#NUM!");
                }

                case 0x2A:
                {
                    return new Exception("#N/A!");
                }


                default:
                {
                    return new Exception("#N/A!");
                }
            }
        }
        
        /// <summary>
        /// Maps a message back by substring search on the upper-cased text, in the listed order.
        /// IndexOf(...) &gt; 0 needs the word after position 0, which the leading # of
        /// GetErrorValue's messages supplies; a message matching nothing gives 0x2A.
        /// </summary>
        internal static byte GetErrorCode(Exception x)
        {
            string s = x.Message.ToUpper();

            if (s.IndexOf("NULL") > 0)
            {
                return 0x00;
            }

            if (s.IndexOf("DIV") > 0)
            {
                return 0x07;
            }

            if (s.IndexOf("VALUE") > 0)
            {
                return 0x0F;
            }

            if (s.IndexOf("REF") > 0)
            {
                return 0x17;
            }

            if (s.IndexOf("NAME") > 0)
            {
                return 0x1D;
            }

            if (s.IndexOf("NUM") > 0)
            {
                return 0x24;
            }

            if (s.IndexOf("N/A") > 0)
            {
                return 0x2A;
            }

            return 0x2A;
        }

        /// <summary>
        /// Both records start with row and first column and end with a 2-byte last column, so 6
        /// bytes of the size are fixed; a MULBLANK holds 2 bytes per cell and a MULRK 6, an XF
        /// index plus a 4-byte RK. A MULRK of size 24 gives (24 - 6) / 6 = 3 cells.
        /// </summary>
        static void ReadMultiCell(XLSheet sheet, BiffReader br)
        {
            int rowIndex = br.ReadUInt16();
            int colIndex = br.ReadUInt16();
            
            int count = 0;
            ushort[] ixfe = null;
            double[] rk = null;

            switch (br.Code)
            {
                case BiffCode.MULBLANK:
                {
                    count = (br._size - 6) >> 1;
                    ixfe = new ushort[count];
                    for (int i = 0; i < count; i++)
                    {
                        ixfe[i] = br.ReadIXFE();
                    }
                }
                break;

                case BiffCode.MULRK:
                {
                    count = (br._size - 6) / 6;
                    ixfe = new ushort[count];
                    rk = new double[count];
                    for (int i = 0; i < count; i++)
                    {
                        ixfe[i] = br.ReadIXFE();
                        rk[i] = br.ReadRK();
                    }
                }
                break;

                default:
                {
                    return;
                }
            }

            // Skips the trailing last-column field; the count already came from the record size.
            br.ReadInt16();

            // Stays null for MULBLANK, so those cells get only a style.
            object value = null;

            for (int i = 0; i < count; i++)
            {
                if (rk != null)
                {
                    value = rk[i];
                }
                StoreCell(sheet, rowIndex, colIndex + i, ixfe[i], value, null);
            }
        }

        /// <summary>
        /// Looks up the XF index in the book's style list, leaving no style when it is out of
        /// range, turns a double into a DateTime when that style is a date format, and overwrites
        /// the cell's value, style and formula. The formula is kept only when the book's
        /// KeepFormulas is set.
        /// </summary>
        static void StoreCell(XLSheet sheet, int row, int col, int ixfe, object value, BiffFormula formula)
        {
            XLStyle style = null;
            if ((ixfe >= 0) && (ixfe < sheet.Book._styles.Count))
            {
                style = sheet.Book._styles[ixfe] as XLStyle;
            }
            if ((value is Double) && (style != null) && (style.Format != null))
            {
                string format = XLStyle.FormatXLToDotNet(style.Format);
                format = format.ToLower();

                if (style._isDateFormat)
                {
                    value = FromExcelDate((double)value, sheet.Book._use1904DateSystem);
                }
            }

            XLCell cell = sheet[row, col];
            cell._value = value;
            cell._style = style;
            cell._formula = (sheet.Book.KeepFormulas) ? formula : null;
        }

        internal static DateTime FromExcelDate(double value, bool use1904DateSystem)
        {
            // FromOADate counts day 0 as 1899-12-30, so serial 1 gives 1899-12-31 here.
            DateTime dt = DateTime.FromOADate(value);
            
            if (use1904DateSystem)
            {
                // day 0 of the 1904 date system is 1904-01-01, 1462 days after day 0 of the 1900 system
                dt = dt.AddDays(1462);
            }

            // The 1904 shift runs first, so only 1900-system dates can fall before _checkDate;
            // those gain a day, turning serial 1 into 1900-01-01.
            if (dt < _checkDate)
            {
                dt = dt.AddDays(1);
            }

            return dt;
        }

        /// <summary>
        /// Reverse of FromExcelDate for the 1900 system: 1900-01-01 has OADate 2 and is written as
        /// 1, while OADate 1 or less is left as is. No 1904 shift is applied here.
        /// </summary>
        internal static double ToExcelDate(DateTime date)
        {
            double dt = date.ToOADate();
            if (date < _checkDate && dt > 1.0)
            {
                dt--;
            }
            return dt;
        }

        /// <summary>
        /// Boundary both date conversions compare against.
        /// </summary>
        private static DateTime _checkDate = new DateTime(1900, 3, 1);
        #endregion

    
        // joined from 466_C1XamlExcel's XLCell (the UWP copy of this class): the cell's text, which the grid's Excel
        // export (134_C1) reads
        /// <summary>
        /// Gets  text representation of the XLCell's Value.
        /// </summary>
        public string Text
        {
            get
            {
                // String content goes through GetText, which returns the plain text of an RTF
                // string.
                if (this._value is string || this._value is System.Text.StringBuilder)
                {
                    return GetText();
                }

                if (_value is Exception)
                {
                    return ((Exception)_value).Message;
                }

                if (_value == null)
                {
                    return string.Empty;
                }

                if (_value is DateTime)
                {
                    // "d" is the short date pattern of the current culture.
                    return ((DateTime)_value).ToString("d");
                }

                // Uses double.ToString() with the current culture, so separators follow it.
                if (_value is float || _value is decimal || _value is double)
                {
                    return Convert.ToDouble(_value).ToString();
                }

                // Integer types are widened to double before formatting, so a long beyond 2^53
                // loses precision in the text.
                if (_value is int || _value is long || _value is short || _value is SByte || _value is bool || _value is UInt32 || _value is UInt64 || _value is UInt16 || _value is Byte)
                {
                    // A bool converts to 1 or 0, so true shows as 1.
                    return Convert.ToDouble(_value).ToString();
                }

                // Any other type gives an empty string, while WriteSingleCell saves such values as
                // text.
                return string.Empty;
            }
        }

        string GetText(bool rtf = false)
        {
            if (_value is string || _value is System.Text.StringBuilder)
            {
                string s = _value == null ? string.Empty : _value.ToString();
                // RTF strings are parsed so plain text or runs can be extracted; when rtf is
                // requested but there are no runs, the raw string is returned.
                if (s.StartsWith(@"{\rtf"))
                {
                    // The rich text is parsed against a new C1XLBook of its own, not this cell's
                    // book.
                    XLRichText r = new XLRichText(new C1XLBook());
                    r.Rtf = s;
                    if (!rtf)
                    {
                        return r.Text;
                    }
                    else if (r.Runs.Count > 0)
                    {
                        return r.GetRtf(_style._font);
                    }
                }
                return s;
            }
            // Non-string values fall back to Text, which calls GetText only for strings, so the
            // two do not call each other endlessly.
            return Text;
        }
}

    #endregion
}
