using System;

namespace C1.C1Zip.ZLib
{
    /// <summary>
    /// ZLib exception
    /// </summary>
    /// <remarks>
    /// The ZLib class can throw exceptions to indicate problems with the compression/decompression process.
    /// </remarks>
    [Serializable]
    class ZLibException : ApplicationException
    {
        /// <summary>
        /// ZLib Exception
        /// </summary>
        /// <remarks>
        /// Initializes a new instance of the ZLibException class.
        /// </remarks>
        internal ZLibException() 
        {
        }

        /// <summary>
        /// ZLib Exception 
        /// </summary>
        /// <remarks>
        /// Initializes a new instance of the ZLibException class with a specified error message.
        /// </remarks>
        internal ZLibException(string message) : base(message) 
        {
        }

        /// <summary>
        /// Wraps a lower-level failure so the caller keeps the original exception as InnerException
        /// while getting a ZLib-specific message.
        /// </summary>
        internal ZLibException(string message, System.Exception exception) : base(message, exception)
        {
        }

        /// <summary>
        /// ZLib Exception 
        /// </summary>
        /// <remarks>
        ///  Initializes a new instance of the ZLibException class with serialized data.
        /// </remarks>
        internal ZLibException(System.Runtime.Serialization.SerializationInfo si,
            System.Runtime.Serialization.StreamingContext sc) : base(si, sc) 
        {
        }
    }
}
