/*
 * Declares an empty public class with only a parameterless constructor, which does nothing.
 */
using Microsoft.Windows.Design.Metadata;

namespace C1.WPF.Input.Design
{
    public class ProvideAttributeTable
    {
        public ProvideAttributeTable()
        {
        }


    }

}
