/*
 * Declares list-change notification flags and binds them to a FlagsConverter subclass built from
 * Messages.ListChangedFlagsTable.
 */
using System;
using C1.Util.Design;
using System.ComponentModel;
using C1.Data;

namespace C1.Data
{
    [TypeConverter(typeof(C1.Data.Design.ListChangedFlagsTypeConverter))]
    [Flags]
    public enum ListChangedFlags
    {
        None = 0,
        SuppressInEditMode = 1,
        NotifyEndEdit = 2,
        NotifyAddNewTwice = 4,
        /// <summary>
        /// AdoNet sets all three single flags: 1 + 2 + 4 = 7.
        /// </summary>
        AdoNet = 7,
    }
}

namespace C1.Data.Design
{
    internal class ListChangedFlagsTypeConverter : FlagsConverter
    {
        public ListChangedFlagsTypeConverter()
            : base(typeof(ListChangedFlags), Messages.ListChangedFlagsTable)
        {
        }
    }
}
