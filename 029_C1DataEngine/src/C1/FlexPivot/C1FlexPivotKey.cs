using System;
using System.Text;

namespace C1.FlexPivot
{
	/// <summary>
	/// Combines a set of <see cref="C1FlexPivotField"/> members with their values into a single object to use as an index for contents in the <see cref="C1FlexPivotEngine"/>.
	/// Objects are compared by their values; formatted strings may compare the same regardless of underlying values.
	/// </summary>
	public class C1FlexPivotKey : IComparable
	{
		private C1FlexPivotFieldList _fields;
		private C1FlexPivotFieldList _valueFields;
		private object[] _values;
		private string _keyValue;
		private int _valueFieldIndex;

		private static System.Globalization.CultureInfo _ci = System.Globalization.CultureInfo.CurrentCulture;

		private C1FlexPivotKey()
		{ }

		internal C1FlexPivotKey(C1FlexPivotFieldList fields, int fieldCount, C1FlexPivotFieldList valueFields, int valueFieldIndex, object data)
		{
			_fields = fields;

			_valueFields = valueFields;
			_valueFieldIndex = valueFieldIndex;

			// Every key gets fieldCount slots; they stay null when data is null or there are fewer
			// fields than fieldCount.
			_values = new object[fieldCount];
			if (data != null && fields.Count >= fieldCount)
			{
				// An object[] supplies one element per field in order; any other object is passed
				// whole to every field.
				object[] data_as_array = data as object[];
				for (int i = 0; i < fieldCount; i++)
				{
					_values[i] = fields[i].GetValue(data_as_array != null ? data_as_array[i] : data);
				}
			}
		}

		internal C1FlexPivotKey(C1FlexPivotFieldList fields, int fieldCount, object data)
			: this(fields, fieldCount, null, -1, data)
		{ }

		/// <summary>
		/// Gets where the values come from.
		/// </summary>
		public C1FlexPivotFieldList Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets the values to use as the key, each separated into a unique <see cref="C1FlexPivotField"/> member of <see cref="Fields"/>.
		/// </summary>
		public object[] Values
		{
			get { return _values; }
		}

		/// <summary>
		/// Gets the value as an independent column.
		/// </summary>
		public C1FlexPivotField ValueField
		{
			get
			{
				// A negative index (the default of -1) still reaches the indexer, since only the
				// upper bound is checked here.
				if (_valueFields == null || _valueFields.Count <= _valueFieldIndex)
				{
					return null;
				}
				return _valueFields[_valueFieldIndex];
			}
		}

		/// <summary>
		/// Gets the formatted value of a given member of the key.
		/// </summary>
		/// <param name="index">Index to the member of the key combination.</param>
		/// <returns>A formatted <see cref="String"/> value.</returns>
		public string GetFormattedValue(int index)
		{
			if (Values.Length <= index)
			{
				return string.Empty;
			}
			return GetFormattedValue(index, Values[index]);
		}

		/// <summary>
		/// Gets the formatted value of a given item.
		/// </summary>
		/// <param name="index">Index to the member of the key combination.</param>
		/// <param name="item">Item to be formatted for the member at the given index.</param>
		/// <returns>A formatted <see cref="String"/> value.</returns>
		public string GetFormattedValue(int index, object item)
		{
			if (_fields.Count <= index)
			{
				return string.Empty;
			}
			C1FlexPivotField field = _fields[index];
			if (field.Type.IsEnum && item != null)
			{
				return Enum.GetName(field.Type, item);
			}
			else if (item != null && field.Lookup != null && field.Lookup.ContainsKey(item))
			{
				return field.Lookup[item];
			}
			string format = field.Format;
			IFormattable itemf = item as IFormattable;
			if (!string.IsNullOrEmpty(format) && itemf != null)
			{
				return itemf.ToString(format, _ci);
			}
			else if (item == null)
			{
				return string.Empty;
			}
			return item.ToString();
		}

