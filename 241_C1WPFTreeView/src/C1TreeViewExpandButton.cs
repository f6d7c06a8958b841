/*
 * A two-state toggle button that is hidden by default, so it appears only where a style, binding
 * or caller sets its visibility.
 */
using System.Windows.Controls.Primitives;
using System.Windows;

namespace C1.WPF.TreeView
{
    public class C1TreeViewExpandButton : ToggleButton
    {
        static C1TreeViewExpandButton()
        {
            IsThreeStateProperty.OverrideMetadata(typeof(C1TreeViewExpandButton), new System.Windows.FrameworkPropertyMetadata(false));
            // Collapsed is only the default value, so any style setter, binding or local value
            // still overrides it.
            VisibilityProperty.OverrideMetadata(typeof(C1TreeViewExpandButton), new FrameworkPropertyMetadata(Visibility.Collapsed));
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
