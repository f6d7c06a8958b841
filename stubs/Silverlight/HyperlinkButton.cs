// Stand-in for Silverlight's HyperlinkButton, which WPF lacks: a button shown as a link (here a plain button;
// the navigation members are not called). The XAML namespace of WPF maps to it, as Silverlight's does.
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation", "System.Windows.Controls")]

namespace System.Windows.Controls
{
    /// <summary>A button that shows its content as a link.</summary>
    public class HyperlinkButton : ButtonBase
    {
    }
}
