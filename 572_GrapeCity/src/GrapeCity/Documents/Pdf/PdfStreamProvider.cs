/*
 * IPdfStreamProvider yields either an IPdfStream, which pairs its data with a filter name and
 * decode parameters, or a bare Stream.
 */
using GrapeCity.Documents.Pdf.Spec;
using System.IO;

namespace GrapeCity.Documents.Pdf
{
    internal interface IPdfStreamProvider
    {
        IPdfStream GetPdfStream();
        Stream GetStream();
    }

    /// <summary>
    /// Being IDisposable, it can be wrapped in a using block.
    /// </summary>
    internal interface IPdfStream : System.IDisposable
    {
        string FilterType { get; }
        IPdfDictHolder DecodeParams { get; }
        Stream Stream { get; }
    }
}
