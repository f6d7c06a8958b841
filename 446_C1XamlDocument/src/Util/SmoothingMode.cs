/*
 * Drawing smoothing choices. Invalid is -1, which lies outside 0 to 4 and is kept apart from
 * Default, whose value is 0.
 */
using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum SmoothingMode
    {
        Invalid = -1,
        Default = 0,
        HighSpeed = 1,
        HighQuality = 2,
        None = 3,
        AntiAlias = 4
    }
}
