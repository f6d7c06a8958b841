using System;
using C1.Util.Design;
using System.ComponentModel;
using App.Data;

namespace App.Data
{
    /// <summary>
    /// Bit flags. All (3) equals DataSetNamespaces | StaticNameFields (1 | 2). Display names come
    /// from Messages.AssemblyFlagsTable.
    /// </summary>
    [TypeConverter(typeof(App.Data.Design.DataObjectsAssemblyFlagsTypeConverter))]
    [Flags]
    public enum DataObjectsAssemblyFlags
    {
        None = 0,
        DataSetNamespaces = 1,
        StaticNameFields = 2,
        All = 3,
    }
}

namespace App.Data.Design
{
    internal class DataObjectsAssemblyFlagsTypeConverter : FlagsConverter
    {
        public DataObjectsAssemblyFlagsTypeConverter()
            : base(typeof(DataObjectsAssemblyFlags), Messages.AssemblyFlagsTable)
        {
        }
    }
}
