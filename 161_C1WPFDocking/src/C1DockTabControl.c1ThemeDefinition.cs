/*
 * Points the default style key at C1DockTabControl, so WPF looks up that type's themed style.
 */
using System.Windows;

namespace C1.WPF.Docking
{
	public partial class C1DockTabControl
	{
        #region DefaultStyleKey
        static C1DockTabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockTabControl), new FrameworkPropertyMetadata(typeof(C1DockTabControl)));
        }
        #endregion
    }
}
