/*
 * Builds an empty List of a runtime element type, e.g. typeof(int) gives List<int>.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Reflection extended methods
/// </summary>
internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
