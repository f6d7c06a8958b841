/*
 * Bookmark tree relations: parent, first or last child, siblings, or child count.
 */
namespace C1.TorveRex
{
    internal enum BookmarkInfoEnum
    {
        Parent = 0,
        FirstChild = 1,
        LastChild = 2,
        Previous = 3,
        Next = 4,
        ChildCount = 5,
    }
}
