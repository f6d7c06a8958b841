using System;
using System.ComponentModel;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The base of the panel's items that open a drop-down (combo box, menu, split button, date picker): it
    /// raises <see cref="DropDown"/> when its popup opens and <see cref="DropDownClosed"/> when it closes.
    /// Written from its subclasses and its element (XInputDropDown).
    /// </summary>
    public abstract class InputDropDown : InputComponent
    {
        internal InputDropDown()
        {
        }

        /// <summary>Occurs when the drop-down opens.</summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Behavior")]
        public event EventHandler DropDown;

        /// <summary>Occurs when the drop-down closes.</summary>
        [C1.Win.GaldaZoPanel.Localization.C1Category("Behavior")]
        public event EventHandler DropDownClosed;

        /// <summary>Raises the <see cref="DropDown"/> event.</summary>
        protected virtual void OnDropDown(EventArgs e)
        {
            if (DropDown != null)
                DropDown(this, e);
        }

        /// <summary>Raises the <see cref="DropDownClosed"/> event.</summary>
        protected virtual void OnDropDownClosed(EventArgs e)
        {
            if (DropDownClosed != null)
                DropDownClosed(this, e);
        }

        internal void RaiseDropDown()
        {
            if (!IsDisposed)
                OnDropDown(EventArgs.Empty);
        }

        internal void RaiseDropDownClosed()
        {
            if (!IsDisposed)
                OnDropDownClosed(EventArgs.Empty);
        }

        internal XInputDropDown XInputDropDown
        {
            get { return (XInputDropDown)XInputElement; }
        }
    }
}
