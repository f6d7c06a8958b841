/*
 * Declares an empty public class with only a parameterless constructor and no state.
 */
using System.ComponentModel.Design;

namespace C1.WPF.Toolbar.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
        {
        }
    }
}
