/*
 * Declares the internal enumerations and the one interface shared by the themes namespace. They
 * cover chart gradients and rotation, grid borders, text and tree styles, Gantt bar shapes and
 * patterns, ribbon colours and lightness, tab styles and the list of theme visual styles. Most
 * enums pin each member to an explicit number, so stored or cast integers keep their meaning.
 * Enums without explicit numbers count up from 0 in declaration order, so reordering their members
 * renumbers them. Several enums are backed by byte rather than int.
 */
#pragma warning disable 1591

namespace C1.Win.C1Themes.Shared
{
    /// <summary>
    /// From 1 to 8 each direction comes in pairs: the odd number is the plain form and the next
    /// even number is its Center form, e.g. Horizontal 1 and HorizontalCenter 2.
    /// </summary>
    internal enum Chart_GradientStyleEnum
    {
        None = 0,
        Horizontal = 1,
        HorizontalCenter = 2,
        Vertical = 3,
        VerticalCenter = 4,
        Diagonal = 5,
        DiagonalCenter = 6,
        DiagonalBack = 7,
        DiagonalBackCenter = 8,
        Radial = 9,
        FromCenter = 10,
    }

    /// <summary>
    /// Each step is a quarter turn, so the value times 90 gives degrees, e.g. Rotate270 is 3 and 3
    /// × 90 = 270.
    /// </summary>
    internal enum Chart_RotationEnum
    {
        Rotate0 = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3,
    }

    internal enum CheckBoxStyleEnum
    {
        System = 0,
        Office2007Black = 1,
        Office2007Blue = 2,
        Office2007Silver = 3,
        Office2010Black = 4,
        Office2010Blue = 5,
        Office2010Silver = 6,
        Office2013 = 7,
        Windows10 = 8,
        Office365White = 9,
        Office365Black = 10,
    }

    internal enum Tile_ScrollBarStyle
    {
        Default = 0,
        System = 1,
        Windows11 = 2,
    }

    internal enum TreeViewBorderStyleEnum
    {
        ColumnsHeaderOnly = 0,
        None = 1,
        ColumnsLineOnly = 2,
        Full = 3,
    }

    internal enum TreeViewExpandButtonStyle
    {
        System = 0,
        VS2015 = 1,
        Windows10 = 2,
        Windows11White = 3,
        Windows11Black = 4,
        Office365White = 5,
        Office365Black = 6,
    }

    internal enum Dock_SizeMode
    {
        Normal = 0,
        Fit = 1,
        FillToEnd = 2,
    }

    /// <summary>
    /// Has the same members in the same order as the public DataFilter CaptionGlyphType, so both
    /// give Default 0 and Arrow 1, and an integer cast between the two lands on the same-named
    /// member.
    /// </summary>
    internal enum DataFilter_CaptionGlyphType
    {
        Default,
        Arrow,
    }

    /// <summary>
    /// Lines up with the public GlyphSize by position: Small 0, Medium 1, Large 2 in both.
    /// </summary>
    internal enum DataFilter_GlyphSize
    {
        Small,
        Medium,
        Large,
    }

    internal enum FlexChartPalette
    {
        Standard = 0,
        Cocoa = 1,
        Coral = 2,
        Dark = 3,
        Highcontrast = 4,
        Light = 5,
        Midnight = 6,
        Modern = 7,
        Organic = 8,
        Slate = 9,
        Zen = 10,
        Cyborg = 11,
        Superhero = 12,
        Flatly = 13,
        Darkly = 14,
        Cerulean = 15,
        Custom = 16,

    }

    /// <summary>
    /// Backed by byte, like the other Flex_ enums below, so any value must fit in 0 to 255.
    /// </summary>
    internal enum Flex_BorderAlign : byte
    {
        Inside = 0,
        Center = 1,
        Outside = 2,
    }

    internal enum Flex_MarqueeBorderMode: byte
    {
        None    = 0x0,
        CellRange = 0x1
    }

    internal enum Flex_BorderDirEnum : byte
    {
        Both = 0,
        Horizontal = 1,
        Vertical = 2,
        BothDifferent = 3,
    }

    internal enum Flex_BorderStyleEnum : byte
    {
        None = 0,
        Flat = 1,
        Double = 2,
        Raised = 3,
        Inset = 4,
        Groove = 5,
        Fillet = 6,
        Dotted = 7,
    }

    internal enum Flex_DisplayEnum : byte
    {
        TextOnly = 0,
        ImageOnly = 1,
        Overlay = 2,
        Stack = 3,
        None = 4,
    }

    internal enum Flex_FocusRectEnum : byte
    {
        None = 0,
        Light = 1,
        Heavy = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5,
        Background = 6,
    }

    internal enum Flex_IconsStyle : byte
    {
        Default = 0,
        Office365 = 1,
    }

    internal enum Flex_TextDirectionEnum : byte
    {
        Normal = 0,
        Up = 1,
        Down = 2,
    }

    internal enum Flex_TextEffectEnum : byte
    {
        Flat = 0,
        Raised = 1,
        Inset = 2,
    }

    /// <summary>
    /// The values are a plain sequence, not bit flags, so combined names are separate members and
    /// cannot be built with OR, e.g. Simple (7) | Leaf (4) gives 7, not SimpleLeaf (9).
    /// </summary>
    internal enum Flex_TreeStyleFlags : byte
    {
        None = 0,
        Lines = 1,
        Symbols = 2,
        ButtonBar = 3,
        Leaf = 4,
        Columns = 5,
        Complete = 6,
        Simple = 7,
        CompleteLeaf = 8,
        SimpleLeaf = 9,
        SimpleColumns = 10,
        SimpleLeafColumns = 11,
        SymbolsAndColumns = 12,
        SymbolsAndBar = 13,

    }

