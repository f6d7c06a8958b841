using System.Windows;
using System.Windows.Controls;

namespace FlexGridSutdy200211004
{
    /// <summary>
    /// MainView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainView : Window
    {
    }
}
