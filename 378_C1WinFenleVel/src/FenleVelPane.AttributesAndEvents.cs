using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing.Printing;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
	public partial class FenleVelPane : Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, C1.Win.FenleVel.Design.IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
	{
		#region Internal attributes

		/// <summary>
		/// Creates printer settings lazily, according to PrinterAccess. None never creates them.
		/// Default creates them on the first call. Restricted creates them only when force is true.
		/// Once the field is set, it is returned as is, and null is returned when nothing has been
		/// created.
		/// </summary>
		PrinterSettings _getPrinterSettings(bool force)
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

		/// <summary>
		/// Caches the printer page size and printable area in screen pixels. PrinterSettings
		/// reports them in hundredths of an inch, so they are scaled by Dpi/100. For example, 850
		/// at 96 dpi becomes 816 pixels.
		/// </summary>
		void _setPrinterSettings(PrinterSettings value)
		{
			using (new LayoutSection(this, HistorySavedActionsEnum.PrinterSettings))
			{
				_printerSettings = value;
				if (_printerSettings != null && _printerSettings.IsValid)
				{
					float dpiX = DpiX / 100;
					float dpiY = DpiY / 100;
					_printerPageSize = new SizeF(
						_printerSettings.DefaultPageSettings.Bounds.Width * dpiX,
						_printerSettings.DefaultPageSettings.Bounds.Height * dpiY);
					_printableArea = DrawingUtil.ZoomRect(_printerSettings.DefaultPageSettings.PrintableArea, dpiX, dpiY);
					// In landscape, the printable area is rotated by the printer's landscape
					// angle. curSize is a rotated local copy, so _printerPageSize keeps the size
					// reported by Bounds.
					if (_printerSettings.DefaultPageSettings.Landscape)
					{
						SizeF curSize = DrawingUtil.RotateSize(_printerPageSize);
						PrintingUtil.RotatePaper(PrintingUtil.PaperRotationAngle(_printerSettings.LandscapeAngle), ref curSize, ref _printableArea);
					}
				}
				else
				{
					// With null or invalid settings, the default page settings are converted to
					// pixels at screen DPI, and the whole page counts as printable.
					C1PageSettings defaultPageSetup = C1PageSettings.CreateDefaultPageSettings();
					_printerPageSize = new SizeF(
						(float)defaultPageSetup.Width.ConvertUnit(UnitTypeEnum.Pixel, DpiX),
						(float)defaultPageSetup.Height.ConvertUnit(UnitTypeEnum.Pixel, DpiY));
					_printableArea = new RectangleF(PointF.Empty, _printerPageSize);
				}
			}
		}

		/// <summary>
		/// Returns the printable area, in pixels, for a page of the given pixel size. The lookup
		/// key is the page size in hundredths of an inch. For example, 816 x 1056 pixels at 96 dpi
		/// gives a key of 850 x 1100. Results are cached only when a matching printer paper is
		/// found. With no match, the whole page is returned with foundPaperMatch false, and the
		/// printer's paper list is scanned again on the next call.
		/// </summary>
		RectangleF _getPrintableArea(SizeF pageSize, out bool foundPaperMatch)
		{
			SizeF key = DrawingUtil.ZoomSize(pageSize, 100f / DpiX, 100f / DpiY);
			if (_printableAreas.Contains(key))
			{
				foundPaperMatch = true;
				return (RectangleF)_printableAreas[key];
			}
			else
			{
				// Passing false means settings are never forced into existence here. Under
				// Restricted access, no paper matching is done until something else has created
				// the settings.
				if (_getPrinterSettings(false) != null && _printerSettings.IsValid)
				{
					foreach (PaperSize ps in _printerSettings.PaperSizes)
					{
						SizeF paperSize = new SizeF(ps.Width, ps.Height);
						if (C1.FenleVel.Utils.SamePaperSizes(key, paperSize))
						{
							// PrintableArea can only be read for the printer's current default
							// paper, so that paper is swapped in temporarily. The old paper is
							// restored before returning, which keeps the printer's default page
							// settings unchanged.
							PaperSize old = _printerSettings.DefaultPageSettings.PaperSize;
							_printerSettings.DefaultPageSettings.PaperSize = ps;
							RectangleF printableArea = DrawingUtil.ZoomRect(_printerSettings.DefaultPageSettings.PrintableArea, DpiX / 100, DpiY / 100);
							_printerSettings.DefaultPageSettings.PaperSize = old;
							_printableAreas[key] = printableArea;
							foundPaperMatch = true;
							return printableArea;
						}
					}
				}
				foundPaperMatch = false;
				return new RectangleF(PointF.Empty, pageSize);
			}
		}

		/// <summary>
		/// With AutoPaperSource, the document page's own size is used as the paper. Otherwise the
		/// cached printer page size is used. AutoRotate then swaps width and height when the page
		/// and paper orientations call for it.
		/// </summary>
		SizeF _getPrinterPageSize(SizeF pageSize)
		{
			SizeF curPrinterPageSize = PrintOptions.AutoPaperSource ? pageSize : this._printerPageSize;
			if (PrintOptions.AutoRotate && PrintingUtil.ShouldRotate(pageSize, curPrinterPageSize))
			{
				curPrinterPageSize = DrawingUtil.RotateSize(curPrinterPageSize);
			}
			return curPrinterPageSize;
		}

		internal FenleVelTextSearchPanel TextSearchPanel
		{
			get { return _textSearchPanel; }
			set { _textSearchPanel = value; }
		}

		#endregion

		#region Public attributes

		/// <summary>
		/// Gets the number of physical dots per inch in the horizontal direction.
		/// </summary>
		[Browsable(false)]
		public float DpiX
		{
			// Screen DPI. This value is used for every conversion between pixels and printer
			// hundredths of an inch in this class.
			get { return GraphicsUtils.ScreenDpiX; }
		}

		/// <summary>
		/// Gets the number of pixels per logical inch along the screen width.
		/// </summary>
		[Browsable(false)]
		public float DpiY
		{
			get { return GraphicsUtils.ScreenDpiY; }
		}

		#endregion

		#region Events

		#region Private events

		/// <summary>
		/// Handlers are kept in plain delegate fields, and each raiser checks for null before
		/// invoking.
		/// </summary>
		PropertyChangedEventHandler _propertyChanged;
		LongOperationEventHandler _longOperation;
		ErrorEventHandler _error;
		PreviewPrintEventHandler _previewPrintEvent;
		C1.Win.FenleVel.Design.DesignEventHandler _designEvent;
		UserActionEventHandler _userActionEvent;

		#endregion

		#region Public events

		/// <summary>
		/// <para>Occurs whenever the user clicks one of the predefined preview toolbar buttons such as print or file open.</para>
		/// </summary>
		[C1Description("FenleVelPane.UserAction", "Occurs whenever the user clicks one of the predefined preview toolbar buttons such as print or file open."), C1Category("Preview")]
		public event UserActionEventHandler UserAction
		{
			add { _userActionEvent = (UserActionEventHandler)Delegate.Combine(_userActionEvent, value); }
			remove { _userActionEvent = (UserActionEventHandler)Delegate.Remove(_userActionEvent, value); }
		}

		internal void OnUserAction(UserActionEventArgs e)
		{
			if (_userActionEvent != null)
				_userActionEvent(this, e);
		}

		/// <summary>
		/// Occurs immediately before a print dialog is shown by the preview in response to user action.
		/// </summary>
		[C1Description("FenleVelPane.PreviewPrint", "Occurs immediately before a print dialog is shown by the preview in response to user action."), C1Category("Preview")]
		public event PreviewPrintEventHandler PreviewPrint
		{
			add { _previewPrintEvent = (PreviewPrintEventHandler)Delegate.Combine(_previewPrintEvent, value); }
			remove { _previewPrintEvent = (PreviewPrintEventHandler)Delegate.Remove(_previewPrintEvent, value); }
		}

		/// <summary>
		/// <para>Raises the <see cref="PreviewPrint"/> event.</para>
		/// </summary>
		/// <param name="e">The <see cref="PreviewPrintEventArgs"/> instance that contains event data.</param>
		protected virtual void OnPreviewPrint(PreviewPrintEventArgs e)
		{
			if (_previewPrintEvent != null)
				_previewPrintEvent(this, e);
		}

		/// <summary>
		/// <para>Occurs when a property of the preview pane that is not inherited from the base class changes.</para>
		/// </summary>
		[C1Description("FenleVelPane.PropertyChanged", "Occurs when a property of the preview pane that is not inherited from the base class changes."), C1Category("PropertyChanged")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value); }
			remove { _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value); }
		}

		event AdjustPrintPageEventHandler _adjustPrintPage;
		/// <summary>
		/// <para>Is fired from within the PrintPage event handler of the C1PrintManager used to print the document.</para>
		/// </summary>
		[C1Description("FenleVelPane.AdjustPrintPage", "Fired from within the PrintPage event handler of the C1PrintManager used to print the document."), C1Category("Preview")]
		public event AdjustPrintPageEventHandler AdjustPrintPage
		{
			add { _adjustPrintPage = (AdjustPrintPageEventHandler)Delegate.Combine(_adjustPrintPage, value); }
			remove { _adjustPrintPage = (AdjustPrintPageEventHandler)Delegate.Remove(_adjustPrintPage, value); }
		}

		event PrintQueryPageSettingsEventHandler _queryPageSettings;
		/// <summary>
		/// <para>Is fired from within the QueryPageSettings event handler of the C1PrintManager used to change page settings.</para>
		/// </summary>
		[C1Description("FenleVelPane.QueryPageSettings", "Fired from within the QueryPageSettings event handler of the C1PrintManager used to change page settings."), C1Category("Preview")]
		public event PrintQueryPageSettingsEventHandler QueryPageSettings
		{
			add { _queryPageSettings = (PrintQueryPageSettingsEventHandler)Delegate.Combine(_queryPageSettings, value); }
			remove { _queryPageSettings = (PrintQueryPageSettingsEventHandler)Delegate.Remove(_queryPageSettings, value); }
		}

		/// <summary>
		/// <para>Occurs periodically when a long operation is in progress.</para>
		/// </summary>
		[C1Description("FenleVelPane.LongOperation", "Occurs periodically when a long operation is in progress."), C1Category("Preview")]
		public event LongOperationEventHandler LongOperation
		{
			add { _longOperation = (LongOperationEventHandler)Delegate.Combine(_longOperation, value); }
			remove { _longOperation = (LongOperationEventHandler)Delegate.Remove(_longOperation, value); }
		}

		/// <summary>
		/// <para>Occurs when an external exception is thrown (e.g. while printing).</para>
		/// </summary>
		[C1Description("FenleVelPane.Error", "Occurs when an external exception is thrown (e.g. while printing)."), C1Category("Preview")]
		public event ErrorEventHandler Error
		{
			add { _error = (ErrorEventHandler)Delegate.Combine(_error, value); }
			remove { _error = (ErrorEventHandler)Delegate.Remove(_error, value); }
		}

		#endregion

		#region Internal events
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		internal event C1.Win.FenleVel.Design.DesignEventHandler DesignEvent
		{
			[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
			add { _designEvent = (C1.Win.FenleVel.Design.DesignEventHandler)Delegate.Combine(_designEvent, value); }
			[Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
			remove { _designEvent = (C1.Win.FenleVel.Design.DesignEventHandler)Delegate.Remove(_designEvent, value); }
		}

		#endregion

		#endregion

		#region Event firing

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// No PropertyChanged notifications are raised after the pane is disposed. The
			// LongOperation raiser follows the same rule.
			if (!IsDisposed && _propertyChanged != null)
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises the <see cref="FenleVelPane.LongOperation"/> event.
		/// </summary>
		/// <param name="e">The <see cref="LongOperationEventArgs"/> instance containing the event data.</param>
		protected virtual void OnLongOperation(LongOperationEventArgs e)
		{
			if (!IsDisposed && _longOperation != null)
				_longOperation(this, e);
		}

		private void _longOperationHandler(object sender, LongOperationEventArgs e)
		{
			OnLongOperation(e);
		}

		/// <summary>
		/// With no Error subscribers, the exception is rethrown instead of being shown. This
		/// differs from HandleException, which shows a message in that case.
		/// </summary>
		private void _errorHandler(object sender, ErrorEventArgs e)
		{
			if (_error != null)
				_error(this, e);
			else
				throw e.GetException();
		}

		/// <summary>
		/// The original sender, not this pane, is passed on to subscribers.
		/// </summary>
		private void _queryPageSettingsHandler(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
		{
			if (_queryPageSettings != null)
			{
				_queryPageSettings(sender, e);
			}
		}

		private void _adjustPrintPageHandler(object sender, AdjustPrintPageEventArgs e)
		{
			if (_adjustPrintPage != null)
			{
				_adjustPrintPage(sender, e);
			}
		}

#endregion

		#region Misc

		/// <summary>
		/// <para>Raises the <see cref="LongOperation"/> event and returns whether or not the operation should be canceled.</para>
		/// </summary>
		/// <param name="complete">The percentage of the operation that has been completed.</param>
		/// <param name="canCancel">Indicates whether or not an operation can be canceled.</param>
		/// <returns></returns>
		public bool OnLongOperation(double complete, bool canCancel)
		{
			// Returns the Cancel value set by handlers. With no handlers it stays at the value the
			// event arguments were created with.
			LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
			OnLongOperation(e);
			return e.Cancel;
		}

		/// <summary>
		/// <para>Raises the <see cref="FenleVelPane.DesignEvent"/> event.</para>
		/// </summary>
		/// <param name="designEventId"></param>
		internal void OnDesignEvent(C1.Win.FenleVel.Design.DesignEventIdEnum designEventId)
		{
			if (_designEvent != null)
				_designEvent(this, new C1.Win.FenleVel.Design.DesignEventArgs(designEventId));
		}

		/// <summary>
		/// Routes exceptions to Error subscribers when there are any. Otherwise a message is shown
		/// to the user and nothing is thrown.
		/// </summary>
		internal void HandleException(Exception ex)
		{
			if (_error != null)
				_error(this, new ErrorEventArgs(ex));
			else
				ShowMessage.Show(ex);
		}

		/// <summary>
		/// Displays an exception caught by application to the user.
		/// </summary>
		/// <param name="ex">The exception to display.</param>
		public void ShowErrorMessage(Exception ex)
        {
            // Always shows the message, even when Error has subscribers.
            ShowMessage.Show(ex);
        }

		/// <summary>
		/// Displays the dialog for editing the report parameters.
		/// </summary>
		public bool EditSsrsParameters()
		{
			return EditSsrsParameters(true, false);
		}

		#endregion

		#region API - Location and Space

		/// <summary>
		/// Transforms a point from client coordinates to document coordinates.
		/// </summary>
		/// <param name="pt">The point to translate.</param>
		/// <param name="pageIdx">The zero-based index of the page in the document.</param>
		/// <param name="ptPage">The translated point.</param>
		/// <returns><see langword="true"/> if the translation succeeded; <see langword="false"/> otherwise.</returns>
		public bool ClientToDocument(Point pt, out int pageIdx, out PointF ptPage)
		{
			// Fails in RplMode, while a page layout is in progress (_inPageLayout nonzero), or
			// when the point is over no page.
			int ri, ci;
			if (!RplMode && _inPageLayout == 0 && _pageDescByClientCoords(pt, out ri, out ci))
			{
				// View coordinates are made page-local by removing the page's cell offset and its
				// location inside the cell, then dividing by the page zoom. For example, a view
				// point (300,250) with PreviewRect at (100,50), LocInPreview (10,10) and zoom 2
				// gives (95,95).
				ptPage = _clientToPageView(new PointF(pt.X, pt.Y));
				PageDesc pd = _pageDescs[ri, ci];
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
		/// Transforms a point from document coordinates to client coordinates.
		/// </summary>
		/// <param name="pageIdx">The zero-based index of the page in the document.</param>
		/// <param name="ptPage">The page coordinate to translate.</param>
		/// <param name="pt">The translated point.</param>
		/// <returns><see langword="true"/> if the translation succeeded; <see langword="false"/> otherwise.</returns>
		public bool DocumentToClient(int pageIdx, PointF ptPage, out Point pt)
		{
			int ri, ci;
			if (!RplMode && _pageDescByPageIdx(pageIdx, out ri, out ci))
			{
				PageDesc pd = _pageDescs[ri, ci];
				pt = Point.Round(_documentToClient(pd, ptPage));
				return true;
			}
			else
			{
				pt = Point.Empty;
				return false;
			}
		}

		/// <summary>
		/// Transforms a rectangle from document coordinates to client coordinates.
		/// </summary>
		/// <param name="pageIdx">The zero-based index of the page in the document.</param>
		/// <param name="rPage">The rectangle page coordinate to translate.</param>
		/// <param name="r">The translated rectangle.</param>
		/// <returns><see langword="true"/> if the translation succeeded; <see langword="false"/> otherwise.</returns>
		public bool DocumentToClient(int pageIdx, RectangleF rPage, out Rectangle r)
		{
			int ri, ci;
			if (!RplMode && _pageDescByPageIdx(pageIdx, out ri, out ci))
			{
				PageDesc pd = _pageDescs[ri, ci];
				PointF ptTopLeft = _documentToClient(pd, rPage.Location);
				PointF ptBottomRight = _documentToClient(pd, new PointF(rPage.Right, rPage.Bottom));
				// Each corner is rounded separately, so the size can differ by a pixel from
				// rounding the page size itself.
				r = DrawingUtil.RectFromCorners(Point.Round(ptTopLeft), Point.Round(ptBottomRight));
				return true;
			}
			else
			{
				r = Rectangle.Empty;
				return false;
			}
		}

		/// <summary>
		///	Returns the part of the specified page that is currently visible in the preview pane.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		public RectangleF GetPageVisibleArea(int pageIdx)
		{
			if (RplMode)
				return RectangleF.Empty;

			PageDesc pd = _pageDescByPageIdx(pageIdx);
			if (pd == null || !_isPageShowable(pd.PageIdx))
				return RectangleF.Empty;

			// The visible part of preview space is the pane size divided by ZoomFactor, shifted by
			// the scroll position. It is clipped to the page's cell, made page-local, clipped to
			// the zoomed page, and then unzoomed back to page units. The result is empty when no
			// part of the page is visible.
			RectangleF visualArea = new RectangleF(PointF.Empty, PreviewRectangle.Size);
			visualArea = DrawingUtil.ZoomRect(visualArea, 1.0 / ZoomFactor);
			visualArea.Offset(-PreviewScrollPosition.X, -PreviewScrollPosition.Y);
			visualArea.Intersect(pd.PreviewRect);
			visualArea.Offset(-pd.PreviewRect.X, -pd.PreviewRect.Y);
			visualArea.Offset(-pd.LocInPreview.X, -pd.LocInPreview.Y);
			RectangleF pageBounds = new RectangleF(PointF.Empty, pd.PageSize);
			visualArea.Intersect(DrawingUtil.ZoomRect(pageBounds, pd.PageZoom));

			return DrawingUtil.ZoomRect(visualArea, 1.0 / pd.PageZoom);
		}

		/// <summary>
		/// Returns the area of the preview pane that is occupied by the specified page.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		public RectangleF GetPagePreviewRect(int pageIdx)
		{
			if (RplMode)
				return RectangleF.Empty;

			PageDesc pd = _pageDescByPageIdx(pageIdx);
			if (pd == null || !_isPageShowable(pd.PageIdx))
				return RectangleF.Empty;
			return pd.PreviewRect;
		}

		/// <summary>
		/// Transforms a rectangle from document coordinates to client coordinates.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		/// <param name="rPage">The rectangle page coordinate to translate.</param>
		public Rectangle DocumentToClient(int pageIdx, RectangleF rPage)
		{
			Rectangle r;
			if (!RplMode && DocumentToClient(pageIdx, rPage, out r))
				return r;
			return Rectangle.Empty;
		}

		/// <summary>
		/// Transforms a point from document coordinates to client coordinates.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		/// <param name="pPage">The page coordinate to translate.</param>
		public Point DocumentToClient(int pageIdx, PointF pPage)
		{
			Point p;
			if (!RplMode && DocumentToClient(pageIdx, pPage, out p))
				return p;
			return Point.Empty;
		}

		/// <summary>
		/// Returns the size of the specified page as it is displayed in the preview.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		public SizeF GetPageSize(int pageIdx)
		{
			if (RplMode)
				return SizeF.Empty;

			PageDesc pd = _pageDescByPageIdx(pageIdx);
			if (pd != null)
				return pd.PageSize;
			else
				return _docHandler.GetPageBounds(pageIdx, false, false).Size;
		}

		/// <summary>
		/// Returns a value from 0 (invisible) to 1 (fully visible) indicating how much of the specified page is visible.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		public double GetPageVisibility(int pageIdx)
		{
			if (RplMode)
				return 0;
			else
				return _getPageVisibility(_pageDescByPageIdx(pageIdx));
		}

		/// <summary>
		/// Returns whether the specified page is visible in the preview.
		/// </summary>
		/// <param name="pageIdx">The zero-based page index.</param>
		public bool IsPageVisible(int pageIdx)
		{
			if (RplMode)
				return false;
			else
				return GetPageVisibility(pageIdx) > 0;
		}

		/// <summary>
		/// Scrolls the preview pane by the specified distance in client coordinates at the current zoom level.
		/// </summary>
		/// <param name="dx">The amount to scroll horizontally, in client coordinates.</param>
		/// <param name="dy">The amount to scroll vertically, in client coordinates.</param>
		/// <param name="allowRowChange">Whether to allow row scrolling in column layout, <see langword="false"/> to prevent row scrolling.</param>
		public void ScrollClient(int dx, int dy, bool allowRowChange)
		{
			if (RplMode)
			{
				if (RplGenerated)
				{
					Point p = RplScrollPos;
					p.X += dx;
					p.Y += dy;
					RplScrollPos = p;
				}
			}
			else
				_scroll(dx / ZoomFactor, dy / ZoomFactor, allowRowChange);
		}

		/// <summary>
		/// Scrolls the preview pane by the specified distance in client coordinates at the current zoom level.
		/// </summary>
		/// <param name="dx">The amount to scroll horizontally, in client coordinates.</param>
		/// <param name="dy">The amount to scroll vertically, in client coordinates.</param>
		public void ScrollClient(int dx, int dy)
		{
			ScrollClient(dx, dy, true);
		}

		/// <summary>
		/// Scrolls the preview pane by the specified distance along a preview space axis.
		/// </summary>
		/// <param name="dx">The amount to scroll horizontally, in preview coordinates.</param>
		/// <param name="dy">The amount to scroll vertically, in preview coordinates.</param>
		/// <param name="allowRowChange">Whether to allow row scrolling in column layout, <see langword="false"/> to prevent row scrolling.</param>
		public void ScrollPreview(float dx, float dy, bool allowRowChange)
		{
			if(RplMode)
			{
				if (RplGenerated)
				{
					// Preview units are scaled by _rplZoom and by _dpi relative to 96, then
					// rounded half away from zero. For example, dx = 10 with _rplZoom 1.5 at 96
					// dpi scrolls 15 pixels.
					float zoom = _rplZoom * _dpi / 96f;
					Point p = RplScrollPos;
					p.X += (int)(dx * zoom + (dx > 0 ? 0.5f : -0.5f));
					p.Y += (int)(dy * zoom + (dy > 0 ? 0.5f : -0.5f));
					RplScrollPos = p;
				}
			}
			else
				_scroll(dx, dy, allowRowChange);
		}

		/// <summary>
		/// Scrolls the preview pane by the specified distance along a preview space axis.
		/// </summary>
		/// <param name="dx">The amount to scroll horizontally, in preview coordinates.</param>
		/// <param name="dy">The amount to scroll vertically, in preview coordinates.</param>
		public void ScrollPreview(float dx, float dy)
		{
			ScrollPreview(dx, dy, true);
		}

		/// <summary>
		/// Scrolls the preview pane so that the specified rectangle is visible.
		/// </summary>
		/// <param name="rClient">The rectangle to make visible in client coordinates.</param>
		public void MakeClientVisible(Rectangle rClient)
		{
			if(RplMode)
			{
				if (RplGenerated)
				{
					// In RplMode the scroll position is always set, with a 10-pixel margin, even
					// if the target is already visible.
					int scrollX = rClient.X - 10;
					int scrollY = rClient.Y - 10;
					RplScrollPos = new System.Drawing.Point(scrollX, scrollY);
				}
				return;
			}

			// Scrolls only when the target is not already fully inside the preview, leaving a
			// 4-pixel margin.
			if (!PreviewRectangle.Contains(rClient))
			{
				Point pv = _clientToPageView(rClient.Location);
				PreviewScrollPosition = new PointF(-pv.X + 4, -pv.Y + 4);
			}
		}

		/// <summary>
		/// Scrolls the preview pane so that the specified location is visible.
		/// </summary>
		public void MakeClientVisible(Point clientPt)
		{
			if(RplMode)
			{
				if (RplGenerated)
				{
					int scrollX = clientPt.X - 10;
					int scrollY = clientPt.Y - 10;
					RplScrollPos = new System.Drawing.Point(scrollX, scrollY);
				}
				return;
			}
			if (!PreviewRectangle.Contains(clientPt))
			{
				Point pv = _clientToPageView(clientPt);
				PreviewScrollPosition = new PointF(-pv.X + 4, -pv.Y + 4);
			}
		}

		#endregion

		#region API - Text search

		/// <summary>
		/// Highlights text on the document (underlines letter sequences matching the specified search arguments).
		/// </summary>
		/// <param name="tsa">Text to search and search options.</param>
		/// <returns></returns>
		public bool TextSearch(C1TextSearchArgs tsa)
		{
			if (RplMode)
				return false;
			// The old selection region must be captured before the search changes the selection.
			// XOR with the new region then invalidates only the area whose highlight changed.
			using (Region oldSel = _selectedVisibleRegion())
			{
				// FromTop is negated, so a search that is not from the top continues from the
				// current selection.
				bool found = _selection.FindText(tsa.Text, !tsa.FromTop, tsa.Forward, !tsa.IgnoreCase, tsa.WholeWord);
				if (found)
					GoToSelection();
				oldSel.Xor(_selectedVisibleRegion());
				this.Invalidate(oldSel, false);
				return found;
			}
		}

		/// <summary>
		/// Searches for all occurences of the specified text in the document.
		/// </summary>
		/// <param name="tsa">Text to search and search options.</param>
		public C1TextFragment[] TextSearchAll(C1TextSearchArgs tsa)
		{
			// The arguments are case sensitivity, whole word and backward, which is a different
			// order and sense from FindText. Unlike TextSearch, this method does not check
			// RplMode.
			return _selection.FindAll(tsa.Text, !tsa.IgnoreCase, tsa.WholeWord, !tsa.Forward);
		}

		/// <summary>
		/// Highlights text on the document (underlines a specified text fragment).
		/// </summary>
		/// <param name="frag">Text fragment to highlight.</param>
		public void SelectTextFragment(C1TextFragment frag)
		{
			if (RplMode)
				return;

			// Captured before the selection changes, for the same XOR invalidation as in
			// TextSearch.
			using (Region oldSel = _selectedVisibleRegion())
			{
				_selection.SelectFragment(frag);
				oldSel.Xor(_selectedVisibleRegion());
				this.Invalidate(oldSel, false);
			}
		}

		/// <summary>
		/// Scrolls the document to show the highlighted text (to which selection API methods refer).
		/// <note type="note">
		/// This method has no effect if <see cref="RplMode"/> is set to <see langword="true"/>.
		/// </note>
		/// </summary>
		public void GoToSelection()
		{
			if (RplMode)
				return;
			if (_selection.IsEmpty)
				return;
			// Only the first rectangle on the selection's first page is scrolled into view.
			// Nothing happens if the selection is empty or that page has no rectangles.
			int pageIdx = _selection.FirstPageIdx;
			Rectangle[] rs = _selection.SelectedRects(pageIdx);
			if (rs.Length == 0)
				return;
			Rectangle r;
			if (DocumentToClient(pageIdx, rs[0], out r))
				MakeClientVisible(r);
		}

		#endregion

		#region API - File operations

		/// <summary>
		/// Display an File > Open dialog box and load the chosen file.
		/// </summary>
		/// <returns><see langword="true"/> if a file was successfully opened, <see langword="false"/> otherwise.</returns>
		public bool FileOpen()
		{
			return FileOpen(string.Empty);
		}

		/// <summary>
		/// Load the file spcified by the <paramref name="fileName"/> parameter.
		/// </summary>
		/// <param name="fileName">The name of the file to open. If the argument is empty string or <see langword="null"/>, the Open File dialog is displayed and the file
		/// chosen by the user is opened.</param>
		/// <returns><see langword="true"/> if a file was successfully opened, <see langword="false"/> otherwise.</returns>
		public bool FileOpen(string fileName)
		{
			using (new BusySection(this))
			{
				try
				{
					// A null result loads nothing and returns false without raising an error.
					object obj = _previewFileActions.FileOpen(fileName,false);
					if (obj != null)
					{
						Document = obj;
						// Focus moves to the pane only after the new document has been assigned.
						this.Focus();
						return true;
					}
				}
				catch (Exception err)
				{
					// Open failures are wrapped with a cannot-open message, keeping the original
					// as the inner exception. Save failures are passed on unwrapped.
					err = new Exception(Strings.ShowMessage.CannotOpenFile, err);
					HandleException(err);
				}
				return false;
			}
		}

		/// <summary>
		/// Display Save file dialog to supply name of file to save and then save the document to that file using the last used export provider.
		/// </summary>
		/// <returns><see langword="true"/> if a file was successfully saved, <see langword="false"/> otherwise.</returns>
		public bool FileSave()
		{
			return FileSave(null, null);
		}

		/// <summary>
		/// Saves the document to a file using the supplied filename and export provider.
		/// </summary>
		/// <remarks>
		/// This method exports the document by the specified export provider
		/// to the specified archive file and/or stream.
		/// The archive file and/or stream may contain multiple
		/// export document files when using document splitting.<br/>
		/// At least <see paramref="fileName"/> or <see paramref="exportProvider"/>
		/// should be specified. The format is taken from <see paramref="exportProvider"/>
		/// (if specified) or from the extension of <see paramref="fileName"/>
		/// (if specified); if both parameters are specified, the format is
		/// taken from <see paramref="exportProvider"/>.<br/>
		/// If the extension provided in <see paramref="fileName"/> is
		/// invalid for the selected export provider, then "*" is used instead
		/// in the document file name (e.g. report.* or page_{0:0000}).
		/// </remarks>
		/// <param name="fileName">The path and name of the archive file
		/// to save the document into. Pass <see langword="null"/> to prompt user with Save File dialog.</param>
		/// <param name="exportProvider">The export provider used to save the document.</param>
		/// <returns><see langword="true"/> if a file was successfully saved, <see langword="false"/> otherwise.</returns>
		public bool FileSave(string fileName, C1.FenleVel.Export.ExportProvider exportProvider)
		{
			using (new BusySection(this))
			{
				try
				{
					return _previewFileActions.FileSave(fileName, exportProvider);
				}
				catch (Exception err)
				{
					HandleException(err);
					return false;
				}
			}
		}

		#endregion
		
		#region API - Commands

		/// <summary>
		/// Display Page Setup dialog box and apply chosen settings to the document and printer used by preview and to the preview itself.
		/// </summary>
		///<returns><see langword="true"/> if new page settings were successfully applied (user pressed OK, <see langword="false"/> otherwise.</returns>
		public bool PageSetup()
		{
			if (BusyInternal)
				return false;
			if (RplMode)
				return false;
			try
			{
				// Forces creation under Restricted access. Under None, or when the settings are
				// invalid, fresh default settings are used for the dialog, and the pane's settings
				// are then replaced by the dialog's on OK.
				PrinterSettings printerSettings = _getPrinterSettings(true);
				if (printerSettings == null || !printerSettings.IsValid)
				{
					printerSettings = new PrinterSettings();
				}
				// The scroll position is captured before the dialog and restored after the new
				// settings are applied, so the view returns to where it was.
				PointF pos = PreviewScrollPosition;
				using (PrintDocument doc = _makePageSettingsPrintDocument(printerSettings))
				using (PageSetupDialog dlg = new PageSetupDialog())
				{
					dlg.Document = doc;
					if (Util.ShowPageSetupDialog(dlg, this.FindForm()) != DialogResult.OK)
						return false;

					// For paginated Ssrs layout, the settings are applied without a
					// DocumentChangePageSettings layout section.
					if (SsrsLayout && SsrsPaginated)
					{
						PrinterSettings = doc.PrinterSettings;
						PageSettings = doc.DefaultPageSettings;
						PreviewScrollPosition = pos;
						return true;
					}
					else
					{
						using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
						{
							// PrinterSettings is assigned before PageSettings, here and in
							// PageSetupOld.
							PrinterSettings = doc.PrinterSettings;
							PageSettings = doc.DefaultPageSettings;
							PreviewScrollPosition = pos;
							return true;
						}
					}
				}
			}
			catch (Exception err)
			{
				HandleException(err);
				return false;
			}
		}


		/// <summary>
		/// Display Page Setup dialog box and apply chosen settings to the document and printer used by preview and to the preview itself.
		/// </summary>
		/// <returns><see langword="true"/> if new page settings were successfully applied (user pressed OK, <see langword="false"/> otherwise.</returns>
		///<remarks>
		///This method is retained for backward compatibility, please use PageSetup() instead.
		///</remarks>
		[Obsolete("Use PageSetup instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool PageSetupOld()
		{
			if (BusyInternal)
				return false;
			if (RplMode)
				return false;
			// Returns false when no printer settings can be obtained, that is, under PrinterAccess
			// None.
			if (_getPrinterSettings(true) == null)
				return false;
			try
			{
				PointF pos = PreviewScrollPosition;
				PageSetupDialog dlg = new PageSetupDialog();
				try
				{
					dlg.PrinterSettings = PrinterSettings;
					dlg.PageSettings = PageSettings;
					if (Util.ShowPageSetupDialog(dlg, this.FindForm()) != DialogResult.OK)
						return false;
				}
				catch
				{
					// If showing the dialog with the current settings throws, it is shown once
					// more with fresh default settings.
					dlg.PrinterSettings = new PrinterSettings();
					dlg.PageSettings = new PageSettings(PrinterSettings);
					if (Util.ShowPageSetupDialog(dlg, this.FindForm()) != DialogResult.OK)
						return false;
				}
				using (new LayoutSection(this, HistorySavedActionsEnum.DocumentChangePageSettings))
				{
					PrinterSettings = dlg.PrinterSettings;
					PageSettings = dlg.PageSettings;
					PreviewScrollPosition = pos;
					return true;
				}
			}
			catch (Exception err)
			{
				HandleException(err);
				return false;
			}
		}


		/// <summary>
		///	Reflow the text paragraphs in the document to take advantage of the available space.
		/// </summary>
		public void Reflow()
		{
			if (BusyInternal)
				return;
			// With Ssrs layout, a reflow is done as a refresh, and the Reflowable check does not
			// apply.
			if (SsrsLayout)
			{
				RefreshSsrs();
				return;
			}
			if (!_docHandler.Reflowable)
				throw new Exception("The currently loaded document is non-reflowable.");
			using (new LayoutSection(this, HistorySavedActionsEnum.None))
			{
				// The current document state is saved before reflowing, so the saved entry holds
				// the layout from before the reflow. The reflowed result is then added as a
				// DocumentReflow entry.
				SaveCurrentVisitedDocument();
				_docHandler.Reflow();
				AddVisitedDocument(HistorySavedActionsEnum.DocumentReflow);
			}
		}

		/// <summary>
		/// Displays the print dialog and sets the selected printer and options in <see cref="PrinterSettings"/>.
		/// </summary>
		/// <param name="printerName">The name of the printer to select initially in the print dialog or <see langword="null"/> to show no initial printer.</param>
		/// <param name="selectedPageNumbers">An array with page numbers to select initially in the print dialog or <see langword="null"/> to show the range of all pages.</param>
		/// <returns><see langword="true"/> if the user clicked <b>Print</b> in the print dialog, <see langword="false"/> if the user cancelled.</returns>
		public bool Print(string printerName, int[] selectedPageNumbers)
		{
			if (RplMode)
				return false;
			try
			{
				// Any exception, including one from the print dialog, is routed through
				// HandleException and yields false.
				return _print(printerName, selectedPageNumbers);
			}
			catch (Exception err)
			{
				HandleException(err);
				return false;
			}
		}

		/// <summary>
		/// Displays the print dialog and prints the document according to the options chosen by the user.
		/// </summary>
		/// <returns><see langword="true"/> if the user clicked <b>Print</b> in the print dialog, <see langword="false"/> if the user cancelled.</returns>
		public bool Print()
		{
			// When a ToolsIntegrator is set, it handles printing entirely. Otherwise the dialog
			// opens with no preselected printer or pages.
			if (ToolsIntegrator == null)
				return Print(null, null);
			else
				return ToolsIntegrator.Print();
		}

		#endregion
	}
}
