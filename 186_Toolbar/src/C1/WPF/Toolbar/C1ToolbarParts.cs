// Written from their callers in C1Toolbar.cs and C1ToolbarStrip.cs: no part holds these types, only the members
// that the toolbar and its strips call. The control templates that would draw them stand in no part either.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF.Toolbar
{
    /// <summary>
    /// What a toolbar strip does with the items that do not fit.
    /// </summary>
    public enum ToolbarOverflow
    {
        /// <summary>The items that do not fit are hidden.</summary>
        None,
        /// <summary>The items that do not fit are offered in a menu.</summary>
        Menu,
        /// <summary>The items that do not fit are shown in a drop-down panel.</summary>
        Panel
    }

    /// <summary>
    /// A toolbar control that a strip can click for its overflow menu and size to a state ("Large", "Medium", "Small").
    /// </summary>
    public interface IC1ToolbarControl
    {
        void FireClick();
        void ChangeState(string state);
    }

    /// <summary>
    /// The drop-down that holds a toolbar strip's overflow; popup is its template's drop-down popup.
    /// </summary>
    public class C1ToolbarDropDown : C1DropDown
    {
        internal Popup popup;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            popup = GetTemplateChild("DropDownPopup") as Popup;
        }
    }

    /// <summary>
    /// The tab control of a C1Toolbar, styled by its own type (its template is the tab control's with the help and
    /// collapse buttons): its template's help button raises the toolbar's HelpClick; the toolbar shows or hides the
    /// help and collapse buttons, as it is set when the template is applied and on each change after.
    /// </summary>
    public class C1ToolbarTabControl : C1TabControl
    {
        internal Button _elementHelpButton;
        internal Button _elementCollapseButton;

        internal C1Toolbar Toolbar { get; set; }

        static C1ToolbarTabControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ToolbarTabControl), new FrameworkPropertyMetadata(typeof(C1ToolbarTabControl)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_elementHelpButton != null)
                _elementHelpButton.Click -= OnHelpButtonClick;
            _elementHelpButton = GetTemplateChild("HelpButton") as Button;
            _elementCollapseButton = GetTemplateChild("CollapseButton") as Button;
            if (_elementHelpButton != null)
                _elementHelpButton.Click += OnHelpButtonClick;
            if (_elementHelpButton != null && Toolbar != null)
                _elementHelpButton.Visibility = Toolbar.ShowHelpButton ? Visibility.Visible : Visibility.Collapsed;
            if (_elementCollapseButton != null && Toolbar != null)
                _elementCollapseButton.Visibility = Toolbar.ShowCollapseButton ? Visibility.Visible : Visibility.Collapsed;
        }

        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            Toolbar?.OnHelpClick();
        }
    }

    /// <summary>
    /// A tab of a C1Toolbar; its groups are its content.
    /// </summary>
    public class C1ToolbarTabItem : C1TabItem
    {
        public C1ToolbarTabItem()
        {
            Groups = new ObservableCollection<C1ToolbarGroup>();
            Content = new ItemsControl { ItemsSource = Groups, ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(StackPanel)) { }) };
            ((ItemsControl)Content).ItemsPanel.VisualTree.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
        }

        /// <summary>The groups of controls that the tab shows side by side.</summary>
        public ObservableCollection<C1ToolbarGroup> Groups { get; private set; }
    }

    /// <summary>
    /// A captioned group of toolbar strips and controls, drawn with the toolbar's brushes.
    /// </summary>
    public class C1ToolbarGroup : HeaderedItemsControl
    {
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ToolbarGroup), null);
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1ToolbarGroup), null);
        public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1ToolbarGroup), null);

        public Brush MouseOverBrush { get { return (Brush)GetValue(MouseOverBrushProperty); } set { SetValue(MouseOverBrushProperty, value); } }
        public Brush PressedBrush { get { return (Brush)GetValue(PressedBrushProperty); } set { SetValue(PressedBrushProperty, value); } }
        public Brush FocusBrush { get { return (Brush)GetValue(FocusBrushProperty); } set { SetValue(FocusBrushProperty, value); } }
    }

    /// <summary>
    /// The container of an item in a toolbar strip, laid out along the strip's orientation.
    /// </summary>
    public class C1ToolbarStripItem : ContentControl
    {
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ToolbarStripItem), null);
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1ToolbarStripItem), null);
        public static readonly DependencyProperty FocusBrushProperty = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1ToolbarStripItem), null);
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1ToolbarStripItem), new PropertyMetadata(Orientation.Horizontal));

        public Brush MouseOverBrush { get { return (Brush)GetValue(MouseOverBrushProperty); } set { SetValue(MouseOverBrushProperty, value); } }
        public Brush PressedBrush { get { return (Brush)GetValue(PressedBrushProperty); } set { SetValue(PressedBrushProperty, value); } }
        public Brush FocusBrush { get { return (Brush)GetValue(FocusBrushProperty); } set { SetValue(FocusBrushProperty, value); } }

        /// <summary>The orientation of the strip that holds the item.</summary>
        public Orientation Orientation { get { return (Orientation)GetValue(OrientationProperty); } }

        internal void SetOrientation(Orientation orientation)
        {
            SetValue(OrientationProperty, orientation);
        }

        /// <summary>
        /// The visual state of the strip position ("Alone", "First", "Middle", "Last", "None") that a new item
        /// takes once its template is applied.
        /// </summary>
        internal string InitialState { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (InitialState != null)
                VisualStateManager.GoToState(this, InitialState, false);
        }
    }

    /// <summary>
    /// A toggle button of a toolbar strip; the strip's overflow menu clicks it.
    /// </summary>
    public class C1ToolbarToggleButton : ToggleButton, IC1ToolbarControl
    {
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1ToolbarToggleButton), null);
        public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1ToolbarToggleButton), null);

        public Brush MouseOverBrush { get { return (Brush)GetValue(MouseOverBrushProperty); } set { SetValue(MouseOverBrushProperty, value); } }
        public Brush PressedBrush { get { return (Brush)GetValue(PressedBrushProperty); } set { SetValue(PressedBrushProperty, value); } }

        void IC1ToolbarControl.FireClick()
        {
            OnClick();
        }

        void IC1ToolbarControl.ChangeState(string state)
        {
            InvalidateMeasure();
        }
    }
}
