/*
 * Declares a public class with no fields, whose parameterless constructor only chains to the base
 * object constructor.
 */
namespace C1.WPF.ReportViewer.Design
{
    /// <exclude/>
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
            : base()
        {
        }
    }
}
