using C1.WPF.Input.Resources;

namespace C1.WPF.Input
{
    /// <summary>
    /// Provides a mechanism for easily getting the correct resource strings.
    /// It is used in XAML as static resource.
    /// </summary>
    public class InputResources : Resources.Resources
    {
    }
}
