using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Derives from ToggleButton, allowing for a variety of basic customizations for style and behavior.
    /// </summary>
    public class C1ToggleButton : ToggleButton, IDependencyObject
    {
        /// <summary>Identifies the <see cref="BorderAlignment"/> property.
        /// <para>Default value is <see cref="BorderAlignment.Inner"/>.</para></summary>
        public static readonly DependencyProperty BorderAlignmentProperty = DependencyPropertyEx.Register<C1ToggleButton, BorderAlignment>(nameof(BorderAlignment), BorderAlignment.Inner);

        /// <summary>Identifies the <see cref="MouseOverBrush"/> property.</summary>
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(MouseOverBrush));

        /// <summary>Identifies the <see cref="PressedBrush"/> property.</summary>
        public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(PressedBrush));

        /// <summary>Identifies the <see cref="CheckedBrush"/> property.</summary>
        public static readonly DependencyProperty CheckedBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(CheckedBrush));

        /// <summary>Identifies the <see cref="FocusBrush"/> property.</summary>
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1ToggleButton, Brush>(nameof(FocusBrush));

        /// <summary>Identifies the <see cref="CornerRadius"/> property.</summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyPropertyEx.Register<C1ToggleButton, CornerRadius>(nameof(CornerRadius));

        /// <summary>Identifies the <see cref="CheckedContent"/> property.</summary>
        public static readonly DependencyProperty CheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(CheckedContent), callback: (s, o, n) => s.UpdateContent());

        /// <summary>Identifies the <see cref="UncheckedContent"/> property.</summary>
        public static readonly DependencyProperty UncheckedContentProperty = DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(UncheckedContent), callback: (s, o, n) => s.UpdateContent());

        /// <summary>Identifies the <see cref="IndeterminateContent"/> property.</summary>
        public static readonly DependencyProperty IndeterminateContentProperty = DependencyPropertyEx.Register<C1ToggleButton, object>(nameof(IndeterminateContent), callback: (s, o, n) => s.UpdateContent());

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToggleButton"/> class.
        /// </summary>
        public C1ToggleButton() : base()
        {
            InitializeModel();
        }

        private void InitializeModel()
        {
            // Taps are recognized only from pointer and touch input, not mouse input.
            var h = new C1TapHelper(this, mouseTap: false, pointerTap: true, touchTap: true);
            // This makes the control use the default style keyed on C1ToggleButton rather than the
            // ToggleButton style.
            DefaultStyleKey = typeof(C1ToggleButton);
            // Every tap the helper reports is marked handled in OnTapped.
            h.Tapped += OnTapped;
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // OnChecked and its siblings run only when the state changes, so the content for the
            // initial state is applied here.
            UpdateContent();
        }

        /// <summary>
        /// Gets or sets the inner or outer alignment of the button's border.
        /// </summary>
        public BorderAlignment BorderAlignment
        {
            get { return (BorderAlignment)GetValue(BorderAlignmentProperty); }
            set { SetValue(BorderAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that paints the ToggleButton when the mouse is hovering over it.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that paints the ToggleButton when the user is holding the Left Mouse Button down to click.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that paints the ToggleButton when it's in the expanded (checked) state.
        /// </summary>
        public Brush CheckedBrush
        {
            get { return (Brush)GetValue(CheckedBrushProperty); }
            set { SetValue(CheckedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a brush that paints the ToggleButton when it's focused.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border corner radius of the button.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content to display when the button is checked.
        /// </summary>
        public object CheckedContent
        {
            get { return GetValue(CheckedContentProperty); }
            set { SetValue(CheckedContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content to display when the button is unchecked.
        /// </summary>
        public object UncheckedContent
        {
            get { return GetValue(UncheckedContentProperty); }
            set { SetValue(UncheckedContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content to display when the button is in the indeterminate state.
        /// </summary>
        public object IndeterminateContent
        {
            get { return GetValue(IndeterminateContentProperty); }
            set { SetValue(IndeterminateContentProperty, value); }
        }

        /// <summary>
        /// The base call runs first so the Checked event is raised, and then the content follows
        /// the new state.
        /// </summary>
        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            UpdateContent();
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            UpdateContent();
        }

        protected override void OnIndeterminate(RoutedEventArgs e)
        {
            base.OnIndeterminate(e);
            UpdateContent();
        }

        private void OnTapped(object sender, C1TappedEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The content properties' change callbacks also run this method. Content is replaced only
        /// when the content for the current state is non-null; otherwise the previous Content
        /// stays. For example, if only CheckedContent is set, unchecking keeps showing it.
        /// </summary>
        private void UpdateContent()
        {
            // A null IsChecked is the indeterminate state.
            if (IsChecked == null)
            {
                if (IndeterminateContent != null)
                {
                    Content = IndeterminateContent;
                }
            }
            else if (IsChecked.Value)
            {
                if (CheckedContent != null)
                {
                    Content = CheckedContent;
                }
            }
            else
            {
                if (UncheckedContent != null)
                {
                    Content = UncheckedContent;
                }
            }
        }
    }
}
