using System;
using RT = C1.FenleVel.Localization.Strings.Export;
#if (DOC_SNIPPETS || CODE_ANALYSIS)
using C1.TalleRen;
using C1.FenleVel;
using C1.BinarySerializer;
#endif

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Serves as a common base for the C1d exporters such as <see cref="C1dxExporter"/>.
  /// </summary>
  public abstract class C1dExporterBase : C1ExporterBase
  {
    /// <summary>
    /// Gets a value that indicates the saving format to use.
    /// </summary>
    public abstract BeldaTorFormatEnum BeldaTorFormat { get; }

    /// <include file='CodeDoc/C1dExporterBase.xml' path='C1dExporterBase/Clear/*' />
    protected override void Clear()
    {
      base.Clear();
      _embedTrueTypeFonts = null;
    }
    /// <include file='CodeDoc/C1dExporterBase.xml' path='C1dExporterBase/CopyPropertiesToOptionsForm/*' />
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
      C1dOptionsForm dForm = (C1dOptionsForm)f;
      dForm.Text = string.Format(RT.SaveAsFmt, ExportProvider.FormatName);
      dForm.EmbedTrueTypeFonts = EmbedTrueTypeFonts;
      dForm.EmbedTrueTypeFontsEnabled = CanChangeFontEmbedding;
    }
    /// <include file='CodeDoc/C1dExporterBase.xml' path='C1dExporterBase/CopyPropertiesFromOptionsForm/*' />
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesFromOptionsForm(f);
      C1dOptionsForm dForm = (C1dOptionsForm)f;
      if (CanChangeFontEmbedding && EmbedTrueTypeFonts != dForm.EmbedTrueTypeFonts)
        EmbedTrueTypeFonts = dForm.EmbedTrueTypeFonts;
    }
    /// <include file='CodeDoc/C1dExporterBase.xml' path='C1dExporterBase/InternalExport/*' />
    protected override void InternalExport()
    {
      C1PrintDocument doc1 = Utils.AsC1PrintDocument(this.Document);
      if (Document is C1.TalleRen.TalleRen && doc1.Pages.Count == 0)
        ((C1.TalleRen.TalleRen)Document).Render();

      if (m_LongOperation != null)
        doc1.LongOperation += m_LongOperation;
      try
      {
        FontHandling fontHandling = this.FontHandling;
        if (CanChangeFontEmbedding && fontHandling != doc1.FontHandling)
        {
          C1PrintDocument doc2 = Utils.CloneC1PrintDocument(doc1);
          if (m_LongOperation != null)
            doc1.LongOperation -= m_LongOperation;
          doc1 = doc2;
          if (m_LongOperation != null)
            doc1.LongOperation += m_LongOperation;
          doc1.FontHandling = fontHandling;
          Document = doc1;
          doc1.Generate();
        }

        if (OutputStream != null)
          doc1.Save(OutputStream, BeldaTorFormat);
        else
        {
          OutputFiles.Add(OutputFileName);
          doc1.Save(OutputFileName, BeldaTorFormat);
        }
      }
      finally
      {
        if (m_LongOperation != null)
          doc1.LongOperation -= m_LongOperation;
      }
    }

    #region C1dOptionsForm Members

    private bool? _embedTrueTypeFonts = null;
    private const bool c_fallbackEmbedTrueTypeFonts = false;

    /// <summary>
    /// Gets or sets a value that indicates whether to embed fonts.
    /// </summary>
    public bool EmbedTrueTypeFonts
    {
      get
      {
        if (_embedTrueTypeFonts == null)
          return EmbedTrueTypeFontsAuto;
        return (bool)_embedTrueTypeFonts;
      }
      set
      {
        if (!CanChangeFontEmbedding)
          throw new InvalidOperationException();
        _embedTrueTypeFonts = value;
      }
    }
    private bool EmbedTrueTypeFontsAuto
    {
      get
      {
        C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
        if (doc == null)
          return false;
        return doc.FontHandling == FontHandling.EmbedFonts || doc.FontHandling == FontHandling.EmbedActualFonts;
      }
    }
    /// <summary>
    /// Gets a value that indicates whether the document contents can be reflowed.
    /// </summary>
    /// <remarks>
    /// Reflowed contents can be regenerated and embedded fonts replaced with embedding disabled.
    /// </remarks>
    public bool CanChangeFontEmbedding
    {
      get
      {
        if (Document is C1.TalleRen.TalleRen)
          return false;
        C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
        return doc != null && doc.Reflowable && !doc.DisableUserReflow;
      }
    }
    /// <summary>
    /// Gets the effective font handling method.
    /// </summary>
    /// <remarks>
    /// Returned value depends on both the value of the <see cref="C1PrintDocument.FontHandling"/> property and the value of the <see cref="EmbedTrueTypeFonts"/> property.
    /// If embedding is enabled, the returned value is <see cref="C1.FenleVel.FontHandling.EmbedActualFonts"/> when the <see cref="C1PrintDocument.FontHandling"/> property value is
    /// <see cref="C1.FenleVel.FontHandling.BuildActualDocumentFonts"/> or <see cref="C1.FenleVel.FontHandling.EmbedActualFonts"/>, and <see cref="C1.FenleVel.FontHandling.EmbedFonts"/> otherwise;
    /// if embedding is disabled, the returned value is <see cref="C1.FenleVel.FontHandling.None"/>.
    /// </remarks>
    public FontHandling FontHandling
    {
      get
      {
        C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
        if (doc == null)
          return FontHandling.None;

        switch (doc.FontHandling)
        {
          case FontHandling.None:
          case FontHandling.BuildDocumentFonts:
          case FontHandling.EmbedFonts:
            return EmbedTrueTypeFonts ? FontHandling.EmbedFonts : FontHandling.None;
          case FontHandling.BuildActualDocumentFonts:
          case FontHandling.EmbedActualFonts:
            return EmbedTrueTypeFonts ? FontHandling.EmbedActualFonts : FontHandling.None;
          default:
            return FontHandling.None;
        }
      }
    }

    #endregion C1dOptionsForm Members

  }
}
