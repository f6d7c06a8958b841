using System;
using C1.Xaml;
using System.ComponentModel;
using System.Globalization;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Input
{
    /// <summary>
    /// Represents a tag control. 
    /// </summary>
    /// <remarks>
    /// The C1Tag is an editable item used in tokenizing editor control.
    /// </remarks>
    [TemplatePart(Name = C1Tag.ContentElementName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = C1Tag.EditorElementName, Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = C1Tag.RemoveElementName, Type = typeof(Button))]
    public partial class C1Tag : ContentControl
    {
        /// <summary>
        /// Boolean flag indicating whether template is loaded.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Element for content.
        /// </summary>
        internal ContentPresenter _elementContent;

        /// <summary>
        /// Name of ContentElement template property.
        /// </summary>
        internal const string ContentElementName = "Content";

        /// <summary>
        /// The editor.
        /// </summary>
        internal C1TextBoxBase _elementEditor;

        /// <summary>
        /// Name of Editor template property.
        /// </summary>
        internal const string EditorElementName = "Editor";

        /// <summary>
        /// Element for remove.
        /// </summary>
        internal Button _elementRemove;

        /// <summary>
        /// Name of Remove template property.
        /// </summary>
        internal const string RemoveElementName = "Remove";

#region ** fields
        /// <summary>
        /// Identifies the IsInEditMode dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty;

        /// <summary>
        /// Identifies the IsEditable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty;

        /// <summary>
        /// Identifies the IsTagEditable dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTagEditableProperty;

        private bool _settingAppendText;

        private int _prevSelectionStart; 
#endregion

#region ** object model
        /// <summary>
        /// Gets or sets whether the <see cref="C1Tag"/> is in edit mode.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        /// <summary>
        /// Handles changes to the IsInEditMode property.
        /// </summary>
        /// <param name="d">
        /// The <see cref="C1Tag"/> whose IsInEditMode
        /// property has changed value.
        /// </param>
        private static void OnIsInEditModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1Tag;
            bool oldValue = (bool)e.OldValue;
            c.OnIsInEditModeChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1Tag"/>
        /// content could be edited.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Handles changes to the IsEditable property.
        /// </summary>
        /// <param name="d">
        /// The <see cref="C1Tag"/> whose IsEditable
        /// property has changed value.
        /// </param>
        private static void OnIsEditablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1Tag;
            bool oldValue = (bool)e.OldValue;
            c.OnIsEditableChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating whether a single <see cref="C1Tag"/> could be edited.
        /// </summary>
        public bool IsTagEditable
        {
            get { return (bool)GetValue(IsTagEditableProperty); }
            set { SetValue(IsTagEditableProperty, value); }
        }

        /// <summary>
        /// Handles changes to the IsTagEditable property.
        /// </summary>
        /// <param name="d">
        /// The <see cref="C1Tag"/> whose IsTagEditable
        /// property has changed value.
        /// </param>
        private static void OnIsTagEditablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1Tag;
            bool oldValue = (bool)e.OldValue;
            c.OnIsTagEditableChanged(oldValue);
        } 
#endregion

#region ** initialization
        /// <summary>
        /// Registers the dependency properties of the C1Tag class.
        /// </summary>
        static C1Tag()
        {
            IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(C1Tag), new PropertyMetadata(false, OnIsInEditModePropertyChanged));
            IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(C1Tag), new PropertyMetadata(true, OnIsEditablePropertyChanged));
            IsTagEditableProperty = DependencyProperty.Register("IsTagEditable", typeof(bool), typeof(C1Tag), new PropertyMetadata(true, OnIsTagEditablePropertyChanged));
        }

        /// <summary>
        /// Initializes a new instance of the C1Tag class.
        /// </summary>
        public C1Tag()
        {
            DefaultStyleKey = typeof(C1Tag);

            SetCustomDefaultValues();
        }
#endregion

