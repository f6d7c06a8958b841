/*
 * Gives the property grid a FlagsConverter over CustomizeOptionsFlags, with a localized label for
 * each flag and the None and All entries marked as special.
 */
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
		/// Each row holds a flag, FlagsItem.Everywhere, a boolean that is true only for the None
		/// and All rows, the localized label, and a FlagsSpecial marker or null.
		/// </summary>
		internal static readonly object[,] s_flagsCustomize = new object[,]{
		{CustomizeOptionsFlags.AllowNone, FlagsItem.Everywhere, true, Strings.CustOptionsFlagsNone, FlagsSpecial.IsNone},
		{CustomizeOptionsFlags.AllowDelete, FlagsItem.Everywhere, false, Strings.CustOptionsFlagsDelete, null},
		{CustomizeOptionsFlags.AllowAddItem, FlagsItem.Everywhere, false, Strings.CustOptionsFlagsAddItem, null},
		{CustomizeOptionsFlags.AllowRemoveItem, FlagsItem.Everywhere, false, Strings.CustOptionsFlagsRemoveItem, null},
		{CustomizeOptionsFlags.AllowToggleCustomizeButton, FlagsItem.Everywhere, false, Strings.CustOptionsFlagsCustomize, null},
		{CustomizeOptionsFlags.HideCustomizeOption, FlagsItem.Everywhere, false, Strings.CustOptionsHideCustomizeOption, null},
		{CustomizeOptionsFlags.AllowAll, FlagsItem.Everywhere, true, Strings.CustOptionsFlagsAll, FlagsSpecial.IsAll}
		};

	}
}
