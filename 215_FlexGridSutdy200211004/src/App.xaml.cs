using System.Windows;

namespace FlexGridSutdy200211004
{
    public partial class App : Application
    {
    }
}
