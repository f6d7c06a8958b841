/*
 * Adds Name as a getter and a setter written as two overloaded methods rather than a property.
 */
namespace C1.Win.C1Themes.Shared
{
    internal interface IThemeNamedElement : IThemeElement
    {
        string Name();

        void Name(string name);
    }
}
