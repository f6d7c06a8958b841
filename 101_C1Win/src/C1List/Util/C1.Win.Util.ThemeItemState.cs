/*
 * Five item states from Normal 1 to Disabled 5; several ThemeRenderer draws pass them through as
 * theme state ids, while others remap them.
 */
namespace C1.Win.C1List.Util {
	internal enum ThemeItemState {
		Normal = 1,
		Hot = 2,
		Pressed = 3,
		Selected = 4,
		Disabled = 5,
	}
} // C1.Win.C1List.Util
