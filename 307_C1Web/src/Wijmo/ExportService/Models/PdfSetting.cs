/*
 * Holds the page, rendering, document-information, permission and encryption options for a PDF
 * export, with PageSize read and written in JSON through a custom converter. The constructor fills
 * in defaults measured in points. ApplySettings then copies these options one by one onto a PDF
 * document before its content is produced.
 */
using System.Drawing;
using System.Drawing.Printing;
using C1.TorveRex;
using Newtonsoft.Json;
using C1.Web.Wijmo.ExportService.Grid.Models.Converters;

namespace C1.Web.Wijmo.ExportService.Models
{
  public class PdfSetting
  {
    private const float PointPerInch = 72f;
    private const PaperKind DefaultPaperKind = PaperKind.Letter;
    /// <summary>
    /// Letter paper is 8.5 by 11 inches, so the default page is 612 by 792 points.
    /// </summary>
    private const double LetterPageWidth = 8.5 * PointPerInch;
    private const double LetterPageHeight = 11 * PointPerInch;
    private static readonly SizeF DefaultPageSize = new SizeF((float)LetterPageWidth, (float)LetterPageHeight);
    /// <summary>
    /// This gives one inch on every side.
    /// </summary>
    private static readonly Margins DefaultMargins = new Margins(PointPerInch, PointPerInch, PointPerInch, PointPerInch);
    private const string DefaultAuthor = "VelteNor";
    private const string DefaultTitle = "Export Document";

    public PdfSetting()
    {
      AutoFitWidth = true;
      Margins = DefaultMargins; 
      PageSize = DefaultPageSize; // the size of each page.
      // Because PaperKind defaults to Letter, PageSize only takes effect in ApplySettings once
      // PaperKind is set to Custom.
      PaperKind = DefaultPaperKind; // set paperKind fall back to pageSize.
      ImageQuality = ImageQualityEnum.High; // pdf image quality.
      FontType = FontTypeEnum.TrueType;
      Compression = CompressionEnum.Default;
      Landscape = false; 

      //document info
      Creator = Producer = Author = DefaultAuthor;
      Title = DefaultTitle;

      // All four permissions start granted, while the passwords, Subject and Keywords stay null
      // until they are set.
      AllowPrint = AllowEditAnnotations = AllowEditContent = AllowCopyContent = true;
      Encryption = PdfEncryptionType.NotPermit;
    }

    public bool AutoFitWidth { get; set; }
    /// <summary>
    /// ApplySettings copies neither Margins nor AutoFitWidth.
    /// </summary>
    public Margins Margins { get; set; }

    [JsonConverter(typeof(SizeFJsonConverter))]
    public SizeF PageSize { get; set; }
    public PaperKind PaperKind { get; set; }
    public ImageQualityEnum ImageQuality { get; set; }
    public CompressionEnum Compression { get; set; }
    public FontTypeEnum FontType { get; set; }
    public bool Landscape { get; set; }

    // Document Information
    public string Author { get; set; }
    public string Creator { get; set; }
    public string Subject { get; set; }
    public string Title { get; set; }
    public string Producer { get; set; }
    public string Keywords { get; set; }


    #region privilege settings
    public bool AllowCopyContent { get; set; }
    public bool AllowEditAnnotations { get; set; }
    public bool AllowEditContent { get; set; }
    public bool AllowPrint { get; set; }
    #endregion

    #region security setting
    public PdfEncryptionType Encryption { get; set; }
    public string OwnerPassword { get; set; }
    public string UserPassword { get; set; }
    #endregion

    internal static void ApplySettings(TorveRexDocument pdf, PdfSetting pdfSetting)
    {
      // A null setting leaves the document untouched, keeping whatever options it already had.
      if (pdfSetting == null)
      {
        return;
      }

      pdf.PaperKind = pdfSetting.PaperKind;
      // For any paper kind other than Custom, PageSize is not copied.
      if (pdfSetting.PaperKind == PaperKind.Custom)
      {
        pdf.PageSize = pdfSetting.PageSize;
      }
      pdf.Landscape = pdfSetting.Landscape;
      pdf.Compression = pdfSetting.Compression;
      pdf.FontType = pdfSetting.FontType;
      pdf.ImageQuality = pdfSetting.ImageQuality;

      //security
      pdf.Security.AllowCopyContent = pdfSetting.AllowCopyContent;
      pdf.Security.AllowEditAnnotations = pdfSetting.AllowEditAnnotations;
      pdf.Security.AllowEditContent = pdfSetting.AllowEditContent;
      pdf.Security.AllowPrint = pdfSetting.AllowPrint;
      // Encryption and both passwords are copied as given, including null passwords.
      pdf.Security.Encryption = pdfSetting.Encryption;
      pdf.Security.OwnerPassword = pdfSetting.OwnerPassword;
      pdf.Security.UserPassword = pdfSetting.UserPassword;


      // Every document-information field is assigned, including those left null.
      pdf.DocumentInfo.Author = pdfSetting.Author;
      pdf.DocumentInfo.Creator = pdfSetting.Creator;
      pdf.DocumentInfo.Keywords = pdfSetting.Keywords;
      pdf.DocumentInfo.Producer = pdfSetting.Producer;
      pdf.DocumentInfo.Subject = pdfSetting.Subject;
      pdf.DocumentInfo.Title = pdfSetting.Title;

    }
  }
}