#region ** overrides
        /// <summary>
        /// Called when template is applied.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;

            // Get a reference to any elements defined in the template.
            base.OnApplyTemplate();

            _isLoaded = true;

            // ContentElement is optional and should be named 'Content'.
            _elementContent = GetTemplateChild<ContentPresenter>(ContentElementName, true, ref errors);

            // EditorElement is optional and should be named 'Editor'.
            _elementEditor = GetTemplateChild<C1TextBoxBase>(EditorElementName, true, ref errors);

            if (_elementEditor != null)
            {
                InitializeEditorPart();
            }

            // RemoveElement is optional and should be named 'Remove'.
            _elementRemove = GetTemplateChild<Button>(RemoveElementName, true, ref errors);

            if (_elementRemove != null)
            {
                InitializeRemovePart();
            }

            // Parse errors from empty string to message.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;

                if (this.Template == null)
                {
                    return;
                }

                // Throw an exception if any element in the template is invalid but only at run time.
                if (!this.IsInDesignMode())
                {
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Tag.\nDetails: {0}", errors));
                }
            }
        }

        /// <summary>
        /// Attaches the handlers of the remove button.
        /// </summary>
        private void InitializeRemovePart()
        {
            _elementRemove.Click += RemoveButton_Click;
        }

        /// <summary>
        /// Attaches the handlers of the editor.
        /// </summary>
        private void InitializeEditorPart()
        {
            _elementEditor.TextChanging += Editor_TextChanging;
            _elementEditor.SelectionChanged += Editor_SelectionChanged;
        }

        /// <summary>
        /// Gets a template child and verify if it is optional or required.
        /// </summary>
        /// <typeparam name="T">
        /// Return type as a class.
        /// </typeparam>
        /// <param name="childName">
        /// Child object name.
        /// </param>
        /// <param name="required">
        /// Indicates if child object is required in template.
        /// </param>
        /// <param name="errors">
        /// Template errors.
        /// </param>
        /// <returns>
        /// Child object that will be null if it is not verified.
        /// </returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Get part.
            var part = GetTemplateChild(childName);

            // Validate part: If it is not in the template and has the right type if it is not optional.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);

            return part as T;
        }

        /// <summary>
        /// Gets a template child resource of the specified root element and validates it.
        /// </summary>
        /// <typeparam name="T">
        /// The requested Type of the resource.
        /// </typeparam>
        /// <param name="root">
        /// The root element.
        /// </param>
        /// <param name="resourceName">
        /// The resource name.
        /// </param>
        /// <param name="required">
        /// Flag indicating that resource must be provided.
        /// </param>
        /// <param name="errors">
        /// Errors found on validation.
        /// </param>
        /// <returns>
        /// The resource found. null if not found.
        /// </returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Get resource.
            object element = root.Resources[resourceName];

            // Validate resource exist.
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, element, required, ref errors);

            // return resource with no type check.
            return element as T;
        }

        /// <summary>
        /// Gets a template child resource of the specified root element and validates it.
        /// </summary>
        /// <param name="root">
        /// The root element.
        /// </param>
        /// <param name="resourceName">
        /// The resource name.
        /// </param>
        /// <param name="required">
        /// Flag indicating that resource must be provided.
        /// </param>
        /// <param name="errors">
        /// Errors found on validation.
        /// </param>
        /// <returns>
        /// The resource found. null if not found.
        /// </returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
#endregion

#region ** property changed event handling
        /// <summary>
        /// Called when the value of the IsInEditMode property changes.
        /// </summary>
        /// <param name="oldValue">
        /// The old value of the InEditMode property.
        /// </param>
        private void OnIsInEditModeChanged(bool oldValue)
        {
            // if old value is true, means the tagcontrol is end editing, update tag content with editor's text,
            // otherwise oldvalue is false, means the tagcontrol is begin editing, don't need to update tag content.
            if (oldValue)
                Content = _elementEditor.Text;

            UpdateVisualState();
        }

        /// <summary>
        /// Called when the value of the IsEditable property changes.
        /// </summary>
        /// <param name="oldValue">
        /// The old value of the IsEditable property.
        /// </param>
        private void OnIsEditableChanged(bool oldValue)
        {
            if (IsInEditMode)
                IsInEditMode = false;
        }

        /// <summary>
        /// Called when the value of the IsTagEditable property changes.
        /// </summary>
        /// <param name="oldValue">
        /// The old value of the IsTagEditable property.
        /// </param>
        private void OnIsTagEditableChanged(bool oldValue)
        {
            if (IsInEditMode)
                IsInEditMode = false;
        }
#endregion

