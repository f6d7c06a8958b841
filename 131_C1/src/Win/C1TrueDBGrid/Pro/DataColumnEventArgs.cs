using System;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;

#if GRIDPRO
namespace C1.Win.C1TrueDBGrid.Pro
#else
namespace C1.Win.C1TrueDBGrid
#endif
{
    /// <summary>
    /// Event args for the common grid events.
    /// </summary>
    internal class DataColumnEventArgs : EventArgs
    {
        /// <summary>
        /// Column being passed as part of the event.
        /// </summary>
        private C1DataColumn column;

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        internal DataColumnEventArgs(C1DataColumn dc)
        {
            column = dc;
        }
    }
}
