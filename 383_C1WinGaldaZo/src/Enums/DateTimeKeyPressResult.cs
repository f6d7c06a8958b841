/*
 * Key press outcome: unhandled, handled, or move to the next field.
 */
namespace C1.Win.GaldaZo.Enums
{
	internal enum DateTimeKeyPressResult
	{
		Unhandled = 0,
		Handled = 1,
		NextField = 2
	}
}
