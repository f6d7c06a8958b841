/*
 * Argument guards that throw ArgumentException or ArgumentNullException when a check fails. The
 * NotEmpty checks accept null and reject only zero-length strings or arrays, so requiring a
 * non-null value also needs NotNull.
 */
using System;
using System.Diagnostics;

namespace C1.WPF
{
    /// <summary>
    /// The debugger steps over these guards instead of into them.
    /// </summary>
    [DebuggerStepThrough]
    internal static class RangeAssert
    {
        public static void IsFalse(string paramName, bool condition)
        {
            // The single-string ArgumentException constructor takes a message, so paramName
            // becomes the exception message. ArgumentNullException instead stores it as ParamName.
            if (condition) throw new ArgumentException(paramName);
        }

        public static void IsTrue(string paramName, bool condition)
        {
            if (!condition) throw new ArgumentException(paramName);
        }

        public static void NotNull(string paramName, object value)
        {
            if (value == null) throw new ArgumentNullException(paramName);
        }

        public static void NotNull(object value)
        {
            if (value == null) throw new ArgumentNullException();
        }

        public static void NotEmpty(string paramName, string value)
        {
            NotEmpty(paramName, value, false);
        }

        public static void NotEmpty(string value)
        {
            NotEmpty(null, value, false);
        }

        public static void NotEmpty(string value, bool trim)
        {
            NotEmpty(null, value, trim);
        }

        public static void NotEmpty(string paramName, string value, bool trim)
        {
            if (value != null)
            {
                // Example: "  " with trim true becomes "" on the recursive call and throws; with
                // trim false its length is 2 and it passes.
                if (trim) NotEmpty(paramName, value.Trim(), false);
                else if (value.Length == 0) throw new ArgumentException(paramName);
            }
        }

        public static void NotEmpty<T>(T[] values)
        {
            NotEmpty<T>(null, values);
        }

        public static void NotEmpty<T>(string paramName, T[] values)
        {
            if (values != null)
                if (values.Length == 0)
                    throw new ArgumentException(paramName);
        }
    }
}
