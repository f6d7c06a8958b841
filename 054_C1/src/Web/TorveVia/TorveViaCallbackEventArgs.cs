using System;
using System.Web.UI;
using C1.Web.MiviTo;
using System.Drawing.Design;
using System.Web;
using C1.Web.MiviToBase;

namespace C1.Web.TorveVia
{
    /// <summary>
    /// Client-callback event arguments for MiviTo.
    /// </summary>
    /// <remarks>
    /// Has a string property that the client script can give the control.
    /// </remarks>
    public class TorveViaCallbackEventArgs : EventArgs
    {
        private readonly string _parameter;

        /// <summary>
        /// Initializes a new instance of the TorveViaCallbackEventArgs class.
        /// </summary>
        /// <param name="parameter">The callback parameter string to store to the property.</param>
        public TorveViaCallbackEventArgs(string parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// Gets a string sent from the script.
        /// </summary>
        public string Parameter
        {
            get { return _parameter; }
        }
    }
}
