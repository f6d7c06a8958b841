// The core's enums that only the engine's files name (dropped from Core/Enums.cs while nothing compiled called
// them; written from their callers there).
using System;

namespace C1.FenleVel
{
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

    /// <summary>What a document is busy with (the older object model's values; Idle and None, the newer
    /// engine's names for not busy, stand for Ready).</summary>
    public enum BusyStateEnum
    {
        Ready,
        Generating,
        Saving,
        Loading,
        Idle = Ready,
        None = Ready,
    }

    /// <summary>Where a document's (or multi-document item's) generation is.</summary>
    public enum GenerationStateEnum
    {
        NotStarted,
        PrepareParameters,
        FirstPass,
        SecondPass,
    }

    /// <summary>Where a table group's page breaks go: none, before it, after it, both, or between its
    /// instances (the RDL group's PageBreak locations).</summary>
    public enum GroupPageBreakBehavior
    {
        None,
        Start,
        End,
        StartAndEnd,
        Between,
    }

    /// <summary>How a text's lines wrap (519's TextLayoutBase finds its wrap positions by it; the style's
    /// GetWordWrapMode gives it): at the word boundaries, or anywhere within a word too long for the line.</summary>
    public enum WordWrapMode
    {
        Normal,
        BreakWord,
    }
}
