namespace C1.C1Zip
{
	/// <summary>
    /// Specifies the compression level for the zipping and unzipping operations.
	/// </summary>
	internal enum CompressionLevelEnum
	{
		/// <summary>
		/// The data will not be compressed.
		/// </summary>
		NoCompression = 0,
		
		/// <summary>
		/// Compression is optimized for the lowest 
		/// amount of processing time at the cost of less compression.
		/// </summary>
		BestSpeed = 1,

		/// <summary>
		/// Compression is optimized for the smallest compressed result.
		/// </summary>
		BestCompression = 9,
		
		/// <summary>
		/// The compression algorithm is at the midpoint of the compression spectrum
		/// between the best speed and best compression levels.
		/// </summary>
		DefaultCompression = -1,
	}
}
