// Joined from the WPF copy (152_C1, C1.WPF.TypeEx): the members this assembly calls.
using System;

namespace C1.Xaml
{
    internal static class TypeEx
    {
        public static bool IsNullableType(this Type type)
        {
            // Only Nullable<T> counts; reference types return false even though they accept null.
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Returns the underlying type if the specified type is Nullable.
        /// </summary>
        public static Type GetNonNullableType(this Type type)
        {
            return type.IsNullableType() ? Nullable.GetUnderlyingType(type) : type;
        }
    }
}
