using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using C1.Util.Styles;

/// <summary>
/// Print helper class.  This class is used internally to wrap up printer settings and
/// expose Printer and PageSetup dialogs.  This class is an internal property of the DorviRo.
/// </summary>
internal class PrintHelper
{
	#region Public and Internal Interface

	/// <summary>
	/// Construct a default PrintHelper instance.  Requires control and callback delegate
	/// for doing the actual chart printing.
	/// </summary>
	/// <param name="ctl">Control to bind to.</param>
	/// <param name="dgt">Delegate function to use to print chart.</param>
	internal PrintHelper(Control ctl, DrawCallback2 dgt)
	{
		// Both are kept for the lifetime of the helper; each PagePrinter created by Print reads
		// them back.
		TargetControl = ctl;
		DrawCallback = dgt;
	}

	/// <summary>
	/// Create/accessor for printer settings.  Will still be valid even after
	/// page dialog exited or user uses setters.
	/// </summary>
	internal PrinterSettings EnsurePrinterSettings()
	{
		// Created lazily so a helper that never prints does not touch the printer subsystem; a
		// reset sets the field to null and the next call rebuilds the defaults.
		if( CachedPrinterSettings == null )
		{
			CachedPrinterSettings = new PrinterSettings();
		}
		return CachedPrinterSettings;
	}

	/// <summary>
	/// Create/accessor for page settings.  Will still be valid even after dialog is
	/// exitted or user uses setters.
	/// </summary>
	internal PageSettings EnsurePageSettings()
	{
		if( CachedPageSettings == null )
		{
			// Built from the cached printer settings so page defaults match the selected printer;
			// this creates the printer settings first if needed.
			CachedPageSettings = new PageSettings( this.EnsurePrinterSettings() );
		}
		return CachedPageSettings;
	}

	/// <summary>
	/// Combines Windows Forms print document printing with delegate function to print chart into
	/// rectangle.  This method creates a short lived instance of PagePrinter.
	/// </summary>
	/// <param name="scaling">Print scaling method to use.</param>
	/// <param name="bounds">Rectangle to print into or Rectangle.Empty to use default page size.</param>
	internal virtual void Print( ScaleMode scaling, Rectangle bounds  )
	{
		// A fresh PagePrinter per call captures the control's current size, so a resize between
		// prints is picked up.
		PrintHelper.PagePrinter prtdummy = new PrintHelper.PagePrinter( this, TargetControl );
		// Hand off responsibility to temp private object.
		prtdummy.Print( scaling, bounds );
	}
	// Convenience method.
	internal virtual void Print( ScaleMode scaling )
	{
		this.Print( scaling, Rectangle.Empty );
	}
	// Convenience method using printing with default margin settings.  Primarily used by DorviRo.
	internal virtual void PrintDefault()
	{
		// Fit keeps the aspect ratio inside the page margin bounds, because an empty rectangle
		// means the margins are used.
		this.Print( ScaleMode.Fit, Rectangle.Empty );
	}

	/// <summary>
	/// Whether or not to use dialog prior to printing.
	/// </summary>
	internal virtual bool IsShowDialog()
	{
		return ShowDialog;
	}

	/// <summary>
	/// Sets whether or not to use dialog prior to printing.
	/// </summary>
	internal virtual void SetShowDialog( bool value )
	{
		ShowDialog = value;
	}

	/// <summary>
	/// Runs the page setup dialog.  Use SetShowDialog to control showing of
	/// dialog prior to printing.
	/// </summary>
	internal virtual void ShowPageSetup()
	{
		PageSetupDialog pgdlg = new PageSetupDialog();

		// Use the current locale in conjunction with User's settings to determine whether
		// we're using Metric or Inches.
		bool Metric = false;
		try
		{
			// The per-user measurement setting takes precedence over the region's default; any
			// failure, such as a missing key or value, falls to the catch.
			Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
			rk = rk.OpenSubKey("Control Panel\\International");
			string MetricSetting = (string)rk.GetValue("iMeasure");
			// 0 = Metric, 1 = English
			if(MetricSetting.Equals("0"))
				Metric = true;
		}
		catch // Fallback to use .NET locale support
		{
			// Reached when the registry read throws, including a null key or value causing a
			// NullReferenceException.
			Metric = System.Globalization.RegionInfo.CurrentRegion.IsMetric;
		}

		// Page settings keep margins in hundredths of an inch, and the dialog is given metric
		// values here. For example, a margin of 100 becomes round(254.0) = 254.
		System.Drawing.Printing.Margins marginsBefore = (System.Drawing.Printing.Margins)this.EnsurePageSettings().Margins.Clone();
		if(Metric)
		{
			// Convert margins to Metric for PageSetupDialog
			this.EnsurePageSettings().Margins.Left = (int)System.Math.Round(this.EnsurePageSettings().Margins.Left * 2.54);
			// The conversion writes into the cached settings; a cancelled dialog restores the
			// margins from before it.
			this.EnsurePageSettings().Margins.Right = (int)System.Math.Round(this.EnsurePageSettings().Margins.Right * 2.54);
			this.EnsurePageSettings().Margins.Bottom = (int)System.Math.Round(this.EnsurePageSettings().Margins.Bottom * 2.54);
			this.EnsurePageSettings().Margins.Top = (int)System.Math.Round(this.EnsurePageSettings().Margins.Top * 2.54);
		}

		// The dialog edits the cached object in place; on cancel the margins from before the
		// conversion are restored.
		pgdlg.PageSettings = this.EnsurePageSettings();
		if (pgdlg.ShowDialog() != DialogResult.OK)
			this.EnsurePageSettings().Margins = marginsBefore;
		pgdlg.Dispose();
	}

