/*
 * Row table view binding whose only addition is a label made from a prefix and the source table's
 * name.
 */
using C1.Data.SchemaObjects;

namespace C1.Data
{
    internal class NamedRowBinding : RowTableView
    {
        internal NamedRowBinding(RowsetBase source, RowsetBase target, TableView view)
        : base(source, target, view) 
      {
            this.SetLabel(Messages.ComplexDefRefName + source.GetTableName());
        }

    }
}
