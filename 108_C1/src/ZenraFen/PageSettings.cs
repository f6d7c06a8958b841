/*
 * Holds a sheet's print setup and converts it to and from records. Most settings are fields behind
 * getter and setter pairs, but several share the options bit field or sheetFlags, so setters such
 * as Zoom, FitToHeight and AutoScale change other settings too. ReadFrom fills the fields for one
 * record type at a time. WriteTo emits the whole set, leaving out empty strings, false switches
 * and negative margins, and filling in unset header and footer margins. Getters clamp stored
 * values into usable ranges, so what is written can differ from what was read.
 */
namespace C1.ZenraFen
{
    using System;
    using System.Drawing.Printing;

    internal class PageSettings
    {
        private string header;
        private string footer;
        private bool printGridlines;
        private bool printHeadings;
        /// <summary>
        /// Margins use -1 for unset, and WriteTo leaves out the record for any margin that is still
        /// negative.
        /// </summary>
        private double marginLeft;
        private double marginRight;
        private double marginTop;
        private double marginBottom;
        private bool draft;
        private bool blackAndWhite;
        private short paperSize;
        private short zoom;
        private short fitToWidth;
        private short fitToHeight;
        private short startPageNumber;
        /// <summary>
        /// Bits tested and set through HasOption and SetOption with PrintOptions. The starting
        /// value 2 has only ScaleDisabled set.
        /// </summary>
        private uint options;
        /// <summary>
        /// Filled by ReadFrom but never written back, since WriteTo writes 600 for both.
        /// </summary>
        private short horizontalResolution;
        private short verticalResolution;
        private double headerMargin;
        private double footerMargin;
        private short copies;
        /// <summary>
        /// Bit 256 holds fit-to-page. The starting value 1024 has that bit clear.
        /// </summary>
        private short sheetFlags;
        /// <summary>
        /// The chained assignments set all six margins to -1, meaning unset.
        /// </summary>
        public PageSettings()
        {
            double num;
            this.MarginRight(num = -1d);
            this.MarginLeft(num);
            this.MarginBottom(num = -1d);
            this.MarginTop(num);
            this.FooterMargin(num = -1d);
            this.HeaderMargin(num);
            this.zoom = 100;
            this.paperSize = 1;
            this.options = 2;
            this.sheetFlags = 1024;
        }

        public string Header()
        {
            return this.header;
        }

        public void Header(string value)
        {
            this.header = value;
        }

        public string Footer()
        {
            return this.footer;
        }

        public void Footer(string value)
        {
            this.footer = value;
        }

        public bool PrintGridlines()
        {
            return this.printGridlines;
        }

        public void PrintGridlines(bool value)
        {
            this.printGridlines = value;
        }

        public bool PrintHeadings()
        {
            return this.printHeadings;
        }

        public void PrintHeadings(bool value)
        {
            this.printHeadings = value;
        }

        public double MarginLeft()
        {
            return this.marginLeft;
        }

        public void MarginLeft(double value)
        {
            this.marginLeft = value;
        }

        public double MarginRight()
        {
            return this.marginRight;
        }

        public void MarginRight(double value)
        {
            this.marginRight = value;
        }

        public double MarginTop()
        {
            return this.marginTop;
        }

        public void MarginTop(double value)
        {
            this.marginTop = value;
        }

        public double MarginBottom()
        {
            return this.marginBottom;
        }

        public void MarginBottom(double value)
        {
            this.marginBottom = value;
        }

        public double HeaderMargin()
        {
            return this.headerMargin;
        }

        public void HeaderMargin(double value)
        {
            this.headerMargin = value;
        }

        public double FooterMargin()
        {
            return this.footerMargin;
        }

        public void FooterMargin(double value)
        {
            this.footerMargin = value;
        }

        public bool Draft()
        {
            return this.draft;
        }

        public void Draft(bool value)
        {
            this.draft = value;
        }

        public bool BlackAndWhite()
        {
            return this.blackAndWhite;
        }

        public void BlackAndWhite(bool value)
        {
            this.blackAndWhite = value;
        }

        public PaperKind PaperSize()
        {
            return (PaperKind) this.paperSize;
        }

        public void PaperSize(PaperKind value)
        {
            this.paperSize = (short) value;
        }

        /// <summary>
        /// Values under 10 read back as 10, so a stored 0 gives 10.
        /// </summary>
        public int Zoom()
        {
            if (this.zoom >= 10)
            {
                return this.zoom;
            }
            return 10;
        }

        /// <summary>
        /// Setting a zoom also clears the fit-to-page bit.
        /// </summary>
        public void Zoom(int value)
        {
            this.zoom = (short) value;
            this.FitToPage(false);
        }

        public bool FitToPage()
        {
            return ((this.sheetFlags & 256) != 0);
        }

