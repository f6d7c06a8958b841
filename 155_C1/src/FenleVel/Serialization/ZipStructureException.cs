// In no part under this full name (104's and 132's are C1.FenleVelClient.Serialization's, the older client's): the
// error of a document or multi-document package whose zip structure is not the document's, which 018's
// C1PrintDocument (ThrowDeserializeError) and C1MultiDocument (Load) catch and report as the wrong format.
using System;

namespace C1.FenleVel.Serialization
{
    /// <summary>A package's zip structure is not that of a document (a part is missing or unreadable).</summary>
    public class ZipStructureException : Exception
    {
        internal ZipStructureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
