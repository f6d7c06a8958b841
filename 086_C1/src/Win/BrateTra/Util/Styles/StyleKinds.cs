// Written from their callers (StyleContext, Style, SellaRex; HorzAlignKind.Justify from 087's CellPainter): the kinds of the style attributes the grid's style
// engine stores ("AlignHorz", "AlignVert", "AlignImage", "BackImageLayout", "Display", "Direction", "TextEffect")
// and the flags that say which parts of a cell are drawn.
using System;

namespace C1.Win.BrateTra.Util.Styles
{
    internal enum HorzAlignKind
    {
        General = 0,
        Left = 1,
        Center = 2,
        Right = 3,
        LeftAlways = 4,
        Justify = 5,
        GeneralAlign = General,
        LeftAlign = Left,
        CenterAlign = Center,
        RightAlign = Right,
    }

    internal enum VertAlignKind
    {
        Top = 0,
        Center = 1,
        Bottom = 2,
    }

    internal enum ImageAlignKind
    {
        None = 0,
        Left,
        LeftCenter,
        Right,
        Center,
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Scale,
        Stretch,
        Tile,
        Frame,
    }

    internal enum DisplayKind
    {
        ImageAndText = 0,
        Text,
        Image,
        Overlay,
        None,
    }

    internal enum TextDirectionKind
    {
        Horizontal = 0,
        Vertical,
        TopToBottom,
    }

    internal enum TextEffectKind
    {
        None = 0,
        Emboss,
        Engrave,
    }

    [Flags]
    internal enum DrawCellFlagsKind
    {
        Background = 1,
        Border = 2,
        Content = 4,
        All = Background | Border | Content,
        Default = All,
    }

    internal delegate void StyleChangedEvent(object sender, StyleEventArgs e);
}
