/*
 * Loads an assembly by wrapping the given name in an AssemblyName and passing it to Assembly.Load.
 */
using System.Reflection;

namespace C1.Xaml.Document
{
    public static class AssemblyEx
    {
        public static Assembly LoadWithPartialName(string name)
        {
            var assemblyName = new AssemblyName(name);
            return Assembly.Load(assemblyName);
        }
    }
}
