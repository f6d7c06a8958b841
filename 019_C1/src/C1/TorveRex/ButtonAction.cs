/*
 * Actions a button can perform, from menus and links to field visibility.
 */
namespace C1.TorveRex
{
	internal enum ButtonAction
	{
		CallMenu,
		OpenUrl,
		OpenFile,
		GotoPage,
		ClearFields,
		ShowField,
		HideField
	}
}
