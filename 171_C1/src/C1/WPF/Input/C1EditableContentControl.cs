using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using C1.WPF.Core;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Input
{
    /// <summary>
    /// Represents a base class for controls whose display content can be edited.
    /// </summary>
    [C1Control(NeedsInitializeStatic = true, GenerateCommonApi = true)]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    public abstract class C1EditableContentControl : ContentControl, IDisposable
    {
        [C1DependencyProperty]
        private bool _isEditable = true;

        internal bool IsDropDownOpen;

        private object _actualContent;
        /// <summary>
        /// When true, ActualContent is kept apart from Content instead of being written back to it.
        /// </summary>
        internal bool SeparateActualContent;

        #region Private Dependency Properties

        [C1DependencyProperty(OnChangedCallback = nameof(OnIsInEditModeChanged))]
        private bool _isInEditMode;
        [C1DependencyProperty]
        private Control _editControl;
        [C1DependencyProperty]
        private ContentPresenter _contentControl;
        [C1DependencyProperty]
        private TypeConverter _contentConverter;
        [C1DependencyProperty]
        private Style _validationDecoratorStyle;

        #endregion

        #region Static

        /// <summary>
        /// Identifies the <see cref="IsEditable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty;

        /// <summary>
        /// Identifies the <see cref="IsInEditMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty;

        /// <summary>
        /// Identifies the <see cref="EditControl"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditControlProperty;

        /// <summary>
        /// Identifies the <see cref="ContentControl"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentControlProperty;

        /// <summary>
        /// Identifies the <see cref="ContentConverter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentConverterProperty;

        /// <summary>
        /// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValidationDecoratorStyleProperty;

        static C1EditableContentControl()
        {
            IsEditableProperty = DependencyPropertyEx.Register<C1EditableContentControl, bool>(nameof(IsEditable), true, null, (c, o, n) => c.OnIsEditableChanged(), null, false);
            IsInEditModeProperty = DependencyPropertyEx.Register<C1EditableContentControl, bool>(nameof(IsInEditMode), false, null, (c, o, n) => c.OnIsInEditModeChanged(), null, false);
            EditControlProperty = DependencyPropertyEx.Register<C1EditableContentControl, Control>(nameof(EditControl), null, null, (c, o, n) => c.OnEditControlChanged(), null, false);
            ContentControlProperty = DependencyPropertyEx.Register<C1EditableContentControl, ContentPresenter>(nameof(ContentControl), null, null, (c, o, n) => c.OnContentControlChanged(), null, false);
            ContentConverterProperty = DependencyPropertyEx.Register<C1EditableContentControl, TypeConverter>(nameof(ContentConverter), null, null, (c, o, n) => { }, null, false);
            ValidationDecoratorStyleProperty = DependencyPropertyEx.Register<C1EditableContentControl, Style>(nameof(ValidationDecoratorStyle), null, null, (c, o, n) => { }, null, false);
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1EditableContentControl), new FrameworkPropertyMetadata(typeof(C1EditableContentControl)));
            InitializeStatic();
        }

        private static void InitializeStatic()
        {
            // Overrides the default of IsEnabled for this type only.
            IsEnabledProperty.OverrideMetadata(typeof(C1EditableContentControl), new FrameworkPropertyMetadata(true));
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1EditableContentControl"/> class.
        /// </summary>
        public C1EditableContentControl()
        {
            LicenseHelper.Validate(typeof(C1EditableContentControl), this);
            IsEnabledChanged += (s, e) => ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => ChangeVisualStateCommon(true);
            // GotFocus bubbles, so focus landing on the inner edit control also counts as this
            // control being focused.
            GotFocus += (s, e) =>
            {
                // The flag is set before the state change because ChangeVisualStateCommon reads
                // it.
                IsFocused = true;
                ChangeVisualStateCommon(true);
            };
            LostFocus += (s, e) =>
            {
                IsFocused = false;
                ChangeVisualStateCommon(true);
            };
            InitializeModel();
        }

        /// <summary>
        /// Releases unmanaged resources before the instance is reclaimed by garbage collection.
        /// </summary>
        ~C1EditableContentControl()
        {
            Dispose(false);
        }

        #endregion

        #region Template Parts

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            IsUIInitialized = true;

            // The first state is applied without transitions so the template does not animate into
            // place.
            ChangeVisualStateCommon(false);
        }

        #endregion

        #region Disposal

        /// <summary>
        /// True if the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases all unmanaged and--optionally--managed resources used by this <see cref="C1EditableContentControl"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // An explicit Dispose has already done the cleanup, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all unmanaged and--optionally--managed resources used by this <see cref="C1EditableContentControl"/>
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing. The finalizer passes false, so managed state is touched
            // only on an explicit Dispose.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }

                IsDisposed = true;
            }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// Gets or sets a value that determines whether this control can enter in edit mode.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Any change to IsEditable, in either direction, ends an edit in progress.
        /// </summary>
        private void OnIsEditableChanged()
        {
            if (IsInEditMode)
            {
                IsInEditMode = false;
            }
        }

        #endregion

        #region Value edit mode management

        /// <summary>
        /// Gets or sets a value that determines whether this control is in edit mode; that is, the user can edit the content displayed by this control.
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        #endregion

        #region UI composition

        /// <summary>
        /// Gets or sets the control to be shown in edit mode.
        /// </summary>
        public Control EditControl
        {
            get { return (Control)GetValue(EditControlProperty); }
            set { SetValue(EditControlProperty, value); }
        }

        private void OnEditControlChanged()
        {
            if (EditControl != null)
            {
                // The edit control is kept out of the tab order so Tab stops on this control.
                // OnGotFocus then passes focus on to the edit control.
                EditControl.IsTabStop = false;
            }
        }

        /// <summary>
        /// Gets or sets the control used for non-edit mode.
        /// </summary>
        public ContentPresenter ContentControl
        {
            get { return (ContentPresenter)GetValue(ContentControlProperty); }
            set { SetValue(ContentControlProperty, value); }
        }

        private void OnContentControlChanged()
        {
            // The template is copied and linked only if both are present when the presenter is
            // assigned. A ContentTemplate set later is not picked up here.
            if (ContentControl != null && ContentTemplate != null)
            {
                ContentControl.ContentTemplate = ContentTemplate;
                BindingEx.Bind(this, ContentTemplateProperty, ContentControl, "ContentTemplate");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="TypeConverter"/> used to turn the edited value into a string and back.
        /// </summary>
        public TypeConverter ContentConverter
        {
            get { return (TypeConverter)GetValue(ContentConverterProperty); }
            set { SetValue(ContentConverterProperty, value); }
        }

        /// <summary>
        /// This runs alongside the handler from the constructor. That one updates the common visual
        /// state, while this one refreshes the edit and display parts.
        /// </summary>
        private void C1EditableContentControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateVisualState();
        }

        #endregion

        #region Validation

        /// <summary>
        /// Gets or sets the <see cref="Style" /> used when this control provides validation information to the <see cref="C1ValidationDecorator" />.
        /// </summary>
        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        #endregion

        #region Event handling logic

        /// <summary>
        /// Gets a value that indicates whether this control has focus.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <summary>
        /// Called when the <see cref="ActualContent"/> value changes.
        /// </summary>
        /// <param name="old">The previous value.</param>
        /// <param name="new">The new value.</param>
        internal abstract void OnActualContentChanged(object old, object @new);

        internal object ActualContent
        {
            get
            {
                return _actualContent;
            }
            set
            {
                // This is a reference comparison on object, so two separately boxed equal values
                // still count as a change and raise OnActualContentChanged.
                if (value != _actualContent)
                {
                    object old = _actualContent;
                    _actualContent = value;
                    OnActualContentChanged(old, _actualContent);
                    // Unless SeparateActualContent is set, Content mirrors ActualContent. That
                    // raises OnContentChanged, whose equality guard then stops the round trip.
                    if (!SeparateActualContent)
                    {
                        Content = _actualContent;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the value of the content has changed.
        /// </summary>
        /// <param name="oldContent">The old content.</param>
        /// <param name="newContent">The new content.</param>
        protected sealed override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            // Without this guard, Content and ActualContent would keep setting each other.
            if (ActualContent != newContent)
            {
                ActualContent = newContent;
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            if (IsEditable)
            {
                // Edit mode follows keyboard focus within the control while it is editable. When
                // it is not editable, focus changes leave the mode untouched.
                IsInEditMode = IsKeyboardFocusWithin;
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // A null edit control is skipped here, so focus stays on this control.
            EditControl?.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Tab moves focus on from here only if no other handler took the key and tab
            // navigation is not turned off for this control. Shift reverses the direction.
            if (!e.Handled && e.Key == Key.Tab && KeyboardNavigation.GetTabNavigation(this) != KeyboardNavigationMode.None)
            {
                if (KeyboardEx.IsShiftPressed(e))
                {
                    e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                else
                {
                    e.Handled = this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsInEditMode && IsEditable)
            {
                IsInEditMode = true;
                // EditControl must be set by the time an editable control is clicked. Marking the
                // click handled stops it from bubbling further.
                EditControl.Focus();
                e.Handled = true;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // By default any key enters edit mode. Subclasses can narrow this through
            // ShouldEnterEditModeOnKeyDown.
            if (!IsInEditMode && IsEditable && ShouldEnterEditModeOnKeyDown(e.Key))
            {
                IsInEditMode = true;
            }
        }

        /// <summary>
        /// Subclasses override this to choose which keys start editing.
        /// </summary>
        protected virtual bool ShouldEnterEditModeOnKeyDown(Key key)
        {
            return true;
        }

        private bool IsUIInitialized { get; set; }

        #endregion

        #region Logic

        private void InitializeModel()
        {
            UpdateVisualState();

            MouseLeftButtonDown += new MouseButtonEventHandler(OnMouseLeftButtonDown);
            KeyDown += new KeyEventHandler(OnKeyDown);
            IsEnabledChanged += new DependencyPropertyChangedEventHandler(C1EditableContentControl_IsEnabledChanged);
        }

        /// <summary>
        /// Leaving edit mode reports EditCompleted when there were changes and EditCanceled
        /// otherwise. Entering edit mode reports EditStarted.
        /// </summary>
        protected virtual void OnIsInEditModeChanged()
        {
            if (!IsInEditMode)
            {
                if (IsDirty)
                {
                    OnEditCompleted();
                }
                else
                {
                    OnEditCanceled();
                }
            }
            else
            {
                OnEditStarted();
            }

            // The flag is reset only after the completed or cancelled handlers run, so they still
            // see the user's changes as dirty.
            IsDirty = false;
            UpdateVisualState();
        }

        /// <summary>
        /// Occurs when the edit operation is complete.
        /// </summary>
        public event EventHandler EditCompleted;

        /// <summary>
        /// Called when the edit operation is complete.
        /// </summary>
        protected virtual void OnEditCompleted()
        {
            if (EditCompleted != null)
            {
                EditCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs when the edit operation is cancelled.
        /// </summary>
        public event EventHandler EditCanceled;

        /// <summary>
        /// Called when the edit operation is cancelled.
        /// </summary>
        protected virtual void OnEditCanceled()
        {
            if (EditCanceled != null)
            {
                EditCanceled(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs when the edit operation is started.
        /// </summary>
        public event EventHandler EditStarted;

        /// <summary>
        /// Called when the edit operation is started.
        /// </summary>
        protected virtual void OnEditStarted()
        {
            if (EditStarted != null)
            {
                EditStarted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets a value that indicates whether any editing was performed by the user.
        /// </summary>
        public virtual bool IsDirty
        {
            // The base never reports changes and ignores writes, so unless a subclass overrides
            // this, leaving edit mode always raises EditCanceled.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Updates the control's visual state.
        /// </summary>
        protected internal void UpdateVisualState()
        {
            // Nothing changes until both the edit control and the presenter are assigned.
            if (EditControl == null || ContentControl == null)
            {
                return;
            }

            if (IsInEditMode)
            {
                EditControl.Opacity = 1;
                EditControl.IsHitTestVisible = true;
                ContentControl.Visibility = Visibility.Collapsed;
                // The presenter drops its content while hidden. On leaving edit mode it is filled
                // again from ActualContent, so nothing is lost.
                ContentControl.Content = null;
            }
            else
            {
                // The edit control stays in layout at near-zero opacity instead of being
                // collapsed, because a collapsed element cannot take keyboard focus. With hit
                // testing off, clicks reach this control and start editing through
                // OnMouseLeftButtonDown.
                EditControl.Opacity = float.Epsilon;
                EditControl.IsHitTestVisible = false;
                ContentControl.Visibility = Visibility.Visible;
                ContentControl.Content = ActualContent;
            }

            // The cursor shows an I-beam only while the control is editable, whether or not it is
            // in edit mode.
            Cursor = IsEditable ? Cursors.IBeam : Cursors.Arrow;
        }

        #endregion
        /// <summary>
        /// States are checked in priority order. Disabled wins over Focused, then MouseOver, then
        /// Normal.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled == false)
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

    }
}
