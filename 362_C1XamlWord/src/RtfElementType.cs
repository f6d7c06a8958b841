#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Kinds of token the reader can meet while scanning the input; stored as a byte to keep each
    /// element small.
    /// </summary>
    internal enum RtfElementType : byte
    {
        Unknown,
        NewLine,
        Semicolon,
        OrdinaryGroup,
        SpecificGroup,
        NameAttribure,
        NumberAttribure,
        TextAttribute,
        UnicodeText
    }
}
