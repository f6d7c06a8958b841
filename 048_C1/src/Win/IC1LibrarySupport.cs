/*
 * Contract that returns an assembly through GetCallingAssembly, using the System.Reflection
 * Assembly type.
 */
using System.Reflection;

namespace C1.Win
{
    internal interface IC1LibrarySupport
    {
        Assembly GetCallingAssembly();
    }
}
