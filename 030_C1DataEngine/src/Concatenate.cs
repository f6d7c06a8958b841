/*
 * Joins, row by row, the string at a position in the first input column with the string at the
 * matching position in the second, stores the joined string in the result column and returns its
 * positions through res.
 */
using System;
using System.Linq;

using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	class Concatenate : BinaryOperation
	{
		public Concatenate(Column column1, Column column2, Column resultColumn) : base(column1, column2, resultColumn)
		{
			Initialize();
		}

		public Concatenate(string column1, string column2, string resultColumn)
			: base(column1, column2, resultColumn)
		{
			Initialize();
		}

		private void Initialize()
		{
			_name = "Concatenate";
		}

		unsafe internal override void Op(long[] col1, long[] col2, long[] res, int count)
		{
			for (int i = 0; i < count; i++)
			{
				long srcPos = col1[i];
				string srcValue;
				srcValue = _columns[0].Source.Read(srcPos, out srcValue);

				long destPos = col2[i];
				string destValue;
				destValue = _columns[1].Source.Read(destPos, out destValue);

				string value = srcValue + destValue;

				// Passes the result column's current count as the target, so each joined string
				// goes after the values already stored; res keeps whatever position Write returns.
				long resPos = _resultColumn.Source.Write(_resultColumn.Source.Count, value);
				res[i] = resPos;
			}
		}
	}
}
