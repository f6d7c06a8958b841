/*
 * Extension helpers tell whether a type is a built-in numeric type and read a property's
 * DisplayAttribute settings, falling back to the descriptor's own DisplayName and IsBrowsable when
 * no such attribute is present.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace C1.WPF.DataFilter
{
    internal static class TypeEx
    {
        public static bool IsNumericType(this Type type)
        {
            // Enums map to their underlying integer code and so count as numeric, while
            // Nullable<int> maps to Object and a null type maps to Empty, so both return false.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;
                default:
                    return false;
            }
        }

        public static string GetDisplayName(this PropertyDescriptor property)
        {
            var info = property.Attributes.OfType<DisplayAttribute>().FirstOrDefault();
            // A present attribute wins even when it sets no name, so null can then be returned.
            if (info != null)
                return info.GetShortName() ?? info.GetName();

            return property.DisplayName;
        }

        public static bool GetIsBrowsable(this PropertyDescriptor property)
        {
            var info = property.Attributes.OfType<DisplayAttribute>().FirstOrDefault();
            // An unset AutoGenerateField or AutoGenerateFilter reads as null and counts as true,
            // so only an explicit false hides the property.
            if (info?.GetAutoGenerateField() ?? true)
            {
                if (info?.GetAutoGenerateFilter() ?? true)
                {
                    return property.IsBrowsable;
                }
            }

            return false;
        }
    }
}
