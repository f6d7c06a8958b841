using System;
using System.Drawing.Printing;

namespace C1.ZenraFen {
	/// <summary>
	/// A class for storing the page settings that are saved in the file:
	/// - the sheet page layout
	/// - headers and footers
	/// </summary>
	internal class PageSettings2
    {
        //page layout data
		private string _header;					// header text
		private string _footer;					// footer text
		private bool _blackWhite;
		private bool _draft;
		private double _marginLeft;				// left margin on the printed page
		private double _marginRight;			// right margin on the printed page
		private double _marginTop;				// top margin on the printed page
		private double _marginBottom;			// bottom margin on the printed page
		private bool _centerHorz;
		private bool _centerVert;
		private short _paperKind;
		private short _scale;					// zoom factor in percent
		private short _pageNum;					// page number to start printing at
		private short _widthPages;				// number of pages to fit horizontally
		private short _heightPages;				// number of pages to fit vertically
		private uint _grbit;					// page setup option flags
		private short _hResolution;				// horizontal printer resolution
		private short _vResolution;				// vertical printer resolution
		private double _marginHeader;			// margin for the header
		private double _marginFooter;			// margin for the footer
		private short _copies;					// number of copies to print
		private short _sheetOptions;			// sheet option flags

		// constructor
		public PageSettings2() {
			_marginLeft = _marginRight = -1d;
			_marginTop = _marginBottom = -1d;
			_marginHeader = _marginFooter = -1d;
			_scale = 100;
			_paperKind = 1;
			_grbit = (uint)PageFlags.DefaultPrintFlag;
			_sheetOptions = (short)SheetFlags.OptionBit1024;
		}

		// public interface
		public string Header {
			get { return _header;}
			set { _header = value; }
		}
		public string Footer {
			get { return _footer; }
			set { _footer = value; }
		}
		public bool BlackAndWhite {
			get { return _blackWhite; }
			set { _blackWhite = value; }
		}
		public bool Draft {
			get { return _draft; }
			set { _draft = value; }
		}
		public double LeftMargin {
			get { return _marginLeft; }
			set { _marginLeft = value; }
		}
		public double RightMargin {
			get { return _marginRight; }
			set { _marginRight = value; }
		}
		public double TopMargin {
			get { return _marginTop; }
			set { _marginTop = value; }
		}
		public double BottomMargin {
			get { return _marginBottom; }
			set { _marginBottom = value; }
		}
		public double HeaderMargin {
			get { return _marginHeader; }
			set { _marginHeader = value; }
		}
		public double FooterMargin {
			get { return _marginFooter; }
			set { _marginFooter = value; }
		}
		public bool CenterHorizontally {
			get { return _centerHorz; }
			set { _centerHorz = value; }
		}
		public bool CenterVertically {
			get { return _centerVert; }
			set { _centerVert = value; }
		}

		public PaperKind PaperSize {
			get { return (PaperKind)_paperKind; }
			set { _paperKind = (short)value; }
		}

		/// <summary>
		/// Gets or sets the scaling factor in percentage applied to the printed paper.
		/// </summary>
		/// <remarks>
		/// If you set the scale factor to less than 10, the value returned is 10.
		/// Setting the scale turns off fitting the sheet to pages.
		/// </remarks>
		public int Scale {
			get { return (_scale >= 10) ? _scale : 10; }
			set {
				_scale = (short)value;
				FitToPage = false;
			}
		}

		/// <summary>
		/// Gets or sets whether the sheet is fit to a number of pages.
		/// </summary>
		public bool FitToPage {
			get { return (_sheetOptions & (int)SheetFlags.OptionBit256) != 0; }
			set {
				_sheetOptions = value
					? (short)((ushort)_sheetOptions | (int)SheetFlags.OptionBit256)
					: (short)(_sheetOptions & ~(int)SheetFlags.OptionBit256);
			}
		}

		/// <summary>
		/// The page number to be used as the first page in the output.
		/// </summary>
		public int PageStart {
			get { return (_pageNum <= 0) ? 1 : _pageNum; }
			set {
				if (value < 1) {
					value = 1;
					SetFlag(PageFlags.OptionBit128, false);
					return;
				}
				_pageNum = (short)value;
				SetFlag(PageFlags.OptionBit128, true);
			}
		}

		/// <summary>
		/// Gets or sets a value specifying the number of pages to print horizontally.
		/// </summary>
		public int FitWidth {
			get { return (_widthPages < 0) ? 0 : _widthPages; }
			set {
				if (value < 0) { value = 0; }
				_widthPages = (short)value;
				FitToPage = true;
			}
		}

		/// <summary>
		/// Gets or sets a value specifying the number of pages to print vertically.
		/// </summary>
		public int FitHeight {
			get { return (_heightPages < 0) ? 0 : _heightPages; }
			set {
				if (value < 0) { value = 0; }
				_heightPages = (short)value;
				FitToPage = true;
			}
		}

		// print copies
		public int Copies {
			get { return (_copies <= 0) ? 1 : _copies; }
			set {
				if (value < 0) { value = 0; }
				_copies = (short)value;
			}
		}

		// print options
		public bool PrintGridlines {
			get { return GetFlag(PageFlags.PrintGridlinesFlag); }
			set { SetFlag(PageFlags.PrintGridlinesFlag, value); }
		}
		public bool PrintDefault {
			get { return !GetFlag(PageFlags.OptionBit64) && !GetFlag(PageFlags.DefaultPrintFlag); }
			set {
				SetFlag(PageFlags.DefaultPrintFlag, !value);
				SetFlag(PageFlags.OptionBit64, false);
			}
		}
		public bool PrintHeadings {
			get { return GetFlag(PageFlags.PrintHeadingsFlag); }
			set { SetFlag(PageFlags.PrintHeadingsFlag, value); }
		}
		public bool PrintComments {
			get { return GetFlag(PageFlags.PrintCommentsFlag); }
			set { SetFlag(PageFlags.PrintCommentsFlag, value); }
		}

