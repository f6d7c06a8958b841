/*
 * Shared enumerations for docking kinds and relations, layout states, fill modes, themes, dock
 * guide zones, edges, alignment, orientation, icon sizes and glyph state flags.
 */
using System;

/// <summary>
/// Only three distinct values exist, and every alias equals None, Docked or Floating. A switch or
/// comparison therefore cannot tell Bar from Fill, and Enum.ToString may print any name that shares
/// a value.
/// </summary>
internal enum DockKind
{
    None = 0,
    Docked = 1,
    Floating = 2,
    // The layout code names the three kinds by their roles: a toolbar (None: Undocked, Top), an auto-hide docking
    // tab (Docked: Lower, Container) and a pinned one (Floating: Upper, Bar, Fill, Caption), sized across its dock.
    Bar = Floating,
    Caption = Floating,
    Container = Docked,
    Fill = Floating,
    Lower = Docked,
    Top = None,
    Undocked = None,
    Upper = Floating,
}

internal enum DockLayoutState
{
    None = 0,
    Holder = 1,
    Ribbon = 2,
    Bottom = 3,
}

internal enum DockRelation
{
    None = 0,
    Before = 1,
    After = 2,
    MasterEdge = 3,
    NoShrink = 4,
    Outside = 5,
    TabEdge = 6,
}

internal enum FillMode
{
    None = 0,
    Stretch = 1,
    Tile = 2,
}

internal enum CommandScope
{
    Item = 0,
    Bar = 1,
    Global = 2,
}

internal enum NavBarThemeKind
{
    Default = 0,
    Blue = 1,
    Silver = 2,
    Black = 3,
    Custom = 4,
    Classic = 5,
    OliveGreen = 6,
    Royale = 7,
}

internal enum CollapsePosition
{
    None = 0,
    Left = 1,
    Top = 2,
    Right = 3,
    Bottom = 4,
}

internal enum DockGuideZone
{
    None = 0,
    Left = 1,
    Top = 2,
    Right = 3,
    Bottom = 4,
    Center = 5,
    InnerLeft = 6,
    InnerTop = 7,
    InnerRight = 8,
    InnerBottom = 9,
    Tab = 10,
    Inside = 11,
    InsideBottom = 12,
    InsideLeft = 13,
    InsideRight = 14,
    InsideTop = 15,
    Outer = 16,
    Screen = 17,
    TabBottom = 18,
    TabLeft = 19,
    TabRight = 20,
    TabTop = 21,
}

internal enum EdgeSide
{
    Left = 0,
    Top = 1,
    Right = 2,
    Bottom = 3,
}

internal enum HitAreaKind
{
    None = 0,
    Caption = 1,
    Client = 2,
}

internal enum NearFarAlignment
{
    Near = 0,
    Center = 1,
    Far = 2,
}

internal enum BarOrientation
{
    Horizontal = 0,
    Vertical = 1,
}

internal enum IconSizeKind
{
    Small = 0,
    Medium = 1,
    Large = 2,
}

/// <summary>
/// Bits combine with |: Hot 1, Pressed 2, Selected 4, HitTestable 16, Paintable 32.
/// </summary>
[Flags]
internal enum GlyphState
{
    None = 0,
    Hot = 1,
    Pressed = 2,
    Selected = 4,
    /// <summary>
    /// 7 covers only Hot, Pressed and Selected, not the 16 and 32 bits.
    /// </summary>
    All = 7,
    /// <summary>
    /// 4 | 32 = 36 gives a selected, paintable glyph that is neither hot nor hit-testable; an enum
    /// member may name a later one.
    /// </summary>
    Default = Selected | Paintable,
    HitTestable = 16,
    Paintable = 32,
}
