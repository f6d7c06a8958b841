/*
 * Paints the preview pane, converts points between client, preview and page coordinates, and
 * carries the public scroll, search, file, page-setup and print operations. OnPaint fills the area
 * outside the preview rectangle and scrollbars, then sets up a zoom-and-scroll transform so that
 * each PageDesc in the _pageDescs grid is drawn in preview space by _paintPage, with margin
 * shading and a frame on top. Printer geometry comes from _getPrinterSettings, which creates
 * settings lazily according to PrinterAccess, and from _setPrinterSettings, which keeps
 * _printerPageSize and _printableArea in screen pixels. The coordinate helpers undo the same chain
 * of transforms that OnPaint builds.
 */
namespace C1.Win.FenleVel
{
	using System;
	using System.IO;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using System.IO.IsolatedStorage;
	using C1.FenleVel;
	using C1.Util.Win;
	using C1.Win.FenleVel.Design;
	using C1.FenleVel.Localization;
	using C1.FenleVel.Export;

	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, ICollectionOwner, IC1RuntimeSupport, IC1LibrarySupport
	{
		#region Overriden methods
		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting is skipped only when _inPageLayout is above 1, so a value of exactly 1
			// still paints.
			if (_inPageLayout > 1)
				return;

			if (CompatibilityOptions.LegacyMouseTrack)
				_drawMousePosTracks(false);

			// Draw the background
			GraphicsState gs = e.Graphics.Save(); 
			try
			{
				// The original clip is saved and put back with Replace below; without that, the
				// exclusion of PreviewRectangle would also hide every page drawn afterwards.
				Region clip = e.Graphics.Clip;
				e.Graphics.SetClip(PreviewRectangle, CombineMode.Exclude);
				e.Graphics.SetClip(_hscrollbar.Bounds, CombineMode.Exclude);
				e.Graphics.SetClip(_vscrollbar.Bounds, CombineMode.Exclude);
				// With the three exclusions in place, this fill reaches only the area outside the
				// preview rectangle and the two scrollbars.
				e.Graphics.FillRectangle(SystemBrushes.Control, e.ClipRectangle);

				e.Graphics.SetClip(clip, CombineMode.Replace);

				// Draw the pages
				e.Graphics.SetClip(PreviewRectangle, CombineMode.Intersect);
				// GDI+ prepends these transforms, so a preview point p lands at
				// PreviewRectangle.Location + ZoomFactor * (p + _scrollPosition + _pagesOffset);
				// e.g. zoom 2, preview at (10,10), scroll (-100,0), offset (5,0): p=(150,20) gives
				// x=(150-100+5)*2+10=120, y=20*2+10=50.
				e.Graphics.TranslateTransform(PreviewRectangle.X, PreviewRectangle.Y);
				e.Graphics.ScaleTransform((float)ZoomFactor, (float)ZoomFactor);
				e.Graphics.TranslateTransform(_scrollPosition.X + _pagesOffset.X, _scrollPosition.Y + _pagesOffset.Y);

				// First determine the range of visible pages
				int row = _visibleRowIdx;
				int nrows = _visibleRowCount;
				// Rows run from _visibleRowIdx for _visibleRowCount rows; the column count comes
				// from the grid's second dimension.
				int ncols = _pageDescs.GetLength(1);
				
				// Draw only really visible pages to minimize flickering
				bool anyVisiblePagesOnScreenArea = false;
				// Once a row that painted something is followed by a row that painted nothing, the
				// loop stops and rows further down are not tried.
				for (int r = row; r < row + nrows; r++)
				{
					// wasVisible remembers whether the previous row painted a page, because the
					// flag is reset for each row.
					bool wasVisible = anyVisiblePagesOnScreenArea;
					anyVisiblePagesOnScreenArea = false;
					for (int c = 0; c < ncols; c++)
					{
						PageDesc pd = _pageDescs[r, c];
						// _paintPage returns false for pages outside the clip bounds, so margins
						// and frames are drawn only for pages that were actually painted.
						if (pd != null && _paintPage(e.Graphics, pd))
						{
							_paintNonPrintableArea(e.Graphics, pd);
							_paintPageFrame(e.Graphics, pd.PreviewRect);
							if (!anyVisiblePagesOnScreenArea)
								anyVisiblePagesOnScreenArea = true;
						}
					}
					if (wasVisible && !anyVisiblePagesOnScreenArea)
						// Stop drawing as we have crossed over visible screen area 
						break;
				}

				// Now draw rulers if any
				PageDesc start = _pageDescOfVisiblePage(this.StartPageIdx);
				// Both rulers follow the page at StartPageIdx and are invalidated so they repaint;
				// if that page has no descriptor, the rulers are left as they are.
				if (start != null)
				{
					if ((this.ShowRulers & ShowRulersFlags.Vertical) != 0)
					{
						_vertRuler.PageDesc = start;
						_vertRuler.Invalidate();
					}
					if ((this.ShowRulers & ShowRulersFlags.Horizontal) != 0)
					{
						_horzRuler.PageDesc = start;
						_horzRuler.Invalidate();
					}
				}
			}
			finally
			{
				// Restoring here drops the clip and transforms, so base.OnPaint and Paint handlers
				// get the untransformed graphics.
				e.Graphics.Restore(gs);
			}

			base.OnPaint (e);
		}

