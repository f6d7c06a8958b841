/*
 * Design-time converter for the CustomizeOptionsFlags enum. Its constructor hands the enum type
 * and the s_flagsCustomize row table to the FlagsConverter base.
 */
using System;
using C1.Win.CalviNix;
using App.Util.Design;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Enumerator Converter
	/// </summary>
	class ToolBarCustomizeOptionsConverter:FlagsConverter
	{
			public ToolBarCustomizeOptionsConverter() : base(typeof(CustomizeOptionsFlags), s_flagsCustomize)
		{}

		/// <summary>
		/// Each row holds a flag value, a FlagValueKind, a bool, a UiStrings note and a ThemeState.
		/// AllowNone and AllowAll carry true with Clear or Set, and the four single permissions
		/// carry false and null. Because the table is static, it is initialized before the
		/// constructor passes it on.
		/// </summary>
		internal static readonly object[,] s_flagsCustomize = {
																  {CustomizeOptionsFlags.AllowNone, FlagValueKind.Flag, true, UiStrings.NoCustomizationsNote, ThemeState.Clear},
																  {CustomizeOptionsFlags.AllowDelete, FlagValueKind.Flag, false, UiStrings.ToolbarDeletableNote, null},
																  {CustomizeOptionsFlags.AllowAddItem, FlagValueKind.Flag, false, UiStrings.ToolbarAddableNote, null},
																  {CustomizeOptionsFlags.AllowRemoveItem, FlagValueKind.Flag, false, UiStrings.ToolbarRemovableNote, null},
																  {CustomizeOptionsFlags.AllowToggleCustomizeButton, FlagValueKind.Flag, false, UiStrings.CustomizeButtonToggleNote, null},
																  {CustomizeOptionsFlags.AllowAll, FlagValueKind.Flag, true, UiStrings.AllCustomizationsNote, ThemeState.Set}
															  };
	}
}
