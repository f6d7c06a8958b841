using System;

namespace C1.FenleVel
{
    // The print-document core's enums that stand in no part, written from the engine's callers (the members they
    // name). Where the older object model (C1.FenleVelClient) holds the enum, its members keep that order and the
    // members only this engine names follow them.

    /// <summary>The side or size of an object that a length reference names.</summary>
    public enum DimensionEnum
    {
        Default = 0,
        Left,
        Top,
        Right,
        Bottom,
        Width,
        Height,
    }

    /// <summary>The object a length reference is taken from.</summary>
    public enum ReferenceEnum
    {
        Parent,
        Next,
        Prev,
        Self,
        Name,
        Page,
        Column,
        Id,
        PageIndex,
    }

    /// <summary>Horizontal alignment of text and content.</summary>
    public enum AlignHorzEnum
    {
        Left,
        Center,
        Right,
        Justify,
        JustifyChars,
        Spread,
    }

    /// <summary>Vertical alignment of text and content.</summary>
    public enum AlignVertEnum
    {
        Top,
        Center,
        Bottom,
        Justify,
        JustifyChars,
        Spread,
        Auto,
    }

    /// <summary>The break inserted before or after an object.</summary>
    public enum BreakEnum
    {
        None,
        Page,
        Column,
        Line,
    }

    /// <summary>What happens to a table cell's content when its row or column is split.</summary>
    public enum CellSplitBehaviorEnum
    {
        Split,
        Copy,
        Cut,
    }

    /// <summary>How a table is stretched to fill its page area.</summary>
    public enum StretchTableEnum
    {
        None,
        AllVectors,
    }

    /// <summary>The native document formats.</summary>
    public enum BeldaTorFormatEnum
    {
        C1d,
        C1db,
        C1dx,
    }

    /// <summary>How borders are drawn: the engine's own way, the classic report's or RDL's.</summary>
    public enum BordersModeEnum
    {
        Default,
        TalleRen,
        Rdl,
    }

    /// <summary>The kind of problem a generation warning reports.</summary>
    public enum GenerateErrorEnum
    {
        None,
        CyclicReference,
        DataBinding,
        LayoutChange,
        ResolvingDimension,
        Scripting,
    }

    /// <summary>Whether an aggregate counts the nested groups' records too.</summary>
    public enum AggregateCalculateModeEnum
    {
        Simple,
        Recursive,
    }

    /// <summary>How an object or group is bound to data.</summary>
    public enum DataBindingModeEnum
    {
        None,
        Internal,
        List,
    }

    /// <summary>The mark a check box input shows.</summary>
    public enum CheckMarkStyleEnum
    {
        Default,
        Cross,
    }

    /// <summary>What a fragment's drawing needs.</summary>
    [Flags]
    public enum DrawingFlagsEnum
    {
        None = 0,
        ContentIsEmpty = 1,
        ContentIsTransparent = 2,
        SetClipping = 4,
        UseGdiDrawing = 8,
        BeginHyperlink = 16,
    }

    /// <summary>
    /// A resolved dimension of a fragment. Each plain dimension is the bit that the fragment's resolved info
    /// (FragmentResolvedInfo) sets in its flags when that dimension is resolved, so a value counts as resolved when all
    /// of its bits are set: a right or bottom edge relative to the parent needs the relative left or top and the size;
    /// the children's extent needs the size and the spacing, border and padding of both sides. Coord marks the
    /// dimensions that are coordinates rather than sizes.
    /// </summary>
    [Flags]
    public enum RefDim
    {
        None = 0,
        Left = 0x1,
        Top = 0x2,
        Right = 0x4,
        Bottom = 0x8,
        RelLeft = 0x10,
        RelTop = 0x20,
        Width = 0x40,
        Height = 0x80,
        SpacingLeft = 0x100,
        SpacingTop = 0x200,
        SpacingRight = 0x400,
        SpacingBottom = 0x800,
        BorderLeft = 0x1000,
        BorderTop = 0x2000,
        BorderRight = 0x4000,
        BorderBottom = 0x8000,
        PaddingLeft = 0x10000,
        PaddingTop = 0x20000,
        PaddingRight = 0x40000,
        PaddingBottom = 0x80000,
        AutoWidth = 0x100000,
        AutoHeight = 0x200000,
        RadiusX = 0x400000,
        RadiusY = 0x800000,
        RelRight = RelLeft | Width,
        RelBottom = RelTop | Height,
        ChildRight = Width | SpacingLeft | BorderLeft | PaddingLeft | SpacingRight | BorderRight | PaddingRight,
        ChildBottom = Height | SpacingTop | BorderTop | PaddingTop | SpacingBottom | BorderBottom | PaddingBottom,
        Coord = Left | Top | Right | Bottom | RelLeft | RelTop,
    }

    /// <summary>Where a multi-document keeps the documents it does not hold loaded (the default is the disk).</summary>
    public enum StorageType
    {
        Disk,
        Memory,
    }

    /// <summary>How a multi-document item's own outlines join the multi-document's outline.</summary>
    public enum NestedOutlinesMode
    {
        AddChildren,
        Replace,
    }

    /// <summary>What a script tag's or expression's evaluation produced besides its value.</summary>
    [Flags]
    public enum ScriptResultFlags
    {
        None = 0,
        Error = 1,
    }

    /// <summary>Which glyphs of a font a document embeds (the characters it uses are the default).</summary>
    public enum EmbeddedFontsGlyphsBuildMode
    {
        UsedChars,
    }
}
