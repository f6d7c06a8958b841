/*
 * Creates a C1XLBook constructed with a fixed unlock code string.
 */
using C1.ZenraFen;

namespace C1.Win.BrateTra
{
    internal static class Utils
    {
        internal static C1XLBook CreateBook()
        {
            C1XLBook book = new C1XLBook("YOUR_UNLOCK_CODE");
            return book;
        }
    }
}
