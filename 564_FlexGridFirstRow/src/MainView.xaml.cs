using System.Windows;
using System.Windows.Controls;

namespace FlexGridFirstRow;

public partial class MainView : System.Windows.Window
{
}
