/*
 * Creates an empty List<T> through reflection for a type chosen at run time; typeof(int) yields a
 * List<int> typed as object.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

internal static class Utils
    {
        internal static object CreateListOfType(this Type type)
        {
            return Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { type }));
        }
    }
