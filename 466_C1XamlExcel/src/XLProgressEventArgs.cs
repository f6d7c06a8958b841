namespace C1.Xaml.Excel
{
    using System;

    /// <summary>
    /// Provides data for progress notifications.
    /// </summary>
    public class XLProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Only this assembly raises progress events, so outside code cannot construct them.
        /// </summary>
        internal XLProgressEventArgs(float percent)
        {
            // The value is stored unchanged, with no clamping to a 0 to 100 range.
            Percent = percent;
        }

        /// <summary>
        /// Gets the percentage for which the progress change is showed.
        /// </summary>
        public float Percent { get; private set; }
    }
}
