/*
 * Configures the class-name list editor with DataSetExtender, handing that type to the base
 * constructor.
 */
namespace C1.C1DataExtender.SchemaExtender.Design
{
  public class SchemaExtenderNamesEditor : ClassNameListEditor
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public SchemaExtenderNamesEditor()
      : base(typeof(C1.C1DataExtender.SchemaExtender.DataSetExtender))
    {
    }
  }
}
