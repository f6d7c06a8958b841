/*
 * Combines on-screen visibility with printability, giving four combinations.
 */
namespace C1.TorveRex
{
	internal enum FieldVisibility
	{
		Visible,
		Hidden,
		VisibleNotPrintable,
		HiddenPrintable
	}
}
