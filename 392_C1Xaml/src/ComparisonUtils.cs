/*
 * Maps a StringComparison value to the matching StringComparer, for code that needs a comparer
 * object rather than an enum.
 */
using System;

namespace C1.Xaml
{
	internal static class ComparisonUtils
	{
		public static StringComparer GetStringComparer(StringComparison comparison)
		{
			switch (comparison)
			{
				case StringComparison.CurrentCulture:
					return StringComparer.CurrentCulture;

				case StringComparison.CurrentCultureIgnoreCase:
					return StringComparer.CurrentCultureIgnoreCase;

				case StringComparison.Ordinal:
					return StringComparer.Ordinal;
			}

			// Every other value, including the invariant-culture ones, falls back to
			// OrdinalIgnoreCase.
			return StringComparer.OrdinalIgnoreCase;
		}
	}
}
