using System;
using System.Runtime.InteropServices;
using C1.Framework.Platform;

namespace C1.Framework
{
    /// <remarks>
    /// Exception class for system exceptions.
    /// </remarks>
    internal class SystemErrorException : SystemException
    {
        /// <summary>
        /// Initializes a new instance of the class <see cref="SystemErrorException"/>.
        /// </summary>
        /// <remarks>
        /// Initializes exception class for system exceptions.
        /// </remarks>
        public SystemErrorException() : base("[" + ErrorCode.ToString() + "]:" + GetErrorDescription(ErrorCode))
        {
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="SystemErrorException"/>.
        /// </summary>
        /// <param name="message">Message destription.</param>
        /// <remarks>
        /// Initializes exception class for system exceptions.
        /// </remarks>
        public SystemErrorException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="SystemErrorException"/>.
        /// </summary>
        /// <param name="message">Message destription.</param>
        /// <param name="innerException">Inner exception.</param>
        /// <remarks>
        /// Initializes exception class for system exceptions.
        /// </remarks>
        public SystemErrorException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Gets code for latest Win32 error.
        /// </summary>
        /// <value>
        /// Returns code for latest Win32 error.
        /// </value>
        /// <remarks>
        /// Returns code for latest Win32 error.
        /// </remarks>
        public static int ErrorCode { get { return Marshal.GetLastWin32Error(); } }

        /// <overload>
        /// Gets the description of intended Win32 error.
        /// </overload>
        /// <summary>
        /// Gets the description of intended Win32 error.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <returns>
        /// Returns the description of intended Win32 error.
        /// </returns>
        /// <remarks>
        /// Gets the description of intended Win32 error.
        /// </remarks>
        public static string GetErrorDescription(int errorCode)
        {
            // With the allocate-buffer flag, FormatMessage stores here the address of a buffer it
            // allocates itself, so the size argument of 0 is a minimum, not a limit. Language 0
            // lets the system choose its default language. If the call fails, this stays
            // IntPtr.Zero and the result is null.
            IntPtr buffer = IntPtr.Zero;
            // FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_IGNORE_INSERTS | FORMAT_MESSAGE_FROM_SYSTEM
            UnsafeNativeMethods.FormatMessage(0x1300, IntPtr.Zero, errorCode, 0, ref buffer, 0, IntPtr.Zero);
            // Copy the text into a managed string first, because after LocalFree the buffer is
            // released memory.
            string result = Marshal.PtrToStringAnsi(buffer);
            // The system allocates this buffer with LocalAlloc, so it must be freed on every call
            // or each description leaks native memory.
            UnsafeNativeMethods.LocalFree(buffer);
            return result;
        }
    }
}
