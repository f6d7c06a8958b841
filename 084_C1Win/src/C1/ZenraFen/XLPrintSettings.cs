using System;
using System.Drawing.Printing;

namespace C1.ZenraFen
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
        string header;
        string footer;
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
        internal void ReadFromRecord(XLRecord record)
        {
            switch (record.Type)
            {
                case XLRecordType.QF:
                    header = record.ReadString();
                    break;
                case XLRecordType.QG:
                    footer = record.ReadString();
                    break;
                case XLRecordType.QH:
                    centerHorizontal = record.ReadShort() != 0;
                    break;
                case XLRecordType.QI:
                    centerVertical = record.ReadShort() != 0;
                    break;
                case XLRecordType.QJ:
                    marginLeft = record.ReadDouble();
                    break;
                case XLRecordType.QK:
                    marginRight = record.ReadDouble();
                    break;
                case XLRecordType.QL:
                    marginTop = record.ReadDouble();
                    break;
                case XLRecordType.QM:
                    marginBottom = record.ReadDouble();
                    break;
                case XLRecordType.QN:
                    // The field order must match the writes in WriteToRecords exactly. Reading one
                    // field out of step shifts every field after it.
                    paperKind = record.ReadShort();
                    scalingFactor = record.ReadShort();
                    startPage = record.ReadShort();
                    fitPagesAcross = record.ReadShort();
                    fitPagesDown = record.ReadShort();
                    // The flags are read as a full uint here, while WriteToRecords writes them
                    // back as a short.
                    flags = record.ReadUInt();
                    horizontalResolution = record.ReadShort();
                    verticalResolution = record.ReadShort();
                    marginHeader = record.ReadDouble();
                    marginFooter = record.ReadDouble();
                    copies = record.ReadShort();
                    break;
                case XLRecordType.QC:
                    printHeaders = record.ReadShort() != 0;
                    break;
                case XLRecordType.QD:
                    printGridlines = record.ReadShort() != 0;
                    break;
            }
        }

        internal void WriteToRecords(XLRecordsOutput output)
        {
            // Null and empty header text are treated alike, and no record is written for them.
            if ((Header != null) && (Header.Length > 0))
            {
                output.BeginRecord(XLRecordType.QF);
                output.WriteString(Header);
                output.EndRecord();
            }
            if ((Footer != null) && (Footer.Length > 0))
            {
                output.BeginRecord(XLRecordType.QG);
                output.WriteString(Footer);
                output.EndRecord();
            }
            // The centering and margin records are written only when they differ from the default.
            // A value read back from a file without them keeps the field default, false or -1 set
            // by the constructor.
            if (CenterHorizontal)
            {
                output.BeginRecord(XLRecordType.QH);
                output.WriteShort(1);
                output.EndRecord();
            }
            if (CenterVertical)
            {
                output.BeginRecord(XLRecordType.QI);
                output.WriteShort(1);
                output.EndRecord();
            }
            // A margin of exactly 0 is not written, the same as an unset margin of -1.
            if (MarginLeft > 0)
            {
                output.BeginRecord(XLRecordType.QJ);
                output.WriteDouble(MarginLeft);
                output.EndRecord();
            }
            if (MarginRight > 0)
            {
                output.BeginRecord(XLRecordType.QK);
                output.WriteDouble(MarginRight);
                output.EndRecord();
            }
            if (MarginTop > 0)
            {
                output.BeginRecord(XLRecordType.QL);
                output.WriteDouble(MarginTop);
                output.EndRecord();
            }
            if (MarginBottom > 0)
            {
                output.BeginRecord(XLRecordType.QM);
                output.WriteDouble(MarginBottom);
                output.EndRecord();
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
            output.BeginRecord(XLRecordType.QN);
            // Values go through the property getters, so defaults are written instead of stored
            // zeros or negatives. For example, a scaling factor of 0 is written as 100, and a
            // start page or copy count of 0 is written as 1.
            output.WriteShort((short)PaperKind);
            output.WriteShort((short)ScalingFactor);
            output.WriteShort((short)StartPage);
            output.WriteShort((short)FitPagesAcross);
            output.WriteShort((short)FitPagesDown);
            // Only the low 16 bits of the flags field are written here. ReadFromRecord reads this
            // field as a uint.
            output.WriteShort((short)flags);
            // Both resolutions are written as 600, whatever was read into horizontalResolution and
            // verticalResolution.
            output.WriteShort(600);
            output.WriteShort(600);
            output.WriteDouble(h);
            output.WriteDouble(f);
            output.WriteShort((short)Copies);
            output.EndRecord();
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
