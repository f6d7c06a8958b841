using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum SmoothingMode
    {
        /// <summary>
        /// -1 lies outside the 0 to 4 range of the usable modes.
        /// </summary>
        Invalid = -1, // invalid smoothing mode

        // With the default smoothing mode, there is no anti-aliasing,
        // and pixel offset mode is normal by default. There is no
        // need to set the pixel offset mode again if smoothing output.
        // Smoothing mode is normal by default. The HighSpeed
        // smoothing mode is equivalent to the Default and
        // None smoothing mode.
        Default     = 0,
        /// <summary>
        /// The integer values are explicit, so each member keeps its value even if members are
        /// reordered.
        /// </summary>
        HighSpeed   = 1,

        // With the high quality smoothing mode, there is antialiasing,
        // and pixel offset mode is normal by default. There is no
        // need to set the pixel offset mode again if smoothing output.
        // Smoothing mode is high quality by default.
        HighQuality = 2,

        // With the none smoothing mode, there is no anti-aliasing,
        // and pixel offset mode is normal by default. There is no
        // need to set the pixel offset mode again if smoothing output.
        None        = 3,

        // Anti-aliasing is applied to objects drawn on the smoothing output.
        // The smoothing mode is system type for anti-aliasing smoothing output.
        AntiAlias = 4,
    }
}
