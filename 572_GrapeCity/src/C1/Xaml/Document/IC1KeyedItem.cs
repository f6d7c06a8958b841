namespace C1.Xaml.Document
{
    /// <summary>
    /// This interface provide information about an item in <see cref="C1CollectionBase{T}"/>.
    /// </summary>
    public interface IC1KeyedItem<TKey>
    {
        /// <summary>
        /// Gets the key of this object.
        /// </summary>
        /// <returns>The <see cref="TKey"/> of object.</returns>
        TKey GetKey();
    }
}
