using System.Windows;
using System.Windows.Controls;

namespace FlexGridSutdy200211004
{
    /// <summary>
    /// SubView.xaml の相互作用ロジック
    /// </summary>
    public partial class SubView : Window
    {
    }
}
