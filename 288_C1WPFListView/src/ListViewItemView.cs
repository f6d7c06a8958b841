/*
 * Implements a templated list-view item that switches between preview and full visual states,
 * mirrors its selection in a template check box, and shifts a hinting element by a clamped offset.
 * OnApplyTemplate detaches the previous check box, looks up the three required template parts, and
 * applies the preview, common and selection states without transitions before wiring the new check
 * box. After that, dependency-property change callbacks drive the visual state groups. State
 * drives preview or full, IsSelected drives selection and the check box, ShowCheckBox drives check
 * box show or hide, and IsEnabled, IsFocused and the inherited IsMouseOver drive the common group.
 * Hinting and StopHinting use the template parts directly, so they depend on the template having
 * been applied, and a user click on the check box is passed on to subscribers of
 * CheckboxClickedChanged.
 */
using C1.Util.Licensing;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;
using C1.WPF.Core;
using System;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents the visual item of a list view.
    /// </summary>
    [TemplatePart(Name = HintingElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = HintingCheckMarkElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = CheckBoxElementName, Type = typeof(CheckBox))]
    [TemplateVisualState(Name = "Preview", GroupName = "PreviewStates")]
    [TemplateVisualState(Name = "Full", GroupName = "PreviewStates")]
    [TemplateVisualState(Name = "Show", GroupName = "ShowCheckBoxStateStates")]
    [TemplateVisualState(Name = "Hide", GroupName = "ShowCheckBoxStateStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
    [TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
    public class ListViewItemView : ContentControl
    {
        #region Fields for template parts and const
        /// <summary>
        /// True between a successful template load and the next OnApplyTemplate, and it tells
        /// OnApplyTemplate whether the previous check box must first be detached through
        /// FinalizeUI. It is reset to false when a required part fails verification.
        /// </summary>
        internal bool _isLoaded;

        #region Hinting
        /// <summary>
        /// Element whose render transform is shifted while hinting. It is assigned in
        /// OnApplyTemplate and is null before that.
        /// </summary>
        internal FrameworkElement _elementHinting;
        internal const string HintingElementName = "Hinting";
        #endregion

        #region Hinting Check Mark
        /// <summary>
        /// Shown at full opacity by Hinting and hidden again by StopHinting.
        /// </summary>
        internal FrameworkElement _elementHintingCheckMark;
        internal const string HintingCheckMarkElementName = "HintingCheckMark";
        #endregion

        #region CheckBox
        /// <summary>
        /// Check box that mirrors IsSelected. Its Click is passed on through
        /// CheckboxClickedChanged.
        /// </summary>
        internal CheckBox _elementCheckBox;
        internal const string CheckBoxElementName = "CheckBox";
        #endregion
        #endregion

        #region Event for each part
        /// <summary>
        /// Raised with this item as sender whenever the check box's Click fires. Setting IsChecked
        /// from code does not raise Click, so syncing the check box from IsSelected never raises
        /// this event.
        /// </summary>
        internal event EventHandler CheckboxClickedChanged;
        #endregion

        #region Hintings
        /// <summary>
        /// Start The Hinting
        /// </summary>
        /// <param name="orientation">Orientatio of listview</param>
        /// <param name="offset">offset that each item should be moved</param>
        internal void Hinting(Orientation orientation, double offset)
        {
            double endOffstet = 0;

            // Clamps the offset to at most 20 in magnitude and keeps its sign. For example, 12
            // stays 12, 35 becomes 20 and -50 becomes -20. A NaN offset fails this test and
            // reaches Math.Sign, which throws ArithmeticException.
            if (Math.Abs(offset) < 20)
            {
                endOffstet = offset;
            }
            else
            {
                endOffstet = 20 * Math.Sign(offset);
            }

            // Only the axis that matches the orientation is written, so the other axis keeps its
            // previous value until StopHinting zeroes both.
            var hintingTransform = GetHintingTransform();
            if (orientation == Orientation.Vertical)
                hintingTransform.Y = endOffstet;
            else
                hintingTransform.X = endOffstet;

            // Both hinting parts must already have been assigned by OnApplyTemplate, because these
            // fields are null until then.
            _elementHintingCheckMark.Opacity = 1;
        }

        /// <summary>
        /// Stop The Hinting
        /// </summary>
        internal void StopHinting()
        {
            // Resets both axes whatever orientation Hinting used, so the element returns to its
            // untranslated position.
            var hintingTransform = GetHintingTransform();
            hintingTransform.X = 0;
            hintingTransform.Y = 0;
            _elementHintingCheckMark.Opacity = 0;
        }

        /// <summary>
        /// Helper method to get translate transform
        /// </summary>
        /// <returns>Translate transform</returns>
        private TranslateTransform GetHintingTransform()
        {
            // Reuses an existing TranslateTransform, so repeated hinting calls only update it. Any
            // other kind of RenderTransform on the element is replaced rather than combined.
            var hintingTransform = this._elementHinting.RenderTransform as TranslateTransform;
            if (hintingTransform == null)
            {
                hintingTransform = new TranslateTransform();
                this._elementHinting.RenderTransform = hintingTransform;
            }

            return hintingTransform;
        }
        #endregion

        #region Checkbox
        void _elementCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Passes on the check box's routed event args unchanged, with this item rather than
            // the check box as sender.
            if (CheckboxClickedChanged != null)
                CheckboxClickedChanged(this, e);
        }

        /// <summary>
        /// Revert check state
        /// </summary>
        internal void RevertCheckboxCheckedChange()
        {
            // Always unchecks the box instead of restoring its earlier value, and it leaves
            // IsSelected unchanged.
            _elementCheckBox.IsChecked = false;
        }

        /// <summary>
        /// Update CheckBox state
        /// </summary>
        /// <param name="useTransition"></param>
        internal void UpdateCheckBoxState(bool useTransition = false)
        {
            // Does nothing before a check box part has been found.
            if (_elementCheckBox != null)
            {
                // The state is requested on the check box element itself, not on this item, so
                // Show and Hide are states of the check box's own template.
                if (ShowCheckBox)
                    VisualStateManagerEx.GoToState(_elementCheckBox, "Show", useTransition);
                else
                    VisualStateManagerEx.GoToState(_elementCheckBox, "Hide", useTransition);
            }
        }
        #endregion

        #region Visual State Update
        /// <summary>
        /// Change visual state for preview or full mode
        /// </summary>
        /// <param name="useTransitions">If should use transition or not</param>
        protected void ChangeVisualStatePreview(bool useTransitions)
        {
            // State has only the two values Preview and Full, so one of these branches always
            // runs.
            if (State == C1ListBoxItemState.Preview)
            {
                VisualStateManagerEx.GoToState(this, "Preview", useTransitions);
            }
            else if (State == C1ListBoxItemState.Full)
            {
                VisualStateManagerEx.GoToState(this, "Full", useTransitions);
            }
        }

        /// <summary>
        /// Change Visual state in common state group
        /// </summary>
        /// <param name="useTransitions"></param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // The branches set a priority of Disabled, then Focused, then MouseOver, then Normal.
            // For example, an enabled item that is focused and under the mouse shows Focused.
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

        /// <summary>
        /// Change State based on Selected Status
        /// </summary>
        /// <param name="useTransitions"></param>
        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            // Chooses Selected or Unselected from the current IsSelected value, whatever the
            // previous state was.
            if (IsSelected)
            {
                VisualStateManagerEx.GoToState(this, "Selected", useTransitions);
            }
            else if (!IsSelected)
            {
                VisualStateManagerEx.GoToState(this, "Unselected", useTransitions);
            }
        }
        #endregion

        #region DependencyProperty
        #region State
        /// <summary>
        /// Defaults to Full. Each change re-runs the preview state group with transitions.
        /// </summary>
        public C1ListBoxItemState State
        {
            get { return (C1ListBoxItemState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
        public static readonly DependencyProperty StateProperty = DependencyPropertyEx.Register<ListViewItemView, C1ListBoxItemState>(nameof(State),
            C1ListBoxItemState.Full,
            null,
            (c, o, n) => c.OnStatePropertyChanged(o, n));
        /// <summary>
        /// The old and new values are not used, because ChangeVisualStatePreview reads State again.
        /// </summary>
        private void OnStatePropertyChanged(C1ListBoxItemState oldValue, C1ListBoxItemState newValue)
        {
            ChangeVisualStatePreview(true);
        }
        #endregion

        #region PreviewContent
        /// <summary>
        /// Defaults to null, and its change callback triggers no visual-state update in this class.
        /// </summary>
        public object PreviewContent
        {
            get { return GetValue(PreviewContentProperty); }
            set { SetValue(PreviewContentProperty, value); }
        }
        public static readonly DependencyProperty PreviewContentProperty = DependencyPropertyEx.Register<ListViewItemView, object>(nameof(PreviewContent),
            default(object),
            null,
            (c, o, n) => c.OnPreviewContentPropertyChanged(o, n));
        private void OnPreviewContentPropertyChanged(object oldValue, object newValue)
        {
        }
        #endregion

        #region PreviewContentTemplate
        /// <summary>
        /// Defaults to null, and changing it runs an empty callback.
        /// </summary>
        public DataTemplate PreviewContentTemplate
        {
            get { return (DataTemplate)GetValue(PreviewContentTemplateProperty); }
            set { SetValue(PreviewContentTemplateProperty, value); }
        }
        public static readonly DependencyProperty PreviewContentTemplateProperty = DependencyPropertyEx.Register<ListViewItemView, DataTemplate>(nameof(PreviewContentTemplate),
            default(DataTemplate),
            null,
            (c, o, n) => c.OnPreviewContentTemplatePropertyChanged(o, n));
        private void OnPreviewContentTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
        {
        }
        #endregion

        #region IsSelected
        /// <summary>
        /// Item's IsSelected property. when the item was selected or unselected, the IsSelected property. value will be set.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyPropertyEx.Register<ListViewItemView, bool>(nameof(IsSelected),
            default(bool),
            null,
            (c, o, n) => c.OnIsSelectedPropertyChanged(o, n));

        /// <summary>
        /// IsSelected property's Change event, for change val
        /// </summary>
        private void OnIsSelectedPropertyChanged(bool oldValue, bool newValue)
        {
            // The check box is synced first, then the selection visual state is applied with
            // transitions.
            OnIsSelectedChanged(oldValue);
            ChangeVisualStateSelection(true);
        }

        private void OnIsSelectedChanged(bool oldValue)
        {
            // Before the template is applied the check box is null. InitializeUI later copies the
            // current IsSelected into it.
            if (_elementCheckBox != null)
                _elementCheckBox.IsChecked = IsSelected;
        }
        #endregion

        #region CornerRadius
        /// <summary>
        /// Defaults to zero radius on all corners, and its change callback does nothing here.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public static readonly DependencyProperty CornerRadiusProperty = DependencyPropertyEx.Register<ListViewItemView, CornerRadius>(nameof(CornerRadius),
            default(CornerRadius),
            null,
            (c, o, n) => c.OnCornerRadiusPropertyChanged(o, n));
        private void OnCornerRadiusPropertyChanged(CornerRadius oldValue, CornerRadius newValue)
        {
        }
        #endregion

        #region ShowCheckBox
        /// <summary>
        /// This Property's set to true, each item will show CheckBox
        /// </summary>
        public bool ShowCheckBox
        {
            get { return (bool)GetValue(ShowCheckBoxProperty); }
            set { SetValue(ShowCheckBoxProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ShowCheckBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxProperty = DependencyPropertyEx.Register<ListViewItemView, bool>(nameof(ShowCheckBox),
            default(bool),
            null,
            (c, o, n) => c.OnShowCheckBoxPropertyChanged(o, n));

        /// <summary>
        /// ShowCheckBox property's change event.
        /// </summary>
        private void OnShowCheckBoxPropertyChanged(bool oldValue, bool newValue)
        {
            // Re-applies the check box Show or Hide state with transitions.
            OnShowCheckBoxChanged(oldValue);
        }

        /// <summary>
        /// OnShowCheckBox property's change event, this event will update the CheckBox state.
        /// </summary>
        private void OnShowCheckBoxChanged(bool oldValue)
        {
            UpdateCheckBoxState(true);
        }
        #endregion

        #region MouseOverBrush
        /// <summary>
        /// Defaults to null, and no code in this class reads it.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<ListViewItemView, Brush>(nameof(MouseOverBrush),
            default(Brush),
            null,
            (c, o, n) => c.OnMouseOverBrushPropertyChanged(o, n));
        private void OnMouseOverBrushPropertyChanged(Brush oldValue, Brush newValue)
        {
        }
        #endregion

        #region FocusBrush
        /// <summary>
        /// Defaults to null, and its change callback is empty.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<ListViewItemView, Brush>(nameof(FocusBrush),
            default(Brush),
            null,
            (c, o, n) => c.OnFocusBrushPropertyChanged(o, n));
        private void OnFocusBrushPropertyChanged(Brush oldValue, Brush newValue)
        {
        }
        #endregion

        #region IsMouseOver
        /// <summary>
        /// Runs from the OnPropertyChanged override, because IsMouseOver is inherited and has no
        /// callback registered in this class.
        /// </summary>
        private void OnIsMouseOverPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateCommon(true);
        }
        #endregion

        #region IsFocused
        /// <summary>
        /// Item's Focused check
        /// </summary>
        public bool IsFocused
        {
            // This declaration hides the inherited read-only UIElement.IsFocused, so inside this
            // class IsFocused means this settable property. The GotFocus and LostFocus handlers
            // keep it in step.
            get { return (bool)GetValue(IsFocusedProperty); }
            set { SetValue(IsFocusedProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="IsFocused"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyPropertyEx.Register<ListViewItemView, bool>(nameof(IsFocused),
            default(bool),
            null,
            (c, o, n) => c.OnIsFocusedPropertyChanged(o, n));

        /// <summary>
        /// Re-evaluates the common group with transitions, because focus outranks mouse-over.
        /// </summary>
        private void OnIsFocusedPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateCommon(true);
        }
        #endregion

        #region SelectedBackground
        /// <summary>
        /// Defaults to null, and changing it triggers nothing in this class.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyPropertyEx.Register<ListViewItemView, Brush>(nameof(SelectedBackground),
            default(Brush),
            null,
            (c, o, n) => c.OnSelectedBackgroundPropertyChanged(o, n));
        private void OnSelectedBackgroundPropertyChanged(Brush oldValue, Brush newValue)
        {
        }
        #endregion

        /// <summary>
        ///  Lose Focus event for item, Set IsFocused property to false.
        /// </summary>
        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus and LostFocus are bubbling routed events, so focus moving into or out of a
            // descendant such as the check box also reaches these handlers.
            IsFocused = false;
        }

        /// <summary>
        /// Got focus event for item, Set IsFocused property to true;
        /// </summary>
        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }
        #endregion

        #region Ctor
        static ListViewItemView()
        {
            // Makes the default style lookup use this type as its key, so an implicit style for
            // ListViewItemView supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListViewItemView), new FrameworkPropertyMetadata(typeof(ListViewItemView)));
        }

        /// <summary>
        /// Starts at -1 until code that owns the item assigns it.
        /// </summary>
        internal int Index
        {
            get; set;
        } = -1;

        public ListViewItemView()
        {
            // Validation runs first, before any handlers are attached.
            LicenseHelper.Validate(typeof(ListViewItemView), this);

            // Applies all three state groups without transitions when the item loads, so it
            // appears directly in its current state instead of animating into it.
            Loaded += (a, c) =>
            {
                ChangeVisualStatePreview(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateSelection(false);
            };

            // A change to IsEnabled can switch between Disabled and the other common states, so
            // that group is re-evaluated.
            IsEnabledChanged += (s, a) =>
            {
                ChangeVisualStateCommon(true);
            };

            // These handlers are what keep the custom IsFocused property updated.
            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;
        }
        #endregion

        #region Initial State
        /// <summary>
        /// Called only after template verification reported no errors. It relies on
        /// _elementCheckBox having been assigned.
        /// </summary>
        private void InitializeUI()
        {
            // initialize properties on UI
            _elementCheckBox.SetBinding(Control.HorizontalContentAlignmentProperty,
                        new Binding().From(this, x => x.HorizontalContentAlignment));
            // Keeps the check box's content alignment bound to this item's alignment, so later
            // changes on the item carry over.
            _elementCheckBox.SetBinding(Control.VerticalContentAlignmentProperty,
                        new Binding().From(this, x => x.VerticalContentAlignment));

            // FinalizeUI removes this handler on the next template application, so an old check
            // box no longer forwards clicks.
            _elementCheckBox.Click += _elementCheckBox_Click;
            // Copies any selection made before the template existed.
            _elementCheckBox.IsChecked = IsSelected;
        }

        /// <summary>
        /// Works on the check box from the previous template, before the field is overwritten.
        /// </summary>
        private void FinalizeUI()
        {
            if (_elementCheckBox != null)
            {
                _elementCheckBox.Click -= _elementCheckBox_Click;
                // Clears the old check box's content when it is discarded.
                _elementCheckBox.Content = null;
            }
        }
        #endregion

        #region Override
        /// <summary>
        /// Swaps template parts. The old check box is detached first, then the new parts are
        /// fetched, and the states and wiring are applied only if all parts verified.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // unload old elements
            if (_isLoaded)
            {
                _isLoaded = false;
                FinalizeUI();
            }

            // load new elements
            var errors = string.Empty;
            // _isLoaded is set to true before the parts are checked, and it is reset below if any
            // part fails.
            base.OnApplyTemplate();
            _isLoaded = true;

            // get template parts
            _elementHinting = GetTemplateChild<FrameworkElement>(HintingElementName, true, ref errors);
            _elementHintingCheckMark = GetTemplateChild<FrameworkElement>(HintingCheckMarkElementName, true, ref errors);
            _elementCheckBox = GetTemplateChild<CheckBox>(CheckBoxElementName, true, ref errors);

            // check errors
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template at all, the parts are absent, so the method returns quietly and
                // leaves the part fields possibly null.
                if (Template == null) return;

                // At design time a faulty template is tolerated without throwing. Otherwise
                // InvalidOperationException carries the collected details.
                if (!ViewEx.IsDesignTime(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to ListViewItemView.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Applies states without transitions so that the new template shows the current
                // state at once, and then wires the check box.
                ChangeVisualStatePreview(false);
                ChangeVisualStateCommon(false);
                ChangeVisualStateSelection(false);

                // initialize UI logic
                InitializeUI();
            }
        }

        /// <summary>
        /// Look for template part by name.
        /// </summary>
        /// <typeparam name="T">Type expected for the template part.</typeparam>
        /// <param name="childName">Template part name.</param>
        /// <param name="required">Whether the part is required.</param>
        /// <param name="errors">Error messages, if there were errors loading the template.</param>
        /// <returns>The specified template part.</returns>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // Typed wrapper over FrameworkElement.GetTemplateChild. The result is null when the
            // part is missing or of another type, because of the as cast, and ApplyTemplateHelper
            // records any problem in errors.
            var child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Look for template resource by name.
        /// </summary>
        /// <typeparam name="T">Type expected for the template part.</typeparam>
        /// <param name="resourceName">Template resource name.</param>
        /// <param name="required">Whether the resource is required.</param>
        /// <param name="errors">Error messages, if there were errors loading the template.</param>
        /// <returns>The specified template resource.</returns>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // Looks up the key in the root element's own Resources dictionary. The indexer gives
            // null for a missing key, which is then verified like a template part.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        /// <summary>
        /// Look for template storyboard by name.
        /// </summary>
        /// <param name="resourceName">Template resource name.</param>
        /// <param name="required">Whether the resource is required.</param>
        /// <param name="errors">Error messages, if there were errors loading the template.</param>
        /// <returns>The specified storyboard.</returns>
        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            // Convenience overload that expects the resource to be a Storyboard.
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The base handler runs first, then IsMouseOver changes are routed to update the
            // common visual state group.
            base.OnPropertyChanged(e);
            if (e.Property == IsMouseOverProperty)
                OnIsMouseOverPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }
        #endregion
    }
}
