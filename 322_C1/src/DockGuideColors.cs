using System.Drawing;

/// <summary>
/// Size and color settings for a dock guide: the bounds of the diamond's centre column and row in the guide bitmap,
/// its outer margin, and the colour that covers the arms that are not shown.
/// </summary>
internal struct DockGuideColors
{
    internal int ContentDimension;

    internal int ContentDimensionWithButtons;

    internal int ContentDialogDimension;

    internal int ContentDialogDimensionWithButtons;

    internal int ContentDialogButtonDimension;

    internal Color ContentDialogColor;
}
