/*
 * A tree-node toggle button that shows one of two icons through visual states: "ShowPlusIcon" when
 * the internal ShowLines property is true, and "ShowTriangleIcon" otherwise. The state is set
 * without transitions when the template is applied, and with transitions each time ShowLines
 * changes afterwards.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    public class C1TreeViewExpandButton : ToggleButton
    {
        internal static readonly DependencyProperty ShowLinesProperty = DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewExpandButton), new PropertyMetadata(false, ShowLinesChanged));

        static C1TreeViewExpandButton()
        {
            // By default the button is two-state, so a click alternates between checked and
            // unchecked.
            IsThreeStateProperty.OverrideMetadata(typeof(C1TreeViewExpandButton), new FrameworkPropertyMetadata(false));
            // The button starts collapsed and stays hidden until something sets Visibility.
            VisibilityProperty.OverrideMetadata(typeof(C1TreeViewExpandButton), new FrameworkPropertyMetadata(Visibility.Collapsed));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template has just been applied, so the current icon state is shown at once
            // rather than animated.
            ChangeVisualStateShowIcon(false);
        }

        internal bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        private static void ShowLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            var c = d as C1TreeViewExpandButton; 
            // Later changes animate into the new icon state.
            c.ChangeVisualStateShowIcon(true);
        }

        protected void ChangeVisualStateShowIcon(bool useTransitions)
        {
            if (ShowLines)
            {
                VisualStateHelper.GoToState(this, "ShowPlusIcon", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "ShowTriangleIcon", useTransitions);
            }
        }
    }
}
