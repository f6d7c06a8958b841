/*
 * Declares calculation modes numbered 0 to 2 and byte codes for conditional formatting types.
 */
namespace C1.ZenraFen
{
	internal enum CalcMode : int
    {
	    Manual,
	    Automatic,
	    SemiAutomatic
    }

	internal enum XLConditionalFormattingType : byte
    {
	    CellIs = 1,
	    Expression = 2,
	    EndsWith = 3,
	    ContainsText = 4,
	    TimePeriod = 5,
	    DuplicateValues = 6,
	    Top10 = 7,
	    Top10Percent = 8,
	    Bottom10 = 9,
	    Bottom10Percent = 10,
	    AboveAverage = 11,
	    BelowAverage = 12,
	    /// <summary>
	    /// Unknown is 255, the byte maximum, kept apart from the defined codes 1 to 12.
	    /// </summary>
	    Unknown = 255
    }
}
