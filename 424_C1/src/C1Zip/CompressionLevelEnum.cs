/*
 * Compression levels from none to best, with -1 meaning the default.
 */
namespace C1.C1Zip
{
    internal enum CompressionLevelEnum
    {
        NoCompression = 0,
        BestSpeed = 1,
        BestCompression = 9,
        DefaultCompression = -1,
    }
}
