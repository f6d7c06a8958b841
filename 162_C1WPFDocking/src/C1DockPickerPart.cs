/*
 * Shows or collapses one drop-target marker of the docking picker and drives its visual states.
 * Visibility is recomputed whenever DropPosition, IsOuter or PickerState changes, by reading the
 * Show flag of PickerState that matches the position and the inner/outer choice. Visual states
 * come in two groups: DropPositionStates follows DropPosition, and CommonStates switches between
 * Normal and DragOver from IsDragOver. States change with transitions when a property changes, and
 * without transitions on Loaded and after the template is applied, so the part starts directly in
 * its settled look.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Represents base class for all picker parts.
    /// </summary>
    [TemplateVisualState(Name = "DropPositionBottom", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DragOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "DropPositionLeft", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionTop", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionRight", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "DropPositionOver", GroupName = "DropPositionStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public class C1DockPickerPart : Control
    {
        #region ** fields
        /// <summary>
        /// Set to true in OnApplyTemplate after the base template is applied, and cleared there
        /// again when template errors were collected.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Identifies the DropPosition dependency property.
        /// </summary>
        public static readonly DependencyProperty DropPositionProperty = DependencyProperty.Register("DropPosition", typeof(DropPosition), typeof(C1DockPickerPart), new PropertyMetadata(OnDropPositionPropertyChanged));
        /// <summary>
        /// Identifies the IsDragOver dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDragOverProperty = DependencyProperty.Register("IsDragOver", typeof(bool), typeof(C1DockPickerPart), new PropertyMetadata(OnIsDragOverPropertyChanged));
        /// <summary>
        /// Identifies the IsOuter dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOuterProperty = DependencyProperty.Register("IsOuter", typeof(bool), typeof(C1DockPickerPart), new PropertyMetadata(OnIsOuterPropertyChanged));
        /// <summary>
        /// Identifies the PickerState dependency property.
        /// </summary>
        public static readonly DependencyProperty PickerStateProperty = DependencyProperty.Register("PickerState", typeof(PickerLoadingEventArgs), typeof(C1DockPickerPart), new PropertyMetadata(OnPickerStatePropertyChanged));

        #endregion

        #region ** methods
        private void SetCustomDefaultValues()
        {
        }

        /// <summary>
        /// A new DropPosition points at a different Show flag of PickerState, so visibility is
        /// rebuilt; the old value is not needed for that.
        /// </summary>
        private void OnDropPositionChanged(
            DropPosition oldValue)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Toggling IsOuter switches between the outer and inner flag of the same side, e.g. Left
        /// reads ShowLeftOuterPart instead of ShowLeftInnerPart.
        /// </summary>
        private void OnIsOuterChanged(
            bool oldValue)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Only a new PickerState object raises this callback. Changing a flag on the object
        /// already assigned does not, so visibility then stays as last computed until one of the
        /// three properties changes.
        /// </summary>
        private void OnPickerStateChanged(
            PickerLoadingEventArgs oldValue)
        {
            UpdateVisibility();
        }

        /// <summary>
        /// Derives Visibility from DropPosition, IsOuter and the flags of PickerState. With no
        /// PickerState the current Visibility is kept unchanged.
        /// </summary>
        private void UpdateVisibility()
        {
            if (PickerState == null)
                return;

            // Collapsed is the default outcome; each case only switches back to Visible when its
            // flag allows, so a position matched by no case leaves the part hidden.
            Visibility = Visibility.Collapsed;

            switch (DropPosition)
            {
                case DropPosition.Left:
                    // Example: DropPosition Left with IsOuter true and ShowLeftOuterPart false
                    // gives Collapsed, even when ShowLeftInnerPart is true.
                    if ((IsOuter && PickerState.ShowLeftOuterPart) || (!IsOuter && PickerState.ShowLeftInnerPart))
                        Visibility = Visibility.Visible;
                    break;

                case DropPosition.Top:
                    if ((IsOuter && PickerState.ShowTopOuterPart) || (!IsOuter && PickerState.ShowTopInnerPart))
                        Visibility = Visibility.Visible;
                    break;

                case DropPosition.Right:
                    if ((IsOuter && PickerState.ShowRightOuterPart) || (!IsOuter && PickerState.ShowRightInnerPart))
                        Visibility = Visibility.Visible;
                    break;

                case DropPosition.Bottom:
                    if ((IsOuter && PickerState.ShowBottomOuterPart) || (!IsOuter && PickerState.ShowBottomInnerPart))
                        Visibility = Visibility.Visible;
                    break;

                case DropPosition.Over:
                    // The center target exists only as an inner part: an outer part with
                    // DropPosition Over stays collapsed whatever ShowOverInnerPart says.
                    if (!IsOuter && PickerState.ShowOverInnerPart)
                        Visibility = Visibility.Visible;
                    break;
            }
        }

        #region Invalidate visual states
        /// <summary>
        /// Invalidates the visual state of the C1DockPickerPart.
        /// </summary>
        /// <param name="useTransitions">
        /// true to use animation to move the control to the new state; otherwise, false.
        /// </param>
        protected void ChangeVisualStateDropPosition(bool useTransitions)
        {
            // Only one of these comparisons can hold for a given DropPosition, so at most one
            // DropPositionStates state is entered.
            if (DropPosition == DropPosition.Left)
                VisualStateHelper.GoToState(this, "DropPositionLeft", useTransitions);

            if (DropPosition == DropPosition.Top)
                VisualStateHelper.GoToState(this, "DropPositionTop", useTransitions);

            if (DropPosition == DropPosition.Right)
                VisualStateHelper.GoToState(this, "DropPositionRight", useTransitions);

            if (DropPosition == DropPosition.Bottom)
                VisualStateHelper.GoToState(this, "DropPositionBottom", useTransitions);

            if (DropPosition == DropPosition.Over)
                VisualStateHelper.GoToState(this, "DropPositionOver", useTransitions);
        }

        /// <summary>
        /// Invalidates the visual state of the C1DockPickerPart.
        /// </summary>
        /// <param name="useTransitions">
        /// true to use animation to move the control to the new state; otherwise, false.
        /// </param>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // Exactly one of Normal or DragOver is entered, so CommonStates follows the current
            // IsDragOver.
            if (!IsDragOver)
                VisualStateHelper.GoToState(this, "Normal", useTransitions);

            if (IsDragOver)
                VisualStateHelper.GoToState(this, "DragOver", useTransitions);
        }
        #endregion
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the drop position of the element.
        /// </summary>
        public DropPosition DropPosition
        {
            get { return (DropPosition)GetValue(DropPositionProperty); }
            set { SetValue(DropPositionProperty, value); }
        }

        private static void OnDropPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1DockPickerPart;
            var oldValue = (DropPosition)e.OldValue;
            // Visibility is rebuilt first, then the DropPositionStates state moves with
            // transitions; IsOuter and PickerState changes, by contrast, touch only visibility.
            obj.OnDropPositionChanged(oldValue);
            obj.ChangeVisualStateDropPosition(true);
        }

        /// <summary>
        /// Gets or sets whether another object is dragged over the element.
        /// </summary>
        public bool IsDragOver
        {
            get { return (bool)GetValue(IsDragOverProperty); }
            // IsDragOver is set only from inside the assembly; it changes the CommonStates group
            // but never the visibility.
            internal set { SetValue(IsDragOverProperty, value); }
        }

        private static void OnIsDragOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1DockPickerPart;
            obj.ChangeVisualStateCommon(true);
        }

        /// <summary>
        /// Gets or sets whether the element is the outer part.
        /// </summary>
        public bool IsOuter
        {
            get { return (bool)GetValue(IsOuterProperty); }
            set { SetValue(IsOuterProperty, value); }
        }

        private static void OnIsOuterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // IsOuter has no visual state of its own, so only visibility is recomputed here.
            var obj = d as C1DockPickerPart;
            var oldValue = (bool)e.OldValue;
            obj.OnIsOuterChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the current picker state.
        /// </summary>
        public PickerLoadingEventArgs PickerState
        {
            get { return (PickerLoadingEventArgs)GetValue(PickerStateProperty); }
            set { SetValue(PickerStateProperty, value); }
        }

        private static void OnPickerStatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = d as C1DockPickerPart;
            var oldValue = (PickerLoadingEventArgs)e.OldValue;
            obj.OnPickerStateChanged(oldValue);
        }
        #endregion

        #region ** constructor
        /// <summary>
        /// Initializes a new instance of the C1DockPickerPart control
        /// </summary>
        public C1DockPickerPart()
        {
            DefaultStyleKey = typeof(C1DockPickerPart);
            // On load both state groups are applied without transitions, so the part appears
            // directly in the state matching its current properties.
            Loaded += (param0, param1) =>
            {
                ChangeVisualStateDropPosition(false);
                ChangeVisualStateCommon(false);
            };
            // Enabling or disabling re-applies Normal or DragOver with transitions; no separate
            // disabled state is declared for this part.
            IsEnabledChanged += (s, a) =>
            {
                ChangeVisualStateCommon(true);
            };
            SetCustomDefaultValues();
        }
        #endregion

        #region ** methods
        /// <summary>
        /// Called when template is applyed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1DockPickerPart.\nDetails: {0}",
                        new object[] { errors }));
            }
            else
            {
                // After the template is applied both state groups are set without transitions, so
                // the new template elements start in the states the properties call for.
                ChangeVisualStateDropPosition(false);
                ChangeVisualStateCommon(false);
            }
        }
        #endregion
    }
}
