namespace C1.Xaml
{
    /// <summary>
    /// Defines an interface helping <see cref="C1.Xaml.C1AutoComplete" /> manage full-text on sources of string.
    /// </summary>
    public interface IFullTextFilterSupport
    {
        /// <summary>
        /// Called by C1AutoCompletes it wants source to apply FullTextFilter to itself.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="filterInfo">The filter info.</param>
        void ApplyFullTextFilter(string query, FullTextFilterCondition filterInfo);
    }
}