		// copy settings
		internal PageSettings2 Copy() {
			return (PageSettings2)MemberwiseClone();
		}

		// read a page setup record
		internal void ReadRecord(BiffReader br) {
			switch (br.RecordType) {

				case RecordType.Header:
					_header = br.ReadByteString();
					break;

				case RecordType.Footer:
					_footer = br.ReadByteString();
					break;

				case RecordType.LeftMargin:
					_marginLeft = br.ReadDouble();
					break;

				case RecordType.RightMargin:
					_marginRight = br.ReadDouble();
					break;

				case RecordType.TopMargin:
					_marginTop = br.ReadDouble();
					break;

				case RecordType.BottomMargin:
					_marginBottom = br.ReadDouble();
					break;

				case RecordType.PrintHeaders:
					_centerHorz = (br.ReadInt16() != 0);
					break;

				case RecordType.PrintGridlines:
					_centerVert = (br.ReadInt16() != 0);
					break;

				case RecordType.HCenter:
					_blackWhite = (br.ReadInt16() != 0);
					break;

				case RecordType.VCenter:
					_draft = (br.ReadInt16() != 0);
					break;

				case RecordType.WsBool:
					_sheetOptions = br.ReadInt16();
					break;

				case RecordType.Setup:
					_paperKind = br.ReadInt16();
					_scale = br.ReadInt16();
					_pageNum = br.ReadInt16();
					_widthPages = br.ReadInt16();
					_heightPages = br.ReadInt16();
					_grbit = br.ReadUInt16();
					_hResolution = br.ReadInt16();
					_vResolution = br.ReadInt16();
					_marginHeader = br.ReadDouble();
					_marginFooter = br.ReadDouble();
					_copies = br.ReadInt16();
					break;

				case RecordType.Gridset:
					break;

				default:
					break;
			}
		}

		// write file representation
		internal void WriteRecords(RecordWriter bw) {
			bw.BeginRecord(RecordType.WsBool);
			bw.WriteInt16(_sheetOptions);
			bw.EndRecord();

			if (Header != null && Header.Length > 0) {
				bw.BeginRecord(RecordType.Header);
				bw.WriteString(Header);
				bw.EndRecord();
			}
			if (Footer != null && Footer.Length > 0) {
				bw.BeginRecord(RecordType.Footer);
				bw.WriteString(Footer);
				bw.EndRecord();
			}
			if (BlackAndWhite) {
				bw.BeginRecord(RecordType.HCenter);
				bw.WriteInt16(1);
				bw.EndRecord();
			}
			if (Draft) {
				bw.BeginRecord(RecordType.VCenter);
				bw.WriteInt16(1);
				bw.EndRecord();
			}
			if (LeftMargin >= 0d) {
				bw.BeginRecord(RecordType.LeftMargin);
				bw.WriteDouble(LeftMargin);
				bw.EndRecord();
			}
			if (RightMargin >= 0d) {
				bw.BeginRecord(RecordType.RightMargin);
				bw.WriteDouble(RightMargin);
				bw.EndRecord();
			}
			if (TopMargin >= 0d) {
				bw.BeginRecord(RecordType.TopMargin);
				bw.WriteDouble(TopMargin);
				bw.EndRecord();
			}
			if (BottomMargin >= 0d) {
				bw.BeginRecord(RecordType.BottomMargin);
				bw.WriteDouble(BottomMargin);
				bw.EndRecord();
			}

			// always write out page setup
			double marginHeader = HeaderMargin;
			if (marginHeader < 0d) { marginHeader = TopMargin / 2d; }
			if (marginHeader < 0d) { marginHeader = 0.5; }
			double marginFooter = FooterMargin;
			if (marginFooter < 0d) { marginFooter = BottomMargin / 2d; }
			if (marginFooter < 0d) { marginFooter = 0.5; }

			bw.BeginRecord(RecordType.Setup);
			bw.WriteInt16((short)PaperSize);
			bw.WriteInt16((short)Scale);
			bw.WriteInt16((short)PageStart);
			bw.WriteInt16((short)FitWidth);
			bw.WriteInt16((short)FitHeight);
			bw.WriteInt16((short)_grbit);
			bw.WriteInt16(600);
			bw.WriteInt16(600);
			bw.WriteDouble(marginHeader);
			bw.WriteDouble(marginFooter);
			bw.WriteInt16((short)Copies);
			bw.EndRecord();
		}

		private bool GetFlag(PageFlags flag) {
			return (_grbit & (uint)flag) != 0u;
		}

		private void SetFlag(PageFlags flag, bool value) {
			if (value) {
				_grbit |= (uint)flag;
			} else {
				_grbit &= ~(uint)flag;
			}
		}

		// bits for the page setup flags
		[Flags] private enum PageFlags {
			PrintGridlinesFlag = 1,
			DefaultPrintFlag = 2,
			OptionBit4 = 4,
			PrintHeadingsFlag = 8,
			PrintCommentsFlag = 16,
			PrintCommentsAlias = 16,
			OptionBit64 = 64,
			OptionBit128 = 128
		}

		// bits for the sheet options
		[Flags] private enum SheetFlags {
			OptionBit1 = 1,
			OptionBit16 = 16,
			OptionBit32 = 32,
			OptionBit64 = 64,
			OptionBit128 = 128,
			OptionBit256 = 256,
			OptionBit512 = 512,
			OptionBit1024 = 1024,
			OptionBit2048 = 2048,
			OptionBit16384 = 16384,
			OptionBit32768 = 32768
		}
	}
}
