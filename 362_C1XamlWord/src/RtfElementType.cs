namespace C1.Xaml.Word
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
