using System;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Gets information about upcoming showing of dialog.
    /// </summary>
    public class ShowDialogEventArgs : EventArgs
    {
        // properties
        private Form _dialog;
        private DialogType _dialogType;

        /// <summary>
        /// Gets or sets dialog that is going to be shown.
        /// </summary>
        public Form Dialog
        {
            get { return _dialog; }
            // A handler may replace the dialog, so the caller should read this back after raising
            // the event.
            set { _dialog = value; }
        }

        /// <summary>
        /// Gets type of dialog that is going to be shown.
        /// </summary>
        public DialogType DialogType
        {
            // Read-only: fixed by the constructor, so handlers cannot change which kind of dialog
            // is reported.
            get { return _dialogType; }
        }

        // constructor
        public ShowDialogEventArgs(DialogType dialogType, Form dialog)
        {
            _dialogType = dialogType;
            _dialog = dialog;
        }
    }
}
