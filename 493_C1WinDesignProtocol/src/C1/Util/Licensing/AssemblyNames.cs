/*
 * Holds title and description string constants; the attributes hide the class from IntelliSense
 * and property browsers.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win";
        public const string Desc = "Basic Library for .NET";
    }
    
}
