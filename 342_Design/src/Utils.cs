/*
 * Creates an empty List<T> whose element type is given at run time.
 */
using System;
using System.Collections.Generic;

    internal static class Utils {
        internal static object CreateListOfType(this Type type) {
            return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
        }
    }
