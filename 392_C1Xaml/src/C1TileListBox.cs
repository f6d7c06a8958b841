using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml
{
    /// <summary>
    /// <para><see cref="C1TileListBox"/> displays a scrollable and zoomable collection of items, 
    /// organizing them in the available space.</para>
    /// </summary>
    [ContentProperty(Name = "Items")]
    public partial class C1TileListBox : C1ListBox
    {
    }
}
