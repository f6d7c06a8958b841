/*
 * Exposes the document's page setup to report scripts: margins, column count, page header and
 * footer rules, and the watermark picture. Getters mostly read the Default page layout. Setters
 * write both CurrentPageLayout and Default, and for watermarks FirstPage as well, so all of them
 * stay in step. Every setter that changes layout does nothing on a subreport. Several values are
 * read from document tags, with a page-settings value passed as the alternative, and PageHeader
 * and PageFooter store their choice in such tags.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.TalleRen;
using C1.FenleVel.Import;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class Layout
	{
		private TalleRen _report;

		internal Layout(TalleRen report)
		{
			_report = report;
		}

		/// <summary>
		/// True only for the top-level report; setters return early otherwise, so assignments made
		/// from a subreport's script are silently dropped.
		/// </summary>
		private bool IsTopParentReport
		{
			get { return _report.ParentReport == null; }
		}

		public double Width
		{
			// The width of the first column of the default layout.
			get { return _report.Document.PageLayouts.Default.Columns[0].Width.Value; 			}
			set {	}
		}

		public double MarginLeft
		{
			get { return _report.Document.PageLayouts.Default.PageSettings.LeftMargin.Value;	}
			// Values are taken as twips and written to the current layout as well as the default
			// one, so the change reaches the page in progress and the pages after it.
			set { 
				if (!IsTopParentReport)
					return;
				_report.Document.CurrentPageLayout.PageSettings.LeftMargin	= new Unit(value, UnitTypeEnum.Twip);
				_report.Document.PageLayouts.Default.PageSettings.LeftMargin= new Unit(value, UnitTypeEnum.Twip);
			}
		}

		public double MarginTop
		{
			get { return _report.Document.PageLayouts.Default.PageSettings.TopMargin.Value;		}
			set { 
				if (!IsTopParentReport)
					return;
				_report.Document.CurrentPageLayout.PageSettings.TopMargin	= new Unit(value, UnitTypeEnum.Twip);
				_report.Document.PageLayouts.Default.PageSettings.TopMargin	= new Unit(value, UnitTypeEnum.Twip);
			}
		}

		public double MarginRight
		{
			get { return _report.Document.PageLayouts.Default.PageSettings.RightMargin.Value;	}
			set { 
				if (!IsTopParentReport)
					return;
				_report.Document.CurrentPageLayout.PageSettings.RightMargin	= new Unit(value, UnitTypeEnum.Twip);
				_report.Document.PageLayouts.Default.PageSettings.RightMargin = new Unit(value, UnitTypeEnum.Twip);
			}
		}

		public double MarginBottom
		{
			get { return _report.Document.PageLayouts.Default.PageSettings.BottomMargin.Value;	}
			set {
				if (!IsTopParentReport)
					return;
				_report.Document.CurrentPageLayout.PageSettings.BottomMargin = new Unit(value, UnitTypeEnum.Twip);		
				_report.Document.PageLayouts.Default.PageSettings.BottomMargin = new Unit(value, UnitTypeEnum.Twip);			
			}
		}

		public int Columns
		{
			get { return _report.Document.PageLayout.Columns.Count;								}
			// Rebuilds the columns of both layouts with value columns, each as wide as the current
			// first column. That width is read before the lists are cleared; for example, 3 with a
			// 2880-twip first column yields three 2880-twip columns in each layout. Zero or a
			// negative value throws ArgumentException.
			set { 
				if (!IsTopParentReport)
					return;
				if (value <= 0)
					throw new ArgumentException(Strings.Layout.Errors.InvalidColumnCount);
				Unit unit = _report.Document.CurrentPageLayout.Columns[0].Width;
				_report.Document.PageLayouts.Default.Columns.Clear();
				_report.Document.CurrentPageLayout.Columns.Clear();
				for (int i = 0; i < value; i++)
				{
					_report.Document.PageLayouts.Default.Columns.Add(unit, Unit.Empty);
					_report.Document.CurrentPageLayout.Columns.Add(unit, Unit.Empty);
				}
			}
		}

		public PaperKind PaperSize
		{
			// Reads the ImportedDataPaperSize tag, with the default layout's paper kind passed as
			// the alternative value.
			get { return (PaperKind)_report.Document.GetTagValue(
					   "ImportedDataPaperSize", _report.Document.PageLayouts.Default.PageSettings.PaperKind); }
			set {	}
		}

		public double CustomWidth
		{
			// The custom size and orientation follow the same pattern: a tag first, with the
			// default page settings passed as the alternative.
			get { return (double)_report.Document.GetTagValue(
					   "ImportedDataCustomWidth", _report.Document.PageLayouts.Default.PageSettings.Width.Value); }
			set {	}
		}

		public double CustomHeight
		{
			get { return (double)_report.Document.GetTagValue(
					   "ImportedDataCustomHeight", _report.Document.PageLayouts.Default.PageSettings.Height.Value); }
			set {	}
		}

		public OrientationEnum Orientation
		{
			get { return (OrientationEnum)_report.Document.GetTagValue(
						"ImportedDataOrientation", _report.Document.PageLayouts.Default.PageSettings.Landscape ? OrientationEnum.Landscape : OrientationEnum.Portrait);		}
			set {	}
		}

		public HdrFtrEnum PageHeader
		{
			// Reads the ImportedDataPageHeader tag, with AllPages as the alternative.
			get { return (HdrFtrEnum)_report.Document.GetTagValue(
						"ImportedDataPageHeader", HdrFtrEnum.AllPages); }
			// Returns early when the value is unchanged. Otherwise it records the choice in the
			// tag, sets whether the header prints on the first and last pages, and shows or
			// collapses the PageHeader section of the body.
			set
			{
				if (!IsTopParentReport)
					return;
				if (PageHeader == value)
					return;
				_report.Document.SetTagValue("ImportedDataPageHeader", value);

				// Find section
				RenderSection pageHeader = null;
				// Only the first PageHeader section among the body's direct children is found; if
				// there is none, only the layout flags change.
				foreach (RenderObject ro in _report.Document.Body.Children)
				{
					RenderSection section = ro as RenderSection;
					if (section != null &&
						section.Type == SectionTypeEnum.PageHeader)
					{
						pageHeader = section;
						break;
					}
				}
				// Set page layout and section visibility
				switch(value)
				{
					case HdrFtrEnum.AllPages:
					case HdrFtrEnum.NotWithReportFtr:
                        _report.Document.PageLayouts.PrintHeaderOnFirstPage = true;
                        _report.Document.PageLayouts.PrintHeaderOnLastPage = true;
						if (pageHeader != null)
							pageHeader.Visibility = VisibilityEnum.Visible;
						break;
					case HdrFtrEnum.NotWithReportHdr:
					case HdrFtrEnum.NotWithReportHdrFtr:
                        _report.Document.PageLayouts.PrintHeaderOnFirstPage = false;
                        // NotWithReportHdr still prints the header on the last page, while
                        // NotWithReportHdrFtr drops it there too.
                        _report.Document.PageLayouts.PrintHeaderOnLastPage = value == HdrFtrEnum.NotWithReportHdr;
						if (pageHeader != null)
							pageHeader.Visibility = VisibilityEnum.Collapse;
						break;
				}
			}
		}

		public HdrFtrEnum PageFooter
		{
			get { return (HdrFtrEnum)_report.Document.GetTagValue(
						"ImportedDataPageFooter", HdrFtrEnum.AllPages);					}
			set
			{
				if (!IsTopParentReport)
					return;
				if (PageFooter == value)
					return;
				_report.Document.SetTagValue("ImportedDataPageFooter", value);
				// Footer rules mirror the header ones and touch only layout flags: AllPages and
				// NotWithReportHdr print the footer on both the first and last pages.
				switch(value)
				{
					case HdrFtrEnum.AllPages:
					case HdrFtrEnum.NotWithReportHdr:
                        _report.Document.PageLayouts.PrintFooterOnFirstPage = true;
                        _report.Document.PageLayouts.PrintFooterOnLastPage = true;
						break;
					case HdrFtrEnum.NotWithReportFtr:
					case HdrFtrEnum.NotWithReportHdrFtr:
                        // NotWithReportFtr keeps the footer on the first page only;
                        // NotWithReportHdrFtr drops it from both.
                        _report.Document.PageLayouts.PrintFooterOnFirstPage = value == HdrFtrEnum.NotWithReportFtr;
                        _report.Document.PageLayouts.PrintFooterOnLastPage = false;
						break;
				}
 			}
		}

		public object Picture
		{
			// The watermark of the current layout is read as a RenderField.
			get { return ((RenderField)_report.Document.CurrentPageLayout.Watermark).Picture; }
			set
			{
				if (!IsTopParentReport)
					return;
				((RenderField)_report.Document.CurrentPageLayout.Watermark).Picture = value;
				((RenderField)_report.Document.PageLayouts.Default.Watermark).Picture = value;
				((RenderField)_report.Document.PageLayouts.FirstPage.Watermark).Picture = value;
			}
		}

		public PictureAlignEnum PictureAlign
		{
			get
			{
				PictureAlignEnum align;
				PictureScaleEnum scale;

				// GetPictureProps decodes both alignment and scale from the watermark, and only
				// the alignment is returned here.
				TalleRenImporter.GetPictureProps(_report.Document.CurrentPageLayout.Watermark,
					out align, 
					out scale);
				return align;
			}
			set
			{
				if (!IsTopParentReport)
					return;

				PictureAlignEnum oldAlign;
				PictureScaleEnum oldScale;

				// The current scale is read first so that it is kept when the alignment is
				// re-encoded. All three watermarks are rewritten only when the alignment actually
				// changes.
				TalleRenImporter.GetPictureProps(_report.Document.CurrentPageLayout.Watermark,
					out oldAlign, 
					out oldScale);

				if (oldAlign != value)
				{
					TalleRenUtils.PicturePropsToImageAlign(value, oldScale, _report.Document.CurrentPageLayout.Watermark);
					TalleRenUtils.PicturePropsToImageAlign(value, oldScale, _report.Document.PageLayouts.Default.Watermark);
					TalleRenUtils.PicturePropsToImageAlign(value, oldScale, _report.Document.PageLayouts.FirstPage.Watermark);
				}
			}

		}

		public PictureScaleEnum PictureScale
		{
			get
			{
				PictureAlignEnum align;
				PictureScaleEnum scale;

				TalleRenImporter.GetPictureProps(_report.Document.CurrentPageLayout.Watermark,
					out align, 
					out scale);

				return scale;
			}
			set
			{
				if (!IsTopParentReport)
					return;

				PictureAlignEnum oldAlign;
				PictureScaleEnum oldScale;

				// The same as PictureAlign, with the alignment kept and the scale replaced.
				TalleRenImporter.GetPictureProps(_report.Document.CurrentPageLayout.Watermark,
					out oldAlign, 
					out oldScale);

				if (oldScale != value)
				{
					TalleRenUtils.PicturePropsToImageAlign(oldAlign, value, _report.Document.CurrentPageLayout.Watermark);
					TalleRenUtils.PicturePropsToImageAlign(oldAlign, value, _report.Document.PageLayouts.Default.Watermark);
					TalleRenUtils.PicturePropsToImageAlign(oldAlign, value, _report.Document.PageLayouts.FirstPage.Watermark);
				}
			}
		}

        /// <summary>
        /// Checks if watermark should be printed on first page and other pages
        /// </summary>
        public PictureShowEnum PictureShow
        {
            get
            {
                // The local named defaultField is read from FirstPage and firstPageField from
                // Default. Both visible gives AllPages, only the FirstPage one gives FirstPage,
                // only the Default one gives AllButFirstPage, and neither gives NoPages.
                RenderField defaultField = (RenderField)_report.Document.PageLayouts.FirstPage.Watermark;
                RenderField firstPageField = (RenderField)_report.Document.PageLayouts.Default.Watermark;

                if (defaultField.Visibility == VisibilityEnum.Visible &&
                    firstPageField.Visibility == VisibilityEnum.Visible)
                    return PictureShowEnum.AllPages;
                if (defaultField.Visibility == VisibilityEnum.Visible)
                    return PictureShowEnum.FirstPage;
                if (firstPageField.Visibility == VisibilityEnum.Visible)
                    return PictureShowEnum.AllButFirstPage;
                
                return PictureShowEnum.NoPages;
            }

            set
            {
				if (!IsTopParentReport)
					return;

                RenderField firstPageField = (RenderField)_report.Document.PageLayouts.FirstPage.Watermark;
                RenderField defaultField = (RenderField)_report.Document.PageLayouts.Default.Watermark;

                // Watermarks are switched off with Hidden, not Collapse.
                switch (value)
                {
                    case PictureShowEnum.AllButFirstPage:
                        firstPageField.Visibility = VisibilityEnum.Hidden;
                        defaultField.Visibility = VisibilityEnum.Visible;
                        break;
                    case PictureShowEnum.AllPages:
                        firstPageField.Visibility = VisibilityEnum.Visible;
                        defaultField.Visibility = VisibilityEnum.Visible;
                        break;
                    case PictureShowEnum.FirstPage:
                        firstPageField.Visibility = VisibilityEnum.Visible;
                        defaultField.Visibility = VisibilityEnum.Hidden;
                        break;
                    case PictureShowEnum.NoPages:
                        firstPageField.Visibility = VisibilityEnum.Hidden;
                        defaultField.Visibility = VisibilityEnum.Hidden;
                        break;
                }
            }
        }

        public SizeF PageSize
        {
            get
            {
                // The full resolved size of the current page, converted to float.
                return new SizeF((float)_report.Document.CurrentPage.ResolvedPage.FullWidth, (float)_report.Document.CurrentPage.ResolvedPage.FullHeight);
            }
        }
	}
}
