using System;
using System.Globalization;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// Provides access to the document information
    /// such as the document's title, subject, author, keywords, creation date, etc.
    /// </summary>
    public class DocumentInfo
    {
        private PdfObject _pdfObject;

        internal DocumentInfo(PdfObject PdfObject)
        {
            _pdfObject = PdfObject;
        }

        /// <summary>
        /// Gets the title of the document.
        /// </summary>
        public string Title
        {
            get
            {
                object value = GetPdfObjectValue("/Title");
                if (value == null)
                    return null;
                // Text entries arrive as raw bytes and are decoded here; a missing key yields null
                // rather than an empty string.
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the name of the person who created a document.
        /// </summary>
        public string Author
        {
            get
            {
                object value = GetPdfObjectValue("/Author");
                if (value == null)
                    return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the subject of a document.
        /// </summary>
        public string Subject
        {
            get
            {
                object value = GetPdfObjectValue("/Subject");
                if (value == null)
                    return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets keyword for a document search.
        /// </summary>
        public string Keywords
        {
            get
            {
                object value = GetPdfObjectValue("/Keywords");
                if (value == null)
                    return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the application that created the document.
        /// </summary>
        public string Creator
        {
            get
            {
                object value = GetPdfObjectValue("/Creator");
                if (value == null)
                    return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the application that produced the document.
        /// </summary>
        public string Producer
        {
            get
            {
                object value = GetPdfObjectValue("/Producer");
                if (value == null)
                    return null;
                return PdfEncoding.GetString((byte[])value);
            }
        }
        /// <summary>
        /// Gets the document creation date and time in local time, not UTC.
        /// </summary>
        public DateTime? CreationDate
        {
            get
            {
                object value = GetPdfObjectValue("/CreationDate");
                if (value == null)
                    return null;
                return StringToDate(PdfEncoding.GetString((byte[])value));
            }
        }
        /// <summary>
        /// Gets the date and time that the document was modified in local time, not UTC.
        /// </summary>
        public DateTime? ModDate
        {
            get
            {
                object value = GetPdfObjectValue("/ModDate");
                if (value == null)
                    return null;
                return StringToDate(PdfEncoding.GetString((byte[])value));
            }
        }
        /// <summary>
        /// Gets a value which indicates whether a master production copy of the document includes trapping.
        /// </summary>
        public string Trapped
        {
            get
            {
                object value = GetPdfObjectValue("/Trapped");

                // Trapped may be stored as a name (a string, usually with a leading slash) or as a
                // string object (bytes), so both forms are handled and a leading slash is
                // stripped.
                if (value is string)
                {
                    // Indexing the first character throws on an empty string.
                    if (value.ToString()[0] != '/')
                        return value.ToString();
                    return value.ToString().Remove(0,1);
                }
                if (value is byte[])
                    return PdfEncoding.GetString((byte[])value);
                return null;
            }
        }

        private object GetPdfObjectValue(string Key)
        {
            object value;

            // An absent key and a key mapped to null both return null, so callers cannot tell them
            // apart.
            if (_pdfObject.Dictionary.TryGetValue(Key, out value))
                return value;
            return null;
        }

        private DateTime? StringToDate(string strDate)
        {
            // The date string is read from fixed offsets, after the "D:" prefix, which may be
            // omitted; for a value such as "D:20140315093000" this gives 2014, 03, 15, 09 and 30.
            // The fields after the year may be omitted: month and day default to 1, time to 0.
            if (!strDate.StartsWith("D:", StringComparison.Ordinal))
                strDate = "D:" + strDate;
            int year = int.Parse(strDate.Substring(2, 4));
            int month = ParseDateField(strDate, 6, 1);
            int day = ParseDateField(strDate, 8, 1);
            int hour = ParseDateField(strDate, 10, 0);
            int minute = ParseDateField(strDate, 12, 0);
            int seconds = 0;

            // Seconds are optional; a string shorter than 16 characters, or unparsable seconds,
            // leaves them at 0.
            if (strDate.Length >= 16)
                int.TryParse(strDate.Substring(14, 2), out seconds);
            // Any time zone suffix after the seconds is ignored, and the result carries
            // DateTimeKind.Unspecified.
            return new DateTime?(new DateTime(year, month, day, hour, minute, seconds));
        }

        private static int ParseDateField(string strDate, int start, int defaultValue)
        {
            int value;
            if (strDate.Length >= start + 2 &&
                int.TryParse(strDate.Substring(start, 2), NumberStyles.None, CultureInfo.InvariantCulture, out value))
                return value;
            return defaultValue;
        }
    }
}
