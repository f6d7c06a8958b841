#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// How a shape is anchored, kept as 16 bits; the value 0x0001 is not used.
    /// </summary>
    internal enum AnchorType : ushort
    {
        Default = 0x0000,
        Picture = 0x0002,
        Comment = 0x0003
    }
}
