/*
 * Sets whether children split independently or must all split at one position.
 */
namespace C1.FenleVel
{
	internal enum ChildrenSplitModeEnum
	{
		Default,
		AllChildrenShouldSplitAtSamePos
	}
}
