/*
 * Contract for matching a pattern in text from a start index.
 */
namespace C1.Framework.Text.Lexicons
{
    public interface IPattern
    {
        int Match(string text, int startIndex);
    }
}
