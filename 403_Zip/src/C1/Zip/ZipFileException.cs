// Written for this build from its callers (C1ZipEntry, C1ZipFile): the exception the zip classes throw
// when a zip file is corrupted or can't be read.
using System;
using System.IO;

namespace C1.Zip
{
	/// <summary>
	/// Exception thrown when a zip file can't be read or written.
	/// </summary>
	public class ZipFileException : IOException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ZipFileException"/> class.
		/// </summary>
		/// <param name="msg">Error message.</param>
		/// <param name="fileName">Name of the zip file or entry concerned.</param>
		public ZipFileException(string msg, string fileName)
			: base(msg)
		{
		}
	}
}
