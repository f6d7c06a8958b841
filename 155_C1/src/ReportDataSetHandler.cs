// In no part: ReportDataSetHandler, the handler 019's C1DataBinding.CreateDataHandler gives a data set bound in a
// document whose script language is TalleRen's (the imported reports), beside 015's DataSetHandler for the others.
// It reads the rows as 015's DataSetHandler does and is also the script context of the data set's fields
// (IDBDataHandler: 015's DataSetFieldScriptExpression, 155's NetScriptEngine, 519's ScriptTagEvaluator), where a
// report names a field as its scripts do, with or without brackets ("[Unit Price]"), case ignored (Utils.
// BracketEqual, as 155's TalleRenScriptEngine finds a binding's fields). Written from those callers.
using System.Data;
using C1.FenleVel;
using C1.FenleVel.DataBinding;

internal class ReportDataSetHandler : DataSetHandler, IDBDataHandler
{
    public ReportDataSetHandler(C1DataBinding owner)
        : base(owner)
    {
    }

    /// <summary>The data set the binding reads.</summary>
    public C1.FenleVel.DataBinding.DataSet DataSet
    {
        get { return Owner.ResolvedValue as C1.FenleVel.DataBinding.DataSet; }
    }

    /// <summary>The current row's value of the field named as a report names it: the column whose name equals it,
    /// brackets and case aside; null for a field the table lacks.</summary>
    public object GetFieldValue(string fieldName)
    {
        DataTable table = TableDefinition;
        if (table == null || fieldName == null)
            return null;
        foreach (DataColumn column in table.Columns)
        {
            if (Utils.BracketEqual(column.ColumnName, fieldName))
                return GetValue(column.ColumnName);
        }
        return null;
    }
}
