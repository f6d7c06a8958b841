#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Specifies the horizontal alignment of a table.
    /// </summary>
    public enum RtfHorizontalAlignment
    {
        /// <summary>
        /// The table takes the position of the specified left-right indent. The \trleft control word is
        /// deprecated and has been replaced by the \trgaph control word.
        /// </summary>
        Left = 0,

        /// <summary>
        /// (Not supported on export.) The table is aligned flush with the right text margin. Inserting an item
        /// with this option <b>removes the left or center justification</b> from the other items but does not
        /// affect the syntax.
        /// </summary>
        Right = 1,

        /// <summary>
        /// The table is centered within the left and right text margins, or column margins in a multicolumn
        /// document. Note that the \trgaph control word initializes the left and right indents and \trleft
        /// specifies an additional indent offset. The result is that by default tables are left-aligned.
        /// </summary>
        Center = 2,

        /// <summary>
        /// Not supported.
        /// </summary>
        Justify = 3,

        /// <summary>
        /// HorizontalAlignment is undefined.
        /// </summary>
        Undefined = -1
    }
}
