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

    /// <summary>Which glyphs of a font a document embeds (the characters it uses are the default).</summary>
    public enum EmbeddedFontsGlyphsBuildMode
    {
        UsedChars,
    }
}