		/// <summary>
		/// Draws the pan cursor at _panMarkerRect straight onto the control, outside OnPaint, and
		/// only during a Pan operation. Both scrollbars enabled gives the all-direction marker,
		/// horizontal only gives the east-west marker, and every other case, including neither
		/// enabled, gives the north-south marker.
		/// </summary>
		private void _drawPanMarker()
		{
			if (_mouseOpInProgress == MouseOpEnum.Pan)
			{
				Cursor cursor = null;
				if (_hscrollbar.Enabled && _vscrollbar.Enabled)
				{
					cursor = _cursors.PanMarker;
				}
				else if (_hscrollbar.Enabled)
				{
					cursor = _cursors.PanMarkerEW;
				}
				else
				{
					cursor = _cursors.PanMarkerNS;
				}
				using (Graphics g = this.CreateGraphics())
				{
					cursor.Draw(g, _panMarkerRect);
				}
			}
		}

		private bool _paintPage(Graphics g, PageDesc pd)
		{
			// ClipBounds is in preview coordinates here because of the transform set up in
			// OnPaint, so this test compares page cells with the repainted area.
			if (!pd.PreviewRect.IntersectsWith(g.ClipBounds))
				return false;
			
			GraphicsState gs = g.Save();
			try
			{
				// Clipping to the cell keeps the WhiteSmoke fill, the image and the selection from
				// spilling into neighbouring cells.
				g.SetClip(pd.PreviewRect, CombineMode.Intersect);
				g.TranslateTransform(pd.PreviewRect.Location.X, pd.PreviewRect.Location.Y);
				if (this.PrintingLayout)
					g.FillRegion(Brushes.WhiteSmoke, g.Clip); // Fill the unused rect portion.
				// After this shift, and the PageZoom scale in printing layout, drawing is in page
				// units with the page's top-left at the origin.
				g.TranslateTransform(pd.LocInPreview.X, pd.LocInPreview.Y);
				if (this.PrintingLayout)
					g.ScaleTransform((float)pd.PageZoom, (float)pd.PageZoom);
				if (!this.PagesFillColor.IsEmpty)
				{
					using (SolidBrush brush = new SolidBrush(this.PagesFillColor))
						g.FillRectangle(brush, 0, 0, pd.PageSize.Width, pd.PageSize.Height);
				}

				// An index past Pages.Count draws no image, but the fill, the outline and the
				// selection still run and the method returns true.
				if (pd.PageIdx < this.Pages.Count)
				{
					g.DrawImage(this.Pages[pd.PageIdx].GetImage(false), 0, 0, pd.PageSize.Width, pd.PageSize.Height);
				}

				if (!this.PagesFitPaper && this.ShowPageOutline)
				{
					RectangleF rOutline = new RectangleF(PointF.Empty, pd.PageSize);
					// The inset is divided by ZoomFactor so it stays the same on screen; at zoom
					// 0.5 the rectangle shrinks by 4 page units on each side.
					rOutline.Inflate((float)(-2 / this.ZoomFactor), (float)(-2 / this.ZoomFactor)); // 2 pixels in page scaled coordinates
					g.DrawRectangles(_pageOutlinePen, new RectangleF[] { rOutline });
				}

				// The selection is drawn last, in page coordinates, on top of the page image.
				_drawSelection(g, pd);
				return true;
			}
			finally
			{
				g.Restore(gs);
			}
		}

