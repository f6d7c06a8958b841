using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Provides data for the C1BaseRibbon.CustomTooltipDisplaying event.
    /// </summary>
    public class CustomTooltipDisplayingEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the tooltip position in screen coordinates.
        /// </summary>
        public Point ScreenPoint { get; set; }
    }
}
