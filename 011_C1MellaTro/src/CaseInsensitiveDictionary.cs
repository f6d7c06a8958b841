/*
 * String-to-string dictionary whose keys match regardless of case under invariant culture rules,
 * so "Key" and "KEY" address one entry.
 */
namespace C1.MellaTro
{
	using System;
	using System.Collections.Generic;

	internal class CaseInsensitiveDictionary : System.Collections.Generic.Dictionary<string, string>
	{
		public CaseInsensitiveDictionary()
			: base(StringComparer.InvariantCultureIgnoreCase)
		{
		}

		public CaseInsensitiveDictionary(int capacity)
			: base(capacity, StringComparer.InvariantCultureIgnoreCase)
		{
		}
	}
}
