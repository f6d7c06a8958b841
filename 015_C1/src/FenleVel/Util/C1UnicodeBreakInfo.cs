using System.Resources;

namespace C1.FenleVel.Util
{
	#region Internal classes

	internal partial class C1UnicodeBreakInfo
	{
		/// <summary>
		/// Classes are stored as bytes and numbered 0–28 without gaps; keep each value fixed.
		/// </summary>
		public const byte BC_OP = 0;     // Opening Punctuation
		public const byte BC_CL = 1;     // Closing Punctuation
		public const byte BC_QU = 2;     // Ambiguous Quotation
		public const byte BC_GL = 3;     // Glue
		public const byte BC_NS = 4;     // Non-starters
		public const byte BC_EX = 5;     // Exclamation/Interrogation
		public const byte BC_SY = 6;     // Symbols Allowing Break After
		public const byte BC_IS = 7;     // Infix Numeric Separator
		public const byte BC_PR = 8;     // Prefix Numeric
		public const byte BC_PO = 9;     // Postfix Numeric
		public const byte BC_NU = 10;    // Numeric
		public const byte BC_AL = 11;    // Ordinary Alphabetic and Symbol Characters
		public const byte BC_ID = 12;    // Ideographic
		public const byte BC_IN = 13;    // Inseparable characters
		public const byte BC_HY = 14;    // Hyphen
		public const byte BC_BA = 15;    // Break After
		public const byte BC_BB = 16;    // Break Before
		public const byte BC_B2 = 17;    // Break Opportunity Before and After
		public const byte BC_ZW = 18;    // Zero Width Space
		public const byte BC_CM = 19;    // Combining Marks
		public const byte BC_AI = 20;    // Ambiguous (Alphabetic or Ideograph)
		public const byte BC_SA = 21;    // Complex Context Dependent (South East Asian)
		public const byte BC_CB = 22;    // Contingent Break Opportunity
		public const byte BC_XX = 23;    // Unknown
		// ============   Newly added classes  ==================================
		public const byte BC_BK = 24;    // Mandatory line breaks
		public const byte BC_CR = 25;    // Carriage Return
		public const byte BC_LF = 26;    // Line Feed
		public const byte BC_SG = 27;    // Unexpected Surrogate elements
		public const byte BC_SP = 28;    // Space

		/// <summary>
		/// Both tables are static and unset here, so they must be filled before any lookup.
		/// </summary>
		internal static C1BreakOpportunityEnum[,] BreakOpMatrix;
		internal static byte[] UnicodeBreakClasses;
	

		/// <summary>
		/// Looks at one UTF-16 code unit only, so a lone surrogate without its partner still
		/// reports High or Low.
		/// </summary>
		public static C1SurrogateTypeEnum GetSurrogateType(char c)
		{
			if (c >= 0xd800 && c <= 0xdfff)
			{
				// Units 0xD800–0xDBFF lead a surrogate pair and 0xDC00–0xDFFF trail it, e.g.
				// 0xDBFF is High and 0xDC00 is Low.
				if (c < 0xdc00)
					return C1SurrogateTypeEnum.High;
				return C1SurrogateTypeEnum.Low;
			}
			else
				return C1SurrogateTypeEnum.None;
		}
	}
	#endregion

}
