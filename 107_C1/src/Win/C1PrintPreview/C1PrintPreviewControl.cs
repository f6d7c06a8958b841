// The classic print preview control C1PrintPreview and its zoom modes (ZoomModeEnum). No part declares them: 107's
// C1PrintPreview.cs holds only the control's delegates and enumerations. Written from their callers: Backward.cs
// (CommonAgent creates the control and runs BeginInit/EndInit; C1ViewState keeps a view as its first visible page,
// zoom factor and zoom mode) and the preview pane of the report engine (378's FenleVelPane: a zoom factor set by hand
// turns the mode to Custom; page width fits a page's width into the view, whole page fits its height too, with the
// sides' padding). It shows the generated pages of the print document of 016_C1 one page at a time, and answers
// the find dialog's requests (FindDialog, C1FindTextForm) by searching the pages' texts. Its view history and
// visited documents are in C1PrintPreviewHistory.cs: each change of page, zoom, found text or document is recorded
// (as HistoryOptions.SavedActions allow) and Back/Forward return to it. Print (the toolbar's Print and the printer
// settings that the preview's strings name) prints the document's pages through 016's PrintHelper.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.C1PrintDocument;
using Render = C1.C1PrintDocument.DocEngine.Render;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// How the preview sets its zoom factor. Custom keeps the factor that was set.
	/// </summary>
	public enum ZoomModeEnum : int
	{
		ActualSize = 0,
		PageWidth = 1,
		WholePage = 2,
		Custom = 3,
	}

	/// <summary>
	/// The pre-defined action of a clicked preview toolbar button (PreviewToolBarButtonClickEventArgs.Action); written
	/// from that caller, which names only Custom: a button of the user's own.
	/// </summary>
	public enum ToolBarButtonActionEnum
	{
		Custom,
	}

	/// <summary>
	/// Shows the pages of a print document, one at a time from its start page, at a zoom factor that its zoom mode
	/// computes from the size of the view.
	/// </summary>
	[Designer(typeof(PrintPreviewControlDesigner))]
	public partial class C1PrintPreview : UserControl, ISupportInitialize, IC1PrintPreview
	{
		// the pages are laid out at this resolution (pixels an inch) at zoom factor 1
		private const float ScreenDpi = 96f;
		private const double MinZoom = 0.1;
		private const double MaxZoom = 5;

		private C1.C1PrintDocument.C1PrintDocument _document;
		private int _startPage;
		private ZoomModeEnum _zoomMode = ZoomModeEnum.WholePage;
		private double _zoomFactor = 1;
		private Size _sidesPadding = new Size(10, 10);
		private int _inInit;
		private FindDialog _findDialog;
		// the text found last: its text drawel and the match's first character (no drawel before a find)
		private Render.TextDrawel _found;
		private int _foundChar = -1;
		private PrinterSettings _printerSettings;

		public C1PrintPreview()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = SystemColors.AppWorkspace;
			AutoScroll = true;
		}

		/// <summary>
		/// The preview as CommonAgent.NewC1PrintPreview(info) makes it (Backward.cs, a hidden overload). No caller says
		/// what the info string holds (the print document's agent passes an "ispName" the same way): it is not read.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1PrintPreview(string info) : this()
		{
		}

		public void BeginInit()
		{
			_inInit++;
		}

		public void EndInit()
		{
			if (_inInit > 0 && --_inInit == 0)
			{
				UpdatePreview();
				if (_openPending && !DesignMode)
					RecordOpen();
			}
		}

		/// <summary>
		/// The document shown; its generated pages are previewed from the first.
		/// </summary>
		[DefaultValue(null)]
		public C1.C1PrintDocument.C1PrintDocument Document
		{
			get { return _document; }
			set
			{
				OpenDocument(value);
			}
		}

		/// <summary>
		/// The number of the document's generated pages.
		/// </summary>
		[Browsable(false)]
		public int PageCount
		{
			get { return _document == null ? Pages.Count : _document.Pages.Count; }
		}

		/// <summary>
		/// The index of the page shown, kept within the document's pages.
		/// </summary>
		[DefaultValue(0)]
		public int StartPage
		{
			get { return _startPage; }
			set
			{
				int page = Math.Max(0, Math.Min(value, PageCount - 1));
				if (page == _startPage)
					return;
				_startPage = page;
				AutoScrollPosition = Point.Empty;
				UpdatePreview();
				SaveViewState(HistorySavedActionsEnum.StartPageChange, AutoScrollPosition, null, false);
			}
		}

		[DefaultValue(ZoomModeEnum.WholePage)]
		public ZoomModeEnum ZoomMode
		{
			get { return _zoomMode; }
			set
			{
				_zoomMode = value;
				UpdatePreview();
				SaveViewState(HistorySavedActionsEnum.Zoom, AutoScrollPosition, null, false);
			}
		}

		/// <summary>
		/// The scale the pages are shown at (1 is their actual size). Setting it turns the zoom mode to Custom.
		/// </summary>
		[DefaultValue(1.0)]
		public double ZoomFactor
		{
			get { return _zoomFactor; }
			set
			{
				_zoomFactor = Math.Max(MinZoom, Math.Min(value, MaxZoom));
				_zoomMode = ZoomModeEnum.Custom;
				UpdatePreview();
				SaveViewState(HistorySavedActionsEnum.Zoom, AutoScrollPosition, null, false);
			}
		}

		/// <summary>
		/// The space between the view's sides and the page.
		/// </summary>
		public Size SidesPadding
		{
			get { return _sidesPadding; }
			set
			{
				_sidesPadding = value;
				UpdatePreview();
			}
		}

		/// <summary>
		/// The part of the view that the page is fitted into (the client area less the sides' padding).
		/// </summary>
		[Browsable(false)]
		public Rectangle PreviewRectangle
		{
			get
			{
				Rectangle r = ClientRectangle;
				r.Inflate(-_sidesPadding.Width, -_sidesPadding.Height);
				return r;
			}
		}

		/// <summary>
		/// The size of the pages (the document's page layout) in pixels at zoom factor 1 (empty without pages).
		/// </summary>
		private SizeF PageSize
		{
			get
			{
				if (PageCount == 0)
					return SizeF.Empty;
				if (_document == null)
				{
					// an image page: its physical size
					Image image = Pages[_startPage].PageImage;
					return new SizeF(image.Width / image.HorizontalResolution * ScreenDpi, image.Height / image.VerticalResolution * ScreenDpi);
				}
				UnitSize size = _document.PageLayout.PageSize;
				return new SizeF((float)size.WidthUnit[UnitTypeEnum.Inch] * ScreenDpi, (float)size.HeightUnit[UnitTypeEnum.Inch] * ScreenDpi);
			}
		}

		/// <summary>
		/// The find dialog the preview answers (a FindDialog of its own until another is set).
		/// </summary>
		[Browsable(false)]
		public FindDialog FindDialog
		{
			get
			{
				if (_findDialog == null)
					FindDialog = new FindDialog();
				return _findDialog;
			}
			set
			{
				if (_findDialog != null)
					_findDialog.FindRequest -= FindDialog_FindRequest;
				_findDialog = value;
				if (_findDialog != null)
					_findDialog.FindRequest += FindDialog_FindRequest;
			}
		}

		/// <summary>
		/// Shows the find dialog modeless over the preview; its Find Next searches the pages.
		/// </summary>
		public void ShowFindDialog()
		{
			FindDialog.Show(this);
		}

		private void FindDialog_FindRequest(object sender, EventArgs e)
		{
			FindDialog d = (FindDialog)sender;
			FindText(d.Text, d.MatchCase, d.WholeWord, d.SearchDown);
		}

		/// <summary>
		/// Finds the text after (or, searching up, before) the text found last, from the start page when nothing is
		/// found yet, and shows the page it is on. Returns false, keeping the page, when the text is not found.
		/// </summary>
		public bool FindText(string text, bool matchCase, bool wholeWord, bool searchDown)
		{
			if (string.IsNullOrEmpty(text) || _document == null || PageCount == 0)
				return false;
			string pattern = Regex.Escape(text);
			if (wholeWord)
				pattern = @"\b" + pattern + @"\b";
			RegexOptions options = (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase) | (searchDown ? RegexOptions.None : RegexOptions.RightToLeft);
			Regex regex = new Regex(pattern, options);

			// the pages' text drawels in reading order, with the page of each
			List<Render.TextDrawel> runs = new List<Render.TextDrawel>();
			List<int> pages = new List<int>();
			int first = -1;
			for (int p = 0; p < PageCount; p++)
			{
				if (p == _startPage)
					first = runs.Count;
				foreach (Render.Layer layer in ((Render.Page)_document.Pages[p]).Layers)
					foreach (Render.Drawel d in layer.Drawels)
						if (d is Render.TextDrawel && ((Render.TextDrawel)d).Text != null)
						{
							runs.Add((Render.TextDrawel)d);
							pages.Add(p);
						}
			}
			int run = _found == null ? -1 : runs.IndexOf(_found);
			int from = _foundChar;
			if (run < 0)
			{
				// nothing found yet: from the start page's first text down, or its last text up
				run = searchDown ? first : first - 1;
				from = -1;
				if (!searchDown && run >= 0)
					from = runs[run].Text.Length;
				else if (!searchDown)
					return false;
			}
			for (int r = run; r >= 0 && r < runs.Count; r += searchDown ? 1 : -1)
			{
				string t = runs[r].Text;
				Match m;
				if (searchDown)
					m = regex.Match(t, r == run ? Math.Min(from + 1, t.Length) : 0);
				else
					m = regex.Match(t, 0, r == run ? Math.Max(0, Math.Min(from, t.Length)) : t.Length);
				if (m.Success)
				{
					_found = runs[r];
					_foundChar = m.Index;
					_historyLock++;
					try
					{
						StartPage = pages[r];
					}
					finally
					{
						_historyLock--;
					}
					SaveViewState(HistorySavedActionsEnum.TextSearch, AutoScrollPosition, null, true);
					Invalidate();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The page of the text found last (-1 before a find).
		/// </summary>
		[Browsable(false)]
		public int FoundPage
		{
			get { return _found == null ? -1 : _found.Page.PageId; }
		}

		/// <summary>
		/// The printer the document is printed on, with the pages to print (the default printer, all pages, until set).
		/// </summary>
		[Browsable(false)]
		public PrinterSettings PrinterSettings
		{
			get
			{
				if (_printerSettings == null)
					_printerSettings = new PrinterSettings();
				return _printerSettings;
			}
			set { _printerSettings = value; }
		}

		/// <summary>
		/// Prints the document's generated pages (the printer settings' range, if it names some pages) on the printer
		/// of PrinterSettings.
		/// </summary>
		public void Print()
		{
			if (_document == null)
				throw new InvalidOperationException("The preview shows no print document.");
			if (PageCount == 0)
				return;
			PrintHelper helper = new PrintHelper(_document.DocEngine);
			helper.PrinterSettings = PrinterSettings;
			helper.PageRange = new PrintPageRange(PrinterSettings);
			helper.Print();
		}

		/// <summary>
		/// Handles the navigation keys: Page Down and Page Up go to the next and the previous page, Ctrl+Home and
		/// Ctrl+End to the first and the last.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.PageDown: StartPage = _startPage + 1; return true;
				case Keys.PageUp: StartPage = _startPage - 1; return true;
				case Keys.Control | Keys.Home: StartPage = 0; return true;
				case Keys.Control | Keys.End: StartPage = PageCount - 1; return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// A scroll that ends keeps the view it ends at (the history's Scroll action).
		/// </summary>
		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			if (se.Type == ScrollEventType.EndScroll)
				SaveViewState(HistorySavedActionsEnum.Scroll, AutoScrollPosition, null, false);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdatePreview();
		}

		// sets the zoom factor of the fitting modes and the scrolled size of the page, and repaints
		private void UpdatePreview()
		{
			if (_inInit > 0)
				return;
			SizeF size = PageSize;
			switch (_zoomMode)
			{
				case ZoomModeEnum.ActualSize:
					_zoomFactor = 1;
					break;
				case ZoomModeEnum.PageWidth:
				case ZoomModeEnum.WholePage:
					if (size.IsEmpty)
						break;
					Rectangle view = PreviewRectangle;
					double zoom = view.Width / (double)size.Width;
					if (_zoomMode == ZoomModeEnum.WholePage)
						zoom = Math.Min(zoom, view.Height / (double)size.Height);
					_zoomFactor = Math.Max(MinZoom, Math.Min(zoom, MaxZoom));
					break;
			}
			if (!size.IsEmpty)
				AutoScrollMinSize = new Size((int)Math.Ceiling(size.Width * _zoomFactor) + _sidesPadding.Width * 2,
					(int)Math.Ceiling(size.Height * _zoomFactor) + _sidesPadding.Height * 2);
			else
				AutoScrollMinSize = Size.Empty;
			Invalidate();
		}

		// the start page's place in the client area: centred when it is narrower than the view, else scrolled
		private RectangleF PageRectangle
		{
			get
			{
				SizeF size = PageSize;
				float w = (float)(size.Width * _zoomFactor), h = (float)(size.Height * _zoomFactor);
				float x = Math.Max(_sidesPadding.Width, (ClientSize.Width - w) / 2f);
				return new RectangleF(x + AutoScrollPosition.X, _sidesPadding.Height + AutoScrollPosition.Y, w, h);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (PageCount == 0)
				return;
			Graphics g = e.Graphics;
			RectangleF r = PageRectangle;
			g.FillRectangle(Brushes.Gray, r.X + 3, r.Y + 3, r.Width, r.Height);
			g.FillRectangle(Brushes.White, r);
			g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
			if (_document == null)
			{
				// an image page (a visited document's pages read back)
				g.DrawImage(Pages[_startPage].PageImage, r);
				return;
			}
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			g.PageUnit = GraphicsUnit.Pixel;
			g.SetClip(r);
			g.TranslateTransform(r.X, r.Y);
			// the page draws itself at the graphics' resolution: scale that to the preview's at the zoom factor
			float k = (float)_zoomFactor * ScreenDpi / g.DpiX;
			g.ScaleTransform(k, k);
			Render.Page page = (Render.Page)_document.Pages[_startPage];
			page.Draw(g, true, DocumentDrawMode.Normal);
			// the text found last is marked on its page
			if (_found != null && _found.Page == page)
				using (Brush b = new SolidBrush(Color.FromArgb(80, Color.Yellow)))
					g.FillRectangle(b, C1.C1PrintDocument.DocEngine.Src.Drawel.ToGraphics(g, _found.RectContent));
			g.Restore(state);
		}
	}
}
