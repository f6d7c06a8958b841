/*
 * Static helpers that count set bits and check enum values against a range or the defined members.
 */
using System;

internal static class EnumHelper
{
    public static int CountSetBits(uint value)
    {
        int count = 0;
        while (value > 0u)
        {
            // Each pass clears the lowest set bit, so 10 becomes 8, then 0, giving a count of 2.
            value &= value - 1u;
            count++;
        }
        return count;
    }

    public static bool IsInRange(Enum value, int intValue, int minValue, int maxValue)
    {
        return intValue >= minValue && intValue <= maxValue;
    }

    public static bool IsDefinedValue(Type enumType, object value)
    {
        return value != null && Enum.IsDefined(enumType, value);
    }
}
