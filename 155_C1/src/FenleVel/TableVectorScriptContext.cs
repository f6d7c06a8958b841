// In no part: a table's row or column as a script context (the XLS exporter takes a row's and a column's style
// and borders in it, as it does a user cell group's): its document is its table's, its data binding that of the
// innermost bound group of its rows or columns holding it, else its table's (as UserCellGroup's); it has no page,
// hyperlink or link target of its own.
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    public abstract partial class TableVector : IScriptContext
    {
        C1PrintDocument IScriptContext.Document => Table != null ? Table.Document : null;

        C1Page IScriptContext.Page => null;

        C1Hyperlink IScriptContext.Hyperlink => null;

        C1LinkTarget IScriptContext.LinkTarget => null;

        C1DataBinding IScriptContext.GetActiveDataBinding()
        {
            C1DataBinding binding = Owner != null && Owner.Groups != null ? Owner.Groups.GetDataBinding(Ordinal) : null;
            return binding ?? (Table != null ? Table.GetActiveDataBinding() : null);
        }
    }
}
