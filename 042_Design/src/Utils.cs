/*
 * Creates an empty List<T> for a Type known only at run time, returned as object.
 */
using System;
using System.Collections.Generic;

static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
        return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
    }
}
