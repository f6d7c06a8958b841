/*
 * Builds string results from column values by slicing, replacing, changing case, joining two
 * columns or formatting numbers as text. Each Op walks a block of source row values, reads the
 * string behind each value, transforms it, appends the result to the result column with Write at
 * its current Count, and stores the value Write returns in res. When _allowNull is set, an entry
 * equal to the source null value skips the read and gets the result column's null value. Every
 * loop stops early once _cancelled turns true. Substring, Replace and ToFormatString write their
 * parameters out in GetProperties and read them back through a regex in Deserialize.
 */
namespace C1.DataEngine
{
	using System;
	using System.Linq;
	using System.Reflection;
	using static C1.DataEngine.Metadata;
	using SmartAssembly.Attributes;
	using System.Text.RegularExpressions;





	/// <summary>
	/// Represents a Substring function.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class Substring : UnaryOperation
	{
		/// <summary>
		/// Group 1 optionally takes the base properties up to their trailing ", ". Groups 2 and 3
		/// accept digits only, so a minus sign never matches. For example, "startIndexParam: 2,
		/// lengthParam: 3" yields 2 and 3, and the $ anchor requires the length to end the string.
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?startIndexParam:\s(\d+),\slengthParam:\s(\d+)$");

		int _startIndex;
		int _length;

		public Substring(ColumnImpl column, string resultColumn, int startIndex, int length)
			: base(column, resultColumn)
		{
			Initialize(startIndex, length);
		}
		public Substring(int startIndex, int length)
		{
			Initialize(startIndex, length);
		}


		void Initialize(int startIndex, int length)
		{
			// Both parameters go into the name, so a start index of 2 and a length of 3 give
			// "Substring2_3".
			_name = "Substring" + startIndex.ToString() + "_" + length.ToString();
			_startIndex = startIndex;
			_length = length;
		}

		/// <summary>
		/// A start at or past the end returns an empty string. Otherwise the length is clipped to
		/// the chars that remain. For "hello" with start 3 and length 5, Min(5, 2) is 2, which
		/// gives "lo".
		/// </summary>
		string Slice(string value)
		{
			if (_startIndex >= value.Length) return string.Empty;
			return value.Substring(_startIndex, Math.Min(_length, value.Length - _startIndex));
		}
		#region Op

		/// <summary>
		/// For each source index, reads the string, takes the slice and appends it to the result
		/// column. The returned index is stored in res. A slice past the end of the string is
		/// shortened or empty.
		/// </summary>
		internal override unsafe void Op(long* values, long* res, long count)
		{
			// In this branch, values equal to the source null value are never read as strings.
			if (_allowNull)
			{
				long colNullValue = _columns[0].NullValue.longValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (colNullValue == values[i])
						res[i] = resNullValue;
					else
					{
						var val = values[i];
						string tmpValue;
						// Read fills the out parameter and also returns the string. The return
						// value is the one that is kept.
						tmpValue = _columns[0].Source.Read(val, out tmpValue);
						tmpValue = Slice(tmpValue);
						// Writing at Count appends. A unique StringColumn can return the index of
						// an equal string already stored instead of Count, so res keeps the
						// returned value.
						var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
						res[i] = resVal;
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					var val = values[i];
					string tmpValue;
					tmpValue = _columns[0].Source.Read(val, out tmpValue);
					tmpValue = Slice(tmpValue);
					var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
					res[i] = resVal;
				}
			}
		}

		#endregion


		/// <summary>
		/// Parameters follow any base properties after ", ", in the exact form that the regex
		/// parses back.
		/// </summary>
		public override string GetProperties()
		{
			string s = base.GetProperties();
			if (!string.IsNullOrEmpty(s)) s += ", ";
			else s = "";
			return string.Format("{0}startIndexParam: {1}, lengthParam: {2}", s, _startIndex.ToString(), _length.ToString());
		}

		public static IOperation Deserialize(ColumnInfo info)
		{
			// A properties string that does not match gives null. Digits that do not fit in an
			// int, such as "99999999999", fail TryParse and fall back to 0.
			var match = regex.Match(info.OperationProperties);
			Substring so = null;
			if (match.Success && match.Groups.Count == 4 && match.Groups[2].Success && match.Groups[3].Success)
			{
				int startIndex;
				startIndex = int.TryParse(match.Groups[2].Value, out startIndex) ? startIndex : 0;
				int length;
				length = int.TryParse(match.Groups[3].Value, out length) ? length : 0;
				// The source is the column whose full name is the first operation column. The
				// result takes the name info.FullName.
				so = new Substring(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, startIndex, length);
			}
			return so;
		}
	}
	/// <summary>
	/// Represents a Replace function.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal partial class Replace : UnaryOperation
	{
		/// <summary>
		/// Both values sit between double quotes and are read without any unescaping. Group 2 is
		/// greedy, so it splits at the last '", newValueParam: "' in the string.
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?oldValueParam:\s""(.*)"",\snewValueParam:\s""(.*)""$");

		string _oldValue;
		string _newValue;

		public Replace(ColumnImpl column, string resultColumn, string oldValue, string newValue)
			: base(column, resultColumn)
		{
			Initialize(oldValue, newValue);
		}
		public Replace(string oldValue, string newValue)
		{
			Initialize(oldValue, newValue);
		}
		void Initialize(string oldValue, string newValue)
		{
			// The old and new values go into the name as they are, with no separator escaping.
			_name = "Replace" + oldValue + "_" + newValue;
			_newValue = newValue;
			_oldValue = oldValue;
		}
		#region Op

		internal override unsafe void Op(long* values, long* res, long count)
		{
			if (_allowNull)
			{
				long colNullValue = _columns[0].NullValue.longValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (colNullValue == values[i])
						res[i] = resNullValue;
					else
					{
						var val = values[i];
						string tmpValue;
						tmpValue = _columns[0].Source.Read(val, out tmpValue);
						// String.Replace throws when the old value is null or empty, so such a value is kept.
						if (!String.IsNullOrEmpty(_oldValue)) tmpValue = tmpValue.Replace(_oldValue, _newValue);
						var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
						res[i] = resVal;
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					var val = values[i];
					string tmpValue;
					tmpValue = _columns[0].Source.Read(val, out tmpValue);
					if (!String.IsNullOrEmpty(_oldValue)) tmpValue = tmpValue.Replace(_oldValue, _newValue);
					var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
					res[i] = resVal;
				}
			}
		}

		#endregion


		public override string GetProperties()
		{
			string s = base.GetProperties();
			if (!string.IsNullOrEmpty(s)) s += ", ";
			else s = "";
			// The values are quoted unchanged, which matches the quoted groups of the regex.
			return string.Format("{0}oldValueParam: \"{1}\", newValueParam: \"{2}\"", s, _oldValue, _newValue);
		}

		public static IOperation Deserialize(ColumnInfo info)
		{
			var match = regex.Match(info.OperationProperties);
			Replace so = null;
			// If the properties do not match, the method returns null instead of an operation.
			if (match.Success && match.Groups.Count == 4 && match.Groups[2].Success && match.Groups[3].Success)
				so = new Replace(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, match.Groups[2].Value, match.Groups[3].Value);
			return so;
		}
	}
	/// <summary>
	/// Represents a ToLower function.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class ToLowerCase : UnaryOperation
	{
		public ToLowerCase(ColumnImpl column, string resultColumn)
			: base(column, resultColumn)
		{
			Initialize();
		}
		public ToLowerCase()
		{
			Initialize();
		}
		void Initialize()
		{
			_name = "ToLowerCase";
		}

		/// <summary>
		/// The result column gets a new StringColumn under a generated name, sized to the result
		/// column's capacity. Nothing happens when there is no result column.
		/// </summary>
		internal override void preprocess()
		{
			if (_resultColumn != null)
				_resultColumn.Source = new StringColumn(this.Meta, ColumnImpl.GenerateName(), typeof(string), GetResultTable(), _resultColumn.Capacity, true, false, null);
		}
		#region Op
		internal override unsafe void Op(long* values, long* res, long count)
		{
			if (_allowNull)
			{
				long colNullValue = _columns[0].NullValue.longValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (colNullValue == values[i])
						res[i] = resNullValue;
					else
					{
						var val = values[i];
						string tmpValue;
						tmpValue = _columns[0].Source.Read(val, out tmpValue);
						// ToLower with no arguments uses the current culture. It does not use the
						// culture stored on a StringColumn.
						tmpValue = tmpValue.ToLower();
						var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
						res[i] = resVal;
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					var val = values[i];
					string tmpValue;
					tmpValue = _columns[0].Source.Read(val, out tmpValue);
					tmpValue = tmpValue.ToLower();
					var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
					res[i] = resVal;
				}
			}
		}

		#endregion

	}
	/// <summary>
	/// Represents a ToUpperCase function.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class ToUpperCase : UnaryOperation
	{
		public ToUpperCase(ColumnImpl column, string resultColumn)
			: base(column, resultColumn)
		{
			Initialize();
		}
		public ToUpperCase()
		{
			Initialize();
		}
		void Initialize()
		{
			_name = "ToUpperCase";
		}

		internal override void preprocess()
		{
			if (_resultColumn != null)
				_resultColumn.Source = new StringColumn(this.Meta, ColumnImpl.GenerateName(), typeof(string), GetResultTable(), _resultColumn.Capacity, true, false, null);
		}
		#region Op
		internal override unsafe void Op(long* values, long* res, long count)
		{
			if (_allowNull)
			{
				long colNullValue = _columns[0].NullValue.longValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					if (colNullValue == values[i])
						res[i] = resNullValue;
					else
					{
						var val = values[i];
						string tmpValue;
						tmpValue = _columns[0].Source.Read(val, out tmpValue);
						// ToUpper with no arguments uses the current culture, just as ToLowerCase
						// does.
						tmpValue = tmpValue.ToUpper();
						var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
						res[i] = resVal;
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					var val = values[i];
					string tmpValue;
					tmpValue = _columns[0].Source.Read(val, out tmpValue);
					tmpValue = tmpValue.ToUpper();
					var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
					res[i] = resVal;
				}
			}
		}

		#endregion

	}
	/// <summary>
	/// Represents a Concatenate function of 2 columns.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class Concatenate : BinaryOperation
	{
		public Concatenate(ColumnImpl column1, ColumnImpl column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			Initialize();
		}
		public Concatenate()
		{
			Initialize();
		}
		void Initialize()
		{
			_name = "Concatenate";
		}
		#region Op
		/// <summary>
		/// This Op takes managed arrays instead of pointers. Row i of the result joins row i of
		/// each column.
		/// </summary>
		internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			if (_allowNull)
			{
				bool hasNullValue1 = _columns[0].AllowNull;
				bool hasNullValue2 = _columns[1].AllowNull;
				// A column that does not allow nulls gets a placeholder of 0. The hasNullValue
				// guard keeps that 0 from ever being compared.
				long nullValue1 = hasNullValue1 ? _columns[0].NullValue.longValue : 0;
				long nullValue2 = hasNullValue2 ? _columns[1].NullValue.longValue : 0;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
				{
					// If either side is null, the whole result is null, and neither string is
					// read.
					if ((hasNullValue1 && nullValue1 == col1[i]) || (hasNullValue2 && nullValue2 == col2[i]))
						res[i] = resNullValue;
					else
					{
						var val = col1[i];
						string tmp;
						tmp = _columns[0].Source.Read(val, out tmp);
						var val2 = col2[i];
						string tmp2;
						tmp2 = _columns[1].Source.Read(val2, out tmp2);
						var tmpValue = tmp + tmp2;
						var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
						res[i] = resVal;
					}
				}
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
				{
					var val = col1[i];
					string tmp;
					tmp = _columns[0].Source.Read(val, out tmp);
					var val2 = col2[i];
					string tmp2;
					tmp2 = _columns[1].Source.Read(val2, out tmp2);
					var tmpValue = tmp + tmp2;
					var resVal = _resultColumn.Source.Write(_resultColumn.Source.Count, tmpValue);
					res[i] = resVal;
				}
			}
		}
		#endregion
	}
	/// <summary>
	/// Represents a ToFormatString function.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(ApplyToMembers = true, Exclude = true)]
	internal class ToFormatString : UnaryOperation
	{
		/// <summary>
		/// The pattern has no end anchor. Group 2 takes everything after the label to the end of
		/// the string, commas included, and the greedy group 1 splits at the last ", formatParam:
		/// ".
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?formatParam:\s(.*)");

		string _format;

		public ToFormatString(ColumnImpl column, string resultColumn, string format)
			: base(column, null)
		{
			// The base receives no result column. This constructor requests a string column under
			// resultColumn, with capacity 0, as the result.
			_resultColumn = ColumnImpl.Get(column.Meta, resultColumn, typeof(string), 0, null);
			Initialize(format);
		}
		public ToFormatString(string format)
		{
			Initialize(format);
		}
		void Initialize(string format)
		{
			_name = "ToFormatString";
			_format = format;
		}

		public override string GetProperties()
		{
			string s = base.GetProperties();
			if (!string.IsNullOrEmpty(s)) s += ", ";
			else s = "";
			// The format is appended raw and unquoted, so the deserializer reads all the remaining
			// text as the format.
			return s + "formatParam: " + _format;
		}

		/// <summary>
		/// The result is always text, whatever the source type is.
		/// </summary>
		public override Type GetResultDisplayType()
		{
			return typeof(string);
		}

		public static IOperation Deserialize(ColumnInfo info)
		{
			var match = regex.Match(info.OperationProperties);
			ToFormatString tfs = null;
			if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
				tfs = new ToFormatString(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, match.Groups[2].Value);
			return tfs;
		}
		#region Op

		/// <summary>
		/// Each numeric overload formats values with that type's ToString(format) in the current
		/// culture, such as 42 with "D5" giving "00042". It writes through _resultColumn itself,
		/// not through its Source.
		/// </summary>
		internal override unsafe void Op(long* values, long* res, long count)
		{
			if (_allowNull)
			{
				long colNullValue = _columns[0].NullValue.longValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		internal override unsafe void Op(int* values, long* res, long count)
		{
			if (_allowNull)
			{
				int colNullValue = _columns[0].NullValue.intValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		internal override unsafe void Op(short* values, long* res, long count)
		{
			if (_allowNull)
			{
				short colNullValue = _columns[0].NullValue.shortValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		internal override unsafe void Op(sbyte* values, long* res, long count)
		{
			if (_allowNull)
			{
				sbyte colNullValue = _columns[0].NullValue.sbyteValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		internal override unsafe void Op(byte* values, long* res, long count)
		{
			if (_allowNull)
			{
				byte colNullValue = _columns[0].NullValue.byteValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		internal override unsafe void Op(char* values, long* res, long count)
		{
		}

		internal override unsafe void Op(double* values, long* res, long count)
		{
			if (_allowNull)
			{
				double colNullValue = _columns[0].NullValue.doubleValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		internal override unsafe void Op(float* values, long* res, long count)
		{
			if (_allowNull)
			{
				float colNullValue = _columns[0].NullValue.floatValue;
				long resNullValue = _resultColumn.NullValue.longValue;
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = colNullValue == values[i] ? resNullValue : _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
			else
			{
				for (int i = 0; i < count && !_cancelled; i++)
					res[i] = _resultColumn.Write(_resultColumn.Count, values[i].ToString(_format));
			}
		}

		#endregion

	}
}
