/*
 * Two-valued toggle state with int values: Off 0 and On 1.
 */
namespace C1.Win.C1List
{
	internal enum ListToggleState
	{
		Off = 0, 
		On = 1
	}
}
