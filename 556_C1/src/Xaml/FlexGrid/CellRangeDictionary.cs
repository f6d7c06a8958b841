/*
 * Keys UI elements by cell range, holding one element per range with plain Dictionary behavior.
 */
using System.Collections.Generic;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Adding a range twice throws, while assigning through the indexer replaces the stored
    /// element.
    /// </summary>
    internal class CellRangeDictionary : Dictionary<CellRange, FrameworkElement>
    {
    }
}
