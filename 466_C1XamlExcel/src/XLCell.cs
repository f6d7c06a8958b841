using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Represents an Individual cell on excel worksheet.
    /// </summary>
    /// <remarks>
    /// XLCell objects are arranged in a list and contained in <see cref="XLSheet" /> object.
    /// Cell entities are stored in final Excel format and only RK and format strings with date or time information
    /// are converted to DateTime at running, otherwise number values are Int32 for RK compression or double.
    /// Use XLCell.Value property to get value converted to a type defined in Value variant.
    /// </remarks>
    /// <seealso cref="XLSheet.this(XLCellIndex)">XLSheet.this Property</seealso>
    /// <seealso cref="C1XLBook">C1XLBook Class</seealso>
    public class XLCell : ICloneable
    {
        #region Fields
        internal object _value;
        internal XLStyle _style;
        internal String _link;
        internal BiffFormula _formula;
        #endregion

        #region Constructor
        internal XLCell()
        {
        }
        #endregion

        #region ICloneable

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this XLCell instance.
        /// </summary>
        /// <returns>New XLCell instance with copy of all properties.</returns>
        public XLCell Clone()
        {
            return Clone(null);
        }

        internal XLCell Clone(XLSheet sheet)
        {
            // Shallow copy; _value is deep-copied only when it implements ICloneable.
            XLCell res = (XLCell)MemberwiseClone();
            if (_value is ICloneable)
            {
                res._value = ((ICloneable)_value).Clone();
            }
            if (_style != null)
            {
                res.Style = _style.Clone(sheet ==  null ? null : sheet.Book);
            }
            // The formula is dropped when there is no target book, because a BiffFormula is bound
            // to a sheet.
            res._formula = null;
            if (_formula != null && sheet != null && sheet._book != null)
            {
                res._formula = _formula.Clone(sheet);
                C1XLBook book = sheet.Book;
                // The check tests the source formula, not the clone, so the clone is added to the
                // book list only when the source is not already in it.
                if (book != null && !book._formulas.Contains(_formula))
                {
                    book._formulas.Add(res._formula);
                }
            }
            return res;
        }
        #endregion

        #region Object Model

        /// <summary>
        /// Gets or sets value of the XLCell object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// When accessing the Value property of a cell, the value will be retrieved and
        /// returned as a type that is appropriate for the data.
        /// </para>
        /// </remarks>
        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Assigning a value removes the formula, along with its shared-formula links in
                // other cells.
                RemoveSharedFormula();
                _formula = null;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="XLStyle"/> of this cell.
        /// </summary>
        public XLStyle Style
        {
            get
            {
                return _style;
            }
            set { _style = value; }
        }

        /// <summary>
        /// Gets or sets the text for a hyperlink.
        /// </summary>
        /// <remarks>
        ///  If the cell has no value, the hyperlink text is used as the cell value.
        /// </remarks>
        public String Hyperlink
        {
            get
            {
                return _link;
            }
            set
            {
                _link = value;
                if (this._value == null)
                {
                    // A hyperlink fills in the value only while the value is null; an existing
                    // value is kept.
                    this._value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a formula for this cell.
        /// </summary>
        public String Formula
        {
            get 
            {
                if (_formula == null)
                {
                    return string.Empty;
                }

                return _formula.Text;
            }

            set
            {
                RemoveSharedFormula();
                // Leading '=' and spaces are stripped, so "= SUM(A1)" is stored as "SUM(A1)" and
                // whitespace-only input clears the formula.
                String lFormula = (value ?? string.Empty).TrimStart(new char[] { '=', ' ' });
                _formula = string.IsNullOrEmpty(lFormula) ? null : new BiffFormula(lFormula);
            }
        }

        /// <summary>
        /// Shared formulas span a range, so breaking one clears it in every other cell of that area
        /// and unregisters it from the sheet.
        /// </summary>
        private void RemoveSharedFormula()
        {
            if (_formula != null && _formula.SharedIndex >= 0)
            {
                if (_formula.SharedArea != null)
                {
                    CellReference[] refs = _formula.SharedArea.CellReferences;
                    for (int row = refs[0].Row; row <= refs[1].Row; row++)
                    {
                        for (int col = refs[0].Column; col <= refs[1].Column; col++)
                        {
                            XLCell cell = _formula.Sheet[row, col];
                            if (cell != null && cell != this)
                            {
                                cell._formula = null;
                            }
                        }
                    }
                }
                _formula.Sheet._sharedFormulas.Remove(_formula);
            }
        }

        /// <summary>
        /// Sets the cell value and style.
        /// </summary>
        /// <param name="value">Cell value.</param>
        /// <param name="style">Cell style.</param>
        public void SetValue(object value, XLStyle style)
        {
            // A leading apostrophe becomes the QuotePrefix style flag instead of text; this is
            // only done when a style object is given.
            if (style != null && value != null && value.ToString().StartsWith("'"))
            {
                value = value.ToString().Substring(1);
                style.QuotePrefix = true;
            }
            Value = value;
            Style = style;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Gets  text representation of the XLCell's Value.
        /// </summary>
        public string Text
        {
            get
            {
                if (this._value is string || this._value is StringBuilder)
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

                if (_value is float || _value is decimal || _value is double)
                {
                    return Convert.ToDouble(_value).ToString();
                }

                // Integer types are widened to double before formatting, so a long beyond 2^53
                // loses precision in the text.
                if (_value is int || _value is long || _value is short || _value is SByte || _value is bool || _value is UInt32 || _value is UInt64 || _value is UInt16 || _value is Byte)
                {
                    return Convert.ToDouble(_value).ToString();
                }

                return string.Empty;
            }
        }

        internal string Rtf
        {
            get { return GetText(true); }
        }

        string GetText(bool rtf = false)
        {
            if (_value is string || _value is StringBuilder)
            {
                string s = _value == null ? string.Empty : _value.ToString();
                // RTF strings are parsed so plain text or runs can be extracted; when rtf is
                // requested but there are no runs, the raw string is returned.
                if (s.StartsWith(@"{\rtf"))
                {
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
            return Text;
        }

        /// <summary>
        /// Counts consecutive columns from colIndex that hold no formula, value or hyperlink,
        /// stopping at the first occupied cell.
        /// </summary>
        static int GetMulBlankCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int last = colIndex;
            for (; last < sheet.Columns.Count; last++)
            {
                XLCell cell = sheet.GetCell(rowIndex, last);
                if (cell != null && (cell._formula != null || cell._value != null || cell.Hyperlink != null))
                {
                    break;
                }
            }
            return last - colIndex;
        }

        /// <summary>
        /// Counts consecutive columns from colIndex whose values fit RK encoding and have no
        /// hyperlink.
        /// </summary>
        static int GetMulRKCount(XLSheet sheet, int rowIndex, int colIndex)
        {
            int last = colIndex;
            for (; last < sheet.Columns.Count; last++)
            {
                XLCell cell = sheet.GetCell(rowIndex, last);
                if (cell == null || !cell.IsRKValue || cell.Hyperlink != null)
                {
                    break;
                }
            }
            return last - colIndex;
        }

        private bool IsRKValue
        {
            get
            {
                if (_formula != null)
                {
                    return false;
                }
                else
                {
                    return (this._value is Byte || this._value is SByte || this._value is short || this._value is UInt16 || this._value is int || this._value is UInt32 || this._value is long || this._value is UInt64 || this._value is Single || this._value is double || this._value is decimal) && IsValidRK(Convert.ToDouble(_value));
                }
            }
        }

        /// <summary>
        /// Tests whether the value is an integer that survives a 30-bit shift, e.g. 5 passes, 5.5
        /// fails, and 2^30 fails because the shift overflows.
        /// </summary>
        static bool IsValidRK(double number)
        {
            int rk = ((int)number << 2) | 0x02;
            return (number == rk >> 2);
        }

        private static void StoreCell(XLSheet sheet, int row, int col, int ixfe, object value, BiffFormula formula)
        {
            XLStyle style = ixfe < sheet.Book._styles.Count ? sheet.Book._styles[ixfe] : null;
            if (value is double && style != null && style.Format != null)
            {
                // The lowered result is discarded; only IsDateFormat decides the conversion.
                XLStyle.FormatXLToDotNet(style.Format).ToLower();
                if (style.IsDateFormat)
                {
                    try
                    {
                        // Numbers that are not valid dates stay doubles, because the exception is
                        // swallowed.
                        value = FromExcelDate((double)value, sheet.Book._use1904DateSystem);
                    }
                    catch { }
                }
            }
            XLCell cell = sheet[row, col];
            cell._value = value;
            cell._style = style;
            // Formulas are kept only when the book is set to keep them; otherwise only the cached
            // value is stored.
            cell._formula = sheet.Book.KeepFormulas ? formula : null;
        }

        internal static Exception GetErrorValue(byte errorCode)
        {
            // the error values are taken from the document Excel 97 Developer's Guide.doc
            switch (errorCode)
            {
                case 0x00:
                    return new Exception("#NULL!");
                case 0x07:
                    return new Exception("#DIV/0!");
                case 0x0F:
                    return new Exception("#VALUE!");
                case 0x17:
                    return new Exception("#REF!");
                case 0x1D:
                    return new Exception("#NAME?");
                case 0x24:
                    return new Exception("#NUM!");
                // Unknown codes map to #N/A!, the same as 0x2a.
                default:
                case 0x2a:
                    return new Exception("#N/A!");
            }
        }

        /// <summary>
        /// Matched by substring in this order, so a message that contains "NULL" wins over any
        /// later match; if nothing matches, #N/A is returned.
        /// </summary>
        internal static Byte GetErrorCode(Exception x)
        {
            // the error values are taken from the document Excel 97 Developer's Guide.doc
            string s = x.Message.ToUpper();
            if (s.IndexOf("NULL") >= 0)
                return 0x00;
            if (s.IndexOf("DIV") >= 0)
                return 0x07;
            if (s.IndexOf("VALUE") >= 0)
                return 0x0F;
            if (s.IndexOf("REF") >= 0)
                return 0x17;
            if (s.IndexOf("NAME") >= 0)
                return 0x1D;
            if (s.IndexOf("NUM") >= 0)
                return 0x24;
            if (s.IndexOf("N/A") >= 0)
                return 0x2a;

            return 0x2a;
        }

        /// <summary>
        /// Used to convert an incoming XLS double into a DateTime object.  
        /// </summary>
        /// <param name="value"></param>
        /// <param name="use1904DateSystem"></param>
        /// <returns></returns>
        internal static DateTime FromExcelDate(double value, bool use1904DateSystem)
        {
            // Dates in 1900 and 1904 systems
            // Excel 97 Developer's Guide clams that dates are all relative to "the start of
            // the choosen base year (either 1900 or 1904)", and that the xls date double is stored
            // has being that number of days after the start of the choosen base.  This would imply that
            // the return value would ALWAYS have to be later than 1900 since the lowest possible
            // date for the 1900 date system is january 1, 1900.
            // 
            // The term base year though does not necessarily have to mean 
            // base 0 epoch date.  In the 1900 system base year appears to equal
            // base 0, since the minimum date is 1900/01/01.  In the 1904 system base
            // year appears to equal the real date 1904/01/01.
            // 
            // even ignoring the old-old-old bug from Lotus 123, the internal number does not
            // take into account Leap Year in year 1904.

            DateTime dblDate = FromOADate(value);
            // 1970 - 66 = 1904. Serials in the 1904 system are moved forward 4 years and one day
            // onto the 1900 axis.
            if (use1904DateSystem && dblDate.Year >= (1970 - 66))
            {
                dblDate = dblDate.AddYears(4);
                dblDate = dblDate.AddDays(1);// February 29 1904 is accounted for later
            }

            // Before 1 March 1900, one day is added to undo the fictional 29 February 1900 in
            // serial 60.
            if (dblDate < _checkDate)
            {
                dblDate = dblDate.AddDays(1);
            }

            return dblDate;
        }

        /// <summary>
        /// Used to convert a .NET DateTime into an Excel double that represents
        /// the number of days between the base year (1900 or 1904) and the DateTime.
        /// </summary>
        /// <param name="date">DateTime instance.</param>
        /// <returns></returns>
        internal static double ToExcelDate(DateTime date)
        {
            double d = ToOADate(date);
            // Inverse of FromExcelDate for dates before the check date; values of 1 or less are
            // left unchanged.
            if (date < _checkDate && d > 1)
            {
                d -= 1;
            }
            return d;
        }

        static readonly DateTime _checkDate = new DateTime(1900, 3, 1);

        /// <summary>
        /// Converts to DateTime value from OA date double value.
        /// </summary>
        /// <param name="d">Value to convert.</param>
        /// <returns>Converted DateTime.</returns>
        /// <exception cref="ArgumentException">This exception is thrown when source value is invalid.</exception>
        private static DateTime FromOADate(double d)
        {
            // Accepts only serials strictly between -657435 and 2958466, i.e. the DateTime range
            // from year 100 to year 9999.
            if ((d >= 2958466.0) || (d <= -657435.0))
                throw new ArgumentException("The date is not a valid OLE Automation Date value.");
            long oaMillis = (long)((d * 86400000.0) + ((d >= 0.0) ? 0.5 : -0.5));
            if (oaMillis < 0L)
            {
                // Negative serials keep the whole day as negative but the fraction as positive
                // time, e.g. -1.25 means one day back plus 6 hours.
                oaMillis -= (oaMillis % 0x5265c00L) * 2L;
            }
            // 59926435200000 ms is the offset from 0001-01-01 to 1899-12-30, the zero of an OA
            // date.
            long millis = oaMillis + 59926435200000L;
            if ((millis < 0L) || (millis >= 0x11efae44cb400L))
                throw new ArgumentException("The date is not a valid OLE Automation Date value.");
            return new DateTime(millis * 0x2710L, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// Converts DateTime to OA date.
        /// </summary>
        /// <param name="dt">Value to convert from.</param>
        /// <returns>Converted date.</returns>
        /// <exception cref="OverflowException">This exception is thrown when can't convert value to OA date time.</exception>
        private static double ToOADate(DateTime dt)
        {
            long ticks = dt.Ticks;
            if (ticks == 0L)
            {
                return 0.0;
            }
            // A tick count under one day is a pure time of day and is placed on 1899-12-30.
            if (ticks < 0xc92a69c000L)
            {
                ticks += 599264352000000000L;
            }
            if (ticks < 31241376000000000L)
            {
                throw new OverflowException("The value of this instance cannot be represented as an OLE Automation Date.");
            }
            long oaMillis = (ticks - 599264352000000000L) / 0x2710L;
            if (oaMillis < 0L)
            {
                long timeOfDay = oaMillis % 0x5265c00L;
                if (timeOfDay != 0L)
                {
                    oaMillis -= (0x5265c00L + timeOfDay) * 2L;
                }
            }
            return ((double)oaMillis / 86400000.0);
        }

        #endregion
    }
}
