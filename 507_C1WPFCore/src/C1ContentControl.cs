using System;
using System.Windows;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    /// <summary>
    /// Add C1 specific features to <see cref="ContentControl"/>.
    /// </summary>
    [C1Control]
    public class C1ContentControl : ContentControl, IDisposable
    {
        /// <summary>
        /// Returns a string representation of this <see cref="System.Windows.Controls.ContentControl"/>.
        /// </summary>
        public override string ToString()
        {
            // With null Content the concatenation yields just the full type name followed by ": ".
            return GetType().FullName + ": " + Content?.ToString();
        }

        bool IsUIInitialized { get; set; }

        #region ** initialize

        static C1ContentControl()
        {
            // Points default style lookup at C1ContentControl, so the theme style keyed on this
            // type is used instead of the one for ContentControl.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ContentControl), new FrameworkPropertyMetadata(typeof(C1ContentControl)));
        }

        public C1ContentControl()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ContentControl), this);
        }

        /// <summary>
        /// The finalizer passes false, so the UI state flag is left alone on that path.
        /// </summary>
        ~C1ContentControl()
        {
            Dispose(false);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Only records that a template was applied. There is no template part to release on a
            // later re-apply.
            IsUIInitialized = true;
        }

        #endregion

        #region CornerRadius

        /// <summary>
        /// Identifies the CornerRadius dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1ContentControl, CornerRadius>(nameof(CornerRadius), default(CornerRadius), null, (c, o, n) => { }, C1View.OnValidateCornerRadius, false);

        /// <summary>
        /// Gets or sets the radius of the corners of the control.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                // Values are checked by C1View.OnValidateCornerRadius at registration. The change
                // callback is empty, so this class does no work of its own when the radius
                // changes.
                SetValue(CornerRadiusProperty, value);
            }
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
                        // Disposing only clears the flag. No template parts are released here.
                        IsUIInitialized = false;
                    }
                }
            }

            // Set even when already disposed, so Dispose may be called repeatedly.
            IsDisposed = true;
        }
        #endregion
    }
}
