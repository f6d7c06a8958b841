using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    /// <summary>
    /// Content host whose only added property is CornerRadius; the change callback is empty, so the
    /// value acts only through bindings.
    /// </summary>
    [C1Control]
    public class C1ContentControl : System.Windows.Controls.ContentControl, IComponent, IDisposable
    {
        [C1DependencyProperty]
        private CornerRadius _cornerRadius;

        public static readonly DependencyProperty CornerRadiusProperty;

        #region Properties

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ContentControl"/> class.
        /// </summary>
        static C1ContentControl()
        {
            CornerRadiusProperty = DependencyPropertyEx.Register<C1ContentControl, CornerRadius>("CornerRadius", default(CornerRadius), null, (c, o, n) => { });
            // Selects the style keyed by C1ContentControl rather than the one for ContentControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ContentControl), new FrameworkPropertyMetadata(typeof(C1ContentControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ContentControl"/> class.
        /// </summary>
        public C1ContentControl()
        {
            // The per-instance theme is released in Dispose.
            this.Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1ContentControl), this);
        }

        /// <summary>
        /// There are no template parts to release or look up. The method only records that a
        /// template has been applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized)
            {
            }
            base.OnApplyTemplate();

            this.IsUIInitialized = true;
        }

        #endregion Ctor

        #region Loaded event

        #endregion Loaded event

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this instance is disposed. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the item container associated with this instance.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// The event that is raised when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources. 
        /// </summary>
        public void Dispose()
        {
            // The flag is reset so that a later Dispose does not treat the UI as live.
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            this.Disposed?.Invoke(this, new EventArgs());
        }
        #endregion Methods
    }
}
