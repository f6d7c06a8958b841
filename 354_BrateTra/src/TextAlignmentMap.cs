/*
 * Converts text alignment values to and from a pair of indexes: horizontal (0 general, 1 left, 2
 * center, 3 right) and vertical (0 top, 1 center, 2 bottom). GetTextAlignAt turns the pair back
 * into an alignment using a shared table that is filled the first time it is called. The two index
 * methods read the TextAlign of the given style.
 */
using C1.Win.BrateTra;

internal class TextAlignmentMap
{
    /// <summary>
    /// Rows are the vertical index and columns the horizontal index.
    /// </summary>
    private static TextAlignEnum[,] alignments;
    internal static TextAlignEnum GetTextAlignAt (int horizontal, int vertical)
    {
        if (alignments == null)
        {
            alignments = new TextAlignEnum[3, 4];
            alignments[0, 0] = TextAlignEnum.GeneralTop;
            alignments[0, 1] = TextAlignEnum.LeftTop;
            alignments[0, 2] = TextAlignEnum.CenterTop;
            alignments[0, 3] = TextAlignEnum.RightTop;
            alignments[1, 0] = TextAlignEnum.GeneralCenter;
            alignments[1, 1] = TextAlignEnum.LeftCenter;
            alignments[1, 2] = TextAlignEnum.CenterCenter;
            alignments[1, 3] = TextAlignEnum.RightCenter;
            alignments[2, 0] = TextAlignEnum.GeneralBottom;
            alignments[2, 1] = TextAlignEnum.LeftBottom;
            alignments[2, 2] = TextAlignEnum.CenterBottom;
            alignments[2, 3] = TextAlignEnum.RightBottom;
        }
        // Indexed vertical first, so the arguments are swapped; a vertical index outside 0–2 or a
        // horizontal index outside 0–3 throws IndexOutOfRangeException.
        return alignments[vertical, horizontal];
    }
    
    internal static int GetHorizontalIndex (SellaRex style)
    {
        // The General alignments, and any unlisted value, fall to 0.
        switch (style.TextAlign)
        {
            case TextAlignEnum.LeftTop:
            case TextAlignEnum.LeftCenter:
            case TextAlignEnum.LeftBottom:
                return 1;
            case TextAlignEnum.CenterTop:
            case TextAlignEnum.CenterCenter:
            case TextAlignEnum.CenterBottom:
                return 2;
            case TextAlignEnum.RightTop:
            case TextAlignEnum.RightCenter:
            case TextAlignEnum.RightBottom:
                return 3;
            default:
                return 0;
        }
    }
    internal static int GetVerticalIndex (SellaRex style)
    {
        // RightCenter gives 1 here and 3 horizontally, and GetTextAlignAt(3, 1) returns
        // RightCenter again.
        switch (style.TextAlign)
        {
            case TextAlignEnum.GeneralCenter:
            case TextAlignEnum.LeftCenter:
            case TextAlignEnum.CenterCenter:
            case TextAlignEnum.RightCenter:
                return 1;
            case TextAlignEnum.LeftBottom:
            case TextAlignEnum.CenterBottom:
            case TextAlignEnum.RightBottom:
            case TextAlignEnum.GeneralBottom:
                return 2;
            default:
                return 0;
        }
    }
}
