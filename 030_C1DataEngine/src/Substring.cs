/*
 * Builds a column of substrings taken from one source column, using a fixed start index and
 * length. Op reads each source string, cuts it and appends the piece to the result column,
 * recording its position in res. GetProperties stores the two numbers in the text that
 * Deserialize's pattern reads back when the operation is rebuilt from metadata.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	class Substring : UnaryOperation
	{
		/// <summary>
		/// Only unsigned digit runs match, so a stored negative start or length makes Deserialize
		/// return null.
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?startIndexParam:\s(\d+),\slengthParam:\s(\d+)$");

		static public IOperation Deserialize(Metadata.ColumnInfo info)
		{
			var match = regex.Match(info.OperationProperties);
			Substring op = null;

			if (match.Success && match.Groups.Count == 4 && match.Groups[2].Success && match.Groups[3].Success)
			{
				// A digit run too large for int fails TryParse and falls back to 0.
				var start = int.TryParse(match.Groups[2].Value, out int tmp) ? tmp : 0;
				var length = int.TryParse(match.Groups[3].Value, out tmp) ? tmp : 0;
				op = new Substring(info.OperationColumns[0], info.FullName, start, length);
			}

			return op;
		}

		public Substring(Column column, Column resultColumn, int startIndex, int length)
			: base(column, resultColumn)
		{
			Initialize(startIndex, length);
		}

		public Substring(string column, string resultColumn, int startIndex, int length)
			: base(column, resultColumn)
		{
			Initialize(startIndex, length);
		}

		private void Initialize(int startIndex, int length)
		{
			_name = "Substring" + startIndex.ToString() + "_" + length.ToString();
			_startIndex = startIndex;
			_length = length;
		}

		int _startIndex = 0;
		int _length = 0;

		unsafe internal override void Op(long* values, long* res, long count)
		{


			// For "abcdef" with start 2 and length 3 the piece is "cde"; for "abc" the length
			// shrinks to 3 - 2 = 1, giving "c".
			for (int i = 0; i < count; i++)
			{
				long valPos = values[i];
				string val;
				val = _columns[0].Source.Read(valPos, out val);

				// Clamps to the end of a value; a null value or a start index past the end gives an empty result.
				val = val == null || _startIndex >= val.Length ? "" : val.Substring(_startIndex, Math.Min(_length, val.Length - _startIndex));

				long resPos = _resultColumn.Source.Write(_resultColumn.Source.Count, val);
				res[i] = resPos;
			}
		}

		public override string GetProperties()
		{
			var prop = base.GetProperties();

			if (!String.IsNullOrEmpty(prop))
			{
				prop = prop + ", ";
			}
			else
			{
				prop = "";
			}

			return String.Format("{0}startIndexParam: {1}, lengthParam: {2}", prop, _startIndex, _length);
		}

	}
}
