/*
 * A window whose bindings resolve against the view model passed to its constructor.
 */
using System.Windows;

namespace FlexGridFirstRow
{
    public partial class MainView : Window
    {
        public MainView(MainViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
        }
    }
}
