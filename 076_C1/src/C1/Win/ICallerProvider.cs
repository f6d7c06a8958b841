/*
 * Contract whose single method returns a calling Assembly.
 */
namespace C1.Win
{
    using System.Reflection;

    internal interface ICallerProvider
    {
        Assembly GetCallingAssembly();
    }
}
