/*
 * Internal keys naming a bookmark's tree neighbours and its child count.
 */
namespace C1.Xaml.Pdf
{
    internal enum BookmarkInfoEnum
    {
        Parent,
        FirstChild,
        LastChild,
        Previous,
        Next,
        ChildCount
    }
}
