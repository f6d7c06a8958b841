using System;

namespace C1.Util
{
	// Static class that supports simple mapping of static arrayinitializers of StrIntPairs to
	// convert between int and string representation of enuns (or anything else). Implementation
	// is linear search (so only use for small arrays).
	// Example: an enum like:
	// enum A
	// {
	//     a1 = 1,
	//     a2 = 2,
	//     a3 = 3
	// };
	// acn be mapped to a string & back by definning the array initializer:
	// private StrIntPair[] A_StrIntMap = new StrIntPair[]
	// {
	//     new StrIntPair("a1", A.a1),
	//     new StrIntPair("a2", A.a2),
	//     new StrIntPair("a3", A.a3)
	// };
	// and calling
	//   StaticSimpleStrIntMapper.StrFromInt(A_StrIntMap, A.a2) (returns "a2")
	// and
	//   (A)StaticSimpleStrIntMapper.IntFromStr(A_StrIntMap, "a3") (returns A.a3)
	/// <exclude/>
	public class StaticSimpleStrIntMapper
	{
		// map from string to int:
		public static int IntFromStr(StrIntPair[] map, string str)
		{
			// Linear scan in array order, so with duplicate names or numbers the first matching
			// entry wins.
			for (int i = 0; i < map.Length; i++)
			{
				// Ordinal, case-sensitive string equality; a null str matches only an entry whose
				// Name is null.
				if (str == map[i].Name)
				{
					return map[i].Num;
				}
			}
			// No match is reported by exception, never by a default value.
			throw new ArgumentOutOfRangeException();
		}
		// map from int to string
		public static string StrFromInt(StrIntPair[] map, object num)
		{
			// Same unboxing rule as StrIntPair: num must be a boxed int or int-based enum.
			int i1 = (int)num;
			for (int i = 0; i < map.Length; i++)
			{
				if (i1 == map[i].Num)
				{
					return map[i].Name;
				}
			}
			// A value missing from the map throws rather than returning null.
			throw new ArgumentOutOfRangeException();
		}
	}
}
