/*
 * A string list whose case-insensitive lookup scans entries using the invariant culture; searching
 * for null matches only null entries.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Util
{
	internal class CaseInsensitiveStringList : List<string>
	{
		private StringComparer comparer = StringComparer.InvariantCultureIgnoreCase;
		
		public bool ContainsIgnoreCase(string value, bool reserved)
		{
			if (value == null)
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i] == null)
						return true;
				}

				return false;
			}

			for (int i = 0; i < Count; i++)
			{
				if (comparer.Equals(this[i], value))
					return true;
			}
			
			return false;
		}
	}
}
