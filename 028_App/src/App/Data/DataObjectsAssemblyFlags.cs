/*
 * Declares the bit flags for a generated data objects assembly and binds them to a FlagsConverter
 * subclass built from Messages.AssemblyFlagsTable.
 */
using System;
using C1.Util.Design;
using System.ComponentModel;
using C1.Data;

namespace C1.Data
{
    [TypeConverter(typeof(C1.Data.Design.DataObjectsAssemblyFlagsTypeConverter))]
    [Flags]
    public enum DataObjectsAssemblyFlags
    {
        None = 0,
        DataSetNamespaces = 1,
        StaticNameFields = 2,
        /// <summary>
        /// All is DataSetNamespaces | StaticNameFields: 1 + 2 = 3.
        /// </summary>
        All = 3,
    }
}

namespace C1.Data.Design
{
    internal class DataObjectsAssemblyFlagsTypeConverter : FlagsConverter
    {
        public DataObjectsAssemblyFlagsTypeConverter()
            : base(typeof(DataObjectsAssemblyFlags), Messages.AssemblyFlagsTable)
        {
        }
    }
}
