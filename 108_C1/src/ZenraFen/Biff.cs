/*
 * Defines BIFF record codes and the enumerations for cell formats used when reading or writing the
 * Excel binary format: stream kinds, alignment, border styles, diagonal borders and attribute
 * groups.
 */
#pragma warning disable 1591

using System;
using C1.ZenraFen.Util;
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Stored as ushort to match the record-type field of a BIFF record header.
    /// </summary>
    internal enum BiffCode : ushort
    {
        BOF = 0x809,
        EOF = 0x0A,
        FONT = 0x31,
        FORMAT = 0x41E,
        STYLE = 0x293,
        XF = 0xE0,
        SST = 0xFC,
        CONTINUE = 0x3C,
        WINDOW1 = 0x3D,				// Window1 bounds
        WINDOW2 = 0x23E,			// Window2 settings, magnification etc
        BOUNDSHEET = 0x85,
        DIMENSIONS = 0x200,
        DEFROWHEIGHT = 0x225,
        DEFCOLWIDTH = 0x55,
        STANDARDWIDTH = 0x99,
        ROWINFO = 0x208,
        COLINFO = 0x7D,
        LABELSST = 0x0FD,
        NUMBER = 0x0203,
        RK = 0x027E,
        MULRK = 0x0BD,
        MULBLANK = 0x0BE,
        FORMULA = 0x0006,
        BLANK = 0x0201,
        BOOLERR = 0x0205,
        LABEL = 0x0204,
        PALETTE = 0x92,				// colour palette
        STRINGRESULT = 519,		// current formula result is a string
        MERGEDCELLS = 0x0E5,
        HLINK = 0x01B8,
        WRITEACCESS = 0x05C
    }

    /// <summary>
    /// Values match the substream type carried in a BOF record.
    /// </summary>
    internal enum StreamType
    {
        GLOBALS = 0x05,		// workbook
        SHEET = 0x10,		// worksheet
        CHART = 0x20,		// chart 
    }

    /// <summary>
    /// Undefined (-1) marks an unset alignment and lies outside the stored range.
    /// </summary>
    internal enum XLAlignVertEnum
    {
        Undefined = -1,
        Top = 0,
        Center,
        Bottom,
        Justify
    }

    internal enum XLAlignHorzEnum
    {
        Undefined = -1,
        General = 0,
        Left,
        Center,
        Right,
        Fill,
        Justify,
        Selection,
    }

    /// <summary>
    /// Forward is 1 and Backward is 2, so both diagonals combine to 3.
    /// </summary>
    [Flags]
    internal enum XLDiagonalFlags : byte
    {
        None,
        Forward,
        Backward
    }

    /// <summary>
    /// Byte values are stored directly as border style codes.
    /// </summary>
    internal enum XLLineStyleEnum : byte
    {
        None = 0,
        Thin = 1,
        Medium = 2,
        Dashed = 3,
        Dotted = 4,
        Thick = 5,
        Double = 6,
        Hair = 7,
        MediumDashed = 8,
        ThinDashDotted = 9,
        MediumDashDotted = 10,
        ThinDashDotDotted = 11,
        MediumDashDotDotted = 12,
        SlantedMediumDashDotted = 13
    }

    [Flags]
    internal enum AttributeFlags
    {
        None = 0x00,
        Format = 0x04,
        Font = 0x08,
        Align = 0x10,
        Border = 0x20,
        Background = 0x40,
        Protection = 0x80,
        /// <summary>
        /// All is 0xFC, the OR of the six flags 0x04 through 0x80.
        /// </summary>
        All = 0xFC
    }
}
