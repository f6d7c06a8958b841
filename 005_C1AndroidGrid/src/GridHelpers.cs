// Written for the build from their callers (GridColumn, GridBase.SelectionAndEditing.cs): type, expression and sequence helpers the
// grid calls as extensions and that no part declares.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace C1.Android.Grid
{
    internal static class GridHelpers
    {
        /// <summary>Whether the type is an integral number (a column of it is formatted "n0").</summary>
        internal static bool IsNumericIntegral(this Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Whether the type is a number with decimals (a column of it is formatted "n2").</summary>
        internal static bool IsNumericNonIntegral(this Type type)
        {
            var code = Type.GetTypeCode(type);
            return code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal;
        }

        /// <summary>Whether a value can be assigned to the expression: a writable property or field.</summary>
        internal static bool CanAssign(this Expression expression)
        {
            if (expression is MemberExpression member)
            {
                if (member.Member is System.Reflection.PropertyInfo property)
                    return property.CanWrite && property.SetMethod != null && property.SetMethod.IsPublic;
                if (member.Member is System.Reflection.FieldInfo field)
                    return !field.IsInitOnly && !field.IsLiteral;
            }
            return false;
        }

        /// <summary>The largest value of the selector over the items, or the default when there are none.</summary>
        internal static TResult MaxOrDefault<T, TResult>(this IEnumerable<T> items, Func<T, TResult> selector)
        {
            var values = items.Select(selector).ToList();
            return values.Count == 0 ? default(TResult) : values.Max();
        }
    }
}
