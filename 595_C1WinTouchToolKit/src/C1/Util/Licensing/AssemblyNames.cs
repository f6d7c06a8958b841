/*
 * Holds the assembly title and description constants, hidden from the designer's property browser
 * and from editor completion.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.C1TouchToolKit";
        public const string Desc = "TouchToolKit for .NET";
    }
}
