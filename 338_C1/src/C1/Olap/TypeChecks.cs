using System;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Olap
{
	internal static class TypeChecks
	{
        public static bool IsFormattable(Type t)
        {
            return typeof(IFormattable).IsAssignableFrom(t);
        }
        // returns true if a type implements IComparable (can be used for sorting)
        // (includes string, byte, char, int, long, short, and others)
        public static bool IsComparable(Type t)
        {
            // Nullable types do not implement IComparable themselves, so a nullable field type
            // reports false here.
            return typeof(IComparable).IsAssignableFrom(t);
        }
        // returns true if a type is numeric (byte, sbyte, uint, ulong, ushort, decimal, double, float, int, long, or short)
        public static bool IsNumeric(Type t)
        {
            if (t != null)
            {
                // Nullable numerics are unwrapped so int? counts as numeric.
                var t2 = Nullable.GetUnderlyingType(t);
                if (t2 != null)
                {
                    t = t2;
                }
            }
            var code = Type.GetTypeCode(t);
            // Relies on TypeCode order, where SByte through Decimal are exactly the numeric codes;
            // Char falls just below and is excluded.
            if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
            {
                return true;
            }
            return false;
        }
    }
}
