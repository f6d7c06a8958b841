using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// Represents the document information dictionary: a dictionary containing
    /// information about the PDF document.
    /// </summary>
    public class DocumentInfo
    {
        private PdfObject _pdfObject;
        internal DocumentInfo(PdfObject PdfObject)
        {
            _pdfObject = PdfObject;
        }

        /// <summary>
        /// Gets the document's title.
        /// </summary>
        public string Title
        {
            get
            {
                // Assumes a text entry is stored as a byte array; another type makes the cast
                // throw.
                object value = GetPdfObjectValue("/Title");
                if (value == null) return null;
                return PdfEncoding.GetString((byte[])value); 
            }
        }
        /// <summary>
        /// Gets the name of the person who created the document.
        /// </summary>
        public string Author
        {
            get
            {
                object value = GetPdfObjectValue("/Author");
                if (value == null) return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the document's subject.
        /// </summary>
        public string Subject
        {
            get
            {
                object value = GetPdfObjectValue("/Subject");
                if (value == null) return null;
                return PdfEncoding.GetString((byte[])value);
            }

        }
        /// <summary>
        /// Gets keywords associated with the document.
        /// </summary>
        public string Keywords
        {
            get
            {
                object value = GetPdfObjectValue("/Keywords");
                if (value == null) return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the name of the application that created the original document from the document has been converted to PDF.
        /// </summary>
        public string Creator
        {
            get
            {
                object value = GetPdfObjectValue("/Creator");
                if (value == null) return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the name of the application that converted the document to PDF.
        /// </summary>
        public string Producer
        {
            get
            {
                object value = GetPdfObjectValue("/Producer");
                if (value == null) return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the date and time the document was created, if available.
        /// </summary>
        public DateTime? CreationDate
        {
            get
            {
                object value = GetPdfObjectValue("/CreationDate");
                if (value == null) return null;
                return StringToDate(PdfEncoding.GetString((byte[])value));
            }
        }
        /// <summary>
        /// Gets the date and time the document was most recently modified, if available.
        /// </summary>
        public DateTime? ModDate
        {
            get
            {
                object value = GetPdfObjectValue("/ModDate");
                if (value == null) return null;
                return StringToDate(PdfEncoding.GetString((byte[])value));
            }
        }
        /// <summary>
        /// Gets the document's trapping status.
        /// </summary>
        public string Trapped
        {
            get
            {
                object value = GetPdfObjectValue("/Trapped");
                if (value is string)
                {
                    // A value such as "/True" has its leading slash removed to give "True"; a
                    // value without the slash is returned unchanged.
                    if (value.ToString()[0] != '/') return value.ToString();
                    return value.ToString().Remove(0, 1);
                }
                // The value may also come as encoded bytes, which are decoded like the other text
                // entries.
                if (value is byte[])
                    return PdfEncoding.GetString((byte[])value);
                return null;
            }
        }

        /// <summary>
        /// Returns null for a missing key, and every getter above treats null as "not available".
        /// </summary>
        private object GetPdfObjectValue(string Key)
        {
            object val;
            if (_pdfObject.Dictionary.TryGetValue(Key, out val))
            { return val; }
            return null;
        }
        /// <summary>
        /// Expects the form "D:YYYYMMDDHHmm" where the fields after the year and the seconds may be
        /// omitted (month and day default to 1, time to 0), e.g. "D:20151029100715+09'00'"
        /// gives 2015-10-29 10:07:15. The timezone suffix is ignored.
        /// </summary>
        private DateTime? StringToDate(string strDate)
        {
            //"D:20151029100715+09'00'"
            // The "D:" prefix may be omitted.
            if (!strDate.StartsWith("D:", StringComparison.Ordinal))
                strDate = "D:" + strDate;
            int yyyy = Int32.Parse(strDate.Substring(2, 4));
            int MM = ParseDateField(strDate, 6, 1);
            int dd = ParseDateField(strDate, 8, 1);
            int hh = ParseDateField(strDate, 10, 0);
            int mm = ParseDateField(strDate, 12, 0);
            // Seconds default to 0 when the string is too short or the two characters after the
            // minutes are not digits.
            int ss = 0;
            if (strDate.Length >= 16)
                Int32.TryParse(strDate.Substring(14, 2), out ss);
            return new DateTime?(new DateTime(yyyy, MM, dd, hh, mm, ss));
        }

        private static int ParseDateField(string strDate, int start, int defaultValue)
        {
            int value;
            if (strDate.Length >= start + 2 &&
                Int32.TryParse(strDate.Substring(start, 2), NumberStyles.None, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }
    }
}
