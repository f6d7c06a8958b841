/*
 * Provides a templated control made of a text box and an open button. Pressing the button builds a
 * modal Window on demand, titled with Label, showing the Editor object as its content and merging
 * resources from the enclosing property grid or window. Text and the template's text box are kept
 * in step both ways: Text changes are pushed into the box once the template is applied, and edits
 * in the box are written back to Text and raised again as TextChanged. OnApplyTemplate sets the
 * IsUIInitialized flag, fetches the parts and wires them in InitializeUI, and that flag gates the
 * change handlers until Dispose clears it. The dialog is discarded when it closes, so each open
 * builds a fresh one.
 */
using C1.WPF.Core;
using C1.WPF.Input;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents an advanced property grid editor.
    /// </summary>
    [C1.CodeGeneration.C1TemplatePart(Name = "Text", Type = typeof(C1TextBox))]
    [C1.CodeGeneration.C1TemplatePart(Name = "OpenButton", Type = typeof(Button))]
    [TemplatePart(Name = "Text", Type = typeof(C1TextBox))]
    [TemplatePart(Name = "OpenButton", Type = typeof(Button))]
    [StyleTypedProperty(Property = "WindowStyle", StyleTargetType = typeof(Window))]
    [StyleTypedProperty(Property = "OpenButtonStyle", StyleTargetType = typeof(Button))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [C1.CodeGeneration.C1Control(GenerateCommonApi = true)]
    public class AdvancedEditor : C1.WPF.Core.C1View, System.ComponentModel.IComponent, IDisposable
    {
        #region ** UI Controls

        /// <summary>
        /// Dialog built by CreateWindow on an open and reset to null in OnWindowClosed; while it is
        /// null, changes to Editor and WindowStyle are only held by their properties and are
        /// applied when the next dialog is built.
        /// </summary>
        private Window _elementWindow;
        /// <summary>
        /// Template parts fetched in OnApplyTemplate; they stay null until the template is applied,
        /// which is why OnTextChanged checks IsUIInitialized before using the text box.
        /// </summary>
        private C1TextBox _elementText;
        private Button _elementOpenButton;

        #endregion

        #region ** fields

        [C1.CodeGeneration.C1DependencyProperty]
        private string _label;
        [C1.CodeGeneration.C1DependencyProperty]
        private TextAlignment _textAlignment = TextAlignment.Left;
        [C1.CodeGeneration.C1DependencyProperty]
        private object _editor;
        [C1.CodeGeneration.C1DependencyProperty]
        private string _placeholder;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _windowStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _openButtonStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private C1IconTemplate _openIconTemplate;
        [C1.CodeGeneration.C1DependencyProperty]
        private Style _openIconStyle;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _mouseOverBorderBrush;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _mouseOverBrush;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _pressedBrush;
        [C1.CodeGeneration.C1DependencyProperty]
        private Brush _focusBrush;
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _isReadOnly;
        [C1.CodeGeneration.C1DependencyProperty]
        private bool _showOpenButton = true;
        [C1.CodeGeneration.C1DependencyProperty]
        private string _text;

        /// <summary>
        /// Registered in the static constructor; the property accessors below read and write these,
        /// with defaults such as Left alignment and a visible open button matching the field
        /// initializers above.
        /// </summary>
        public static readonly DependencyProperty LabelProperty;
        public static readonly DependencyProperty TextAlignmentProperty;
        public static readonly DependencyProperty EditorProperty;
        public static readonly DependencyProperty PlaceholderProperty;
        public static readonly DependencyProperty WindowStyleProperty;
        public static readonly DependencyProperty OpenButtonStyleProperty;
        public static readonly DependencyProperty OpenIconTemplateProperty;
        public static readonly DependencyProperty OpenIconStyleProperty;
        public static readonly DependencyProperty MouseOverBorderBrushProperty;
        public static readonly DependencyProperty MouseOverBrushProperty;
        public static readonly DependencyProperty PressedBrushProperty;
        public static readonly DependencyProperty FocusBrushProperty;
        public static readonly DependencyProperty IsReadOnlyProperty;
        public static readonly DependencyProperty ShowOpenButtonProperty;
        public static readonly DependencyProperty TextProperty;

        #endregion

        #region ** public

        /// <summary>
        /// Gets or sets label text.
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the text box and label should align the content inside box and label bounds.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the control to be displayed in the dialog shown by this.
        /// </summary>
        public object Editor
        {
            get
            {
                return (object)GetValue(EditorProperty);
            }
            set
            {
                SetValue(EditorProperty, value);
            }
        }

        /// <summary>
        /// Runs from the Editor change callback and from CreateWindow; with no dialog open, the new
        /// value is just held by the property and becomes the content of the next dialog built.
        /// </summary>
        private void OnEditorChanged()
        {
            if (_elementWindow != null)
                _elementWindow.Content = Editor;
        }

        /// <summary>
        /// Gets or sets text displayed in this when empty.
        /// </summary>
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Style"/> to be applied on the dialog shown.
        /// </summary>
        public Style WindowStyle
        {
            get { return (Style)GetValue(WindowStyleProperty); }
            set { SetValue(WindowStyleProperty, value); }
        }

        /// <summary>
        /// Called from the WindowStyle change callback and once from CreateWindow, so a style set
        /// while no dialog exists still reaches the next dialog.
        /// </summary>
        private void OnWindowStyleChanged()
        {
            if (IsUIInitialized && _elementWindow != null)
                _elementWindow.Style = WindowStyle;
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Style"/> of the button to open dialog.
        /// </summary>
        public Style OpenButtonStyle
        {
            get { return (Style)GetValue(OpenButtonStyleProperty); }
            set { SetValue(OpenButtonStyleProperty, value); }
        }

        private void OnOpenButtonStyleChanged()
        {
            if (IsUIInitialized)
            {
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1IconTemplate"/> to use for the icon displayed in the open button.
        /// </summary>
        public C1IconTemplate OpenIconTemplate
        {
            get { return (C1IconTemplate)GetValue(OpenIconTemplateProperty); }
            set { SetValue(OpenIconTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Style"/> to apply to the icon visual element.
        /// </summary>
        public Style OpenIconStyle
        {
            get { return (Style)GetValue(OpenIconStyleProperty); }
            set { SetValue(OpenIconStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.Brush"/> to apply when the mouse enters the control.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.Brush"/> to apply when the mouse enters the control.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.Brush"/> to apply when the control is pressed.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Windows.Media.Brush"/> that indicates focus.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content can be typed in the control.
        /// </summary>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the open button or not.
        /// </summary>
        public bool ShowOpenButton
        {
            get { return (bool)GetValue(ShowOpenButtonProperty); }
            set { SetValue(ShowOpenButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets text in the control.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Until the template is applied the text box does not exist, and InitializeUI copies Text
        /// into it at that point. When an edit in the box sets Text, this runs again and assigns
        /// the box the value it already holds.
        /// </summary>
        private void OnTextChanged()
        {
            if (IsUIInitialized)
                _elementText.Text = Text;
        }

        #endregion

        #region ** public events
        /// <summary>
        /// Occurs when the content changes.
        /// </summary>
        public event EventHandler TextChanged;
        /// <summary>
        /// Occurs after the dialog is opened.
        /// </summary>
        public event EventHandler WindowOpened;
#endregion

        #region ** methods

        /// <summary>
        /// Builds and configures the dialog only when none exists; an existing one is reused as is.
        /// Resources are merged before the style and content are set, and SizeToContent lets the
        /// dialog fit the editor, capped at 800 by 600.
        /// </summary>
        private void CreateWindow(Window owner, C1PropertyGrid parent)
        {
            if (_elementWindow == null) 
            {
                _elementWindow = new Window();
                // The owner window is passed as the parentWindow argument and the grid as owner,
                // so the grid's resources are tried first and the window's are the fallback.
                PropagatePropsToDialog(_elementWindow, owner, parent);
                _elementWindow.Owner = owner;
                _elementWindow.Title = Label;
                OnWindowStyleChanged();
                OnEditorChanged();
                _elementWindow.ResizeMode = ResizeMode.NoResize;
                _elementWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                _elementWindow.Foreground = Foreground;
                _elementWindow.Closed += OnWindowClosed;
                _elementWindow.SizeToContent = SizeToContent.WidthAndHeight;
                _elementWindow.MaxWidth = 800;
                _elementWindow.MaxHeight = 600;

                OnWindowCreated(_elementWindow);
            }
        }

        private void PropagatePropsToDialog(Window wnd, FrameworkElement parentWindow, FrameworkElement owner)
        {
            ResourceDictionary r = owner?.Resources;
            // Falls back to the window's resources when the grid is null or its dictionary has no
            // keys and no merged dictionaries; for example, a grid with empty Resources uses the
            // window's. Only one dictionary is merged, and when both are null nothing is added.
            if (r == null || (r.MergedDictionaries.Count == 0 && r.Keys.Count == 0))
                r = parentWindow?.Resources;
            if(r!=null)
                wnd.Resources.MergedDictionaries.Add(r);
        }

        /// <summary>
        /// Hook for derived classes, called once for each newly built dialog after all the settings
        /// above and before ShowDialog; the base does nothing.
        /// </summary>
        protected virtual void OnWindowCreated(Window win)
        {
            
        }

        /// <summary>
        /// Unhooks itself and clears Content so the Editor object is released from the closed
        /// dialog and can become the content of the next one; nulling the field makes the next open
        /// build a new window.
        /// </summary>
        private void OnWindowClosed(object sender, EventArgs e)
        {
            if (_elementWindow != null)
            {
                _elementWindow.Closed -= OnWindowClosed;
                _elementWindow.Content = null;
                _elementWindow = null;
            }
        }

        /// <summary>
        /// Looks up the nearest enclosing property grid and window; either may be null, which
        /// CreateWindow and PropagatePropsToDialog accept. WindowOpened is raised before
        /// ShowDialog, which blocks until the dialog is closed.
        /// </summary>
        protected virtual void OnOpenButtonClick(object sender, RoutedEventArgs e)
        {
            var parent = ViewEx.GetParents(this, true, false).OfType<C1PropertyGrid>().FirstOrDefault();
            var parentWindow = ViewEx.GetParents(this, true, false).OfType<Window>().FirstOrDefault();
            CreateWindow(parentWindow, parent);
            WindowOpened?.Invoke(this, new EventArgs());
            _elementWindow.ShowDialog();
        }

        /// <summary>
        /// Forwards focus to the inner text box when it exists, without calling the base handler.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            _elementText?.Focus();
        }

        /// <summary>
        /// Tab and Shift+Tab move focus to the next or previous element unless another handler took
        /// the key or tab navigation is set to None; Handled becomes true only when MoveFocus
        /// succeeds, so a failed move leaves the key for others.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.Key == Key.Tab && KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.None)
            {
                if (KeyboardEx.IsShiftPressed(e))
                    e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                else
                    e.Handled = MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        #endregion

        #region ** constructor

        /// <summary>
        /// Registers each dependency property with the defaults of the fields above; only Editor,
        /// WindowStyle, OpenButtonStyle and Text have callbacks that call a method, while
        /// IsReadOnly, ShowOpenButton and OpenButtonStyle reach the parts through bindings made in
        /// InitializeUI. The default style key makes the theme style for AdvancedEditor apply.
        /// </summary>
        static AdvancedEditor()
        {
            LabelProperty = DependencyPropertyEx.Register<AdvancedEditor, string>("Label", null, null, (c, o, n) => { }, null, false);
            TextAlignmentProperty = DependencyPropertyEx.Register<AdvancedEditor, TextAlignment>("TextAlignment", TextAlignment.Left, null, (c, o, n) => { }, null, false);
            EditorProperty = DependencyPropertyEx.Register<AdvancedEditor, object>("Editor", null, null, (c, o, n) => c.OnEditorChanged(), null, false);
            PlaceholderProperty = DependencyPropertyEx.Register<AdvancedEditor, string>("Placeholder", null, null, (c, o, n) => { }, null, false);
            WindowStyleProperty = DependencyPropertyEx.Register<AdvancedEditor, Style>("WindowStyle", null, null, (c, o, n) => c.OnWindowStyleChanged(), null, false);
            OpenButtonStyleProperty = DependencyPropertyEx.Register<AdvancedEditor, Style>("OpenButtonStyle", null, null, (c, o, n) => c.OnOpenButtonStyleChanged(), null, false);
            OpenIconTemplateProperty = DependencyPropertyEx.Register<AdvancedEditor, C1IconTemplate>("OpenIconTemplate", null, null, (c, o, n) => { }, null, false);
            OpenIconStyleProperty = DependencyPropertyEx.Register<AdvancedEditor, Style>("OpenIconStyle", null, null, (c, o, n) => { }, null, false);
            MouseOverBorderBrushProperty = DependencyPropertyEx.Register<AdvancedEditor, Brush>("MouseOverBorderBrush", null, null, (c, o, n) => { }, null, false);
            MouseOverBrushProperty = DependencyPropertyEx.Register<AdvancedEditor, Brush>("MouseOverBrush", null, null, (c, o, n) => { }, null, false);
            PressedBrushProperty = DependencyPropertyEx.Register<AdvancedEditor, Brush>("PressedBrush", null, null, (c, o, n) => { }, null, false);
            FocusBrushProperty = DependencyPropertyEx.Register<AdvancedEditor, Brush>("FocusBrush", null, null, (c, o, n) => { }, null, false);
            IsReadOnlyProperty = DependencyPropertyEx.Register<AdvancedEditor, bool>("IsReadOnly", false, null, (c, o, n) => { }, null, false);
            ShowOpenButtonProperty = DependencyPropertyEx.Register<AdvancedEditor, bool>("ShowOpenButton", true, null, (c, o, n) => { }, null, false);
            TextProperty = DependencyPropertyEx.Register<AdvancedEditor, string>("Text", null, null, (c, o, n) => c.OnTextChanged(), null, false);
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AdvancedEditor), new FrameworkPropertyMetadata(typeof(AdvancedEditor)));
        }

        /// <summary>
        /// Each enabled, mouse or focus change recomputes the visual state. GotFocus and LostFocus
        /// are bubbling routed events, so focus moving into the inner text box raises them here
        /// too; IsFocused is updated before the state change because ChangeVisualStateCommon reads
        /// it.
        /// </summary>
        public AdvancedEditor()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(AdvancedEditor), this);
            IsEnabledChanged += (s, e) => ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => ChangeVisualStateCommon(true);
            GotFocus += (s, e) =>
            {
                IsFocused = true;
                ChangeVisualStateCommon(true);
            };
            LostFocus += (s, e) =>
            {
                IsFocused = false;
                ChangeVisualStateCommon(true);
            };
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// IsUIInitialized is set right after the base call so that property callbacks start using
        /// the parts, and InitializeUI expects both named parts to be present. The first visual
        /// state is applied without transitions.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
            }
            base.OnApplyTemplate();
            IsUIInitialized = true;

            _elementText = GetTemplateChild("Text") as C1TextBox;
            _elementOpenButton = GetTemplateChild("OpenButton") as Button;

            ChangeVisualStateCommon(false);

            InitializeUI();
        }

        #endregion

        #region ** IDisposable implementation

        /// <summary>
        /// Gets a value indicating when this object is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the ISite of the IComponent.
        /// </summary>
        public System.ComponentModel.ISite Site { get; set; }

        /// <summary>
        /// Occurs when the Component is disposed by a call to the Dispose method.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary> 
        public new void Dispose()
        {
            // Hides the base Dispose; because the class lists IDisposable itself, calls through
            // that interface also land here. Clearing the flag stops OnTextChanged and
            // OnWindowStyleChanged from touching the parts, and the base Dispose runs before
            // Disposed is raised.
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            base.Dispose();
            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion
        #region ** implementation

        /// <summary>
        /// Wires the template parts to the control: the box's read-only state and the button's
        /// style and visibility follow the properties through bindings, with ShowOpenButton turned
        /// into a Visibility by the converter. The current Text is copied in before the TextChanged
        /// handler is hooked, so that first copy does not raise the public event.
        /// </summary>
        private void InitializeUI()
        {
            BindingEx.SetBinding(_elementText, System.Windows.Controls.Primitives.TextBoxBase.IsReadOnlyProperty, this, nameof(IsReadOnly), System.Windows.Data.BindingMode.Default, null, true);
            _elementText.Text = Text;
            _elementText.TextChanged += (s, e) =>
            {
                // Writes the edit back to Text before raising TextChanged, so handlers read the
                // updated value.
                Text = _elementText.Text;
                TextChanged?.Invoke(this, e);
            };
            _elementOpenButton.Click += OnOpenButtonClick;
            BindingEx.SetBinding(_elementOpenButton, FrameworkElement.StyleProperty, this, nameof(OpenButtonStyle), System.Windows.Data.BindingMode.Default, null, true);
            BindingEx.SetBinding(_elementOpenButton, UIElement.VisibilityProperty, this, nameof(ShowOpenButton), System.Windows.Data.BindingMode.Default, new VisibilityConverter(), true);
            OnOpenButtonStyleChanged();
        }

        #endregion

        #region ** Private Methods

        /// <summary>
        /// True from OnApplyTemplate until Dispose; it tells the change handlers that the template
        /// parts have been fetched.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether the control is focused.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Change to the correct visual state of the control.
        /// </summary>
        /// <param name="useTransitions">
        /// Whether or not to use transitions when changing the visual state
        /// of the control.
        /// </param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Checks run in the priority order Disabled, Focused, MouseOver, Normal, so a focused
            // control under the mouse shows Focused and a disabled one shows Disabled whatever its
            // focus.
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
            }
            else if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
            }
            else if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
            }
        }

        #endregion
    }
}
