/*
 * Holds a report's page geometry: paper size, orientation, margins, columns and background
 * picture. It also drives pagination while the report renders, recording each page into an image
 * kept in m_sectionPagers. StartReport prepares the first page and prints the report header and
 * page header. Sections then call EmitSection for their position, AdvancePosition to move down,
 * GetAvailableHeight to test fit and BreakPage to start a new column or page. EndReport prints the
 * footers, stores the last page and runs EmitOverlays, which fills page-number overlays into the
 * cached pages. Positions are kept in twips (1440 per inch) and converted to device pixels by the
 * helpers at the end, using the measurement cache's resolution.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using C1.Win.TalleRen.Util.Styles;
using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Design;
using C1.Util;
using C1.Util.Localization;
using Localizer = Metafile.Util.Localization.C1Localizer;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Defines the page size, orientation, and margins of the report.
	/// </summary>
	[
	Guid("8F88A544-0027-4aa2-A8FE-93E45949DF4E"),
	ClassInterface(ClassInterfaceType.AutoDual),
	DefaultProperty("Width"),
	Editor(typeof(Design.LayoutEditor), typeof(UITypeEditor)),
	TypeConverter(typeof(ExpandableObjectConverter)),
	]
	public partial class Layout
	{
		#region fields

		/// <summary>
		/// Twips per inch; every page, margin and column value in this class is in twips.
		/// </summary>
		private const double KTwip = 1440d;
		/// <summary>
		/// Fallback page size of 8.5 by 11 inches (12240 / 1440 = 8.5, 15840 / 1440 = 11), used
		/// until SetPageSize finds a custom or printer size.
		/// </summary>
		private const double KLetterWidth = 12240d;
		private const double KLetterHeight = 15840d;
		/// <summary>
		/// Height reported by GetAvailableHeight when the export filter is not paged, so content
		/// never appears to run out of room.
		/// </summary>
		private const double KUnpagedHeight = 100000d;
		/// <summary>
		/// Bit in BreakPage's section pattern that forces a new page even when another column would
		/// still fit.
		/// </summary>
		private const int KForceNewPage = 256;
		/// <summary>
		/// Bit in BreakPage's section pattern that only records the pattern in nMasterSects; it is
		/// OR-ed into the next real break.
		/// </summary>
		private const int KBreakPending = 512;

		internal double m_width;
		internal double m_marginLeft;
		internal double m_marginTop;
		internal double m_marginRight;
		internal double m_marginBottom;
		internal OrientationEnum m_orientation;
		internal int m_columns;
		internal ColumnLayoutEnum m_columnLayout;
		internal PaperKind m_printerPaperSize;
		internal HdrFtrEnum m_pageHeader;
		internal HdrFtrEnum m_pageFooter;
		internal PictureHolder m_bkgroundPicture;
		internal PictureAlignEnum m_pictureAlign;
		internal PictureScaleEnum m_pictureScale;
		internal PictureShowEnum m_picturePageShow;
		internal double m_customWidth;
		internal double m_customHeight;
		internal double m_labelSpacingX;
		internal double m_labelSpacingY;
		/// <summary>
		/// Owning report; read by nearly every method for sections, data source, export filter and
		/// page cache settings.
		/// </summary>
		internal TalleRen prtReport;
		/// <summary>
		/// Group entries (SectionInfo) whose headers BreakPage reprints at the top of a new column
		/// or page when the head section has Repeat set.
		/// </summary>
		internal ArrayList aSections;
		/// <summary>
		/// OverlayCoords queued during rendering; EmitOverlays draws them onto the cached pages
		/// once the total page count is known, then clears the list.
		/// </summary>
		internal ArrayList aOverlays;
		/// <summary>
		/// Section pattern saved by a pending break; merged into the next BreakPage call and also
		/// suppresses the page header in StartReport when non-zero.
		/// </summary>
		internal int nMasterSects;
		/// <summary>
		/// One-based index of the current column on the page.
		/// </summary>
		internal int nColumn;
		/// <summary>
		/// One-based number of the page being rendered; EmitOverlays temporarily replaces it while
		/// it redraws cached pages.
		/// </summary>
		internal int nPage;
		internal int nTotalPages;
		internal double m_ExportExtraLeftMargin;
		internal double m_ExportExtraTopMargin;
		/// <summary>
		/// Deepest point reached by any column on this page in Down layout, so a report footer can
		/// start below all of them.
		/// </summary>
		internal double m_ExportExtraColBottom;
		/// <summary>
		/// Top of the current row of details when columns run across the page; m_ExportColumnHeight
		/// holds the tallest detail in that row.
		/// </summary>
		internal double m_ExportColumnTop;
		internal double m_ExportColumnHeight;
		internal double m_ExportTopMargin;
		internal double m_ExportLeftMargin;
		internal double m_pageWidth;
		internal double m_pageHeight;
		internal SizeF m_pageSize;
		/// <summary>
		/// Reset to 0 by BreakPage, and restored by EmitPageSection after a page section prints so
		/// its offset does not leak into the body.
		/// </summary>
		internal double m_controlExtraPosition;
		internal double m_controlPosition;
		/// <summary>
		/// Set by setters that affect the page size; PageSize calls SetPageSize lazily when it is
		/// true.
		/// </summary>
		internal bool m_nNeedSetPageSize;
		internal bool m_Export1stColOnThisPage;
		internal bool m_drawingReportHeader;
		internal bool m_drawingReportFooter;
		/// <summary>
		/// True while EmitPageSection prints; EmitSection then places the section at the left
		/// margin and BreakPage returns at once, so a page section cannot trigger another break.
		/// </summary>
		internal bool m_drawingPageSection;
		/// <summary>
		/// Set when the report header prints and cleared on the next page break; used to suppress
		/// the page footer for NotWithReportHdr settings.
		/// </summary>
		internal bool m_insideReportHeader;
		internal SectionTypeEnum m_lastSectionType;
		internal SectionTypeEnum m_sectionType;
		internal Style aStyle;
		/// <summary>
		/// Finished page images in page order, index 0 holding page 1.
		/// </summary>
		internal SectionPagers m_sectionPagers;
		/// <summary>
		/// Data source bookmark at the top of the current page; BreakPage compares it to decide
		/// whether it may step back one record before printing the page footer.
		/// </summary>
		internal int nStartRecordBookmark;
		internal ExportMeasurementsCache m_expMeasurementsCache;
		/// <summary>
		/// Overlay text keys mapped to their replacement strings; filled by ReplaceOverlayVars and
		/// applied to overlay text in EmitOverlays.
		/// </summary>
		internal Hashtable m_overlayReplacements;
		internal Image emfPage;	// a page bitmap where metafiles are not recorded (ExportMeasurementsCache)
		internal Graphics gPage;

		#endregion

		/// <summary>
		/// Creates an instance of C1.Win.TalleRen.Layout
		/// </summary>
		internal Layout(TalleRen report)
		{
			// The report and style must be set before Initialize, because the setters it calls use
			// prtReport in SetDirty and aStyle in PictureAlign and PictureScale.
			this.prtReport = report;
			this.aStyle = report.DefaultStyles.GetDefaultStyle(); 
			m_expMeasurementsCache = new ExportMeasurementsCache();
			// Created before Initialize, which clears it through ResetRenderingCachedData.
			m_sectionPagers = new SectionPagers();
			m_overlayReplacements = new Hashtable();

			Initialize();
		}
		internal void DisposeMembers()
		{
			// The cache is nulled after disposal so a second call does nothing.
			if (m_expMeasurementsCache != null)
			{
				m_expMeasurementsCache.Dispose();
				m_expMeasurementsCache = null;
			}
		}

		/// <summary>
		/// Provides a string representation of the layout.
		/// </summary>
		/// <returns>string</returns>
		public override string  ToString()
		{
			// Shows the paper kind and orientation, for example "Layout: Custom, Auto" for the
			// defaults.
			return string.Format(CultureInfo.CurrentCulture, "Layout: {0}, {1}", this.PaperSize, this.Orientation);
		}

		/// <summary>
		/// Gets or sets the page width.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)),
		DefaultValue(9360.0)
		]
		public double Width
		{
			get { return m_width; }
			set
			{
				// A negative width is clamped to 0 instead of rejected, unlike the margins.
				if (value < 0) value = 0;
				if (m_width != value)
				{
					m_width = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the left margin.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)),
		DefaultValue(1440.0)
		]
		public double MarginLeft
		{
			get { return m_marginLeft; }
			set
			{
				if (value < 0)
				{
					string strErr = Localizer.GetString("Margins cannot be negative.");
					throw new ArgumentException(strErr);
				}

				// Also compares the export copy of the left margin so that a value left stale by
				// rendering is resynchronized even when the margin itself is unchanged.
				if (m_marginLeft != value || m_ExportLeftMargin != value)
				{
					// Left and right margins flag a page size recalculation because Auto
					// orientation in SetPageSize adds them to the required width; top and bottom
					// margins do not take part and so skip that flag.
					m_marginLeft = m_ExportLeftMargin = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the right margin.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)),
		DefaultValue(1440.0)
		]
		public double MarginRight
		{
			get { return m_marginRight; }
			set
			{
				if (value < 0)
				{
					string strErr = Localizer.GetString("Margins cannot be negative.");
					throw new ArgumentException(strErr);
				}

				if (m_marginRight != value)
				{
					m_marginRight = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the top margin.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)),
		DefaultValue(1440.0)
		]
		public double MarginTop
		{
			get { return m_marginTop; }
			set
			{
				if (value < 0)
				{
					string strErr = Localizer.GetString("Margins cannot be negative.");
					throw new ArgumentException(strErr);
				}

				if (m_marginTop != value)
				{
					m_marginTop = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the bottom margin.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)),
		DefaultValue(1440.0)
		]
		public double MarginBottom
		{
			get { return m_marginBottom; }
			set
			{
				if (value < 0)
				{
					throw new System.ArgumentException(Localizer.GetString("Margins cannot be negative."));
				}

				if (m_marginBottom != value)
				{
					m_marginBottom = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the number of columns per page in a report.
		/// </summary>
		[DefaultValue(1)]
		public int Columns
		{
			get { return m_columns; }
			set
			{
				// Zero or negative column counts are rejected; the old value is kept.
				if (value <= 0) throw new System.ArgumentException(Localizer.GetString("The number of columns must be >= 1."));

				if (m_columns != value)
				{
					m_columns = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the direction to print columns on a report.
		/// </summary>
		[DefaultValue(ColumnLayoutEnum.Down)]
		public ColumnLayoutEnum ColumnLayout
		{
			get { return m_columnLayout; }
			set
			{
				if (m_columnLayout != value)
				{
					m_columnLayout = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets the preferred printer paper Size.
		/// </summary>
		[DefaultValue(PaperKind.Custom)]
		[ComVisible(false)]
		public PaperKind PaperSize
		{
			get { return m_printerPaperSize; }
			set
			{
				if (m_printerPaperSize != value)
				{
					m_printerPaperSize = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets the custom page width.
		/// </summary>
		[TypeConverter(typeof(PageUnitConverter)), DefaultValue(0.0)]
		public double CustomWidth
		{
			get { return m_customWidth; }
			set
			{
				if (m_customWidth != value)
				{
					m_customWidth = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets the custom page height.
		/// </summary>
		[TypeConverter(typeof(PageUnitConverter)), DefaultValue(0.0)]
		public double CustomHeight
		{
			get { return m_customHeight; }
			set
			{
				if (m_customHeight != value)
				{
					m_customHeight = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the Portrait or Landscape orientation for the paper.
		/// </summary>
		[DefaultValue(OrientationEnum.Auto)]
		public OrientationEnum Orientation
		{
			get { return m_orientation; }
			set
			{
				if (m_orientation != value)
				{
					m_orientation = value;
					m_nNeedSetPageSize = true;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets the page header when a new page occurs.
		/// </summary>
		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageHeader
		{
			get { return m_pageHeader; }
			set
			{
				if (m_pageHeader != value)
				{
					m_pageHeader = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets the page footer when a new page occurs.
		/// </summary>
		[DefaultValue(HdrFtrEnum.AllPages)]
		public HdrFtrEnum PageFooter
		{
			get { return m_pageFooter; }
			set
			{
				if (m_pageFooter != value)
				{
					m_pageFooter = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets a background image.
		/// </summary>
		[
		DefaultValue(null),
		Editor(typeof(Design.PictureHolderEditor), typeof(UITypeEditor))
		]
		public object Picture
		{
			get { return m_bkgroundPicture; }
			set
			{
				// Every assignment wraps the value, even null, in a new holder, so Picture never
				// returns null after Initialize and DrawBackgroundPicture must check the holder's
				// Image instead.
				m_bkgroundPicture = new PictureHolder(value);
				SetDirty();
			}
		}
		 /// <summary>
		/// Returns or sets alignment of a background image
		/// </summary>
		[
		Editor(typeof(Design.PictureAlignEditor), typeof(UITypeEditor)),
		DefaultValue(PictureAlignEnum.CenterMiddle)
		]
		public PictureAlignEnum PictureAlign
		{
			get { return m_pictureAlign; }
			set
			{
				if (m_pictureAlign != value)
				{
					m_pictureAlign = value;
					// The alignment is mirrored into the layout style, which DrawBackgroundPicture
					// uses to draw the image.
					aStyle.SetProperty("AlignImage", ReportTextHelper.ToPictureAlign((Util.PictureAlignEnum)m_pictureAlign));
					// Stretch, Zoom and Tile alignments imply a scale mode, set through the
					// PictureScale property so the style is updated as well; other alignments
					// leave the scale untouched.
					switch (m_pictureAlign)
					{
						case PictureAlignEnum.Stretch:
							PictureScale = PictureScaleEnum.Stretch;
							break;
						case PictureAlignEnum.Zoom:
							PictureScale = PictureScaleEnum.Scale;
							break;
						case PictureAlignEnum.Tile:
							PictureScale = PictureScaleEnum.Tile;
							break;
					}
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Returns or sets scaling mode of a background image
		/// </summary>
		[DefaultValue(PictureScaleEnum.Clip)]
		public PictureScaleEnum PictureScale
		{
			get { return m_pictureScale; }
			set
			{
				if (m_pictureScale != value)
				{
					m_pictureScale = value;
					aStyle.SetProperty("ScaleImage", ReportTextHelper.ToPictureScale(m_pictureScale));
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets options for showing background images in a report.
		/// </summary>
		[DefaultValue(PictureShowEnum.AllPages)]
		public PictureShowEnum PictureShow
		{
			get { return m_picturePageShow; }
			set
			{
				if (m_picturePageShow != value)
				{
					m_picturePageShow = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the horizontal space between labels on a report.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)) ,
		DefaultValue(0.0)
		]
		public double LabelSpacingX
		{
			get { return m_labelSpacingX; }
			set
			{
				if (m_labelSpacingX != value)
				{
					m_labelSpacingX = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the vertical space between labels on a report.
		/// </summary>
		[
		TypeConverter(typeof(PageUnitConverter)),
		DefaultValue(0.0)
		]
		public double LabelSpacingY
		{
			get { return m_labelSpacingY; }
			set
			{
				if (m_labelSpacingY != value)
				{
					m_labelSpacingY = value;
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Updates the report's print document from the printer settings.
		/// </summary>
		/// <returns>bool</returns>
		public bool UpdateFromPrintDoc()
		{
			PrintDoc PrintDoc = prtReport.DocumentValue;
			// Delegates to the report's print document, which copies its printer page settings
			// back into this layout and reports the result.
			return PrintDoc.UpdateLayoutFromPrintDoc();
		}
		/// <summary>
		/// Gets a dictionary containing replacements for Overlay fields.
		/// </summary>
		[Browsable(false)]
		public IDictionary OverlayReplacements
		{
			get { return m_overlayReplacements; }
		}

		/// <summary>
		/// Returns the current size of the page.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public SizeF PageSize
		{
			get
			{
				// Recomputes only when a size-related setter has run since the last calculation.
				if (m_nNeedSetPageSize)
				{
					SetPageSize();
				}
				return m_pageSize;
			}
		}
		/// <summary>
		/// Returns the parent report of this Layout object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen ParentReport
		{
			get { return prtReport; }
		}
		internal void SetDirty()
		{
			// A layout without a report only skips the dirty mark; no exception is raised.
			if (prtReport != null) prtReport.IsDirty = true;
		}
		internal bool IsNested()
		{
			return prtReport.IsSubreport();
		}

		#region private data

		internal void Initialize()
		{
			//set the properties to the defaults.
			MarginLeft = MarginRight = MarginTop = MarginBottom = KTwip;
			// Default printable width of 6.5 inches, which with two 1-inch margins fills an 8.5
			// inch letter page.
			Width = 6.5 * KTwip;
			Columns = 1;
			ColumnLayout = ColumnLayoutEnum.Down;
			Picture = null;
			Orientation = OrientationEnum.Auto;
			HdrFtrEnum hf = HdrFtrEnum.AllPages;
			PageHeader = PageFooter = hf;
			PictureShow = PictureShowEnum.AllPages;
			PaperSize = PaperKind.Custom;
			CustomWidth = CustomHeight = 0;
			// PictureAlign is set before PictureScale so that the explicit Clip scale wins over
			// any scale the alignment setter assigns.
			PictureAlign = PictureAlignEnum.CenterMiddle;
			PictureScale = PictureScaleEnum.Clip;
			LabelSpacingX = 0;
			LabelSpacingY = 0;
			// Forced here as the setters only raise the flag when a value actually changes.
			m_nNeedSetPageSize = true;

			m_ExportExtraColBottom = 0;
			ResetRenderingCachedData();
		}

		/// <summary>
		/// Resets rendering cached data. 
		/// </summary>
		internal void ResetRenderingCachedData()
		{
			// A subreport shares the root layout's page images, so only the top-level report
			// clears them.
			if (!IsNested())
			{
				this.m_sectionPagers.Clear();
			}
		}
		internal void StartReport()
		{
			// reset cached rendering data.
			ResetRenderingCachedData();

			ExportFilter filter;

			// Page counters, positions and the first page image are set up only for the top-level
			// report; a subreport continues on the pages of its parent.
			if (!IsNested())
			{
				aSections = new ArrayList();
				aOverlays = new ArrayList();
				nMasterSects = 0;
				nColumn = 1;
				m_ExportExtraColBottom = 0;
				nPage = 1;
				nTotalPages = 1;
				m_ExportExtraLeftMargin = m_marginLeft;
				m_ExportExtraTopMargin = m_marginTop;
				m_ExportTopMargin = m_marginTop;
				m_ExportLeftMargin = m_marginLeft;
				// Letter size is assigned first and then replaced by SetPageSize with the custom
				// or printer size.
				m_pageHeight = KLetterHeight;
				m_pageWidth = KLetterWidth;
				m_Export1stColOnThisPage = false;
				m_drawingReportHeader = false;
				m_drawingReportFooter = false;
				m_drawingPageSection = false;
				m_insideReportHeader = false;

				//reset the overlay replacements.
				m_overlayReplacements.Clear();

				SetPageSize();
				// Opens the image for page 1; drawing such as the background picture below needs
				// gPage to exist.
				SetSizeToNextCachedPage(nPage);

				filter = prtReport.GetRootExportFilter();
				if (filter != null) filter.StartReport(prtReport);
			}

            this.RefreshFields(false);

			if (PictureShow == PictureShowEnum.AllPages || PictureShow == PictureShowEnum.FirstPage)
			{
				DrawBackgroundPicture();
            }
			Section	sFooter = prtReport.GetSection(SectionTypeEnum.Footer, false);
			// (sFooter.Start(): this generation's report footer keeps no running totals to start; its aggregates
			// evaluate over the records when it prints)

			Section	section = prtReport.GetSection(SectionTypeEnum.Header, false);

			if ( section != null)
			{
				m_drawingReportHeader = true;
				m_insideReportHeader = true;
				section.Print();
				m_drawingReportHeader = false;
			}

			bool draw = true;
			if (section != null)
			{
				// A report header together with NotWithReportHdr or NotWithReportHdrFtr keeps the
				// first page header off the page the report header starts on.
				if (m_pageHeader == HdrFtrEnum.NotWithReportHdr || m_pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
					draw = false;
            }
			if (nMasterSects != 0)
				draw = false;

			if (IsNested()) draw = false;

			section = prtReport.GetSection(SectionTypeEnum.PageHeader, false);

			if (draw && section != null)
				EmitPageSection(section);
            
			// Everything printed so far, report header and page header, now counts as the top of
			// the page body; BreakPage uses this to detect an empty column.
			m_ExportTopMargin = m_ExportExtraTopMargin;

			DataSource ds = prtReport.DataSourceValue;
		    // Remembers where the data stood at the top of page 1 so BreakPage does not step back
		    // before the first record.
		    nStartRecordBookmark = ds != null ? ds.GetBookmark() : -1;
		}

		internal void EndReport()
		{
			ExportFilter filter = prtReport.GetRootExportFilter();
			// No filter counts as paged output; an unpaged filter does not pin the page footer to
			// the page bottom.
			bool pagedexport = (filter == null || filter.IsPaged());
			m_nNeedSetPageSize = false;

			if (!IsNested()) aSections.Clear();

			Layout parent = prtReport.GetRootLayout();
			// If the current position lies inside the row of details being laid out across the
			// page, it is pushed below that row's tallest detail so the report footer does not
			// overlap it.
			if (parent.m_ExportExtraTopMargin >= parent.m_ExportColumnTop && parent.m_ExportExtraTopMargin <(parent.m_ExportColumnTop + parent.m_ExportColumnHeight))
				parent.m_ExportExtraTopMargin = parent.m_ExportColumnTop + parent.m_ExportColumnHeight;

			Section	bottom = prtReport.GetSection(SectionTypeEnum.Footer, false);

			if (bottom != null)
			{
				m_drawingReportFooter = true;
				bottom.Print();
				m_drawingReportFooter = false;
			}
			
			// A subreport only resolves its overlay values, which ReplaceOverlayVars also copies
			// into the root layout, and leaves page footer, final page and overlays to the
			// top-level report.
			if (IsNested())
			{
				ReplaceOverlayVars();
				return;
			}

			nMasterSects = 0;
			bool draw = true;
			if (bottom != null)
			{
				if (m_pageFooter == HdrFtrEnum.NotWithReportFtr || m_pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					draw = false;
			}

			if (m_insideReportHeader)
			{
				if (m_pageFooter == HdrFtrEnum.NotWithReportHdrFtr || m_pageFooter == HdrFtrEnum.NotWithReportHdr)
					draw = false;
			}

			Section	fb = prtReport.GetSection(SectionTypeEnum.PageFooter, false);

			if (draw && fb != null && !prtReport.Cancel)
			{
				if (pagedexport)
				{
					nColumn = 1;
					// The page footer is placed so its bottom edge meets the bottom margin, e.g.
					// 15840 - 1440 - 720 = 13680 for a 720-twip footer on a letter page.
					m_ExportExtraTopMargin = m_pageHeight - m_marginBottom - fb.RenderHeight;
				}

				EmitPageSection(fb);
			}

			// Stores the last page, which no BreakPage has closed yet.
			CacheAddPage(nPage);

			if ((prtReport.PageCacheCount > 0) && (nPage >= prtReport.PageCacheCount))
			{
				prtReport.Cancel = false;
			}

			EmitOverlays();

			if (filter != null) filter.EndReport();
		}

		internal void EmitOverlays()
		{
			// Overlays are dropped without drawing when there are none or rendering was cancelled.
			if (aOverlays.Count == 0 || prtReport.Cancel)
			{
				aOverlays.Clear();
				return;
			}

			// Values are filled in first so that every overlay sees the final page count and group
			// page numbers.
			ReplaceOverlayVars();

			ExportFilter filter = prtReport.GetRootExportFilter();

			if (filter != null)
			{
				filter.StartOverlays();
			}

			int nOldPage = nPage;

			for (int nCachedPageNo = 0; nCachedPageNo < m_sectionPagers.Count; nCachedPageNo++)
			{
				Image cachedPage = null;
				
				for (int order = 0; order < aOverlays.Count; order++)
				{
					OverlayCoords coords = (OverlayCoords)aOverlays[order];
					// Overlay page numbers are one-based while the cache index is zero-based.
					if (coords.PageNo - 1 == nCachedPageNo)
					{
						if (cachedPage == null)
						{
							// The first overlay found for a page copies that page's image into a
							// fresh metafile, and all overlays for the page are then drawn into
							// that copy.
							cachedPage = (Image)m_sectionPagers[coords.PageNo - 1];
							
							emfPage = m_expMeasurementsCache.CreateMetafile(cachedPage.Size, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
							gPage = Graphics.FromImage(emfPage);
							gPage.PageUnit = GraphicsUnit.Pixel;
							gPage.DrawImageUnscaled(cachedPage, 0, 0);

							// nPage is set to the zero-based cache index while this page's fields
							// are redrawn; the saved value is restored after the loop.
							nPage = nCachedPageNo;							
						}
						string txt = coords.Text;
						// Each key found in the overlay text is replaced by its value; keys are
						// applied in the hashtable's enumeration order.
						foreach (string key in m_overlayReplacements.Keys)
						{
							txt = txt.Replace(key, (string)m_overlayReplacements[key]);
						}
						coords.Field.Text = txt;
						coords.Field.MinWidth = coords.MinWidth;
						coords.Field.CanShrink = coords.CanShrink;
						// The field keeps its recorded size rather than growing with the new text,
						// so it cannot push into content already on the page.
						coords.Field.CanGrow = false;
						coords.Field.Move(coords.PRX, coords.PRY);
					}
				}

				if (cachedPage != null)
				{
					gPage.Dispose();
					gPage = null;
					// The redrawn copy replaces the cached page, so the same index now holds the
					// page with its overlays.
					m_sectionPagers[nCachedPageNo] = emfPage;
					emfPage = null;
					cachedPage = null;
				}
			}
			nPage = nOldPage;

			aOverlays.Clear();
		}

		private void ReplaceOverlayVars()
		{
			// The keys are copied first because values are reassigned inside the loop, and
			// changing a Hashtable while enumerating its Keys throws.
			string[] keys = new string[m_overlayReplacements.Keys.Count];
			m_overlayReplacements.Keys.CopyTo(keys, 0);
			foreach (string key in keys)
			{
				// A key holding two numbers separated by a comma, such as "1,3" followed by "_"
				// and this report's hash code in hex, refers to group 1, entry 3 of its
				// ListPageTops; an index past the end yields "?".
				Match m = Regex.Match(key, "([0-9]+),([0-9]+)");
				if (m.Success)
				{
					string strSuffix = prtReport.GetHashCode().ToString("x");
					// Keys with the pattern but another report's suffix belong to a different
					// report and keep their value.
					if (key.EndsWith("_" + strSuffix))
					{
						int group = int.Parse(m.Groups[1].Value);
						int index = int.Parse(m.Groups[2].Value);
						Group grp = prtReport.Groups[group];
						m_overlayReplacements[key] = index < grp.ListPageTops.Count ? grp.ListPageTops[index].ToString() : "?";
					}
				}
				else
				{
					// Any other key receives the current page number, which at EndReport is the
					// total page count.
					m_overlayReplacements[key] = nPage.ToString();
				}
				if (prtReport.IsSubreport())
				{
					Layout parent = prtReport.GetRootLayout();
					// A subreport copies each value into the root layout, whose EmitOverlays does
					// the drawing.
					parent.m_overlayReplacements[key] = m_overlayReplacements[key];
				}
			}
		}

		internal void EmitPageSection(Section section)
		{
			// Left margin and control offset are saved so the page section can use its own
			// placement without changing where the body continues.
			double saveLeft = m_marginLeft;
			double saveExtra = m_controlExtraPosition;
			if (!section.ParentReport.IsSubreport())
			{
				// A top-level page section is placed at the export left margin; a subreport's page
				// section keeps the current left margin.
				m_marginLeft = m_ExportLeftMargin;
			}
			m_drawingPageSection = true;
			section.PrintSection(true, null);
			m_drawingPageSection = false;
			m_marginLeft = saveLeft;
			m_controlExtraPosition = saveExtra;
		}

		internal void SetPageSize()
		{
			// Cleared first so the PageSize getter does not call back in while the size is being
			// worked out.
			m_nNeedSetPageSize = false;
			m_pageWidth = KLetterWidth;
			m_pageHeight = KLetterHeight;
			// A custom size is used only when both dimensions are positive; otherwise the letter
			// default remains.
			if (m_printerPaperSize == PaperKind.Custom && CustomHeight > 0 && CustomWidth > 0)
			{
				m_pageWidth = CustomWidth;
				m_pageHeight = CustomHeight;
			}

			bool landscape = false;
			try
			{
				// The printer is consulted only when the report asks for printer resolution and at
				// least one printer is installed.
				if (prtReport.UsePrinterResolution && PrinterSettings.InstalledPrinters.Count > 0)
				{
					PrintDocument doc = prtReport.DocumentValue;
					PrinterSettings printerSettings = doc.PrinterSettings;
					PageSettings pageSettings = doc.DefaultPageSettings;
					if (m_printerPaperSize != PaperKind.Custom)
					{
						// A named paper kind is looked up in the printer's list; a printer lacking
						// it keeps its current paper.
						foreach (System.Drawing.Printing.PaperSize size in printerSettings.PaperSizes)
						{
							if (size.Kind == m_printerPaperSize)
							{
								pageSettings.PaperSize = size;
								break;
							}
						}
					}

					if (m_printerPaperSize == PaperKind.Custom && CustomHeight > 0 && CustomWidth > 0)
					{
						// Twips to hundredths of an inch for PaperSize. For example, 12240 / 1440
						// * 100 = 850. Bounds already reflect a landscape setting, so the size is
						// given unrotated.
						double w = CustomWidth / KTwip * 100;
						double h = CustomHeight / KTwip * 100;
						pageSettings.PaperSize = new System.Drawing.Printing.PaperSize("Custom", (int)w, (int)h);
					}

					Rectangle bounds = pageSettings.Bounds;
					if (bounds.Width > 0 && bounds.Height > 0)
					{
						landscape = pageSettings.Landscape;
						// Page bounds are in hundredths of an inch, e.g. 850 / 100 * 1440 = 12240
						// twips.
						m_pageWidth = bounds.Width / 100d * KTwip;
						m_pageHeight = bounds.Height / 100d * KTwip;
					}
				}
			}
			catch {}

			bool swap = false;
			double needed;
			// Explicit orientations swap only if the printer size does not already match, e.g.
			// Landscape with a portrait printer page swaps width and height.
			switch (m_orientation)
			{
				case OrientationEnum.Portrait:
					if (landscape) swap = true;
					break;
				case OrientationEnum.Landscape:
					if (!landscape) swap = true;
					break;
				case OrientationEnum.Auto:
					// Auto needs width times columns plus side margins; e.g. 2 columns of 9360
					// with 1440 margins need 21600, which exceeds 12240 + 700 on a portrait letter
					// page, so the page turns landscape.
					needed = m_width * m_columns + (m_marginLeft + m_marginRight);
					if (needed > m_pageWidth + 700 && m_pageHeight > m_pageWidth) swap = true;
					// A landscape page whose height plus 700 twips already fits the content turns
					// back to portrait.
					if (needed < m_pageHeight + 700 && m_pageHeight < m_pageWidth) swap = true;
					break;
			}

			if (swap)
			{
				double tmp = m_pageWidth;
				m_pageWidth = m_pageHeight;
				m_pageHeight = tmp;
			}
			m_pageSize = new SizeF((float)m_pageWidth, (float)m_pageHeight);
		}

		private void RefreshFields(bool newPage)
		{
			if (prtReport == null) return;

			// Every field is marked for re-evaluation, so its output text is computed again the
			// next time it prints.
			for (int n = 0; n < prtReport.FieldList.Count; n++)
			{
				Field field = (Field)prtReport.FieldList[n];
				// At report start every cached value is cleared. On a new page, running fields
				// keep theirs.
				// this generation's fields keep no running values (aggregates evaluate over the records):
				// every field evaluates again
				field._dirtyOutputText = true;
			}
		}

		private void DrawBackgroundPicture()
		{
			// A subreport draws no background, since the page already belongs to the root report.
			if (IsNested()) return;
			object img;
						
			// A picture bound to a field name is evaluated again on every page, so it can change
			// from page to page.
			if (m_bkgroundPicture != null && m_bkgroundPicture.FieldName != null &&
				m_bkgroundPicture.FieldName.Length > 0)
			{
				img = prtReport.Evaluate(m_bkgroundPicture.FieldName);
				m_bkgroundPicture.LoadFromVar(img);
			}

			// Nothing is drawn without an image or without an open page image.
			if (m_bkgroundPicture == null || m_bkgroundPicture.Image == null || gPage == null)
				return;

			// The picture is confined to the area inside the margins, converted from twips to
			// device pixels.
			Rectangle clip = PrintToExport(m_marginLeft, m_marginTop, m_pageWidth - m_marginLeft - m_marginRight, m_pageHeight - m_marginTop - m_marginBottom);

			aStyle.Draw(gPage, clip, m_bkgroundPicture.Image);
		}

		private void SetSizeToNextCachedPage(int newpage)
		{
			// The page image is sized in points, twips divided by 20; a letter page is 612 by 792.
			SizeF newCacheSize = new SizeF((float)(m_pageWidth / 20d), (float)(m_pageHeight / 20d));
			
			emfPage = m_expMeasurementsCache.CreatePageMetafile(newCacheSize);
			
			gPage = Graphics.FromImage(emfPage);
			gPage.PageUnit = GraphicsUnit.Pixel;

			//emit the comment object with a page size
			const string strInfo = "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n" +
				"<C1MetafileInfo xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" w=\"{0}\" h=\"{1}\" dpiX=\"{2}\" dpiY=\"{3}\" />";

			// Millimeters rounded to one decimal, e.g. 12240 / 1440 * 25.4 = 215.9 for letter
			// width.
			double pageW = Math.Round(m_pageWidth / KTwip * 25.4f, 1);
			double pageH = Math.Round(m_pageHeight / KTwip * 25.4f, 1);

			string strWMF = string.Format(
				CultureInfo.InvariantCulture,
				strInfo, 
				pageW, 
				pageH, 
				m_expMeasurementsCache.GetResolution().X, 
				m_expMeasurementsCache.GetResolution().Y);

			// The page size and resolution are written as a text comment into the page image
			// itself before any content, so readers of the image can find its dimensions.
			ReportTextHelper.AddTextCommentPlain(gPage, strWMF);
			prtReport.FireStartPage();
		}

		private void CacheAddPage(int nextpage)
		{
			// The page's graphics is released before the image is stored; an error during that
			// release is ignored.
			if (gPage != null)
			{
				try
				{
					gPage.Dispose();
				}
				catch {}
				gPage = null;
			}
			// Without an open page image there is nothing to store and no end-of-page event is
			// raised.
			if (emfPage == null) return;

			m_sectionPagers.Add(emfPage);
			emfPage = null;
			prtReport.FireEndPage();
		}
		#endregion
		#region other stuff

		internal void EmitSection (Section sect, out double newLeft, out double newTop)
		{
			// In Down layout a report footer that follows a second or later column is placed below
			// the deepest column and continues at column 1.
			if (m_columnLayout == ColumnLayoutEnum.Down && nColumn>1 && sect.Type == SectionTypeEnum.Footer)
			{
				m_ExportExtraTopMargin = m_ExportExtraColBottom > 0 ? m_ExportExtraColBottom : m_ExportExtraTopMargin;
				nColumn = 1;
			}

			// Columns are laid out per row only when they run across the page and there is more
			// than one; Down columns are handled in BreakPage.
			bool hasColumns = (m_columnLayout != ColumnLayoutEnum.Down && m_columns > 1);

			// Non-detail sections span the full width, so they start at the left margin and below
			// the current row of details.
			if ( hasColumns && sect.Type != SectionTypeEnum.Detail)		// position the section appropriately.
			{
				m_ExportExtraLeftMargin = m_marginLeft;
				if (nColumn > 1)
				{
					m_ExportExtraTopMargin =m_ExportColumnTop+m_ExportColumnHeight;
					nColumn = 1;
				}
			}

			if (hasColumns && sect.Type == SectionTypeEnum.Detail)	// column dependent placement of Details.
			{
				if (nColumn == 1)
				{
					// The first detail of a row fixes the row top and starts its height at 0;
					// AdvancePosition grows it to the tallest detail.
					m_ExportColumnTop = m_ExportExtraTopMargin;
					m_ExportColumnHeight=0;
				}

				m_ExportExtraTopMargin = m_ExportColumnTop;
				// Each detail sits one column width further right, e.g. column 3 with width 3000
				// and margin 1440 starts at 1440 + 2 * 3000 = 7440.
				m_ExportExtraLeftMargin = m_marginLeft + (nColumn-1) * m_width;
				
				newLeft=m_ExportExtraLeftMargin; 
				newTop=m_ExportExtraTopMargin;
				return;
			}

			newTop = m_ExportExtraTopMargin;								// pass it back to caller
			// Page-level sections of the top-level report, and any section printed through
			// EmitPageSection, use the page margin instead of the current column offset.
			bool sectionPerPage = (!sect.ParentReport.IsSubreport() && sect.Type != SectionTypeEnum.Detail && sect.Type <= SectionTypeEnum.PageFooter);
			if (m_drawingPageSection) sectionPerPage = true;

			newLeft = sectionPerPage ? m_marginLeft : m_ExportExtraLeftMargin;		
		}

		internal void AdvancePosition(double top, double height)
		{
			bool hasColumns = (m_columnLayout != ColumnLayoutEnum.Down && m_columns > 1);
			// For across columns the position stays on the row top, moves to the next column and
			// only drops below the row after the last column.
			if (hasColumns && m_sectionType == SectionTypeEnum.Detail)
			{
				if (height > m_ExportColumnHeight) m_ExportColumnHeight = height;

				m_ExportExtraTopMargin = m_ExportColumnTop;
				nColumn++;
				if (nColumn > m_columns)
				{
					m_ExportExtraTopMargin = m_ExportColumnTop + m_ExportColumnHeight;
					nColumn = 1;
				}
				return;
			}

			// A section placed below the current position adds the gap as well, e.g. current 2000,
			// top 2100, height 500 gives 2600.
			if (top != m_ExportExtraTopMargin)
				height += top - m_ExportExtraTopMargin;

			m_ExportExtraTopMargin += height;
		}

		internal double GetAvailableHeight()
		{
			ExportFilter filter = prtReport.GetRootExportFilter();
			// Unpaged output never runs out of room.
			if (filter != null && !filter.IsPaged()) return KUnpagedHeight;

			// Room from the current position to the bottom margin, minus the page footer if it
			// will print, e.g. 15840 - 1440 - 3000 - 720 = 10680.
			double available = m_pageHeight - m_marginBottom - m_ExportExtraTopMargin;
			Section footer = prtReport.GetSection(SectionTypeEnum.PageFooter, false);
			// The page footer is not reserved on page 1 when a report header exists and the footer
			// is set to be left off report header pages.
			if (nPage == 1 && prtReport.GetSection(SectionTypeEnum.Header, false) != null)
			{
				if (PageFooter == HdrFtrEnum.NotWithReportHdr || PageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					footer = null;
			}
			if (m_sectionType == SectionTypeEnum.Footer)
			{
				if (m_pageFooter == HdrFtrEnum.NotWithReportFtr || m_pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					footer = null;
			}
			if (footer != null) available -= footer.RenderHeight;

			return available;
		}

		internal void BreakPage(int sectpattern, bool withfields)
		{
			// Breaks are ignored while a page section prints, so page headers and footers cannot
			// start new pages themselves.
			if (m_drawingPageSection) return;

			ExportFilter filter = prtReport.GetRootExportFilter();
			bool unpagedexport = false;
			if (filter != null && !filter.IsPaged()) unpagedexport = true;

			// A pending break is only remembered and applied with the next real break; unpaged
			// output drops it.
			if ((sectpattern & KBreakPending) != 0)
			{
				if (unpagedexport) return;

				nMasterSects = sectpattern;
				return;
			}

			sectpattern |= nMasterSects;		// if previous section was same/with, apply it here
			nMasterSects = 0;

			m_controlExtraPosition = 0;

			// A new column is taken instead of a page only in Down layout, before the last column,
			// without a forced page, and never for page-level sections.
			bool bNewColumn = m_columnLayout == ColumnLayoutEnum.Down;
			if (nColumn >= m_columns || (sectpattern & KForceNewPage) != 0) bNewColumn = false;
			if (m_sectionType != SectionTypeEnum.Detail && m_sectionType <= SectionTypeEnum.PageFooter) bNewColumn = false;

			if (unpagedexport && !bNewColumn) return;

			Section section;

			if (bNewColumn)
			{
				// Nothing printed since the top of this column, so moving on would leave it empty.
				if (m_ExportExtraTopMargin <= m_ExportTopMargin) return;

				m_ExportExtraLeftMargin = m_marginLeft + nColumn * m_width;
				nColumn++;
				// Keeps the lowest column bottom on this page for a later report footer.
				m_ExportExtraColBottom = m_ExportExtraTopMargin > m_ExportExtraColBottom ? m_ExportExtraTopMargin : m_ExportExtraColBottom;
				m_ExportExtraTopMargin = m_ExportTopMargin;

				ArrayList oldSections = aSections;
				aSections = new ArrayList();

				// Group headers marked Repeat are printed again at the top of the new column.
				foreach (SectionInfo si in oldSections)
				{
					aSections.Add(si);
					if (si.HasFields)
					{
						section = si.TheSection.GetHead(false);
						if (section.Repeat)
						{
							SectionTypeEnum savetype = m_sectionType;
							if (Columns > 1 && ColumnLayout == ColumnLayoutEnum.Down)
								section.PrintSection(true, null);
							else
								EmitPageSection(section);
							m_sectionType = savetype;
						}
					}
				}
				return;
			}

			section = prtReport.GetSection(SectionTypeEnum.PageFooter, false);

			// Page footer suppression follows the report footer and report header rules of the
			// PageFooter setting.
			if (m_drawingReportFooter && m_sectionType == SectionTypeEnum.Footer)
			{
				if (m_pageFooter == HdrFtrEnum.NotWithReportFtr || m_pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					section = null;
			}

			if (m_drawingReportHeader || m_insideReportHeader ||
				this.m_lastSectionType == SectionTypeEnum.Header)
			{
				if (m_pageFooter == HdrFtrEnum.NotWithReportHdr || m_pageFooter == HdrFtrEnum.NotWithReportHdrFtr)
					section = null;
			}

			if (unpagedexport)
				section = null;

			DataSource ds = prtReport.DataSourceValue;

			if (section != null) 
			{
				// this is really necessary for proper footer rendering
				nColumn = 1;
				// Column position is reset and the footer is pinned to the bottom margin before
				// printing.
				m_ExportExtraTopMargin = m_pageHeight - m_marginBottom - section.RenderHeight;

				SectionTypeEnum save = m_sectionType;

				if (withfields && ds != null)
				{
					// The footer is printed with the data moved back one record, so its fields
					// show the last record printed on this page, unless the page started at the
					// current record; the position is restored afterwards.
					int pos = ds.GetBookmark();
					if (pos != nStartRecordBookmark)
						ds.MovePrevious();
					EmitPageSection(section);
					ds.SetBookmark(pos);
				}
				else
					EmitPageSection(section);

				m_sectionType = save;
			}
				
			// Once the configured page cache limit is reached, rendering stops adding pages and
			// marks all cached pages as emitted.
			if (prtReport.PageCacheCount>0 && nPage>=prtReport.PageCacheCount)
			{
				prtReport.EmittedAllCachedPages = true;
				return;
			}

			CacheAddPage(nPage);
			if (prtReport.EmittedAllCachedPages) return;

			nPage ++;
			this.nTotalPages ++;

			foreach(SectionInfo sectionInfo in aSections)
			{
				Group grinf = sectionInfo.TheSection;
				ArrayList gix = grinf.ListPageTops;
				// Groups that count pages per group have their latest page count raised by one for
				// the new page.
				if ((gix.Count > 0) && grinf.PagePerGroup)
					gix[gix.Count-1]=(int)gix[gix.Count-1] + 1;
			}
					
			this.SetSizeToNextCachedPage(nPage);
					
			if (filter!=null)
				filter.NewPage();
				
			// The new page's body starts at the top and left margins with a single fresh column.
			nColumn = 1;
			m_ExportExtraTopMargin = m_marginTop;
			m_ExportExtraLeftMargin = m_marginLeft;
			m_ExportExtraColBottom = 0;
			m_Export1stColOnThisPage = false;
			// The report header flag does not carry past the first break, so later pages are no
			// longer treated as report header pages.
			m_insideReportHeader = false;

			if (PictureShow == PictureShowEnum.AllPages || PictureShow == PictureShowEnum.AllButFirstPage)
			{
				DrawBackgroundPicture();
			}

			this.RefreshFields(true);

			section = prtReport.GetSection(SectionTypeEnum.PageHeader, false);
			if (m_drawingReportFooter)
			{
				if (m_pageHeader == HdrFtrEnum.NotWithReportFtr || m_pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
					section = null;
			}

			if (m_insideReportHeader)
			{
				if (m_pageHeader == HdrFtrEnum.NotWithReportHdr || m_pageHeader == HdrFtrEnum.NotWithReportHdrFtr)
					section = null;
			}

			// A page header is never printed while the report header is still printing across a
			// break.
			if (m_drawingReportHeader)
				section = null;

			if (unpagedexport)
				section = null;
				
			if (section != null) 
			{
				SectionTypeEnum headerType = m_sectionType;
				EmitPageSection(section);
				m_sectionType = headerType;
			}

			// The top of the body and the first row of across columns start just below the page
			// header.
			m_ExportTopMargin = m_ExportExtraTopMargin;
			m_ExportColumnTop = m_ExportExtraTopMargin;
			m_ExportColumnHeight = 0;
			
            // Records where the data stands at the top of this page for the next page footer.
            nStartRecordBookmark = ds != null ? ds.GetBookmark() : -1;

			if (!unpagedexport)
			{
				// Repeating group headers are reprinted below the page header, in the order the
				// groups were entered.
				ArrayList previousSections = aSections;
				aSections = new ArrayList();

				foreach(SectionInfo info in previousSections)
				{
					aSections.Add(info); 
					if (info.HasFields)
					{
						section = info.TheSection.GetHead(false);
						if (section.Repeat)
						{
							SectionTypeEnum infoType = m_sectionType;
							if (Columns > 1 && ColumnLayout == ColumnLayoutEnum.Down)
								section.PrintSection(true, null);
							else
								EmitPageSection(section);
							m_sectionType = infoType;
						}
					}
				}
			}
		}

		internal void BreakPage()	
		{
			// A plain break with no pattern bits and no record step-back for the page footer.
			this.BreakPage(0, false);
		}

		internal void BreakPage(int sectpattern)	
		{
			this.BreakPage(sectpattern, false);
		}

		// CheckSectionCount returns true if the group key of a section belonging to the current report has changed.
		internal bool CheckSectionCount ()
		{
			int x = this.aSections.Count;
			// With no entries recorded, no group can have changed.
			if (x == 0) return false;

			// Only entries belonging to the same report as the last entry are compared, so groups
			// of an outer report are not checked from within a subreport.
			TalleRen rep = ((SectionInfo)aSections[x-1]).TheSection.report;
			for(int n=0;n<x;n++)
			{
				SectionInfo sectionInfo = (SectionInfo)aSections[n];
				TalleRen rep2 = sectionInfo.TheSection.report;
				if ((object)rep2 == (object)rep)
				{
					object hl = sectionInfo.TheSection.GetValue();
					// A null group value is compared as an empty string.
					if (hl == null)
						hl = string.Empty;
					if (hl.ToString() != sectionInfo.GroupKey.ToString())
						return true;
				}
			}
			return false;
		}

		#endregion

		#region Local methods

		internal double Twip2Dev(int size)
		{
			// Scales by 1440 divided by the horizontal resolution, e.g. 96 at 96 dpi gives 1440.
			return size * KTwip / m_expMeasurementsCache.GetResolution().X;
		}
		internal double Pixel2Dev(int size)
		{
			return size * KTwip / m_expMeasurementsCache.GetResolution().Y;
		}
		
		internal int Dev2Twip(double size)
		{
			// Rounds to the nearest integer using the horizontal resolution, e.g. 1440 twips at 96
			// dpi gives 96.
			return (int)(size * m_expMeasurementsCache.GetResolution().X / KTwip + 0.5d);
		}
		internal int Dev2Pixel(double size)
		{
			// Same as Dev2Twip but with the vertical resolution, so heights and tops scale
			// correctly when the resolutions differ.
			return (int)(size * m_expMeasurementsCache.GetResolution().Y / KTwip + 0.5d);
		}
		internal Rectangle PrintToExport(double left, double top, double width, double height)
		{
			// Horizontal values go through Dev2Twip and vertical ones through Dev2Pixel, each with
			// its own resolution.
			return new Rectangle(Dev2Twip(left), Dev2Pixel(top), Dev2Twip(width), Dev2Pixel(height));
		}
		internal Rectangle TwipToExport(int left, int top, int width, int height)
		{
			// The reverse mapping of PrintToExport; results are truncated toward zero rather than
			// rounded.
			return new Rectangle(
				(int)Twip2Dev(left),
				(int)Pixel2Dev(top),
				(int)Twip2Dev(width),
				(int)Pixel2Dev(height));
		}

		internal Rectangle PrintToExport(Rectangle bounds)
		{
			return PrintToExport(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
		}
		internal Rectangle TwipToExport(Rectangle bounds)
		{
			return TwipToExport(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
		}
		#endregion
	}
}
