using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    /// <summary>
    /// Expand button for a tree view node.
    /// </summary>
    public class C1TreeViewExpandButton : ToggleButton
    {
        /// <summary>
        /// The default is false, so a new button starts with the triangle icon state once its
        /// template is applied.
        /// </summary>
        internal static readonly DependencyProperty ShowLinesProperty = DependencyProperty.Register("ShowLines", typeof(bool), typeof(C1TreeViewExpandButton), new PropertyMetadata(false, ShowLinesChanged));

        /// <summary>
        /// Initializes a new instance of the C1TreeViewExpandButton class.
        /// </summary>
        public C1TreeViewExpandButton()
        {
            // The button toggles between two states only.
            this.IsThreeState = false;
            // Hide the control
            this.Visibility = Visibility.Collapsed;
        }

        internal bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// A change after loading switches the icon with transitions, while OnApplyTemplate snaps
        /// to the state without them.
        /// </summary>
        private static void ShowLinesChanged(
                DependencyObject d,
                DependencyPropertyChangedEventArgs args)
        {
            var element = d as C1TreeViewExpandButton;
            element.ChangeVisualStateShowIcon(true);
        }

        /// <summary>
        /// Builds the visual tree for the expander button when a new template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template is applied before any visual state is set, because the states live in
            // the template. Both states are set here so the new template matches the current
            // ShowLines and IsChecked values.
            this.ChangeVisualStateShowIcon(false);
            this.ChangeCheckState(false);
        }

        /// <summary>
        /// Toggles the button and updates its checked visual state.
        /// </summary>
        protected override void OnToggle()
        {
            // The state is updated after the base toggle, so that IsChecked already holds the new
            // value.
            base.OnToggle();
            this.ChangeCheckState(false);
        }

        /// <summary>
        /// Goes from Checked to CheckedPointOver and vice versa.
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false to
        /// snap directly to the new visual state.
        /// </param>
        internal void ChangeCheckState(bool useTransitions)
        {
            // IsChecked.Value assumes a non-null IsChecked. IsThreeState is false from the
            // constructor, but setting IsChecked to null directly would make this throw.
            VisualStateManager.GoToState(this, this.IsChecked.Value ? "Checked" : "CheckedPointOver", useTransitions);
        }

        /// <summary>
        /// Goes from ShowTriangleIcon to ShowPlusIcon and vice versa.
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false to
        /// snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateShowIcon(bool useTransitions)
        {
            if (this.ShowLines)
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
