using System;
using C1.CodeGeneration;

namespace C1.WPF.Core
{
    [C1Control(CheckLicense = false, SetDefaultStyleKey = false, GenerateTheme = true)]
    public abstract partial class C1Icon : C1View, IDependencyObject, ICloneable
    {
        private bool IsUIInitialized { get; set; }
        /// <summary>
        /// Holds the theme lookup. It is set to null on dispose, so Theme must not be read after
        /// disposal.
        /// </summary>
        private Lazy<ThemeEx> _getThemeFunc;

        internal ThemeEx Theme => _getThemeFunc.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Icon"/> class.
        /// </summary>
        public C1Icon()
        {
            // The theme is resolved on the first read of Theme, not during construction.
            _getThemeFunc = new Lazy<ThemeEx>(() => ThemeEx.ForContext(this));
            InitializeModel();
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            var _ = IsUIInitialized;
            base.OnApplyTemplate();
            IsUIInitialized = true;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="C1Icon" />.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to
        /// release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }

                    // The theme is disposed only if it was ever created, so disposal never forces
                    // a theme lookup.
                    if (_getThemeFunc != null && _getThemeFunc.IsValueCreated)
                        _getThemeFunc.Value.Dispose();
                    _getThemeFunc = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes the model.
        /// </summary>
        private void InitializeModel()
        {
            // Icons are not reached by Tab navigation.
            IsTabStop = false;
        }
    }
}
