/*
 * Classifies one UTF-16 code unit as a high surrogate, a low surrogate or neither, using two range
 * checks. It also holds byte class codes 0 through 28 and two static lookup tables.
 */
namespace C1.C1PrintDocument.Util
{
	internal partial class SurrogateClassifier
	{
		public const byte CharClass0 = 0;

		public const byte CharClass1 = 1;

		public const byte CharClass2 = 2;

		public const byte CharClass3 = 3;

		public const byte CharClass4 = 4;

		public const byte CharClass5 = 5;

		public const byte CharClass6 = 6;

		public const byte CharClass7 = 7;

		public const byte CharClass8 = 8;

		public const byte CharClass9 = 9;

		public const byte CharClass10 = 10;

		public const byte CharClass11 = 11;

		public const byte CharClass12 = 12;

		public const byte CharClass13 = 13;

		public const byte CharClass14 = 14;

		public const byte CharClass15 = 15;

		public const byte CharClass16 = 16;

		public const byte CharClass17 = 17;

		public const byte CharClass18 = 18;

		public const byte CharClass19 = 19;

		public const byte CharClass20 = 20;

		public const byte CharClass21 = 21;

		public const byte CharClass22 = 22;

		public const byte CharClass23 = 23;

		public const byte CharClass24 = 24;

		public const byte CharClass25 = 25;

		public const byte CharClass26 = 26;

		public const byte CharClass27 = 27;

		public const byte CharClass28 = 28;

		internal static CharMapEntry[,] EntryGrid;

		internal static byte[] CategoryMap;

		public static SurrogateKind Classify(char b)
		{
			SurrogateKind result;
			// The surrogate block spans U+D800 to U+DFFF. For example, 'A' (U+0041) falls outside
			// it and yields None.
			if (b >= '\ud800' && b <= '\udfff')
			{
				// Only the upper bound is checked here because the outer test already guarantees
				// at least U+D800. U+D83D gives High, while U+DE00 is above U+DBFF and gives Low.
				if (b <= '\udbff')
				{
					result = SurrogateKind.High;
				}
				else
				{
					result = SurrogateKind.Low;
				}
			}
			else
			{
				result = SurrogateKind.None;
			}
			return result;
		}
	}
}
