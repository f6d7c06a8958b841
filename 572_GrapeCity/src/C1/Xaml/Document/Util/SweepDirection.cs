using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Specifies whether the arc sweep is clockwise or counterclockwise.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum SweepDirection
    {
        /// <summary>
        /// The arc sweep is counterclockwise.
        /// </summary>
        CounterClockwise,

        /// <summary>
        /// The arc sweep is clockwise.
        /// </summary>
        Clockwise
    }
}