		/// <summary>
		/// Shades the part of a page cell outside the printable area, and only when
		/// ShowPrintableArea and PrintingLayout are both set. With AutoPaperSource the printable
		/// area is looked up for each page size; otherwise the cached printer area is used, rotated
		/// when AutoRotate is on and ShouldRotate reports that the page and the printer paper
		/// differ in orientation.
		/// </summary>
		private void _paintNonPrintableArea(Graphics g, PageDesc pd)
		{
			if (!ShowPrintableArea || !PrintingLayout)
			{
				return;
			}
			using (Region clip = new Region(pd.PreviewRect))
			{
				RectangleF rPrintableArea;
				if (this.PrintOptions.AutoPaperSource)
				{
					rPrintableArea = _getPrintableArea(pd.PageSize);
				}
				else
				{
					rPrintableArea = _printableArea;
					if (this.PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(_printerPageSize, pd.PageSize))
					{
						SizeF printableSize = _printerPageSize;
						PrintingUtil.RotatePaper(PrintingUtil.PaperRotationAngle(PrintingUtil.LandscapeAngle(_getPrinterSettings(false))), ref printableSize, ref rPrintableArea);
					}
				}
				PointF ptPreview = pd.PreviewRect.Location;
				// Moves the printable rectangle from paper to preview coordinates: PreviewRect at
				// (100,50), LocInPreview (10,0), LocInPaper (0,0) and printable origin (20,20)
				// give (130,70).
				rPrintableArea.Offset(ptPreview.X - pd.LocInPaper.X + pd.LocInPreview.X, pd.PreviewRect.Location.Y - pd.LocInPaper.Y + pd.LocInPreview.Y);
				clip.Exclude(rPrintableArea);
				g.FillRegion(_printerMarginsBrush, clip);
			}
		}

		private void _paintPageFrame(Graphics g, RectangleF r)
		{
			if (!CompatibilityOptions.LegacyPageBorder)
			{
				// New version: write a shadow frame around the page
				float width = (float)(def_maxZoomFactor / ZoomFactor);
				using (GraphicsPath shadowPath = new GraphicsPath())
				{
					// The path is a ring around r at distance width: four straight sides joined by
					// quarter arcs centred on the corners, so the shadow has rounded corners.
					shadowPath.AddLine(
						new PointF(r.Left, r.Top - width),
						new PointF(r.Right, r.Top - width));
					shadowPath.AddArc(
						new RectangleF(r.Right - width, r.Top - width, width * 2, width * 2),
						270, 90);
					shadowPath.AddLine(
						new PointF(r.Right + width, r.Top),
						new PointF(r.Right + width, r.Bottom));
					shadowPath.AddArc(
						new RectangleF(r.Right - width, r.Bottom - width, width * 2, width * 2),
						0, 90);
					shadowPath.AddLine(
						new PointF(r.Right, r.Bottom + width),
						new PointF(r.Left, r.Bottom + width));
					shadowPath.AddArc(
						new RectangleF(r.Left - width, r.Bottom - width, width * 2, width * 2),
						90, 90);
					shadowPath.AddLine(
						new PointF(r.Left - width, r.Bottom),
						new PointF(r.Left - width, r.Top));
					shadowPath.AddArc(
						new RectangleF(r.Left - width, r.Top - width, width * 2, width * 2),
						180, 90);
					shadowPath.CloseFigure();

					using (PathGradientBrush pgb = new PathGradientBrush(shadowPath))
					{
						// The centre is placed 60% across and 80% down the page, which makes the
						// shadow heavier toward the bottom and right.
						pgb.CenterPoint = new PointF(r.Left + r.Width * 0.6F, r.Top + r.Height * 0.8F);
						pgb.CenterColor = Color.Black;
						pgb.SurroundColors = new Color[] { Color.Transparent };
						// The blend focus shrinks as zoom grows and is capped at 1; e.g. zoom 0.5
						// gives 0.18, and any zoom below 0.09 gives 1.
						pgb.SetBlendTriangularShape(Math.Min((float)(0.09 / ZoomFactor), 1), 1);
						// The page rectangle is added only after the brush is built, so under the
						// path's default alternate fill mode it becomes a hole and only the band
						// around the page is painted.
						shadowPath.AddRectangle(r);
						g.FillPath(pgb, shadowPath);
					}
					// A width of 1/ZoomFactor makes the border one client pixel wide.
					using (Pen p = new Pen(Color.Black, (float)(1 / ZoomFactor)))
					{
						g.DrawRectangle(p, Rectangle.Round(r));
					}
				}
			}
			else
			{
				// Legacy version: simple black border with shadows
				g.DrawRectangle(this._previewOutlinePen, Rectangle.Round(r));
				// Three points run down the right edge and along the bottom, each offset by one
				// client pixel, forming an L-shaped shadow.
				PointF[] shadow = new PointF[3];
				float width = (float)(1 / ZoomFactor);
				shadow[0] = new PointF(r.Right + width, r.Top + width);
				shadow[1] = new PointF(shadow[0].X, r.Bottom + width);
				shadow[2] = new PointF(r.X + width, shadow[1].Y);
				g.DrawLines(this._previewShadowPen, shadow);
			}
		}

