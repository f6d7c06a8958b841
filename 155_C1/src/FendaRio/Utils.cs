/*
 * Converts between CLR values and the text and data-type labels used in RDL. A static table maps
 * each supported primitive type to an RDL DataType and a formatter. ObjToRdlString and
 * GetObjDataType look values up by their exact runtime type, and RdlStringToObj parses text back
 * according to a DataType. Numbers are written with the shared FloatFormatInfo, booleans as
 * lowercase words, and DateTime in the round-trip "o" pattern, so RdlStringToObj can read them
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using C1.FenleVel;
using Microsoft.VisualBasic;

namespace C1.FendaRio
{
    internal static partial class Utils
    {
        private static readonly Dictionary<Type, TypeRec> s_TypesInfo;

        static Utils()
        {
            // Lookup is by exact type, so enums and any other unlisted types are absent and fall
            // through to the defaults in the callers.
            s_TypesInfo = new Dictionary<Type, TypeRec>();
            s_TypesInfo.Add(typeof(bool), new TypeRec(DataType.Boolean, RdlBoolToString));
            // Every integer width maps to Integer, and decimal, double and float all map to Float.
            // The DataType alone therefore does not preserve the original type.
            s_TypesInfo.Add(typeof(byte), new TypeRec(DataType.Integer, RdlByteToString));
            s_TypesInfo.Add(typeof(DateTime), new TypeRec(DataType.DateTime, RdlDateTimeToString));
            s_TypesInfo.Add(typeof(decimal), new TypeRec(DataType.Float, RdlDecimalToString));
            s_TypesInfo.Add(typeof(double), new TypeRec(DataType.Float, RdlDoubleToString));
            s_TypesInfo.Add(typeof(short), new TypeRec(DataType.Integer, RdlInt16ToString));
            s_TypesInfo.Add(typeof(int), new TypeRec(DataType.Integer, RdlInt32ToString));
            s_TypesInfo.Add(typeof(long), new TypeRec(DataType.Integer, RdlInt64ToString));
            s_TypesInfo.Add(typeof(sbyte), new TypeRec(DataType.Integer, RdlSByteToString));
            s_TypesInfo.Add(typeof(float), new TypeRec(DataType.Float, RdlSingleToString));
            s_TypesInfo.Add(typeof(ushort), new TypeRec(DataType.Integer, RdlUInt16ToString));
            s_TypesInfo.Add(typeof(uint), new TypeRec(DataType.Integer, RdlUInt32ToString));
            s_TypesInfo.Add(typeof(ulong), new TypeRec(DataType.Integer, RdlUInt64ToString));
            s_TypesInfo.Add(typeof(string), new TypeRec(DataType.String, RdlStringToString));
            s_TypesInfo.Add(typeof(char), new TypeRec(DataType.String, RdlCharToString));
        }

        private static string RdlStringToString(object o)
        {
            return (string)o;
        }

        private static string RdlCharToString(object o)
        {
            return new string(new char[] { (char)o });
        }

        private static string RdlDecimalToString(object o)
        {
            return ((decimal)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlDoubleToString(object o)
        {
            return ((double)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlInt16ToString(object o)
        {
            return ((Int16)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlInt32ToString(object o)
        {
            return ((Int32)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlInt64ToString(object o)
        {
            return ((Int64)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlSByteToString(object o)
        {
            return ((sbyte)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlSingleToString(object o)
        {
            return ((Single)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlUInt16ToString(object o)
        {
            return ((UInt16)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlUInt32ToString(object o)
        {
            return ((UInt32)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlUInt64ToString(object o)
        {
            return ((UInt64)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlBoolToString(object o)
        {
            // Written in lowercase because RdlStringToObj treats only the exact text "true" as
            // true.
            return (bool)o ? "true" : "false";
        }

        private static string RdlByteToString(object o)
        {
            return ((Byte)o).ToString(C1.FenleVel.Utils.FloatFormatInfo);
        }

        private static string RdlDateTimeToString(object o)
        {
            // The round-trip "o" pattern writes ISO 8601 text, which DateTime.TryParse in
            // RdlStringToObj can read back.
            return ((DateTime)o).ToString("o");
        }

        private class TypeRec
        {
            public DataType RdlDataType;
            public ObjToString ObjToString;

            public TypeRec(DataType rdlDataType, ObjToString objToString)
            {
                RdlDataType = rdlDataType;
                ObjToString = objToString;
            }
        }


        private static TypeRec GetTypeInfo(Type type)
        {
            TypeRec rec;
            // Returns null for any type not in the table rather than throwing.
            if (s_TypesInfo.TryGetValue(type, out rec))
            {
                return rec;
            }
            return null;
        }

        private delegate string ObjToString(object obj);

        public static string Format(object value, string format)
        {
            // Null gives an empty string, and an empty format uses plain ToString. A string value
            // is returned unchanged whatever the format; only other values reach Strings.Format.
            if (value == null)
            {
                return String.Empty;
            }
            if (string.IsNullOrEmpty(format))
            {
                return value.ToString();
            }
            if (value is string)
            {
                return value as string;
            }
            return Strings.Format(value, format);
        }

        public static DataType GetObjDataType(object obj)
        {
            if (obj == null)
            {
                // Null and unlisted types are reported as String, so any value can still be
                // written as text.
                return DataType.String;
            }
            TypeRec rec = GetTypeInfo(obj.GetType());
            if (rec != null)
            {
                return rec.RdlDataType;
            }
            return DataType.String;
        }

        public static string ObjToRdlString(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            var type = obj.GetType();
            // A table type uses its formatter first, and Color gets its own RDL color text.
            // Anything else falls back to ToString.
            TypeRec rec = GetTypeInfo(obj.GetType());
            if (rec != null)
            {
                return rec.ObjToString(obj);
            }
            if (type == typeof(Color))
            {
                return GraphicsUtils.ColorToRdlString((Color)obj);
            }
            return obj.ToString();
        }

        public static object RdlStringToObj(string s, DataType dataType)
        {
            switch (dataType)
            {
                // обработка bool
                case DataType.Boolean:
                    // The match is case-sensitive, so "True" or "1" give false.
                    return s == "true";

                // обработка DateTime
                case DataType.DateTime:
                    DateTime date;
                    if (DateTime.TryParse(s, out date))
                    {
                        return date;
                    }
                    // When parsing fails the original string is returned unchanged, so the result
                    // type can differ from the requested DataType. The Float and Integer cases
                    // behave the same way.
                    return s;

                // обработка Float
                case DataType.Float:
                    double value;
                    if (double.TryParse(s, NumberStyles.Any, C1.FenleVel.Utils.FloatFormatInfo, out value))
                    {
                        return value;
                    }
                    return s;

                // обработка Integer
                case DataType.Integer:
                    int intValue;
                    // Integer text is read as a 32-bit int, so a value outside that range, such as
                    // "3000000000", comes back as the string.
                    if (int.TryParse(s, NumberStyles.Any, C1.FenleVel.Utils.FloatFormatInfo, out intValue))
                    {
                        return intValue;
                    }
                    return s;

                // обработка String ну или остальных, которых вроде как не может быть
                case DataType.String:
                // Any other DataType value also returns the raw string.
                default:
                    return s;
            }
        }
    }
}
