/*
 * Names the bookmark relations and the child count that can be requested.
 */
namespace C1.TorveRex
{
	internal enum BookmarkInfo
	{
		Parent,
		FirstChild,
		LastChild,
		Previous,
		Next,
		ChildCount
	}
}
