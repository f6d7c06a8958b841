/*
 * Declares internal enums whose fixed numeric values stand for formats, modes and option bits.
 * Each enum's underlying type (byte, short or int) sets the width of the raw value it is cast to
 * or from. The enums marked Flags are bit sets that are combined with bitwise OR.
 */
using C1.Win.BrateTra;

namespace C1.ZenraFen
{
	using System;


	internal enum PictureEffect : int
    {
	    None,
	    Linear,
	    Exponential
    }

	internal enum ExcelFileFormat : int
    {
	    Format0,
	    Format1,
	    Format2,
	    Format3,
	    Format4
    }

	internal enum ReferenceFlag : byte
    {
	    Relative,
	    Absolute
    }

	internal enum ImageScaleMode : int
    {
	    Mode0,
	    Mode1,
	    Mode2,
	    Mode3
    }

	[Flags]
	internal enum NameFlags : short
    {
	    None = 0,
	    Hidden = 1,
	    Function = 2,
	    VisualBasic = 4,
	    Macro = 8,
	    ComplexFunction = 16,
	    BuiltIn = 32,
	    BinaryData = 4096
    }

	/// <summary>
	/// The values are 0x5, 0x6, 0x10, 0x20, 0x40 and 0x100, which are fixed codes and not a running
	/// count, so none of them may be renumbered.
	/// </summary>
	internal enum BiffVersion : int
    {
	    WorkbookGlobals = 5,
	    VisualBasicModule = 6,
	    Worksheet = 16,
	    Chart = 32,
	    MacroSheet = 64,
	    Workspace = 256
    }

	internal enum FontFamily : byte
    {
	    Value0,
	    Value1,
	    Value2,
	    Value33 = 33,
	    Value34 = 34
    }

	[Flags]
	internal enum FormulaFlags : int
    {
	    Flag1 = 1,
	    Flag2 = 2,
	    SharedFlag = 8,
	    Flag32 = 32,
	    ArrayFlag = 8192,
	    Flag262144 = 262144,
	    RangeFlag = 524288,
	    Flag1048576 = 1048576,
	    Flag2097152 = 2097152
    }

	[Flags]
	internal enum WindowOptions : short
    {
	    ShowFormulas = 1,
	    ShowGridlines = 2,
	    ShowHeaders = 4,
	    ShowZeros = 16,
	    ShowOutlineSymbols = 128,
	    FrozenNoSplit = 256,
	    Selected = 512,
	    Active = 1024
    }

	internal enum TextDirection2 : byte
    {
	    Context,
	    LeftToRight,
	    RightToLeft
    }

	/// <summary>
	/// None, Down and Up take 0, 1 and 2 from their order, so Down | Up gives 3 for both diagonals,
	/// and inserting a member before Up would shift that value.
	/// </summary>
	[Flags]
	internal enum DiagonalBorder : byte
    {
	    None,
	    Down,
	    Up
    }

	internal enum FormulaKind : int
    {
	    Plain,
	    Kind1,
	    ArrayMode,
	    ArrayMode2,
	    Kind4,
	    TopLevelMode,
	    Kind6
    }
}
