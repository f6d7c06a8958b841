using System;
using System.Reflection;

namespace C1.Olap
{
    // Utility methods for working with .NET types and members.
    static class Types
    {
        /// <summary>
        /// Determines if a type implements IFormattable.
        /// </summary>
        public static bool IsFormattable(Type type)
        {
            return typeof(IFormattable).IsAssignableFrom(type);
        }
        /// <summary>
        /// Determines if a type implements IComparable.
        /// </summary>
        public static bool IsComparable(Type type)
        {
            return typeof(IComparable).IsAssignableFrom(type);
        }
        /// <summary>
        /// Gets a value that determines whether a type represents a number.
        /// </summary>
        public static bool IsNumeric(Type type)
        {
            if (type != null)
            {
                // Nullable numbers count as numeric through their underlying type.
                Type baseType = Nullable.GetUnderlyingType(type);
                if (baseType != null)
                {
                    type = baseType;
                }
            }
            // A null type gives TypeCode.Empty and returns false.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
            }
            return false;
        }
    }
}
