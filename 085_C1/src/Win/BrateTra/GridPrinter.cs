namespace C1.Win.BrateTra
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Printing;

    /// <summary>
    /// Prints the object of the <see cref="BrateTra"/> class associated with it.
    /// </summary>
	public class GridPrinter
	{
		const string EMPTY_STR = "";
		/// <summary>
		/// A tab separates the left, center and right parts, so the default footer is centered
		/// after two tabs and shows "Page n of m".
		/// </summary>
		const string DEFAULT_FOOTER = "\t\tPage {0} of {1}";

		private BrateTraBase _g; 
		private PrintDocument _doc;
		private PrintPreviewDialog _preview;
		private int _page, _endpage;
		private PrintGridFlags _flags;
		private string _hdrtxt, _footertxt;
		private System.Drawing.Font _hdrfnt, _footerfnt;
		private PrintDocumentGridRenderer _ppt;

		// constructor
		internal GridPrinter(BrateTraBase g)
		{
			_g = g;
			_doc = new System.Drawing.Printing.PrintDocument();
            _doc.BeginPrint += new PrintEventHandler(_onBeginPrint);
            _doc.EndPrint += new PrintEventHandler(_onEndPrint);
            _doc.PrintPage += new PrintPageEventHandler(_onPrintPage);
            // Platforms before Win32NT get a StandardPrintController, which prints without the
            // default controller's progress dialog.
            if ((int)Environment.OSVersion.Platform < (int)PlatformID.Win32NT)
            {
                _doc.PrintController = new StandardPrintController();
            }

			_doc.DocumentName = _g.Name;
			_hdrfnt = _footerfnt = null;
			_hdrtxt = EMPTY_STR;
			_footertxt = DEFAULT_FOOTER;
		}

		/// <summary>
		/// Gets a <see cref="PrintDocument"/> object that is used by the <b>GridPrinter</b> object to print the grid.
		/// </summary>
		public System.Drawing.Printing.PrintDocument PrintDocument
		{
			get { return _doc; }
		}

		/// <summary>
		/// Gets or sets the header font of the printer.
		/// </summary>
		/// <remarks>If the header font is <b>null</b> the header is printed in the font of the grid.</remarks>
		[DefaultValue((string)null)]
		public System.Drawing.Font HeaderFont
		{
			get { return _hdrfnt; }
			set { _hdrfnt = value; }
		}

		/// <summary>
		/// Gets or sets the footer font of the printer.
		/// </summary>
		/// <remarks>If the footer font is <b>null</b> the footer is printed in the font of the grid.</remarks>
		[DefaultValue((string)null)]
		public System.Drawing.Font FooterFont
		{
			get { return _footerfnt; }
			set { _footerfnt = value; }
		}

		System.Drawing.Font _getHeaderFont()
		{
			return (_hdrfnt==null)? _g.Font: _hdrfnt;
		}
		System.Drawing.Font _getFooterFont()
		{
			return (_footerfnt==null)? _g.Font: _footerfnt;
		}
		/// <summary>
		/// Gets a current page number being printed.
		/// </summary>
		public int PageNumber
		{
			get { return _page + 1; }
		}
		/// <summary>
		/// Gets a count of the pages printed by the printer.
		/// </summary>
		public int PageCount
		{
			get { return _ppt == null ? 0 : _ppt.PageCount; }
		}

		/// <summary>
		/// Gets a <see cref="PrintPreviewDialog"/> object for the current printer. 
		/// </summary>
		public PrintPreviewDialog PrintPreviewDialog
		{
			get
			{
				if (_preview == null)
				{
					_preview = new PrintPreviewDialog();
					_preview.StartPosition = FormStartPosition.CenterParent;
					// The preview dialog is created once and reused, and made 50% wider than its
					// default size.
					_preview.Width = (int)(_preview.Width * 1.5);
				}
				return _preview;
			}
		}

		/// <summary>
		/// Gets or sets a combination of <see cref="PrintGridFlags"/> values that set the printing options. 
		/// </summary>
		[DefaultValue(PrintGridFlags.ActualSize)]
		public PrintGridFlags PrintGridFlags
		{
			get { return _flags; }
			set { _flags = value; }
		}

		/// <summary>
		/// Gets or sets the header text.
		/// </summary>
		/// <remarks>The header of a city output appears by default. A page counter is 
		/// printed with the footer of a form. The header or the footer is displayed on a center, on the right or 
		/// left. The symbol of a tabulation separates the printed components from each other.
		/// To know other formats of an output see the example.</remarks>
		[DefaultValue(EMPTY_STR)]
		public string Header
		{
			get { return _hdrtxt; }
			set { _hdrtxt = (value != null)? value: EMPTY_STR; }
		}

		/// <summary>
		/// Gets or sets the footer text.
		/// </summary>
		/// <remarks><para>To display the information about the numbers of a printed 
		/// page (i.e. a current page and the general number of pages, which is to be printed), 
		/// use {0} and {1} respectively.</para>
		/// <para>The header or the footer is displayed on a center, on the right or 
		/// left. The symbol of a tabulation separates the printed components from each other.
		/// To know other formats of an output see the example.</para></remarks>
		[DefaultValue(DEFAULT_FOOTER)]
		public string Footer
		{
			get { return _footertxt; }
			set { _footertxt = (value != null)? value: EMPTY_STR; }
		}

		// print!
		internal bool ShowPrintDialogs(String docname, PrintGridFlags flags)
		{
			_doc.DocumentName = docname;
			_flags = flags;

			// display print dialog
			if ((_flags & PrintGridFlags.ShowPrintDialog) != 0)
			{
                if (PrinterSettings.InstalledPrinters.Count == 0)
                {
                    throw new InvalidPrinterException(_doc.PrinterSettings);
                }
				using (PrintDialog dlg = new PrintDialog())
				{
					PrinterSettings ps = _doc.PrinterSettings;
					// The allowed page range is set wide, 1 to 9999, because the page count is not
					// known until rendering starts.
					ps.MinimumPage = 1;
					ps.MaximumPage = 9999;
					ps.FromPage = ps.MinimumPage;
					ps.ToPage = ps.MaximumPage;
					ps.PrintRange = PrintRange.AllPages;

					dlg.AllowSomePages = true;
					dlg.UseEXDialog = true;
					dlg.Document = _doc;
					// Cancelling either dialog stops the print and returns false, so no later
					// dialog or print step runs.
					if (dlg.ShowDialog() != DialogResult.OK)
						return false;
				}
			}

			// display page setup dialog
			if ((_flags & PrintGridFlags.ShowPageSetupDialog) != 0)
			{
				using (PageSetupDialog dlg = new PageSetupDialog())
				{
					dlg.Document = _doc;
					dlg.EnableMetric = true;
					if (dlg.ShowDialog() != DialogResult.OK)
						return false;
				}
			}

			// display print preview dialog
			if ((_flags & PrintGridFlags.ShowPreviewDialog) != 0)
			{
				PrintPreviewDialog dlg = PrintPreviewDialog;
				dlg.Document = _doc;
				DialogResult result = dlg.ShowDialog();
				// From the preview the user prints from inside the dialog, so Print is not called
				// here. Only Cancel counts as not printed.
				return result != DialogResult.Cancel;
			}

			// print without preview
			_doc.Print();
			return true;
		}

		// print events
		private void _onBeginPrint(object sender, PrintEventArgs e)
		{
			// let derivatives know
			_g.OnBeginPrint(e);

			// start from first page
			_page = 0;

			// support printing only some pages
			_endpage = int.MaxValue;
			PrinterSettings ps = _doc.PrinterSettings;
			if (ps.PrintRange == PrintRange.SomePages)
			{
				// The page numbers chosen in the dialog are 1-based, while _page is 0-based. For
				// example, pages 2 to 4 become 1 to 3.
				_page = ps.FromPage - 1;
				_endpage = ps.ToPage - 1;
			}
		}
		private void _onEndPrint(object sender, PrintEventArgs e)
		{
			// let derivatives know
			_g.OnEndPrint(e);

			// reset printing information
			_page = 0;
			_ppt = null;
		}
		private void _onPrintPage(object sender, PrintPageEventArgs e)
		{
			// The renderer is created and set up on the first page, when printer page metrics are
			// available. _onEndPrint clears it so the next print starts fresh.
			if (_ppt == null)
			{
				_ppt = new PrintDocumentGridRenderer(_g);
				_ppt.Options = _flags;
				_ppt.Setup(e);
			}
			if (_ppt.CurrentPage >= _ppt.PageCount)
			{
				e.HasMorePages = false;
				e.Cancel = true;
				return;
			}
			
			Graphics gg = e.Graphics;

			// print a header
			Font fnt = _getHeaderFont();
			Rectangle rc = e.MarginBounds;
			// The header band runs from one font height below the page top down to the top margin.
			rc.Y = fnt.Height;
			rc.Height = e.MarginBounds.Y-rc.Y;
			_drawString(gg, _hdrtxt, fnt, rc);
			
			// print a footer
			fnt = _getFooterFont();
			rc = e.MarginBounds;
			rc.Y = e.MarginBounds.Bottom;
			// The footer band fills the space from the bottom margin to the page edge.
			rc.Height = e.PageBounds.Bottom - rc.Y ;
			_drawString(gg, _footertxt, fnt, rc);

			// print the grid
			_ppt.PrintPage(e, _page++);
			// Printing stops at the renderer's last page or at the requested end page, whichever
			// comes first.
			e.HasMorePages = _ppt.CurrentPage < _ppt.PageCount && _page <= _endpage;

			// let derivatives know
			_g.OnPrintPage(e);
		}
		private void _drawString(Graphics gg, string s, Font fnt, Rectangle rc)
		{
			// nothing to do?
			if (s == null || s.Length == 0)
				return;

			// some formatting
			StringFormat fmt = new StringFormat();
			fmt.LineAlignment = StringAlignment.Center;

			// handle tags {0} and {1}
			if (s.IndexOf("{0}") > -1) s = s.Replace("{0}", PageNumber.ToString());
			if (s.IndexOf("{1}") > -1) s = s.Replace("{1}", PageCount.ToString());

			// draw left, center and right parts of footer
			string[] ss = s.Split('\t');
			if (ss.Length > 0 && ss[0].Length > 0)
			{
				fmt.Alignment = StringAlignment.Near;
				gg.DrawString(ss[0], fnt, Brushes.Black, rc, fmt);
			}
			if (ss.Length > 1 && ss[1].Length > 0)
			{
				fmt.Alignment = StringAlignment.Center;
				gg.DrawString(ss[1], fnt, Brushes.Black, rc, fmt);
			}
			if (ss.Length > 2 && ss[2].Length > 0)
			{
				fmt.Alignment = StringAlignment.Far;
				gg.DrawString(ss[2], fnt, Brushes.Black, rc, fmt);
			}
		}
	}
}
