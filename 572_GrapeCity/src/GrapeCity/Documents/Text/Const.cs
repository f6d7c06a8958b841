/*
 * Gathers values shared by font parsing and text layout. They include font file signature tags,
 * default sizes and metrics, masks built from CodePointFlags, and font table header sizes. The
 * rest are embedded Unicode data resource names, a time base, and small lookup tables for sign
 * extension and base-2 logarithms.
 */
using System;

namespace GrapeCity.Documents.Text
{
  /// <summary>
  /// Common constants for font reading and text layout.
  /// </summary>
  static internal class Const
  {
    /// <summary>
    /// Four-byte signatures as they read in big-endian order; the plain TrueType one is a version
    /// number rather than letters.
    /// </summary>
    internal const uint TrueTypeTag = 0x00010000;
    internal const uint TrueType2Tag = 0x74727565; // 'true'
    internal const uint CFFHeaderTag = 0x4F54544F; // 'OTTO'
    internal const uint TTCHeaderTag = 0x74746366; // 'ttcf'
    internal const uint WoffTag = 0x774F4646; // 'wOFF'
    internal const uint Wof2Tag = 0x774F4632; // 'wOF2'

    internal const float DefaultFontSize = 12f;
    internal const float DefaultSlantAngle = -15f;
    internal const float BoldFontAddAdvanceFactor = 0.017f;

    /// <summary>
    /// Codepoint for form feed character
    /// </summary>
    internal const int FormFeedCode = 0x0c;

    /// <summary>
    /// Codepoint for horizontal ellipsis
    /// </summary>
    internal const int HorizontalEllipsis = 0x2026;

    /// <summary>
    /// Codepoint for shy character
    /// </summary>
    internal const int ShyCharCode = 0x00ad;

    /// <summary>
    /// Combinations for testing several CodePointFlags at once; for example, (flags &amp;
    /// BreakAfterMask) != 0 holds when either break flag is set.
    /// </summary>
    internal const CodePointFlags SidewaysIfNotTransformed = CodePointFlags.Sideways | CodePointFlags.UprightIfTransformed;
    internal const CodePointFlags TabOrWhitespace = CodePointFlags.Whitespace | CodePointFlags.Tabulation;
    internal const CodePointFlags BreakAfterMask = CodePointFlags.CanBreak | CodePointFlags.MustBreak;
    internal const CodePointFlags WidthMask = CodePointFlags.NeutralWidth;
    internal const CodePointFlags IgnoreInMapping = CodePointFlags.Tabulation | CodePointFlags.InlineObject | CodePointFlags.HiddenWhitespace;
    internal const CodePointFlags NoAdvanceSpace = CodePointFlags.Tabulation | CodePointFlags.HiddenWhitespace;

    /// <summary>
    /// Byte sizes of a font's table directory header and of each table record in it, so the record
    /// for table i starts 12 + 16 * i bytes from the directory start.
    /// </summary>
    internal const int OffsetTableSize = 12;
    internal const int TableRecordSize = 16;

    internal const int DefaultCapHeight = 700;
    internal const int DefaultMathBaseline = 225;
    internal const int DefaultXHeight = 450;

    internal const int MaxBracketStackDepth = 63;
    internal const int MaxEmbeddingDepth = 125;

    /// <summary>
    /// Names of embedded binary resources, one for each Unicode character property the text code
    /// looks up.
    /// </summary>
    internal static readonly string DecompositionMappingResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.DecompositionMapping.dat";
    internal static readonly string DerivedBidiClassResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.DerivedBidiClass.dat";
    internal static readonly string DerivedCombiningClassResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.DerivedCombiningClass.dat";
    internal static readonly string DerivedJoiningGroupResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.DerivedJoiningGroup.dat";
    internal static readonly string DerivedJoiningTypeResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.DerivedJoiningType.dat";
    internal static readonly string EastAsianWidthResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.EastAsianWidth.dat";
    internal static readonly string ExtendedPictographicResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.ExtendedPictographic.dat";
    internal static readonly string GeneralCategoryResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.GeneralCategory.dat";
    internal static readonly string GraphemeBreakResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.GraphemeBreak.dat";
    internal static readonly string LineBreakResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.LineBreak.dat";
    internal static readonly string PrimaryCompositeResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.PrimaryComposite.dat";
    internal static readonly string ScriptExtensionsResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.ScriptExtensions.dat";
    internal static readonly string ScriptsResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.Scripts.dat";
    internal static readonly string VerticalOrientationResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.VerticalOrientation.dat";
    internal static readonly string WordBreaksResourceName = "GrapeCity.Documents.Common.Text.UCD.BinaryData.WordBreaks.dat";

    internal static readonly DateTime DateTimeBase = new DateTime(1904, 1, 1, 0, 0, 0);

    /// <summary>
    /// Sign-extends a 2-bit two's complement value used as the index: 2 maps to -2 and 3 maps to
    /// -1.
    /// </summary>
    internal static readonly sbyte[] TwoBitsToSByte = new sbyte[] { 0, 1, -2, -1 };

    /// <summary>
    /// Does the same for 4-bit values: 0 to 7 stay positive and 8 to 15 map to -8 through -1, so 12
    /// gives -4.
    /// </summary>
    internal static readonly sbyte[] FourBitsToSByte = new sbyte[] { 0, 1, 2, 3, 4, 5, 6, 7, -8, -7, -6, -5, -4, -3, -2, -1 };

    /// <summary>
    /// Shared zero-length array, so an empty instruction set needs no new allocation each time.
    /// </summary>
    internal static readonly byte[] NoInstructions = new byte[0];

    /// <summary>
    /// Entry i holds the integer base-2 logarithm of i for i from 1 to 32, with entry 0 set to 0;
    /// for example, index 20 gives 4.
    /// </summary>
    internal static readonly int[] Log2Entries = new int[] {
        0, 0, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3, 3, 3,
        4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4, 4,
        5 };
  }
}
