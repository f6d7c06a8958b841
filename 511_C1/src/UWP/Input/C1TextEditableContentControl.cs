/*
 * Shows its content through a ContentPresenter template part and lets the user edit it as text in
 * a C1TextBoxBase template part. OnApplyTemplate looks up both parts, assigns them to EditControl
 * and ContentControl, and pushes the current ActualContent into the edit box as text. Entering
 * edit mode loads the content's string form into the box and selects it. Leaving edit mode
 * converts the text back into ActualContent when a ContentConverter is set. ValidateInput
 * subscribers can reject text, and a watermark state is shown while the control is not editing,
 * not dropped down and has no content.
 */
using System;
using System.Globalization;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Markup;
using Windows.System;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Input;
using C1.UWP.Core;
using Windows.UI.Core;

namespace C1.UWP.Input
{
    /// <summary>
    /// Carries one string to ValidateInput handlers; OnIsValidInput creates it with IsValidInput
    /// already true, so a handler must set it to false to reject the text.
    /// </summary>
    public class ValidateInputEventArgs : EventArgs
    {
        public string Input { get; internal set; }
        public bool IsValidInput { get; set; }
    }

    [TemplatePart(Name = EditControlElementName, Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = ContentControlElementName, Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "Unwatermarked", GroupName = "WatermarkStates")]
    [TemplateVisualState(Name = "Watermarked", GroupName = "WatermarkStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    public partial class C1TextEditableContentControl : C1EditableContentControl
    {
        #region private member

        /// <summary>
        /// Set when OnApplyTemplate runs and cleared again if a required part is missing; edit-mode
        /// and content changes only touch the template parts while it is true.
        /// </summary>
        internal bool _isLoaded;
        internal C1TextBoxBase _elementEditControl;
        internal const string EditControlElementName = "EditControl";
        internal ContentPresenter _elementContentControl;
        internal const string ContentControlElementName = "ContentControl";
        /// <summary>
        /// Holds the last text that UpdateText wrote into the edit box.
        /// </summary>
        string _oldText = string.Empty;
        private int _oldSelectionStart;
        private int _oldSelectionLength;
        /// <summary>
        /// Copy of the most recent KeyDown in the edit box, with Args cleared so the routed event
        /// arguments are not kept.
        /// </summary>
        internal C1KeyEventArgs _lastKey;
        /// <summary>
        /// Snapshot of the edit box text, taken on EditStarted or when IsDirty is set to false;
        /// IsDirty compares against it and OnEditCanceled restores it.
        /// </summary>
        string _textBeforeEditing;

        #endregion

        #region Logic functions
        /// <summary>
        /// Picks the WatermarkStates visual state from IsWatermarked; OnApplyTemplate passes false
        /// so the first state appears without animation, while property changes pass true.
        /// </summary>
        protected void ChangeVisualStateWatermark(bool useTransitions)
        {
            if (IsWatermarked)
                this.GoToState("Watermarked", useTransitions);
            if (!IsWatermarked)
                this.GoToState("Unwatermarked", useTransitions);
        }

        #endregion Logic functions

        #region Dependency Properties
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register("TextAlignment",
          typeof(TextAlignment), typeof(C1TextEditableContentControl), null);

        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark",
            typeof(object), typeof(C1TextEditableContentControl), null);

        public static readonly DependencyProperty IsWatermarkedProperty = DependencyProperty.Register("IsWatermarked",
            typeof(bool), typeof(C1TextEditableContentControl), new PropertyMetadata(false, OnIsWatermarkedPropertyChanged));

        public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register("FocusCuesVisibility",
          typeof(Visibility), typeof(C1TextEditableContentControl), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register("DisabledCuesVisibility",
          typeof(Visibility), typeof(C1TextEditableContentControl), new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty ValidationDecoratorStyleProperty =
            DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1TextEditableContentControl), null);

        public static readonly DependencyProperty SelectionBackgroundProperty = DependencyProperty.Register(
            "SelectionBackground", typeof(Brush), typeof(C1TextEditableContentControl), null);

        public static readonly DependencyProperty SelectionForegroundProperty = DependencyProperty.Register(
            "SelectionForeground", typeof(Brush), typeof(C1TextEditableContentControl), null);

        public static readonly DependencyProperty CaretBrushProperty = DependencyProperty.Register(
            "CaretBrush", typeof(Brush), typeof(C1TextEditableContentControl), null);

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public bool IsWatermarked
        {
            get { return (bool)GetValue(IsWatermarkedProperty); }
            // Only UpdateIsWatermarked and other code in the assembly set this; each change runs
            // OnIsWatermarkedPropertyChanged to update the visual state.
            internal set { this.SetValue(IsWatermarkedProperty, (object)value); }
        }

        private static void OnIsWatermarkedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1TextEditableContentControl).ChangeVisualStateWatermark(true);
        }

        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }

        public Brush SelectionForeground
        {
            get { return (Brush)GetValue(SelectionForegroundProperty); }
            set { SetValue(SelectionForegroundProperty, value); }
        }

        public Brush CaretBrush
        {
            get { return (Brush)GetValue(CaretBrushProperty); }
            set { SetValue(CaretBrushProperty, value); }
        }

        #endregion dependency properties

        #region constructor, template
        /// <summary>
        /// Creates an instance of the C1TextEditableContentControl, the base control
        /// class for Text-based GaldaZo controls.
        /// </summary>
        public C1TextEditableContentControl()
        {
            this.DefaultStyleKey = typeof(C1TextEditableContentControl);
            // Subscribes EditStarted before any template exists, so every later edit session takes
            // its text snapshot.
            SetCustomDefaultValues();
        }

        protected override void OnApplyTemplate()
        {
            // Collects the messages from each failed part lookup; a non-empty value after both
            // lookups marks the template as unusable.
            string errors = string.Empty;

            base.OnApplyTemplate();
            _isLoaded = true;
            // Assigning through the EditTextBox setter also runs the InitEditTextBox callback for
            // the new edit box.
            EditTextBox = GetTemplateChild<C1TextBoxBase>(EditControlElementName, true, ref errors);
            if (_elementEditControl != null)
                InitializeEditControlPart();
            _elementContentControl = GetTemplateChild<ContentPresenter>(ContentControlElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                // With a missing part, nothing is wired up; outside design mode and with a
                // template set, the collected messages are thrown as an InvalidOperationException.
                _isLoaded = false;

                // Ignore errors in design time
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                            "Template cannot be applied to C1TextEditableContentControl.\nDetails: {0}", errors));
            }
            else
            {
                // Only reached when both required parts were found.
                ChangeVisualStateWatermark(false);
                OnAfterApplyTemplate();
            }
        }

        /// <summary>
        /// Looks up a named part and lets ApplyTemplateHelper append a message to errors when the
        /// check fails; returns null when the child is missing or is not a T.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same check as the part lookup, but reads the named entry from root.Resources.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion constructor, template

        #region override

        /// <summary>
        /// Leaving edit mode converts the edit box text back into ActualContent, but only when a
        /// ContentConverter is set. Entering it applies IsReadOnly and reloads the text from
        /// ActualContent. The base handler runs only once the template is loaded, and the watermark
        /// is recomputed every time because editing hides it.
        /// </summary>
        protected override void OnIsInEditModeChanged(bool oldValue)
        {
            if (_isLoaded)
            {
                if (!IsInEditMode)
                {
                    if (ContentConverter != null)
                        ActualContent = ContentConverter.ConvertFromStringToItem(_elementEditControl.Text);
                }
                else
                {
                    UpdateIsReadOnly();
                    UpdateText(ActualContent);
                }
                base.OnIsInEditModeChanged(oldValue);
            }
            UpdateIsWatermarked();
        }

        internal override void OnActualContentChanged(object oldContent, object newContent)
        {
            if (_isLoaded)
            {
                // Content whose string form a ValidateInput handler rejects is not copied into the
                // edit box, which keeps its previous text; the visual state is still refreshed.
                if (OnIsValidInput(ConvertToString(newContent)))
                {
                    if (_elementEditControl != null)
                        UpdateText(newContent);
                }
                UpdateVisualState();
            }
            UpdateIsWatermarked();
        }

        protected override bool ShouldEnterEditModeOnKeyDown(VirtualKey key)
        {
            var args = new C1KeyEventArgs { Key = key };
            // Edit mode starts on a key press only when KeyboardUtil maps that key to a string.
            return KeyboardUtil.GetKeyString(args) != null;
        }
        #endregion override

        public override bool IsDirty
        {
            get
            {
                // Without an edit box this is always false. Setting true has no effect; setting
                // false takes a new snapshot, so the current text counts as clean.
                return _elementEditControl != null && _elementEditControl.Text != _textBeforeEditing;
            }
            set
            {
                if (!value && _elementEditControl != null)
                    _textBeforeEditing = _elementEditControl.Text;
            }
        }

        protected override void OnEditCanceled()
        {
            // Puts back the text captured when editing started before the base class handles the
            // cancel.
            _elementEditControl.Text = _textBeforeEditing;
            base.OnEditCanceled();
        }

        #region internal callback handlers

        #endregion

        #region protected methods

        private void SetCustomDefaultValues()
        {
            EditStarted += new EventHandler(textBox_EditStarted);
            UpdateVisualState();
        }

        private void OnAfterApplyTemplate()
        {
            EditControl = _elementEditControl;
            ContentControl = _elementContentControl;
            // Replays a content change with no old content so the freshly found edit box receives
            // the current ActualContent as text.
            OnActualContentChanged(null, ActualContent);
            UpdateVisualState();
        }

        internal bool IsReadOnly { get; set; }
        internal void UpdateIsReadOnly()
        {
            if (_elementEditControl == null)
                return;
            _elementEditControl.IsReadOnly = this.IsReadOnly;
        }

        internal void UpdateIsWatermarked()
        {
            // Example: not editing, drop-down closed and ActualContent null gives true; any
            // non-null content, even an empty string, gives false.
            IsWatermarked = !IsInEditMode && !IsDropDownOpen && ActualContent == null;
        }
        #endregion

        #region Events and their handlers
        public event EventHandler<ValidateInputEventArgs> ValidateInput;
        public event EventHandler<KeyRoutedEventArgs> TextBoxKeyDown;
        public event EventHandler<KeyRoutedEventArgs> TextBoxKeyUp;
        public event EventHandler<TextEditedEventArgs> TextEdited;

        /// <summary>
        /// Handles Enter and Escape. Escape, or Enter with text that ValidateInput rejects,
        /// restores the snapshot when the box holds any text. TextBoxKeyUp is raised before edit
        /// mode changes, so a subscriber that sets Handled keeps the control in edit mode on
        /// Escape.
        /// </summary>
        private void textBox_KeyUp(object sender, KeyRoutedEventArgs e)
        {
            bool handled = false;
            switch (e.Key)
            {
                case VirtualKey.Enter:
                case VirtualKey.Escape:
                    if (!OnIsValidInput(_elementEditControl.Text) || e.Key == VirtualKey.Escape)
                    {
                        if (!string.IsNullOrEmpty(_elementEditControl.Text))
                            OnEditCanceled();
                    }
                    handled = true;
                    break;
            }

            if (TextBoxKeyUp != null)
                TextBoxKeyUp(this, e);

            // Enter is excluded here, so this handler never leaves edit mode or marks the event
            // handled on Enter.
            if (handled && e.Key != VirtualKey.Enter)
            {
                if (!e.Handled)
                    IsInEditMode = false;

                e.Handled = true;
            }
        }

        internal void OnTextChanged()
        {
            // Runs the text-change handling as if the edit box had raised it, passing null for
            // both sender and arguments.
            textBox_TextChanged(null, null);
        }

        internal bool IskeyValid(VirtualKey key)
        {
            // Accepts digits on the main row and the number pad and the letters A to Z; any other
            // key, such as Space or a punctuation key, gives false.
            if ((key >= VirtualKey.Number0 && key <= VirtualKey.Number9) || (key >= VirtualKey.A && key <= VirtualKey.Z) ||
                (key >= VirtualKey.NumberPad0 && key <= VirtualKey.NumberPad9))
                return true;

            return false;
        }

        // key down in TextBox
        private void textBox_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (TextBoxKeyDown != null)
                TextBoxKeyDown(this, e);
            // TextBoxKeyDown subscribers see the event before the copy is taken.
            _lastKey = new C1KeyEventArgs(e);
            _lastKey.Args = null;
        }

        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selects all text on focus so that typing replaces the whole value.
            _elementEditControl.Select(0, _elementEditControl.Text.Length);
        }

        private void textBox_EditStarted(object sender, EventArgs e)
        {
            _textBeforeEditing = _elementEditControl.Text;
        }

        #endregion Events and their declarations

        #region properties

        public C1TextBoxBase EditTextBox
        {
            get
            {
                return _elementEditControl;
            }
            private set
            {
                // The field is stored before the callback runs, so InitEditTextBox can read the
                // new edit box through this property.
                _elementEditControl = value;
                if (InitEditTextBox != null)
                    InitEditTextBox();
            }
        }

        internal Action InitEditTextBox { get; set; }
        #endregion

        #region private functions
        /// <summary>
        /// Input counts as valid unless a handler says otherwise; with no subscribers every string
        /// passes. All handlers share one argument object, so the last handler to set IsValidInput
        /// decides.
        /// </summary>
        private bool OnIsValidInput(string input)
        {
            var validateInputEventArgs = new ValidateInputEventArgs { Input = input, IsValidInput = true };
            if (ValidateInput != null)
                ValidateInput(this, validateInputEventArgs);

            return validateInputEventArgs.IsValidInput;
        }

        private void UpdateText(object content)
        {
            if (_elementEditControl == null)
                return;

            var newText = ConvertToString(content);
            // A converter may return null; it is normalized to an empty string before being stored
            // and shown.
            if (string.IsNullOrEmpty(newText))
                newText = string.Empty;

            this._oldText = newText;
            this._elementEditControl.Text = newText;

            try
            {
                // Selects the whole new text; a NullReferenceException thrown by Select is
                // ignored, so the text assignment still stands.
                _elementEditControl.Select(0, _elementEditControl.Text.Length);
            }
            catch (NullReferenceException) { }
        }

        /// <summary>
        /// Uses ContentConverter when set; otherwise ToString, with null giving an empty string.
        /// For example, without a converter the content 42 becomes "42".
        /// </summary>
        private string ConvertToString(object item)
        {
            if (ContentConverter != null)
                return ContentConverter.ConvertToString(item);

            if (item != null)
                return item.ToString();
            return string.Empty;
        }
        #endregion
    }
}