        public void FitToPage(bool value)
        {
            // -257 is every bit except 256, so clearing keeps the other flags: 1280 becomes 1024.
            this.sheetFlags = value ? ((short) (this.sheetFlags | 256)) : ((short) (this.sheetFlags & -257));
        }

        /// <summary>
        /// Zero or negative values read back as 1.
        /// </summary>
        public int FitToWidth()
        {
            if (this.fitToWidth <= 0)
            {
                return 1;
            }
            return this.fitToWidth;
        }

        /// <summary>
        /// A value under 1 only clears FitWidthSet and leaves the stored width as it was.
        /// </summary>
        public void FitToWidth(int value)
        {
            if (value < 1)
            {
                this.SetOption(PrintOptions.FitWidthSet, false);
            }
            else
            {
                this.fitToWidth = (short) value;
                this.SetOption(PrintOptions.FitWidthSet, true);
            }
        }

        public int FitToHeight()
        {
            if (this.fitToHeight < 0)
            {
                return 0;
            }
            return this.fitToHeight;
        }

        /// <summary>
        /// Negative values become 0, and setting a height also turns fit-to-page on.
        /// </summary>
        public void FitToHeight(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.fitToHeight = (short) value;
            this.FitToPage(true);
        }

        public int StartPageNumber()
        {
            if (this.startPageNumber < 0)
            {
                return 0;
            }
            return this.startPageNumber;
        }

        public void StartPageNumber(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.startPageNumber = (short) value;
        }

        /// <summary>
        /// A stored 0 reads back as 1, so both Copies(0) and the default write 1.
        /// </summary>
        public int Copies()
        {
            if (this.copies <= 0)
            {
                return 1;
            }
            return this.copies;
        }

        public void Copies(int value)
        {
            if (value < 0)
            {
                value = 0;
            }
            this.copies = (short) value;
        }

        public bool PrintAllPages()
        {
            return this.HasOption(PrintOptions.PrintAllPagesFlag);
        }

        public void PrintAllPages(bool value)
        {
            this.SetOption(PrintOptions.PrintAllPagesFlag, value);
        }

        /// <summary>
        /// True only when neither FitMode nor ScaleDisabled is set. A new instance starts with
        /// ScaleDisabled, so this is false until AutoScale(true) is called.
        /// </summary>
        public bool AutoScale()
        {
            return (!this.HasOption(PrintOptions.FitMode) && !this.HasOption(PrintOptions.ScaleDisabled));
        }

        public void AutoScale(bool value)
        {
            // FitMode is cleared whichever value is passed.
            this.SetOption(PrintOptions.ScaleDisabled, !value);
            this.SetOption(PrintOptions.FitMode, false);
        }

        public bool CenterHorizontally()
        {
            return this.HasOption(PrintOptions.CenterHorizontallyFlag);
        }

        public void CenterHorizontally(bool value)
        {
            this.SetOption(PrintOptions.CenterHorizontallyFlag, value);
        }

        public bool CenterVertically()
        {
            return this.HasOption(PrintOptions.CenterVerticallyFlag);
        }

        public void CenterVertically(bool value)
        {
            this.SetOption(PrintOptions.CenterVerticallyFlag, value);
        }

        /// <summary>
        /// Every field is a value type or a string, so changing the copy leaves the original as it
        /// was.
        /// </summary>
        internal PageSettings Copy()
        {
            return (PageSettings) base.MemberwiseClone();
        }

        /// <summary>
        /// Only the listed record types are handled, and any other type leaves the settings
        /// unchanged.
        /// </summary>
        internal void ReadFrom(BiffReader reader)
        {
            switch (reader.GetRecordType())
            {
                case ColorIndex.ak:
                    this.header = reader.ReadString();
                    return;

                case ColorIndex.al:
                    this.footer = reader.ReadString();
                    return;

                case ColorIndex.am:
                    this.printGridlines = reader.ReadInt16() != 0;
                    return;

                case ColorIndex.an:
                    this.printHeadings = reader.ReadInt16() != 0;
                    return;

                case ColorIndex.ao:
                    this.sheetFlags = reader.ReadInt16();
                    return;

                case ColorIndex.ap:
                    this.marginLeft = reader.ReadDouble();
                    return;

                case ColorIndex.aq:
                    this.marginRight = reader.ReadDouble();
                    return;

                case ColorIndex.ar:
                    this.marginTop = reader.ReadDouble();
                    return;

                case ColorIndex.@as:
                    this.marginBottom = reader.ReadDouble();
                    return;

                // Paper size, zoom, fit width and height, start page, options, two resolutions,
                // header and footer margins and copies, in the same order that WriteTo writes
                // them.
                case ColorIndex.at:
                    this.paperSize = reader.ReadInt16();
                    this.zoom = reader.ReadInt16();
                    this.fitToWidth = reader.ReadInt16();
                    this.fitToHeight = reader.ReadInt16();
                    this.startPageNumber = reader.ReadInt16();
                    this.options = reader.ReadUInt16();
                    this.horizontalResolution = reader.ReadInt16();
                    this.verticalResolution = reader.ReadInt16();
                    this.headerMargin = reader.ReadDouble();
                    this.footerMargin = reader.ReadDouble();
                    this.copies = reader.ReadInt16();
                    return;

                case ColorIndex.ah:
                    this.draft = reader.ReadInt16() != 0;
                    return;

                case ColorIndex.ai:
                    this.blackAndWhite = reader.ReadInt16() != 0;
                    return;
            }
        }

