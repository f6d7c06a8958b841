using System.Configuration;						//configuration file access
using System.Collections;						//arraylist class
using System.Diagnostics;						//trace
using System.IO;	//for files and Streams
using System.Text;	//for retrieving strings from memory streams

namespace C1.C1Zip
{
	#region ** enums
	/// <summary>
	/// Used to signify the type of compression to perform
	/// </summary>
	internal enum CompressionLevel
	{
		/// <summary>
		/// No compression will be done.
		/// </summary>
		NoCompression = 0,
		/// <summary>
		/// Fastest compression.
		/// </summary>
		BestSpeed = 1,
		/// <summary>
		/// Best compression.
		/// </summary>
		BestCompression = 9,
		/// <summary>
		/// Default compression.
		/// </summary>
		DefaultCompression = -1
	}
	#endregion

}
