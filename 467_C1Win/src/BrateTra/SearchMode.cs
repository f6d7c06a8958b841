// Written from its caller (BrateTraSearchPanel): when the search panel searches.
namespace C1.Win.BrateTra
{
    /// <summary>Whether the search panel searches as the user types or when asked to.</summary>
    public enum SearchMode
    {
        /// <summary>The search starts with the search button or Enter.</summary>
        SearchClick = 0,
        /// <summary>The search starts by itself a while after the text changed.</summary>
        SearchAutomatic = 1,
    }
}
