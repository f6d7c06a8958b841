/*
 * Declares a FormatException subtype whose two constructors pass the message, and optionally an
 * inner exception, to the base class.
 */
namespace C1.MellaTro.Wildcards
{
    using System;

    /// <summary>
    /// Handlers that catch FormatException also catch this type.
    /// </summary>
    public class WildcardFormatException : FormatException
    {
        public WildcardFormatException(string message) : base(message)
        { }

        public WildcardFormatException(string message, Exception innerException) : base(message, innerException)
        { }
    }
}