		/// <summary>
		/// Inverts a rectangle with GDI's InvertRect. The GDI+ clip is not applied to a raw HDC, so
		/// a non-empty clip is turned into an HRGN and selected first. The finally block releases
		/// the HDC before deleting the HRGN and disposing of the Region returned by Graphics.Clip,
		/// which is a copy.
		/// </summary>
		private void _invertRect(Graphics g, Rectangle r)
		{
			Region clip = g.Clip;
			IntPtr hrgn = IntPtr.Zero;
			if (!clip.IsEmpty(g))
				hrgn = clip.GetHrgn(g);
			IntPtr hdc = g.GetHdc();
			
			if (hrgn != IntPtr.Zero)
				Win32.SelectClipRgn(hdc, hrgn);
			
			try
			{
				Win32.RECT wrect;
				wrect = new Win32.RECT();
				wrect.CopyFrom(r);
				Win32.InvertRect(hdc, ref wrect); // Invert region
			}
			finally
			{
				g.ReleaseHdc(hdc);
				if (hrgn != IntPtr.Zero)
					Win32.DeleteObject(hrgn);
				clip.Dispose();
			}
		}

		/// <summary>
		/// Each pen is created once and reused. Its transform is reset and then scaled by
		/// 1/ZoomFactor, so the line widths match the ZoomFactor in effect when this runs.
		/// </summary>
		private void _refreshPens()
		{
			if (_previewOutlinePen == null) _previewOutlinePen = new Pen(Color.Black, 1);
			_previewOutlinePen.ResetTransform();
			_previewOutlinePen.ScaleTransform((float)(1 / ZoomFactor), (float)(1 / ZoomFactor));

			if (_previewShadowPen == null) _previewShadowPen = new Pen(Color.Black, 3);
			_previewShadowPen.ResetTransform();
			_previewShadowPen.ScaleTransform((float)(1 / ZoomFactor), (float)(1 / ZoomFactor));

			if (_pageOutlinePen == null) _pageOutlinePen = new Pen(Color.Violet, 1);
			_pageOutlinePen.ResetTransform();
			_pageOutlinePen.ScaleTransform((float)(1 / ZoomFactor), (float)(1 / ZoomFactor));
			_pageOutlinePen.DashPattern = new float[] { (float)(8 / ZoomFactor), (float)(5 / ZoomFactor) };
		}

		private RectangleF _getPrintableArea(SizeF pageSize)
		{
			// Dividing by the DPI turns screen pixels into hundredths of an inch: at 96 DPI a page
			// of 816x1056 pixels becomes 850x1100, and that size is the cache key.
			SizeF sizePx = DrawingUtil.ZoomSize(pageSize, 100 / DpiX, 100 / DpiY); // Convert from pixels to hundredths of inch

			// See if the printable bounds of this paper size is cached
			if (_printableAreas.Contains(sizePx))
				return (RectangleF)_printableAreas[sizePx];

			// _getPrinterSettings(false) never creates settings under Restricted access, so
			// without a printer the search is skipped and the whole page is returned.
			if (_getPrinterSettings(false) != null && _printerSettings.IsValid)
			{
				// Try and find a matching paper size in our list.
				foreach (PaperSize p in _printerSettings.PaperSizes)
				{
					SizeF szThis = new SizeF(p.Width, p.Height);
					if (PrintingUtil.SamePaperSizes(sizePx, szThis))
					{
						// Found one - now find out the printable bounds.
						PaperSize oldsize = _printerSettings.DefaultPageSettings.PaperSize;
						_printerSettings.DefaultPageSettings.PaperSize = p;
						RectangleF printableArea = DrawingUtil.ZoomRect(_printerSettings.DefaultPageSettings.PrintableArea, DpiX / 100, DpiY / 100);
						_printerSettings.DefaultPageSettings.PaperSize = oldsize;
						_printableAreas[sizePx] = printableArea;
						return printableArea;
					}
				}
			}
			// The whole-page fallback is not stored in _printableAreas, so a later call repeats
			// the printer search.
			return new RectangleF(Point.Empty, pageSize);
		}

		/// <summary>
		/// With AutoPaperSource the paper is taken to be the page itself; otherwise it is the
		/// printer's paper, turned 90 degrees when AutoRotate is on and ShouldRotate reports that
		/// the orientations differ.
		/// </summary>
		private SizeF _getPrinterPageSize(SizeF pageSize)
		{
			SizeF printerPageSize = this.PrintOptions.AutoPaperSource ? pageSize : _printerPageSize;
			if (this.PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(pageSize, printerPageSize))
			{
				printerPageSize = DrawingUtil.RotateSize(printerPageSize);
			}
			return printerPageSize;
		}

