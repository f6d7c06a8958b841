using System.Windows;

namespace WpfApp_flexgridfocus
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}
