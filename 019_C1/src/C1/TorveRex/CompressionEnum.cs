/*
 * Compression levels: none is 0, fastest is 1, strongest is 9, and Default is -1.
 */
namespace C1.TorveRex
{
	internal enum CompressionEnum
	{
		None = 0,
		BestSpeed = 1,
		BestCompression = 9,
		Default = -1
	}
}
