using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The exception that is thrown when an attempt to open the document 
    /// protected by a password is made without a correct password.
    /// </summary>
    public class PdfPasswordException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPasswordException"/> class with 
        /// a specified error message and a reference to the inner exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">
        /// The exception that is the cause of the current exception. If the innerException parameter is not a null 
        /// reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the 
        /// inner exception. 
        /// </param>
        public PdfPasswordException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
