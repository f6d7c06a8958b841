/*
 * Special marker characters for value strings, plus a weighted mod-10 check digit.
 */
namespace C1.BarCode
{
	internal struct RssExpandedOptions
	{
		public const char FUNC1 = '\u2000';
		public const char CDC = '\u2001';
		public const char LINKAGE = '\u2004';
		public const char PLANE = '\u2005';

		/// <summary>
		/// Weights 3, 1, 3 and so on run from the leftmost character, so "123" sums to 3 + 2 + 9 =
		/// 14 and gives '6'.
		/// </summary>
		public static char GetCheckDigit( string val )
		{
			bool odd = true;
			int sum = 0;
			foreach( char dig in val )
			{
				sum += ( odd ? 3 : 1 ) * ( dig - '0' );
				odd = !odd;
			}

			int res = sum % 10;
			if( res != 0 )
			{
				res = 10 - res;
			}

			return (char)( '0' + res );
		}
	}
}
