// Written from its callers (the column header's sort button, the group row's expand button): a toggle button that
// shows CheckedContent or UncheckedContent after its state, in the manner of the WPF core's C1ToggleButton (404_C1).
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.UWP.Grid
{
    /// <summary>
    /// A toggle button whose content follows its checked state.
    /// </summary>
    public class C1ToggleButton : ToggleButton
    {
        /// <summary>Identifies the <see cref="CheckedContent"/> property.</summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyProperty.Register(nameof(CheckedContent), typeof(object), typeof(C1ToggleButton), new PropertyMetadata(null, OnContentChanged));

        /// <summary>Identifies the <see cref="UncheckedContent"/> property.</summary>
        public static readonly DependencyProperty UncheckedContentProperty = DependencyProperty.Register(nameof(UncheckedContent), typeof(object), typeof(C1ToggleButton), new PropertyMetadata(null, OnContentChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToggleButton"/> class.
        /// </summary>
        public C1ToggleButton()
        {
            Checked += (s, e) => UpdateContent();
            Unchecked += (s, e) => UpdateContent();
        }

        /// <summary>Gets or sets the content shown when the button is checked.</summary>
        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>Gets or sets the content shown when the button is unchecked.</summary>
        public object UncheckedContent
        {
            get { return GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1ToggleButton)d).UpdateContent();
        }

        // The content for the current state replaces the old one only when it is set; a null IsChecked keeps it.
        private void UpdateContent()
        {
            if (IsChecked == true && CheckedContent != null)
                Content = CheckedContent;
            else if (IsChecked == false && UncheckedContent != null)
                Content = UncheckedContent;
        }
    }
}
