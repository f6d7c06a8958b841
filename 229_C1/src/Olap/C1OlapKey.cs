using System;
using System.Text;
using System.Globalization;

namespace C1.Olap
{
    /// <summary>
    /// Represents a unique cell in an OLAP key (a combination of fields, each one with a unique value).
    /// </summary>
    public class C1OlapKey : IComparable
    {
        private C1OlapFieldList _fields;
        private C1OlapFieldList _valueFields;
        private object[] _values;
        /// <summary>
        /// Cached result of ToString; it is built on first use and never rebuilt, so later changes
        /// to the values are not reflected.
        /// </summary>
        private string _keyValue;
        /// <summary>
        /// -1 means there is no value field; the keys of one row are ordered by this index.
        /// </summary>
        private int _valueFieldIndex;
		private static CultureInfo _ci = CultureInfo.CurrentUICulture;

        C1OlapKey() { }
        internal C1OlapKey(C1OlapFieldList fields, int fieldCount, C1OlapFieldList valueFields, int valueFieldIndex, object data)
        {
            _fields = fields;
            _valueFields = valueFields;
            _valueFieldIndex = valueFieldIndex;
            _values = new object[fieldCount];
            // If the list has fewer fields than fieldCount, the values stay null instead of
            // throwing.
            if (data != null && fields.Count >= fieldCount)
            {
                for (int i = 0; i < fieldCount; i++)
                {
                    _values[i] = fields[i].GetValue(data);
                }
            }
        }
        internal C1OlapKey(C1OlapFieldList fields, int fieldCount, object data)
            : this(fields, fieldCount, null, -1, data)
        {
        }

        /// <summary>
        /// Gets the <see cref="C1OlapFieldList"/> that contains the <see cref="C1OlapField"/> objects that make up this key.
        /// </summary>
        public C1OlapFieldList Fields
        {
            get { return _fields; }
        }
        /// <summary>
        /// Gets the list of values in this key.
        /// </summary>
        public object[] Values
        {
            get { return _values; }
        }
        /// <summary>
        /// Gets the <see cref="C1OlapField"/> that contains the data values for this key.
        /// </summary>
        public C1OlapField ValueField
        {
            get 
            {
                // Only the upper bound is checked; with an index of -1 this indexer is called with
                // -1.
                return _valueFields != null && _valueFields.Count > _valueFieldIndex
                    ? _valueFields[_valueFieldIndex] 
                    : null;
            }
        }
        /// <summary>
        /// Gets the formatted value for this key.
        /// </summary>
        /// <param name="index">Index of the value in the key.</param>
        /// <returns>A string containing the formatted value.</returns>
        public string GetFormattedValue(int index)
        {
            if (Values.Length <= index)
            {
                return string.Empty;
            }
            return GetFormattedValue(index, Values[index]);
        }
        /// <summary>
        /// Gets the formatted value for this key.
        /// </summary>
        /// <param name="index">Index of the value to format.</param>
        /// <param name="item">The value to format.</param>
        /// <returns>A string containing the formatted value.</returns>
        public string GetFormattedValue(int index, object item)
        {
            if (_fields.Count <= index)
            {
                return string.Empty;
            }
            // get format for the value
            var fld = _fields[index];
            if (fld.Type.IsEnum && item != null)
            {
                // An enum value that is not a defined member gives null, not text.
                return Enum.GetName(fld.Type, item);
            }
            string format = fld.Format;
            var formattable = item as IFormattable;
            // The format is applied before the null check because a null item is not IFormattable
            // and so falls through to the empty result.
            if (!string.IsNullOrEmpty(format) && formattable != null)
            {
                return formattable.ToString(format, _ci);
            }
            if (item == null)
            {
                return string.Empty;
            }
            return item.ToString();
        }
        /// <summary>
        /// Determines whether another item matches this key.
        /// </summary>
        /// <param name="item">The item to test.</param>
        /// <returns>A boolean value that determines whether the item matches this key.</returns>
        public bool MatchesItem(object item)
        {
            for (int i = 0; i < _values.Length; i++)
            {
                string v1 = GetFormattedValue(i);
                string v2 = GetFormattedValue(i, _fields[i].GetValue(item));
                // Items are matched on formatted text, so different raw values that format alike,
                // such as two dates within the same month under "MMM yyyy", match the same key.
                if (v1 != v2) return false;
            }
            return true;
        }

        #region ** overrides

