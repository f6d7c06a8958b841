/*
 * Lists zip compression level codes: 0 none, 1 fastest, 9 smallest, -1 default.
 */
namespace C1.C1Zip
{

	internal enum CompressionLevelEnum
	{
		// zip internal codes
		NoCompression	    = 0,
		BestSpeed		    = 1,
		BestCompression	    = 9,
		DefaultCompression	= -1,
	}
}
