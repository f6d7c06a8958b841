/*
 * Small helpers for the shapefile code: copying byte ranges, mapping between shape type codes and
 * vector item types, and parse helpers that return a default value instead of throwing.
 */
using System;
using System.Windows;

namespace C1.Silverlight.Maps
{
    internal static class ShapeUtil
    {
        public static byte[] GetBytes(byte[] bytes, int startIndex, int length)
        {
            // The result always has exactly length bytes; when the source ends first, the tail
            // stays zero. For example, asking for 10 bytes from index 95 of a 100-byte array
            // copies 5 bytes and leaves 5 zeros.
            var newData = new byte[length];
            int index = 0;
            for (int i = startIndex; i < bytes.Length && i < length + startIndex; i++)
            {
                newData[index++] = bytes[i];
            }
            return newData;
        }

        public static ShapeFileType GetShapeType(Int32 type)
        {
            return (ShapeFileType)type;
        }

        public static ShapeFileType GetShapeType(C1VectorItemBase vector)
        {
            // Polygon is tested before polyline; any other vector item maps to NullShape.
            if (vector is C1VectorPolygon)
            {
                return ShapeFileType.Polygon;
            }
            else if (vector is C1VectorPolyline)
            {
                return ShapeFileType.PolyLine;
            }
            return ShapeFileType.NullShape;
        }

        public static Int32 SafeToInt(string value)
        {
            // Each TryParse helper leaves its result at the type's default when parsing fails, so
            // bad or null text gives 0, false or DateTime.MinValue; numbers and dates are parsed
            // with the current culture.
            int result = 0;
            Int32.TryParse(value, out result);
            return result;
        }

        public static Double SafeToDouble(string value)
        {
            double result = 0;
            Double.TryParse(value, out result);
            return result;
        }

        public static float SafeToFloat(string value)
        {
            float result = 0;
            float.TryParse(value, out result);
            return result;
        }

        public static string SafeToString(string value)
        {
            if (value != null)
            {
                return value.Trim();
            }
            return string.Empty;
        }

        public static DateTime SafeToDateTime(string value)
        {
            DateTime result;
            DateTime.TryParse(value, out result);
            return result;
        }

        public static decimal SafeToDecimal(string value)
        {
            decimal result;
            decimal.TryParse(value, out result);
            return result;
        }

        public static bool SafeToLogical(string value)
        {
            bool result;
            bool.TryParse(value, out result);
            return result;
        }
    }

}
