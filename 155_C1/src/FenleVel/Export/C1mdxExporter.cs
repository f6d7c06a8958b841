#if (DOC_SNIPPETS || CODE_ANALYSIS)
using C1.FenleVel;
#endif

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Represents an exporter that exports a document to the serialized C1MultiDocument object (*.c1mdx) form.
  /// </summary>
  public class C1mdxExporter : C1ExporterBase
  {
    /// <include file='CodeDoc/C1mdxExporter.xml' path='C1mdxExporter/InternalExport/*'/>
    protected override void InternalExport()
    {
      C1MultiDocument doc = this.Document as C1MultiDocument;
      if (m_LongOperation != null)
        doc.LongOperation += m_LongOperation;
      try
      {
        if (OutputStream != null)
          doc.Save(OutputStream);
        else
        {
          OutputFiles.Add(OutputFileName);
          doc.Save(OutputFileName);
        }
      }
      finally
      {
        if (m_LongOperation != null)
          doc.LongOperation -= m_LongOperation;
      }
    }

    /// <include file='CodeDoc/C1mdxExporter.xml' path='C1mdxExporter/ExportProvider/*'/>
    public override ExportProvider ExportProvider
    {
      get { return ExportProviders.C1mdxExportProvider; }
    }
  }
}
