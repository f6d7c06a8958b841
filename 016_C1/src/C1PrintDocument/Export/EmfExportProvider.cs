using System;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace C1.C1PrintDocument.Export
{
  /// <summary>
  /// Enhanced Metafile (EMF) export provider.
  /// </summary>
	public class EmfExportProvider : MetafileExportProvider
	{
  #region ** ctor

		public EmfExportProvider()
		{
		}
		#endregion

  #region ** implemenation of ExportProvider's properties and methods

    /// <summary>
    /// A new exporter is created per call, so no exporter state is shared between exports.
    /// </summary>
    public override IExporter NewExporter()
    {
      return new EmfExporter();
    }

    /// <summary>
    /// Gets the format implemented by a provider. Returns <see cref="FormatEnum.Emf"/>.
    /// </summary>
    public override FormatEnum Format 
    {
      get 
      {
        return FormatEnum.Emf;
      }
    }

    /// <summary>
    /// Gets the localized name of the export format implemented by a provider ("Enhanced metafile").
    /// </summary>
    public override string FormatName 
    {
      get 
      {
        // The key is passed through the localizer, so the shown name follows the current UI
        // language.
        return C1.Util.Localization.Localizer.Localize("Enhanced metafile");
      }
    }

        /// <summary>
        /// Gets default extension used when saving to EMF file. Returns "emf".
        /// </summary>
    public override string DefaultExtension 
    {
      get
      {
        // Given without the leading dot.
        return "emf";
      }
    }

    /// <summary>
    /// Indicates that a provider is able to bookmark or link to document elements
    /// (which is the same as to generate the document's outline. Returns <b>false</b>.
    /// </summary>
    public override bool CanExportOutline 
    {
      // EMF output holds page images only, so no bookmarks or links can be produced.
      get
      {
        return false;
      }
    }

    /// <summary>
    /// The form created when the user asks for EMF options.
    /// </summary>
    public override Type OptionsFormClass
    {
      get
      {
        return typeof(EmfOptionsForm);
      }
    }
    #endregion
  }
}
