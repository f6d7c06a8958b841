/*
 * Names which docking anchor is highlighted: an edge, a part of the center, or only the exact
 * center.
 */
namespace C1.Win.CalviNix
{
    #region HighligntedAnchor

    internal enum HighligntedAnchor
    {
        None,
        Left,
        Up,
        Right,
        Down,
        CenterLeft,
        CenterUp,
        CenterRight,
        CenterDown,
        CenterCenter,
        OnlyCenterCenter
    }

    #endregion
}
