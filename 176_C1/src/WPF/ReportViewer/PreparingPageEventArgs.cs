using System;

namespace C1.WPF.ReportViewer
{
    /// <summary>
    /// Provides data for <see cref="TalleRenViewer.PreparingPage"/>.
    /// </summary>
    public class PreparingPageEventArgs : EventArgs
    {
        /// <summary>
        /// Internal constructor; only the viewer raises this event.
        /// </summary>
        internal PreparingPageEventArgs()
        {
        }
    }
}
