// The document model's small types that stand in no UWP part (types.tsv), written from their callers:
// the content marker interfaces (IDocumentContent, IParagraphContent, IContent) that RtfContent, RtfSdtContent and
// the readers test objects against; the file formats (FileFormat) of ElbeLioDocument.Load/Save; the picture
// formats (ImageFormat) of RtfPicture (\pngblip, \jpegblip, \dibitmap); the cell alignment (ContentAlignment)
// of PictureShape and the DOCX reader; and the paper sizes (PaperKind, the Windows DMPAPER numbers that the RTF
// \paperw/\paperh pair and ElbeLioDocument.GetPaperSizeInPoints map).
#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>An object that can stand in a document's (or section's) content (a content item).</summary>
    public interface IDocumentContent : IContent
    {
    }

    /// <summary>An object that can stand in a paragraph's content (a run of text, a break, a bookmark, a field).</summary>
    public interface IParagraphContent : IContent
    {
    }

    /// <summary>A content item that knows its place in its content collection (a paragraph, a string, a table).</summary>
    public interface IContent
    {
    }
}

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>The file formats that a document loads and saves.</summary>
    public enum FileFormat
    {
        /// <summary>Rich Text Format.</summary>
        Rtf,
        /// <summary>Office Open XML (DOCX).</summary>
        OpenXml
    }

    /// <summary>The formats of a picture's data.</summary>
    public enum ImageFormat
    {
        Unknown,
        Bmp,
        Gif,
        Jpeg,
        Png
    }

#if WINDOWS_UWP // the Windows Forms build has System.Drawing's
    /// <summary>The alignment of a content within its cell.</summary>
    public enum ContentAlignment
    {
        TopLeft = 0x001,
        TopCenter = 0x002,
        TopRight = 0x004,
        MiddleLeft = 0x010,
        MiddleCenter = 0x020,
        MiddleRight = 0x040,
        BottomLeft = 0x100,
        BottomCenter = 0x200,
        BottomRight = 0x400
    }
#endif

#if WINDOWS_UWP // the Windows Forms build has System.Drawing's
    /// <summary>The standard paper sizes (the Windows DMPAPER numbers).</summary>
    public enum PaperKind
    {
        Custom = 0,
        Letter = 1,
        LetterSmall = 2,
        Tabloid = 3,
        Ledger = 4,
        Legal = 5,
        Statement = 6,
        Executive = 7,
        A3 = 8,
        A4 = 9,
        A4Small = 10,
        A5 = 11,
        B4 = 12,
        B5 = 13,
        Folio = 14,
        Quarto = 15,
        Standard10x14 = 16,
        Standard11x17 = 17,
        Note = 18,
        Number9Envelope = 19,
        Number10Envelope = 20,
        Number11Envelope = 21,
        Number12Envelope = 22,
        Number14Envelope = 23,
        CSheet = 24,
        DSheet = 25,
        ESheet = 26,
        DLEnvelope = 27,
        C5Envelope = 28,
        C3Envelope = 29,
        C4Envelope = 30,
        C6Envelope = 31,
        C65Envelope = 32,
        B4Envelope = 33,
        B5Envelope = 34,
        B6Envelope = 35,
        ItalyEnvelope = 36,
        MonarchEnvelope = 37,
        PersonalEnvelope = 38,
        USStandardFanfold = 39,
        GermanStandardFanfold = 40,
        GermanLegalFanfold = 41,
        IsoB4 = 42,
        JapanesePostcard = 43,
        Standard9x11 = 44,
        Standard10x11 = 45,
        Standard15x11 = 46,
        InviteEnvelope = 47,
        LetterExtra = 50,
        LegalExtra = 51,
        TabloidExtra = 52,
        A4Extra = 53,
        LetterTransverse = 54,
        A4Transverse = 55,
        LetterExtraTransverse = 56,
        APlus = 57,
        BPlus = 58,
        LetterPlus = 59,
        A4Plus = 60,
        A5Transverse = 61,
        B5Transverse = 62,
        A3Extra = 63,
        A5Extra = 64,
        B5Extra = 65,
        A2 = 66,
        A3Transverse = 67,
        A3ExtraTransverse = 68,
        JapaneseDoublePostcard = 69,
        A6 = 70,
        JapaneseEnvelopeKakuNumber2 = 71,
        JapaneseEnvelopeKakuNumber3 = 72,
        JapaneseEnvelopeChouNumber3 = 73,
        JapaneseEnvelopeChouNumber4 = 74,
        LetterRotated = 75,
        A3Rotated = 76,
        A4Rotated = 77,
        A5Rotated = 78,
        B4JisRotated = 79,
        B5JisRotated = 80,
        JapanesePostcardRotated = 81,
        JapaneseDoublePostcardRotated = 82,
        A6Rotated = 83,
        JapaneseEnvelopeKakuNumber2Rotated = 84,
        JapaneseEnvelopeKakuNumber3Rotated = 85,
        JapaneseEnvelopeChouNumber3Rotated = 86,
        JapaneseEnvelopeChouNumber4Rotated = 87,
        B6Jis = 88,
        B6JisRotated = 89,
        Standard12x11 = 90,
        JapaneseEnvelopeYouNumber4 = 91,
        JapaneseEnvelopeYouNumber4Rotated = 92,
        Prc16K = 93,
        Prc32K = 94,
        Prc32KBig = 95,
        PrcEnvelopeNumber1 = 96,
        PrcEnvelopeNumber2 = 97,
        PrcEnvelopeNumber3 = 98,
        PrcEnvelopeNumber4 = 99,
        PrcEnvelopeNumber5 = 100,
        PrcEnvelopeNumber6 = 101,
        PrcEnvelopeNumber7 = 102,
        PrcEnvelopeNumber8 = 103,
        PrcEnvelopeNumber9 = 104,
        PrcEnvelopeNumber10 = 105,
        Prc16KRotated = 106,
        Prc32KRotated = 107,
        Prc32KBigRotated = 108,
        PrcEnvelopeNumber1Rotated = 109,
        PrcEnvelopeNumber2Rotated = 110,
        PrcEnvelopeNumber3Rotated = 111,
        PrcEnvelopeNumber4Rotated = 112,
        PrcEnvelopeNumber5Rotated = 113,
        PrcEnvelopeNumber6Rotated = 114,
        PrcEnvelopeNumber7Rotated = 115,
        PrcEnvelopeNumber8Rotated = 116,
        PrcEnvelopeNumber9Rotated = 117,
        PrcEnvelopeNumber10Rotated = 118,
    }
#endif
}

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
#if WINDOWS_UWP // the Windows Forms build has System.Drawing.Drawing2D's
    /// <summary>How a closed path of the drawing canvas is filled.</summary>
    public enum FillMode
    {
        /// <summary>Even-odd rule.</summary>
        Alternate,
        /// <summary>Non-zero winding rule.</summary>
        Winding
    }
#endif

    /// <summary>
    /// The summary information of a document (the RTF \info group, the DOCX core and app properties), kept by the
    /// document's main section.
    /// </summary>
    public interface IC1WordInfo
    {
        string Title { get; set; }
        string Subject { get; set; }
        string Author { get; set; }
        string Manager { get; set; }
        string Company { get; set; }
        string Operator { get; set; }
        string[] Keywords { get; set; }
        string Comment { get; set; }
        System.DateTime CreationTime { get; set; }
        System.DateTime RevisionTime { get; set; }
    }
}
