using System.Windows;

namespace FlexGridFirstRow
{
    public partial class MainView : Window
    {
    }
}
