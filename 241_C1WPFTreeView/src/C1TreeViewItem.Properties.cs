using C1.WPF.Core;
using System.Windows;
using System.Windows.Media;

namespace C1.WPF.TreeView
{
    public partial class C1TreeViewItem
    {
        /// <summary>
        /// Identifies the IsChecked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, bool?>("IsChecked", false, null, (c, o, n) => c.OnIsCheckedChanged(), false);

        /// <summary>
        /// Identifies the ShowCheckBox dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, bool>("ShowCheckBox", false, null, (c, o, n) => c.OnShowCheckBoxChanged(), false);

        /// <summary>
        /// Identifies the TextAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, TextAlignment>("TextAlignment", TextAlignment.Left, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the TextDecorations dependency property.
        /// </summary>
        public static readonly DependencyProperty TextDecorationsProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, TextDecorationCollection>("TextDecorations", null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the TextWrapping dependency property.
        /// </summary>
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, TextWrapping>("TextWrapping", TextWrapping.WrapWithOverflow, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the IsSelected dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, bool>("IsSelected", false, null, (c, o, n) => c.OnIsSelectedChanged(), false);

        /// <summary>
        /// Identifies the IsExpanded dependency property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, bool>("IsExpanded", false, null, (c, o, n) => c.OnIsExpandedChanged(o, n), false);

        /// <summary>
        /// Identifies the EditTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty EditTemplateProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, DataTemplate>("EditTemplate", null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the LineThickness dependency property.
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, double>("LineThickness", 0d, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the LineStroke dependency property.
        /// </summary>
        public static readonly DependencyProperty LineStrokeProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, Brush>("LineStroke", new SolidColorBrush(Colors.Black), null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the LineDashArray dependency property.
        /// </summary>
        public static readonly DependencyProperty LineDashArrayProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, DoubleCollection>("LineDashArray", null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, Brush>("MouseOverBrush", null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Identifies the SelectedBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyPropertyEx.Register<C1TreeViewItem, Brush>("SelectedBackground", null, null, (c, o, n) => { }, false);

        /// <summary>
        /// Gets or sets the value indicates the IsChecked property of the item.
        /// </summary>
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        private void OnIsCheckedChanged()
        {
            HandleIsCheckedPropertyChanged();
        }

        /// <summary>
        /// Gets or sets the value indicates the ShowCheckBox property of the item.
        /// </summary>
        public bool ShowCheckBox
        {
            get { return (bool)GetValue(ShowCheckBoxProperty); }
            set { SetValue(ShowCheckBoxProperty, value); }
        }
        private void OnShowCheckBoxChanged()
        {
            UpdateCheckBoxState(true);
        }

        /// <summary>
        /// Gets or sets the degree to which the horizontal alignment of the content is adjusted inside the tree view item.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ability to add text effects such as underlines to text.
        /// </summary>
        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates how the item truncates overflowed content that requires wrapping.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value indicates the IsSelected property of the item.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        private void OnIsSelectedChanged()
        {
            // IsChecked mirrors selection: selecting checks the item, and deselecting unchecks it,
            // overwriting an indeterminate value.
            IsChecked = IsSelected;
            // Called directly because setting IsChecked to its current value raises no change
            // callback.
            this.HandleIsCheckedPropertyChanged();
            
            // Passes ctrl as false to the tree view's selection handling.
            this.HandleIsSelectedPropertyChanged(false);
            // Also runs before the template is applied, when the handler above does nothing.
            ChangeVisualStateSelection(true);
        }

        /// <summary>
        /// Gets or sets the value indicates the IsExpanded property of the item.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
        private void OnIsExpandedChanged(bool oldValue, bool newValue)
        {
            // The obsolete event fires first with both values, then the expand handling, then the
            // visual state with transitions.
            if (IsExpandedChanged != null)
            {
                IsExpandedChanged(this, new PropertyChangedEventArgs<bool>() { OldValue = oldValue, NewValue = newValue });
            }
            HandleIsExpandedPropertyChanged();
            ChangeVisualStateExpandedStates(true);
        }

        /// <summary>
        /// Gets or sets the edit template.
        /// </summary>
        public DataTemplate EditTemplate
        {
            get { return (DataTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the line in pixels.
        /// </summary>
        public double LineThickness
        {
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Stroke of the line.
        /// </summary>
        public Brush LineStroke
        {
            get { return (Brush)GetValue(LineStrokeProperty); }
            set { SetValue(LineStrokeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DashArray for the line.
        /// </summary>
        public DoubleCollection LineDashArray
        {
            get { return (DoubleCollection)GetValue(LineDashArrayProperty); }
            set { SetValue(LineDashArrayProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the brush used when the mouse is over the item.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used as tree view selected background.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
    }
}
