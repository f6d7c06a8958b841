namespace C1.Xaml
{
    /// <summary>
    /// Explicit values mark how an item is placed in the list.
    /// </summary>
    internal enum ItemPosition
    {
        Normal = 0, // normal item
        Exclusive = 1, // single child becomes parent
        Root = 2, // back button
        Last = 3, // matched item which is last
    }
}
