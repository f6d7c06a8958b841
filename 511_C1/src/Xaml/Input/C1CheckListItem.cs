using System;
using System.Globalization;
using Windows.Foundation;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Input;
using Windows.Devices.Input;

namespace C1.Xaml.Input
{
    /// <summary>
    /// Represents a selectable item inside a check list.
    /// </summary>
    [TemplatePart(Name = "Content", Type = typeof(CheckBox))]
    [TemplateVisualState(Name = "Show", GroupName = "ShowCheckBoxStateStates")]
    [TemplateVisualState(Name = "Hide", GroupName = "ShowCheckBoxStateStates")]
    public class C1CheckListItem : ListBoxItem
    {
        #region fields

        internal bool _isLoaded;
        internal CheckBox _elementContent;
        internal const string ContentElementName = "Content";

        #endregion

        #region ctor

        public C1CheckListItem()
        {
            this.DefaultStyleKey = typeof(C1CheckListItem);
        }

        #endregion

        #region dependency properties

        #region ShowCheckBoxProperty

        /// <summary>
        /// Gets or sets a value that indicates whether the CheckBox can be shown.
        /// </summary>
        public bool ShowCheckBox
        {
            get { return (bool)GetValue(ShowCheckBoxProperty); }
            set { SetValue(ShowCheckBoxProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ShowCheckBox"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxProperty =
            DependencyProperty.Register(
            "ShowCheckBox",
            typeof(bool),
            typeof(C1CheckListItem),
            new PropertyMetadata(true, OnShowCheckBoxPropertyChanged));

        private static void OnShowCheckBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered only on C1CheckListItem, so the cast always yields a
            // non-null target.
            C1CheckListItem target = d as C1CheckListItem;
            bool oldValue = (bool)e.OldValue;
            target.OnShowCheckBoxChanged(oldValue);
            // The state is changed here and again inside OnShowCheckBoxChanged. Going to the state
            // already in effect repeats it without changing the result.
            target.ChangeVisualStateShowCheckBoxState(true);
        }

        #endregion //ShowCheckBoxProperty

        #region SelectedBackgroundProperty

        /// <summary>
        /// Gets or sets the background color of selected items.
        /// </summary>
        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="SelectedBackground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register(
            "SelectedBackground",
            typeof(Brush),
            typeof(C1CheckListItem),
            null);
        #endregion //SelectedBackgroundProperty

        #region MouseOverBrushProperty

        /// <summary>
        /// Gets or sets the background color of hover items.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="MouseOverBrush"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
            "MouseOverBrush",
            typeof(Brush),
            typeof(C1CheckListItem),
            null);
        #endregion //MouseOverBrushProperty

        #endregion //dependency properties

        #region protected overrides
        /// <summary>
        /// Called when the template's tree has been generated.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            // _isLoaded is set before the part lookup and cleared again if the template check
            // reports errors, so it is true only after a template that passed the check.
            _elementContent = GetTemplateChild<CheckBox>(ContentElementName, true, ref errors);

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                // With no template there are no parts to find, so the errors are dropped and no
                // exception is thrown.
                if (Template == null)
                {
                    return;
                }
                // In the designer a broken template is tolerated so the design surface still
                // renders; at run time it raises an InvalidOperationException listing the errors.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1CheckListItem.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Snaps to Show or Hide without transitions so the check box starts in its final
                // state rather than animating in.
                ChangeVisualStateShowCheckBoxState(false);
                // Runs only when the required Content part was found, because it subscribes to
                // that check box's Loaded event.
                OnAfterApplyTemplate();
            }


        }
        #endregion

        #region private helpers
        /// <summary>
        /// Returns null if the part is missing or has the wrong type. Any problem is appended to
        /// errors, which the caller checks.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }
        /// <summary>
        /// Looks only in root.Resources, not in merged or parent dictionaries.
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
        #endregion

        #region private events
        private void OnAfterApplyTemplate()
        {
            // Sets the selection state once now, since the IsSelected callback registered below
            // only fires on later changes.
            ChangedSelectedVisualState(IsSelected);
            var cb = _elementContent;
            cb.Loaded += OnContentLoaded;
            // IsSelected is inherited from ListBoxItem, so its changes are observed through
            // RegisterPropertyChangedCallback. A callback is registered each time the template is
            // applied.
            RegisterPropertyChangedCallback(IsSelectedProperty, IsSelectedPropertyChanged);
        }
        #endregion

        #region Visual states

        /// <summary>
        /// Change to the correct visual state for the CheckListItem's.
        /// </summary>
        /// <param name="useTransitions">True to use transitions when updating the visual state, false to snap directly to the new visual state.</param>
        protected void ChangeVisualStateShowCheckBoxState(bool useTransitions)
        {
            // Update the visual state of the item's check box
            if (_elementContent != null)
            {
                // True is the registered default, so a new item shows its check box unless
                // ShowCheckBox is set to false.
                if (ShowCheckBox)
                {
                    VisualStateHelper.GoToState(_elementContent, "Show", useTransitions);
                }
                else
                {
                    VisualStateHelper.GoToState(_elementContent, "Hide", useTransitions);
                }
            }
        }

        internal void ChangedSelectedVisualState(bool isSelected)
        {
            if (isSelected)
            {
                // Selection states switch without transitions, while hover and navigation states
                // below use them.
                VisualStateHelper.GoToState(this, "Selected", false);
            }
            else
            {
                VisualStateHelper.GoToState(this, "NotSelected", false);
            }
        }

        internal void ChangeNavigationVisualState(bool navigating)
        {
            if (navigating)
            {
                VisualStateHelper.GoToState(this, "Navigating", true);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Navigated", true);
            }
        }
        #endregion

        #region event handlers
        private void OnShowCheckBoxChanged(bool oldValue)
        {
            // Update the visual state of the item's check box
            ChangeVisualStateShowCheckBoxState(true);
        }

        private void IsSelectedPropertyChanged(DependencyObject sender, DependencyProperty dp)
        {
            ChangedSelectedVisualState(IsSelected);
        }

        // Unlike WPF ContentControl.OnMouseEnter, we need to qualify it by pointer device type
        // because the control will also receive XAML events from touch interactions (unlike WPF)
        protected override void OnPointerEntered(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            base.OnPointerEntered(e);
            var pt = e.Pointer;
            // Touch input also raises pointer enter and exit, so only mouse and pen switch to
            // PointerOver. A finger resting on the item does not leave a hover highlight.
            if (pt.PointerDeviceType != PointerDeviceType.Touch) VisualStateHelper.GoToState(this, "PointerOver", true);
        }

        // Unlike WPF ContentControl.OnMouseLeave, we need to qualify it by pointer device type
        // because the control will also receive XAML events from touch interactions (unlike WPF)
        protected override void OnPointerExited(Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            base.OnPointerExited(e);
            var pt = e.Pointer;
            // Touch is filtered out here too, so leaving with a finger never forces Normal over a
            // state set by other input.
            if (pt.PointerDeviceType != PointerDeviceType.Touch) VisualStateHelper.GoToState(this, "Normal", true);
        }

        private void OnContentLoaded(object sender, RoutedEventArgs e)
        {
            // The check box's own visual states may not be ready when the template is applied, so
            // the Show or Hide state is applied again once it has loaded.
            ChangeVisualStateShowCheckBoxState(true);
        }
        #endregion
    }
}
