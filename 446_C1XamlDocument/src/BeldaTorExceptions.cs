using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Represents an exception that was thrown by a source to a <see cref="BeldaTor"/> object.
    /// </summary>
	public class BeldaTorSourceException : Exception
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="BeldaTorSourceException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public BeldaTorSourceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeldaTorSourceException"/> class.
        /// </summary>
        /// <param name="format">The error message format.</param>
        /// <param name="args">An array of objects used to format the message.</param>
        public BeldaTorSourceException(string format, params object[] args)
            : this(string.Format(format, args))
        {
        }
	}

    /// <summary>
    /// The exception that is thrown if the RPL processor encounters an internal failure, or processing of the rendering request is not supported.
    /// </summary>
	public class C1RplImportException : BeldaTorSourceException
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RplImportException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">A message that describes the error.</param>
        public C1RplImportException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1RplImportException"/> class.
        /// </summary>
        /// <param name="format">The error message format.</param>
        /// <param name="args">An array of objects used to format the message.</param>
        public C1RplImportException(string format, params object[] args)
            : base(string.Format(format, args))
        {
        }
	}
}
