using System;
using System.Globalization;

namespace C1.FenleVel
{
    /// <summary>
    /// The engine's value helpers: the invariant number format that report and RDL text is written
    /// and read with, and the tests and conversions that aggregates, lengths and parameters apply to
    /// the values of a report's data. Written from the engine's callers (members they call only).
    /// </summary>
    internal static class Utils
    {
        private static readonly NumberFormatInfo s_floatFormatInfo = CreateFloatFormatInfo();

        private static NumberFormatInfo CreateFloatFormatInfo()
        {
            NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = string.Empty;
            return NumberFormatInfo.ReadOnly(nfi);
        }

        /// <summary>
        /// The culture-independent format ("." as the decimal separator, no grouping) in which
        /// numbers are stored in report definitions.
        /// </summary>
        public static NumberFormatInfo FloatFormatInfo
        {
            get { return s_floatFormatInfo; }
        }

        /// <summary>
        /// True for a value of one of the CLR numeric types. Text, even "12", is no number:
        /// aggregates skip it.
        /// </summary>
        public static bool IsNumber(object v)
        {
            if (v == null)
                return false;
            switch (Type.GetTypeCode(v.GetType()))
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
                    return !v.GetType().IsEnum;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The value as a double; throws <see cref="ArgumentException"/> when it is not a number.
        /// </summary>
        public static double AsNumber(object v)
        {
            if (!IsNumber(v))
                throw new ArgumentException(string.Format("The value '{0}' is not a number.", v));
            return Convert.ToDouble(v, s_floatFormatInfo);
        }

        /// <summary>
        /// Orders two values of a report's data: null (or DBNull) before anything else, numbers of
        /// any numeric types by value, values of one comparable type by their own order, any other
        /// pair by their invariant text.
        /// </summary>
        public static int CompareObjects(object v1, object v2)
        {
            bool null1 = v1 == null || v1 is DBNull;
            bool null2 = v2 == null || v2 is DBNull;
            if (null1 || null2)
                return null1 == null2 ? 0 : (null1 ? -1 : 1);
            if (IsNumber(v1) && IsNumber(v2))
            {
                if (v1 is decimal && v2 is decimal)
                    return ((decimal)v1).CompareTo((decimal)v2);
                return AsNumber(v1).CompareTo(AsNumber(v2));
            }
            if (v1.GetType() == v2.GetType())
            {
                IComparable c = v1 as IComparable;
                if (c != null)
                    return c.CompareTo(v2);
            }
            return string.Compare(Convert.ToString(v1, CultureInfo.InvariantCulture),
                Convert.ToString(v2, CultureInfo.InvariantCulture), StringComparison.Ordinal);
        }
    }
}
