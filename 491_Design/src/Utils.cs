/*
 * Adds an extension that creates an empty List<T> through reflection, for an element type known
 * only at run time.
 */
using System;

internal static class Utils
{
    internal static object CreateListOfType(this Type type)
    {
      return Activator.CreateInstance(typeof (System.Collections.Generic.List<>).MakeGenericType(type));
    }
}
