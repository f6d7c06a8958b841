using C1.WPF.Core;
using System.Windows;
using System.Windows.Automation;

namespace C1.WPF.Input
{
    /// <summary>
    /// Defines the bordered area that is displayed around a popup editor.
    /// </summary>
    [C1.CodeGeneration.C1Control(CheckLicense = false)]
    public class C1PopupBorder : C1Border
    {

        #region Initialize

        private bool IsUIInitialized { get; set; }

        static C1PopupBorder()
        {
            // Registers this type as its own default style key, so the theme style defined for
            // C1PopupBorder is applied rather than the one for C1Border.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1PopupBorder), new FrameworkPropertyMetadata(typeof(C1PopupBorder)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1PopupBorder" /> class.
        /// </summary>
        public C1PopupBorder()
        {
        }

        /// <summary>
        /// Called when the control template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set after the base template is applied.
            IsUIInitialized = true;
        }

        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1PopupBorder"/> and 
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The flag is cleared only on managed disposal of an instance not yet disposed;
            // base.Dispose runs in every case.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }
            base.Dispose(disposing);
        }
    }
}
