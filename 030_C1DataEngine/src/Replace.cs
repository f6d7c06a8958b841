/*
 * Builds a column whose strings come from one source column with every occurrence of an old
 * substring replaced by a new one. Op reads each source position, does the replacement and appends
 * the string to the result column, recording its position in res. GetProperties writes the two
 * values in the form that Deserialize's pattern parses back, so the operation can be rebuilt from
 * stored column metadata.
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
	class Replace : UnaryOperation
	{
		/// <summary>
		/// Group 1 takes an optional leading part written by the base class, and groups 2 and 3
		/// take the quoted old and new values; for oldValueParam: "a", newValueParam: "b" they hold
		/// a and b.
		/// </summary>
		static Regex regex = new Regex(@"(.*,\s)?oldValueParam:\s""(.*)"",\snewValueParam:\s""(.*)""$");

		static public IOperation Deserialize(Metadata.ColumnInfo info)
		{
			var match = regex.Match(info.OperationProperties);
			Replace op = null;

			// Without a match the method returns null.
			if (match.Success && match.Groups.Count == 4 && match.Groups[2].Success && match.Groups[3].Success)
			{
				op = new Replace(info.OperationColumns[0], info.FullName, match.Groups[2].Value, match.Groups[3].Value);
			}

			return op;
		}

		public Replace(Column column, Column resultColumn, string oldValue, string newValue)
			: base(column, resultColumn)
		{
			Initialize(oldValue, newValue);
		}

		public Replace(string column, string resultColumn, string oldValue, string newValue)
			: base(column, resultColumn)
		{
			Initialize(oldValue, newValue);
		}

		private void Initialize(string oldValue, string newValue)
		{
			_name = "Replace" + oldValue + "_" + newValue;
			_newValue = newValue;
			_oldValue = oldValue;
		}

		string _newValue = String.Empty;
		string _oldValue = String.Empty;

		unsafe internal override void Op(long* values, long* res, long count)
		{
			for (int i = 0; i < count; i++)
			{
				long valPos = values[i];
				string val;
				val = _columns[0].Source.Read(valPos, out val);

				// An empty old value would make string.Replace throw, so the value is kept.
				if (!String.IsNullOrEmpty(_oldValue)) val = val.Replace(_oldValue, _newValue);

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

			return String.Format("{0}oldValueParam: \"{1}\", newValueParam: \"{2}\"", prop, _oldValue, _newValue);
		}

	}
}
