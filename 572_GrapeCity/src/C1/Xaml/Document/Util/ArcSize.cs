using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Determines whether an arc sweep is larger than 180 degrees.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum ArcSize
    {
        /// <summary>
        /// The arc sweep is less than or equal to 180 degrees.
        /// </summary>
        Small,
        /// <summary>
        /// The arc sweep is greater than or equal to 180 degrees.
        /// </summary>
        Large
    }
}
