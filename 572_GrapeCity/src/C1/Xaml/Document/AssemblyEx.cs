/*
 * Loads an assembly through Assembly.Load with an AssemblyName built from the given name.
 */
using System.Reflection;

namespace C1.Xaml.Document
{
    public static class AssemblyEx
    {
        public static Assembly LoadWithPartialName(string name)
        {
            return Assembly.Load(new AssemblyName(name));
        }
    }
}
