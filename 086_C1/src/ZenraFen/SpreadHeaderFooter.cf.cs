/*
 * Keeps a sheet's page setup, print options, and header and footer texts and pictures. LoadRecord
 * fills it one binary record at a time, and SaveRecords writes it back as a sequence of records.
 * Three bit fields carry most switches: _options is the Setup record's option word, _sheetOptions
 * the WsBool word, and _headerFooterFlags the HeaderFooter record's flags. Getters normalise
 * stored values (empty instead of null, a minimum scale, at least one copy), and SaveRecords
 * writes through them. Header and footer strings use &L, &C and &R section codes; each picture
 * setter and SaveRecords call RefreshSectionText, which adds an &G code to every section that
 * holds a picture.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace C1.ZenraFen
{
    /// <summary>
    /// Page setup, print options and headers/footers of a sheet.
    /// </summary>
    internal class PageSetup : System.ICloneable
    {
        #region Fields

        /// <summary>
        /// Full header and footer strings with section codes; a null value reads as empty.
        /// </summary>
        string _header;
        string _footer;
        bool _centerHorizontally;
        bool _centerVertically;
        /// <summary>
        /// All margins start at -1, meaning unset; SaveRecords skips the matching record for any
        /// negative margin.
        /// </summary>
        double _leftMargin;
        double _rightMargin;
        double _topMargin;
        double _bottomMargin;
        bool _draft;
        bool _blackAndWhite;
        /// <summary>
        /// Stored as the raw short and cast to and from System.Drawing.Printing.PaperKind.
        /// </summary>
        short _paperKind;
        /// <summary>
        /// Raw scale percentage; Scale() reports at least 10.
        /// </summary>
        short _scale;
        short _firstPageNumber;
        short _fitToWidth;
        short _fitToHeight;
        /// <summary>
        /// Setup option word, read and changed through GetFlag and SetFlag using PageSetupOptions
        /// bits.
        /// </summary>
        uint _options;
        short _horizontalResolution;
        short _verticalResolution;
        double _headerMargin;
        double _footerMargin;
        short _copies;
        /// <summary>
        /// WsBool word: bit 0x40 is print gridlines, 0x80 print headings and 0x100 the dirty bit.
        /// </summary>
        short _sheetOptions;
        /// <summary>
        /// HeaderFooter record flags: the HeaderText and FooterText bits are kept by the section
        /// setters, 0x4 is scale with document and 0x8 align with margins. A nonzero value makes
        /// SaveRecords write that record.
        /// </summary>
        short _headerFooterFlags;
        /// <summary>
        /// Section strings stored only in the HeaderFooter record, separate from _header and
        /// _footer.
        /// </summary>
        string _headerLeft;
        string _headerCenter;
        string _footerLeft;
        string _footerCenter;
        /// <summary>
        /// One picture per header or footer section; a set picture makes RefreshSectionText add
        /// &amp;G to that section.
        /// </summary>
        PictureShape _headerLeftPicture;
        PictureShape _headerCenterPicture;
        PictureShape _headerRightPicture;
        PictureShape _footerLeftPicture;
        PictureShape _footerCenterPicture;
        PictureShape _footerRightPicture;
        #endregion 
        
        #region Implemented Interfaces

        object System.ICloneable.Clone() { return Copy(); }
        #endregion 

        #region Methods

        /// <summary>
        /// MemberwiseClone gives a shallow copy: strings and PictureShape objects are shared with
        /// the source, while value fields are copied.
        /// </summary>
        public PageSetup Copy()
        {
            return (PageSetup)MemberwiseClone();
        }
        /// <summary>
        /// All six margins start at -1, so nothing is written for them until they are set. 0xCC1
        /// has bits 0x40 and 0x80 set, so PrintGridlines and PrintHeadings start true and Dirty
        /// starts false.
        /// </summary>
        public PageSetup()
        {
            double v;
            SetRightMargin(v = -1);
            SetLeftMargin(v);
            SetBottomMargin(v);
            SetTopMargin(v);
            SetFooterMargin(v);
            SetHeaderMargin(v);
            _options = (uint)PageSetupOptions.AutomaticSizeFlag;
            SetFlags();
            _sheetOptions = 0xCC1;
        }
        /// <summary>
        /// Resets the Setup values to defaults: option AutomaticSizeFlag, scale 100, paper kind 9,
        /// one copy, no header/footer flags and 600 by 600 resolution. LoadRecord also runs it when
        /// a loaded Setup record has DirtyFlag set, which overwrites the values just read.
        /// </summary>
        void SetFlags()
        {
            SetFlag(PageSetupOptions.AutomaticSizeFlag, true);
            _scale = 100;
            _paperKind = 9;
            _copies = 1;
            _headerFooterFlags = 0;
            _horizontalResolution = 600;
            _verticalResolution = 600;
        }
        #endregion Methods

        #region Properties

        public string Header()
        {
            return _header == null ? string.Empty : _header;
        }
        public void SetHeader(string value)
        {
            _header = value;
        }
        public string Footer()
        {
            return _footer == null ? string.Empty : _footer;
        }
        public void SetFooter(string value)
        {
            _footer = value;
        }
        public bool CenterHorizontally()
        {
            return _centerHorizontally;
        }
        public void SetCenterHorizontally(bool value)
        {
            _centerHorizontally = value;
        }
        public bool CenterVertically()
        {
            return _centerVertically;
        }
        public void SetCenterVertically(bool value)
        {
            _centerVertically = value;
        }
        public double LeftMargin()
        {
            return _leftMargin;
        }
        public void SetLeftMargin(double value)
        {
            _leftMargin = value;
        }
        public double RightMargin()
        {
            return _rightMargin;
        }
        public void SetRightMargin(double value)
        {
            _rightMargin = value;
        }
        public double TopMargin()
        {
            return _topMargin;
        }
        public void SetTopMargin(double value)
        {
            _topMargin = value;
        }
        public double BottomMargin()
        {
            return _bottomMargin;
        }
        public void SetBottomMargin(double value)
        {
            _bottomMargin = value;
        }
        public double HeaderMargin()
        {
            return _headerMargin;
        }
        public void SetHeaderMargin(double value)
        {
            _headerMargin = value;
        }
        public double FooterMargin()
        {
            return _footerMargin;
        }
        public void SetFooterMargin(double value)
        {
            _footerMargin = value;
        }
        public bool Draft()
        {
            return _draft;
        }
        public void SetDraft(bool value)
        {
            _draft = value;
        }
        public bool BlackAndWhite()
        {
            return _blackAndWhite;
        }
        public void SetBlackAndWhite(bool value)
        {
            _blackAndWhite = value;
        }
        public System.Drawing.Printing.PaperKind PaperKind()
        {
            return (System.Drawing.Printing.PaperKind)_paperKind;
        }
        public void SetPaperKind(System.Drawing.Printing.PaperKind value)
        {
            _paperKind = (short)value;
        }
        /// <summary>
        /// Applies a floor of 10, so a stored 0 or 5 reads as 10.
        /// </summary>
        public int Scale()
        {
            return (_scale >= 10) ? (int)_scale : 10;
        }
        /// <summary>
        /// Changing the value clears the WsBool dirty bit; setting the same value does nothing.
        /// </summary>
        public void SetScale(int value)
        {
            if (_scale != (short)value)
            {
                _scale = (short)value;
                SetDirty(false);
            }
        }
        /// <summary>
        /// Reads bit 0x100 of _sheetOptions; SetFitToWidth and SetFitToHeight set it, and SetScale
        /// clears it.
        /// </summary>
        public bool Dirty()
        {
            return (_sheetOptions & 0x0100) != 0;
        }
        public void SetDirty(bool value)
        {
            _sheetOptions = value ? (short)(_sheetOptions | 0x0100) : (short)(_sheetOptions & ~0x0100);
        }

        /// <summary>
        /// Sets the given part bit when either the left or centre string is non-empty and clears it
        /// when both are null or empty. Callers pass the new value together with the other
        /// section's current value, so this runs before the field is assigned.
        /// </summary>
        void SetFlag(string left, string right, HeaderFooterPart part)
        {
            if (string.IsNullOrEmpty(left) && string.IsNullOrEmpty(right))
                _headerFooterFlags &= (short)~(int)part;
            else
                _headerFooterFlags |= (short)part;
        }

        public string HeaderLeft()
        {
            return (_headerLeft == null) ? string.Empty : _headerLeft;
        }
        public void SetHeaderLeft(string value)
        {
            SetFlag(value, _headerCenter, HeaderFooterPart.HeaderText);
            _headerLeft = value;
        }
        public string HeaderCenter()
        {
            return (_headerCenter == null) ? string.Empty : _headerCenter;
        }
        public void SetHeaderCenter(string value)
        {
            SetFlag(_headerLeft, value, HeaderFooterPart.HeaderText);
            _headerCenter = value;
        }
        public string FooterLeft()
        {
            return (_footerLeft == null) ? string.Empty : _footerLeft;
        }
        public void SetFooterLeft(string value)
        {
            SetFlag(value, _footerCenter, HeaderFooterPart.FooterText);
            _footerLeft = value;
        }
        public string FooterCenter()
        {
            return (_footerCenter == null) ? string.Empty : _footerCenter;
        }
        public void SetFooterCenter(string value)
        {
            SetFlag(_footerLeft, value, HeaderFooterPart.FooterText);
            _footerCenter = value;
        }
        public bool ScaleWithDocument()
        {
            return ((_headerFooterFlags & 0x4) != 0);
        }
        public void SetScaleWithDocument(bool value)
        {
            _headerFooterFlags = value ? (short)(_headerFooterFlags | 0x4) : (short)(_headerFooterFlags & ~0x4);
        }
        public bool AlignWithMargins()
        {
            return ((_headerFooterFlags & 0x8) != 0);
        }
        public void SetAlignWithMargins(bool value)
        {
            _headerFooterFlags = value ? (short)(_headerFooterFlags | 0x8) : (short)(_headerFooterFlags & ~0x8);
        }
        internal bool PrintGridlines()
        {
            return ((_sheetOptions & 0x40) != 0);
        }
        internal void SetPrintGridlines(bool value)
        {
            _sheetOptions = value ? (short)(_sheetOptions | 0x40) : (short)(_sheetOptions & ~0x40);
        }
        internal bool PrintHeadings()
        {
            return ((_sheetOptions & 0x80) != 0);
        }
        internal void SetPrintHeadings(bool value)
        {
            _sheetOptions = value ? (short)(_sheetOptions | 0x80) : (short)(_sheetOptions & ~0x80);
        }
        /// <summary>
        /// A stored value of 0 or below reads as 1, and that is also what SaveRecords writes.
        /// </summary>
        public int FirstPageNumber()
        {
            return ((_firstPageNumber <= 0) ? 1 : _firstPageNumber);
        }
        /// <summary>
        /// A value below 1 only clears HasFirstPageNumber and leaves the stored number unchanged;
        /// otherwise the number is stored and the flag is set.
        /// </summary>
        public void SetFirstPageNumber(int value)
        {
            if (value < 1)
            {
                SetFlag(PageSetupOptions.HasFirstPageNumber, false);
                return;
            }
            _firstPageNumber = (short)value;
            SetFlag(PageSetupOptions.HasFirstPageNumber, true);
        }
        public int FitToWidth()
        {
            return ((_fitToWidth < 0) ? 0 : _fitToWidth);
        }
        /// <summary>
        /// Negative input is clamped to 0, and a real change sets the WsBool dirty bit.
        /// </summary>
        public void SetFitToWidth(int value)
        {
            if (value < 0)
                value = 0;
            if (_fitToWidth != (short)value)
            {
                _fitToWidth = (short)value;
                SetDirty(true);
            }
        }
        public int FitToHeight()
        {
            return ((_fitToHeight < 0) ? 0 : _fitToHeight);
        }
        public void SetFitToHeight(int value)
        {
            if (value < 0)
                value = 0;
            if (_fitToHeight != (short)value)
            {
                _fitToHeight = (short)value;
                SetDirty(true);
            }
        }
        /// <summary>
        /// A stored 0, which SetCopies stores for negative input, reads as 1.
        /// </summary>
        public int Copies()
        {
            return (_copies <= 0) ? 1 : _copies;
        }
        public void SetCopies(int value)
        {
            if (value < 0)
                value = 0;
            _copies = (short)value;
        }
        public bool Landscape()
        {
            return GetFlag(PageSetupOptions.Landscape);
        }
        public void SetLandscape(bool value)
        {
            SetFlag(PageSetupOptions.Landscape, value);
        }
        /// <summary>
        /// True only when both CustomSize and AutomaticSizeFlag are clear, so the flag bit holds
        /// the inverse. SetAutomaticSize(true) clears AutomaticSizeFlag, and a new instance, which
        /// has that bit set, reads false.
        /// </summary>
        public bool AutomaticSize()
        {
            return (!GetFlag(PageSetupOptions.CustomSize) && !GetFlag(PageSetupOptions.AutomaticSizeFlag));
        }
        /// <summary>
        /// Always clears CustomSize as well.
        /// </summary>
        public void SetAutomaticSize(bool value)
        {
            SetFlag(PageSetupOptions.AutomaticSizeFlag, !value);
            SetFlag(PageSetupOptions.CustomSize, false);
        }
        public bool DraftQuality()
        {
            return GetFlag(PageSetupOptions.DraftQualityFlag);
        }
        public void SetDraftQuality(bool value)
        {
            SetFlag(PageSetupOptions.DraftQualityFlag, value);
        }
        /// <summary>
        /// BlackAndWhiteModeFlag shares bit 0x10 with Monochrome, so either name reads and writes
        /// the same bit.
        /// </summary>
        public bool BlackAndWhiteMode()
        {
            return GetFlag(PageSetupOptions.BlackAndWhiteModeFlag);
        }
        public void SetBlackAndWhiteMode(bool value)
        {
            SetFlag(PageSetupOptions.BlackAndWhiteModeFlag, value);
        }
        /// <summary>
        /// Pictures are returned as object; the setters accept either a PictureShape or a
        /// System.Drawing.Image.
        /// </summary>
        public object HeaderLeftPicture()
        {
            return _headerLeftPicture;
        }
        public void SetHeaderLeftPicture(object value)
        {
            CopyImage(value, ref _headerLeftPicture);
        }
        public object HeaderCenterPicture()
        {
            return _headerCenterPicture;
        }
        public void SetHeaderCenterPicture(object value)
        {
            CopyImage(value, ref _headerCenterPicture);
        }
        public object HeaderRightPicture()
        {
            return _headerRightPicture;
        }
        public void SetHeaderRightPicture(object value)
        {
            CopyImage(value, ref _headerRightPicture);
        }
        public object FooterLeftPicture()
        {
            return _footerLeftPicture;
        }
        public void SetFooterLeftPicture(object value)
        {
            CopyImage(value, ref _footerLeftPicture);
        }
        public object FooterCenterPicture()
        {
            return _footerCenterPicture;
        }
        public void SetFooterCenterPicture(object value)
        {
            CopyImage(value, ref _footerCenterPicture);
        }
        public object FooterRightPicture()
        {
            return _footerRightPicture;
        }
        public void SetFooterRightPicture(object value)
        {
            CopyImage(value, ref _footerRightPicture);
        }
        #endregion Properties

        #region Other Members

        /// <summary>
        /// Null clears the slot, a PictureShape is stored as the same instance, an Image is wrapped
        /// in a new PictureShape, and anything else throws ArgumentException. Every accepted case
        /// then rebuilds the section text; RefreshSectionText only adds &amp;G codes and does not
        /// remove them when a picture is cleared.
        /// </summary>
        void CopyImage(object val, ref PictureShape aPic)
        {
            if (val == null)
            {
                aPic = null;
                RefreshSectionText();
                return;
            }

            var v = val as PictureShape;
            if (v != null)
            {
                aPic = v;
                RefreshSectionText();
                return;
            }

            var i = val as System.Drawing.Image;
            if (i != null)
            {
                aPic = new PictureShape(i);
                RefreshSectionText();
                return;
            }

            throw new ArgumentException("Header/FooterPicture value must be Image or XLPictureShape.");
        }
        /// <summary>
        /// Applies one record chosen by reader.Type(), and record types not listed are ignored.
        /// Each case reads the record's fields in their stored order, which matches the order
        /// SaveRecords writes them.
        /// </summary>
        internal void LoadRecord(BiffReader reader)
        {
            RecordType recordType = reader.Type();
            switch (recordType)
            {
                case RecordType.Header:
                    _header = reader.ReadString();
                    return;
                case RecordType.Footer:
                    _footer = reader.ReadString();
                    return;
                case RecordType.LeftMargin:
                    _leftMargin = reader.ReadDouble();
                    return;
                case RecordType.RightMargin:
                    _rightMargin = reader.ReadDouble();
                    return;
                case RecordType.TopMargin:
                    _topMargin = reader.ReadDouble();
                    return;
                case RecordType.BottomMargin:
                    _bottomMargin = reader.ReadDouble();
                    return;
                case RecordType.PrintHeaders:
                    _draft = (reader.ReadInt16() != 0);
                    return;
                case RecordType.PrintGridlines:
                    _blackAndWhite = (reader.ReadInt16() != 0);
                    return;
                case RecordType.HCenter:
                    _centerHorizontally = (reader.ReadInt16() != 0);
                    return;
                case RecordType.VCenter:
                    _centerVertically = (reader.ReadInt16() != 0);
                    return;
                case RecordType.WsBool:
                    _sheetOptions = reader.ReadInt16();
                    return;
                // Reads the Setup fields in record order. If the loaded option word has DirtyFlag
                // set, SetFlags replaces the printer values just read with defaults and also
                // zeroes _headerFooterFlags.
                case RecordType.Setup:
                    {
                        _paperKind = reader.ReadInt16();
                        _scale = reader.ReadInt16();
                        _firstPageNumber = reader.ReadInt16();
                        _fitToWidth = reader.ReadInt16();
                        _fitToHeight = reader.ReadInt16();
                        _options = reader.ReadUInt16();
                        _horizontalResolution = reader.ReadInt16();
                        _verticalResolution = reader.ReadInt16();
                        _headerMargin = reader.ReadDouble();
                        _footerMargin = reader.ReadDouble();
                        _copies = reader.ReadInt16();
                        if (GetFlag(PageSetupOptions.DirtyFlag))
                            SetFlags();
                        break;
                    }
                // Skips two shorts, two ints and a 16-byte GUID, then reads the flags and four
                // string lengths. A string follows only for a positive length, in the order header
                // left, header centre, footer left, footer centre. Going through the setters sets
                // the HeaderText or FooterText bit again for each non-empty string.
                case RecordType.HeaderFooter:
                    {
                        reader.ReadInt16();
                        reader.ReadInt16();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        new Guid(reader.ReadBytes(16));
                        _headerFooterFlags = reader.ReadInt16();
                        short nLen = reader.ReadInt16();
                        short nLen2 = reader.ReadInt16();
                        short nLen3 = reader.ReadInt16();
                        short nLen4 = reader.ReadInt16();
                        if (nLen > 0)
                            this.SetHeaderLeft(reader.ReadString());
                        if (nLen2 > 0)
                            this.SetHeaderCenter(reader.ReadString());
                        if (nLen3 > 0)
                            this.SetFooterLeft(reader.ReadString());
                        if (nLen4 > 0)
                            this.SetFooterCenter(reader.ReadString());
                        break;
                    }
            }
        }
        /// <summary>
        /// Always writes WsBool first. Header, Footer, HCenter, VCenter and the four margins follow
        /// only when set (non-empty, true or not negative), then Setup always, and HeaderFooter
        /// only when its flags are nonzero. RefreshSectionText runs first so the written strings
        /// carry &amp;G codes for assigned pictures.
        /// </summary>
        internal void SaveRecords(BiffWriter writer)
        {
            RefreshSectionText();
            writer.BeginRecord(RecordType.WsBool);
            writer.WriteInt16(_sheetOptions);
            writer.EndRecord();
            if (this.Header() != null && this.Header().Length > 0)
            {
                writer.BeginRecord(RecordType.Header);
                writer.WriteString(this.Header());
                writer.EndRecord();
            }
            if (this.Footer() != null && this.Footer().Length > 0)
            {
                writer.BeginRecord(RecordType.Footer);
                writer.WriteString(this.Footer());
                writer.EndRecord();
            }
            if (this.CenterHorizontally())
            {
                writer.BeginRecord(RecordType.HCenter);
                writer.WriteInt16((short)1);
                writer.EndRecord();
            }
            if (this.CenterVertically())
            {
                writer.BeginRecord(RecordType.VCenter);
                writer.WriteInt16((short)1);
                writer.EndRecord();
            }
            if (this.LeftMargin() >= 0.0)
            {
                writer.BeginRecord(RecordType.LeftMargin);
                writer.WriteDouble(this.LeftMargin());
                writer.EndRecord();
            }
            if (this.RightMargin() >= 0.0)
            {
                writer.BeginRecord(RecordType.RightMargin);
                writer.WriteDouble(this.RightMargin());
                writer.EndRecord();
            }
            if (this.TopMargin() >= 0.0)
            {
                writer.BeginRecord(RecordType.TopMargin);
                writer.WriteDouble(this.TopMargin());
                writer.EndRecord();
            }
            if (this.BottomMargin() >= 0.0)
            {
                writer.BeginRecord(RecordType.BottomMargin);
                writer.WriteDouble(this.BottomMargin());
                writer.EndRecord();
            }
            // A missing header margin falls back to half the top margin, then to 0.5. Example: a
            // top margin of 0.8 gives 0.4, while an unset top margin of -1 halves to -0.5, so 0.5
            // is used. The footer margin follows the same steps from the bottom margin.
            double num = this.HeaderMargin();
            if (num < 0.0)
            {
                num = this.TopMargin() / 2.0;
            }
            if (num < 0.0)
            {
                num = 0.5;
            }
            double num2 = this.FooterMargin();
            if (num2 < 0.0)
            {
                num2 = this.BottomMargin() / 2.0;
            }
            if (num2 < 0.0)
            {
                num2 = 0.5;
            }
            // DirtyFlag is cleared before the option word is written, so reading the saved Setup
            // record back does not trigger the defaults reset in LoadRecord.
            this.SetFlag(PageSetupOptions.DirtyFlag, false);
            writer.BeginRecord(RecordType.Setup);
            // Written through the getters, so scale is at least 10, first page number and copies
            // at least 1, and the fit values at least 0.
            writer.WriteInt16((short)this.PaperKind());
            writer.WriteInt16((short)this.Scale());
            writer.WriteInt16((short)this.FirstPageNumber());
            writer.WriteInt16((short)this.FitToWidth());
            writer.WriteInt16((short)this.FitToHeight());
            writer.WriteInt16((short)this._options);
            writer.WriteInt16(this._horizontalResolution);
            writer.WriteInt16(this._verticalResolution);
            writer.WriteDouble(num);
            writer.WriteDouble(num2);
            writer.WriteInt16((short)this.Copies());
            writer.EndRecord();
            // The fields before the flags mirror the ones LoadRecord skips, with an empty GUID.
            // Lengths are written for all four strings, and a string follows only when its length
            // is positive, matching the reader.
            if (this._headerFooterFlags != 0)
            {
                Guid empty = Guid.Empty;
                writer.BeginRecord(RecordType.HeaderFooter);
                writer.WriteInt16((short)2204);
                writer.WriteInt16((short)0);
                writer.WriteInt32(0);
                writer.WriteInt32(0);
                writer.WriteBytes(empty.ToByteArray());
                writer.WriteInt16(this._headerFooterFlags);
                writer.WriteInt16((short)this.HeaderLeft().Length);
                writer.WriteInt16((short)this.HeaderCenter().Length);
                writer.WriteInt16((short)this.FooterLeft().Length);
                writer.WriteInt16((short)this.FooterCenter().Length);
                if (this.HeaderLeft().Length > 0)
                {
                    writer.WriteString(this.HeaderLeft());
                }
                if (this.HeaderCenter().Length > 0)
                {
                    writer.WriteString(this.HeaderCenter());
                }
                if (this.FooterLeft().Length > 0)
                {
                    writer.WriteString(this.FooterLeft());
                }
                if (this.FooterCenter().Length > 0)
                {
                    writer.WriteString(this.FooterCenter());
                }
                writer.EndRecord();
            }
        }
        bool GetFlag(PageSetupOptions flag)
        {
            return (_options & (uint)flag) != 0;
        }
        void SetFlag(PageSetupOptions flag, bool set)
        {
            if (set)
            {
                _options |= (uint)flag;
                return;
            }
            _options &= ~(uint)flag;
        }
        /// <summary>
        /// Counts the six slots holding a PictureShape whose GetPicture() is non-null; a slot
        /// holding an empty shape is not counted.
        /// </summary>
        internal int CountPictures()
        {
            int c = 0;
            if ((HeaderLeftPicture() as PictureShape) != null && ((PictureShape)HeaderLeftPicture()).GetPicture() != null)
                c++;
            if ((HeaderCenterPicture() as PictureShape) != null && ((PictureShape)HeaderCenterPicture()).GetPicture() != null)
                c++;
            if ((HeaderRightPicture() as PictureShape) != null && ((PictureShape)HeaderRightPicture()).GetPicture() != null)
                c++;
            if ((FooterLeftPicture() as PictureShape) != null && ((PictureShape)FooterLeftPicture()).GetPicture() != null)
                c++;
            if ((FooterCenterPicture() as PictureShape) != null && ((PictureShape)FooterCenterPicture()).GetPicture() != null)
                c++;
            if ((FooterRightPicture() as PictureShape) != null && ((PictureShape)FooterRightPicture()).GetPicture() != null)
                c++;
            return c;
        }
        /// <summary>
        /// Routes a picture by its Title(): LH, CH and RH go to header left, centre and right, and
        /// LF, CF and RF to the footer slots. Returns false for null or any other title, leaving
        /// all slots unchanged.
        /// </summary>
        internal bool AssignPictureSection(PictureShape pictureShape)
        {
            if (pictureShape == null)
                return false;
            bool ret = false;
            switch (pictureShape.Title())
            {
                case "LH":
                    this.SetHeaderLeftPicture(pictureShape);
                    ret = true;
                    break;
                case "CH":
                    this.SetHeaderCenterPicture(pictureShape);
                    ret = true;
                    break;
                case "RH":
                    this.SetHeaderRightPicture(pictureShape);
                    ret = true;
                    break;
                case "LF":
                    this.SetFooterLeftPicture(pictureShape);
                    ret = true;
                    break;
                case "CF":
                    this.SetFooterCenterPicture(pictureShape);
                    ret = true;
                    break;
                case "RF":
                    this.SetFooterRightPicture(pictureShape);
                    ret = true;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// Rebuilds Header with the header pictures and Footer with the footer pictures by
        /// splitting and reassembling, which also reorders sections to left, centre, right. The
        /// section strings go through the same step only when non-empty: HeaderLeft and FooterLeft
        /// via CheckFormat, and the centre strings via CheckFormat2. Each setter also refreshes the
        /// HeaderText or FooterText bit.
        /// </summary>
        internal void RefreshSectionText()
        {
            SetHeader(CheckFormat(Header()));
            SetFooter(CheckFormat2(Footer()));
            if (HeaderLeft().Length > 0)
            {
                SetHeaderLeft(CheckFormat(HeaderLeft()));
            }
            if (HeaderCenter().Length > 0)
            {
                SetHeaderCenter(CheckFormat2(HeaderCenter()));
            }
            if (FooterLeft().Length > 0)
            {
                SetFooterLeft(CheckFormat(FooterLeft()));
            }
            if (FooterCenter().Length > 0)
            {
                SetFooterCenter(CheckFormat2(FooterCenter()));
            }
        }
        /// <summary>
        /// Splits s into sections, adds &amp;G to each section whose header picture (left, centre
        /// or right) is set and that lacks it, then joins them again. Example: "Title" with only a
        /// left header picture becomes "&amp;L&amp;G&amp;CTitle".
        /// </summary>
        string CheckFormat(string s)
        {
            List<string> lhs, chs, rhs;
            GetSectionText(s, out lhs, out chs, out rhs);
            CheckText(_headerLeftPicture, lhs);
            CheckText(_headerCenterPicture, chs);
            CheckText(_headerRightPicture, rhs);

            return GetSectionString(lhs, chs, rhs);
        }
        /// <summary>
        /// Same as CheckFormat, but uses the three footer pictures.
        /// </summary>
        string CheckFormat2(string s)
        {
            List<string> lfs, cfs, rfs;
            GetSectionText(s, out lfs, out cfs, out rfs);
            CheckText(_footerLeftPicture, lfs);
            CheckText(_footerCenterPicture, cfs);
            CheckText(_footerRightPicture, rfs);

            return GetSectionString(lfs, cfs, rfs);
        }
        /// <summary>
        /// Adds &amp;G only when the list has no item exactly equal to "&amp;G"; an item such as
        /// "&amp;Gx" does not count.
        /// </summary>
        static void CheckText(PictureShape pic, List<string> ins)
        {
            if (pic != null && pic.GetPicture() != null && ins.Contains("&G") == false)
                ins.Add("&G");
        }
        /// <summary>
        /// Splits on '&amp;', puts the '&amp;' back on every piece after the first, then assigns
        /// the pieces to lists. &amp;L, &amp;C and &amp;R switch the target list and are dropped;
        /// other pieces go to the current list, or to the centre list when no code has been seen
        /// yet. Empty pieces, such as those from a leading '&amp;' or from '&amp;&amp;', are
        /// skipped. Example: "&amp;LPage &amp;P&amp;RDate" gives l = ["Page ", "&amp;P"] and r =
        /// ["Date"].
        /// </summary>
        static void GetSectionText(string s, out List<string> l, out List<string> c, out List<string> r)
        {
            l = new List<string>();
            c = new List<string>();
            r = new List<string>();

            if (s == null || s.Length == 0)
                return;

            List<string> ins = null;

            string[] sections = s.Split('&');

            // Text without any '&' goes whole into the centre section.
            if (sections.Length == 1)
            {
                c.Add(sections[0]);
                return;
            }

            for (int i = 0; i < sections.Length; i++)
            {
                if (sections[i].Length == 0)
                    continue;

                var t = (i > 0) ? '&' + sections[i] : sections[i];

                if (t.StartsWith("&L"))
                {
                    t = t.Substring(2);
                    ins = l;
                }
                else if (t.StartsWith("&C"))
                {
                    t = t.Substring(2);
                    ins = c;
                }
                else if (t.StartsWith("&R"))
                {
                    t = t.Substring(2);
                    ins = r;
                }
                else if (t.Length > 0 && ins == null)
                {
                    ins = c;
                }

                if (ins != null && t.Length > 0)
                    ins.Add(t);
            }
        }
        /// <summary>
        /// Writes &amp;L, &amp;C and &amp;R, each only before a non-empty list and always in that
        /// order, so an empty section leaves no code.
        /// </summary>
        static string GetSectionString(List<string> l, List<string> c, List<string> r)
        {
            var sb = new StringBuilder();

            if (l != null && l.Count > 0)
            {
                sb.Append("&L");
                foreach (var s in l)
                    sb.Append(s);
            }

            if (c != null && c.Count > 0)
            {
                sb.Append("&C");
                foreach (var s in c)
                    sb.Append(s);
            }

            if (r != null && r.Count > 0)
            {
                sb.Append("&R");
                foreach (var s in r)
                    sb.Append(s);
            }

            return sb.ToString();
        }
        #endregion Other Members 
        [Flags]
        enum PrintOptions
        {
            Option1 = 1,
            Option2 = 0x0010,
            Option3 = 0x0020,
            Option4 = 0x0040,
            Option5 = 0x0080,
            Option6 = 0x0100,
            Option7 = 0x0200,
            Option8 = 0x0400,
            Option9 = 0x0800,
            Option10 = 0x4000,
            Option11 = 0x8000
        }
        /// <summary>
        /// Bits of the Setup record option word held in _options.
        /// </summary>
        [Flags]
        enum PageSetupOptions
        {
            Landscape = 0x1,
            AutomaticSizeFlag = 0x2,
            DirtyFlag = 0x4,
            DraftQualityFlag = 0x8,
            BlackAndWhiteModeFlag = 0x10,
            Monochrome = 0x10,
            CustomSize = 0x40,
            HasFirstPageNumber = 0x80
        }
        /// <summary>
        /// Bits of _headerFooterFlags; the section text setters keep HeaderText and FooterText up
        /// to date.
        /// </summary>
        [Flags]
        enum HeaderFooterPart
        {
            HeaderText = 1,
            FooterText = 0x2,
            HeaderPicture = 0x4,
            FooterPicture = 0x8
        }
    }
}