		/// <summary>
		/// Lazy creation depends on PrinterAccess: None never creates settings, Default always
		/// does, and Restricted does so only when force is true, as PageSetup asks. In every other
		/// case the result can be null.
		/// </summary>
		private PrinterSettings _getPrinterSettings(bool force)
		{
			if (_printerSettings == null)
			{
				switch (PrinterAccess)
				{
					case PrinterAccessEnum.None:
						break;
					case PrinterAccessEnum.Default:
						_setPrinterSettings(new PrinterSettings());
						break;
					case PrinterAccessEnum.Restricted:
						if (force)
							_setPrinterSettings(new PrinterSettings());
						break;
				}
			}
			return _printerSettings;
		}

		private void _setPrinterSettings(PrinterSettings value)
		{
			// The change runs inside a LayoutSection tagged PrinterSettings, so the page layout
			// and history are updated together with the settings.
			using (LayoutSection ls = new LayoutSection(this, HistorySavedActionsEnum.PrinterSettings))
			{
				_printerSettings = value;
				// Refresh the _printerPageSize and _printableArea
				if (_printerSettings != null && _printerSettings.IsValid)
				{
					// Printer Bounds and PrintableArea are in hundredths of an inch; multiplying
					// by DPI/100 turns them into screen pixels, the units every cached printer
					// value here uses.
					float dpix = DpiX / 100, dpiy = DpiY / 100;
					_printerPageSize = new SizeF(_printerSettings.DefaultPageSettings.Bounds.Width * dpix, _printerSettings.DefaultPageSettings.Bounds.Height * dpiy);
					_printableArea = DrawingUtil.ZoomRect(_printerSettings.DefaultPageSettings.PrintableArea, dpix, dpiy);
					// For landscape settings, _printableArea is passed through RotatePaper with
					// the printer's LandscapeAngle and a rotated copy of the page size, while
					// _printerPageSize keeps the size taken from Bounds.
					if (_printerSettings.DefaultPageSettings.Landscape)
					{
						SizeF portraitPageSize = DrawingUtil.RotateSize(_printerPageSize);
						PrintingUtil.RotatePaper(PrintingUtil.PaperRotationAngle(_printerSettings.LandscapeAngle), ref portraitPageSize, ref _printableArea);
					}
				}
				else
				{
					// Without valid printer settings, the default page settings are converted to
					// pixels and the printable area covers the whole page.
					C1.FenleVel.C1PageSettings ps = C1.FenleVel.C1PageSettings.CreateDefaultPageSettings();
					_printerPageSize = new SizeF((float)ps.Width.ConvertUnit(UnitTypeEnum.Pixel, DpiX), (float)ps.Height.ConvertUnit(UnitTypeEnum.Pixel, DpiY));
					_printableArea = new RectangleF(Point.Empty, _printerPageSize);
				}
			}
		}
		#endregion

		#region Implementation

		/// <summary>
		/// These are screen DPI values, and every pixel to hundredths-of-inch conversion in this
		/// pane uses them, including those for printer geometry.
		/// </summary>
		[Browsable(false)]
		public float DpiX
		{
			get	{ return GraphicsUtils.ScreenDpiX; }
		}
		[Browsable(false)]
		public float DpiY
		{
			get	{ return GraphicsUtils.ScreenDpiY; }
		}

		/// <summary>
		/// When the Error event has subscribers, they receive the exception and no message box is
		/// shown; otherwise a message box is shown.
		/// </summary>
		private void _handleException(Exception ex)
		{
			if (_error != null)
			{
				_error(this, new ErrorEventArgs(ex));
			}
            else
            {
				ShowMessage.Show(ex);
            }
		}

        public void ShowErrorMessage(Exception ex)
        {
            ShowMessage.Show(ex);
        }


		public bool ClientToDocument(Point pt, out int pageIdx, out PointF ptPage)
		{
			int r, c;
			// Mapping is refused while any page layout is in progress, even though OnPaint still
			// paints at level 1.
			if (_inPageLayout == 0 && _pageDescByClientCoords(pt, out r, out c))
			{
				// Applies the inverse of _paintPage's transform: preview point (250,120),
				// PreviewRect at (200,100), LocInPreview (10,0) and PageZoom 0.5 give
				// ((250-200-10)/0.5, (120-100)/0.5) = (80,40).
				ptPage = this._clientToPageView(new PointF(pt.X, pt.Y));
				PageDesc pd = _pageDescs[r, c];
				pageIdx = pd.PageIdx;
				ptPage.X -= pd.PreviewRect.X;
				ptPage.Y -= pd.PreviewRect.Y;
				ptPage.X -= pd.LocInPreview.X;
				ptPage.Y -= pd.LocInPreview.Y;
				ptPage.X = (float)(ptPage.X / pd.PageZoom);
				ptPage.Y = (float)(ptPage.Y / pd.PageZoom);
				return true;
			}
			else
			{
				pageIdx = -1;
				ptPage = PointF.Empty;
				return false;
			}
		}

