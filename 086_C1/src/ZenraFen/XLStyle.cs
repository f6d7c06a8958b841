using System;

namespace C1.ZenraFen
{
	using C1.ZenraFen;


	/// <summary>Describes font script options.</summary>
	/// <remarks>
	///   <para>
	///     <see cref="T:C1.ZenraFen.XLFontScript" /> specifies whether characters
	///      in a string are rendered in a smaller font that is
	///     raised or lowered relative to the baseline
	///     of surrounding text.
	///   </para>
	///   <para>
	///     For example, one use of <see cref="T:C1.ZenraFen.XLFontScript" /> is to
	///      create mathematical or chemical formulas that require,
	///     for example,
	///     super-scripted or subscripted characters.
	///   </para>
	/// </remarks>
	public enum XLFontScript : byte
    {
	    /// <summary>
	    /// Specifies characters that are not in a smaller font and
	    ///  that are not positioned above or below the baseline
	    ///  of surrounding text.
	    /// </summary>
	    None,
	    /// <summary>
	    ///  Specifies characters that are in a smaller font than surrounding
	    ///  characters and that are positioned
	    ///  above the baseline of surrounding text.
	    /// </summary>
	    Superscript,
	    /// <summary>
	    ///   Specifies characters that are in a smaller font than surrounding
	    ///  characters and that are positioned
	    ///  below the baseline of surrounding text.
	    /// </summary>
	    Subscript
    }

	/// <summary>Describes underline options.</summary>
	/// <remarks>
	///   <para>
	///     <see cref="T:C1.ZenraFen.XLUnderlineStyle" /> specifies how characters
	///     in a string are underlined.
	///   </para>
	/// </remarks>
	public enum XLUnderlineStyle : byte
    {
	    /// <summary>
	    /// Specifies that the characters are not underlined.
	    /// </summary>
	    None,
	    /// <summary>
	    /// Specifies that a single underline is applied to the characters.
	    /// </summary>
	    Single = 1,
	    /// <summary>
	    /// Specifies that a double underline is applied to the characters.
	    /// </summary>
	    Double = 3,
	    /// <summary>
	    /// Specifies that the characters are underlined as part of formatted
	    ///  accounting data, which in most cases means the underline is drawn
	    ///  below the space after the character, instead of the character itself.
	    /// </summary>
	    SingleAccounting = 4,
	    /// <summary>
	    /// Specifies that double lines are drawn for as part of formatted
	    ///  accounting data, which in most cases means the underlines are
	    ///  drawn below the space after the character, instead of the character
	    ///  itself.
	    /// </summary>
	    DoubleAccounting = 8
    }

	/// <summary>
	/// Members take the implicit values 0, 1 and 2 in declaration order, so inserting a member
	/// renumbers the ones after it.
	/// </summary>
	internal enum ExcelFormatVersion : int
    {
	    Version0,
	    Version1,
	    Version2
    }

	/// <summary>Describes escapement types</summary>
	internal enum XLEscapementType : byte
    {
	    /// <summary>
	    /// Normal font
	    /// </summary>
	    None,
	    /// <summary>
	    /// Superscripted font
	    /// </summary>
	    Superscript,
	    /// <summary>
	    /// Subscripted font
	    /// </summary>
	    Subscript
    }

	/// <summary>
	/// The values here run 0 to 4 in sequence, unlike XLUnderlineStyle, where Double is 3 and
	/// DoubleAccounting is 8, so values cannot be cast directly between the two.
	/// </summary>
	internal enum UnderlineStyle : int
    {
	    None,
	    Single,
	    Double,
	    SingleAccounting,
	    DoubleAccounting
    }

	/// <summary>
	/// Under Flags, Value3 equals 3, which is Value1 | Value2, so a value of 3 cannot be told apart
	/// from that pair.
	/// </summary>
	[Flags]
	internal enum Hyperlink : int
    {
	    None,
	    Value1,
	    Value2,
	    Value3
    }

	/// <summary>
	/// These bits match SellaRexType, so the same byte can be read as either enum.
	/// </summary>
	[Flags]
	internal enum XfFlags : byte
    {
	    Flag2 = 2,
	    Flag8 = 8,
	    Flag16 = 16,
	    Flag128 = 128
    }

	/// <summary>
	/// The implicit values run 0 to 5, and reordering members changes every value after the change.
	/// </summary>
	internal enum ReferenceKind : byte
    {
	    Kind0,
	    Kind1,
	    Kind2,
	    Kind3,
	    Kind4,
	    Kind5
    }
}
