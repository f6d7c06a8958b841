/*
 * Constructs Values descriptors that carry a column's name, null settings, element type, raw data
 * pointer and row count.
 */
using System;
using System.Runtime.CompilerServices;
using C1.DataEngine.Metadata;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    public partial class Values
    {
        /// <summary>
        /// Copies the column's current PtrRead and Count into the new instance.
        /// </summary>
        internal unsafe Values(ColumnImpl column)
            : this(column.Name, column.AllowNull, column.NullValue,
            column.Type, column.PtrRead, column.Count)
        { }

        internal unsafe Values(string name, bool allowNull, object nullValue, Type type, byte* ptr, long count)
        {
            Name = name;
            AllowNull = allowNull;
            NullValue = nullValue;
            Type = type;
            Pointer = ptr;
            Count = count;
        }
    }
}
