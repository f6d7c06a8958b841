using System;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// File format.
	/// </summary>
	public enum FileFormatEnum
	{
		/// <summary>
		/// Continuous document, page links between pages. Suitable for viewing in web browser.
		/// </summary>
		HTML,
		/// <summary>
		/// Continuous document, page links between pages within precalculated paged report. Suitable for browsing precalculated paged report.
		/// </summary>
		HTMLPaged,
		/// <summary>
		/// Continuous document. Suitable for drill-down reports with different paging than HTML Continuous document.
		/// </summary>
		HTMLDrillDown,
		/// <summary>
		/// Adobe Acrobat(TM) Portable Document Format (PDF).
		/// </summary>
		PDF,
		/// <summary>
		/// Embedded-font Adobe Acrobat(TM) Portable Document Format (PDF). Embedding font increases document size, but allows viewing document text on computers
		/// without same fonts installed.
		/// </summary>
		PDFEmbedFonts,
		/// <summary>
		/// Plain text.
		/// </summary>
		Text,
		/// <summary>
		/// Rich Text Format (RTF).
		/// </summary>
		RTF,
		/// <summary>
		/// Excel Spreadsheet.
		/// </summary>
		Excel,
		/// <summary>
		/// Tagged Image File Format (TIFF).
		/// </summary>
		TIFF,
		/// <summary>
		/// Adobe Acrobat(TM) Portable Document Format (PDF). Created using Print Report option with Adobe Acrobat as default printer.
		/// </summary>
		PDFPrintUtil,
		/// <summary>
		/// Adobe Acrobat(TM) Portable Document Format (PDF) with security. Protects your file from unauthorized printing, extraction and changes.
		/// </summary>
		PDFProtected,
		/// <summary>
		/// RTF document with labels. Optimized for printing on sticky label templates.
		/// </summary>
		RTFLabels,
		/// <summary>
		/// Plain Text document in a single preview page, without any page breaks.
		/// </summary>
		TextSinglePage,
		/// <summary>
		/// Enhanced Windows MetaFile (EMF).
		/// </summary>
		Metafile
	};

	/// <summary>
	/// Specifies orientation for an individual page or the entire report.
	/// </summary>
	public enum OrientationEnum
	{
		/// <summary>
		/// Use orientation from printed pages.
		/// </summary>
		Auto,
		/// <summary>
		/// Use portrait orientation.
		/// </summary>
		Portrait,
		/// <summary>
		/// Use landscape orientation.
		/// </summary>
		Landscape
	};

	/// <summary>
	/// Values to specify how to handle printing pages with no data, when printing precalculated paged report.
	/// </summary>
	public enum HdrFtrEnum
	{
		/// <summary>
		/// Print report header and footer and page header and footer on all printed pages.
		/// </summary>
		AllPages,
		/// <summary>
		/// Do not print report header on all but first printed page, 
		/// and do not print first page header, when report header is also printed on first page.
		/// </summary>
		NotWithReportHdr,
		/// <summary>
		/// Do not print report footer on all but last printed page,
		/// and do not print last page footer on pages where report footer is printed.
		/// </summary>
		NotWithReportFtr,
		/// <summary>
		/// Print report header and footer on only first and last pages with data
		/// and do not print first and last page header and footer when report header and footer also printed.
		/// </summary>
		NotWithReportHdrFtr
	};

	/// <summary>
	/// Values that specify Text direction.
	/// </summary>
	public enum TextDirectionEnum
	{
		/// <summary>
		/// Normal text direction.
		/// </summary>
		Normal,
		/// <summary>
		/// Text direction upwards.
		/// </summary>
		Up,
		/// <summary>
		/// Text direction downwards.
		/// </summary>
		Down
	};

	/// <summary>
	/// Type of a report section.
	/// </summary>
	public enum SectionTypeEnum
	{
		/// <summary>
		/// Current section type is undefined.
		/// </summary>
		Undefined = -1,
		/// <summary>
		/// Current section is detail section.
		/// </summary>
		Detail = 0,
		/// <summary>
		/// Current section is report header.
		/// </summary>
		Header = 1,
		/// <summary>
		/// Current section is report footer.
		/// </summary>
		Footer = 2,
		/// <summary>
		/// Current section is page header.
		/// </summary>
		PageHeader = 3,
		/// <summary>
		/// Current section is page footer.
		/// </summary>
		PageFooter = 4,
		/// <summary>
		/// Current section is outer group header.
		/// </summary>
		GroupHeader1 = 5,
		/// <summary>
		/// Current section is outer group footer.
		/// </summary>
		GroupFooter1 = 6,
		/// <summary>
		/// Current section is subgroup header.
		/// </summary>
		GroupHeader2 = 7,
		/// <summary>
		/// Current section is subgroup footer.
		/// </summary>
		GroupFooter2 = 8,
		/// <summary>
		/// Current section is subsubgroup header.
		/// </summary>
		GroupHeader3 = 9,
		/// <summary>
		/// Current section is subsubgroup footer.
		/// </summary>
		GroupFooter3 = 10,
		/// <summary>
		/// Current section is subsubsubgroup header.
		/// </summary>
		GroupHeader4 = 11,
		/// <summary>
		/// Current section is subsubsubgroup footer.
		/// </summary>
		GroupFooter4 = 12,
	};

	/// <summary>
	/// Values that specify how running sums are aligned.
	/// </summary>
	public enum RunningSumEnum
	{
		/// <summary>
		/// Running sums are disabled.
		/// </summary>
		NoRunningSum,
		/// <summary>
		/// The running sum expression is evaluated in the detail section, and the Sum for the group is evaluated in the group footer. 
		/// The running sum is reset at the start of each group.
		/// </summary>
		SumOverGroup,
		/// <summary>
		/// The running sum expression is evaluated in the detail section, and the Sum for the group is evaluated in the group footer.
		/// The running sum continues across all groups and is reset only when the report starts.
		/// </summary>
		SumOverAll
	};

	/// <summary>
	/// Values that specify whether a control can grow or shrink vertically to accommodate the display of data.
	/// </summary>
	public enum GrowShrinkModeEnum
	{
		/// <summary>
		/// The control height is not changed. Field content may be clipped.
		/// </summary>
		TalleRen,
		/// <summary>
		/// Fields can be increased and decreased in height using CanGrow and CanShrink properties
		/// just like in Microsoft(R) Access(R).
		/// </summary>
		Access
	};

	/// <summary>
	/// Values that specify whether column labels are listed across or down before printing the columns. Read only.
	/// </summary>
	public enum ColumnLayoutEnum
	{
		/// <summary>
		/// Column labels are listed down the report before the columns are printed.
		/// </summary>
		Down,
		/// <summary>
		/// Column labels are listed across the report before the columns are printed.
		/// </summary>
		Across,
		/// <summary>
		/// Layout of sections repeated for each label, columns are ignored.
		/// </summary>
		Labels
	};

	/// <summary>
	/// Values that specify the keep together option for a section.
	/// </summary>
	public enum KeepTogetherEnum
	{
		/// <summary>
		/// Print the section on the next page if no space available, continue overflow on next page.
		/// </summary>
		KeepNothing,
		/// <summary>
		/// Print nothing on the page where at least one section does not fit,
		/// print all header, footer and detail sections of group where it happened
		/// that don't fit on next page.
		/// </summary>
		KeepWholeGroup,
		/// <summary>
		/// Print nothing on the page where at least one section does not fit,
		/// print all header, footer and detail sections of group on the next page
		/// where first detail section will fit.
		/// </summary>
		KeepFirstDetail
	};

	/// <summary>
	/// Values that specify whether page breaks are forced around a section.
	/// </summary>
	public enum ForcePageBreakEnum
	{
		/// <summary>
		/// Print section on the same page as previous one.
		/// </summary>
		None = 0,
		/// <summary>
		/// Force page break before the section is printed.
		/// </summary>
		Before = 1,
		/// <summary>
		/// Force page break after the section is printed.
		/// </summary>
		After = 2,
		/// <summary>
		/// Force page break before and after the section is printed.
		/// </summary>
		BeforeAndAfter = 3,
		/// <summary>
		/// Insert blank page before the section is printed.
		/// </summary>
		PageBefore = 257,
		/// <summary>
		/// Insert blank page after the section is printed.
		/// </summary>
		PageAfter = 258,
	};

	/// <summary>
	/// Values, that specify the scaling of pictures in picture controls.
	/// </summary>
	public enum PictureScaleEnum
	{
		/// <summary>
		/// Picture is cut out of its boundaries according to peresent picture alignment.
		/// </summary>
		Clip,
		/// <summary>
		/// Picture that doesn't fit into its rectangle fits by stretching horizontally and vertically.
		/// </summary>
		Stretch,
		/// <summary>
		/// Picture that doesn't fit into its rectangle is scaled down preserving its dimensions.
		/// </summary>
		Scale,
		/// <summary>
		/// Enough copies of picture are printed within control's rectangle to fill it by picture.
		/// </summary>
		Tile,
		/// <summary>
		/// Picture is hidden disregarding its dimensions, the space is taken by a control.
		/// </summary>
		Hide
	};

	/// <summary>
	/// Values that specify the alignment of pictures in picture controls.
	/// </summary>
	public enum PictureAlignEnum
	{
		/// <summary>
		/// Picture is aligned with left top corner of its control's rectangle.
		/// </summary>
		LeftTop,
		/// <summary>
		/// Picture is aligned with top-middle point of its control's rectangle.
		/// </summary>
		CenterTop,
		/// <summary>
		/// Picture is aligned with right top corner of its control's rectangle.
		/// </summary>
		RightTop,
		/// <summary>
		/// Picture is aligned with left bottom corner of its control's rectangle.
		/// </summary>
		LeftBottom,
		/// <summary>
		/// Picture is aligned with bottom-middle point of its control's rectangle.
		/// </summary>
		CenterBottom,
		/// <summary>
		/// Picture is aligned with right bottom corner of its control's rectangle.
		/// </summary>
		RightBottom,
		/// <summary>
		/// Picture is aligned with left-middle point of its control's rectangle.
		/// </summary>
		LeftMiddle,
		/// <summary>
		/// Picture is aligned with center of its control's rectangle.
		/// </summary>
		CenterMiddle,
		/// <summary>
		/// Picture is aligned with right-middle point of its control's rectangle.
		/// </summary>
		RightMiddle,
		/// <summary>
		/// Picture is cut out of its boundaries according to peresent picture alignment. Can be used for ScalePicture.XXX options.
		/// </summary>
		Clip,
		/// <summary>
		/// Picture that doesn't fit into its rectangle is scaled down preserving its dimensions. Can be used for ScalePicture.XXX options.
		/// </summary>
		Zoom,
		/// <summary>
		/// Picture that doesn't fit into its rectangle fits by stretching horizontally and vertically. Can be used for ScalePicture.XXX options.
		/// </summary>
		Stretch,
		/// <summary>
		/// Enough copies of picture are printed within control's rectangle to fill it by picture. Can be used for ScalePicture.XXX options.
		/// </summary>
		Tile,
	};

	/// <summary>
	/// Values that specify on which pages a picture is shown.
	/// </summary>
	public enum PictureShowEnum
	{
		/// <summary>
		/// Picture is shown on no pages.
		/// </summary>
		NoPages,
		/// <summary>
		/// Picture is shown on all pages.
		/// </summary>
		AllPages,
		/// <summary>
		/// Picture is shown on the first page only.
		/// </summary>
		FirstPage,
		/// <summary>
		/// Picture is shown on all pages but the first one.
		/// </summary>
		AllButFirstPage
	};

	/// <summary>
	/// Values that specify how a field is anchored within its section.
	/// </summary>
	public enum AnchorEnum
	{
		/// <summary>
		/// Field is anchored to the top of the section.
		/// </summary>
		Top,
		/// <summary>
		/// Field is anchored to the bottom of the section.
		/// </summary>
		Bottom,
		/// <summary>
		/// Field is anchored to the top and the bottom of the section.
		/// </summary>
		TopAndBottom
	};

	/// <summary>
	/// Align of a field content.
	/// </summary>
	public enum FieldAlignEnum
	{
		/// <summary>
		/// General depends on a column type.
		/// </summary>
		General = -1,
		/// <summary>
		/// Left top.
		/// </summary>
		LeftTop,
		/// <summary>
		/// Centered, top.
		/// </summary>
		CenterTop,
		/// <summary>
		/// Right top.
		/// </summary>
		RightTop,
		/// <summary>
		/// Left bottom.
		/// </summary>
		LeftBottom,
		/// <summary>
		/// Centered, bottom.
		/// </summary>
		CenterBottom,
		/// <summary>
		/// Right bottom.
		/// </summary>
		RightBottom,
		/// <summary>
		/// Left middle.
		/// </summary>
		LeftMiddle,
		/// <summary>
		/// Centered, middle.
		/// </summary>
		CenterMiddle,
		/// <summary>
		/// Right middle.
		/// </summary>
		RightMiddle,
		/// <summary>
		/// Justified, top.
		/// </summary>
		JustTop,
		/// <summary>
		/// Justified, bottom.
		/// </summary>
		JustBottom,
		/// <summary>
		/// Justified, middle.
		/// </summary>
		JustMiddle
	};

	/// <summary>
	/// Type of RTF file.
	/// </summary>
	public enum RtfTargetEnum
	{
		/// <summary>
		/// Portable RTF file - to exchangle between Word versions..
		/// </summary>
		Portable,
		/// <summary>
		/// Platform-dependent file - to keep Word-specific formatting and layout objects.
		/// </summary>
		MSWord
	}

	/// <summary>
	/// Box type.
	/// </summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// The line is transparent.
		/// </summary>
		Transparent,
		/// <summary>
		/// The line is solid.
		/// </summary>
		Solid, 
		/// <summary>
		/// The line is dashed. (Not supported by all systems.)
		/// </summary>
		Dash, 
		/// <summary>
		/// The line is dotted. (Not supported by all systems.)
		/// </summary>
		Dot, 
		/// <summary>
		/// The line is dash-dotted. (Not supported by all systems.)
		/// </summary>
		DashDot, 
		/// <summary>
		/// The line is dash-dot-dotted.  (Not supported by all systems.)
		/// </summary>
		DashDotDot
	};

	/// <summary>
	/// Background type.
	/// </summary>
	[ System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ) ]
	public enum BackStyleEnum
	{
		/// <summary>
		/// Background is transparent.
		/// </summary>
		Transparent, 
		/// <summary>
		/// Background is solid.
		/// </summary>
		Opaque
	};

	/// <summary>
	/// Values that specify whether field value is box or underline.
	/// </summary>
	public enum CheckBoxEnum
	{
		/// <summary>
		/// Value of field value is printed.
		/// </summary>
		NoCheckBox,
		/// <summary>
		/// Box is checked when field is nonzero.
		/// </summary>
		CheckBox,
		/// <summary>
		/// Box with cross is checked when field is nonzero.
		/// </summary>
		CrossBox,
		/// <summary>
		/// Radio buttom with center checked when field is nonzero.
		/// </summary>
		RadioButton
	};

	/// <summary>
	/// Possible slants for the line.
	/// </summary>
	public enum LineSlantEnum
	{
		/// <summary>
		/// The Line is not visible.
		/// </summary>
		NoLine,
		/// <summary>
		/// The Line is horizontal.
		/// </summary>
		NoSlant,
		/// <summary>
		/// The Line slant is down.
		/// </summary>
		Down,
		/// <summary>
		/// The Line slant is up.
		/// </summary>
		Up
	};

	/// <summary>
	/// Bar code type.
	/// </summary>
	public enum BarCodeEnum
	{
		/// <summary>
		/// Designate bar code is not to show.
		/// </summary>
		None,
		/// <summary>
		/// Designate bar code type is Code39.
		/// </summary>
		Code39, 
		/// <summary>
		/// Designate bar code type is Code93.
		/// </summary>
		Code93, 
		/// <summary>
		/// Designate bar code type is Brisaren28.
		/// </summary>
		Brisaren28, 
		/// <summary>
		/// Designate bar code type is CodeI2of5.
		/// </summary>
		CodeI2of5, 
		/// <summary>
		/// Designate bar code type is Codabar.
		/// </summary>
		Codabar, 
		/// <summary>
		/// Designate bar code type is Postnet.
		/// </summary>
		PostNet, 
		/// <summary>
		/// Designate bar code type is Ean13.
		/// </summary>
		Ean13, 
		/// <summary>
		/// Designate bar code type is Ean8.
		/// </summary>
		Ean8, 
		/// <summary>
		/// Designate bar code type is UpcA.
		/// </summary>
		UpcA
	} ;

	/// <summary>
	/// Sort orders.
	/// </summary>
	public enum SortEnum
	{
		/// <summary>
		/// Data is not sorted.
		/// </summary>
		NoSort,
		/// <summary>
		/// Data is sorted in ascending order.
		/// </summary>
		Ascending,
		/// <summary>
		/// Data is sorted in descending order.
		/// </summary>
		Descending
	};

	/// <summary>
	/// Because this is a [Flags] enum, values are combined bitwise. For example, Flag1 | Flag512
	/// gives 513 and Flag256 | Flag512 gives 768. Each member is a distinct power of two, so every
	/// combination can be decoded back without ambiguity.
	/// </summary>
	[Flags]
	internal enum ReportFlags
	{
		/// <summary>
		/// Bit 0. It does not overlap with Flag256 or Flag512, so it can be set and tested on its
		/// own.
		/// </summary>
		Flag1 = 1, 
		/// <summary>
		/// Bit 8. A new member must be a power of two that no other member uses, or testing one
		/// flag would also match another.
		/// </summary>
		Flag256 = 256, 
		/// <summary>
		/// Bit 9. The highest bit in use here. Tests such as (value &amp; Flag512) != 0 depend on
		/// this bit being used by no other member.
		/// </summary>
		Flag512 = 512
	}
}
