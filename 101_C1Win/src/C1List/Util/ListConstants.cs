/*
 * Holds named integer codes for the list component and nothing else: the class has no methods or
 * state, and each member is a compile-time const whose value is copied into calling code when it
 * is built.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.C1List.Util
{
	internal class ListConstants
	{
		internal const int ItemStateOne = 1;
		internal const int ItemStateTwo = 2;
		internal const int ItemKindOne = 1;
		internal const int ItemKindTwo = 2;
		internal const int ItemKindThree = 3;
		internal const int ItemKindFour = 4;
		internal const int ItemKindFive = 5;
		internal const int ItemKindSix = 6;
		internal const int ItemKindSeven = 7;
		internal const int ModeOne = 1;
		internal const int ModeTwo = 2;
		internal const int ModeFour = 4;
		internal const int ModeEight = 8;
		/// <summary>
		/// ModeThree through ModeNine are sums of the single-bit modes: 3 = 1 + 2, 12 = 4 + 8, 5 =
		/// 1 + 4, 10 = 2 + 8, 6 = 2 + 4, 9 = 1 + 8.
		/// </summary>
		internal const int ModeThree = 3;
		internal const int ModeTwelve = 12;
		internal const int ModeFive = 5;
		internal const int ModeTen = 10;
		/// <summary>
		/// ModeFiveAlt and ModeTenAlt repeat 5 and 10.
		/// </summary>
		internal const int ModeFiveAlt = 5;
		internal const int ModeTenAlt = 10;
		internal const int ModeSix = 6;
		internal const int ModeNine = 9;
		internal const int FlagOneList = 1;
		internal const int FlagTwoList = 2;
		internal const int FlagFourList = 4;
		internal const int FlagEightList = 8;
		internal const int FlagThreeList = 3;
		internal const int FlagSixList = 6;
		internal const int FlagNineList = 9;
		internal const int FlagTwelveList = 12;
		/// <summary>
		/// 15 is 1 | 2 | 4 | 8; 22, 19, 25 and 28 each add 16 to three of those bits, e.g. 22 = 16
		/// | 4 | 2.
		/// </summary>
		internal const int FlagFifteenList = 15;
		internal const int FlagSixteenList = 16;
		internal const int FlagTwentyTwoList = 22;
		internal const int FlagNineteenList = 19;
		internal const int FlagTwentyFiveList = 25;
		internal const int FlagTwentyEightList = 28;
		/// <summary>
		/// These five are consecutive bits, 1 &lt;&lt; 11 up to 1 &lt;&lt; 15, so any set of them
		/// ORs together without overlap.
		/// </summary>
		internal const int FlagTwoThousandFortyEight = 2048;
		internal const int FlagFourThousandNinetySix = 4096;
		internal const int FlagEightThousandOneHundredNinetyTwo = 8192;
		internal const int FlagSixteenThousandFourHundredEightyFour = 16384;
		internal const int FlagThirtyTwoThousandSevenHundredSixtyEight = 32768;
	}
}
