using C1.CodeGeneration;
using C1.Util.Licensing;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Input;

namespace C1.WPF.Core
{
    /// <summary>
    /// Show custom CheckBox.
    /// </summary>
    [C1Control]
    public class C1CheckBox : System.Windows.Controls.CheckBox, IDependencyObject, IComponent, IDisposable
    {
        /// <summary>
        /// Marking the touch as handled keeps TouchDown from bubbling to ancestors; the base
        /// CheckBox handler still runs.
        /// </summary>
        protected override void OnTouchDown(System.Windows.Input.TouchEventArgs e)
        {
            e.Handled = true;
            base.OnTouchDown(e);
        }

        #region Properties

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        #endregion Properties

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBox"/> class.
        /// </summary>
        static C1CheckBox()
        {
            // Selects the default style keyed by C1CheckBox instead of the one for the base
            // CheckBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CheckBox), new FrameworkPropertyMetadata(typeof(C1CheckBox)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckBox"/> class.
        /// </summary>
        public C1CheckBox()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1CheckBox), this);
            this.InitializeModel();
        }

        /// <summary>
        /// On re-templating, the previous UI is finalized before the base applies the new template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized)
                this.FinalizeUI();

            base.OnApplyTemplate();

            this.IsUIInitialized = true;
            this.InitializeUI();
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
            // Same order as the other controls: UI first, then the theme, then the Disposed event.
            // A repeated call skips the already reset steps.
            if (this.IsUIInitialized)
            {
                this.FinalizeUI();
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
        }

        private void FinalizeUI()
        {
        }
        #endregion Methods
    }
}
