/*
 * Compression levels: 0 none, 1 speed, 9 best compression, -1 default.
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
