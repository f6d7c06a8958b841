/*
 * Builds a binary operation over two columns that keeps a DateDiffUnit in m and reports DateTime
 * as its display type. CreateOperation finds both operand columns by full name and builds the
 * operation through Utils.GetOperation with DateDiffUnit.c; the static constructor assigns n once.
 */
using System;
using C1.DataEngine.Metadata;
using C1.DataEngine;

internal partial class DateDifferenceOperation : BinaryArrayOperation
{
    public DateDifferenceOperation(ColumnImpl left, ColumnImpl right, DateDiffUnit unit, string name) : base(left, right, name)
    {
        this.m = unit;
    }

    public DateDifferenceOperation(DateDiffUnit unit)
    {
        this.m = unit;
    }

    public override Type GetResultDisplayType()
    {
        return typeof(DateTime);
    }

    public static IOperation CreateOperation(ColumnInfo info)
    {
        return Utils.GetOperation(info, new Type[] { typeof(ColumnImpl), typeof(ColumnImpl), typeof(DateDiffUnit), typeof(string) }, new object[] { info.Meta.FindByFullname(info.OperationColumns[0]), info.Meta.FindByFullname(info.OperationColumns[1]), DateDiffUnit.c, info.FullName });
    }

    static DateDifferenceOperation()
    {
        n = new long[] { 0, 0, 864000000000, 36000000000, 600000000, 10000000, 10000 };
    }
}
