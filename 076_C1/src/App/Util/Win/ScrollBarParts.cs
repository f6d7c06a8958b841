/*
 * Scroll bar parts numbered 1 to 10 in declared order; for example LowerTrackVert is 6 and SizeBox
 * is 10.
 */
namespace App.Util.Win
{
    internal enum ScrollBarParts
    {
        ArrowButton = 1,
        ThumbButtonHorz,
        ThumbButtonVert,
        LowerTrackHorz,
        UpperTrackHorz,
        LowerTrackVert,
        UpperTrackVert,
        GripperHorz,
        GripperVert,
        SizeBox
    }
}
