/*
 * Configures the class-name list editor with System.Data.DataSet, handing that type to the base
 * constructor.
 */
using System.Data;

namespace C1.C1DataExtender.SchemaExtender.Design
{
  public class TypedDataSetNamesEditor : ClassNameListEditor
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public TypedDataSetNamesEditor()
      : base(typeof(DataSet))
    {
    }
  }
}
