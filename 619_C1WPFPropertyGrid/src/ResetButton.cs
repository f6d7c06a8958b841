using System;
using System.ComponentModel;
using System.Windows;
using C1.WPF.Core;
using System.Windows.Controls;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents a button to resetting editor's value to default
    /// </summary>
    [C1.CodeGeneration.C1ControlAttribute(CheckLicense = false)]
    public class ResetButton : C1Button, IComponent, IDisposable
    {
        /// <summary>
        /// A boolean value indicating whether the UI has been initialized.
        /// </summary>
        private bool IsUIInitialized { get; set; }

        #region constructor/destructor
        /// <summary>
        /// Points the default style key at ResetButton so the theme looks up its own template
        /// rather than the base button's.
        /// </summary>
        static ResetButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ResetButton), new FrameworkPropertyMetadata(typeof(ResetButton)));
        }

        /// <summary>
        /// Initializes new instance of the <see cref="ResetButton"/> class.
        /// </summary>
        public ResetButton()
        { }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call 
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI 
        /// element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Set only once a template has been applied, so Dispose can tell whether the visual
            // tree was built.
            IsUIInitialized = true;
        }
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Returns true if the object has been disposed.
		/// </summary>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Gets or sets the site associated with the component.
		/// </summary>
		public ISite Site { get; set; }

		/// <summary>
		/// Occurs when the control has been disposed.
		/// </summary>
		public event EventHandler Disposed;

		/// <summary>
		/// Releases the control and raises the Disposed event.
		/// </summary>
		public void Dispose()
		{
			// Clears the flag before base disposal so the button is not treated as initialized
			// afterwards.
			if (this.IsUIInitialized)
			{
				this.IsUIInitialized = false;
			}
			base.Dispose();
			// Raised after base disposal so handlers see the button already released.
			Disposed?.Invoke(this, new EventArgs());
		}

		#endregion
	}
}
