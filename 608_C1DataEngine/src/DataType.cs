/*
 * Acts as a catalog of the CLR types the engine accepts as column types, with one static property
 * per type. Supports answers membership by reflecting over these properties, so adding or removing
 * a public property changes the accepted set.
 */
using System;
using System.Linq;
using System.Reflection;

namespace C1.DataEngine
{
    internal static class DataType
    {
        public static Type Int
        {
            get
            {
                return typeof(int);
            }
        }
        public static Type Long
        {
            get
            {
                return typeof(long);
            }
        }
        public static Type Short
        {
            get
            {
                return typeof(short);
            }
        }
        public static Type Double
        {
            get
            {
                return typeof(double);
            }
        }
        public static Type Float
        {
            get
            {
                return typeof(float);
            }
        }
        public static Type DateTime
        {
            get
            {
                return typeof(System.DateTime);
            }
        }
        public static Type String
        {
            get
            {
                return typeof(string);
            }
        }
        public static Type Byte
        {
            get
            {
                return typeof(byte);
            }
        }
        public static Type Char
        {
            get
            {
                return typeof(char);
            }
        }
        public static Type Decimal
        {
            get
            {
                return typeof(decimal);
            }
        }
        public static Type Boolean
        {
            get
            {
                return typeof(bool);
            }
        }
        public static Type Guid
        {
            get
            {
                return typeof(System.Guid);
            }
        }

        /// <summary>
        /// GetProperties returns the public properties, which here are all static, so
        /// GetValue(null, null) reads each Type without an instance. For example, typeof(int)
        /// matches Int and gives true, while typeof(uint) matches nothing and gives false. The
        /// reflection runs again on every call.
        /// </summary>
        internal static bool Supports(Type type)
        {
            return typeof(DataType).GetProperties().Select(x =>x.GetValue(null, null)).Contains(type);
        }
    }
}