	/// <summary>
	/// Runs the print dialog.
	/// </summary>
	internal virtual void ShowPrintDialog()
	{
		PrintDialog prtdlg = new PrintDialog();
		prtdlg.PrinterSettings = this.EnsurePrinterSettings();

		// The dialog result is ignored because edits go straight into the cached PrinterSettings.
		prtdlg.ShowDialog();
		prtdlg.Dispose();
	}

	/// <summary>
	/// Destroy the page settings and revert to default size, etc.
	/// </summary>
	internal void ResetPageSettings()
	{
		// The next EnsurePageSettings call rebuilds defaults from the current printer settings.
		CachedPageSettings = null;
	}

	/// <summary>
	/// Destroy the printer settings and revert to default.
	/// </summary>
	internal void ResetPrinterSettings()
	{
		CachedPrinterSettings = null;
	}

	/// <summary>
	/// Gets the page settings without creating them.
	/// </summary>
	internal PageSettings GetPageSettings()
	{
		// This may return null; use EnsurePageSettings when a value is required.
		return CachedPageSettings;
	}

	/// <summary>
	/// Sets the page settings.
	/// </summary>
	internal void SetPageSettings( PageSettings value )
	{
		CachedPageSettings = value;
	}

	/// <summary>
	/// Gets the printer settings without creating them, allowing an easy way to transfer
	/// printer settings between two instances.
	/// </summary>
	internal PrinterSettings GetPrinterSettings()
	{
		return CachedPrinterSettings;
	}

	/// <summary>
	/// Sets the printer settings.
	/// </summary>
	internal void SetPrinterSettings( PrinterSettings value )
	{
		// Page settings already cached were built from the old printer, and they are not rebuilt
		// here.
		CachedPrinterSettings = value;
	}

	internal bool IsPrintEnabled()
	{
		// Only the flag is stored and returned; the code shown never reads it before printing.
		return PrintEnabled;
	}

	internal void SetPrintEnabled( bool value )
	{
		PrintEnabled = value;
	}

	#endregion

	#region Internal Objects and Variables
	protected PrinterSettings CachedPrinterSettings;
	protected PageSettings CachedPageSettings;
	protected Control TargetControl;
	/// <summary>
	/// The graphics are already transformed when this is called, so the callback draws in control
	/// coordinates into bounds starting at (0,0).
	/// </summary>
	internal delegate void DrawCallback2( System.Drawing.Graphics graphics, Rectangle bounds );
	internal DrawCallback2 DrawCallback;
	/// <summary>
	/// When true, Print shows a PrintDialog and prints only if it returns OK.
	/// </summary>
	protected bool ShowDialog = true;
	protected bool PrintEnabled = true;
	#endregion

	#region Private Class for doing print chart
	/// <summary>
	/// This is a one-shot printer for a single PrintDocument run. The control field is cleared
	/// after the first page, so later PrintPage events do nothing.
	/// </summary>
	private class PagePrinter
	{
		private Control m_ctrl;
		private PrintHelper m_parentC1printdoc;
		private ScaleMode m_scaling = ScaleMode.Fit;
		private RectangleF m_bounds = RectangleF.Empty;
		private SizeF m_pageSize = SizeF.Empty;

		public PagePrinter( PrintHelper printdoc, Control ctrl )
		{
			m_parentC1printdoc = printdoc;
			m_ctrl = ctrl;
			// Control pixels are converted to hundredths of an inch, the page unit of
			// PrintPageEventArgs. For example, 400 px at 96 dpi gives 400*100/96 ≈ 416.7.
			Graphics g = ctrl.CreateGraphics();
			m_pageSize = new SizeF( m_ctrl.Size.Width, m_ctrl.Size.Height );
			m_pageSize.Width *= (100.0f / (float)g.DpiX);
			m_pageSize.Height *= (100.0f / (float)g.DpiY);
			g.Dispose();
		}

