using System;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// Bit flags kept in 16 bits, so any mix can be stored, for example FlipHorizontal | Shadow =
    /// 0x0011.
    /// </summary>
    [Flags]
    internal enum ShapeFlags : ushort
    {
        FlipHorizontal = 0x0001,
        FlipVertical = 0x0002,
        FitShapeToText = 0x0004,
        FitTextToShape = 0x0008,
        Shadow = 0x0010,
        View3D = 0x0020,
        WrapText = 0x0040
    }
}
