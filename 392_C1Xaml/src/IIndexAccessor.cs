/*
 * Read-only, position-based access to an untyped sequence through an index and an element count.
 */
namespace C1.Xaml
{
    internal interface IIndexAccessor
    {
        object GetAt(int index);
        int Count { get; }
    }
}
