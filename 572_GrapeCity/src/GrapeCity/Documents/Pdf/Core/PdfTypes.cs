// Small types of the PDF library that its callers use and no part holds: the exceptions, the password, the file
// identifier, dates and the document information dictionary. Written from their callers.
using System;
using System.Globalization;
using System.Text;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal class PdfException : Exception
    {
        public PdfException()
        {
        }

        public PdfException(string message) : base(message)
        {
        }

        public PdfException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The password given does not open the encrypted document.
    /// </summary>
    internal class PdfPasswordException : PdfException
    {
        public PdfPasswordException() : base("The password is invalid.")
        {
        }
    }

    /// <summary>
    /// A password as text or as bytes; the text is taken as Latin-1 bytes (revisions 2 to 4) or UTF-8 (5, 6).
    /// </summary>
    internal class PdfPassword
    {
        private PdfPassword(string s, byte[] b)
        {
            StringValue = s;
            BytesValue = b;
        }

        public string StringValue { get; }

        public byte[] BytesValue { get; }

        /// <summary>
        /// Null for a null password.
        /// </summary>
        public static PdfPassword Create(string value)
        {
            return value == null ? null : new PdfPassword(value, null);
        }

        public static PdfPassword Create(byte[] value)
        {
            return value == null ? null : new PdfPassword(null, value);
        }

        public byte[] GetBytes(bool utf8)
        {
            if (BytesValue != null)
                return BytesValue;
            if (utf8)
                return Encoding.UTF8.GetBytes(StringValue);
            var b = new byte[StringValue.Length];
            for (int i = 0; i < b.Length; i++)
                b[i] = (byte)StringValue[i];
            return b;
        }
    }

    /// <summary>
    /// The trailer's ID: the permanent and the changing identifier of the file.
    /// </summary>
    internal class FileID
    {
        public byte[] PermanentID;
        public byte[] ChangingID;

        /// <summary>
        /// Null when the value is no array of two strings.
        /// </summary>
        /// <summary>
        /// The identifier under key; null when it is missing or invalid.
        /// </summary>
        public static FileID Create(GcPdfDocument doc, IPdfDictHolder pdh, string key)
        {
            return pdh.Value.TryGetValue(key, out object value) ? Parse(doc, value) : null;
        }

        public static FileID Parse(GcPdfDocument doc, object value)
        {
            if (value is PdfRef r && !r.TryGetValue(out value))
                return null;
            var a = value as IPdfArrayHolder;
            if (a == null || a.Value.Count != 2)
                return null;
            if (!a.TryGetString(0, out PdfString p) || !a.TryGetString(1, out PdfString c))
                return null;
            return new FileID { PermanentID = p.ToArray(), ChangingID = c.ToArray() };
        }
    }

    /// <summary>
    /// A PDF date ("D:YYYYMMDDHHmmSSOHH'mm'"), or the string as written when it is no valid date.
    /// </summary>
    internal partial struct PdfDateTime
    {
        private readonly string _string;
        private readonly DateTimeOffset _value;

        public PdfDateTime(DateTimeOffset value)
        {
            _value = value;
            _string = null;
        }

        private PdfDateTime(string value)
        {
            _value = default;
            _string = value;
        }

        public bool IsString => _string != null;

        public DateTime DateTimeValue => _value.DateTime;

        public DateTimeOffset DateTimeOffsetValue => _value;

        public string StringValue => _string;

        public static PdfDateTime Parse(string s)
        {
            if (TryParseDate(s, out DateTimeOffset d))
                return new PdfDateTime(d);
            return new PdfDateTime(s ?? string.Empty);
        }

        private static bool TryParseDate(string s, out DateTimeOffset value)
        {
            value = default;
            if (string.IsNullOrEmpty(s))
                return false;
            int i = s.StartsWith("D:") ? 2 : 0;
            int Field(int len, int def)
            {
                if (i + len > s.Length || !char.IsDigit(s[i]))
                    return def;
                if (!int.TryParse(s.Substring(i, len), NumberStyles.None, CultureInfo.InvariantCulture, out int v))
                    return def;
                i += len;
                return v;
            }
            int year = Field(4, -1);
            if (year < 0)
                return false;
            int month = Field(2, 1), day = Field(2, 1), hour = Field(2, 0), minute = Field(2, 0), second = Field(2, 0);
            var offset = TimeSpan.Zero;
            if (i < s.Length && (s[i] == '+' || s[i] == '-'))
            {
                int sign = s[i] == '-' ? -1 : 1;
                i++;
                int oh = Field(2, 0);
                if (i < s.Length && s[i] == '\'')
                    i++;
                int om = Field(2, 0);
                offset = new TimeSpan(sign * oh, sign * om, 0);
            }
            try
            {
                value = new DateTimeOffset(year, month, day, hour, minute, second, offset);
                return true;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }

        public override string ToString()
        {
            if (_string != null)
                return _string;
            var o = _value.Offset;
            string sign = o < TimeSpan.Zero ? "-" : "+";
            o = o.Duration();
            return string.Format(CultureInfo.InvariantCulture, "D:{0:yyyyMMddHHmmss}{1}{2:00}'{3:00}'", _value, sign, o.Hours, o.Minutes);
        }
    }

    /// <summary>
    /// The document information dictionary (the trailer's Info).
    /// </summary>
    internal class DocumentInfo
    {
        public string Title { get; set; }
        public string Author { get; set; }
        public string Subject { get; set; }
        public string Keywords { get; set; } = string.Empty;
        public string Creator { get; set; }
        public string Producer { get; set; }
        public PdfDateTime? CreationDate { get; set; }
        public PdfDateTime? ModifyDate { get; set; }

        internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            Title = pdh.GetString("Title", (string)null);
            Author = pdh.GetString("Author", (string)null);
            Subject = pdh.GetString("Subject", (string)null);
            Keywords = pdh.GetString("Keywords", string.Empty);
            Creator = pdh.GetString("Creator", (string)null);
            Producer = pdh.GetString("Producer", (string)null);
            var d = pdh.GetString("CreationDate", (string)null);
            CreationDate = d == null ? (PdfDateTime?)null : PdfDateTime.Parse(d);
            d = pdh.GetString("ModDate", (string)null);
            ModifyDate = d == null ? (PdfDateTime?)null : PdfDateTime.Parse(d);
        }
    }
}