		public virtual void OnPrintPage( object sender, PrintPageEventArgs e )
		{
			if( m_ctrl == null )
				return;

			if( m_parentC1printdoc.DrawCallback == null )
				return;

			RectangleF bounds;

			// An empty m_bounds means the caller passed Rectangle.Empty, so the printer's margin
			// bounds are used instead.
			if( this.m_bounds.IsEmpty )
			{
				Rectangle mb = e.MarginBounds;
				bounds = new RectangleF( mb.X, e.MarginBounds.Y, e.MarginBounds.Width, (float)e.MarginBounds.Height );
			}
			else
				bounds = this.m_bounds;
			// Determine scaling we'll do on control.  Also, calculate new bounds
			// in which to print control, if necessary.  If we're printing to
			// full control bounds, don't bother with setting up a scaling matrix.
			float scaleX = 1.0f;
			float scaleY = 1.0f;
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
			// Translation is applied before scaling, so the offset is in page units and is not
			// scaled.
			matrix.Translate( bounds.X, bounds.Y );
			switch( this.m_scaling )
			{
				case ScaleMode.Actual:
					// Actual scale leaves scale at 1 and prints the chart at its on-screen
					// physical size from the bounds origin.
					bounds.Size = this.m_pageSize;
					break;

				case ScaleMode.FitHeight:
					// Scale to height
					scaleY = bounds.Height / m_pageSize.Height;
					scaleX = scaleY;
					break;

				case ScaleMode.FitWidth:
					// Scale to width
					scaleX = bounds.Width / m_pageSize.Width;
					scaleY = scaleX;
					break;

				case ScaleMode.Stretch:
					// Fill bounds exactly - used when exactly printing to arbitrary bounds
					// e.g., printing in FenleVel.
					scaleX = bounds.Width / m_pageSize.Width;
					scaleY = bounds.Height / m_pageSize.Height;
					break;

				default:
					// Fit while keeping the aspect ratio
					scaleX = bounds.Width / m_pageSize.Width;
					scaleY = bounds.Height / m_pageSize.Height;
					if( scaleX < scaleY )
						scaleY = scaleX;
					else
						scaleX = scaleY;
					break;

			}

			if( scaleX != 1.0f || scaleY != 1.0f )
			{
				matrix.Scale( scaleX, scaleY );
			}

			// Chart will always print to full control width and height
			Rectangle ctlBounds = new Rectangle( new Point( 0, 0 ), Size.Round( this.m_pageSize ) );

			// Inject matrix we've solved for concerning scaling and translation into the
			// printer graphics stream.  This allows us to do all of this work internal
			// to the control, thus, no changes for devs.
			Graphics gx = e.Graphics;
			// The printer graphics state is saved so the transform does not leak past this page.
			System.Drawing.Drawing2D.GraphicsState gs = gx.Save();
			// Append keeps any existing page transform and applies the translate and scale on top
			// of it.
			gx.MultiplyTransform( matrix, System.Drawing.Drawing2D.MatrixOrder.Append );
			// Send the message.
			m_parentC1printdoc.DrawCallback( gx, ctlBounds );

			// Cleanup.
			matrix.Dispose();
			gx.Restore( gs );
			// The chart always fits on one page.
			e.HasMorePages = false;

			// The control is repainted after printing because the shared draw callback may have
			// changed its state.
			m_ctrl.Invalidate();
			m_ctrl = null;
		}

		public void Print( ScaleMode scaling, Rectangle bounds )
		{
			m_scaling = scaling;
			// Integer bounds are widened to float; Rectangle.Empty stays empty, which selects
			// margin bounds.
			m_bounds = new RectangleF( bounds.X, bounds.Y, bounds.Width, bounds.Height );

			try
			{
				PrintDocument pd = new PrintDocument();
				pd.PrintPage += new PrintPageEventHandler( this.OnPrintPage );
				// Cached settings are assigned by reference, so PrintDialog changes persist in the
				// helper.
				pd.DefaultPageSettings = m_parentC1printdoc.EnsurePageSettings();
				pd.PrinterSettings = m_parentC1printdoc.EnsurePrinterSettings();

				DialogResult r = DialogResult.OK;

				if( m_parentC1printdoc.ShowDialog )
				{
					PrintDialog printdlg = new PrintDialog();
					printdlg.Document = pd;

					r = printdlg.ShowDialog();
					printdlg.Dispose();
				}

				if( r == DialogResult.OK )
					pd.Print();

				// On an exception, pd is not disposed here.
				pd.Dispose();
			}
			catch( Exception )
			{
				// Failure setting up printer and document, cleanly.
				return;
			}
		}
	}
	#endregion
}
