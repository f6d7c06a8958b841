/*
 * Extension method that builds an empty generic List whose element type is chosen at run time.
 */
using System;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
    }
}
