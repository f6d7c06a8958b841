namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents a method called for each enumerated fragment.
    /// </summary>
    /// <typeparam name="TFragment">The type of the fragment.</typeparam>
    /// <param name="fragment">The enumerated fragment.</param>
    /// <param name="offsX">The horizontal offset of the fragment.</param>
    /// <param name="offsY">The vertical offset of the fragment.</param>
    /// <returns>The value returned to the enumerator.</returns>
    internal delegate bool EnumerateFragmentsCallback<TFragment>(TFragment fragment, double offsX, double offsY) where TFragment : class;
}
