/*
 * Tags a text change as unknown, value-updated or text-updated.
 */
namespace C1.Win.GaldaZo.Enums
{
	internal enum DateTimeTextChangeMode
	{
		Unknown = 0,
		ValueUpdated = 1,
		TextUpdated = 2
	}
}
