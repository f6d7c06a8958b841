/*
 * Classifies a .NET type, after unwrapping Nullable<T>, into a DataType by testing categories in a
 * fixed order. It also offers thin extension wrappers over Type flags and a guard that throws
 * ArgumentNullException for null arguments.
 */
using System;
using System.Collections;
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine
{
    internal static class TypeEx
    {
        internal static void ValidNullParameter(object para, string paraName, string msg = null)
        {
            if (para == null)
            {
                throw new ArgumentNullException(paraName, msg);
            }
        }
        public static DataType ConvertToDataType(this Type type)
        {
            // A null type throws ArgumentNullException from IsNullableType; int? is unwrapped to
            // int and ends as Number.
            var elemntType = GetUnderlyingType(type);
            if (elemntType == typeof(bool))
            {
                return DataType.Boolean;
            }
            if (elemntType == typeof(DateTime) || elemntType == typeof(DateTimeOffset))
            {
                return DataType.Date;
            }
            // This must come before the IEnumerable test: string implements IEnumerable and would
            // otherwise map to Array.
            if (typeof(string).IsAssignableFrom(elemntType) || elemntType == typeof(Guid) || elemntType == typeof(char))
            {
                return DataType.String;
            }
            // Arrays, lists and any other IEnumerable except string map to Array.
            if (typeof(IEnumerable).IsAssignableFrom(elemntType))
            {
                return DataType.Array;
            }
            // decimal is not a CLR primitive, so it is added explicitly; bool and char were
            // already claimed above.
            if (elemntType.IsPrimitive() || typeof(decimal) == elemntType)
            {
                return DataType.Number;
            }
            // Enums, TimeSpan and user-defined structs or classes fall through to Object.
            return DataType.Object;
        }
        static private Type GetUnderlyingType(Type type)
        {
            var elemntType = type;
            if (type.IsNullableType())
            {
                elemntType = Nullable.GetUnderlyingType(type);
            }
            return elemntType;
        }
        public static bool IsPrimitive(this Type type)
        {
            return type.IsPrimitive;
        }
        public static bool IsValueType(this Type type)
        {
            return type.IsValueType;
        }
        public static bool IsGenericType(this Type type)
        {
            return type.IsGenericType;
        }
        public static bool IsNullableType(this Type t)
        {
            ValidNullParameter(t, "t");
            // The checks short-circuit in order, so GetGenericTypeDefinition, which throws for a
            // non-generic type, only runs on generic value types; only a closed Nullable<X>
            // matches.
            return IsValueType(t)
              && IsGenericType(t)
              && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
