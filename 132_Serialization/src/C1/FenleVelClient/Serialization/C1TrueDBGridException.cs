using System;

namespace C1.FenleVelClient.Serialization
{
    /// <summary>
    /// Represents an exception encountered during serialization of zip xml structure.
    /// </summary>
    public class ZipStructureException : Exception
    {

        /// <summary>
        /// Internal constructor, so only this assembly can raise it; the caught error is kept as
        /// the inner exception.
        /// </summary>
        internal ZipStructureException(string message, Exception ex) : base(message, ex)
        {
        }
    }

    /// <summary>
    /// Represents a base exception class for serialization.
    /// </summary>
    public abstract class SerializeExceptionBase : Exception
    {
        /// <summary>
        /// Holds the caller's list itself, not a copy, so entries added after the throw still show
        /// through Log.
        /// </summary>
        System.Collections.Generic.List<string> _log;
        /// <summary>
        /// Log may be null; nothing here checks it, and Log then returns null.
        /// </summary>
        internal SerializeExceptionBase(System.Collections.Generic.List<string> log, string message) : base(message)
        {
            _log = log;
        }

        internal SerializeExceptionBase(System.Collections.Generic.List<string> log, string message, Exception ex) : base(message, ex)
        {
            _log = log;
        }

        /// <summary>
        /// Gets the serialization log details.
        /// </summary>
        public System.Collections.Generic.List<string> Log => _log;
    }

    /// <summary>
    /// Represents the exception that is thrown while serializing/loading layout data.
    /// </summary>
    /// <exclude/>
    public class SerializeException : SerializeExceptionBase
    {
        internal SerializeException(System.Collections.Generic.List<string> log, string message) : base(log, message)
        {
        }
        internal SerializeException(System.Collections.Generic.List<string> log, string message, Exception ex) : base(log, message, ex)
        {
        }
    }
}
