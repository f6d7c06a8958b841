using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies overlap direction of the TabItem in <see cref="C1TabPanel" />.
    /// </summary>
    public enum C1TabPanelOverlapDirection
    {
        /// <summary>
        /// Starts at 1, so the default value 0 matches no named member.
        /// </summary>
        Right = 1,
        Left = 2,
        RightLeftFromSelected = 3
    };

    #endregion
}
