using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a control that displays items in a drop-down list.
    /// </summary>
    /// <remarks>
    /// The <see cref="C1DropDown"/> displays items in a drop-down list. 
    /// </remarks>
    public class C1DropDown : C1DropDownButton
    {
        /// <summary>
        /// Identifies the <see cref="ShowButton"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowButtonProperty =
            DependencyProperty.Register("ShowButton", typeof(bool), typeof(C1DropDown), new PropertyMetadata(true, OnShowButtonPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="FocusCuesVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1DropDown), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the <see cref="DisabledCuesVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1DropDown), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Set once the template has been applied.
        /// </summary>
        internal bool _isLoaded;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DropDown"/> control.
        /// </summary>
        public C1DropDown()
        {
            DefaultStyleKey = typeof(C1DropDown);
        }

        #endregion Constructor

        #region Implementation

        internal override void LicenseCheck()
        {
            Util.Licensing.LicenseHelper.License(typeof(C1DropDown), this);
        }

        /// <summary>
        /// Get or set the value whether to show the drop-down button.
        /// </summary>
        public bool ShowButton
        {
            get { return (bool)GetValue(ShowButtonProperty); }
            set { SetValue(ShowButtonProperty, value); }
        }

        /// <summary>
        /// Every change updates the button. The old value is passed on but not used.
        /// </summary>
        private static void OnShowButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1DropDown;
            var oldValue = (bool)e.OldValue;

            c.OnShowButtonChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the value whether to show the focus cues rect.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value whether to show the disabled cues rect.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Called after the template is applied.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            UpdateShowButton();
        }

        /// <summary>
        /// <see cref="ShowButton"/> property has changed.
        /// </summary>
        private void OnShowButtonChanged(bool oldValue)
        {
            UpdateShowButton();
        }

        /// <summary>
        /// Update show button.
        /// </summary>
        private void UpdateShowButton()
        {
            // Before the template is applied the arrow part may be null, so the change is skipped
            // here and applied again from OnApplyTemplate.
            if (_elementArrowToggle != null)
            {
                _elementArrowToggle.Visibility = ShowButton ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion Implementation

        #region Overrides

        // set up the controls
        /// <inheritdoc />
        protected override void OnApplyTemplate()
        {
            // The base call has to come first, since the arrow toggle may only be assigned there,
            // before UpdateShowButton reads it.
            base.OnApplyTemplate();
            _isLoaded = true;

            OnAfterApplyTemplate();
        }
        #endregion Overrides
    }
}
