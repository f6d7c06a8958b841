using System;
using System.Windows.Forms;

namespace C1.Win.Olap
{
    /// <summary>
    /// Provides data for the item check event of olap list controls.
    /// </summary>
    internal class C1ItemCheckEventArgs : EventArgs
    {
        /// <summary>
        /// State before the change; NewValue holds the requested state, so handlers can compare the
        /// two and see which way the check is going.
        /// </summary>
        public readonly CheckState CurrentValue;
        public readonly CheckState NewValue;
        public readonly int Index;

        public C1ItemCheckEventArgs(int index, CheckState currentValue, CheckState newValue)
        {
            Index = index;
            CurrentValue = currentValue;
            NewValue = newValue;
        }
    }
}
