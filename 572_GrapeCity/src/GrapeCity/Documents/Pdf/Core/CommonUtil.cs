// GrapeCity.Documents.Common's helpers that the PDF library's parser, writer and log call: stream copies, byte
// comparison and search, and the serializable descriptions of a logged value and exception; the four offsets the
// token writer writes. Written from their callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace GrapeCity.Documents.Common
{
    internal static partial class Util
    {
        /// <summary>
        /// The code points of a UTF-16 string (a surrogate pair is one code point); null for a null string.
        /// </summary>
        public static int[] Utf16ToUtf32(string s)
        {
            if (s == null)
                return null;
            var result = new List<int>(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (char.IsHighSurrogate(s[i]) && i + 1 < s.Length && char.IsLowSurrogate(s[i + 1]))
                {
                    result.Add(char.ConvertToUtf32(s[i], s[i + 1]));
                    i++;
                }
                else
                    result.Add(s[i]);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Whether the value is a number of any numeric type, and its value.
        /// </summary>
        public static bool TryAsNumber(object v, out double value)
        {
            switch (v)
            {
                case int i: value = i; return true;
                case long l: value = l; return true;
                case float f: value = f; return true;
                case double d: value = d; return true;
                case short sh: value = sh; return true;
                case byte b: value = b; return true;
                case uint ui: value = ui; return true;
                case decimal m: value = (double)m; return true;
                default: value = 0; return false;
            }
        }

        /// <summary>
        /// Two dictionaries hold the same keys with equal values (both null counts as equal).
        /// </summary>
        public static bool AreDictsEqual<TKey, TValue>(IDictionary<TKey, TValue> a, IDictionary<TKey, TValue> b,
            Func<TKey, TKey, bool> keysEqual, Func<TValue, TValue, bool> valuesEqual)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Count != b.Count)
                return false;
            foreach (var ka in a)
            {
                bool found = false;
                foreach (var kb in b)
                {
                    if (keysEqual(ka.Key, kb.Key))
                    {
                        if (!valuesEqual(ka.Value, kb.Value))
                            return false;
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Reads count bytes from stream (fewer when it ends first).
        /// </summary>
        public static byte[] ReadBytes(Stream stream, int count)
        {
            var bytes = new byte[count];
            int read = 0, n;
            while (read < count && (n = stream.Read(bytes, read, count - read)) > 0)
                read += n;
            if (read < count)
                Array.Resize(ref bytes, read);
            return bytes;
        }

        /// <summary>
        /// Copies the rest of src to dst; with resetPosition, from src's start.
        /// </summary>
        public static void CopyStream(Stream src, Stream dst, bool resetPosition)
        {
            if (resetPosition)
                src.Seek(0, SeekOrigin.Begin);
            src.CopyTo(dst);
        }

        /// <summary>
        /// Copies count bytes (fewer when src ends first).
        /// </summary>
        public static void CopyStream(Stream src, Stream dst, int count)
        {
            var buf = new byte[Math.Min(Math.Max(count, 1), 81920)];
            while (count > 0)
            {
                int n = src.Read(buf, 0, Math.Min(buf.Length, count));
                if (n <= 0)
                    break;
                dst.Write(buf, 0, n);
                count -= n;
            }
        }

        /// <summary>
        /// Two lists are equal when both are null or they hold equal items in the same order.
        /// </summary>
        public static bool AreListsEqual<T>(this IList<T> a, IList<T> b)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Count != b.Count)
                return false;
            var cmp = EqualityComparer<T>.Default;
            for (int i = 0; i < a.Count; i++)
                if (!cmp.Equals(a[i], b[i]))
                    return false;
            return true;
        }

        public static bool AreListsEqual<T>(this IList<T> a, IList<T> b, Func<T, T, bool> equals)
        {
            if (a == null || b == null)
                return a == b;
            if (a.Count != b.Count)
                return false;
            for (int i = 0; i < a.Count; i++)
                if (!equals(a[i], b[i]))
                    return false;
            return true;
        }

        public static void Swap<T>(ref T a, ref T b)
        {
            T t = a;
            a = b;
            b = t;
        }

        public static bool IsAscii(string s)
        {
            foreach (char c in s)
                if (c > 127)
                    return false;
            return true;
        }

        /// <summary>
        /// The string with each character above 127 replaced by replacement; null stays null.
        /// </summary>
        public static string ReplaceNonAscii(string s, char replacement)
        {
            if (s == null)
                return null;
            var chars = s.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] > 127)
                    chars[i] = replacement;
            return new string(chars);
        }

        /// <summary>
        /// Two byte arrays of the same length and content (both null counts as equal).
        /// </summary>
        public static bool AreBytesEqual(byte[] a, byte[] b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Length != b.Length)
                return false;
            return AreBytesEqual(a, 0, b, 0, a.Length);
        }

        public static bool AreBytesEqual(byte[] a, int aOffset, byte[] b, int bOffset, int count)
        {
            if (aOffset + count > a.Length || bOffset + count > b.Length)
                return false;
            for (int i = 0; i < count; i++)
                if (a[aOffset + i] != b[bOffset + i])
                    return false;
            return true;
        }

        /// <summary>
        /// Searches the stream forward from its position for the first of the tokens; returns its offset and, in
        /// tokenIndex, which token it is, or -1 when none follows. The stream's position is left after the search.
        /// </summary>
        public static long FindToken(Stream stream, out int tokenIndex, byte[][] tokens)
        {
            var matched = new int[tokens.Length];
            long pos = stream.Position;
            int c;
            while ((c = stream.ReadByte()) >= 0)
            {
                for (int t = 0; t < tokens.Length; t++)
                {
                    var token = tokens[t];
                    if (token[matched[t]] == c)
                        matched[t]++;
                    else
                        matched[t] = token[0] == c ? 1 : 0;
                    if (matched[t] == token.Length)
                    {
                        tokenIndex = t;
                        return pos + 1 - token.Length;
                    }
                }
                pos++;
            }
            tokenIndex = -1;
            return -1;
        }
    }

    /// <summary>
    /// A logged value: its type and how it reads.
    /// </summary>
    internal class ValueInfo
    {
        public string TypeName;
        public string Text;

        public ValueInfo()
        {
        }

        public ValueInfo(object value)
        {
            TypeName = value?.GetType().FullName;
            Text = GrapeCity.Documents.Pdf.Util.PdfUtil.FormatValue(value);
        }

        public static bool IsSame(ValueInfo v1, ValueInfo v2)
        {
            if (v1 == null || v2 == null)
                return v1 == v2;
            return v1.TypeName == v2.TypeName && v1.Text == v2.Text;
        }

        public override string ToString() => Text;
    }

    /// <summary>
    /// A logged exception: its type, message and stack trace.
    /// </summary>
    internal class ExceptionInfo
    {
        public string TypeName;
        public string Message;
        public string StackTrace;

        public ExceptionInfo()
        {
        }

        public ExceptionInfo(Exception exception)
        {
            TypeName = exception.GetType().FullName;
            Message = exception.Message;
            StackTrace = exception.StackTrace;
        }

        public static bool IsSame(ExceptionInfo v1, ExceptionInfo v2)
        {
            if (v1 == null || v2 == null)
                return v1 == v2;
            return v1.TypeName == v2.TypeName && v1.Message == v2.Message;
        }

        public override string ToString() => Message;
    }

    /// <summary>
    /// Four edge distances.
    /// </summary>
    internal struct Offsets
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
    }
}

namespace GrapeCity.Documents.Common
{
    /// <summary>
    /// A collection that can hold its change notifications while it is filled.
    /// </summary>
    internal interface IObservableCollectionEx
    {
        void BeginUpdate();

        void EndUpdate();
    }
}
