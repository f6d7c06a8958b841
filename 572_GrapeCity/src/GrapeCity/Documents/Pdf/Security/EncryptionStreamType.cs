/*
 * Sorts streams handled by the security code into ordinary, metadata, embedded-file and
 * cross-reference streams.
 */
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Filters;
using System.Security.Cryptography;

namespace GrapeCity.Documents.Pdf.Security
{
    internal enum EncryptionStreamType
    {
        Default,
        Metadata,
        EmbeddedFile,
        CrossReferenceStream
    }
}
