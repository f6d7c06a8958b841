/*
 * Validates null arguments and maps a CLR type to the engine's DataType categories after
 * unwrapping Nullable<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine.Utils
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

        /// <summary>
        /// Order matters. Nullable is unwrapped first, so int? becomes Number. String is tested
        /// before IEnumerable, so it maps to String rather than Array. Anything unmatched, such as
        /// a plain class, is Object.
        /// </summary>
        public static DataType ConvertToDataType(this Type type)
        {
            var t = GetUnderlyingType(type);

            if (t == typeof(bool))
            {
                return DataType.Boolean;
            }

            if (t == typeof(DateTime) || t == typeof(DateTimeOffset))
            {
                return DataType.Date;
            }

            if (t == typeof(string) || t == typeof(Guid) || t == typeof(char))
            {
                return DataType.String;
            }

            if (typeof(IEnumerable).IsAssignableFrom(t))
            {
                return DataType.Array;
            }

            if (IsNumeric(t))
            {
                return DataType.Number;
            }

            return DataType.Object;
        }

        /// <summary>
        /// Works on the type code, so an enum counts as numeric through its underlying type, while
        /// char, bool and Nullable types do not.
        /// </summary>
        public static bool IsNumeric(Type type)
        {
            var typeCode = Type.GetTypeCode(type);
            switch (typeCode)
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Types that are not Nullable come back unchanged.
        /// </summary>
        private static Type GetUnderlyingType(Type type)
        {
            var resultType = type;

            if (IsNullableType(type))
            {
                resultType = Nullable.GetUnderlyingType(type);
            }

            return resultType;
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

        /// <summary>
        /// Throws ArgumentNullException for a null type; true for Nullable&lt;T&gt; types such as
        /// int?, false for reference types and plain value types.
        /// </summary>
        public static bool IsNullableType(this Type t)
        {
            ValidNullParameter(t, "t");
            return IsValueType(t) && IsGenericType(t) && t.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
