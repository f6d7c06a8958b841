/*
 * Accumulates MDX text in a StringBuilder with helpers that join parts by commas and wrap them in
 * brackets or keywords. Wrap, AppendWithSeparator, Enclose and the joining helpers share one rule:
 * empty text gets no delimiter or wrapper, so callers can pass optional clauses without checking
 * them. Instance methods return the same builder for chaining, while the static helpers work on
 * plain strings.
 */
using System;
using System.Globalization;
using System.Text;

namespace C1.Olap.SSAS
{
    internal sealed class QueryTextBuilder
    {
        private readonly StringBuilder _builder = new StringBuilder();

        public override string ToString()
        {
            return _builder.ToString();
        }

        public int Length
        {
            get
            {
                return _builder.Length;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _builder.Length == 0;
            }
        }


        /// <summary>
        /// Appends all values, then inserts the delimiter at the old end only if the builder
        /// already held text and the call added some. Example: "a" plus (",", "b") gives "a,b";
        /// (",", "") leaves "a"; on an empty builder "b" gives "b".
        /// </summary>
        public QueryTextBuilder AppendWithSeparator(string delimiter, params string[] values)
        {
            int length = _builder.Length;
            foreach (string str in values)
            {
                _builder.Append(str);
            }
            if ((length > 0) && (length < _builder.Length))
            {
                _builder.Insert(length, delimiter);
            }
            return this;
        }

        public QueryTextBuilder AppendItem(string value)
        {
            this.AppendWithSeparator(",", value);
            return this;
        }

        /// <summary>
        /// Returns the first string alone when the second is empty; otherwise both with a comma
        /// between them, or just the second when the first is empty.
        /// </summary>
        public static string JoinPair(string nonEmptyIndex, string str)
        {
            if (str.Length != 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(nonEmptyIndex);
                if (nonEmptyIndex.Length != 0)
                {
                    builder.Append(',');
                }
                builder.Append(str);
                return builder.ToString();
            }
            return nonEmptyIndex;
        }

        /// <summary>
        /// Same as JoinPair, but with a delimiter string chosen by the caller.
        /// </summary>
        public static string PrefixWith(string nonEmptyIndex, string str, string delimiters)
        {
            if (str.Length != 0)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(nonEmptyIndex);
                if (nonEmptyIndex.Length != 0)
                {
                    builder.Append(delimiters);
                }
                builder.Append(str);
                return builder.ToString();
            }
            return nonEmptyIndex;
        }

        public QueryTextBuilder Append(params string[] values)
        {
            foreach (string str in values)
            {
                _builder.Append(str);
            }
            return this;
        }

        public QueryTextBuilder AppendFormat(string format, params object[] parameters)
        {
            return this.Append(new string[] { string.Format(CultureInfo.InvariantCulture, format, parameters)
    });
        }

        public static string ConcatAll(params string[] txts)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string txt in txts)
            {
                builder.Append(txt);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Skips empty values and puts the delimiter only between values written by this call; no
        /// delimiter goes before the first one, even if the builder already holds text.
        /// </summary>
        public QueryTextBuilder AppendDelimited(char delimiter, params string[] values)
        {
            bool flag = true;
            foreach (string str in values)
            {
                if (str.Length != 0)
                {
                    if (!flag)
                    {
                        _builder.Append(delimiter);
                    }
                    _builder.Append(str);
                    flag = false;
                }
            }
            return this;
        }


        /// <summary>
        /// Same as AppendDelimited, with a comma.
        /// </summary>
        public QueryTextBuilder AppendNonEmpty(params string[] values)
        {
            bool flag = true;
            foreach (string str in values)
            {
                if (str.Length != 0)
                {
                    if (!flag)
                    {
                        _builder.Append(",");
                    }
                    _builder.Append(str);
                    flag = false;
                }
            }
            return this;
        }

        public static string JoinNonEmpty(params string[] values)
        {
            StringBuilder builder = new StringBuilder();
            bool flag = true;
            foreach (string str in values)
            {
                if (str.Length != 0)
                {
                    if (!flag)
                    {
                        builder.Append(',');
                    }
                    builder.Append(str);
                    flag = false;
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Wraps only the newly joined values by inserting starting at the old end of the buffer;
        /// when every value is empty nothing is added. Example: buffer "x" with ("{", "}", "a", "",
        /// "b") gives "x{a,b}".
        /// </summary>
        public QueryTextBuilder WrapJoined(string starting, string ending, params string[] values)
        {
            int length = _builder.Length;
            int num2 = 0;
            foreach (string str in values)
            {
                if (str.Length != 0)
                {
                    if (num2 > 0)
                    {
                        _builder.Append(',');
                    }
                    _builder.Append(str);
                    num2++;
                }
            }
            if (num2 > 0)
            {
                _builder.Insert(length, starting);
                _builder.Append(ending);
            }
            return this;
        }

        public static string JoinWrapped(string starting, string ending, params string[] values)
        {
            StringBuilder builder = new StringBuilder();
            int num = 0;
            foreach (string str in values)
            {
                if (str.Length != 0)
                {
                    if (num > 0)
                    {
                        builder.Append(',');
                    }
                    builder.Append(str);
                    num++;
                }
            }
            if (num > 0)
            {
                builder.Insert(0, starting);
                builder.Append(ending);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Wraps the whole buffer, not just the last append, and does nothing when it is empty;
        /// callers rely on this to drop absent parts.
        /// </summary>
        public QueryTextBuilder Wrap(string starting, string ending)
        {
            if (_builder.Length != 0)
            {
                _builder.Insert(0, starting);
                _builder.Append(ending);
            }
            return this;
        }

        /// <summary>
        /// Returns an empty string, not the bare delimiters, for empty input.
        /// </summary>
        public static string Enclose(string starting, string value, string ending)
        {
            if (value.Length == 0)
            {
                return string.Empty;
            }
            return starting + value + ending;
        }

        /// <summary>
        /// Doubles each occurrence of the quote string inside the value before surrounding it, so
        /// he said "hi" with a double quote becomes "he said ""hi""". A null value returns null.
        /// </summary>
        public static string EscapeAndWrap(string value, string escapeChar)
        {
            if (value == null)
            {
                return null;
            }
            return escapeChar + value.Replace(escapeChar, escapeChar + escapeChar) + escapeChar;
        }

        public static string ToText(QueryTextBuilder builder)
        {
            return builder.ToString();
        }
    }
}
