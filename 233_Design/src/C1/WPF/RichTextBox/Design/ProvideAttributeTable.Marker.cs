/*
 * Declares an empty public class with no members in the design namespace.
 */
using System.Windows;
using C1.WPF.RichTextBox;

namespace C1.WPF.RichTextBox.Design
{
    public class ProvideAttributeTable
    {
    }
}
