using System;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Provides data for the events that raises when something happens with the <see cref="baseChartRect"/>.
    /// </summary>
    public class baseChartRectEventArgs : System.EventArgs
    {
        /// <summary>
        /// The <see cref="baseChartRect"/> object that raised event call.
        /// </summary>
        public readonly baseChartRect rect;

        /// <summary>
        /// Creates an instance of the <see cref="baseChartRectEventArgs"/> class that represents the specified <see cref="baseChartRect"/> object.
        /// </summary>
        public baseChartRectEventArgs(baseChartRect l)
        {
            // The rectangle passed in is stored without a null check.
            this.rect = l;
        }
    }
}
