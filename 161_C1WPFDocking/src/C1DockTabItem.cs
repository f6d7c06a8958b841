// Written from its callers (C1DockTabControl makes it the container of its items; C1DockSettings saves and loads it;
// DisableConverter, DisableHideConverter and the drag start read CanUserFloat; the sliding events hand it on): no part
// declares it.
using System.Windows;
using C1.WPF.TabControl;

namespace C1.WPF.Docking
{
    /// <summary>
    /// A tab of a <see cref="C1DockTabControl"/>. A group of this one tab floats only if the tab allows it.
    /// </summary>
    public class C1DockTabItem : C1TabItem
    {
        static C1DockTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DockTabItem), new FrameworkPropertyMetadata(typeof(C1DockTabItem)));
        }

        /// <summary>
        /// Identifies the <see cref="CanUserFloat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserFloatProperty =
            DependencyProperty.Register("CanUserFloat", typeof(bool), typeof(C1DockTabItem), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets whether the user may float the tab when it is the only one of its tab control.
        /// </summary>
        public bool CanUserFloat
        {
            get { return (bool)GetValue(CanUserFloatProperty); }
            set { SetValue(CanUserFloatProperty, value); }
        }
    }
}
