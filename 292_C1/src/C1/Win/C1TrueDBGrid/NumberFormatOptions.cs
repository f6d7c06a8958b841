// Written from its callers (131's Util/NumberFormat.cs: the format type editor's list and DoFormat's switch): the
// grid's table of named number formats. It is the same table the list control holds (103_C1's C1List.EventArgs.cs), whose
// names and order the grid's NumberFormat indexes in the same way.
namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Maps display format names to an enum.
	/// </summary>
	internal class NumberFormatOptions
	{
		public enum FormatEnum
		{
			Standard,
			GeneralNumber,
			Currency,
			Fixed,
			Percent,
			Scientific,
			Yes_No,
			True_False,
			On_Off,
			GeneralDate,
			LongDate,
			MediumDate,
			ShortDate,
			LongTime,
			MediumTime,
			ShortTime,
			ZeroPercent,
			ZerozeroPercent,
			FormatTextEvent = 19
		}
		public NumberFormatOptions() { }
		/// <summary>
		/// Index i here matches FormatEnum value i up to ZerozeroPercent. FormatTextEvent is pinned
		/// to 19, while its text is at index 18, so do not look it up by enum value.
		/// </summary>
		internal static string[] formatList = new string[]
		{
			"Standard",
			"General Number",
			"Currency",
			"Fixed",
			"Percent",
			"Scientific",
			"Yes/No",
			"True/False",
			"On/Off",
			"General Date",
			"Long Date",
			"Medium Date",
			"Short Date",
			"Long Time",
			"Medium Time",
			"Short Time",
			"0%",
			"0.00%",
			"FormatText Event"
		};
	}
}