        /// <summary>
        /// Gets a unique string representing this key.
        /// </summary>
        /// <returns>A unique, human-readable string representing this key.</returns>
        public override string ToString()
        {
            // get value identifier if we didn't do that already
            if (_keyValue == null && _fields.Count >= _values.Length)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < _values.Length; i++)
                {
                    // The text is built from formatted values, so equality and hash codes treat
                    // keys with the same display text as the same cell.
                    sb.AppendFormat("{0}:{1};", _fields[i].Name, GetFormattedValue(i));
                }
                if (this.ValueField != null)
                {
                    // Only the value field's name goes into the text (the 0 is a constant), so
                    // keys that differ only in value field index but share a field name are equal.
                    sb.AppendFormat("{0}:{1};", this.ValueField.Name, 0);
                }
                if (_values.Length == 0)
                {
                    // With no values, the key marks the grand total cell.
                    sb.Append("{total}");
                }
                _keyValue = sb.ToString();
            }
            return _keyValue;
        }
        /// <summary>
        /// Gets a hash code for this value.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return ToString() == null
                ? string.Empty.GetHashCode()
                : ToString().GetHashCode();
        }
        /// <summary>
        /// Determines whether the specified <see cref="C1OlapKey"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="C1OlapKey"/> to compare with this instance.</param>
        /// <returns>A value indicating whether the specified <see cref="C1OlapKey"/> is equal to this instance.</returns>
        public override bool Equals(object obj)
        {
            C1OlapKey o = obj as C1OlapKey;
            return o != null && o.ToString() == ToString();
        }
        #endregion

        #region ** IComparable
        int IComparable.CompareTo(object obj)
        {
            int result = 0;
            var key = obj as C1OlapKey;
            // Keys over different field lists, or non-keys, compare as equal (0).
            if (key != null && key._fields == _fields)
            {
                int cnt = Math.Min(_values.Length, key._values.Length);
                for (int i = 0; i < cnt; i++)
                {
                    // get data types
                    Type type1 = _values[i] != null ? _values[i].GetType() : null;
                    Type type2 = key._values[i] != null ? key._values[i].GetType() : null;

                    // get comparable 
                    IComparable c1 = null;
                    IComparable c2 = null;

                    // numeric columns (numbers shouldn't be formatted as yyyy-mm)
                    if (Types.IsNumeric(type1))
                    {
                        string format = _fields[i].Format;
                        if (!string.IsNullOrEmpty(format))
                        {
                            decimal d1, d2;
                            string s1 = GetFormattedValue(i), s2 = key.GetFormattedValue(i);
                            // Percent formats end in a symbol that is not allowed by
                            // NumberStyles.Number, so the last character is stripped, for example
                            // "12.5%" becomes "12.5".
                            if (format.StartsWith("p", StringComparison.InvariantCultureIgnoreCase))
                            {
                                s1 = s1.Length > 0 ? s1.Substring(0, s1.Length - 1) : s1;
                                s2 = s2.Length > 0 ? s2.Substring(0, s2.Length - 1) : s2;
                            }
                            // Parsing uses the current culture, while formatting used the UI
                            // culture; if they differ, parsing can fail and the comparison falls
                            // back to text.
                            if (decimal.TryParse(s1, System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowCurrencySymbol, null, out d1) &&
                                decimal.TryParse(s2, System.Globalization.NumberStyles.Number | System.Globalization.NumberStyles.AllowCurrencySymbol, null, out d2))
                            {
                                c1 = d1;
                                c2 = d2;
                            }
                            else
                            {
                                c1 = s1;
                                c2 = s2;
                            }
                        }
                        else
                        {
                            c1 = _values[i] as IComparable;
                            c2 = key._values[i] as IComparable;
                        }
                    }

                    // date columns (dates shouldn't be formatted as yyyy-mm)
                    else if (type1 == typeof(DateTime))
                    {
                        string format = _fields[i].Format;
                        // Custom date formats are parsed back so that ordering follows the
                        // displayed precision, for example all days of one month tie under
                        // "yyyy-MM"; "d" and "D" compare the raw dates.
                        if (!string.IsNullOrEmpty(format) && format != "d" && format != "D")
                        {
                            DateTime d1, d2;
                            string s1 = GetFormattedValue(i), s2 = key.GetFormattedValue(i);
                            if (DateTime.TryParseExact(s1, format, _ci, DateTimeStyles.None, out d1) &&
                                DateTime.TryParseExact(s2, format, _ci, DateTimeStyles.None, out d2))
                            {
                                c1 = d1;
                                c2 = d2;
                            }
                            else
                            {
                                c1 = GetFormattedValue(i);
                                c2 = key.GetFormattedValue(i);
                            }
                        }
                        else
                        {
                            c1 = _values[i] as IComparable;
                            c2 = key._values[i] as IComparable;
                        }
                    }

                    // objects don't have consistent format
                    else
                    {
                        c1 = GetFormattedValue(i);
                        c2 = key.GetFormattedValue(i);
                    }

                    // try to compare
                    if (c1 != null && c2 != null)
                    {
                        result = c1.CompareTo(c2);
                        if (result != 0)
                        {
                            return result;
                        }
                    }
                }
                if (_values.Length == key._values.Length)
                {
                    // For keys of equal length, ties are broken by value field order.
                    result = _valueFieldIndex - key._valueFieldIndex;
                    if (result != 0)
                    {
                        return result;
                    }
                }
                // A shorter key, that is a subtotal, sorts after the longer keys beneath it:
                // length 1 against length 2 gives +1; before them when the engine puts totals before data.
                result = Math.Sign(key._values.Length - _values.Length);
                if (_fields.Engine != null && _fields.Engine.TotalsBeforeData)
                    result = -result;
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
        #endregion
    }
}
