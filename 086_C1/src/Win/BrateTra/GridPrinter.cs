using System;
using System.Drawing.Printing;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Controls printing or print preview for a <see cref="BrateTraBase"/> control.
	/// </summary>
	/// <remarks>
	/// The <b>GridPrinter</b> class wraps a <see cref="PrintDocument"/> object that can 
	/// be used to print or display a print preview for the grid. This class relies on the data 
	/// printing and rendering services provided by the <see cref="PrintDocument"/> control.
	/// </remarks>
    public class GridPrinter
    {
		private const string cDefaultFooter = "\t\tPage {0} of {1}";
		private BrateTraBase _flex;
		private PrintDocument _doc;
		private PrintPreviewDialog _dlgPrintPreview;
		private int _currentPage;
		private int _lastPage;
		private PrintGridFlags _printGridFlags;
		private string _header;
		private string _footer;
		private Font _titleFont;
		private Font _footerFont;
		private PrintDocumentGridRenderer _renderer;

		
		//*-----------------------------------------------------------------
		//*	constructor
		internal GridPrinter( BrateTraBase grid )
		{
			_flex = grid;
			_doc = new PrintDocument();
			_doc.BeginPrint += new PrintEventHandler( doc_BeginPrint );
			_doc.EndPrint += new PrintEventHandler( doc_EndPrint );
			_doc.PrintPage += new PrintPageEventHandler( doc_PrintPage );	
			// On Win32NT platforms the document keeps its default print controller.
			if ( Environment.OSVersion.Platform < PlatformID.Win32NT ) // Set standard print controller if running under Win32s or Win9x.
				_doc.PrintController = new StandardPrintController();
			_doc.DocumentName = _flex.Name;
			_titleFont = _footerFont = null;
			_header = string.Empty;
			_footer = cDefaultFooter;
		}

		//*-----------------------------------------------------------------
		/// <summary>
		/// Gets the <see cref="PrintDocument"/> used to print or display a print preview for the grid.
		/// </summary>
		public PrintDocument PrintDocument
		{
			get { return _doc; }
		}
		
		/// <summary>
		/// Gets or sets the <see cref="Font"/> used to print report header text.
		/// </summary>
		[DefaultValueAttribute(null)]
		public Font HeaderFont
		{
			get { return _titleFont; }
			set { _titleFont = value; }
		}
		
		/// <summary>
		/// Gets or sets the <see cref="Font"/> used to print report footer text.
		/// </summary>
		[DefaultValueAttribute(null)]
		public Font FooterFont
		{
			get { return _footerFont; }
			set { _footerFont = value; }
		}

		private Font GetTitleFont()
		{
			// A null header font falls back to the grid's font at print time, so grid font changes
			// still apply.
			return (_titleFont == null) ? _flex.Font : _titleFont;
		}

		private Font GetFooterFont()
		{
			return (_footerFont == null) ? _flex.Font : _footerFont;
		}

		//*-----------------------------------------------------------------
		//*	interaface

		/// <summary>
		/// Gets the current page number.
		/// </summary>
		public int PageNumber
		{
			get { return _currentPage + 1; }
		}

		/// <summary>
		/// Gets the number of pages to be printed.
		/// </summary>
		public int PageCount
		{
			get { return _renderer == null ? 0 : _renderer.PageCount; }
		}

		/// <summary>
		/// Gets the <see cref="PrintPreviewDialog"/> used by the <b>GridPrinter</b> 
		/// to display print previews.
		/// </summary>
		public PrintPreviewDialog PrintPreviewDialog
		{
			get 
			{ 
				if ( _dlgPrintPreview == null )
				{
					_dlgPrintPreview = new PrintPreviewDialog();
					_dlgPrintPreview.StartPosition = FormStartPosition.CenterParent;
					// The dialog is built once and cached, so it is widened by half only on first
					// access and later changes to it persist.
					_dlgPrintPreview.Width = (int)( _dlgPrintPreview.Width * 1.5f );
				}
				return _dlgPrintPreview; 
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the particular settings to use for reports.
		/// </summary>
		[DefaultValueAttribute(PrintGridFlags.ActualSize)]
		public PrintGridFlags PrintGridFlags
		{
			get { return _printGridFlags; }
			set { _printGridFlags = value; }
		}

		/// <summary>
		/// Gets or sets the header text for reports.
		/// </summary>
		/// <remarks>
		///Header parameters are defined by the following placeholders:
		///
		///-{0}       current page number 
		///-{1}       page count
		/// </remarks>
		[DefaultValueAttribute("")]
		public string Header
		{
			get { return _header; }
			// Null is stored as empty, so the getter never returns null and an empty header draws
			// nothing.
			set { _header = value == null ? string.Empty : value; }
		}
		
		/// <summary>
		/// Gets or sets the footer text for reports.
		/// </summary>
		/// <remarks>
		///Footer parameters are defined by the following placeholders:
		///
		///-{0}       current page number 
		///-{1}       page count
		/// </remarks>
		[DefaultValueAttribute(cDefaultFooter)]
		public string Footer
		{
			get { return _footer; }
			set { _footer = value == null ? string.Empty : value; }
		}
		
		/// <summary>
		/// Prints or displays a preview of the grid print out.
		/// </summary>
		/// <returns>True if print or preview is successful, otherwise returns false.</returns>
		internal bool RunPrint(string title, PrintGridFlags flags)
		{
			_doc.DocumentName = title;
			_printGridFlags = flags;
			if (((_printGridFlags & PrintGridFlags.ShowPrintDialog) != 0))
			{
				if (PrinterSettings.InstalledPrinters.Count == 0)
					throw new InvalidPrinterException(_doc.PrinterSettings);

				using (PrintDialog dlg = new PrintDialog())
				{
					// setup printer settings dialog
					var pg = _doc.DefaultPageSettings;
					var margins = pg.Margins;
					var bounds = pg.PrintableArea;
					// Printable area minus the margins. For example, a width of 800 with margins
					// of 100 each side gives 600. It is only an estimate of the page body, used to
					// count pages before a real PrintPage call supplies MarginBounds.
					bounds = new RectangleF(bounds.X + margins.Left, bounds.Y + margins.Top, 
						bounds.Width - (margins.Left + margins.Right), bounds.Height - (margins.Top + margins.Bottom));
					// This renderer only counts pages for the dialog. Printing builds its own in
					// doc_PrintPage.
					var renderer = new PrintDocumentGridRenderer(_flex);
					//!OPTIONS MUST BE SET BEFORE Prepare() CALL!
					renderer.Options = _printGridFlags;
					renderer.Prepare(Rectangle.Truncate(bounds));
					dlg.AllowSomePages = true;
					var ps = _doc.PrinterSettings;
					ps.MinimumPage = ps.FromPage = 1;
					// MaximumPage stays at 9999, so a range past the estimate can be entered.
					// Printing still stops at the renderer's page count.
					ps.MaximumPage = ps.ToPage = 9999;
					ps.PrintRange = PrintRange.AllPages;
					ps.ToPage = renderer.PageCount;
					dlg.UseEXDialog = true;
					dlg.Document = _doc;
					if (dlg.ShowDialog() != DialogResult.OK)
						return false;
				}
			}

			// This runs after the print dialog, so a margin change made here is not reflected in
			// the page count that dialog showed.
			if (((_printGridFlags & PrintGridFlags.ShowPageSetupDialog) != 0))
			{
				// setup page dialog
				using (PageSetupDialog pageSetupDialog = new PageSetupDialog())
				{
					pageSetupDialog.Document = _doc;
					pageSetupDialog.EnableMetric = true;
					if (pageSetupDialog.ShowDialog() != DialogResult.OK)
						return false;
				}
			}

			if (((_printGridFlags & PrintGridFlags.ShowPreviewDialog) != 0))
			{
				PrintPreviewDialog dlg = PrintPreviewDialog;
				dlg.Document = _doc;

				DialogResult rslt = dlg.ShowDialog();

				// Any preview result other than Cancel counts as success.
				return !(rslt == DialogResult.Cancel);
			}
			else
			{
				_doc.Print();
				return true;
			}
		}

		//*-----------------------------------------------------------------
		//* private functions
		private void doc_BeginPrint(object sender, PrintEventArgs e)
		{
			_flex.OnBeginPrint(e);
			// Paging is reset on every run, including each preview render. int.MaxValue means the
			// range sets no upper limit.
			_currentPage = 0;
			_lastPage = int.MaxValue;
			var pd = _doc.PrinterSettings;
			if (pd.PrintRange == PrintRange.SomePages)
			{
				// FromPage and ToPage are 1-based, but the indexes are zero-based. For example,
				// pages 2–3 give _currentPage 1 and _lastPage 2.
				_currentPage = pd.FromPage - 1;
				_lastPage = pd.ToPage - 1;
			}
		}

		//*-----------------------------------------------------------------
		private void doc_EndPrint(object sender, PrintEventArgs e)
		{
			_flex.OnEndPrint(e);
			_currentPage = 0;
			// Dropping the renderer makes the next run rebuild the page split from the current
			// grid. Until the first page prints, PageCount reads 0.
			_renderer = null;
		}
		//*-----------------------------------------------------------------

		//
		private void doc_PrintPage( object sender, PrintPageEventArgs e )
		{
			// The renderer is created on the first page because MarginBounds is known only from
			// PrintPageEventArgs.
			if (_renderer == null)
			{
				_renderer = new PrintDocumentGridRenderer(_flex);
				//!OPTIONS MUST BE SET BEFORE Setup() CALL!
				_renderer.Options = _printGridFlags;
				_renderer.Setup(e);
			}

			// check if done
			if (_renderer.CurrentPage >= _renderer.PageCount)
			{
				e.HasMorePages = false;
				e.Cancel = true;
				return;
			}

			// prepare to render report
			Graphics g = e.Graphics;
			Font font = GetTitleFont();

			// calculate header positions
			var rc = e.MarginBounds;
			// The header band runs from one font height below the page top down to the top margin.
			// For example, a margin Y of 100 and a font height of 16 give a band at 16 with height
			// 84.
			rc.Y = font.Height;
			rc.Height = e.MarginBounds.Y - rc.Y;
			DrawHeaderText(g, _header,font, rc);

			// print footer
            font = GetFooterFont();
			rc = e.MarginBounds;
			// The footer band spans from the bottom margin to the page edge.
			rc.Y = e.MarginBounds.Bottom;
			rc.Height = e.PageBounds.Bottom - rc.Y;

			// draw footer
			DrawHeaderText(g, _footer, font, rc);

			// print the grid
			_renderer.PrintPage(e, _currentPage);

			// continue?
			e.HasMorePages = _renderer.CurrentPage < _renderer.PageCount && _currentPage < _lastPage && !e.Cancel;

			// allow others to print stuff
			_flex.OnPrintPage(e);

			// done with this page...
			_currentPage++;
		}

		//*-----------------------------------------------------------------
		//* draw headers and footers
		void DrawHeaderText( Graphics g, string text, Font font, Rectangle rc)
		{
			// don't show empty strings
			if (text == null || text.Length == 0)
				return;

			// setup string format
			StringFormat fmt = new StringFormat();
			fmt.LineAlignment = StringAlignment.Center;

			// replace parameters...
			if (text.IndexOf("{0}") > -1)
				text = text.Replace("{0}", PageNumber.ToString());
			if (text.IndexOf("{1}") > -1)
				text = text.Replace("{1}", PageCount.ToString());

			// split text into left, center, right
			string[] strs = text.Split('\t');

			// draw left part
			if (strs.Length > 0)
			{
				if (strs[0].Length > 0)
				{
					fmt.Alignment = StringAlignment.Near;
					g.DrawString(strs[0], font, Brushes.Black, rc, fmt);
				}
			}

			// draw center part
			if (strs.Length > 1)
			{
				if (strs[1].Length > 0)
				{
					fmt.Alignment = StringAlignment.Center;
					g.DrawString(strs[1], font, Brushes.Black, rc, fmt);
				}
			}

			// draw right part
			if (strs.Length > 2)
			{
				if (strs[2].Length > 0)
				{
					fmt.Alignment = StringAlignment.Far;
					g.DrawString(strs[2], font, Brushes.Black, rc, fmt);
				}
			}
		}
		//*-----------------------------------------------------------------
	}
}
