/*
 * Track bar parts numbered 1 to 10 in declared order; Thumb is 3 and TicsVert is 10.
 */
namespace App.Util.Win
{
    internal enum TrackBarParts
    {
        Track = 1,
        TrackVert,
        Thumb,
        ThumbBottom,
        ThumbTop,
        ThumbVert,
        ThumbLeft,
        ThumbRight,
        Tics,
        TicsVert
    }
}
