#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Specifies the shadow subtype that is supported for PowerPoint 95 shadow settings.
    /// </summary>
    public enum ShadowType : byte
    {
        /// <summary>
        /// Specifies the offset shadow subtype.
        /// </summary>
        Offset = 0x00,

        /// <summary>
        /// Specifies the double shadow subtype.
        /// </summary>
        Double = 0x01,

        /// <summary>
        /// Specifies the rich shadow subtype.
        /// </summary>
        Rich = 0x02,

        /// <summary>
        /// Specifies the shadow shape.
        /// </summary>
        Shape = 0x03,

        /// <summary>
        /// This value is reserved and should not be used.
        /// </summary>
        Drawing = 0x04,

        /// <summary>
        /// Specifies the embossed shadow subtype.
        /// </summary>
        Emboss = 0x05
    }
}
