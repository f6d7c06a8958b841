/*
 * Creates an empty List<T> from a runtime Type, returned as object, so callers need no
 * compile-time type.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        // For example, typeof(int) closes List<> to List<int> and returns a new empty instance.
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
