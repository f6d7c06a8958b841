/*
 * Defines the exceptions thrown by the serialization code. ZipStructureException wraps a message
 * and inner exception for a zip structure error. SerializeExceptionBase stores a list of log
 * strings next to the message, and SerializeException and DeserializeException split the
 * serializing side from the deserializing side. DeserializeException also records a line number
 * and position. Every constructor is internal, so instances can be created only inside this
 * assembly.
 */
using System;
using System.Collections.Generic;

namespace C1.FenleVelClient.Serialization
{
    #region Serialization exception

    /// <summary>
    /// Zip file structure exception.
    /// </summary>
    public class ZipStructureException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZipStructureException"/> class.
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="innerException">innerException</param>
        internal ZipStructureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Serialize exception base class.
    /// </summary>
    public abstract class SerializeExceptionBase : Exception
    {
        /// <summary>
        /// The list reference is stored as passed, not copied, so later changes the caller makes to
        /// that list show through Log; it is null if null was passed.
        /// </summary>
        List<string> _log;
        internal SerializeExceptionBase(List<string> log, string message)
            : base(message)
        {
            _log = log;
        }

        internal SerializeExceptionBase(List<string> log, string message, Exception innerException)
            : base(message, innerException)
        {
            _log = log;
        }

        /// <summary>
        /// Gets log.
        /// </summary>
        public List<string> Log
        {
            get
            {
                return _log;
            }
        }
    }

    /// <summary>
    /// Serialize exception.
    /// </summary>
    public class SerializeException : SerializeExceptionBase
    {
        internal SerializeException(List<string> log, string message)
            : base(log, message)
        {
        }

        internal SerializeException(List<string> log, string message, Exception innerException)
            : base(log, message, innerException)
        {
        }
    }

    /// <summary>
    /// Deserialize exception.
    /// </summary>
    public class DeserializeException : SerializeExceptionBase
    {
        int _lineNumber;
        int _linePosition;

        /// <summary>
        /// Chains to the positional constructor with -1 for both line number and position, so
        /// callers see -1 when no location was supplied.
        /// </summary>
        internal DeserializeException(List<string> log, string message)
            : this(log, -1, -1, message)
        {
        }

        internal DeserializeException(List<string> log, int lineNumber, int linePosition, string message)
            : base(log, message)
        {
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }


        /// <summary>
        /// Same as the positional overload, but keeps the underlying exception as InnerException.
        /// </summary>
        internal DeserializeException(List<string> log, int lineNumber, int linePosition, string message, Exception innerException)
            : base(log, message, innerException)
        {
            _lineNumber = lineNumber;
            _linePosition = linePosition;
        }

        /// <summary>
        /// Gets LineNumber.
        /// </summary>
        public int LineNumber
        {
            // Returns -1 when the message-only constructor was used.
            get
            {
                return _lineNumber;
            }
        }

        /// <summary>
        /// Gets LinePosition.
        /// </summary>
        public int LinePosition
        {
            get
            {
                return _linePosition;
            }
        }
    }
    #endregion
}
