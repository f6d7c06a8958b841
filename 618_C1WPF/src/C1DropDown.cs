/*
 * Licensed drop-down built on C1DropDownButton. Its ShowButton property shows or collapses the
 * arrow toggle held by the base class. Because that toggle only exists after a template is
 * applied, the visibility is set both when ShowButton changes and after OnApplyTemplate succeeds.
 * FocusCuesVisibility and DisabledCuesVisibility are only stored here.
 */
using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    [LicenseProvider]
    public class C1DropDown : C1DropDownButton
	{
        internal bool _isLoaded = false;
        public static readonly DependencyProperty ShowButtonProperty;
        public static readonly DependencyProperty FocusCuesVisibilityProperty;
        public static readonly DependencyProperty DisabledCuesVisibilityProperty;

        /// <summary>
        /// Registers the properties in the static constructor; ShowButton defaults to true and the
        /// two cue visibilities default to Visible.
        /// </summary>
        static C1DropDown()
        {
            ShowButtonProperty = DependencyProperty.Register("ShowButton", typeof(bool), typeof(C1DropDown),
                new PropertyMetadata(
                    true,
                    new PropertyChangedCallback(OnShowButtonPropertyChanged)));
            FocusCuesVisibilityProperty = DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1DropDown), new PropertyMetadata(Visibility.Visible));
            DisabledCuesVisibilityProperty = DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1DropDown), new PropertyMetadata(Visibility.Visible));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DropDown), new FrameworkPropertyMetadata(typeof(C1DropDown)));
        }
        /// <summary>
        /// Runs the licence check with this type and instance.
        /// </summary>
        internal override void LicenseCheck()
        {
            LicenseHelper.License(typeof(C1DropDown), this);
        }

        private void OnAfterApplyTemplate()
        {
            UpdateShowButton();
        }

        /// <summary>
        /// Check properties have changed
        /// </summary>
        /// <param name="oldValue"></param>
        private void OnShowButtonChanged(bool oldValue)
        {
            UpdateShowButton();
        }

        /// <summary>
        /// change on-off button.
        /// </summary>
        private void UpdateShowButton()
        {
            // The toggle is null before the template is applied, so a ShowButton value set earlier
            // is applied later by OnAfterApplyTemplate.
            if (_elementArrowToggle != null)
            {
                // Collapsed rather than Hidden, so a hidden button takes no layout space.
                _elementArrowToggle.Visibility = ShowButton ? Visibility.Visible : Visibility.Collapsed;
            }
        }

         public bool ShowButton
        {
            get { return (bool)GetValue(ShowButtonProperty); }
            set { SetValue(ShowButtonProperty, value); }
        }
        /// <summary>
        /// Static callback that forwards to the instance; the old value is passed on but not used
        /// by UpdateShowButton.
        /// </summary>
        private static void OnShowButtonPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1DropDown p = d as C1DropDown;
            Debug.Assert(p != null);
            bool oldValue = (bool)e.OldValue;
            p.OnShowButtonChanged(oldValue);
        }

         public Visibility FocusCuesVisibility
         {
             get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
             set { SetValue(FocusCuesVisibilityProperty, value); }
         }

         public Visibility DisabledCuesVisibility
         {
             get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
             set { SetValue(DisabledCuesVisibilityProperty, value); }
         }

        public C1DropDown()
        {
            
        }

        /// <summary>
        /// base.OnApplyTemplate runs first, so the base class has done its template work before
        /// UpdateShowButton reads the arrow toggle. The error branch follows the same pattern as
        /// C1ComboBoxItem: return quietly without a Template, and ignore errors in design mode.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();

            _isLoaded = true;

            if (!String.IsNullOrEmpty(errors))
            {
                // The template is not valid. Undo whatever we did.
                _isLoaded = false;

                if (Template == null)
                    return;

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1DropDown.\nDetails: {0}", new object[] { errors }));
                }  
            }
            else
            {
                OnAfterApplyTemplate();
            }
            
        }
    }
}
