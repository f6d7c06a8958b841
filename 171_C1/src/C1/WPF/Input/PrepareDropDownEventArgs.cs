using System;

namespace C1.WPF.Input
{
    /// <summary>
    /// Contains data used when a drop-down is prepared for display.
    /// </summary>
    public class PrepareDropDownEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the width of the drop-down container.
        /// </summary>
        public double DropDownWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the drop-down container.
        /// </summary>
        public double DropDownHeight { get; set; }
    }
}
