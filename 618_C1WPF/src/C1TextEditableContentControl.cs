using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF
{
    [TemplatePart(Name = "EditControl", Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = "ContentControl", Type = typeof(ContentPresenter))]
    [TemplateVisualState(Name = "Unwatermarked", GroupName = "WatermarkStates")]
    [TemplateVisualState(Name = "Watermarked", GroupName = "WatermarkStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    public class C1TextEditableContentControl : C1EditableContentControl
    {
        #region Fields
        internal const string EditControlElementName = "EditControl";
        internal const string ContentControlElementName = "ContentControl";

        internal bool IsReadOnly;
        internal bool _isLoaded;
        internal C1TextBoxBase _elementEditControl;
        internal ContentPresenter _elementContentControl;
        private string _textBeforeEditing;
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Identifies the TextAlignment dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            "TextAlignment", typeof(TextAlignment), typeof(C1TextEditableContentControl),
            null);

        /// <summary>
        /// Identifies the Watermark dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            "Watermark", typeof(object), typeof(C1TextEditableContentControl), null);

        /// <summary>
        /// Identifies the IsWatermarked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsWatermarkedProperty = DependencyProperty.Register(
            "IsWatermarked",
            typeof(bool),
            typeof(C1TextEditableContentControl),
            new PropertyMetadata(OnIsWatermarkedPropertyChanged));

        /// <summary>
        /// Identifies the FocusCuesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register(
            "FocusCuesVisibility", typeof(Visibility), typeof(C1TextEditableContentControl),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the DisabledCuesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register(
            "DisabledCuesVisibility", typeof(Visibility), typeof(C1TextEditableContentControl),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the ValidationDecoratorStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register(
            "ValidationDecoratorStyle", typeof(Style), typeof(C1TextEditableContentControl),
            null);

        /// <summary>
        /// Identifies the <see cref="SelectionBackground" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty =
          DependencyProperty.Register("SelectionBackground", typeof(Brush), typeof(C1TextEditableContentControl),
          null);

        /// <summary>
        /// Identifies the <see cref="SelectionForeground" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionForegroundProperty =
          DependencyProperty.Register("SelectionForeground", typeof(Brush), typeof(C1TextEditableContentControl),
          null);

        /// <summary>
        /// Identifies the <see cref="CaretBrush" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CaretBrushProperty =
          DependencyProperty.Register("CaretBrush", typeof(Brush), typeof(C1TextEditableContentControl),
          null);

        static C1TextEditableContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TextEditableContentControl), new FrameworkPropertyMetadata(typeof(C1TextEditableContentControl)));
        }
        #endregion

        #region Watermarked support

        /// <summary>
        /// Changes to the correct watermark visual state.
        /// </summary>
        /// <param name="useTransitions">
        /// True to use transitions when updating the visual state, false to
        /// snap directly to the new visual state.
        /// </param>
        protected void ChangeVisualStateWatermark(bool useTransitions)
        {
            // Change the visual state of the watermark
            if (this.IsWatermarked)
            {
                VisualStateHelper.GoToState(this, "Watermarked", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unwatermarked", useTransitions);
            }
        }

        /// <summary>
        /// This method is invoked when the IsInEditMode property changes.
        /// </summary>
        /// <param name="oldValue">The old value of the IsInEditMode property.</param>
        protected override void OnIsInEditModeChanged(bool oldValue)
        {
            // Before the template is applied there is no edit box to read from or write to, so
            // only the watermark is updated.
            if (this._isLoaded)
            {
                if (!this.IsInEditMode)
                {
                    if (this.ContentConverter != null)
                    {
                        // On leaving edit mode the typed text is parsed back into content through
                        // the converter. With no converter, the content stays as it was.
                        this.ActualContent = this.ContentConverter.ConvertFromString(this._elementEditControl.Text);
                    }
                }
                else
                {
                    // Read-only state is refreshed before the text is loaded, because IsEnabled
                    // may have changed since the template was applied.
                    this.UpdateIsReadOnly();
                    this.UpdateText(this.ActualContent);
                }
                base.OnIsInEditModeChanged(oldValue);
            }
            this.UpdateIsWatermarked();
        }

        internal override void OnActualContentChanged(object oldContent, object newContent)
        {
            if (this._isLoaded)
            {
                // Content that ValidateInput rejects is kept as content but is not pushed into the
                // edit box.
                bool valid = this.OnIsValidInput(this.ConvertToString(newContent));
                if (valid)
                {
                    if (this._elementEditControl != null)
                    {
                        this.UpdateText(newContent);
                    }
                }

                this.UpdateVisualState();
            }
            this.UpdateIsWatermarked();
        }
        protected override bool ShouldEnterEditModeOnKeyDown(Key key)
        {
            var arg = new C1KeyEventArgs() { Key = key };
            // Only keys that map to a text symbol start editing, so navigation and modifier keys
            // do not.
            return KeyboardUtil.GetKeyString(arg) != null;
        }
        #endregion

        #region ** IEditableObject
        public override bool IsDirty
        {
            get
            {
                // Compares against the snapshot taken at EditStarted, or at the last time IsDirty
                // was set to false. Setting it to true has no effect.
                return this._elementEditControl != null && this._elementEditControl.Text != _textBeforeEditing;
            }
            set
            {
                if (!value)
                {
                    if (this._elementEditControl != null)
                    {
                        this._textBeforeEditing = this._elementEditControl.Text;
                    }
                }
            }
        }

        protected override void OnEditCanceled()
        {
            // Assumes the template has supplied the edit box; _textBeforeEditing is null if
            // editing never started.
            this._elementEditControl.Text = this._textBeforeEditing;
            base.OnEditCanceled();
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Initializes the default values of C1TextEditableContentControl.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            this.EditStarted += this.textBox_EditStarted;

            this.ContentConverter = new StringToObjectConverter(true);
            this.UpdateVisualState();
        }

        /// <summary>
        /// Initializes the EditControl template part.
        /// </summary>
        private void InitializeEditControlPart()
        {
            this._elementEditControl.GotFocus += this.textBox_GotFocus;
            this._elementEditControl.PreviewKeyDown += this.textBox_KeyDown;
            this._elementEditControl.BindInputMethodProperties(this);

            this._elementEditControl.TextChanged += this.textBox_TextChanged;
            this._elementEditControl.KeyUp += this.textBox_KeyUp;
            this.UpdateIsReadOnly();
        }
        private void OnAfterApplyTemplate()
        {
            this.EditControl = this._elementEditControl;
            this.ContentControl = this._elementContentControl;
            // Update the current state of the control based on its Watermark and
            // content.
            this.OnActualContentChanged(null, this.ActualContent);
            this.UpdateVisualState();
            // CaretBrush is bound, not copied, so later changes on this control reach the edit
            // box.
            Binding b3 = new Binding("CaretBrush") { Source = this };
            this._elementEditControl.SetBinding(TextBoxBase.CaretBrushProperty, b3);
        }

        internal void UpdateIsReadOnly()
        {
            if (this._elementEditControl == null) return;
            // The box is read-only when the control is disabled as well as when IsReadOnly is set.
            this._elementEditControl.IsReadOnly = !this.IsEnabled || IsReadOnly;
        }

        internal void UpdateIsWatermarked()
        {
            // The watermark shows only while the control is not editing, the drop-down is closed
            // and there is no content. Empty-string content does not count as empty.
            IsWatermarked = !IsInEditMode && !IsDropDownOpen && ActualContent== null;
        }


        void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            bool exitEdit = false;
            switch (e.Key)
            {
                case Key.Return:
                case Key.Escape:
                    // Enter with invalid input, or Escape, restores the text from when editing
                    // began. An empty box is left empty rather than reverted.
                    if (!this.OnIsValidInput(this._elementEditControl.Text) || e.Key == Key.Escape)
                    {
                        if (!String.IsNullOrEmpty(this._elementEditControl.Text))
                            this.OnEditCanceled();
                    }
                    exitEdit = true;
                    break;
            }


            if (this.TextBoxKeyUp != null)
                this.TextBoxKeyUp(this, e);

            // Escape leaves edit mode here; the event is marked as handled so that
            // containing controls do not process it again.
            if (exitEdit && e.Key != Key.Return)
            {
                if (!e.Handled)
                {
                    this.IsInEditMode = false;
                }
                e.Handled = true;
            }
        }

        internal void OnTextChanged()
        {
            this.textBox_TextChanged(null, null);
        }

        string _oldText = string.Empty;
        int _oldSelectionStart = 0;
        int _oldSelectionLength = 0;

        /// <summary>
        /// Runs after every change to the edit box, including ones made while TextEdited handlers
        /// run. The handler is detached around its own writes so it does not re-enter itself.
        /// _oldText and the old selection are always refreshed at the end so that a later Cancel
        /// can restore them.
        /// </summary>
        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextEdited is raised only when the last key could have produced the change: a
            // text-producing key, Back, Delete, Ctrl+Z, Ctrl+V, Shift+Insert or Return. An IME key
            // counts only when the text grew from a non-empty previous text. Changes with no
            // recorded key, such as those from UpdateText, skip the event.
            if (_lastKey != null && (
                    (KeyboardUtil.GetKeyString(_lastKey) != null         // Keys that produce text symbols
                        || (_lastKey.Key == Key.Back) || (_lastKey.Key == Key.Delete)
                        || (_lastKey.Key == Key.Z && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
                        || (_lastKey.Key == Key.V && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
                        || (_lastKey.Key == Key.Insert && ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift))
                        || (_lastKey.Key == Key.ImeProcessed && ((_oldText.Length > 0 && _elementEditControl.Text.Length > _oldText.Length))))
                    || _lastKey.Key == Key.Return))
            {
                if (TextEdited != null)
                {
                    // For an IME key the last character is dropped before hosts see the text. For
                    // example, "abc" is reported as "ab". This relies on the length check above,
                    // which guarantees the text is at least two characters long.
                    bool ImeProcessed = (_lastKey.Key == Key.ImeProcessed);
                    // When the key was processed by the IME, the last character is left out of the text.
                    string trimmedString = ImeProcessed ?
                        _elementEditControl.Text.Substring(0, _elementEditControl.Text.Length - 1) : _elementEditControl.Text;
                    TextEditedEventArgs arg = new TextEditedEventArgs()
                    {
                        LastKey = _lastKey.Key,
                        CurrentText = trimmedString,
                        CurrentSelectionStart = _elementEditControl.SelectionStart,
                        NewText = trimmedString,
                        NewSelectionStart = _elementEditControl.SelectionStart
                    };

                    TextEdited(this, arg);
                    // Detached so that setting Text below does not raise TextEdited again for the
                    // host's own rewrite.
                    this._elementEditControl.TextChanged -= this.textBox_TextChanged;
                    if (!arg.Cancel)
                    {
                        // When the IME path reports the text unchanged, the box is left as it is
                        // so that the composed character is kept.
                        if (!ImeProcessed || !(arg.NewText.Equals(trimmedString)))
                        {

                            this._elementEditControl.Text = arg.NewText;

                            int selectionStart, selectionLength;

                            // If the requested start falls inside the new text, everything from
                            // there to the end is selected. For example, NewText "12345" with
                            // start 2 selects "345". Otherwise the caret is placed at the end with
                            // an empty selection.
                            if (this._elementEditControl.Text.Length > arg.NewSelectionStart)
                            {
                                selectionStart = arg.NewSelectionStart;
                                selectionLength = this._elementEditControl.Text.Length - selectionStart;
                            }
                            else
                            {
                                selectionStart = this._elementEditControl.Text.Length;
                                selectionLength = 0;

                                this._elementEditControl.Select(selectionStart, selectionLength);
                            }

                            // The selection is reapplied only when a host actually rewrote the
                            // text. An unchanged text keeps the caret the user had.
                            if (!arg.CurrentText.Equals(arg.NewText))
                                this._elementEditControl.Select(selectionStart, selectionLength);
                        }

                    }
                    else
                    {
                        // Restore the previous text and selection
                        this._elementEditControl.Text = _oldText;
                        this._elementEditControl.Select(_oldSelectionStart, _oldSelectionLength);
                    }
                    // Reattached on both the accept and cancel paths. Because an exception from a
                    // TextEdited handler would skip this line, the handler would then stay
                    // detached.
                    this._elementEditControl.TextChanged += this.textBox_TextChanged;
                }
            }

            _oldText = _elementEditControl.Text;
            _oldSelectionStart = _elementEditControl.SelectionStart;
            _oldSelectionLength = _elementEditControl.SelectionLength;
        }

        internal C1KeyEventArgs _lastKey;
        /// <summary>
        /// _lastKey is rebuilt after TextBoxKeyDown so that it reflects any change a handler made
        /// to the key args. Args is cleared so the stored copy does not keep the routed event
        /// alive.
        /// </summary>
        void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            _lastKey = new C1KeyEventArgs(e);
            if (this.TextBoxKeyDown != null)
            {
                this.TextBoxKeyDown(this, e);
            }
            _lastKey = new C1KeyEventArgs(e);

            _lastKey.Args = null;
        }

        void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this._elementEditControl.Select(0, this._elementEditControl.Text.Length);
        }

        void textBox_EditStarted(object sender, EventArgs e)
        {
            this._textBeforeEditing = this._elementEditControl.Text;
        }

        #endregion

        #region Public Events
        /// <summary>
        /// Using this event, user validate inputted string, and 
        /// reject or accept the value.
        /// </summary>
        public event EventHandler<ValidateInputEventArgs> ValidateInput;
        public event EventHandler<KeyEventArgs> TextBoxKeyDown, TextBoxKeyUp;
        public event EventHandler<TextEditedEventArgs> TextEdited;
        #endregion

        #region Public Properties

        public C1TextBoxBase EditTextBox
        {
            get
            {
                return this._elementEditControl;
            }
        }
        #endregion

        #region Private Methods
        // If the input is not valid, the input will not be accepted.
        private bool OnIsValidInput(string input)
        {
            ValidateInputEventArgs arg = new ValidateInputEventArgs()
            {
                Input = input,
                IsValidInput = true
            };

            if (this.ValidateInput != null)
            {
                this.ValidateInput(this, arg);
            }

            return arg.IsValidInput;
        }

        /// <summary>
        /// Update TextBox after value has changed.
        /// </summary>
        /// <param name="content"></param>
        private void UpdateText(object content)
        {
            if (this._elementEditControl != null)
            {
                string text = this.ConvertToString(content) ?? string.Empty;
                // _oldText is synced before Text is set, so a Cancel in a later TextEdited reverts
                // to the loaded text and not to stale text.
                _oldText = text;
                this._elementEditControl.Text = text;
                try
                {
                    // Selects everything so that typing replaces the loaded value.
                    this._elementEditControl.Select(0, this._elementEditControl.Text.Length);
                }
                catch (NullReferenceException)
                {
                }
            }
        }

        /// <summary>
        /// Format to internal style.
        /// </summary>
        /// <returns></returns>
        private string ConvertToString(object item)
        {
            if (this.ContentConverter != null)
            {
                return this.ContentConverter.ConvertToString(item);
            }
            else
            {
                return (item == null) ? string.Empty : item.ToString();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets or sets a value that specifies how to align the text content of the control.
        /// </summary>
        /// <value>
        /// A value of the <see cref="System.Windows.TextAlignment" /> enumeration that specifies how to align the text content.
        /// </value>
        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)this.GetValue(TextAlignmentProperty);
            }
            set
            {
                this.SetValue(TextAlignmentProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the watermark.
        /// </summary>
        /// <value>The watermark.</value>
        public object Watermark
        {
            get
            {
                return this.GetValue(WatermarkProperty);
            }
            set
            {
                this.SetValue(WatermarkProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the control is watermarked.
        /// </summary>
        /// <value><c>true</c> if this instance is watermarked; otherwise, <c>false</c>.</value>
        public bool IsWatermarked
        {
            get
            {
                return (bool)this.GetValue(IsWatermarkedProperty);
            }
            internal set
            {
                this.SetValue(IsWatermarkedProperty, value);
            }
        }

        /// <summary>
        /// IsWatermarkedProperty property changed handler.
        /// </summary>
        /// <param name="d">C1TextEditableContentControl that changed its IsWatermarked.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnIsWatermarkedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TextEditableContentControl target = d as C1TextEditableContentControl;
            System.Diagnostics.Debug.Assert(target != null);
            target.ChangeVisualStateWatermark(true);
        }

        /// <summary>
        /// Gets or sets a value controlling when the FocusCues should be visible. The default
        /// value is visible.
        /// </summary>
        /// <value>A value which determines when FocusCues should be visible.</value>
        public Visibility FocusCuesVisibility
        {
            get
            {
                return (Visibility)this.GetValue(FocusCuesVisibilityProperty);
            }
            set
            {
                this.SetValue(FocusCuesVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value controlling when the DisabledCues should be visible. The default
        /// value is visible.
        /// </summary>
        /// <value>A value which determines when DisabledCues should be visible.</value>
        public Visibility DisabledCuesVisibility
        {
            get
            {
                return (Visibility)this.GetValue(DisabledCuesVisibilityProperty);
            }
            set
            {
                this.SetValue(DisabledCuesVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style which is used to decorate the validation on
        /// the control.
        /// </summary>
        /// <value>The style which is used to decorate the validation.</value>
        public Style ValidationDecoratorStyle
        {
            get
            {
                return (Style)this.GetValue(ValidationDecoratorStyleProperty);
            }
            set
            {
                this.SetValue(ValidationDecoratorStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the brush used to highlight selected text.
        /// </summary>
        /// <value>
        /// The brush used to highlight selected text.
        /// </value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Brush SelectionBackground
        {
            get
            {
                return (Brush)this.GetValue(SelectionBackgroundProperty);
            }
            set
            {
                this.SetValue(SelectionBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the brush applied to selected text.
        /// </summary>
        /// <value>
        /// The brush applied to selected text.
        /// </value>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public Brush SelectionForeground
        {
            get
            {
                return (Brush)this.GetValue(SelectionForegroundProperty);
            }
            set
            {
                this.SetValue(SelectionForegroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the brush used to draw the caret.
        /// </summary>
        /// <value>
        /// The brush used to draw the caret.
        /// </value>
        public Brush CaretBrush
        {
            get
            {
                return (Brush)this.GetValue(CaretBrushProperty);
            }
            set
            {
                this.SetValue(CaretBrushProperty, value);
            }
        }
        #endregion

        #region C1TextEditableContentControl
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextEditableContentControl" /> class.
        /// </summary>
        public C1TextEditableContentControl()
        {
            this.Loaded += (sender, args) =>
            {
                ChangeVisualStateWatermark(false);
            };

            this.SetCustomDefaultValues();
        }
        #endregion

        #region C1EditableContentControl
        /// <summary>
        /// Applies the style of an element that derives from <see cref="T:System.Windows.Controls.ContentControl"/> to a different element.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errorMessage = string.Empty;
            base.OnApplyTemplate();
            // Set before the parts are looked up, and reset below if any required part is missing.
            _isLoaded = true;

            this._elementEditControl = this.GetTemplateChild<C1TextBoxBase>(C1TextEditableContentControl.EditControlElementName, true, ref errorMessage);
            if (this._elementEditControl != null) this.InitializeEditControlPart();

            this._elementContentControl = this.GetTemplateChild<ContentPresenter>(C1TextEditableContentControl.ContentControlElementName, true, ref errorMessage);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                this._isLoaded = false;    //We should reset _isLoaded status to false if template check failed.
                // With no template there is nothing to report. In design mode the error is also
                // swallowed so the designer can still render.
                if (this.Template == null) return;
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1TextEditableContentControl.\nDetails: {0}", errorMessage));
                }
            }
            else
            {

                // The watermark state is snapped without transitions so the first render does not
                // animate.
                ChangeVisualStateWatermark(false);
                this.OnAfterApplyTemplate();
            }
        }

        #region Helper methods
        private T GetTemplateChild<T>(string childName, bool required, ref string errors)
            where T : class
        {
            DependencyObject child = base.GetTemplateChild(childName);

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);

            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors)
            where T : class
        {
            object resource = root.Resources[resourceName];

            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);

            return resource as T;
        }

        private static System.Windows.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<System.Windows.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Provides arguments that support the ValidateInput event.
    /// </summary>
    public class ValidateInputEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the input to verify.
        /// </summary>
        /// <value>The input to verify.</value>
        public string Input { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input is valid.
        /// </summary>
        /// <value><c>true</c> if the input is valid; otherwise, <c>false</c>.</value>
        public bool IsValidInput { get; set; }
    }
}
