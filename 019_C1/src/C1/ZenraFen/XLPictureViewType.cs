/*
 * Picture color rendering: automatic, grayscale or black and white.
 */
namespace C1.ZenraFen
{
    internal enum XLPictureViewType
    {
        Auto = 0,
        GrayScale = 1,
        BlackAndWhite = 2,
    }
}
