/*
 * Defines a templated list item control that maps its enabled, focus, hover, preview, selection
 * and check box states onto named visual states through VisualStateManagerEx. OnApplyTemplate
 * looks up the Hinting, HintingCheckMark, CheckBox and Content parts, sets the initial visual
 * states without transitions and wires up the check box. If the template is applied again, or the
 * item is disposed, FinalizeUI first detaches the handlers on the old check box. Dependency
 * property change callbacks and mouse, focus and enabled events re-run the matching
 * ChangeVisualState method. Internal callers move the Hinting part with a clamped translate offset
 * through Hinting and StopHinting, and listen to CheckboxCheckedChanged, which the check box's
 * Click raises.
 */
using C1.WPF.Core;
using C1.Util.Licensing;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.CodeGeneration;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Represents an item inside a list view.
    /// </summary>
    [C1Control(GenerateCommonApi = true)]
    [C1TemplatePart(Name = "Hinting", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "HintingCheckMark", Type = typeof(FrameworkElement))]
    [C1TemplatePart(Name = "CheckBox", Type = typeof(C1CheckBox))]
    [C1TemplatePart(Name = "Content", Type = typeof(ContentPresenter))]

    [C1VisualState(Condition = "State == C1ListBoxItemState.Preview", Name = "Preview", GroupName = "Preview")]
    [C1VisualState(Condition = "State == C1ListBoxItemState.Full", Name = "Full", GroupName = "Preview")]

    [C1VisualState(Condition = "IsSelected", Name = "Selected", GroupName = "Selection")]
    [C1VisualState(Name = "Unselected", GroupName = "Selection")]

    [TemplatePart(Name = "Hinting", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "HintingCheckMark", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "CheckBox", Type = typeof(C1CheckBox))]
    [TemplatePart(Name = "Content", Type = typeof(ContentPresenter))]

    [TemplateVisualState(GroupName = "CommonStates", Name = "Normal")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "MouseOver")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Focused")]
    [TemplateVisualState(GroupName = "CommonStates", Name = "Disabled")]

    [TemplateVisualState(GroupName = "PreviewStates", Name = "Preview")]
    [TemplateVisualState(GroupName = "PreviewStates", Name = "Full")]

    [TemplateVisualState(GroupName = "SelectionStates", Name = "Selected")]
    [TemplateVisualState(GroupName = "SelectionStates", Name = "Unselected")]
    public class ListViewItemView : C1ContentControl
    {
        // Each change to State re-runs ChangeVisualStatePreview with transitions, so the template
        // switches between its Preview and Full states.
        [C1DependencyProperty]
        private C1ListBoxItemState _state = C1ListBoxItemState.Full;

        /// <summary>
        /// Identifies the <see cref="State"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyPropertyEx.Register<ListViewItemView, C1ListBoxItemState>(nameof(State),
                C1ListBoxItemState.Full,
                null,
                (ListViewItemView c, C1ListBoxItemState o, C1ListBoxItemState n) => { c.ChangeVisualStatePreview(true); }
                );

        // The change callback for PreviewContent is empty; the value is only stored and read back
        // through the property.
        [C1DependencyProperty]
        private object _previewContent;

        /// <summary>
        /// Identifies the <see cref="PreviewContent"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreviewContentProperty =
            DependencyPropertyEx.Register<ListViewItemView, object>(nameof(PreviewContent),
                null,
                null,
                (ListViewItemView c, object o, object n) => { }
                );

        [C1DependencyProperty]
        private DataTemplate _previewContentTemplate;

        /// <summary>
        /// Identifies the <see cref="PreviewContentTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PreviewContentTemplateProperty =
            DependencyPropertyEx.Register<ListViewItemView, DataTemplate>(nameof(PreviewContentTemplate),
                null,
                null,
                (ListViewItemView c, DataTemplate o, DataTemplate n) => { }
                );

        // Each change to IsSelected goes through OnIsSelectedChanged, which copies the value onto
        // the template's check box and updates the Selection visual state.
        [C1DependencyProperty]
        private bool _isSelected;

        /// <summary>
        /// Identifies the <see cref="IsSelected"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyPropertyEx.Register<ListViewItemView, bool>(nameof(IsSelected),
                false,
                null,
                (ListViewItemView c, bool o, bool n) => { c.OnIsSelectedChanged(); }
                );

        // The change callback for IsCursor is empty, so setting it triggers no visual state change
        // in this class.
        [C1DependencyProperty]
        private bool _isCursor;

        /// <summary>
        /// Identifies the <see cref="IsCursor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCursorProperty =
            DependencyPropertyEx.Register<ListViewItemView, bool>(nameof(IsCursor),
                false,
                null,
                (ListViewItemView c, bool o, bool n) => { }
                );

        // Each change to ShowCheckBox runs UpdateCheckBoxState with transitions, switching between
        // the Show and Hide states.
        [C1DependencyProperty]
        private bool _showCheckBox;

        /// <summary>
        /// Identifies the <see cref="ShowCheckBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxProperty =
            DependencyPropertyEx.Register<ListViewItemView, bool>(nameof(ShowCheckBox),
                false,
                null,
                (ListViewItemView c, bool o, bool n) => { c.OnShowCheckBoxChanged(); }
                );

        // The change callbacks for this brush and the two brushes below are empty; the values are
        // only stored and read back through their properties.
        [C1DependencyProperty]
        private Brush _mouseOverBrush;

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<ListViewItemView, Brush>(nameof(MouseOverBrush),
                null,
                null,
                (ListViewItemView c, Brush o, Brush n) => { }
                );


        [C1DependencyProperty]
        private Brush _cursorBorderBrush;

        /// <summary>
        /// Identifies the <see cref="CursorBorderBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CursorBorderBrushProperty =
            DependencyPropertyEx.Register<ListViewItemView, Brush>(nameof(CursorBorderBrush),
                null,
                null,
                (ListViewItemView c, Brush o, Brush n) => { }
                );

        [C1DependencyProperty]
        private Brush _selectedBackground;

        /// <summary>
        /// Identifies the <see cref="SelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyPropertyEx.Register<ListViewItemView, Brush>(nameof(SelectedBackground),
                null,
                null,
                (ListViewItemView c, Brush o, Brush n) => { }
                );



        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewItemView"/> class.
        /// </summary>
        public ListViewItemView()
        {
            LicenseHelper.Validate(typeof(ListViewItemView), this);

            // Enabling, disabling and hover changes each re-evaluate the common state group, where
            // Disabled, Focused and MouseOver take priority over Normal.
            IsEnabledChanged += (s, e) => ChangeVisualStateCommon(true);
            MouseEnter += (s, e) => ChangeVisualStateCommon(true);
            MouseLeave += (s, e) => ChangeVisualStateCommon(true);

            // IsFocused is set before the state update because ChangeVisualStateCommon reads it.
            // GotFocus and LostFocus are bubbling routed events, so focus moving into a child,
            // such as the check box, also reaches these handlers.
            GotFocus += (s, e) => { IsFocused = true; ChangeVisualStateCommon(true); };
            LostFocus += (s, e) => { IsFocused = false; ChangeVisualStateCommon(true); };
        }

        static ListViewItemView()
        {
            // override the DefaultStyleKeyProperty value to let WPF fetch the style for us automatically.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListViewItemView), new FrameworkPropertyMetadata(typeof(ListViewItemView)));
        }


        #region ** internal

        // Starts at -1 and keeps that value until an internal caller assigns it.
        internal int Index { get; set; } = -1;

        private FrameworkElement _elementHinting;
        private FrameworkElement _elementHintingCheckMark;
        private C1CheckBox _elementCheckBox;
        private ContentPresenter _elementContent;

        // Raised from the check box's Click handler, with this item as the sender.
        internal event EventHandler CheckboxCheckedChanged;

        // Moves the Hinting part along one axis by the offset, clamped to the range -20 to 20, and
        // makes the check mark fully opaque. It relies on OnApplyTemplate having found the Hinting
        // and HintingCheckMark parts.
        internal void Hinting(Orientation orientation, double offset)
        {
            double finalOffset = 0;
            // An offset of 12 passes through unchanged, 35 becomes 20 and -50 becomes -20. An
            // offset of 0 gives no movement, but the check mark still becomes visible.
            if (Math.Abs(offset) < 20)
            {
                finalOffset = offset;
            }
           else
            {
                finalOffset = 20 * Math.Sign(offset);
            }
            TranslateTransform tranform = GetHintingTransform();
            // Only the Y or the X component is written, so the other axis keeps whatever value it
            // already had.
            if (orientation == Orientation.Vertical)
            {
                tranform.Y = finalOffset;
            }
            else
            {
                tranform.X = finalOffset;
            }
            _elementHintingCheckMark.Opacity = 1;
        }

        // Puts both translate components back to zero and hides the check mark, undoing any offset
        // from Hinting.
        internal void StopHinting()
        {
            TranslateTransform tranform = GetHintingTransform();
            tranform.X = 0;
            tranform.Y = 0;
            _elementHintingCheckMark.Opacity = 0;
        }

        // Reuses the TranslateTransform already set as the Hinting part's RenderTransform. Any
        // other kind of transform there is replaced by a new TranslateTransform, so later calls
        // find and reuse this one.
        private TranslateTransform GetHintingTransform()
        {
            TranslateTransform transform = _elementHinting.RenderTransform as TranslateTransform;
            if (transform == null)
            {
                transform = new TranslateTransform();
                _elementHinting.RenderTransform = transform;
            }
            return transform;
        }

        // Marking the touch as handled stops ordinary TouchDown handlers further up the route from
        // also reacting to a touch on the check box.
        private void _elementCheckBox_TouchDown(object sender, TouchEventArgs e)
        {
            e.Handled = true;
        }
        private void _elementCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (CheckboxCheckedChanged != null)
            {
                CheckboxCheckedChanged(this, e);
            }
        }

        // Always unchecks the box, whatever its state was before, without changing IsSelected.
        internal void RevertCheckboxCheckedChange()
        {
            _elementCheckBox.IsChecked = false;
        }

        // Uses the Show and Hide visual states. The useTransition flag decides whether the change
        // is animated.
        internal void UpdateCheckBoxState(bool useTransition = false)
        {
            if (ShowCheckBox)
            {
                VisualStateManagerEx.GoToState(this, "Show", useTransition);
            }
            else
            {
                VisualStateManagerEx.GoToState(this, "Hide", useTransition);
            }
        }

        // Runs for every dependency property change. While the item is disabled, it reapplies
        // Disabled and returns, so the hover cursor states below are skipped.
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);



            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", true);
                return;
            }

            // Only a change to IsMouseOver toggles between CursorMouseOver and CursorMouseOut;
            // changes to other properties fall through and do nothing here.
            if (e.Property == UIElement.IsMouseOverProperty)
            {
                if (IsMouseOver)
                {
                    VisualStateManagerEx.GoToState(this, "CursorMouseOver", true);
                    return;
                }

                VisualStateManagerEx.GoToState(this, "CursorMouseOut", true);
            }
        }

        // Set after a template has been applied and cleared on dispose, so FinalizeUI runs only
        // when handlers may have been attached.
        private bool IsUIInitialized { get; set; }
        #endregion

        #region ** public

        /// <summary>
        /// Indicate focus status.
        /// </summary>
        public bool IsFocused { get; private set; }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public C1ListBoxItemState State
        {
            get { return (C1ListBoxItemState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public object PreviewContent
        {
            get { return GetValue(PreviewContentProperty); }
            set { SetValue(PreviewContentProperty, value); }
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public DataTemplate PreviewContentTemplate
        {
            get { return (DataTemplate)GetValue(PreviewContentTemplateProperty); }
            set { SetValue(PreviewContentTemplateProperty, value); }
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }


        // The check box is null until a template has been applied. InitializeUI copies the current
        // value when the template arrives, so only the visual state is updated before then.
        private void OnIsSelectedChanged()
        {
            if (_elementCheckBox != null)
            {
                _elementCheckBox.IsChecked = IsSelected;
            }
            ChangeVisualStateSelection(true);
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public bool IsCursor
        {
            get { return (bool)GetValue(IsCursorProperty); }
            set { SetValue(IsCursorProperty, value); }
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public bool ShowCheckBox
        {
            get { return (bool)GetValue(ShowCheckBoxProperty); }
            set { SetValue(ShowCheckBoxProperty, value); }
        }
        private void OnShowCheckBoxChanged()
        {
            UpdateCheckBoxState(true);
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }


        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public Brush CursorBorderBrush
        {
            get { return (Brush)GetValue(CursorBorderBrushProperty); }
            set { SetValue(CursorBorderBrushProperty, value); }
        }

        /// <inheritdoc cref="C1DependencyPropertyAttribute" />
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            // Detaches the handlers from the check box of the previous template before new parts
            // are fetched, so the old check box no longer raises CheckboxCheckedChanged.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }

            base.OnApplyTemplate();
            IsUIInitialized = true;

            _elementHinting = GetTemplateChild("Hinting") as FrameworkElement;
            _elementHintingCheckMark = GetTemplateChild("HintingCheckMark") as FrameworkElement;
            _elementCheckBox = GetTemplateChild("CheckBox") as C1CheckBox;
            _elementContent = GetTemplateChild("Content") as ContentPresenter;

            // Initial states are applied without transitions so the item appears in its current
            // state at once instead of animating into it.
            ChangeVisualStateCommon(false);
            ChangeVisualStatePreview(false);
            ChangeVisualStateSelection(false);

            // Runs last because it needs the parts fetched above, and it requires the template to
            // supply a C1CheckBox named CheckBox.
            InitializeUI();
        }


        // Releases the template parts only when disposing is true and the item has not been
        // disposed yet. The base Dispose is called in every case.
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // Handlers are detached before the check box is disposed and the references
                    // are cleared, while the references are still set.
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }

                    _elementCheckBox?.Dispose();

                    _elementHinting = null;
                    _elementHintingCheckMark = null;
                    _elementCheckBox = null;
                    _elementContent = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeUI()
        {
            // Binds the check box's content alignment to expressions over this item's
            // HorizontalContentAlignment and VerticalContentAlignment.
            _elementCheckBox.SetBinding(Control.HorizontalContentAlignmentProperty, new Binding().From(this, x => x.HorizontalContentAlignment));
            _elementCheckBox.SetBinding(Control.VerticalContentAlignmentProperty, new Binding().From(this, x => x.VerticalContentAlignment));
            _elementCheckBox.Click += _elementCheckBox_Click;
            _elementCheckBox.TouchDown += _elementCheckBox_TouchDown;
            // Copies the current selection onto the new check box; OnIsSelectedChanged keeps it in
            // step after this.
            _elementCheckBox.IsChecked = IsSelected;

            if (_elementContent != null)
            {
                // Uses the right padding as the content's left margin. For example, a Padding of
                // 4,2,8,2 gives a Margin of 8,0,0,0.
                _elementContent.Margin = new Thickness(Padding.Right, 0, 0, 0);
            }
        }

        // Removes the handlers that InitializeUI attached and clears the check box's Content. It
        // does nothing if no check box was found.
        private void FinalizeUI()
        {
            if (_elementCheckBox != null)
            {
                _elementCheckBox.Click -= _elementCheckBox_Click;
                _elementCheckBox.TouchDown -= _elementCheckBox_TouchDown;
                _elementCheckBox.Content = null;
            }
        }

        /// <summary>
        /// Used to update the common visual state.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Checks run in priority order. For example, an item that is both focused and under
            // the mouse goes to Focused, and a disabled item goes to Disabled whatever its focus
            // or hover.
            if (!IsEnabled)
            {
                VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
                return;
            }
            if (IsFocused)
            {
                VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
                return;
            }
            if (IsMouseOver)
            {
                VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
                return;
            }
            VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
        }

        /// <summary>
        /// Used to update item state
        /// </summary>
        protected void ChangeVisualStatePreview(bool useTransitions)
        {
            // Only the two enum values are handled; any other cast value leaves the current visual
            // state unchanged.
            if (State == C1ListBoxItemState.Preview)
            {
                VisualStateManagerEx.GoToState(this, "Preview", useTransitions);
                return;
            }
            if (State == C1ListBoxItemState.Full)
            {
                VisualStateManagerEx.GoToState(this, "Full", useTransitions);
                return;
            }
        }

        /// <summary>
        /// Used to update item selection state
        /// </summary>
        protected void ChangeVisualStateSelection(bool useTransitions)
        {
            if (IsSelected)
            {
                VisualStateManagerEx.GoToState(this, "Selected", useTransitions);
                return;
            }
            VisualStateManagerEx.GoToState(this, "Unselected", useTransitions);
        }


        #endregion
    }
}
