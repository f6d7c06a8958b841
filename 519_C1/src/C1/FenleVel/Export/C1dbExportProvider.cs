using System;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Provider for .c1db. It matches C1dExportProvider except for its exporter, ordinal, name and
  /// extension.
  /// </summary>
  public class C1dbExportProvider : ExportProvider
  {
    public override bool CanExportObject(object obj)
    {
      return Utils.IsC1PrintDocument(obj);
    }

    /// <summary>
    /// Returns true if the type is able to export.
    /// </summary>
    /// <param name="documentType">The type which is checked.</param>
    /// <returns>Returns true if the type is able to export and false if it's unable.</returns>
    public override bool CanExportType(Type documentType)
    {
      return Utils.IsC1PrintDocumentType(documentType);
    }

    /// <summary>
    /// Create a new instance of the <see cref="Exporter"/> class which exports C1DB format.
    /// </summary>
    /// <returns>Returns an instance of the <see cref="Exporter"/> class.</returns>
    public override Exporter NewExporter()
    {
      return new C1dbExporter();
    }

    /// <summary>
    /// The value is used to order format items ascending in the Save As... Dialog.
    /// </summary>
    public override int PreferredOrdinal
    {
      get
      {
        // 300 puts this entry just before .c1d (301) in the Save As list.
        return 300;
      }
    }

    /// <summary>
    /// Returns a localized format name. The localized name is showed in the format dialog.
    /// </summary>
    public override string FormatName
    {
      get
      {
        return Localization.Strings.Export.C1dbFormatName;
      }
    }

    /// <summary>
    /// Returns a default extension name for the format.
    /// </summary>
    public override string DefaultExtension
    {
      get
      {
        return "c1db";
      }
    }

    /// <summary>
    /// Returns true if the provider supports export to a stream.
    /// </summary>
    public override bool CanExportToStream
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets default options form class.
    /// </summary>
    public override Type DefaultOptionsFormClass
    {
      get
      {
        // Shares its options form with the .c1d provider.
        return typeof(C1dOptionsForm);
      }
    }

    /// <summary>
    /// Every document info field is supported.
    /// </summary>
    public override DocumentInfoFields SupportedDocumentInfoFields
    {
      get
      {
        return DocumentInfoFields.All;
      }
    }

    /// <summary>
    /// Not opened in a preview after export unless requested.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool PreviewOutputFileByDefault
    {
      get { return false; }
    }

    /// <summary>
    /// Controls how the PrintProgress and Preview dialogs handle the EnsureDocumentGenerated call.
    /// It's used in exporters that generate documents internally.
    /// </summary>
    protected internal override bool ShouldEnsureGeneratedDocument
    {
      // False means the progress and preview dialogs don't handle EnsureDocumentGenerated for this
      // exporter.
      get
      {
        return false;
      }
    }
  }
}
