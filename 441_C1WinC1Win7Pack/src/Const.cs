/*
 * Central constants for the pack: default-button indices, progress and toolbar limits, and button
 * names and texts taken from the localized string resources.
 */
namespace C1.Win.C1Win7Pack
{
	internal static class Const
	{
		internal const int DefaultButtonFirst_Value = 0;
		/// <summary>
		/// -1 means no button is the default, as opposed to 0 for the first item.
		/// </summary>
		internal const int DefaultButtonNone_Value = -1;

		internal const int Progress_DefaultValue = 0;
		internal const int Progress_DefaultMaximum = 100;
		internal const int Progress_DefaultUpdateInterval = 0;
		/// <summary>
		/// Upper limit of 65535 (0xffff) for progress settings.
		/// </summary>
		internal const int Progress_MaxLimit = 0xffff;

		internal const int TaskDialog_DefaultWidth = 0;

		/// <summary>
		/// 260 characters, the size of the tooltip text buffer in the native thumbnail button
		/// structure.
		/// </summary>
		internal const int Toolbar_MaxTipLength = 260;
		internal const int Toolbar_ButtonIDBase = 101;
		/// <summary>
		/// Seven is the most buttons the Windows thumbnail toolbar accepts.
		/// </summary>
		internal const int Toolbar_MaxButtonCount = 7;

		/// <summary>
		/// Because these are static readonly, each string is read from the localized resources
		/// once, when this class is first used, so a later culture change does not alter them.
		/// </summary>
		internal static readonly string CommonButtonName_Cancel = Localization.Strings.Misc.Cancel;
		internal static readonly string CommonButtonName_Close = Localization.Strings.Misc.Close;
		internal static readonly string CommonButtonName_No = Localization.Strings.Misc.No;
		internal static readonly string CommonButtonName_Ok = Localization.Strings.Misc.OK;
		internal static readonly string CommonButtonName_Retry = Localization.Strings.Misc.Retry;
		internal static readonly string CommonButtonName_Yes = Localization.Strings.Misc.Yes;
		internal static readonly string CustomButtonName_Format = Localization.Strings.Misc.ButtonX;
		internal static readonly string CustomButtonText_Format = Localization.Strings.Misc.CustomButtonText;
		internal static readonly string DefaultButtonFirst_Str = Localization.Strings.Misc.FirstItem;
		internal static readonly string DefaultButtonNone_Str = Localization.Strings.Misc.NoneItem;
		internal static readonly string DefaultButtonError_Str = Localization.Strings.Misc.ErrorItem;
		internal static readonly string RadioButtonName_Format = Localization.Strings.Misc.RadioX;
		internal static readonly string RadioButtonText_Format = Localization.Strings.Misc.RadioSpaceX;
		internal static readonly string ThumbButtonName_Format = Localization.Strings.Misc.ButtonX;
	}
}
