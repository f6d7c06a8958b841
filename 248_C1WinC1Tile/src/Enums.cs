// Written from the callers in this part (Tile, Template, the elements, the designer): the enumerations and
// interfaces of the tile control that stand in no part. Members are those the files use.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Tile
{
    /// <summary>A value that is either inherited (Default) or set to true or false.</summary>
    public enum ThreeStateBoolean { Default, False, True }

    /// <summary>Which of the tile's integer values an element shows.</summary>
    public enum IntValueSelector { Default, Unbound, IntValue1, IntValue2, IntValue3, IntValue4, IntValue5 }

    /// <summary>Which of the tile's back colors an element uses.</summary>
    public enum BackColorSelector { Default, Unbound, BackColor1, BackColor2, BackColor3, BackColor4, BackColor5 }

    /// <summary>Which of the tile's fore colors an element uses.</summary>
    public enum ForeColorSelector { Default, Unbound, ForeColor1, ForeColor2, ForeColor3, ForeColor4, ForeColor5 }

    /// <summary>Which of the tile's texts an element shows.</summary>
    public enum TextSelector { Default, Unbound, Text1, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9 }

    /// <summary>Which image an image element shows.</summary>
    public enum ImageSelector
    {
        Default, Unbound, UnboundSymbol, Symbol, ImageOrSymbol, Image1, Image2, Image3, Image4, Image5,
        CommonImage1, CommonImage2, CommonImage3, Number, Stars
    }

    /// <summary>A symbol: its value is the cell index in the control's symbol sheets (24 cells a row).</summary>
    public enum TileSymbol { None, Generic, Image, Power }

    /// <summary>The size of a symbol, one for each symbol sheet of the theme.</summary>
    public enum SymbolSize { Image16x16, Image24x24, Image32x32, Image40x40, Image48x48, Image56x56, Image64x64, Image80x80, Image96x96 }

    /// <summary>How text that does not fit is trimmed.</summary>
    public enum TextTrimming { None, EndEllipsis, WordEllipsis, PathEllipsis }

    /// <summary>How the fore image of an element is laid out in its box.</summary>
    public enum ForeImageLayout { None, Clip, ClipNoPadding, Stretch, ScaleInner, ScaleOuter, Tile, TileStretch }

    /// <summary>The direction in which tiles or elements are laid out.</summary>
    public enum LayoutOrientation { Horizontal, Vertical }

    /// <summary>The part of a tile under the mouse while it is resized or moved in the designer.</summary>
    public enum ResizingDirection { None, Moving, TopLeft, TopUp, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomDown, BottomRight }

    /// <summary>How one slide of a tile replaces the other.</summary>
    public enum SlideTransition { None, Fade, PushFromLeft, PushFromRight, PushFromTop, PushFromBottom }

    /// <summary>A tile property that a data field maps to.</summary>
    public enum TileProperty
    {
        None, AccessibleDefaultActionDescription, AccessibleDescription, AccessibleName, AccessibleRole,
        BackColor, BackColor1, BackColor2, BackColor3, BackColor4, BackColor5,
        ForeColor, ForeColor1, ForeColor2, ForeColor3, ForeColor4, ForeColor5,
        Group, HorizontalSize, VerticalSize, LeftCell, TopCell,
        Image, Image1, Image2, Image3, Image4, Image5, ImageIndex, ImageKey,
        IntValue, IntValue1, IntValue2, IntValue3, IntValue4, IntValue5,
        ShowSlides, Symbol, Tag, Template,
        Text, Text1, Text2, Text3, Text4, Text5, Text6, Text7, Text8, Text9,
        ToolTipText, Visible
    }

    /// <summary>What owns an element collection: a template, a slide or a panel element.</summary>
    internal interface IElementCollectionOwner
    {
        Template GetTemplate();
        ElementCollection GetElements();
        void Invalidate();
    }

    /// <summary>What the control asks of its designer at design time.</summary>
    internal interface ITileControlDesigner
    {
        Tile ActiveTile { get; }
        Group ActiveGroup { get; }
        bool CanShowSmartTag { get; }
        void ShowSmartTag();
        IComponentChangeService ChangeService { get; }
        IDesignerHost DesignerHost { get; }
        void SelectComponent(Component item);
        void ShowContextMenu();
        void DoDefaultAction(Tile tile);
    }
}

// Group.cs and Slide.cs name this namespace in a using; nothing of it that they use stands in any part.
namespace C1.Drawing { }
