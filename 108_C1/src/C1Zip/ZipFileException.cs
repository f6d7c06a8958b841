namespace C1.C1Zip
{
	using System;
	using System.IO;

    /// <summary>
    /// Exception for zip classes, wraps an <see cref="T:System.IO.IOException"/> with
    /// the exception that was raised while working with zip file. 
    /// </summary>
	public class ZipFileException : System.IO.IOException
	{
		/// <summary>
		/// Constructs an instance of the <see cref="T:C1.C1Zip.ZipFileException"/> class.
		/// </summary>
		/// <param name="msg">Error message.</param>
        public ZipFileException(string msg)
            : base(msg)
        {
		}

        /// <summary>
        /// Constructs an instance of the <see cref="T:C1.C1Zip.ZipFileException"/> class.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="filename">Zip file name.</param>
        public ZipFileException(string msg, string filename)
            : base(msg)
        {
		}

        /// <summary>
        /// Constructs an instance of the <see cref="T:C1.C1Zip.ZipFileException"/> class.
        /// </summary>
        /// <param name="msg">Error message.</param>
        /// <param name="filename">Zip file name.</param>
        /// <param name="innerException">Inner exception thrown by Zip file.</param>
        public ZipFileException(string msg, string filename, Exception innerException)
            : base(msg, innerException)
        {
		}
	}
}
