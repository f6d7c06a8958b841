// Moved from part 084_C1Win (src/C1/ZenraFen/XLPrintSettings.cs), where nothing used it: the workbook
// library's print settings, joined with what its callers here use: the binary records read and written
// through BiffReader/BiffWriter, the outline and fit flags of WSBOOL, the even and first page headers
// and footers (HEADERFOOTER) and the header and footer pictures.
using System;
#if WINDOWS_UWP
using PaperKind = System.Int16; // UWP keeps the paper size as its number
#else
using System.Drawing.Printing;
#endif
using System.Text;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Defines the page settings that are used when printing a worksheet.
    /// </summary>
    /// <remarks>
    /// This class is used with a procedure to print a worksheet. 
    /// When you define your own printing procedure, 
    /// take advantage of <see cref="XLPrintSettings"/> to save the user the trouble 
    /// of specifying the same settings for each worksheet they print.</remarks>
    public class XLPrintSettings
    {
        string header = string.Empty;
        string footer = string.Empty;
        bool centerHorizontal;
        bool centerVertical;
        double marginLeft;
        double marginRight;
        double marginTop;
        double marginBottom;
        bool printHeaders;
        bool printGridlines;
        short paperKind;
        short scalingFactor;
        short startPage;
        short fitPagesAcross;
        short fitPagesDown;
        uint flags;
        short horizontalResolution;
        short verticalResolution;
        double marginHeader;
        double marginFooter;
        short copies;

        /// <summary>Initializes a new instance of the <see cref="XLPrintSettings"/> class.</summary>
        public XLPrintSettings()
        {
            // -1 marks a margin as unset. WriteToRecords skips margins that are not greater than
            // zero, and the header and footer distances are derived from it.
            MarginLeft = MarginRight = -1;
            MarginTop = MarginBottom = -1;
            MarginHeader = MarginFooter = -1;
            // INIT flags.
            flags = 0x44;
        }

        /// <summary>Gets or sets the string to print at the top of each page.</summary>
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        /// <summary>Gets or sets the string to print at the bottom of each page.</summary>
        public string Footer
        {
            get
            {
                return footer;
            }
            set
            {
                footer = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether to center the output horizontally within the printed page.</summary>
        public bool CenterHorizontal
        {
            get
            {
                return centerHorizontal;
            }
            set
            {
                centerHorizontal = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether to center the output vertically within the printed page.</summary>
        public bool CenterVertical
        {
            get
            {
                return centerVertical;
            }
            set
            {
                centerVertical = value;
            }
        }

        /// <summary>Gets or sets the value of the left margin in inches. 
        /// The default is -1, which means that this value is ignored.</summary>
        public double MarginLeft
        {
            get
            {
                return marginLeft;
            }
            set
            {
                marginLeft = value;
            }
        }

        /// <summary>Gets or sets the value of the right margin in inches. 
        /// The default is -1, which means that this value is ignored.</summary>
        public double MarginRight
        {
            get
            {
                return marginRight;
            }
            set
            {
                marginRight = value;
            }
        }

        /// <summary>Gets or sets the value of the top margin in inches. 
        /// The default is -1, which means that this value is ignored.</summary>
        public double MarginTop
        {
            get
            {
                return marginTop;
            }
            set
            {
                marginTop = value;
            }
        }

        /// <summary>Gets or sets the value of the bottom margin in inches. 
        /// The default is -1, which means that this value is ignored.</summary>
        public double MarginBottom
        {
            get
            {
                return marginBottom;
            }
            set
            {
                marginBottom = value;
            }
        }

        /// <summary>Gets or sets the value of the header margin in inches. 
        /// The default is -1, which means that this value is ignored.</summary>
        public double MarginHeader
        {
            get
            {
                return marginHeader;
            }
            set
            {
                marginHeader = value;
            }
        }

        /// <summary>Gets or sets the value of the footer margin in inches. 
        /// The default is -1, which means that this value is ignored.</summary>
        public double MarginFooter
        {
            get
            {
                return marginFooter;
            }
            set
            {
                marginFooter = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the header (row and column labels) is printed.</summary>
        public bool PrintHeaders
        {
            get
            {
                return printHeaders;
            }
            set
            {
                printHeaders = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether the grid lines are printed.</summary>
        public bool PrintGridlines
        {
            get
            {
                return printGridlines;
            }
            set
            {
                printGridlines = value;
            }
        }

        /// <summary>Gets or sets the paper size to use.</summary>
        public PaperKind PaperKind
        {
            get
            {
                return (PaperKind)paperKind;
            }
            set
            {
                paperKind = (short)value;
                // Assigning any paper kind other than 0 marks the record as carrying printer
                // settings. Assigning 0 leaves the flag as it was.
                if (paperKind != 0)
                {
                    SetSettingFlag(XLPrintSettingsConstants.NoPrinterSettings, false);
                }
            }
        }

        /// <summary>Gets or sets the magnification factor of the printed output.</summary>
        public int ScalingFactor
        {
            get
            {
                // A stored value of zero or less reads back as 100. The value is kept as a short,
                // so an int outside the short range wraps on assignment.
                if (scalingFactor <= 0)
                {
                    return 100;
                }
                return scalingFactor;
            }
            set
            {
                scalingFactor = (short)value;
                // Zero also clears NoPrinterSettings here, although the getter then reports 100.
                if (scalingFactor >= 0)
                {
                    SetSettingFlag(XLPrintSettingsConstants.NoPrinterSettings, false);
                }
            }
        }

        /// <summary>Gets or sets the page number to number the first printed page.</summary>
        public int StartPage
        {
            get
            {
                // Zero or negative start pages read back as 1.
                if (startPage <= 0)
                {
                    return 1;
                }
                return (int)startPage;
            }
            set
            {
                startPage = (short)value;
            }
        }

        /// <summary>Gets or sets the maximum number of horizontal pages across which to scale the printed size. 
        /// Default is 0.</summary>
        /// <remarks>If this value is not 0, then the scaling factor is ignored and used dynamically in such a way
        /// that the height and width are as specified.</remarks>
        public int FitPagesAcross
        {
            get
            {
                // Negative values read back as 0, which means no fit-to-pages limit.
                if (fitPagesAcross < 0)
                {
                    return 0;
                }
                return fitPagesAcross;
            }
            set
            {
                fitPagesAcross = (short)value;
            }
        }

        /// <summary>Gets or sets the maximum number of vertical pages down to which to scale the printed size.</summary>
        /// <remarks>If this value is not 0, then the scaling factor is ignored and used dynamically in such a way
        /// that the height and width are as specified.</remarks>
        public int FitPagesDown
        {
            get
            {
                if (fitPagesDown < 0)
                {
                    return 0;
                }
                return fitPagesDown;
            }
            set
            {
                fitPagesDown = (short)value;
            }
        }

        /// <summary>Gets or sets the number of copies to print. The default is 1.</summary>
        public int Copies
        {
            get
            {
                // Zero or negative counts read back as 1. Only a negative assignment leaves
                // NoPrinterSettings unchanged.
                if (copies <= 0)
                {
                    return 1;
                }
                return (int)copies;
            }
            set
            {
                copies = (short)value;
                if (copies >= 0)
                {
                    SetSettingFlag(XLPrintSettingsConstants.NoPrinterSettings, false);
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether the pages that make up the printed output will be
        /// numbered in rows then columns.</summary>
        public bool PrintPagesInRows
        {
            get
            {
                return GetSettingFlag(XLPrintSettingsConstants.PagesInRows);
            }
            set
            {
                SetSettingFlag(XLPrintSettingsConstants.PagesInRows, value);
            }
        }

        /// <summary>Gets or sets a value indicating whether printing is in landscape or portrait mode. 
        /// True means landscape, and false means portrait.</summary>
        public bool Landscape
        {
            get
            {
                // Landscape is reported only when an orientation has been set (NoOrientation is
                // clear) and the Portrait bit is clear. This is why a new instance reports false.
                return ((!GetSettingFlag(XLPrintSettingsConstants.NoOrientation)) && (!GetSettingFlag(XLPrintSettingsConstants.Portrait)));
            }
            set
            {
                // Setting either orientation must also clear NoOrientation. Otherwise the getter
                // keeps returning false.
                SetSettingFlag(XLPrintSettingsConstants.Portrait, !value);
                SetSettingFlag(XLPrintSettingsConstants.NoOrientation, false);
            }
        }

        /// <summary>Gets or sets a value indicating whether to print the data in black and white.</summary>
        public bool BlackAndWhite
        {
            get
            {
                return GetSettingFlag(XLPrintSettingsConstants.BlackAndWhite);
            }
            set
            {
                SetSettingFlag(XLPrintSettingsConstants.BlackAndWhite, value);
            }
        }

        /// <summary>Gets or sets a value indicating whether to use draft quality printing.</summary>
        public bool DraftQuality
        {
            get
            {
                return GetSettingFlag(XLPrintSettingsConstants.DraftQuality);
            }
            set
            {
                SetSettingFlag(XLPrintSettingsConstants.DraftQuality, value);
            }
        }

        /// <summary>
        /// Records of other types are ignored. Each case reads from the record in the field order
        /// it was written in. A header or footer record read here replaces any earlier value, so
        /// the last record of a type wins.
        /// </summary>
        internal void Read(BiffReader br)
        {
            switch (br.Code)
            {
                case BiffCode.HEADER:
                    header = (br.Size > 0 ? br.ReadString() : string.Empty);
                    break;
                case BiffCode.FOOTER:
                    footer = (br.Size > 0 ? br.ReadString() : string.Empty);
                    break;
                case BiffCode.HCENTER:
                    centerHorizontal = br.ReadInt16() != 0;
                    break;
                case BiffCode.VCENTER:
                    centerVertical = br.ReadInt16() != 0;
                    break;
                case BiffCode.LEFTMARGIN:
                    marginLeft = br.ReadDouble();
                    break;
                case BiffCode.RIGHTMARGIN:
                    marginRight = br.ReadDouble();
                    break;
                case BiffCode.TOPMARGIN:
                    marginTop = br.ReadDouble();
                    break;
                case BiffCode.BOTTOMMARGIN:
                    marginBottom = br.ReadDouble();
                    break;
                case BiffCode.SETUP:
                    // The field order must match the writes in WriteToRecords exactly. Reading one
                    // field out of step shifts every field after it.
                    paperKind = br.ReadInt16();
                    scalingFactor = br.ReadInt16();
                    startPage = br.ReadInt16();
                    fitPagesAcross = br.ReadInt16();
                    fitPagesDown = br.ReadInt16();
                    flags = br.ReadUInt16();
                    horizontalResolution = br.ReadInt16();
                    verticalResolution = br.ReadInt16();
                    marginHeader = br.ReadDouble();
                    marginFooter = br.ReadDouble();
                    copies = br.ReadInt16();
                    break;
                case BiffCode.PRINTHEADERS:
                    printHeaders = br.ReadInt16() != 0;
                    break;
                case BiffCode.PRINTGRIDLINES:
                    printGridlines = br.ReadInt16() != 0;
                    break;
                case BiffCode.WSBOOL:
                    wsBool = br.ReadUInt16();
                    break;
                case BiffCode.HEADERFOOTER:
                    ReadHeaderFooter(br);
                    break;
            }
        }

        internal void Write(BiffWriter bw)
        {
            // Null and empty header text are treated alike, and no record is written for them.
            if ((Header != null) && (Header.Length > 0))
            {
                bw.Open(BiffCode.HEADER);
                bw.Write(Header);
                bw.Close();
            }
            if ((Footer != null) && (Footer.Length > 0))
            {
                bw.Open(BiffCode.FOOTER);
                bw.Write(Footer);
                bw.Close();
            }
            // The centering and margin records are written only when they differ from the default.
            // A value read back from a file without them keeps the field default, false or -1 set
            // by the constructor.
            if (CenterHorizontal)
            {
                bw.Open(BiffCode.HCENTER);
                bw.Write((short)1);
                bw.Close();
            }
            if (CenterVertical)
            {
                bw.Open(BiffCode.VCENTER);
                bw.Write((short)1);
                bw.Close();
            }
            // A margin of exactly 0 is not written, the same as an unset margin of -1.
            if (MarginLeft > 0)
            {
                bw.Open(BiffCode.LEFTMARGIN);
                bw.Write(MarginLeft);
                bw.Close();
            }
            if (MarginRight > 0)
            {
                bw.Open(BiffCode.RIGHTMARGIN);
                bw.Write(MarginRight);
                bw.Close();
            }
            if (MarginTop > 0)
            {
                bw.Open(BiffCode.TOPMARGIN);
                bw.Write(MarginTop);
                bw.Close();
            }
            if (MarginBottom > 0)
            {
                bw.Open(BiffCode.BOTTOMMARGIN);
                bw.Write(MarginBottom);
                bw.Close();
            }
            // The header distance falls back in two steps. An unset header margin becomes half the
            // top margin, so a top margin of 0.75 gives 0.375. When the top margin is also unset
            // (-1), half of it is -0.5, which is still negative, so the fixed 0.5 is used.
            var h = MarginHeader;
            if (h < 0)
            {
                h = MarginTop / 2.0;
            }
            if (h < 0)
            {
                h = 0.5;
            }
            // The footer distance uses the same fallback from the bottom margin. A bottom margin
            // of 1.0 gives 0.5, and an unset bottom margin (-1) ends at 0.5.
            var f = MarginFooter;
            if (f < 0)
            {
                f = MarginBottom / 2.0;
            }
            if (f < 0)
            {
                f = 0.5;
            }
            // This record is always written, even when nothing has been set. Its fields go out in
            // the same order ReadFromRecord reads them: paper kind, scaling, start page, fit
            // across, fit down, flags, two resolutions, header and footer distances, copies.
            // Changing the order on one side breaks files made or read by the other.
            bw.Open(BiffCode.SETUP);
            // Values go through the property getters, so defaults are written instead of stored
            // zeros or negatives. For example, a scaling factor of 0 is written as 100, and a
            // start page or copy count of 0 is written as 1.
            bw.Write((short)(short)PaperKind);
            bw.Write((short)(short)ScalingFactor);
            bw.Write((short)(short)StartPage);
            bw.Write((short)(short)FitPagesAcross);
            bw.Write((short)(short)FitPagesDown);
            bw.Write((short)(short)flags);
            // Both resolutions are written as 600, whatever was read into horizontalResolution and
            // verticalResolution.
            bw.Write((short)600);
            bw.Write((short)600);
            bw.Write(h);
            bw.Write(f);
            bw.Write((short)(short)Copies);
            bw.Close();
            bw.Open(BiffCode.WSBOOL);
            bw.Write((ushort)wsBool);
            bw.Close();
            if (HeaderEven.Length > 0 || FooterEven.Length > 0 || HeaderFirst.Length > 0 || FooterFirst.Length > 0 ||
                !ScaleWithDocument || !AlignWithMargins)
            {
                WriteHeaderFooter(bw);
            }
        }

        // WSBOOL bits: row sums below, column sums right, fit to page
        const int WsBoolRowSumsBelow = 0x0040;
        const int WsBoolColSumsRight = 0x0080;
        const int WsBoolFitToPage = 0x0100;
        int wsBool = 0x04C1;

        /// <summary>Gets or sets whether summary rows are below the detail rows of outlines.</summary>
        public bool OutlinesBelow
        {
            get { return (wsBool & WsBoolRowSumsBelow) != 0; }
            set { wsBool = value ? wsBool | WsBoolRowSumsBelow : wsBool & ~WsBoolRowSumsBelow; }
        }

        /// <summary>Gets or sets whether summary columns are right of the detail columns of outlines.</summary>
        public bool OutlinesRight
        {
            get { return (wsBool & WsBoolColSumsRight) != 0; }
            set { wsBool = value ? wsBool | WsBoolColSumsRight : wsBool & ~WsBoolColSumsRight; }
        }

        /// <summary>Gets or sets whether the sheet is printed to fit the pages given by FitPagesAcross and FitPagesDown.</summary>
        public bool AutoScale
        {
            get { return (wsBool & WsBoolFitToPage) != 0; }
            set { wsBool = value ? wsBool | WsBoolFitToPage : wsBool & ~WsBoolFitToPage; }
        }

        string headerEven = string.Empty;
        string footerEven = string.Empty;
        string headerFirst = string.Empty;
        string footerFirst = string.Empty;
        bool scaleWithDocument = true;
        bool alignWithMargins = true;

        /// <summary>Gets or sets the header of even pages.</summary>
        public string HeaderEven
        {
            get { return headerEven; }
            set { headerEven = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the footer of even pages.</summary>
        public string FooterEven
        {
            get { return footerEven; }
            set { footerEven = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the header of the first page.</summary>
        public string HeaderFirst
        {
            get { return headerFirst; }
            set { headerFirst = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the footer of the first page.</summary>
        public string FooterFirst
        {
            get { return footerFirst; }
            set { footerFirst = value ?? string.Empty; }
        }

        /// <summary>Gets or sets whether headers and footers scale with the document.</summary>
        public bool ScaleWithDocument
        {
            get { return scaleWithDocument; }
            set { scaleWithDocument = value; }
        }

        /// <summary>Gets or sets whether headers and footers align with the page margins.</summary>
        public bool AlignWithMargins
        {
            get { return alignWithMargins; }
            set { alignWithMargins = value; }
        }

        /// <summary>Gets or sets the picture of the left header section.</summary>
        public XLPictureShape HeaderPictureLeft { get; set; }
        /// <summary>Gets or sets the picture of the center header section.</summary>
        public XLPictureShape HeaderPictureCenter { get; set; }
        /// <summary>Gets or sets the picture of the right header section.</summary>
        public XLPictureShape HeaderPictureRight { get; set; }
        /// <summary>Gets or sets the picture of the left footer section.</summary>
        public XLPictureShape FooterPictureLeft { get; set; }
        /// <summary>Gets or sets the picture of the center footer section.</summary>
        public XLPictureShape FooterPictureCenter { get; set; }
        /// <summary>Gets or sets the picture of the right footer section.</summary>
        public XLPictureShape FooterPictureRight { get; set; }

        // Places a header or footer picture read from a file by its name: L, C or R for the
        // section and H or F for header or footer, as the files name them.
        internal void SetPicture(XLPictureShape picture)
        {
            if (picture == null || picture.Name == null) return;
            switch (picture.Name)
            {
                case "LH": HeaderPictureLeft = picture; break;
                case "CH": HeaderPictureCenter = picture; break;
                case "RH": HeaderPictureRight = picture; break;
                case "LF": FooterPictureLeft = picture; break;
                case "CF": FooterPictureCenter = picture; break;
                case "RF": FooterPictureRight = picture; break;
            }
        }

        // The number of header and footer pictures.
        internal int DrawingExCount
        {
            get
            {
                int count = 0;
                foreach (XLPictureShape picture in new XLPictureShape[] { HeaderPictureLeft, HeaderPictureCenter, HeaderPictureRight,
                    FooterPictureLeft, FooterPictureCenter, FooterPictureRight })
                {
                    if (picture != null && picture.Image != null) count++;
                }
                return count;
            }
        }

        // Makes the header and footer text show its pictures: a section that has a picture gets
        // the picture code (&G) when its text lacks one.
        internal void Correction()
        {
            header = AddPictureCodes(header, HeaderPictureLeft, HeaderPictureCenter, HeaderPictureRight);
            footer = AddPictureCodes(footer, FooterPictureLeft, FooterPictureCenter, FooterPictureRight);
        }

        static string AddPictureCodes(string text, XLPictureShape left, XLPictureShape center, XLPictureShape right)
        {
            if (text == null) text = string.Empty;
            if (text.IndexOf("&G", StringComparison.OrdinalIgnoreCase) >= 0) return text;
            StringBuilder sb = new StringBuilder(text);
            if (left != null && left.Image != null) sb.Append("&L&G");
            if (center != null && center.Image != null) sb.Append("&C&G");
            if (right != null && right.Image != null) sb.Append("&R&G");
            return sb.ToString();
        }

        internal XLPrintSettings Clone()
        {
            return (XLPrintSettings)MemberwiseClone();
        }

        // HEADERFOOTER record: record header (12 bytes), view id (16 bytes), option flags, the
        // lengths of the even and first page header and footer, then those strings.
        void ReadHeaderFooter(BiffReader br)
        {
            br.ReadBytes(12 + 16);
            int options = br.ReadUInt16();
            int cchHeaderEven = br.ReadUInt16();
            int cchFooterEven = br.ReadUInt16();
            int cchHeaderFirst = br.ReadUInt16();
            int cchFooterFirst = br.ReadUInt16();
            scaleWithDocument = (options & 0x04) != 0;
            alignWithMargins = (options & 0x08) != 0;
            headerEven = cchHeaderEven > 0 ? br.ReadString() : string.Empty;
            footerEven = cchFooterEven > 0 ? br.ReadString() : string.Empty;
            headerFirst = cchHeaderFirst > 0 ? br.ReadString() : string.Empty;
            footerFirst = cchFooterFirst > 0 ? br.ReadString() : string.Empty;
        }

        void WriteHeaderFooter(BiffWriter bw)
        {
            bw.Open(BiffCode.HEADERFOOTER);
            bw.Write((ushort)BiffCode.HEADERFOOTER);
            bw.Write(new byte[10 + 16]);
            int options = 0;
            if (headerEven.Length > 0 || footerEven.Length > 0) options |= 0x01;
            if (headerFirst.Length > 0 || footerFirst.Length > 0) options |= 0x02;
            if (scaleWithDocument) options |= 0x04;
            if (alignWithMargins) options |= 0x08;
            bw.Write((ushort)options);
            bw.Write((ushort)headerEven.Length);
            bw.Write((ushort)footerEven.Length);
            bw.Write((ushort)headerFirst.Length);
            bw.Write((ushort)footerFirst.Length);
            if (headerEven.Length > 0) bw.Write(headerEven);
            if (footerEven.Length > 0) bw.Write(footerEven);
            if (headerFirst.Length > 0) bw.Write(headerFirst);
            if (footerFirst.Length > 0) bw.Write(footerFirst);
            bw.Close();
        }

        bool GetSettingFlag(XLPrintSettingsConstants mask)
        {
            return ((flags & (uint)mask) != 0);
        }

        /// <summary>
        /// This sets or clears only the bits in mask and leaves the other flag bits untouched.
        /// </summary>
        void SetSettingFlag(XLPrintSettingsConstants mask, bool value)
        {
            if (value)
            {
                flags |= (uint)mask;
                return;
            }
            flags &= ~(uint)mask;
        }

        [Flags]
        enum XLPrintSettingsConstants
        {
            PagesInRows = 0x1,
            Portrait = 0x2,
            NoPrinterSettings = 0x4,
            BlackAndWhite = 0x8,
            DraftQuality = 0x10,
            /// <summary>
            /// LowQuality shares the 0x10 bit with DraftQuality, so the two names always read and
            /// write the same flag.
            /// </summary>
            LowQuality = 0x10,
            NoOrientation = 0x40
        }
    }
}
