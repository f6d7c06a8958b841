/*
 * Detects WHERE, in any case, with whitespace on both sides; a hit at the very start or at the
 * very end is rejected.
 */
using System;

internal static partial class SqlTextParser
{
	//--------- analysing for a WHERE clause

	public static bool ContainsWhereClause(string inputSource)
	{
		const string keyword = "WHERE";

		if (StringHelper.c(inputSource))
			return false;

		int i = 0;
		while (i < inputSource.Length)
		{
			i = inputSource.IndexOf(keyword, i, StringComparison.OrdinalIgnoreCase);
			if (i < 0)
				break;

			if (i != 0)
			{
				if (char.IsWhiteSpace(inputSource, i-1))
				{
					if ( ( ( i + keyword.Length) < inputSource.Length ) &&
						 ( char.IsWhiteSpace(inputSource, i+keyword.Length) ) )
					{
						return true;   
					}
				}     
			}
			// Restarts past the keyword plus one character: in "WHERE x WHERE y" the hit at 0
			// fails, and the one at 8 returns true.
			i = i + keyword.Length + 1;
		}
		return false;
	}

}