		/// <summary>
		/// The result is rounded to whole pixels; a page with no descriptor in the current layout
		/// returns false and Point.Empty.
		/// </summary>
		public bool DocumentToClient(int pageIdx, PointF ptPage, out Point pt)
		{
			int r, c;
			if (_pageDescByPageIdx(pageIdx, out r, out c))
			{
				PageDesc pd = _pageDescs[r, c];
				pt = Point.Round(this._documentToClient(pd, ptPage));
				return true;
			}
			else
			{
				pt = Point.Empty;
				return false;
			}
		}

		public bool DocumentToClient(int pageIdx, RectangleF rPage, out Rectangle r)
		{
			int row, col;
			if (_pageDescByPageIdx(pageIdx, out row, out col))
			{
				PageDesc pd = _pageDescs[row, col];
				PointF p1 = this._documentToClient(pd, rPage.Location);
				PointF p2 = this._documentToClient(pd, new PointF(rPage.Right, rPage.Bottom));
				// Each corner is mapped and rounded on its own, and the rectangle is rebuilt from
				// the rounded corners.
				r = DrawingUtil.RectFromCorners(Point.Round(p1), Point.Round(p2));
				return true;
			}
			else
			{
				r = Rectangle.Empty;
				return false;
			}
		}

		/// <summary>
		/// On failure this returns Rectangle.Empty, which a caller cannot tell apart from an empty
		/// rectangle at the origin; the Point overload below works the same way.
		/// </summary>
		public Rectangle DocumentToClient(int pageIdx, RectangleF rPage)
		{
			Rectangle rc;
			if (this.DocumentToClient(pageIdx, rPage, out rc))
				return rc;
			else
				return Rectangle.Empty;
		}

		public Point DocumentToClient(int pageIdx, PointF pPage)
		{
			Point p;
			if (this.DocumentToClient(pageIdx, pPage, out p))
				return p;
			else
				return Point.Empty;
		}

		/// <summary>
		/// Returns the visible part of a page in page units, or Empty for an unknown or
		/// non-showable page.
		/// </summary>
		public RectangleF GetPageVisibleArea(int pageIdx)
		{
			PageDesc pd = _pageDescByPageIdx(pageIdx);
			if (pd == null  ||  !this._isPageShowable(pd.PageIdx))
				return RectangleF.Empty;

			// Dividing by the zoom gives the visible extent in preview units; shifting by the
			// negative scroll places it at its preview position.
			RectangleF r = new RectangleF(PointF.Empty, (SizeF)this.PreviewRectangle.Size); // initial size
			r = DrawingUtil.ZoomRect(r, 1 / this.ZoomFactor); // take into account client zoom level

			// Intersect with the {page_on_client_area_with_void_scroll_offset}
			PointF scroll = this.PreviewScrollPosition;
			r.Offset(-scroll.X, -(float)this.PreviewScrollPosition.Y);
			// Example with zoom 1, a 500x400 view, scroll (0,-300), a page cell at (0,200) of
			// 300x400, LocInPreview 0, PageZoom 1 and a 300x400 page: (0,300,500,400) is cut to
			// (0,300,300,300), moved to (0,100,300,300), and the page bounds leave it unchanged.
			r.Intersect(pd.PreviewRect);

			// Offset to the page space coordinates where (pageLeft, pageRight) == (0, 0)
			r.Offset(-pd.PreviewRect.X, -pd.PreviewRect.Y);
			r.Offset(-pd.LocInPreview.X, -pd.LocInPreview.Y); // Take into account possible shifts (page centering)

			// Intersect obtained r with the bounds of the actual page
			RectangleF rPage = new RectangleF(PointF.Empty, pd.PageSize);
			r.Intersect(DrawingUtil.ZoomRect(rPage, pd.PageZoom));

			// Take back the zoom factor after all
			return DrawingUtil.ZoomRect(r, 1 / pd.PageZoom);
		}

		public RectangleF GetPagePreviewRect(int pageIdx)
		{
			PageDesc pd = _pageDescByPageIdx(pageIdx);
			if (pd == null  ||  !this._isPageShowable(pd.PageIdx))
				return RectangleF.Empty;
			// The rectangle is in preview coordinates, the space OnPaint scales by ZoomFactor.
			return pd.PreviewRect;
		}

