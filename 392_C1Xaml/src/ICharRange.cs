using System.Linq;

namespace C1.Xaml
{
    /// <summary>
    /// When implemented, advantage of result processing (highlight) for SpellChecker implementation is retained
    /// and this allows to more accurately determine the search functionality. As an alternative, you can use
    /// TextSearch.Start and TextSearch.Length.
    /// </summary>
    public interface ICharRange
    {
        /// <summary>
        /// The size of offset from the beginning of the checked text to word-incorrect.
        /// </summary>
        int Start { get; }
        /// <summary>
        /// The length of the incorrect word.
        /// </summary>
        int Length { get; }
    }
}
