/*
 * Holds a worksheet's page-setup and print options; Load reads them one BIFF record at a time, and
 * Save writes them back as a group of records. Most orientation and page-number choices are bits
 * in _options, reached through PageFlags with GetFlags and SetFlags, while the zoom-override bit
 * lives in the WsBool word _unknown. Six header and footer picture slots are tied to the header
 * and footer text. Setting a slot, or saving, runs RebuildHeaderFooter, which parses each text
 * into left, center and right sections and adds an "&G" code to any section whose slot holds an
 * image. Negative margins mean unset and are left out on save.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Text;

namespace C1.ZenraFen
{
    internal class PageSetup
    {
        private string _header;
        private string _footer;
        private bool _horizontalCenter;
        private bool _verticalCenter;
        private double _leftMargin;
        private double _rightMargin;
        private double _topMargin;
        private double _bottomMargin;
        private bool _printGridlines;
        private bool _draft;
        private short _paperSize;
        private short _scale;
        private short _pageStart;
        private short _fitWidth;
        private short _fitHeight;
        /// <summary>
        /// Bit set of PageFlags values, written as the options word of the Setup record.
        /// </summary>
        private uint _options;
        private short _horizResolution;
        private short _vertResolution;
        private double _header_margin;
        private double _footer_margin;
        private short _num_copies;
        /// <summary>
        /// Word written as the WsBool record; bit 0x100 is read and written as IsZoomOverridden.
        /// </summary>
        private short _unknown;
        private PictureShape _leftHeaderPicture;
        private PictureShape _centerHeaderPicture;
        private PictureShape _rightHeaderPicture;
        private PictureShape _leftFooterPicture;
        private PictureShape _centerFooterPicture;
        private PictureShape _rightFooterPicture;


        public PageSetup()
        {
            double dbl;
            // -1 marks every margin as unset, so Save writes no record for it and derives the
            // header and footer margins instead.
            HeaderMargin = dbl = -1;
            FooterMargin = dbl;
            TopMargin = dbl = -1;
            BottomMargin = dbl;
            LeftMargin = dbl = -1;
            RightMargin = dbl;
            _scale = 100;
            // Scale 100, paper kind 1 (PaperKind.Letter), and _options 2, which sets only the
            // Landscape bit, so IsPortrait starts false.
            _paperSize = 1;
            _options = 2;
            // Bit 0x100 of this starting value is clear, so the zoom starts not overridden.
            _unknown = unchecked((short)0x0401);
        }

        public string HeaderText
        {
            // Null text reads as empty, so Save and RebuildHeaderFooter never see null here.
            get { return _header == null ? string.Empty : _header; }
            set { _header = value; }
        }

        public string FooterText
        {
            get { return _footer == null ? string.Empty : _footer; }
            set { _footer = value; }
        }

        public bool HorizontalCenter
        {
            get { return _horizontalCenter; }
            set { _horizontalCenter = value; }
        }

        public bool VerticalCenter
        {
            get { return _verticalCenter; }
            set { _verticalCenter = value; }
        }

        public double LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        public double RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        public double TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        public double BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        public double HeaderMargin
        {
            get { return _header_margin; }
            set { _header_margin = value; }
        }

        public double FooterMargin
        {
            get { return _footer_margin; }
            set { _footer_margin = value; }
        }

        public bool PrintGridlines
        {
            get { return _printGridlines; }
            set { _printGridlines = value; }
        }

        public bool Draft
        {
            get { return _draft; }
            set { _draft = value; }
        }

        public PaperKind PaperSize
        {
            get { return (PaperKind)_paperSize; }
            set { _paperSize = (short)value; }
        }

        public int Zoom
        {
            // Stored scales below 10, including a 0 from a loaded record, read as 10; Save writes
            // this clamped value.
            get { return (_scale < 10) ? 10 : _scale; }
            set
            {
                _scale = (short)value;
                // An explicit zoom turns fit-to-page off, while FitToWidth and FitToHeight turn it
                // back on.
                this.IsZoomOverridden = false;
            }
        }

        public bool IsZoomOverridden
        {
            get { return (_unknown & 0x100) != 0; }
            set
            { 
                _unknown = value ? (short)(_unknown | 0x100) : (short)(_unknown & ~0x100); 
            }
        }

        public int FirstPageNumber
        {
            // A start number of 0 or below reads as 1.
            get { return (_pageStart <= 0) ? 1 : _pageStart; }
            set
            {
                // A value below 1 only clears UseFirstPageNumber and keeps the stored start
                // number.
                if (value < 1)
                {
                    this.SetFlags(PageFlags.UseFirstPageNumber, false);
                    return;
                }
                this._pageStart = (short)value;
                this.SetFlags(PageFlags.UseFirstPageNumber, true);
            }
        }

        public int FitToWidth
        {
            get { return (_fitWidth < 0) ? 0 : _fitWidth; }
            set
            {
                // A negative value is stored as 0, and any assignment, even 0, sets
                // IsZoomOverridden.
                if (value < 0)
                {
                    value = 0;
                }
                this._fitWidth = (short)value;
                this.IsZoomOverridden = true;
            }
        }

        public int FitToHeight
        {
            get { return (_fitHeight < 0) ? 0 : _fitHeight; }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                this._fitHeight = (short)value;
                this.IsZoomOverridden = true;
            }
        }

        public int Copies
        {
            // Zero or negative copies read as 1, so a stored 0 is saved as 1.
            get { return ((_num_copies <= 0) ? 1 : _num_copies); }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                this._num_copies = (short)value;
            }
        }

        public bool IsLeftToRight
        {
            get { return this.GetFlags(PageFlags.LeftToRight); }
            set
            {
                this.SetFlags(PageFlags.LeftToRight, value);
            }
        }

        public bool IsPortrait
        {
            // True only when neither DefaultOrientation nor Landscape is set; the setter clears
            // DefaultOrientation so that the Landscape bit alone decides.
            get { return !GetFlags(PageFlags.DefaultOrientation) && !GetFlags(PageFlags.Landscape); }
            set
            {
                this.SetFlags(PageFlags.Landscape, !value);
                this.SetFlags(PageFlags.DefaultOrientation, false);
            }
        }

        public bool BlackAndWhite
        {
            get { return this.GetFlags(PageFlags.BlackAndWhite); }
            set
            {
                this.SetFlags(PageFlags.BlackAndWhite, value);
            }
        }

        public bool IsDraft
        {
            get { return this.GetFlags(PageFlags.Draft); }
            set
            {
                this.SetFlags(PageFlags.Draft, value);
            }
        }

        public object LeftHeaderPicture
        {
            get { return this._leftHeaderPicture; }
            set
            {
                this.SetObject(value, ref this._leftHeaderPicture);
            }
        }

        public object CenterHeaderPicture
        {
            get { return this._centerHeaderPicture; }
            set
            {
                this.SetObject(value, ref this._centerHeaderPicture);
            }
        }

        public object RightHeaderPicture
        {
            get { return this._rightHeaderPicture; }
            set
            {
                this.SetObject(value, ref this._rightHeaderPicture);
            }
        }

        public object LeftFooterPicture
        {
            get { return this._leftFooterPicture; }
            set
            {
                this.SetObject(value, ref this._leftFooterPicture);
            }
        }

        public object CenterFooterPicture
        {
            get { return this._centerFooterPicture; }
            set
            {
                this.SetObject(value, ref this._centerFooterPicture);
            }
        }

        public object RightFooterPicture
        {
            get { return this._rightFooterPicture; }
            set
            {
                this.SetObject(value, ref this._rightFooterPicture);
            }
        }

        /// <summary>
        /// Accepts null, a PictureShape kept as given, or an Image wrapped in a new PictureShape;
        /// any other type throws ArgumentException before the slot changes. Each accepted value
        /// rebuilds both texts. The rebuild only adds "&amp;G" codes, so clearing a slot leaves any
        /// "&amp;G" already in its section.
        /// </summary>
        private void SetObject(object o, ref PictureShape member)
        {
            if (o == null)
            {
                member = null;
                this.RebuildHeaderFooter();
            }
            else
            {
                PictureShape ps = o as PictureShape;
                if (ps != null)
                {
                    member = ps;
                    this.RebuildHeaderFooter();
                }
                else
                {
                    Image image = o as Image;
                    if (image != null)
                    {
                        member = new PictureShape(image);
                        this.RebuildHeaderFooter();
                    }
                    else
                    {
                        throw new ArgumentException("Header/FooterPicture value must be Image or XLPictureShape.");
                    }
                }
            }
        }

        internal PageSetup Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares the same PictureShape
            // objects with this instance.
            PageSetup r = (PageSetup)this.MemberwiseClone();
            return r;
        }

        internal void Load(RecordReader r)
        {
            // Each call handles one record, and record types not listed here change nothing.
            switch (r.Type)
            {
                case BiffRecordType.Header:
                    this._header = r.GetString();
                    break;
                case BiffRecordType.Footer:
                    this._footer = r.GetString();
                    break;
                case BiffRecordType.HCenter:
                    this._horizontalCenter = r.GetShort() != 0;
                    break;
                case BiffRecordType.VCenter:
                    this._verticalCenter = r.GetShort() != 0;
                    break;
                case BiffRecordType.WsBool:
                    this._unknown = r.GetShort();
                    break;
                case BiffRecordType.LeftMargin:
                    this._leftMargin = r.GetDouble();
                    break;
                case BiffRecordType.RightMargin:
                    this._rightMargin = r.GetDouble();
                    break;
                case BiffRecordType.TopMargin:
                    this._topMargin = r.GetDouble();
                    break;
                case BiffRecordType.BottomMargin:
                    this._bottomMargin = r.GetDouble();
                    break;
                case BiffRecordType.PrintGridlines:
                    this._printGridlines = r.GetShort() != 0;
                    break;
                case BiffRecordType.PrintHeaders:
                    // The PrintHeaders record's value is stored in _draft.
                    this._draft = r.GetShort() != 0;
                    break;
                case BiffRecordType.Setup:
                    // The fields are read in the same order that Save writes them.
                    this._paperSize = r.GetShort();
                    this._scale = r.GetShort();
                    this._pageStart = r.GetShort();
                    this._fitWidth = r.GetShort();
                    this._fitHeight = r.GetShort();
                    this._options = r.GetUShort();
                    this._horizResolution = r.GetShort();
                    this._vertResolution = r.GetShort();
                    this._header_margin = r.GetDouble();
                    this._footer_margin = r.GetDouble();
                    this._num_copies = r.GetShort();
                    break;
            }
        }

        internal void Save(FileWriter f)
        {
            // Runs first so that the header and footer text written below carries "&G" for every
            // slot with an image.
            this.RebuildHeaderFooter();

            f.WriteRecord(BiffRecordType.WsBool);
            // WsBool is written every time, so the zoom-override bit is always saved.
            f.Write(_unknown);
            f.RigorousWrite();

            // Empty header or footer text writes no record.
            if (HeaderText != null && HeaderText.Length > 0)
            {
                f.WriteRecord(BiffRecordType.Header);
                f.WriteString(HeaderText);
                f.RigorousWrite();
            }
            if (FooterText != null && FooterText.Length > 0)
            {
                f.WriteRecord(BiffRecordType.Footer);
                f.WriteString(FooterText);
                f.RigorousWrite();
            }
            // HCenter
            if (HorizontalCenter)
            {
                f.WriteRecord(BiffRecordType.HCenter);
                f.Write((short)1);
                f.RigorousWrite();
            }
            // VCenter
            if (VerticalCenter)
            {
                f.WriteRecord(BiffRecordType.VCenter);
                f.Write((short)1);
                f.RigorousWrite();
            }

            // Margins still at the -1 default are skipped.
            if (this.LeftMargin >= 0)
            {
                f.WriteRecord(BiffRecordType.LeftMargin);
                f.Write(LeftMargin);
                f.RigorousWrite();
            }
            if (RightMargin >= 0)
            {
                f.WriteRecord(BiffRecordType.RightMargin);
                f.Write(RightMargin);
                f.RigorousWrite();
            }
            if (TopMargin >= 0)
            {
                f.WriteRecord(BiffRecordType.TopMargin);
                f.Write(TopMargin);
                f.RigorousWrite();
            }
            if (BottomMargin >= 0)
            {
                f.WriteRecord(BiffRecordType.BottomMargin);
                f.Write(BottomMargin);
                f.RigorousWrite();
            }

            // An unset footer margin falls back to half the bottom margin, and to 0.5 when that is
            // unset too: defaults give -1 / 2 = -0.5, then 0.5, while a bottom margin of 1.0 gives
            // 0.5.
            double footer_margin = FooterMargin;
            if (footer_margin < 0)
            {
                footer_margin = this.BottomMargin / 2;
            }
            if (footer_margin < 0)
            {
                footer_margin = 0.5;
            }

            // The header margin takes the same fallback from the top margin.
            double header_margin = HeaderMargin;
            if (header_margin < 0)
            {
                header_margin = this.TopMargin / 2;
            }
            if (header_margin < 0)
            {
                header_margin = 0.5;
            }


            // The Reserved bit is cleared in _options itself, not just in the written copy, before
            // the options word is written.
            SetFlags(PageFlags.Reserved, false);

            // <setup>
            f.WriteRecord(BiffRecordType.Setup);
            f.Write((short)this.PaperSize);
            // Zoom, FirstPageNumber, FitToWidth, FitToHeight and Copies go through their getters,
            // so their clamped values are saved rather than the raw fields.
            f.Write((short)this.Zoom);
            f.Write((short)this.FirstPageNumber);
            f.Write((short)this.FitToWidth);
            f.Write((short)this.FitToHeight);
            f.Write((short)this._options);
            // Both resolutions are written as 600, whatever Load read.
            f.Write((short)600);
            f.Write((short)600);
            f.Write(header_margin);
            f.Write(footer_margin);
            f.Write((short)this.Copies);
            f.RigorousWrite();
            // </setup>
        }

        private bool GetFlags(PageFlags mask)
        {
            return ((_options & (uint)mask) != 0);
        }

        /// <summary>
        /// Sets or clears only the mask bits in _options and leaves the other bits as they are.
        /// </summary>
        private void SetFlags(PageFlags mask, bool state)
        {
            if (state)
            {
                _options |= (uint)mask;
            }
            else
            {
                _options &= ~(uint)mask;
            }
        }


        internal int CountPictures
        {
            get
            {
                // Counts only slots holding a PictureShape that has an image, so the result lies
                // between 0 and 6.
                int count = 0;
                if ((LeftHeaderPicture is PictureShape) && ((LeftHeaderPicture as PictureShape).GetPictureImage() != null))
                    count++;
                if ((CenterHeaderPicture is PictureShape) && ((CenterHeaderPicture as PictureShape).GetPictureImage() != null))
                    count++;
                if ((RightHeaderPicture is PictureShape) && ((RightHeaderPicture as PictureShape).GetPictureImage() != null))
                    count++;
                if ((LeftFooterPicture is PictureShape) && ((LeftFooterPicture as PictureShape).GetPictureImage() != null))
                    count++;
                if ((CenterFooterPicture is PictureShape) && ((CenterFooterPicture as PictureShape).GetPictureImage() != null))
                    count++;
                if ((RightFooterPicture is PictureShape) && ((RightFooterPicture as PictureShape).GetPictureImage() != null))
                    count++;
                return count;
            }
        }

        internal bool TrySetPicture(PictureShape ps)
        {
            if (ps == null) return false;
            bool ret = false;
            // The shape's title chooses the slot: L, C or R for left, center or right, followed by
            // H or F for header or footer. Any other title leaves the slots unchanged and returns
            // false.
            switch (ps.GetTitle())
            {
                case "LH":
                    this.LeftHeaderPicture = ps;
                    ret = true;
                    break;
                case "CH":
                    this.CenterHeaderPicture = ps;
                    ret = true;
                    break;
                case "RH":
                    this.RightHeaderPicture = ps;
                    ret = true;
                    break;
                case "LF":
                    this.LeftFooterPicture = ps;
                    ret = true;
                    break;
                case "CF":
                    this.CenterFooterPicture = ps;
                    ret = true;
                    break;
                case "RF":
                    this.RightFooterPicture = ps;
                    ret = true;
                    break;
            }
            return ret;
        }

        internal void RebuildHeaderFooter()
        {
            // header
            ArrayList left, center, right;
            // Each text is split into sections, given "&G" where needed and reassembled, so it is
            // also normalized; for example, "Page" becomes "&CPage".
            Parse(this.HeaderText, out left, out center, out right);
            SetPictureText(this._leftHeaderPicture, left);
            SetPictureText(this._centerHeaderPicture, center);
            SetPictureText(this._rightHeaderPicture, right);
            this.HeaderText = GetText(left, center, right);
            // footer
            Parse(this.FooterText, out left, out center, out right);
            SetPictureText(this._leftFooterPicture, left);
            SetPictureText(this._centerFooterPicture, center);
            SetPictureText(this._rightFooterPicture, right);
            this.FooterText = GetText(left, center, right);
        }

        private static void SetPictureText(PictureShape picture, ArrayList sectionStrings)
        {
            // "&G" is added only when the section has no entry equal to "&G", so repeated rebuilds
            // give an image section the code once.
            if (picture != null && picture.GetPictureImage() != null && !sectionStrings.Contains("&G"))
            {
                sectionStrings.Add("&G");
            }
        }

        private static void Parse(string text, out ArrayList left, out ArrayList center, out ArrayList right)
        {
            left = new ArrayList();
            center = new ArrayList();
            right = new ArrayList();

            // Null or empty text leaves all three lists empty.
            if (text == null || text.Length == 0) return;

            ArrayList arr = null;
            string[] parts = text.Split(new char[] { '&' });
            // Text without any '&' goes whole to the center section.
            if (parts.Length == 1)
            {
                center.Add(parts[0]);
                return;
            }
            for (int i = 0; i < parts.Length; i++)
            {
                // An empty piece comes from a leading or trailing '&' or from a doubled one; the
                // leading and trailing ones are dropped.
                if (parts[i].Length == 0)
                {
                    if (i == 0 || i + 1 >= parts.Length) continue;
                    // A doubled '&' is a literal ampersand; keep it with the text that follows it.
                    string literal = "&&" + parts[++i];
                    if (arr == null)
                    {
                        arr = center;
                    }
                    arr.Add(literal);
                    continue;
                }
                // Split removed the '&', so it is put back on every piece but the first, which
                // lets codes such as "&L" and "&P" be recognized.
                string part = (i > 0) ? '&' + parts[i] : parts[i];

                // A section code switches the target list and is removed; other codes stay in the
                // current list, and text before any section code goes to center. Example:
                // "&LLeft&CPage &P" gives left ["Left"] and center ["Page ", "&P"].
                if (part.StartsWith("&L"))
                {
                    part = part.Substring(2);
                    arr = left;
                }
                else if (part.StartsWith("&C"))
                {
                    part = part.Substring(2);
                    arr = center;
                }
                else if (part.StartsWith("&R"))
                {
                    part = part.Substring(2);
                    arr = right;
                }
                else if ((part.Length > 0) && (arr == null))
                {
                    arr = center;
                }

                // A section code with no text after it, such as "&R" alone, adds nothing, and
                // GetText then leaves that code out.
                if (arr != null && part.Length > 0)
                {
                    arr.Add(part);
                }
            }
        }

        /// <summary>
        /// Sections are emitted in left, center, right order and empty ones are omitted, so
        /// "&amp;RB&amp;LA" comes back as "&amp;LA&amp;RB".
        /// </summary>
        private static string GetText(ArrayList left, ArrayList center, ArrayList right)
        {
            StringBuilder sb = new StringBuilder();
            if (left != null && left.Count > 0)
            {
                sb.Append("&L");
                foreach (string s in left)
                {
                    sb.Append(s);
                }
            }
            if (center != null && center.Count > 0)
            {
                sb.Append("&C");
                foreach (string s in center)
                {
                    sb.Append(s);
                }
            }
            if (right != null && right.Count > 0)
            {
                sb.Append("&R");
                foreach (string s in right)
                {
                    sb.Append(s);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// These bits combine in _options with bitwise or; 16 is shared by Draft and Notes, so
        /// setting either sets both.
        /// </summary>
        [Flags]
        private enum PageFlags : int
        {
            LeftToRight = 1,
            Landscape = 2,
            Reserved = 4,
            BlackAndWhite = 8,
            Draft = 16,
            Notes = 16,
            DefaultOrientation = 64,
            UseFirstPageNumber = 128,
        }
    }
}
