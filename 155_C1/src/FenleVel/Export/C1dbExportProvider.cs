using System.ComponentModel;
using C1.FenleVel.Localization;
using RT = C1.FenleVel.Localization.Strings.Export;

#if (DOC_SNIPPETS || CODE_ANALYSIS)
using C1.TalleRen;
using C1.FenleVel;
#endif

namespace C1.FenleVel.Export
{

  /// <summary>
  /// Represents an export format that serializes a document to the binary format
  /// of the <see cref="C1.FenleVel"/> namespace.
  /// </summary>
  /// <remarks>
  /// This export provider requires a <see cref="C1PrintDocument"/> instance.
  /// For the <see cref="C1.TalleRen.TalleRen"/> objects this options are not available.
  /// </remarks>
  public class C1dbExportProvider : ExportProvider
  {
    /// <summary>
    /// Returns true when the obj object is of supported type.
    /// </summary>
    public override bool CanExportObject(object obj)
    {
      return Utils.IsC1PrintDocument(obj);
    }

    /// <summary>
    /// Returns true when the documentType object has type that this exporter exports.
    /// </summary>
    public override bool CanExportType(System.Type documentType)
    {
      return Utils.IsC1PrintDocumentType(documentType);
    }

    /// <summary>
    /// Creates an instance of the <see cref="C1dbExporter"/>.
    /// </summary>
    public override Exporter NewExporter()
    {
      return new C1dbExporter();
    }

    /// <summary>
    /// Always returns 0, which means the exporter is preferred above any non-preferred exporter (the most preferred exporter has 0 as its <see cref="PreferredOrdinal"/>).
    /// </summary>
    public override int PreferredOrdinal
    {
      get { return 0; }
    }

    /// <summary>
    /// Returns the localized C1 format name in the export dialog.
    /// </summary>
    public override string FormatName
    {
      get { return Strings.Export.C1dbFormatName; }
    }

    /// <summary>
    /// Always returns 'c1db', which is the default extension for the document (Beldator format).
    /// </summary>
    public override string DefaultExtension
    {
      get { return "c1db"; }
    }

    /// <summary>
    /// Always returns true indicating that the Beldator exporter can export to the stream.
    /// </summary>
    public override bool CanExportToStream
    {
      get { return true; }
    }

    /// <summary>
    /// Always returns <see cref="C1dOptionsForm"/> type which is the type of the options form that offers options for the Beldator (all C1 documents: c1dx, c1db).
    /// </summary>
    public override System.Type DefaultOptionsFormClass
    {
      get { return typeof(C1dOptionsForm); }
    }

    /// <summary>
    /// Always returns <see cref="DocumentInfoFields.All"/>, indicating that all document info fields are supported for the custom properties (for the details see <see cref="DocumentInfoFields"/>).
    /// </summary>
    public override DocumentInfoFields SupportedDocumentInfoFields
    {
      get { return DocumentInfoFields.All; }
    }

    /// <summary>
    /// Always returns false, which means after the Beldator provider exports the C1PrintDocument but the files are not re-viewed by default by the <see cref="BeldaTorViewer"/> control.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool PreviewOutputFileByDefault
    {
      get { return false; }
    }

    /// <summary>
    /// Always returns false as the exporters for Beldator formats ensure the document is generated before export.
    /// </summary>
    protected internal override bool ShouldEnsureGeneratedDocument
    {
      get { return false; }
    }
     
  }
}
