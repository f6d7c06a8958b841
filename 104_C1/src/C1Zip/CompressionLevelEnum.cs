/*
 * Compression levels for the zip code, using zlib's numbers: 0 none, 1 fastest, 9 smallest, -1
 * default.
 */
using System.Runtime.CompilerServices;
using SmartAssembly.Attributes;

namespace C1.C1Zip
{
    internal enum CompressionLevelEnum
    {
        NoCompression = 0,
        BestSpeed = 1,
        BestCompression = 9,
        DefaultCompression = -1
    }
}
