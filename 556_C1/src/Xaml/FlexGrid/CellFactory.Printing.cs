// CellFactory's Tb_Loaded, which it hooks on right-aligned text while the grid prints, stands in no part; written from
// its callers: once the text block is loaded it is aligned right, as the factory does at once when not printing.
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.FlexGrid
{
    public partial class CellFactory
    {
        void Tb_Loaded(object sender, RoutedEventArgs e)
        {
            var tb = (TextBlock)sender;
            tb.Loaded -= Tb_Loaded;
            tb.HorizontalAlignment = HorizontalAlignment.Right;
        }
    }
}
