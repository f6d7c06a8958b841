// The WPF form of 528_C1XamlExtended's C1ColorButton (WinRT XAML, a content control raising Tap), written from its
// callers in C1BasicColorPickerPart: a button of one palette colour that the part creates for each cell, selects with
// the keyboard (IsSelected, Location: its column and row) and picks the colour of on Click.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.ColorPicker
{
    /// <summary>
    /// A button showing one colour of a <see cref="C1BasicColorPickerPart"/>.
    /// </summary>
    [TemplateVisualState(GroupName = "CommonStates", Name = "Selected")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    public class C1ColorButton : Button
    {
        static C1ColorButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ColorButton), new FrameworkPropertyMetadata(typeof(C1ColorButton)));
        }

        /// <summary>
        /// Identifies the <see cref="Color"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(C1ColorButton), new PropertyMetadata(Colors.Transparent));

        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1ColorButton),
                new PropertyMetadata(false, (d, e) => ((C1ColorButton)d).UpdateState(true)));

        /// <summary>
        /// Gets or sets the colour the button shows and picks.
        /// </summary>
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the button is the keyboard selection of its part.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The button's column (X) and row (Y) in its part.
        /// </summary>
        internal Point Location { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            UpdateState(false);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateState(true);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateState(true);
        }

        // a selected or hovered button is raised above its neighbours, so its outline is not covered
        void UpdateState(bool useTransitions)
        {
            Panel.SetZIndex(this, IsSelected || IsMouseOver ? 1 : 0);
            var state = !IsEnabled ? "Disabled" : IsSelected ? "Selected" : IsMouseOver ? "MouseOver" : "Normal";
            VisualStateManager.GoToState(this, state, useTransitions);
        }
    }
}