		/// <summary>
		/// Returns the size of the specified page in PAGE UNITS (hundrendths of inch on screen).
		/// </summary>
		/// <param name="pageIdx">Page index to obtain size of.</param>
		/// <returns>The specified page size in PAGE UNITS (hundrendths of inch on screen).</returns>
		public SizeF GetPageSize(int pageIdx)
		{
			// A laid-out page's stored size is used first; otherwise the document handler reports
			// the page bounds.
			PageDesc pd = _pageDescByPageIdx(pageIdx);
			if (pd != null)
				return pd.PageSize;
			return this._docHandler.GetPageBounds(pageIdx, false, false).Size;
		}

		public double GetPageVisibility(int pageIdx)
		{
			return _getPageVisibility(_pageDescByPageIdx(pageIdx));
		}

		public bool IsPageVisible(int pageIdx)
		{
			// A page counts as visible when any positive share of it is shown.
			return GetPageVisibility(pageIdx) > 0;
		}

		public void ScrollClient(int dx, int dy, bool allowRowChange)
		{
			// The client deltas are divided by zoom to give the preview-space scroll distance.
			this._scroll(dx / this.ZoomFactor, dy / this.ZoomFactor, allowRowChange);
		}

		public void ScrollClient(int dx, int dy)
		{
			// Row changes are allowed by default; ScrollPreview below does the same but passes
			// preview-space deltas unscaled.
			ScrollClient(dx, dy, true);
		}

		public void ScrollPreview(float dx, float dy, bool allowRowChange)
		{
			this._scroll(dx, dy, allowRowChange);
		}

		public void ScrollPreview(float dx, float dy)
		{
			ScrollPreview(dx, dy, true);
		}

		/// <summary>
		/// Scrolls the client to make the given client rectangle visible.
		/// </summary>
		/// <param name="rClient">Rectangle that need to be visible in the client's view after the method call.</param>
		public void MakeClientVisible(Rectangle rClient)
		{
			if (this.PreviewRectangle.Contains(rClient))
				return; // it's ok already
			
			// Only the rectangle's location is used, so a rectangle larger than the view shows
			// just its top-left part.
			Point pPage = this._clientToPageView(rClient.Location); // convert location from client to document space
			
			// pPage contains the rectangle position in the document client space.
			// Scroll accordingly to let the rect be visible.
			this.PreviewScrollPosition = new PointF(-pPage.X + 4, -pPage.Y + 4);
		}

		public void MakeClientVisible(Point clientPt)
		{
			if (this.PreviewRectangle.Contains(clientPt))
				return; // it's ok already

			Point pPage = this._clientToPageView(clientPt); // convert location from client to document space

			// pPage contains the rectangle position in the document client space.
			// Scroll accordingly to let the rect be visible.
			PreviewScrollPosition = new PointF(-pPage.X + 4, -pPage.Y + 4);
		}

		public bool TextSearch(C1TextSearchArgs tsa)
		{
			// The visible selection region is captured before the search, and XOR with the new
			// region limits the repaint to areas whose selection state changed.
			using (Region regionOld = _selectedVisibleRegion())
			{
				// The arguments map to: start from the current position unless FromTop, search
				// direction, case-sensitive when IgnoreCase is false, and whole-word matching.
				bool found = _selection.FindText(tsa.Text, !tsa.FromTop, tsa.Forward, !tsa.IgnoreCase, tsa.WholeWord);
				if (found)
					GoToSelection();
				regionOld.Xor(_selectedVisibleRegion());
				this.Invalidate(regionOld, false);
				return found;
			}
		}

		/// <summary>
		/// Finds the specified search text in all the pages of the document. 
		/// </summary>
		/// <param name="tsa">Note: only Text, IgnoreCase, Forward and WholeWord properties are taken from this instance.</param>
		/// <returns>The array of text fragments of all the occurrences found.</returns>
		public C1TextFragment[] TextSearchAll(C1TextSearchArgs tsa)
		{
			// The argument order differs from FindText: case-sensitivity, whole-word matching,
			// then a backward flag that is the negation of Forward.
			return _selection.FindAll(tsa.Text, !tsa.IgnoreCase, tsa.WholeWord, !tsa.Forward);
		}

		public void SelectTextFragment(C1TextFragment frag)
		{
			using (Region regionOld = _selectedVisibleRegion())
			{
				// The same XOR of old and new selection regions limits the repaint to what
				// changed.
				_selection.SelectFragment(frag);
				regionOld.Xor(_selectedVisibleRegion());
				this.Invalidate(regionOld, false);
			}
		}

