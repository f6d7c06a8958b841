/*
 * Small value helpers: a blank-string test and an adapter from a non-generic IEqualityComparer to
 * IEqualityComparer<object>.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Xaml
{
	internal static class ValueConversionUtils
	{
		internal static bool EmptyOrSpaceString(string s)
		{
			// True for null, empty and whitespace-only strings such as "  ".
			return s == null || s.Trim() == "";
		}

		/// <summary>
		/// Forwards both calls unchanged, so equality and hashing follow the wrapped comparer.
		/// </summary>
		internal class ObjectEqualityComparerWrapper : IEqualityComparer<object>
		{
			private readonly IEqualityComparer _comparer;

			public ObjectEqualityComparerWrapper(IEqualityComparer comparer)
			{
				_comparer = comparer;
			}

			public bool Equals(object x, object y)
			{
				return _comparer.Equals(x, y);
			}

			public int GetHashCode(object obj)
			{
				return _comparer.GetHashCode(obj);
			}
		}
	}
}
