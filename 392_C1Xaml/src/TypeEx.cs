// Joined from the WPF copies (152_C1, 507_C1WPFCore: C1.WPF.TypeEx): the members the C1.Xaml assemblies call.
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

        public static bool IsNumeric(this Type type)
        {
            return type.IsNumericIntegral() || type.IsNumericNonIntegral();
        }

        public static bool IsNumericIntegral(this Type type)
        {
            return type == typeof(int)
                || type == typeof(uint)
                || type == typeof(long)
                || type == typeof(ulong)
                || type == typeof(short)
                || type == typeof(ushort)
                || type == typeof(sbyte)
                || type == typeof(byte);
        }

        public static bool IsNumericNonIntegral(this Type type)
        {
            return type == typeof(double)
                || type == typeof(float)
                || type == typeof(decimal);
        }

        // Written from its caller in 565_C1XamlInputPanel's collection view (the panel's "add new" of an item type with
        // no editable source): a new instance made by the type's public parameterless constructor, or null.
        public static object New(Type type)
        {
            var ctor = type.GetConstructor(Type.EmptyTypes);
            return ctor != null ? ctor.Invoke(null) : null;
        }

        public static Type[] GetInterfaces(Type type) { return type.GetInterfaces(); }
    }
}
