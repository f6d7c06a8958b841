using System;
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
  /// Represents an export format that serializes a C1MultiDocument document to the native format
  /// of the <see cref="C1.FenleVel"/> namespace.
  /// </summary>
  public class C1mdxExportProvider : ExportProvider
  {
    /// <summary>
    /// Returns true when the obj object is <see cref="C1MultiDocument"/> object
    /// and when this provider can export it.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    /// <include file='CodeDoc/C1mdxExportProvider.xml' path='C1mdxExportProvider/CanExportObject/*'/>
    public override bool CanExportObject(object obj)
    {
      return obj is C1MultiDocument;
    }

    /// <summary>
    /// Returns true when the documentType object has <see cref="C1MultiDocument"/> type and
    /// when this provider can export to the documentType type.
    /// </summary>
    /// <param name="documentType"></param>
    /// <returns></returns>
    /// <include file='CodeDoc/C1mdxExportProvider.xml' path='C1mdxExportProvider/CanExportType/*'/>
    public override bool CanExportType(System.Type documentType)
    {
      return typeof(C1MultiDocument).IsAssignableFrom(documentType);
    }

    /// <include file='CodeDoc/C1mdxExportProvider.xml' path='C1mdxExportProvider/NewExporter/*'/>
    public override Exporter NewExporter()
    {
      return new C1mdxExporter();
    }

    /// <summary>
    /// Gets the value which is used to compare this <see cref="ExportProvider"/> with other providers during the search for the first export provider
    /// that can export the given object type.
    /// </summary>
    /// <remarks>
    /// Always returns 0, which means this provider is preferred above any non-preferred provider.
    /// </remarks>
    public override int PreferredOrdinal
    {
      get { return 0; }
    }

    /// <summary>
    /// Returns the C1mdx format name from the localization.
    /// </summary>
    public override string FormatName
    {
      get { return Strings.Export.C1mdxFormatName; }
    }

    /// <summary>
    /// Always returns 'c1mdx', which is the default extension for the multi-document.
    /// </summary>
    public override string DefaultExtension
    {
      get { return "c1mdx"; }
    }

    /// <summary>
    /// Gets whether the export can be done to a <see cref="System.IO.Stream"/>.
    /// </summary>
    public override bool CanExportToStream
    {
      get { return true; }
    }

    /// <summary>
    /// Returns the type of the C1mdx options form.
    /// </summary>
    public override Type DefaultOptionsFormClass
    {
      get { return typeof(C1mdxOptionsForm); }
    }

    /// <summary>
    /// Always returns <see cref="DocumentInfoFields.All"/>.
    /// </summary>
    public override DocumentInfoFields SupportedDocumentInfoFields
    {
      get { return DocumentInfoFields.All; }
    }

    /// <summary>
    /// Gets whether the only generated file should be previewed by default.
    /// In this case nothing will be viewed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool PreviewOutputFileByDefault
    {
      get { return false; }
    }

    /// <summary>
    /// Gets whether the provider ensures generation before its Export method is called.
    /// </summary>
    protected internal override bool ShouldEnsureGeneratedDocument
    {
      get { return false; }
    }
    
  }
}
