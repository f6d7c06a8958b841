/*
 * Startup builds the model, wraps it in the view model, hands that to the window and shows it.
 */
using System.Windows;

namespace FlexGridFirstRow
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            MainModel model = new();
            MainViewModel vm = new MainViewModel(model);
            MainView v = new MainView(vm);
            v.Show();
            base.OnStartup(e);
        }
    }
}
