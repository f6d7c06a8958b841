using Windows.Foundation;
using Windows.UI.Xaml;
#if C1UWP
using C1.Xaml.Flex.Grid;
#else
using Windows.UI.Xaml.Controls;
#endif
namespace C1.Xaml.Document
{
    /// <summary>
    /// Specify the report syntax to render the different elements.
    /// </summary>
    enum FormatSyntax
    {
        /// <summary>
        /// Specify the report syntax to render different elements.
        /// </summary>
        Report
    }
}
