/*
 * Lists the supported CLR types as static properties; Supports reflects over the class's public
 * properties and checks whether the given type is among their values.
 */
using System;
using Sys = System;
using System.Linq;

namespace C1.DataEngine
{
    static class DataType
    {
        public static Sys.Type Int { get { return typeof(int); } }
        public static Sys.Type Long { get { return typeof(long); } }
        public static Sys.Type Short { get { return typeof(short); } }
        public static Sys.Type Double { get { return typeof(double); } }
        public static Sys.Type Float { get { return typeof(float); } }

        internal static bool Supports(Sys.Type type)
        {
            return typeof(DataType).GetProperties().Select(x => x.GetValue(null, null)).Contains(type);
        }
    }
}
