/*
 * An auto-complete text box whose only addition is a settable reference to the grid column it is
 * associated with.
 */
using System.Windows.Controls;
using System.Windows;
using C1.WPF.Input;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Grid
{
    internal class FilterEntry : C1AutoCompleteTextBox
    {
        public FilterEntry() { }

        public GridColumn Column { get; set; }
    }
}
