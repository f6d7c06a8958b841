// Written from the callers (no part holds it): ImportModelBinder.cs (367 and 043's ASP.NET 5 beta copy) makes it from
// the first uploaded file of a form, with the file's name and its content; ExcelController.Import reads FileName. The
// content is read back as FormFile's is, through GetStream.
namespace C1.Web.Api
{
  using System.IO;

  /// <summary>
  /// An uploaded file to import: its name and its content.
  /// </summary>
  public class ImportSource
  {
    private readonly Stream _stream;

    public ImportSource(string fileName, Stream stream)
    {
      FileName = fileName;
      _stream = stream;
    }

    /// <summary>
    /// The name of the uploaded file, as the client sent it.
    /// </summary>
    public string FileName { get; private set; }

    /// <summary>
    /// The content of the uploaded file.
    /// </summary>
    public Stream GetStream()
    {
      return _stream;
    }
  }
}
