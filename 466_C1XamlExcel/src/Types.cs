/*
 * Holds shared enumerations and one interface for the workbook code. The public options cover
 * calculation, compatibility, consolidation, file format, IME and image scaling. Internal bit
 * flags cover cell attributes, formulas and named ranges, with fixed numeric values so they can be
 * combined and masked.
 */
using System;

namespace C1.Xaml.Excel
{
    internal enum AnchorType : ushort
    {
        Default,
        Picture = 2,
        Comment = 3
    }
    [Flags]
    internal enum AttributeFlags : byte
    {
        None = 0,
        Internal = 1,
        Format = 4,
        Font = 8,
        Align = 16,
        Border = 32,
        Background = 64,
        Protection = 128,
        /// <summary>
        /// Equals 4+8+16+32+64+128 = 252, which is every flag except Internal (1), so a mask of All
        /// leaves the internal bit untouched.
        /// </summary>
        All = 4 | 8 | 16 | 32 | 64 | 128
    }
    public enum CalculationMode
    {
        Manual, 
        Auto,
        AutoNoTable
    }
    public enum CompatibilityMode
    {
        Excel2003,
        Excel2007,
        NoLimits
    }
    public enum ConsolidationFunction
    {
        Sum,
        Count,
        Average,
        Max,
        Min,
        Product,
        CountNums,
        StdDev,
        StdDevp,
        Var,
        Varp
    }
    public enum FileFormat
    {
        OpenXml,
        OpenXmlTemplate,
        OpenXmlMacro,
        Csv
    }
    [Flags]
    internal enum FormulaFlags
    {
        /// <summary>
        /// Each member is a distinct single bit, so flags combine with | and are tested with &amp;.
        /// For example, Array (0x20) and ArrayShared (0x2000) do not overlap.
        /// </summary>
        RecalcAlways = 0x00000001,
        CalcOnOpen = 0x00000002,
        PartShared = 0x00000008,
        Array = 0x00000020,
        ArrayShared = 0x00002000,
        DTR = 0x00040000,
        DT2D = 0x00080000,
        RowDeleted = 0x00100000,
        ColumnDeleted = 0x00200000
    }
    internal enum FormulaType
    {
        Cell,
        Shared,
        Array,
        ReArray,
        Table,
        NamedRange,
        DataValidation
    }
    /// <summary>
    /// Clone returns object, so callers must cast the result to the concrete type.
    /// </summary>
    public interface ICloneable
    {
        object Clone();
    }
    public enum IMEModeType : byte
    {
        NoControl,
        On,
        Off,
        Disabled,
        Hiragana,
        FullKatakana,
        HalfKatakana,
        FullAlpha,
        HalfAlpha,
        FullHangul,
        HalfHangul
    }
    internal enum ImageFormat
    {
        Unknown,
        Png,
        Jpeg,
        Gif,
        Bmp
    }
    public enum ImageScaling
    {
        None,
        Clip,
        Scale,
        Stretch
    }

    [Flags]
    internal enum NamedRangeFlags : short
    {
        Default = 0,
        HiddenName = 1,
        FunctionName = 2,
        CommandName = 4,
        Macro = 8,
        Complex = 16,
        BuiltIn = 32,
        BinaryData = 4096
    }
}
