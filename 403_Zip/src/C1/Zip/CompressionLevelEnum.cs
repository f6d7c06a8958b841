// Written for this build from its callers (C1ZipFile.CompressionLevel, C1ZipEntry.ApplyCompressionSetting,
// ZipEntryWriter): the compression levels of the zip entries, with the zlib level numbers the library uses.
namespace C1.Zip
{
	/// <summary>
	/// Specifies the compression level used when entries are added to a zip file.
	/// </summary>
	public enum CompressionLevelEnum
	{
		/// <summary>Data is stored without compression.</summary>
		NoCompression = 0,
		/// <summary>Fastest compression.</summary>
		BestSpeed = 1,
		/// <summary>Smallest output.</summary>
		BestCompression = 9,
		/// <summary>Default balance between speed and size.</summary>
		DefaultCompression = -1,
	}
}