        internal void WriteTo(BiffWriter writer)
        {
            // sheetFlags is always written first. The other records follow only when their setting
            // is present.
            writer.BeginRecord(ColorIndex.ao);
            writer.WriteInt16(this.sheetFlags);
            writer.EndRecord();
            if ((this.Header() != null) && (this.Header().Length > 0))
            {
                writer.BeginRecord(ColorIndex.ak);
                writer.WriteString(this.Header());
                writer.EndRecord();
            }
            if ((this.Footer() != null) && (this.Footer().Length > 0))
            {
                writer.BeginRecord(ColorIndex.al);
                writer.WriteString(this.Footer());
                writer.EndRecord();
            }
            if (this.PrintGridlines())
            {
                writer.BeginRecord(ColorIndex.am);
                writer.WriteInt16(1);
                writer.EndRecord();
            }
            if (this.PrintHeadings())
            {
                writer.BeginRecord(ColorIndex.an);
                writer.WriteInt16(1);
                writer.EndRecord();
            }
            if (this.MarginLeft() >= 0)
            {
                writer.BeginRecord(ColorIndex.ap);
                writer.WriteDouble(this.MarginLeft());
                writer.EndRecord();
            }
            if (this.MarginRight() >= 0)
            {
                writer.BeginRecord(ColorIndex.aq);
                writer.WriteDouble(this.MarginRight());
                writer.EndRecord();
            }
            if (this.MarginTop() >= 0)
            {
                writer.BeginRecord(ColorIndex.ar);
                writer.WriteDouble(this.MarginTop());
                writer.EndRecord();
            }
            if (this.MarginBottom() >= 0)
            {
                writer.BeginRecord(ColorIndex.@as);
                writer.WriteDouble(this.MarginBottom());
                writer.EndRecord();
            }
            // An unset header margin falls back to half the top margin, and to 0.5 if that is
            // negative too. A top of 1.0 gives 0.5, and a top of -1 gives -0.5 and then 0.5.
            double headerValue = this.HeaderMargin();
            if (headerValue < 0)
            {
                headerValue = this.MarginTop() / 2;
            }
            if (headerValue < 0)
            {
                headerValue = 0.5;
            }
            double footerValue = this.FooterMargin();
            if (footerValue < 0)
            {
                footerValue = this.MarginBottom() / 2;
            }
            if (footerValue < 0)
            {
                footerValue = 0.5;
            }
            writer.BeginRecord(ColorIndex.at);
            // Values go through the getters, so the clamped forms are written: zoom at least 10,
            // and width and copies at least 1.
            writer.WriteInt16((short) this.PaperSize());
            writer.WriteInt16((short) this.Zoom());
            writer.WriteInt16((short) this.FitToWidth());
            writer.WriteInt16((short) this.FitToHeight());
            writer.WriteInt16((short) this.StartPageNumber());
            // Only the low 16 bits of options are written.
            writer.WriteInt16((short) this.options);
            writer.WriteInt16(600);
            writer.WriteInt16(600);
            writer.WriteDouble(headerValue);
            writer.WriteDouble(footerValue);
            writer.WriteInt16((short) this.Copies());
            writer.EndRecord();
        }

        private bool HasOption(PrintOptions option)
        {
            return ((this.options & (uint) option) != 0);
        }

        private void SetOption(PrintOptions option, bool value)
        {
            if (value)
            {
                this.options |= (uint) option;
            }
            else
            {
                this.options &= ~((uint) option);
            }
        }

        [Flags]
        private enum ExtraOptions
        {
            Visible = 1,
            Wrapped = 0x10,
            Centered = 0x20,
            Bordered = 0x40,
            Shaded = 0x80,
            Boxed = 0x100,
            Underlined = 0x200,
            Italic = 0x400,
            Bold = 0x800,
            Hidden = 0x4000,
            Locked = 0x8000
        }

        /// <summary>
        /// Bits of the options field, used through HasOption and SetOption.
        /// </summary>
        [Flags]
        private enum PrintOptions
        {
            PrintAllPagesFlag = 1,
            ScaleDisabled = 2,
            Reserved = 4,
            CenterHorizontallyFlag = 8,
            CenterVerticallyFlag = 0x10,
            Unused = 0x10,
            FitMode = 0x40,
            FitWidthSet = 0x80
        }
    }
}