		/// <summary>
		/// Determines whether an item would be filed under this key.
		/// </summary>
		/// <param name="item">Item to evaluate.</param>
		/// <returns>True if the key matches the item's values.</returns>
		public bool MatchesItem(object item)
		{
			for (int i = 0; i < _values.Length; i++)
			{
				// Matching uses formatted text, so distinct raw values that display alike match
				// the same key.
				string compareKey = GetFormattedValue(i);
				string compareItem = GetFormattedValue(i, _fields[i].GetValue(item));
				if (compareKey != compareItem)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the string equivalent for this key.
		/// </summary>
		/// <remarks>This string value is cached for subsequent use in comparisons and as a hash code.</remarks>
		/// <returns>A description composed of member names and formatted values.</returns>
		public override string ToString()
		{
			// The text is built once and cached; Equals and GetHashCode depend on it, so values or
			// formats must not change after first use.
			if (_keyValue == null)
			{
				// With fewer fields than values the text stays null and is retried on each call.
				if (_fields.Count >= _values.Length)
				{
					StringBuilder str = new StringBuilder();
					for (int i = 0; i < _values.Length; i++)
					{
						str.AppendFormat("{0}:{1};", _fields[i].Name, GetFormattedValue(i));
					}
					if (ValueField != null)
					{
						// Only the value field's name distinguishes keys; the written value is
						// always 0.
						str.AppendFormat("{0}:{1};", ValueField.Name, 0);
					}
					// A key with no values is the grand total, marked so it does not produce an
					// empty string.
					if (_values.Length == 0)
					{
						str.Append("{total}");
					}
					_keyValue = str.ToString();
				}
			}
			return _keyValue;
		}

		/// <summary>
		/// Gets the string-based hash code.
		/// </summary>
		/// <returns>A hash code for the key.</returns>
		public override int GetHashCode()
		{
			if (ToString() == null)
			{
				return "".GetHashCode();
			}
			return ToString().GetHashCode();
		}

		/// <summary>
		/// Determines whether this key has the same String representation as a given object.
		/// </summary>
		/// <param name="obj">Object with a string representation to compare to.</param>
		/// <returns>True if the strings match.</returns>
		public override bool Equals(object obj)
		{
			C1FlexPivotKey key = obj as C1FlexPivotKey;
			return key != null && key.ToString() == this.ToString();
		}

		int IComparable.CompareTo(object obj)
		{
			int cmp;
			C1FlexPivotKey key = obj as C1FlexPivotKey;
			// Keys over different field lists compare as equal, because their columns cannot be
			// ordered against each other.
			if (key == null || key._fields != _fields)
			{
				return 0;
			}
			else
			{
				for (int i = 0, cnt = Math.Min(_values.Length, key._values.Length); i < cnt; i++)
				{
					Type itemType = _values[i] != null ? _values[i].GetType() : null;
					IComparable item1 = null;
					IComparable item2 = null;
					// Numbers with a format are compared by their displayed value, so rounding can
					// make different values equal, while unformatted numbers compare raw.
					if (Internal.Types.IsNumeric(itemType))
					{
						string format = _fields[i].Format;
						if (!string.IsNullOrEmpty(format))
						{
							decimal dec1, dec2;
							string item1f = GetFormattedValue(i);
							string item2f = key.GetFormattedValue(i);
							// Percent formats end in a symbol that is stripped before parsing,
							// e.g. "12.5%" becomes "12.5".
							if (format.StartsWith("p", StringComparison.OrdinalIgnoreCase))
							{
								item1f = item1f.Substring(0, Math.Max(0, item1f.Length - 1));
								item2f = item2f.Substring(0, Math.Max(0, item2f.Length - 1));
							}
							// When either text fails to parse both sides fall back to text
							// comparison, so the two items always have the same type.
							if (decimal.TryParse(item1f, System.Globalization.NumberStyles.Any, null, out dec1) && decimal.TryParse(item2f, System.Globalization.NumberStyles.Any, null, out dec2))
							{
								item1 = dec1;
								item2 = dec2;
							}
							else
							{
								item1 = item1f;
								item2 = item2f;
							}
						}
						else
						{
							item1 = _values[i] as IComparable;
							item2 = key._values[i] as IComparable;
						}
					}
					else if (itemType == typeof(DateTime))
					{
						string format = _fields[i].Format;
						// Short and long date patterns compare raw dates; other formats compare
						// what is shown, so "MMM" groups all Januaries together.
						if (!string.IsNullOrEmpty(format) && format != "d" && format != "D")
						{
							DateTime dt1, dt2;
							string item1f = GetFormattedValue(i);
							string item2f = key.GetFormattedValue(i);
							if (DateTime.TryParseExact(item1f, format, _ci, System.Globalization.DateTimeStyles.None, out dt1)
								&& DateTime.TryParseExact(item2f, format, _ci, System.Globalization.DateTimeStyles.None, out dt2))
							{
								item1 = dt1;
								item2 = dt2;
							}
							else
							{
								item1 = GetFormattedValue(i);
								item2 = key.GetFormattedValue(i);
							}
						}
						else
						{
							item1 = _values[i] as IComparable;
							item2 = key._values[i] as IComparable;
						}
					}
					else
					{
						item1 = GetFormattedValue(i);
						item2 = key.GetFormattedValue(i);
					}
					if (item1 != null && item2 != null)
					{
						cmp = item1.CompareTo(item2);
						if (cmp != 0)
						{
							return cmp;
						}
					}
					else
					{
						// A null item sorts before any non-null item.
						if (item1 == null && item2 != null)
						{
							return -1;
						}
						else if (item2 == null && item1 != null)
						{
							return 1;
						}
					}
				}
				// Keys with equal values and length are ordered by value field index.
				if (_values.Length == key._values.Length)
				{
					cmp = _valueFieldIndex - key._valueFieldIndex;
					if (cmp != 0)
					{
						return cmp;
					}
				}
				// The longer key sorts first, so a key with fewer values, such as a subtotal,
				// comes after its detail keys.
				cmp = Math.Sign(key._values.Length - this._values.Length);
				if (cmp != 0)
				{
					return cmp;
				}
				return 0;
			}
		}
	}
}
