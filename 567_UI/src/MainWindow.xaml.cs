/*
 * Opens the main window with a new view model as its data context.
 */
using System.Runtime.Versioning;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // The view model is assigned before InitializeComponent, so it is already in place
            // while the window's content is built.
            DataContext = new MainWindowViewModel();
            
            InitializeComponent();
        }
    }
}