		public void GoToSelection()
		{
			if (_selection.IsEmpty)
				return;
			// Only the first rectangle on the first selected page is scrolled into view.
			int pageIdx = _selection.FirstPageIdx;
			Rectangle[] rects = _selection.SelectedRects(pageIdx);
			Rectangle r;
			if (rects.Length > 0 && this.DocumentToClient(pageIdx, rects[0], out r))
			{
				this.MakeClientVisible(r);
			}
		}

		public bool FileOpen()
		{
			return FileOpen(String.Empty);
		}

		/// <summary>
		/// A result that is not a C1PrintDocument returns false without any error; exceptions go to
		/// _handleException, which raises Error or shows a message.
		/// </summary>
		public bool FileOpen(string fileName)
		{
			using (BusySection bs = new BusySection(this))
			{
				try
				{
					C1PrintDocument doc = _previewFileActions.FileOpen(fileName, false) as C1PrintDocument;
					if (doc != null)
					{
						this.Document = doc;
						return true;
					}
				}
				catch (Exception ex)
				{
					this._handleException(ex);
				}
				return false;
			}
		}

		public bool FileSave()
		{
			return FileSave(null, null);
		}

		public bool FileSave(string fileName, ExportProvider exportProvider)
		{
			using (BusySection bs = new BusySection(this))
			{
				try
				{
					// FileSave() passes nulls for both the file name and the export provider,
					// leaving the choices to _previewFileActions.
					return _previewFileActions.FileSave(fileName, exportProvider);
				}
				catch (Exception ex)
				{
					this._handleException(ex);
					return false;
				}
			}
			
		}
		#endregion
		
		#region Operations

		public void Reflow()
		{
			// A busy pane ignores the call, but a non-reflowable document throws.
			if (BusyInternal)
				return;

			if (!this._docHandler.Reflowable)
				throw new Exception("The currently loaded document is non-reflowable.");

			using (LayoutSection ls = new LayoutSection(this, HistorySavedActionsEnum.None))
			{
				// The current visited document is saved before reflowing and a new entry is
				// recorded afterwards, so both sides of the reflow are in history.
				this.SaveCurrentVisitedDocument();
				this._docHandler.Reflow();
				this.AddVisitedDocument(HistorySavedActionsEnum.DocumentReflow);
			}
		}

		public bool PageSetup()
		{
			if (BusyInternal)
				return false;
			
			// Passing true creates printer settings even under Restricted access; only
			// PrinterAccess.None leaves them null here.
			if (this._getPrinterSettings(true) == null)
				return false;

			try 
			{
				// Applying new printer and page settings relays the pages out, so the scroll
				// position is saved here and put back below.
				PointF psave = this.PreviewScrollPosition; // To be restored after page setup completed

				PageSetupDialog psd = new PageSetupDialog();
				try
				{
					psd.PrinterSettings = this.PrinterSettings;
					psd.PageSettings = this.PageSettings;
					if (Util.ShowPageSetupDialog(psd, this.FindForm()) != DialogResult.OK)
						return false;
				}
				catch
				{
					// If showing the dialog with the current settings throws, it is retried once
					// with fresh printer settings; cancelling either attempt returns false and
					// changes nothing.
					psd.PrinterSettings = new PrinterSettings();
					psd.PageSettings = new PageSettings(this.PrinterSettings);
					if (Util.ShowPageSetupDialog(psd, this.FindForm()) != DialogResult.OK)
						return false;
				}
				
				using (LayoutSection ls = new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
				{
					this.PrinterSettings = psd.PrinterSettings;
					this.PageSettings = psd.PageSettings;
					this.PreviewScrollPosition = psave;
					return true;
				}
			}
			catch (Exception ex) 
			{
				this._handleException(ex);
				return false;
			}
		}

		public bool Print()
		{
			// When a ToolsIntegrator is set it handles printing; otherwise every page is printed
			// to the default printer.
			if (this.ToolsIntegrator == null)
				return this.Print(null, null);

			return this.ToolsIntegrator.Print();
		}

		/// <summary>
		/// Prints the pages of the document and returns true if the printing takes place.
		/// </summary>
		/// <param name="printerName">The name of the printer to print to.</param>
		/// <param name="selectedPageNumbers">Array of indexes of pages to print. Null means all the pages.</param>
		/// <returns>True if printing finished successfully, false otherwise (if e.g. there were any exceptions).</returns>
		public bool Print(string printerName, int[] selectedPageNumbers)
		{
			try 
			{
				// Exceptions from printing are passed to _handleException and turned into a false
				// result.
				return this._print(printerName, selectedPageNumbers);
			}
			catch (Exception ex)
			{
				this._handleException(ex);
				return false;
			}
		}
		#endregion
	}
}
