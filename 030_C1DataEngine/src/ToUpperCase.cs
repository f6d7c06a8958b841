/*
 * Appends an upper-case copy of each source string to the result column and returns the new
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
	class ToUpperCase : UnaryOperation
	{
		public ToUpperCase(Column column, Column resultColumn)
			: base(column, resultColumn)
		{
			Initialize();
		}

		public ToUpperCase(string column, string resultColumn)
			: base(column, resultColumn)
		{
			Initialize();
		}

		private void Initialize()
		{
			_name = "ToUpperCase";
		}

		unsafe internal override void Op(long* values, long* res, long count)
		{
			for (int i = 0; i < count; i++)
			{
				long valPos = values[i];
				string val;
				val = _columns[0].Source.Read(valPos, out val);

				// String.ToUpper without arguments uses the current culture, so results can differ
				// between machine cultures.
				val = val.ToUpper();

				long resPos = _resultColumn.Source.Write(_resultColumn.Source.Count, val);
				res[i] = resPos;
			}
		}
	}
}
