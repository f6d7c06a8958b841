using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using C1.WPF.Core;
namespace C1.WPF.Grid
{
    /// <summary>
    /// Animation used by FlexGrid to indicate value changes.
    /// </summary>
    public class GridUpdateAnimation : C1Animation
    {
        /// <summary>
        /// Explicit public parameterless constructor lets XAML and other callers create the
        /// animation by type.
        /// </summary>
        public GridUpdateAnimation()
        {
        }
    }
}
