using System;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Provides data for the <see cref="TalleRenViewer.PreparedPage"/>.
    /// </summary>
    public class PreparedPageEventArgs : EventArgs
    {
        /// <summary>
        /// Internal constructor; only the viewer raises this event.
        /// </summary>
        internal PreparedPageEventArgs()
        {
        }
    }
}
