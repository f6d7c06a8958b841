using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	internal class ToolBarCustomizeOptionsConverter : FlagsConverter
	{
		public ToolBarCustomizeOptionsConverter()
			: base(typeof(CustomizeOptionsFlags), s_flagsCustomize)
		{
		}

		/// <summary>
		/// Each row holds the flag, its bit-wise kind, a flag for whether it is a special entry,
		/// its display text, and whether it excludes or includes the others.
		/// </summary>
		internal static readonly object[,] s_flagsCustomize = new object[,]{
		{CustomizeOptionsFlags.AllowNone, FlagsConverter.s_ftBitWise, true, Strings.CustOptionsFlagsNone, FlagsConverter.Exclusive},
		{CustomizeOptionsFlags.AllowDelete, FlagsConverter.s_ftBitWise, false, Strings.CustOptionsFlagsDelete, null},
		{CustomizeOptionsFlags.AllowAddItem, FlagsConverter.s_ftBitWise, false, Strings.CustOptionsFlagsAddItem, null},
		{CustomizeOptionsFlags.AllowRemoveItem, FlagsConverter.s_ftBitWise, false, Strings.CustOptionsFlagsRemoveItem, null},
		{CustomizeOptionsFlags.AllowToggleCustomizeButton, FlagsConverter.s_ftBitWise, false, Strings.CustOptionsFlagsCustomize, null},
		{CustomizeOptionsFlags.HideCustomizeOption, FlagsConverter.s_ftBitWise, false, Strings.CustOptionsHideCustomizeOption, null},
		{CustomizeOptionsFlags.AllowAll, FlagsConverter.s_ftBitWise, true, Strings.CustOptionsFlagsAll, FlagsConverter.Inclusive}
		};

	}
}
