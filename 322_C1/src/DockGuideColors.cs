using System.Drawing;

/// <summary>
/// Size and color settings for a dock guide; Alpha is kept apart from Color.
/// </summary>
internal struct DockGuideColors
{
    internal int Size;

    internal int Margin;

    internal int Spacing;

    internal int BorderWidth;

    internal int Alpha;

    internal Color Color;
}
