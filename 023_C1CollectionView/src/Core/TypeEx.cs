// Written for the build from its callers: the C1.Core type helpers that the collection views and the
// data collections call (item type of a list, nullable and numeric checks, generic type lookup).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace C1.Core
{
    /// <summary>
    /// Type helpers.
    /// </summary>
    public static class TypeEx
    {
        /// <summary>
        /// Gets the type of the items of a list: the argument of its IEnumerable&lt;T&gt;, or, when
        /// that is object, the type of its first item.
        /// </summary>
        public static Type GetItemType(this IEnumerable list)
        {
            if (list == null)
                return typeof(object);
            var type = FindGenericType(typeof(IEnumerable<>), list.GetType());
            var itemType = type?.GetGenericArguments()[0];
            if (itemType != null && itemType != typeof(object))
                return itemType;
            foreach (var item in list)
            {
                if (item != null)
                    return item.GetType();
            }
            return itemType ?? typeof(object);
        }

        /// <summary>
        /// Finds the closed form of a generic type definition (class or interface) that a type is or
        /// derives from; null when none.
        /// </summary>
        public static Type FindGenericType(this Type definition, Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.GetTypeInfo().BaseType)
            {
                if (t.GetTypeInfo().IsGenericType && t.GetGenericTypeDefinition() == definition)
                    return t;
            }
            if (definition.GetTypeInfo().IsInterface)
            {
                return type.GetTypeInfo().ImplementedInterfaces.FirstOrDefault(i => i.GetTypeInfo().IsGenericType && i.GetGenericTypeDefinition() == definition);
            }
            return null;
        }

        /// <summary>
        /// Gets the public method with the given name and parameter types.
        /// </summary>
        public static MethodInfo GetMethod(Type type, string name, Type[] parameterTypes)
        {
            return type.GetRuntimeMethod(name, parameterTypes);
        }

        /// <summary>
        /// Creates an instance of the type with its parameterless constructor.
        /// </summary>
        public static object New(this Type type)
        {
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// Creates an instance of the type with the constructor that takes the given argument.
        /// </summary>
        public static TResult New<TResult, TArg>(this Type type, TArg arg)
        {
            return (TResult)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { arg }, null);
        }

        /// <summary>
        /// Gets Nullable&lt;T&gt; of a non-nullable value type, or the type itself.
        /// </summary>
        public static Type MakeNullableType(this Type type)
        {
            return type.GetTypeInfo().IsValueType && !IsNullableType(type) ? typeof(Nullable<>).MakeGenericType(type) : type;
        }

        /// <summary>
        /// Whether the type is, derives from or implements the given type.
        /// </summary>
        public static bool Implements(this Type type, Type baseType)
        {
            return baseType.GetTypeInfo().IsAssignableFrom(type.GetTypeInfo());
        }

        /// <summary>
        /// Whether the type is Nullable&lt;T&gt;.
        /// </summary>
        public static bool IsNullableType(this Type type)
        {
            return type != null && type.GetTypeInfo().IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Gets T of Nullable&lt;T&gt;, or the type itself.
        /// </summary>
        public static Type GetNonNullableType(this Type type)
        {
            return IsNullableType(type) ? type.GetGenericArguments()[0] : type;
        }

        /// <summary>
        /// Whether the type (or T of Nullable&lt;T&gt;) is a numeric type.
        /// </summary>
        public static bool IsNumeric(this Type type)
        {
            type = GetNonNullableType(type);
            if (type == null || type.GetTypeInfo().IsEnum)
                return false;
            switch (Type.GetTypeCode(type))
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
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Whether the data type is a primitive one (number, bool, char, string, date, time span,
        /// guid or enum), that is, one without properties worth reading.
        /// </summary>
        public static bool DataTypeIsPrimitive(this Type type)
        {
            type = GetNonNullableType(type);
            return type.GetTypeInfo().IsPrimitive || type.GetTypeInfo().IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid);
        }
    }

    /// <summary>
    /// Math helpers.
    /// </summary>
    public static class MathEx
    {
        /// <summary>
        /// Clamps a value between min and max; when min &gt; max, max wins if maxPriority is true.
        /// </summary>
        /// <summary>
        /// The least of three values.
        /// </summary>
        public static int Min(int value1, int value2, int value3)
        {
            return Math.Min(value1, Math.Min(value2, value3));
        }

        public static int Between(int min, int max, int value, bool maxPriority = true)
        {
            if (maxPriority)
                return Math.Min(max, Math.Max(min, value));
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
