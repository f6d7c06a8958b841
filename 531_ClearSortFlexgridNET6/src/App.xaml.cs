using System.Windows;

namespace ClearSortFlexgridNET6
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
