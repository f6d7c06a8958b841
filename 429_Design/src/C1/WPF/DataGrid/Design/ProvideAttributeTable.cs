/*
 * Declares a public class whose only member is an empty public parameterless constructor.
 */
namespace C1.WPF.DataGrid.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
        {
        }
    }
}
