using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Automation;
using C1.Util.Licensing;
using Image = System.Windows.Controls.Image;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a control that a user can select (<see cref="CheckBox.IsChecked" /> property
    /// is True), clear (<see cref="CheckBox.IsChecked" /> property is False), or set to an indeterminate state
    /// (<see cref="CheckBox.IsChecked" /> property is null).
    /// </summary>
    [C1Control]
    public class C1CheckBox : CheckBox, IDependencyObject, IDisposable
    {
        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.TouchDown" />
        /// event occurs.
        /// </summary>
        /// <param name="e">Event data for the event.</param>
        protected override void OnTouchDown(TouchEventArgs e)
        {
            // Marking the event handled before the base call stops the routed TouchDown from
            // reaching ancestor handlers that do not ask for handled events.
            e.Handled = true;
            base.OnTouchDown(e);
        }

        bool IsUIInitialized { get; set; }

        #region ** initialize

        static C1CheckBox()
        {
            // Points default style lookup at C1CheckBox, so the theme style keyed on this type is
            // used instead of the one for CheckBox.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CheckBox), new FrameworkPropertyMetadata(typeof(C1CheckBox)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBox"/> class.
        /// </summary>
        public C1CheckBox()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1CheckBox), this);
            InitializeModel();
        }

        /// <summary>
        /// The finalizer passes false, so no UI teardown runs on the finalizer thread. Only an
        /// explicit Dispose finalizes the UI.
        /// </summary>
        ~C1CheckBox()
        {
            Dispose(false);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes
        /// (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // A template can be applied more than once. The UI built for the previous template is
            // torn down before the new one is set up.
            if (IsUIInitialized)
            {
                FinalizeUI();
            }
            base.OnApplyTemplate();
            // Set before InitializeUI so that a later re-apply or Dispose knows there is UI to
            // finalize.
            IsUIInitialized = true;
            InitializeUI();
        }
        #endregion

        #region IsDisposed

        /// <summary>
        /// Gets whether the instance is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // supress finalizer might prevent call from derived class, so no call for finalizer.
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                }
            }
            // Set every time, so repeated Dispose calls do nothing further and leave the flag
            // true.
            IsDisposed = true;
        }

        #endregion

        #region ** model

        void InitializeModel()
        {
        }

        #endregion ** model

        #region ** UI

        /// <summary>
        /// Initialize UI.
        /// </summary>
        void InitializeUI()
        {
        }

        /// <summary>
        /// This call is required prior to disposing the control.
        /// </summary>
        void FinalizeUI()
        {
        }

        #endregion
    }
}
