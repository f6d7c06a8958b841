/*
 * Swaps a templated control between a read-only presentation and an editor control. Content is
 * mirrored into ActualContent, and back unless SeparateActualContent is set. UpdateVisualState
 * either shows ContentControl with ActualContent or gives visibility, hit testing and tab stop to
 * EditControl, depending on IsInEditMode and IsDropDownOpen. Focus, a left click or a key press
 * turn IsInEditMode on, and the editor losing focus turns it off. Each change raises EditStarted,
 * EditCompleted or EditCanceled based on IsDirty, then resets it. Separately, mouse-over, enabled
 * and ForceMouseOver changes drive the MouseOver, Normal and Disabled visual states.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF
{
    /// <summary>
    /// Base class for editable controls (using a template).
    /// </summary>
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "Valid")]
    [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "InvalidUnfocused")]
    [TemplateVisualState(GroupName = "ValidationStatesStates", Name = "InvalidFocused")]
    [StyleTypedProperty(Property = "ValidationDecoratorStyle", StyleTargetType = typeof(C1ValidationDecorator))]
    public abstract class C1EditableContentControl : ContentControl
    {
        /// <summary>
        /// Setting this field triggers no update by itself; UpdateVisualState reads it and keeps
        /// the editor shown while it is true, even outside edit mode.
        /// </summary>
        internal bool IsDropDownOpen;

        /// <summary>
        /// Called from the ActualContent setter after the field is updated and before Content is
        /// synced.
        /// </summary>
        internal abstract void OnActualContentChanged(object old, object @new);

        object _actualContent;
        /// <summary>
        /// When true, ActualContent changes are not copied into Content, so the two may differ.
        /// </summary>
        internal bool SeparateActualContent;

        internal object ActualContent
        {
            get
            {
                return _actualContent;
            }
            set
            {
                // The object != operator compares references, so a new boxed 5 replacing an old
                // boxed 5 still counts as a change.
                if (value != _actualContent)
                {
                    object old = _actualContent;
                    _actualContent = value;
                    OnActualContentChanged(old, _actualContent);
                    // Writing Content re-enters OnContentChanged, which finds ActualContent
                    // already equal and stops, so the sync does not loop.
                    if (!SeparateActualContent)
                        Content = _actualContent;
                }
            }
        }

        /// <summary>
        /// Sealed so subclasses cannot bypass the Content to ActualContent sync.
        /// </summary>
        protected sealed override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (ActualContent != newContent)
                ActualContent = newContent;
        }

        /// <summary>
        /// Disabled takes precedence; otherwise ForceMouseOver shows MouseOver even when the
        /// pointer is elsewhere.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (IsMouseOver || ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                }
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        #region event

        /// <summary>
        /// Occurs when the edit mode completed.
        /// </summary>
        public event EventHandler EditCompleted;
        /// <summary>
        /// Occurs when the edit mode completed.
        /// </summary>
        protected virtual void OnEditCompleted()
        {
            // raise the event
            if (EditCompleted != null)
                EditCompleted(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the edit mode canceled.
        /// </summary>
        public event EventHandler EditCanceled;
        /// <summary>
        /// Occurs when the edit mode canceled.
        /// </summary>
        protected virtual void OnEditCanceled()
        {
            // raise the event
            if (EditCanceled != null)
                EditCanceled(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when the edit mode started.
        /// </summary>
        public event EventHandler EditStarted;
        /// <summary>
        /// Occurs when the edit mode started.
        /// </summary>
        protected virtual void OnEditStarted()
        {
            // raise the event
            if (EditStarted != null)
                EditStarted(this, new EventArgs());
        }

        #endregion event

        #region properties

        /// <summary>
        /// The base always reports false, so without an override every exit from edit mode raises
        /// EditCanceled.
        /// </summary>
        public virtual bool IsDirty
        {
            get
            {
                return false;
            }
            // The setter discards values; OnIsInEditModeChanged writes false here after every mode
            // switch.
            set
            {
            }
        }

        #endregion properties

        #region fields

        /// <summary>
        /// Defaults to true, so a new control enters edit mode on focus, click or key press unless
        /// this is turned off.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(C1EditableContentControl),
            new PropertyMetadata(true, OnIsEditablePropertyChanged));

        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(C1EditableContentControl),
            new PropertyMetadata(false, OnIsInEditModePropertyChanged));

        /// <summary>
        /// Has no default; UpdateVisualState does nothing until both this and ContentControl are
        /// set, and the focus and click handlers use it directly.
        /// </summary>
        protected static readonly DependencyProperty EditControlProperty = DependencyProperty.Register("EditControl", typeof(Control), typeof(C1EditableContentControl),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ContentControlProperty = DependencyProperty.Register("ContentControl", typeof(ContentPresenter), typeof(C1EditableContentControl),
            new PropertyMetadata(OnContentControlPropertyChanged));

        public static readonly DependencyProperty ContentConverterProperty = DependencyProperty.Register("ContentConverter", typeof(TypeConverter), typeof(C1EditableContentControl),
            new PropertyMetadata(null));

        internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1EditableContentControl),
            new PropertyMetadata(OnForceMouseOverPropertyChanged));

        public static readonly DependencyProperty ValidationDecoratorStyleProperty = DependencyProperty.Register(
            "ValidationDecoratorStyle", typeof(Style), typeof(C1EditableContentControl), new PropertyMetadata(null));

        #endregion fields

        #region ctor

        static C1EditableContentControl()
        {
            // The control itself starts out as no tab stop; EditControl_LostFocus later turns
            // IsTabStop back on.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1EditableContentControl), new FrameworkPropertyMetadata(typeof(C1EditableContentControl)));
            IsTabStopProperty.OverrideMetadata(typeof(C1EditableContentControl), new FrameworkPropertyMetadata(false));
            IsEnabledProperty.OverrideMetadata(typeof(C1EditableContentControl), new FrameworkPropertyMetadata(true));
        }

        /// <summary>
        /// Runs from the constructor, when EditControl is still null, so the UpdateVisualState call
        /// returns early.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // set visual state
            UpdateVisualState();

            // register events
            GotFocus += OnGotFocus;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            KeyDown += OnKeyDown;
            IsEnabledChanged += C1EditableContentControl_IsEnabledChanged;
        }

        #endregion ctor

        #region events for state management

        private void C1EditableContentControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateVisualState();
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus is routed, so it also fires when a child such as the editor gets focus;
            // only focus on the control itself starts editing here.
            if (sender == this && IsEditable)
            {
                IsInEditMode = true;
                var focused = PlatformIndependent.C1GetLogicalFocusedElement(this);
                // Focus moves to the editor only when there is no logical focused element, or it
                // lies inside this control, or it is this control.
                if (!(focused != null && !focused.GetAllParents().Contains(this)) || focused == this)
                {
                    // Removing before adding keeps a single subscription however often focus
                    // arrives.
                    EditControl.LostFocus -= EditControl_LostFocus;
                    EditControl.LostFocus += EditControl_LostFocus;
                    EditControl.Focus();
                    // Use this to remove this control from tab chain while the editor has focus.
                    IsTabStop = false;
                }
            }
        }

        /// <summary>
        /// Ends edit mode and undoes the IsTabStop = false set in OnGotFocus.
        /// </summary>
        private void EditControl_LostFocus(object sender, RoutedEventArgs e)
        {
            IsInEditMode = false;
            IsTabStop = true;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsInEditMode && IsEditable)
            {
                IsInEditMode = true;
                EditControl.Focus();
                // The click is marked handled after the editor is focused.
                e.Handled = true;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Edit mode is entered without moving focus. ShouldEnterEditModeOnKeyDown accepts
            // every key here and is the hook for filtering.
            if (!IsInEditMode && IsEditable && ShouldEnterEditModeOnKeyDown(e.Key))
            {
                IsInEditMode = true;
            }
        }

        protected virtual bool ShouldEnterEditModeOnKeyDown(Key key)
        {
            return true;
        }

        /// <summary>
        /// Update the visual state according to the edit mode, drop-down and IsEditable state
        /// </summary>
        protected internal void UpdateVisualState()
        {
            // Returns early until both template parts are assigned.
            if (EditControl == null || ContentControl == null)
                return;
            // An open drop-down keeps the editor visible even when IsInEditMode is false.
            if (IsInEditMode || IsDropDownOpen)
            {
                EditControl.Opacity = 1;
                EditControl.IsTabStop = true;
                EditControl.IsHitTestVisible = true;

                ContentControl.Visibility = Visibility.Collapsed;
                // The presenter is emptied while hidden and refilled from ActualContent when edit
                // mode ends.
                ContentControl.Content = null;
            }
            else
            {
                // The editor stays in the tree at a tiny nonzero opacity instead of being
                // collapsed, with tab stop and hit testing turned off.
                EditControl.Opacity = 0.000000000000000000000000000000000000000000001401298464324817;
                EditControl.IsTabStop = false;
                EditControl.IsHitTestVisible = false;

                ContentControl.Visibility = Visibility.Visible;
                ContentControl.Content = ActualContent;
            }
            // The cursor follows IsEditable regardless of mode.
            Cursor = IsEditable ? Cursors.IBeam : Cursors.Arrow;
        }

        #endregion events for state management

        #region properties

        /// <summary>
        /// Determines whether the control is editable.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }
        private static void OnIsEditablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1EditableContentControl;
            // The property is registered on this type, so d is an instance of it or of a subclass.
            Debug.Assert(obj != null);
            bool oldVal = (bool)e.OldValue;
            obj.OnIsEditableChanged(oldVal);
        }

        protected virtual void OnIsEditableChanged(bool oldValue)
        {
            // Any change of IsEditable, true to false or false to true, leaves edit mode.
            if (IsInEditMode)
                IsInEditMode = false;
        }

        /// <summary>
        /// Determines whether the control is in edit mode.
        /// </summary>
        public bool IsInEditMode
        {
            get
            {
                return (bool)GetValue(IsInEditModeProperty);
            }
            set
            {
                SetValue(IsInEditModeProperty, value);
            }
        }
        private static void OnIsInEditModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1EditableContentControl;
            Debug.Assert(obj != null);
            bool oldVal = (bool)e.OldValue;
            obj.OnIsInEditModeChanged(oldVal);
        }

        protected virtual void OnIsInEditModeChanged(bool oldValue)
        {
            // IsDirty is read before it is reset below, so handlers of these events still see the
            // value from the edit that just ended.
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

            // reset IsDirty flag
            IsDirty = false;

            // The visuals refresh after the events, so handlers run while the old layout is still
            // shown.
            UpdateVisualState();
        }

        /// <summary>
        /// The Control used to edit the ContentControl.
        /// </summary>
        protected Control EditControl
        {
            get
            {
                return (Control)GetValue(EditControlProperty);
            }
            set
            {
                SetValue(EditControlProperty, value);
            }
        }

        /// <summary>
        /// The ContentPresenter of the Control.
        /// </summary>
        public ContentPresenter ContentControl
        {
            get
            {
                return (ContentPresenter)GetValue(ContentControlProperty);
            }
            set
            {
                SetValue(ContentControlProperty, value);
            }
        }
        private static void OnContentControlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1EditableContentControl;
            Debug.Assert(obj != null);
            var oldVal = (ContentPresenter)e.OldValue;
            obj.OnContentControlChanged(oldVal);
        }

        private void OnContentControlChanged(ContentPresenter oldValue)
        {
            if (ContentControl != null)
            {
                // A presenter assigned while ContentTemplate is null gets no template copy and no
                // binding.
                if (ContentTemplate != null)
                {
                    ContentControl.ContentTemplate = ContentTemplate;
                    this.Bind(ContentTemplateProperty, ContentControl, "ContentTemplate");
                }
            }
        }

        /// <summary>
        /// Specifies the converter responsible for convert between C1ComboBoxItem and Text.
        /// </summary>
        public TypeConverter ContentConverter
        {
            get
            {
                return (TypeConverter)GetValue(ContentConverterProperty);
            }
            set
            {
                SetValue(ContentConverterProperty, value);
            }
        }

        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        /// <summary>
        /// Gates IsMouseOverChanged; it is private and starts true.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;

        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1EditableContentControl;
            Debug.Assert(obj != null);

            if (obj.IsMouseOverChanged != null && obj._throwIsMouseOverChanged)
            {
                obj.IsMouseOverChanged(obj, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
            }

            // The visual state updates whether or not anyone subscribes.
            obj.ChangeVisualStateCommon(true);
        }

        internal bool ForceMouseOver
        {
            get
            {
                return (bool)GetValue(ForceMouseOverProperty);
            }
            set
            {
                SetValue(ForceMouseOverProperty, value);
            }
        }
        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1EditableContentControl;
            Debug.Assert(obj != null);
            obj.ChangeVisualStateCommon(true);
        }

        public Style ValidationDecoratorStyle
        {
            get
            {
                return (Style)GetValue(ValidationDecoratorStyleProperty);
            }
            set
            {
                SetValue(ValidationDecoratorStyleProperty, value);
            }
        }

        #endregion properties

        #region methods

        public C1EditableContentControl()
        {
            // The first display gets its state without transitions, while later enabled changes
            // animate. IsEnabledChanged also reaches UpdateVisualState through
            // SetCustomDefaultValues, so both the common state and the editor layout refresh.
            Loaded += (a, b) => ChangeVisualStateCommon(false);
            IsEnabledChanged += (s, a) => ChangeVisualStateCommon(true);
            SetCustomDefaultValues();
        }

        public override void OnApplyTemplate()
        {
            var errMsg = string.Empty;

            base.OnApplyTemplate();

            if (!string.IsNullOrEmpty(errMsg))
            {
                if (this.Template == null) return; // in design mode?
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", "C1EditableContentControl", errMsg));
                }
            }
            else
            {
                // Sets the current CommonStates state without transitions once the template is
                // applied.
                ChangeVisualStateCommon(false);
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // IsMouseOver changes reach OnIsMouseOverPropertyChanged through this override, since
            // this class registers no metadata for that property.
            if (e.Property == IsMouseOverProperty)
                OnIsMouseOverPropertyChanged(this, e);
        }

        #endregion methods
    }
}
