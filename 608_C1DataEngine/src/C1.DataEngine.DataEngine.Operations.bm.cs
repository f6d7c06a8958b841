/*
 * Defines an operation over two columns, built from a column description by looking up its first
 * two operation column names in the metadata and passing them to the base class as a pair.
 */
using System;
using C1.DataEngine;
using C1.DataEngine.Metadata;

internal class BinaryArrayOperation : OperationBase
{
	public BinaryArrayOperation(ColumnImpl column1, ColumnImpl column2, string name)
		: base(new ColumnImpl [] {column1, column2}, name)
	{
	}

	public BinaryArrayOperation()
	{
	}

    public static IOperation CreateOperation(ColumnInfo info)
    {
        // The type array lists the same parameter types, in the same order, as the three-argument
        // constructor, and the object array supplies the values in that order.
        return Utils.GetOperation(info, new Type[] { typeof(ColumnImpl), typeof(ColumnImpl), typeof(string) }, 
            new object[] { info.Meta.FindByFullname(info.OperationColumns[0]), info.Meta.FindByFullname(info.OperationColumns[1]), info.FullName });
    }
}
