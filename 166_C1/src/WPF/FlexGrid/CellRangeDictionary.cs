/*
 * Maps each CellRange key to at most one FrameworkElement, using plain Dictionary behavior.
 */
namespace C1.WPF.FlexGrid
{
    using System.Collections.Generic;
    using System.Windows;

    internal class CellRangeDictionary : Dictionary<CellRange, FrameworkElement>
    {
        public CellRangeDictionary()
        {
        }
    }
}
