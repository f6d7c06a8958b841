// Written from their callers: what 109's Layout.cs (the report's layout and paginating engine, compiled
// into this assembly) lacks for this generation of the report. The sections (Section.LayoutAndPrinting.cs), fields and
// TalleRen.cs read the engine's state and call it under their own names (cy, cyMax, GetZ, SetNewPage,
// DrawField, InitEngine, Pages, ...): each is named here over 109's state and methods (the cursor
// m_ExportExtraTopMargin, EmitSection/AdvancePosition, BreakPage, the overlays, the page cache
// m_sectionPagers). Beside it: the page cache (SectionPagers), the reference device and page recorder
// (ExportMeasurementsCache), the repeated group headers' entries (SectionInfo) and the overlays' entries
// (OverlayCoords) that 109's Layout creates.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C1.Win.TalleRen
{
	public partial class Layout
	{
		/// <summary>The cursor: where the next section starts, in twips from the page's top.</summary>
		internal double cy
		{
			get { return m_ExportExtraTopMargin; }
			set { m_ExportExtraTopMargin = value; }
		}

		/// <summary>Where the page's body ends (above the page footer).</summary>
		internal double cyMax
		{
			get { return m_ExportExtraTopMargin + GetAvailableHeight(); }
		}

		internal double cyPage
		{
			get { return m_pageHeight; }
		}

		/// <summary>The left of the column being printed (the margin for page sections).</summary>
		internal double cx
		{
			get { return m_drawingPageSection ? m_marginLeft : m_ExportExtraLeftMargin; }
		}

		/// <summary>The page being drawn.</summary>
		internal Graphics _g
		{
			get { return gPage; }
		}

		internal int _y
		{
			get { return nPage; }
		}

		internal int _x
		{
			get { return nColumn; }
		}

		/// <summary>Something was printed on the page, so a page break makes sense (cleared on a new page).</summary>
		internal bool _bNewPage
		{
			get { return m_Export1stColOnThisPage; }
			set { m_Export1stColOnThisPage = value; }
		}

		/// <summary>A page break pending from a section's ForcePageBreak After.</summary>
		internal int _newPage
		{
			get { return nMasterSects; }
		}

		internal SectionTypeEnum _currSection
		{
			set { m_sectionType = value; }
		}

		internal SectionTypeEnum _curPageSection
		{
			set { m_lastSectionType = value; }
		}

		/// <summary>Where the body starts below the page header.</summary>
		internal double _contentTopMargin
		{
			get { return m_ExportTopMargin; }
		}

		/// <summary>Sections print whole, without page breaks inside them.</summary>
		internal bool doKeepTogether;

		/// <summary>Images a run loaded (cleared when the run ends).</summary>
		internal Hashtable ImageCache = new Hashtable();

		/// <summary>The width of a column of the report's body.</summary>
		internal double cxMaxPrintableArea
		{
			get { return m_width; }
		}

		internal int ConvInchToDevicePoint(double twips)
		{
			return Dev2Twip(twips);
		}

		internal Rectangle ConvInchToDevicePoint(Rectangle twips)
		{
			return PrintToExport(twips);
		}

		internal double ConvDevicePointToTwips(int pixels)
		{
			return Twip2Dev(pixels);
		}

		/// <summary>The rendered pages.</summary>
		internal RenderTarget Pages
		{
			get { return m_sectionPagers; }
			set
			{
				SectionPagers pages = (SectionPagers)value;
				if (pages.Listener == null)
					pages.Listener = m_sectionPagers.Listener;
				m_sectionPagers = pages;
			}
		}

		/// <summary>Starts a run: parses the groups' keys and the fields' expressions, then 109's StartReport.</summary>
		internal void InitEngine()
		{
			foreach (Group g in prtReport.GroupList)
				g.Compile();
			foreach (Field f in prtReport.FieldList)
				f.Compile();
			StartReport();
		}

		internal void DocumentPropertiesChanged(bool usePrinterResolution)
		{
			m_nNeedSetPageSize = true;
		}

		/// <summary>Where the section starts (zy) and ends (zFooter) on the page.</summary>
		internal void GetZ(Section s, out double zy, out double zFooter)
		{
			double left;
			EmitSection(s, out left, out zy);
			zFooter = zy + s.renderHeight;
		}

		/// <summary>A section was printed: the cursor moves below it.</summary>
		internal void FlushHorz(double zFooter, double height)
		{
			AdvancePosition(m_ExportExtraTopMargin, height);
		}

		internal void SetNewPage(int flags)
		{
			BreakPage(flags);
		}

		internal void NextPage(int flags, bool force)
		{
			BreakPage(flags);
		}

		/// <summary>
		/// Draws a field on the page; a text showing the page count becomes an overlay, drawn by
		/// EmitOverlays when the count is known.
		/// </summary>
		internal void DrawField(Field f, Rectangle rcTwips, string text)
		{
			if (gPage == null)
				return;
			if (text != null && text.IndexOf(ReportScript.STR_PAGESTAG) > -1)
			{
				m_overlayReplacements[ReportScript.STR_PAGESTAG] = string.Empty;
				aOverlays.Add(new OverlayCoords(nPage, f, text, rcTwips));
				return;
			}
			f.Draw(gPage, PrintToExport(rcTwips), text);
		}
	}

	/// <summary>The rendered pages, in order (the page list the print document and the exports read).</summary>
	internal class SectionPagers : RenderTarget
	{
	}

	/// <summary>A group whose run is being printed: its header repeats at the top of a new page or column.</summary>
	internal class SectionInfo
	{
		internal Group TheSection;
		internal object GroupKey;
		internal bool HasFields;	// the group has a header to repeat

		internal SectionInfo(Group group, object key)
		{
			TheSection = group;
			GroupKey = key == null ? string.Empty : key;
			HasFields = group.GetHead(true) != null;
		}
	}

	/// <summary>A field showing the page count, drawn over its page when the count is known.</summary>
	internal class OverlayCoords
	{
		internal int PageNo;
		internal Field Field;		// a copy: EmitOverlays sets its text
		internal string Text;
		internal double PRX, PRY;	// its place on the page, in twips
		internal double MinWidth;
		internal bool CanShrink;

		internal OverlayCoords(int pageNo, Field field, string text, Rectangle rcTwips)
		{
			PageNo = pageNo;
			Field = (Field)field.Clone();
			Field._renderHeight = rcTwips.Height;
			Text = text;
			PRX = rcTwips.X;
			PRY = rcTwips.Y;
			MinWidth = rcTwips.Width;
			CanShrink = field.CanShrink;
		}
	}

	/// <summary>
	/// The device the pages are measured and recorded against (the reference device context) and the
	/// pages' recorder. Where GDI+ records metafiles (Windows) a page is a metafile; Mono's libgdiplus
	/// records empty metafiles, so there a page is a bitmap at the reference device's resolution.
	/// </summary>
	internal class ExportMeasurementsCache : IDisposable
	{
		internal DeviceContext ReferenceDC = new DeviceContext();
		static readonly bool RecordsMetafiles = Type.GetType("Mono.Runtime") == null;

		/// <summary>The reference device's resolution, in dots per inch.</summary>
		internal PointF GetResolution()
		{
			Graphics g = ReferenceDC.Graphics;
			return new PointF(g.DpiX, g.DpiY);
		}

		/// <summary>A page of the given size in points, white where it is a bitmap.</summary>
		internal Image CreatePageMetafile(SizeF sizeInPoints)
		{
			PointF dpi = GetResolution();
			Size px = new Size(Math.Max(1, (int)Math.Round(sizeInPoints.Width * dpi.X / 72)), Math.Max(1, (int)Math.Round(sizeInPoints.Height * dpi.Y / 72)));
			Image page = CreateMetafile(px, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
			if (page is Bitmap)
				using (Graphics g = Graphics.FromImage(page))
					g.Clear(Color.White);
			return page;
		}

		internal Image CreateMetafile(Size size, MetafileFrameUnit unit, EmfType type)
		{
			if (RecordsMetafiles)
				return ReferenceDC.GetHenhmetafile(new MemoryStream(), size, unit, type);
			PointF dpi = GetResolution();
			Bitmap bmp = new Bitmap(size.Width, size.Height);
			bmp.SetResolution(dpi.X, dpi.Y);
			return bmp;
		}

		public void Dispose()
		{
			ReferenceDC.Dispose();
		}
	}
}
