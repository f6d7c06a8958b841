#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Indicates which text flow setting is applied.
    /// </summary>
    public enum RtfTextFlow
    {
        /// <summary>
        /// Specifies flowing text from left-to-right, top-to-bottom.
        /// </summary>
        LeftToRight = 0x00,

        /// <summary>
        /// Specifies flowing text from top-to-bottom, right-to-left.
        /// </summary>
        TopToBottom = 0x01,

        /// <summary>
        /// Specifies that flowing text should bottom-to-top, left-to-right.
        /// </summary>
        BottomToTop = 0x02
    }
}
