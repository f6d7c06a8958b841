/*
 * Contract that turns one string into a filtered string.
 */
namespace C1.Framework.Text.Lexicons
{
    public interface ITextFilter
    {
        string Filter(string text);
    }
}
