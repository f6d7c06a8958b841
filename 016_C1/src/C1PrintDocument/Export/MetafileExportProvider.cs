using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace C1.C1PrintDocument.Export
{
  /// <summary>
  /// Export provider for image metafile formats.
  /// </summary>
  public abstract class MetafileExportProvider : ExportProvider
  {
  #region ** ctor

    public MetafileExportProvider()
    {
    }
    #endregion

  #region ** implementation of abstract methods

    /// <summary>
    /// Accepts document engines, print documents, and lists of metafiles as recognised by
    /// ObjectIsMetafilesList; anything else is refused.
    /// </summary>
    public override bool CanExportDocumentObject(object o)
    {
      if (o is C1.C1PrintDocument.C1DocEngine || o is C1.C1PrintDocument.C1PrintDocument || o is PrintDocument)
        return true;
      if (ObjectIsMetafilesList(o)) return true;
      return false;
    }

    /// <summary>
    /// Indicates that a provider can export a subset of document's pages. Returns <b>true</b>.
    /// </summary>
    public override bool CanExportSomePages 
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Reports that an options form exists; subclasses name it through OptionsFormClass.
    /// </summary>
    public override bool CanShowOptions
    {
      get
      {
        return true;
      }
    }
    #endregion
  }
}
