/*
 * Builds the model and a view model that loads the first rows, sets the view model as the window's
 * data context, then shows the window.
 */
using System.Windows;

namespace FlexGridFirstRow
{
    public partial class App : System.Windows.Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            var window = new MainView();

            MainModel model = new MainModel();

            MainViewModel viewModel = new MainViewModel(model);

            window.DataContext = viewModel;

            window.Show();
        }
    }
}
