/*
 * Captures a column's name, null settings, type, read pointer and count at construction and hands
 * them to callbacks. Later changes to the column do not show up in an existing instance.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Provides access to the values of a column.
	/// </summary>
	public partial class Values
	{
		internal unsafe Values(ColumnImpl column)
			: this(column.Name, column.AllowNull, column.NullValue, column.Type, (byte*)column.PtrRead, column.Count)
		{
		}

		internal unsafe Values(string name, bool allowNull, object nullValue, Type type, byte* ptr, long count)
		{
			Name = name;
			AllowNull = allowNull;
			NullValue = nullValue;
			Type = type;
			Pointer = ptr;
			this.Count = count;
		}
	}
}