    internal enum ForegroundPicturePosition
    {
        Near = 0,
        Far = 1,
        LeftOfText = 2,
        RightOfText = 3,
        TopOfText = 4,
        BottomOfText = 5,
        PictureOnly = 6,
        TextOnly = 7,
    }

    /// <summary>
    /// Has no explicit numbers, so None is 0 and HalfFrame is 9 by position.
    /// </summary>
    internal enum Gantt_BarShape
    {
        None,
        ThickBar,
        TopBar,
        MiddleBar,
        BottomBar,
        TopLine,
        MiddleLine,
        BottomLine,
        Frame,
        HalfFrame,
    }

    /// <summary>
    /// Empty is 0 and ZigZag is 14 by position, and inserting a member shifts every later number.
    /// </summary>
    internal enum Gantt_HatchPattern
    {
        Empty,
        SolidBrush,
        Gradient,
        Percent25,
        Percent50,
        Percent70,
        ForwardDiagonal,
        BackwardDiagonal,
        DiagonalCross,
        Vertical,
        Horizontal,
        NarrowVertical,
        NarrowHorizontal,
        Confetti,
        ZigZag,
    }

    internal enum Gantt_ProgressLineStyle
    {
        None = 0,
        Solid = 1,
        Dash = 2,
        Dot = 3,
        DashDot = 4,
        DashDotDot = 5
    }
    
    internal enum Gantt_TaskProperty
    {
        None,
        Name,
        Mode,
        Calendar,
        Duration,
        DurationUnits,
        Start,
        Finish,
        PercentComplete,
        Deadline,
        ConstraintType,
        ConstraintDate,
        Predecessors,
        ResourceNames,
        Notes,
    }    
    /// <summary>
    /// The theme arrives typed as object, so an implementer must cast it to whatever type it
    /// expects before using it.
    /// </summary>
    internal interface IC1ThemeControl
    {
        void ThemeChanged(object theme);
    }

    internal enum GradientMode
    {
        None,
        Horizontal,
        Vertical,
        DiagonalDown,
        DiagonalUp,
        Radial,
    }

    internal enum LineStyle
    {
        None = 0,
        Single = 1,
        Double = 2,
        Raised = 3,
        Inset = 4,
    }

    internal enum ThumbType
    {
        Rectangle,
        Rounded,
    }

    internal enum ImageScaling
    {
        Clip = 0,
        Stretch = 1,
        Scale = 2,
        Tile = 3,
        TileStretch = 4,
        TileStretchHorizontal = 5,
        TileStretchVertical = 6,
        Hide = 7,
    }

    internal enum Ribbon365_ThemeLightness
    {
        Colorful = 0,
        Black = 1,
        DarkGray = 2,
        White = 3,
    }

    internal enum Ribbon_ThemeColor
    {
        Azure,
        Blue,
        Green,
        Orange,
        Orchid,
        Red,
        Teal,
        Violet,
    }

    internal enum Ribbon_ThemeLightness
    {
        DarkGray,
        LightGray,
        White,
    }

    internal enum SelectionView
    {
        Default,
        LeftBorderLine,
    }

	/// <summary>
	/// The numbers are not contiguous and none is 0, so default(PaletteType) equals 0, which names
	/// no member.
	/// </summary>
	internal enum PaletteType
	{
		Office2007 = 2,
		Office2010 = 3,
		Office2016 = 5,
		Office2016Dark = 6,
	}

	internal enum RadialMenuTooltipPosition : byte
	{
		None,
		Left,
		Top,
		Right,
		Bottom,
	}

	internal enum ImageSetEnum
	{
		Classic,
		Flat,
		XP,
		XP2,
		XP3,
		Adobe,
		OsX,
		Original,
	}

	internal enum TabStyle
	{
		Classic = 0,
		Sloping = 1,
		Rounded = 2,
		Rectangle = 3,
		Office2007 = 4,
		Office2010 = 5,
		Office365 = 6,
	}
	
	internal enum WeekTabStyle
	{
		Office2007 = 0,
		Office2016 = 1,
	}

	internal enum GroupTabStyle
	{
		FullWidth = 0,
		Office2007 = 1,
		Office2016 = 2,
	}

	/// <summary>
	/// Has the same names and numbers as Flex_TextDirectionEnum, so casting between the two through
	/// byte keeps the direction.
	/// </summary>
	internal enum TextDirection: byte
    {
        Normal = 0,
        Up = 1,
        Down = 2,
    }
    /// <summary>
    /// Custom is 0, so an unset field of this type reads as Custom.
    /// </summary>
    internal enum ThemeVisualStyle
    {
        Custom = 0,
        System = 1,
        Office2007Blue = 2,
        Office2007Black = 3,
        Office2007Silver = 4,
        Office2010Blue = 5,
        Office2010Black = 6,
        Office2010Silver = 7,
        Windows7 = 8,
        WinXPBlue = 9,
        WinXPSilver = 10,
        WinXPOlive = 11,
        Royale = 12,
        Yahoo = 13,
        Aero = 14,
        Office2003Blue = 15,
        Office2003Olive = 16,
        Office2003Silver = 17,
        OfficeXP = 18,
        Classic = 19,
        WindowsXP = 20,
    }
}
