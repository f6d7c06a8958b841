#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Specifies the type of section break.
    /// </summary>
    public enum RtfSectionBreak
    {
        /// <summary>
        /// Sets the next section to default break type.
        /// </summary>
        Default = 0x0,

        /// <summary>
        /// Forces the next section to begin on an odd page.
        /// </summary>
        Odd = 0x1,

        /// <summary>
        /// Forces the next section to begin on an even page. 
        /// </summary>
        Even = 0x2,

        /// <summary>
        /// Sets the next section to begin on the same page.
        /// </summary>
        None = -0x1
    }
}
