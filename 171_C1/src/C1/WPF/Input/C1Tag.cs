/*
 * A WPF tag control that shows its text through a content presenter and switches to an overlaid
 * text editor for in-place editing. A double-click enters edit mode when both IsEditable and
 * IsTagEditable are true. Enter or loss of focus goes through TagEditFinishing, which compares the
 * editor text with Content, lets ContentUpdating cancel a change, and then leaves edit mode and
 * raises EndEdit. Escape restores the editor text from Content. Template parts are fetched in
 * OnApplyTemplate and wired in InitializeUI, and every visual update depends on them being
 * present.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    /// <summary>
    /// Represents a data tag.
    /// </summary>
    [C1ControlAttribute(NeedsInitializeStatic = true)]
    [C1TemplatePart(Name = "Content", Type = typeof(ContentPresenter))]
    [C1TemplatePart(Name = "Editor", Type = typeof(C1TextBoxBase))]
    [C1TemplatePart(Name = "Remove", Type = typeof(C1Button))]
    [TemplatePart(Name = "Content", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "Editor", Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = "Remove", Type = typeof(C1Button))]
    public class C1Tag : C1ContentControl
    {
        #region bool IsInEditMode property

        /// <summary>
        /// Identifies the <see cref="IsInEditMode" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyPropertyEx.Register<C1Tag, bool>(nameof(IsInEditMode), false, null,
            (c, o, n) => c.OnIsInEditModeChanged(), null, false);

        /// <summary>
        /// Gets or sets a value indicating whether the C1Tag is in edit mode.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        /// <summary>
        /// Content is updated only on the transition out of edit mode, where the editor's text
        /// becomes the committed value. Entering edit mode changes only the visuals.
        /// </summary>
        private void OnIsInEditModeChanged()
        {
            if (!IsInEditMode)
            {
                Content = _elementEditor.Text;
            }

            UpdateVisualState();
        }

        #endregion bool IsInEditMode property

        #region bool IsEditable property

        /// <summary>
        /// Identifies the <see cref="IsEditable" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyPropertyEx.Register<C1Tag, bool>(nameof(IsEditable), true, null,
            (c, o, n) => c.OnIsEditableChanged(), null, false);

        /// <summary>
        /// Gets or sets a value indicating whether the C1Tag is editable.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Changing IsEditable in either direction ends an ongoing edit. Setting IsInEditMode to
        /// false runs OnIsInEditModeChanged, which copies the editor's current text into Content
        /// without raising ContentUpdating or EndEdit.
        /// </summary>
        private void OnIsEditableChanged()
        {
            if (IsInEditMode)
            {
                IsInEditMode = false;
            }
        }
        #endregion bool IsEditable property

        #region bool IsTagEditable property

        /// <summary>
        /// Identifies the <see cref="IsTagEditable" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTagEditableProperty =
            DependencyPropertyEx.Register<C1Tag, bool>(nameof(IsTagEditable), true, null,
            (c, o, n) => c.OnIsTagEditableChanged(), null, false);

        /// <summary>
        /// Gets or sets the value specifying whether the C1Tag is editable.
        /// </summary>
        public bool IsTagEditable
        {
            get { return (bool)GetValue(IsTagEditableProperty); }
            set { SetValue(IsTagEditableProperty, value); }
        }

        /// <summary>
        /// Behaves like the IsEditable callback: an ongoing edit ends, and the editor text becomes
        /// Content without any cancellation event.
        /// </summary>
        private void OnIsTagEditableChanged()
        {
            if (IsInEditMode)
            {
                IsInEditMode = false;
            }
        }

        #endregion bool IsTagEditable property

        #region C1IconTemplate CloseIconTemplate property

        /// <summary>
        /// Identifies the <see cref="CloseIconTemplate" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseIconTemplateProperty =
            DependencyPropertyEx.Register<C1Tag, C1IconTemplate>(nameof(CloseIconTemplate), C1IconTemplate.Close, null,
               (c, o, n) => { }, null, false);

        /// <summary>
        /// Gets or sets the close icon of the C1Tag.
        /// </summary>
        public C1IconTemplate CloseIconTemplate
        {
            get { return (C1IconTemplate)GetValue(CloseIconTemplateProperty); }
            set { SetValue(CloseIconTemplateProperty, value); }
        }

        #endregion C1IconTemplate CloseIconTemplate property

        #region Style CloseIconStyle property

        /// <summary>
        /// Identifies the <see cref="CloseIconStyle" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty CloseIconStyleProperty =
            DependencyPropertyEx.Register<C1Tag, Style>(nameof(CloseIconStyle), null, null,
               (c, o, n) => { }, null, false);

        /// <summary>
        /// Gets or sets the style of the close button.
        /// </summary>
        public Style CloseIconStyle
        {
            get { return (Style)GetValue(CloseIconStyleProperty); }
            set { SetValue(CloseIconStyleProperty, value); }
        }

        #endregion Style CloseIconStyle property

        #region Member Variables
        [C1DependencyProperty]
        private bool _isInEditMode;

        /// <summary>
        /// Caret position recorded at the last SelectionChanged of the editor. IsDeletingText
        /// compares it with the current position.
        /// </summary>
        private int _prevSelectionStart;
        /// <summary>
        /// True only while SetAppendText is running, so Editor_TextChanged does not raise TagEdited
        /// for text set by that call.
        /// </summary>
        private bool _settingAppendText;
        [C1DependencyProperty]
        private bool _isEditable = true;
        [C1DependencyProperty]
        private bool _isTagEditable = true;

        [C1DependencyProperty]
        private Style _closeIconStyle;
        [C1DependencyProperty]
        private C1IconTemplate _closeIconTemplate = C1IconTemplate.Close;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Tag"/> class.
        /// </summary>
        public C1Tag()
        {
            LicenseHelper.Validate(typeof(C1Tag), this);
            // Attaches the key, mouse and focus handlers on the control itself. Editor and
            // remove-button handlers are attached later, once the template supplies those parts.
            InitializeModel();
        }
        #endregion Constructor

        #region Custom Update Visual
        /// <summary>
        /// Update visualState of C1Tag when switch Content/Edit Mode
        /// </summary>
        protected internal void UpdateVisualState()
        {
            // The parts exist only after OnApplyTemplate, so calls made before the template is
            // applied do nothing.
            if (_elementEditor == null || _elementContent == null)
            {
                return;
            }

            if (IsInEditMode)
            {
                _elementEditor.Opacity = 1;
                _elementEditor.IsHitTestVisible = true;
                _elementContent.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The editor is made almost fully transparent and ignores hit testing instead of
                // being collapsed. It therefore stays in the layout with its text intact while the
                // content presenter is shown.
                _elementEditor.Opacity = float.Epsilon;
                _elementEditor.IsHitTestVisible = false;
                _elementContent.Visibility = Visibility.Visible;
                // The presenter displays the editor's text directly, so it matches Content after
                // OnIsInEditModeChanged has copied that text.
                _elementContent.Content = _elementEditor.Text;
            }
        }
        #endregion Custom Update Visual

        #region Custom Method
        /// <summary>
        /// Replaces the editor text and selection while TagEdited is suppressed. For example,
        /// SetAppendText("apple", 2, 3) shows "apple" with the selection starting at index 2 and
        /// spanning three characters. Any SelectionChanged still updates _prevSelectionStart.
        /// </summary>
        internal void SetAppendText(string text, int start, int length)
        {
            _settingAppendText = true;
            _elementEditor.Text = text;
            _elementEditor.Select(start, length);
            _settingAppendText = false;
        }

        /// <summary>
        /// TagEdited is not suppressed here. If the tag was in edit mode, leaving it copies this
        /// text into Content through OnIsInEditModeChanged.
        /// </summary>
        internal void SetTextInternal(string text)
        {
            _elementEditor.Text = text;
            IsInEditMode = false;
        }

        /// <summary>
        /// Returns true when the current selection start is at or before the recorded one. With a
        /// recorded position of 5, a current start of 4 or 5 returns true and 6 returns false.
        /// </summary>
        internal bool IsDeletingText()
        {
            if (_prevSelectionStart >= _elementEditor.SelectionStart)
            {
                return true;
            }
            return false;
        }
        #endregion Custom Method

        #region Event
        /// <summary>
        /// Raised after a double-click has put the tag into edit mode and focused the editor.
        /// </summary>
        internal event RoutedEventHandler BeginEdit;
        private void OnBeginEdit(object sender, RoutedEventArgs e)
        {
            BeginEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the content needs to be updated.
        /// </summary>
        public event EventHandler<CancelEventArgs> ContentUpdating;
        /// <summary>
        /// Raises the <see cref="ContentUpdating"/> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnContentUpdating(object sender, CancelEventArgs e)
        {
            ContentUpdating?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised when an edit is committed, with the prior Content and the editor text. Both
        /// values are equal when nothing changed.
        /// </summary>
        internal event EventHandler<TagEndEditedEventArgs> EndEdit;
        private void OnEndEdit(object sender, TagEndEditedEventArgs e)
        {
            EndEdit?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when remove button is clicked.
        /// </summary>
        public event RoutedEventHandler RemoveButtonClicked;
        /// <summary>
        /// Raises the <see cref="RemoveButtonClicked"/> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnRemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            RemoveButtonClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the Tag is edited.
        /// </summary>
        public event TagEditedEventHandler TagEdited;

        /// <summary>
        /// Represents the method that will handle the <see cref="TagEdited"/> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        public delegate void TagEditedEventHandler(
          object sender, TagEditedEventArgs e);

        /// <summary>
        /// Raises the <see cref="TagEdited"/> event.
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        protected virtual void OnTagEdited(object sender, TagEditedEventArgs e)
        {
            TagEdited?.Invoke(this, e);
        }
        #endregion Event
        #region Event Handlers
        internal string Text
        {
            get { return _elementEditor.Text; }
        }

        /// <summary>
        /// Shared commit path for Enter (onKeyEnter true) and loss of focus (false); it does
        /// nothing outside edit mode. For example, with Content "red" and editor text "blue", a
        /// ContentUpdating handler that cancels leaves Enter in edit mode with all text selected.
        /// After a cancelled lost focus, the editor is reset to "red" and edit mode ends.
        /// </summary>
        private void TagEditFinishing(bool onKeyEnter)
        {
            if (!IsInEditMode)
            {
                return;
            }

            var newText = Text;
            var oldText = (string)Content;
            // Unchanged text skips ContentUpdating entirely but still ends edit mode and raises
            // EndEdit.
            if (newText.Equals(oldText))
            {
                IsInEditMode = false;
                OnEndEdit(this, new TagEndEditedEventArgs(oldText, newText));
                return;
            }

            var e = new CancelEventArgs();
            OnContentUpdating(this, e);
            if (!e.Cancel)
            {
                // Edit mode is left before EndEdit is raised, so Content already holds newText
                // when EndEdit handlers run.
                IsInEditMode = false;
                OnEndEdit(this, new TagEndEditedEventArgs(oldText, newText));
            }
            else
            {
                // On Enter the user stays in the editor with the rejected text selected, ready to
                // correct it.
                if (onKeyEnter)
                {
                    _elementEditor.Focus();
                    _elementEditor.SelectAll();
                }
                else
                {
                    // The editor is reverted first, so leaving edit mode copies the old value back
                    // into Content instead of the rejected text.
                    _elementEditor.Text = Content.ToString();
                    IsInEditMode = false;
                }
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks the left button press as handled so it does not continue bubbling to ancestor
            // elements.
            e.Handled = true;
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            OnRemoveButtonClicked(sender, e);
        }

        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text set through SetAppendText is skipped. All other text changes, including Escape
            // and SetTextInternal, raise TagEdited.
            if (!_settingAppendText)
            {
                OnTagEdited(this, new TagEditedEventArgs(_elementEditor.Text));
            }
        }

        private void Editor_SelectionChanged(object sender, RoutedEventArgs e)
        {
            _prevSelectionStart = _elementEditor.SelectionStart;
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Edit mode starts with the caret at the end of the existing text. The event is marked
            // handled only when edit mode actually begins.
            if (!IsInEditMode && IsEditable && IsTagEditable)
            {
                IsInEditMode = true;
                _elementEditor.Focus();
                _elementEditor.SelectionStart = _elementEditor.Text.Length;
                OnBeginEdit(this, new RoutedEventArgs());
                e.Handled = true;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Registered for PreviewKeyDown with handledEventsToo, so this runs during tunneling,
            // before the editor's own key handling. It runs whether or not the tag is in edit
            // mode.
            switch (e.Key)
            {
                case Key.Enter:
                    TagEditFinishing(true);
                    // Marking Enter handled keeps the editor's normal KeyDown handlers from also
                    // processing it.
                    e.Handled = true;
                    break;
                case Key.Escape:
                    // Escape discards the edit by restoring the editor from Content. Leaving edit
                    // mode then writes that same value back, and neither ContentUpdating nor
                    // EndEdit is raised.
                    _elementEditor.Text = Content.ToString();
                    IsInEditMode = false;
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus bubbles, so focus leaving the editor part also reaches this handler. A
            // cancelled update here reverts the text instead of keeping edit mode.
            TagEditFinishing(false);
        }

        #endregion Event Handlers

        #region Init Static
        static C1Tag()
        {
            // Makes the theme style keyed on C1Tag apply to this type instead of the base
            // control's style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
             typeof(C1Tag), new FrameworkPropertyMetadata(typeof(C1Tag)));
            InitializeStatic();
        }

        private static void InitializeStatic()
        {
            // The tag itself is excluded from tab navigation. InitializeUI does the same for the
            // editor and the remove button.
            IsTabStopProperty.OverrideMetadata(typeof(C1Tag), new FrameworkPropertyMetadata(false));
        }

        #endregion Init Static

        #region Model
        private void InitializeModel()
        {
            AddHandler(UIElement.PreviewKeyDownEvent, new KeyEventHandler(OnKeyDown), true);
            MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLeftButtonDown);
            MouseDoubleClick += new MouseButtonEventHandler(OnMouseDoubleClick);
            LostFocus += new RoutedEventHandler(OnLostFocus);
        }
        #endregion Model

        #region UI
        #region Fields
        private ContentPresenter _elementContent;

        private C1TextBoxBase _elementEditor;

        private C1Button _elementRemove;

        #endregion Fields
        /// <summary>
        /// Records whether handlers are attached to the current parts, so a re-applied template or
        /// Dispose detaches them exactly once.
        /// </summary>
        private bool IsUIInitialized
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a visual tree for the C1Tag.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (IsUIInitialized)
            {
                // Detaches from the old parts before the fields are overwritten with the parts
                // from the new template.
                FinalizeUI();
            }

            base.OnApplyTemplate();

            IsUIInitialized = true;

            // Parts are looked up by the names declared in the TemplatePart attributes. A part
            // that is missing or of another type yields null.
            _elementContent = GetTemplateChild("Content") as ContentPresenter;
            _elementEditor = GetTemplateChild("Editor") as C1TextBoxBase;
            _elementRemove = GetTemplateChild("Remove") as C1Button;

            InitializeUI();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the C1Tag and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only on the first disposal: handlers are detached, the remove
            // button is disposed and the part references are cleared. The base class is called in
            // every case.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                    _elementRemove?.Dispose();
                    _elementContent = null;
                    _elementEditor = null;
                    _elementRemove = null;
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeUI()
        {
            // The editor never takes focus through tab navigation; editing is reached by
            // double-click, which focuses it directly.
            _elementEditor.TextChanged += new TextChangedEventHandler(Editor_TextChanged);
            _elementEditor.IsTabStop = false;
            _elementEditor.SelectionChanged += new RoutedEventHandler(Editor_SelectionChanged);
            _elementRemove.IsTabStop = false;
            _elementRemove.Click += new RoutedEventHandler(RemoveButton_Click);
        }

        /// <summary>
        /// Mirrors InitializeUI and removes exactly the handlers it added to the editor and the
        /// remove button.
        /// </summary>
        private void FinalizeUI()
        {
            _elementEditor.TextChanged -= Editor_TextChanged;
            _elementEditor.SelectionChanged -= Editor_SelectionChanged;
            _elementRemove.Click -= RemoveButton_Click;
        }

        #endregion UI
    }
}
