using System;
using System.ComponentModel;
using System.Linq;

namespace Examples
{
    /// <summary>
    /// The report engine's design assembly (387_C1, C1.TalleRen.4.Design): an enum property that names the sorted enum
    /// converter by its assembly, as the report's fields do, lists its values in the property grid's order (None
    /// first, then by name).
    /// </summary>
    public static class ReportEnumOrder
    {
        public enum Border { Solid, None, Dash, Dot }

        private class Holder
        {
            [TypeConverter("C1.TalleRen.Design.SortedEnumConverter, C1.TalleRen.4.Design")]
            public Border Border { get; set; }
        }

        public static void Run(string[] args)
        {
            typeof(C1.TalleRen.Design.SortedEnumConverter).ToString();   // loaded, as a designer loads its design assembly
            TypeConverter tc = TypeDescriptor.GetProperties(typeof(Holder))["Border"].Converter;
            Console.WriteLine("{0}: {1}", tc.GetType().Name, string.Join(", ", tc.GetStandardValues().Cast<object>()));
        }
    }
}
