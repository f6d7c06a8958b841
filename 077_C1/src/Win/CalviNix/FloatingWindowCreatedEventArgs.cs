using System;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Provides data for the <see cref="C1DockingTab.FloatingWindowCreated"/> event. 
    /// </summary>
    public class FloatingWindowCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// The form created to host the floated docking tab.
        /// </summary>
        private readonly Form _floatingForm;

        internal FloatingWindowCreatedEventArgs(Form floatingForm)
        {
            _floatingForm = floatingForm;
        }

        /// <summary>
        /// Gets the form of the <see cref="C1.Win.CalviNix.C1DockingTab"/> that is floated.
        /// </summary>
        public Form Form
        {
            get
            {
                return _floatingForm;
            }
        }
    }
}
