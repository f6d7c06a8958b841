using System;
using System.Windows;

namespace C1.WPF.Core
{
    /// <summary>
    /// The members of C1View that its marks (C1Control, C1DependencyProperty) stand for and that no part
    /// holds: the static constructor that runs InitializeStatic, the CornerRadius dependency property, and the
    /// dispose pattern its derived classes (C1Border, C1Icon) override. Written as the other controls' generated
    /// members (C1Border.cs, C1Button.cs) are.
    /// </summary>
    public abstract partial class C1View : IDependencyObject, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="CornerRadius"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty;

        static C1View()
        {
            CornerRadiusProperty = DependencyPropertyEx.Register<C1View, CornerRadius>(nameof(CornerRadius), default(CornerRadius), null,
                (c, o, n) => c.OnCornerRadiusChanged(), OnValidateCornerRadius, false);
            InitializeStatic();
        }

        /// <summary>
        /// Gets a value indicating whether the control has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by the control; derived classes release theirs and call this.
        /// </summary>
        /// <param name="disposing"><c>True</c> to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
        }
    }
}