#region ** override methods and callbacks
        /// <summary>
        /// Updates the editor and content elements according to 
        /// the value of the IsInEditMode property.
        /// </summary>
        protected internal void UpdateVisualState()
        {
            if (_elementEditor == null || _elementContent == null)
                return;

            if (IsInEditMode)
            {
                _elementEditor.Opacity = 1;
                _elementEditor.IsTabStop = true;
                _elementEditor.IsHitTestVisible = true;
                _elementContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                _elementEditor.Opacity = float.Epsilon;
                _elementEditor.IsTabStop = false;
                _elementEditor.IsHitTestVisible = false;
                _elementContent.Visibility = Visibility.Visible;
                // BUG: 57268, the tagcontrol's content should be same as editor's Text.
                // when tagcontrol is not editable, editor is invisible and hittest invisible, editor's text is always "" , and tagcontrol's content is not updated with ""
                // so we should update content with editor.Text when tag is being declared readonly.
                _elementContent.Content = _elementEditor.Text;
            }
        }

        /// <summary>
        /// Sets text to the tag editor and select the appended text.
        /// </summary>
        /// <param name="text">
        /// The text to append.
        /// </param>
        /// <param name="start">
        /// Selection start.
        /// </param>
        /// <param name="length">
        /// Selection length.
        /// </param>
        internal void SetAppendText(string text, int start, int length)
        {
            // Bug [#37730]. 
            // Set the _settingAppendText flag is set to disable the OnTagEdited handler. 
            // It's not necessary to call the OnTagEdited component on appending new tags.
            _settingAppendText = true;
            _elementEditor.Text = text;
            _elementEditor.Select(start, length);
            _settingAppendText = false;
        }

        /// <summary>
        /// Internal method to allow set tag text without triggering events.
        /// </summary>
        /// <param name="text">
        /// Text to be set.
        /// </param>
        internal void SetTextInternal(string text)
        {
            _elementEditor.Text = text;

            // Restore editing mode 
            this.IsInEditMode = false;
        }
        
        internal bool IsDeletingText()
        {
            return (this._prevSelectionStart >= _elementEditor.SelectionStart);
        }
            
        private void TagEditFinishing(bool onKeyEnter)
        {
            if (!IsInEditMode)
            {
                return;
            }

            if (Text.Equals((string)Content))
            {
                IsInEditMode = false;
                this.OnEndEdit(this, new RoutedEventArgs());
                return;
            }

            // check that Tokenizing can update the collection of tags.
            var updatingArgs = new CancelEventArgs();
            this.OnContentUpdating(this, updatingArgs);
            if (!updatingArgs.Cancel)
            {
                // finalize editing
                IsInEditMode = false;
                this.OnEndEdit(this, new RoutedEventArgs());
            }
            else
            {
                // if Key.Enter we have to select text in editor.
                // if TokenizingMode is set to SeparatorLost we can lost focus
                // while onKeyEnter is false
                if (onKeyEnter)
                {
                    _elementEditor.Focus();
                    _elementEditor.SelectAll();
                }
                else
                // revert tag content while we lost focus
                {
                    _elementEditor.Text = Content.ToString();
                    IsInEditMode = false;
                }
            }
        }

        /// <summary>
        /// Handles the PointerPressed event of the tag.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            OnRemoveButtonClicked(sender, e);
        }

        private void Editor_TextChanging(TextBox sender, TextBoxTextChangingEventArgs args)
        {
            if (!_settingAppendText)
            {
                OnTagEdited(this, new TagEditedEventArgs(_elementEditor.Text));
            }
        }

        private void Editor_SelectionChanged(object sender, RoutedEventArgs e)
        {
            this._prevSelectionStart = _elementEditor.SelectionStart;
        }

        /// <summary>
        /// Handles the DoubleTap event of the tag.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void OnDoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            if (!IsInEditMode && IsEditable && IsTagEditable)
            {
                IsInEditMode = true;
                _elementEditor.Focus();
                _elementEditor.SelectionStart = _elementEditor.Text.Length;
                this.OnBeginEdit(this, new RoutedEventArgs());
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the key-down event of the tag.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            switch (e.Key)
            {
                case Windows.System.VirtualKey.Enter:
                    TagEditFinishing(true);
                    e.Handled = true;
                    break;
                case Windows.System.VirtualKey.Escape:
                    _elementEditor.Text = Content.ToString();
                    this.IsInEditMode = false;
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Handles the LostFocus event of the tag.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            TagEditFinishing(false);
        } 
#endregion

#region ** c1 model/view
        /// <summary>
        /// Gets editor's text
        /// </summary>
        internal string Text { get { return _elementEditor.Text; } }

        /// <summary>
        /// Occurs when editing of the tag begins.
        /// </summary>
        internal event RoutedEventHandler BeginEdit;

        /// <summary>
        /// Raises the BeginEdit event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void OnBeginEdit(object sender, RoutedEventArgs e)
        {
            if (this.BeginEdit != null)
            {
                this.BeginEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs before C1Tag content is updated.
        /// </summary>
        public event EventHandler<CancelEventArgs> ContentUpdating;

        /// <summary>
        /// Raises the ContentUpdating event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        protected virtual void OnContentUpdating(object sender, CancelEventArgs e)
        {
            if (this.ContentUpdating != null)
            {
                this.ContentUpdating(sender, e);
            }
        }

        /// <summary>
        /// Occurs when editing of the tag ends.
        /// </summary>
        internal event RoutedEventHandler EndEdit;

        /// <summary>
        /// Raises the EndEdit event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        private void OnEndEdit(object sender, RoutedEventArgs e)
        {
            if (this.EndEdit != null)
            {
                this.EndEdit(this, e);
            }
        }

        /// <summary>
        /// Occurs when the remove button is clicked.
        /// </summary>
        public event RoutedEventHandler RemoveButtonClicked;

        /// <summary>
        /// Raises <see cref="RemoveButtonClicked"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        protected virtual void OnRemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            if (this.RemoveButtonClicked != null)
            {
                this.RemoveButtonClicked(this, e);
            }
        }

        /// <summary>
        /// Occurs when the tag text is modified.
        /// </summary>
        public event TagEditedEventHandler TagEdited;
        
        /// <summary>
        /// Raises the TagEdited event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments of the event.</param>
        protected virtual void OnTagEdited(object sender, TagEditedEventArgs e)
        {
            if (TagEdited != null)
            {
                TagEdited(this, e);
            }
        }
#endregion
    }
}
