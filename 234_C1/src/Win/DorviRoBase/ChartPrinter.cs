/*
 * Prints a control's rendered image on a single page. ChartPrinter holds printer and page settings
 * that are created on first use, a dialog flag and optional image attributes. Each Print overload
 * builds a fresh PrintJob, which sets up a PrintDocument, may show a print dialog, and on
 * PrintPage scales the control's size into the margin bounds or a given frame before calling the
 * RenderCallback supplied at construction. When ImageAttributes is set and the page prints in
 * color, drawing goes through a metafile so that colors can be remapped; drawBehind routes it
 * through an off-screen bitmap instead. OpenPageSetupDialog and OpenPrintDialog edit the same
 * shared settings objects that later default print jobs use.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace C1.Win.DorviRoBase
{
    internal class ChartPrinter
    {
        #region ** fields
        /// <summary>
        /// Called by PrintJob.OnPrintPage to draw the control; while it is null, the page handler
        /// returns without drawing anything.
        /// </summary>
        internal RenderCallback renderCallback;

        /// <summary>
        /// Stays null until DefaultPrinterSettings or DefaultPageSettings is read, or until it is
        /// assigned through PrinterSettings or PageSettings; the Reset methods set it back to null.
        /// </summary>
        protected PrinterSettings   printerSettings;
        protected PageSettings      pageSettings;
        protected Control           ownerControl;
        protected bool              showPrintDialog = true;
        protected bool              printEnabled    = true;
        /// <summary>
        /// Null means no color remapping; when set, OnPrintPage renders through a metafile and
        /// draws that metafile with these attributes.
        /// </summary>
        private ImageAttributes     imageAttributes;
        #endregion
		#region ** constructor
		/// <summary>
		/// printedControl must not be null, because each PrintJob constructor calls CreateGraphics
		/// on it to measure the control's DPI.
		/// </summary>
		internal ChartPrinter(Control printedControl, RenderCallback setPrintedControl)
        {
            this.ownerControl   = printedControl;
            this.renderCallback = setPrintedControl;
        }
        #endregion
        #region *** internal properties
		/// <summary>
		/// A <see cref="PrinterSettings"/> object, created on first use. 
		/// </summary>
		internal PrinterSettings DefaultPrinterSettings
		{
			get 
            {
                if (printerSettings == null)
                    printerSettings = new PrinterSettings();

                return printerSettings; 
            }
        }

        /// <summary>
        /// A <see cref="PageSettings"/> object, created on first use.
        /// </summary>
        internal PageSettings DefaultPageSettings
        {
            get 
            {
                if (pageSettings == null)
                    pageSettings = new PageSettings(DefaultPrinterSettings);
                
                return pageSettings; 
            }
        }

        /// <summary>
        /// Gets or sets the container that contains information about how 
        /// bitmap and <see cref="Metafile"/> colors are manipulated during rendering.
        /// </summary>
        internal System.Drawing.Imaging.ImageAttributes ImageAttributes
        {
            get { return imageAttributes; }
            set { imageAttributes = value; }
        }

        #endregion
        #region internal methods

        /// <summary>
        /// Prints chart view.
        /// </summary>
        /// <param name="Align">A PrintAlign value that indicates an alignment mode.</param>
        /// <param name="frame">A Recatangle that indicates an area on the printed page.</param>
        /// <param name="printSettings">A PageSettings that indicates printing page settings.</param>
        /// <param name="drawBehind">If the parameter is true, the chart is first drawn to an off-screen bitmap.</param>
        internal virtual void Print(PrintAlign Align, Rectangle frame, PageSettings printSettings, bool drawBehind)
        {
            // Every call uses a new PrintJob, so align, frame and drawBehind never carry over from
            // one print to the next.
            PrintJob cc = new PrintJob(this, ownerControl);
            cc.Print(Align, frame, printSettings, drawBehind);
        }

        /// <summary>
        /// Prints chart view.
        /// </summary>
        /// <param name="Align">A PrintAlign value that indicates an alignment mode.</param>
        /// <param name="frame">A Recatangle that indicates an area on the printed page.</param>
        /// <param name="printSettings">A PageSettings that indicates printing page settings.</param>
        internal virtual void Print(PrintAlign Align, Rectangle frame, PageSettings printSettings)
        {
            PrintJob cc = new PrintJob(this, ownerControl);
            cc.Print(Align, frame, printSettings);
        }

        /// <summary>
        /// Prints chart view.
        /// </summary>
        /// <param name="Align">A PrintAlign value that indicates an alignment mode.</param>
        /// <param name="frame">A Recatangle that indicates an area on the printed page.</param>
        internal virtual void Print(PrintAlign Align, Rectangle frame)
        {
            PrintJob cc = new PrintJob(this, ownerControl);
            cc.Print(Align, frame);
        }

        /// <summary>
        /// Prints chart view.
        /// </summary>
        /// <param name="Align">A PrintAlign value that indicates an alignment mode.</param>
        internal virtual void Print(PrintAlign Align)
        {
            // Rectangle.Empty makes OnPrintPage use the page's margin bounds as the target area.
            Print(Align, Rectangle.Empty);
        }

        /// <summary>
        /// Prints chart view.
        /// </summary>
        internal virtual void PrintDefault()
        {
            // FitBestMatch falls into the default case of OnPrintPage, which applies one uniform
            // scale taken from the smaller of the two size ratios.
            Print(PrintAlign.FitBestMatch, Rectangle.Empty);
        }

        /// <summary>
        /// A flag indicates whether the print dialog will be shown before printing.
        /// </summary>
        internal virtual bool ShowPrintDialog
        {
            get { return showPrintDialog; }
            set { showPrintDialog = value; }
        }

        /// <summary>
        /// Shows the page setup dialog.
        /// </summary>
        internal virtual void OpenPageSetupDialog()
        {
            System.Windows.Forms.PageSetupDialog psd = new System.Windows.Forms.PageSetupDialog(); 
            bool bMetric = false;

            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\International");
                // OpenSubKey or GetValue returns null when the key or value is missing; the call
                // on that null throws, and the catch then uses the current region's setting
                // instead.
                if (((string)key.GetValue("iMeasure")).Equals("0")) bMetric = true;
            }
            catch
            {
                bMetric = System.Globalization.RegionInfo.CurrentRegion.IsMetric;
            }

            // This clone keeps the original margins so they can be put back if the dialog is
            // cancelled.
            Margins savedMargins = (Margins)this.DefaultPageSettings.Margins.Clone();
            if (bMetric)
            {
                // Margins are in hundredths of an inch; multiplying by 2.54 gives tenths of a
                // millimetre, so a 100 (one-inch) margin becomes 254.
                this.DefaultPageSettings.Margins.Left   = (int)System.Math.Round(this.DefaultPageSettings.Margins.Left  *2.54);
                this.DefaultPageSettings.Margins.Right  = (int)System.Math.Round(this.DefaultPageSettings.Margins.Right *2.54);
                this.DefaultPageSettings.Margins.Bottom = (int)System.Math.Round(this.DefaultPageSettings.Margins.Bottom*2.54);
                this.DefaultPageSettings.Margins.Top    = (int)System.Math.Round(this.DefaultPageSettings.Margins.Top   *2.54);
            }

			// The dialog edits the shared DefaultPageSettings in place, so later prints pick up
			// the changes; if the dialog is not confirmed, the original margins are put back.
			psd.PageSettings = this.DefaultPageSettings;
			if (psd.ShowDialog() != DialogResult.OK) this.DefaultPageSettings.Margins = savedMargins;
			psd.Dispose();
        }

        /// <summary>
        /// Shows the Print dialog.
        /// </summary>
        internal virtual void OpenPrintDialog()
        {
            System.Windows.Forms.PrintDialog pd = new System.Windows.Forms.PrintDialog();
            
			// IntPtr.Size of 8 means a 64-bit process; in that case the extended dialog style is
			// selected.
			if (IntPtr.Size == 8) pd.UseEXDialog = true;
			pd.PrinterSettings = this.DefaultPrinterSettings;
            // The result is not checked; any change the dialog applies lands in the shared
            // DefaultPrinterSettings object, which default prints later use.
            pd.ShowDialog();
            pd.Dispose();
        }

        /// <summary>
        /// Nullify the page settings.
        /// </summary>
        internal void ResetPageSettings()
        {
            // The next read of DefaultPageSettings builds a new object from the current
            // DefaultPrinterSettings.
            pageSettings = null;
        }

        /// <summary>
        /// Nullify the printer settings.
        /// </summary>
        internal void ResetPrinterSettings()
        {
            // This does not clear pageSettings, so DefaultPageSettings keeps returning the object
            // it built earlier.
            printerSettings = null;
        }

        #endregion
        #region *** internal propertues
        /// <summary>
		/// A <see cref="PageSettings"/> object. 
		/// </summary>
        internal PageSettings PageSettings
		{
			// Unlike DefaultPageSettings, this getter returns null until settings have been
			// created or assigned.
			get { return pageSettings; }
			set { pageSettings = value; }
        }

		/// <summary>
		/// A <see cref="PrinterSettings"/> object. 
		/// </summary>
        internal PrinterSettings PrinterSettings
		{
			get { return printerSettings; }
			set { printerSettings = value; }
        }

        /// <summary>
        /// A flag indicates whether printing is enabled.
        /// </summary>
        internal bool PrintEnabled
        {
            get { return printEnabled; }
            set { printEnabled = value; }
        }

        #endregion
        #region internal class
        /// <summary>
        /// Prints one page. Print stores the alignment, frame and drawBehind values, then runs a
        /// PrintDocument whose PrintPage event calls OnPrintPage.
        /// </summary>
        private class PrintJob
        {
            private Control      control;
            private ChartPrinter ownerChart;
            private bool         drawBehind;
            /// <summary>
            /// Print always overwrites this value before the document is printed.
            /// </summary>
            private PrintAlign   align = PrintAlign.FitBestMatch;
            
            private RectangleF frame = System.Drawing.RectangleF.Empty; 
            private SizeF     contolSize = SizeF.Empty;
            /// <summary>
            /// Set to (1,1) in the constructor and passed unchanged to the render callback.
            /// </summary>
            private SizeF     pointFactor = SizeF.Empty;

            public PrintJob(ChartPrinter ownerChart, Control control)
			{
			    this.ownerChart = ownerChart;
                this.control    = control;
                
                // take chart control size and scalling factor to set it at PointF firtst
                Graphics g = control.CreateGraphics();
                // Pixels are converted to hundredths of an inch, the unit used by page
                // coordinates: a 300-pixel-wide control at 96 DPI becomes 312.5 wide.
                this.contolSize = new SizeF(this.control.Size.Width,  control.Size.Height);
                this.pointFactor = new SizeF(1,1);

                this.contolSize.Width  *= (100f / g.DpiX); 
                this.contolSize.Height *= (100f / g.DpiY);
 
                g.Dispose();
            }

            #region internal method

            public virtual void OnPrintPage(object sender, PrintPageEventArgs ev)
            {
                // OnPrintPage sets control to null at its end, so any later call on the same job
                // returns at once.
                if (control == null || ownerChart.renderCallback == null) return;
                
                RectangleF fRectF;

                // An empty frame selects the margin bounds: a Letter page with one-inch margins
                // gives (100, 100, 650, 900).
                if (this.frame.IsEmpty)
                    fRectF = new RectangleF(ev.MarginBounds.X, ev.MarginBounds.Y, ev.MarginBounds.Width, ev.MarginBounds.Height);
                else
                    fRectF = this.frame;

                // Calculation scalling factor
                float scaleWidth = 1;
                float scaleHeight = 1;

                Matrix matrix = new Matrix();
                // Matrix.Scale prepends by default, so the chart is first scaled about its own
                // origin and then moved to the target corner.
                matrix.Translate(fRectF.X, fRectF.Y);

                switch (this.align)
                {
                    // Both scales stay 1, so the chart prints at its on-screen physical size from
                    // the target corner, with no fitting.
                    case PrintAlign.Stretch:
                        fRectF.Size = this.contolSize;
                        break;
                    case PrintAlign.FitHeight:
                        // Height ratio used for both axes, so the chart fills the target height
                        // and keeps its aspect ratio, even if it then overflows the width.
                        scaleWidth = fRectF.Height / this.contolSize.Height;
                        scaleHeight = scaleWidth;
                        break;
                    case PrintAlign.FitWidth:
                        scaleWidth = fRectF.Width / this.contolSize.Width;
                        scaleHeight = scaleWidth;
                        break;
                    // The two axes are scaled separately to fill the whole target, which can
                    // distort the aspect ratio.
                    case PrintAlign.FitBoth:
                        scaleWidth = fRectF.Width / this.contolSize.Width;
                        scaleHeight = fRectF.Height / this.contolSize.Height;
                        break;
                    // The smaller ratio is used for both axes: for a 650x900 area and a 312.5x208
                    // control, the ratios 2.08 and 4.33 both become 2.08, so the whole chart fits.
                    default:
                        scaleWidth = fRectF.Width / this.contolSize.Width;
                        scaleHeight = fRectF.Height / this.contolSize.Height;
                        
                        if (scaleWidth < scaleHeight)
                            scaleHeight = scaleWidth;
                        else scaleWidth = scaleHeight; 
                        break;
                }

                if (scaleWidth != 1 || scaleHeight != 1) matrix.Scale(scaleWidth, scaleHeight);

                // The callback draws in unscaled control coordinates starting at (0,0); the page
                // transform maps them onto the target area.
                Rectangle rectScaled = new Rectangle(new Point(0), Size.Round(this.contolSize)); 
 
                Graphics grpResult = ev.Graphics;		

                // The state is saved before the transform is applied, so the Restore call below
                // removes the transform from the caller's Graphics.
                GraphicsState backupState = grpResult.Save();
                grpResult.MultiplyTransform(matrix, MatrixOrder.Append);
            
                Graphics tempGraphics = null;
                Bitmap offScreenBitmap = null;
                
                // The transform stays on the page Graphics, which is held in tempGraphics; the
                // callback draws unscaled into a bitmap, and scaling happens when that bitmap is
                // drawn back to the page.
                if (drawBehind)
                {
                    tempGraphics = grpResult;
                    offScreenBitmap = new Bitmap(rectScaled.Width, rectScaled.Height);
                    grpResult = Graphics.FromImage(offScreenBitmap);
                }

                // The metafile path is taken only when attributes are set and the page prints in
                // color; otherwise the callback draws straight into grpResult.
                if (this.ownerChart.ImageAttributes != null && ev.PageSettings.Color)
                {
                    Graphics g = control.CreateGraphics();

                    // The metafile uses the control's screen device context, with a frame of
                    // rectScaled measured in pixels.
                    Metafile mf = new Metafile(g.GetHdc(), rectScaled, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                    
                    if (mf !=null)
                    {
                        Graphics mfGraphics = Graphics.FromImage(mf);
                    
                        if(mfGraphics != null) 
                        {
                            this.ownerChart.renderCallback(mfGraphics, rectScaled, this.pointFactor);
                            mfGraphics.Dispose();
                        }
                        // Drawing the recorded metafile through ImageAttributes applies the color
                        // remapping to everything the callback drew.
                        grpResult.DrawImage(mf, rectScaled, rectScaled.X, rectScaled.Y, rectScaled.Width, rectScaled.Height, 
                                             GraphicsUnit.Pixel, this.ownerChart.ImageAttributes);
                        
                        mf.Dispose();
                        mf = null;
                    }

                    if (g!=null) g.Dispose();
                }
                else
                    this.ownerChart.renderCallback(grpResult, rectScaled, this.pointFactor);

                if (drawBehind)
                {
                    // The bitmap's Graphics is flushed and disposed before the bitmap is copied,
                    // so all drawing is in the bitmap when DrawImage reads it.
                    grpResult.Flush();
                    grpResult.Dispose();
                    
                    grpResult = tempGraphics;
                    grpResult.DrawImage(offScreenBitmap, rectScaled);
                    
                    offScreenBitmap.Dispose();
                    offScreenBitmap = null;
                }

                matrix.Dispose();
                grpResult.Restore(backupState);
                
                // Only one page is produced for each job.
                ev.HasMorePages = false;

                // The control is repainted after printing, and control is set to null to mark this
                // job as finished.
                this.control.Invalidate();
                this.control = null;
            }

            public void Print(PrintAlign Align, Rectangle frame)
            {
                Print(Align, frame, null);
            }

            public void Print(PrintAlign Align, Rectangle frame, PageSettings pageSettings)
            {
                Print(Align, frame, pageSettings, false);
            }
          
            public void Print(PrintAlign Align, Rectangle frame, PageSettings pageSettings, bool drawBehind)
            {
                // These fields are read later by OnPrintPage while pd.Print runs.
                this.align = Align;
                this.drawBehind = drawBehind;
                this.frame = new RectangleF(frame.X, frame.Y, frame.Width, frame.Height);
                
                try
				{
				    PrintDocument pd = new PrintDocument();

				    pd.PrintPage += new PrintPageEventHandler(OnPrintPage);
                    // A caller's PageSettings also supplies the printer, through its
                    // PrinterSettings property.
                    if (pageSettings != null)
                    {
                        pd.DefaultPageSettings      = pageSettings;
                        pd.PrinterSettings          = pageSettings.PrinterSettings;
                    }
                    else
                    {
                        // The shared defaults are used here, so changes made in the dialog carry
                        // over to later default prints.
                        pd.DefaultPageSettings  = this.ownerChart.DefaultPageSettings;
                        pd.PrinterSettings      = this.ownerChart.DefaultPrinterSettings;
                    }
                    
                    // Execution of dialog
                    DialogResult result = DialogResult.OK;
				    if (this.ownerChart.showPrintDialog)
				    {
                        PrintDialog printDg = new PrintDialog();

					    if (IntPtr.Size == 8) printDg.UseEXDialog = true;
					    // Linking the document lets the dialog edit pd's printer settings
					    // directly.
					    printDg.Document = pd;
                        
					    result = printDg.ShowDialog();
                        printDg.Dispose();
				    }
                
				    // PrintDocument.Print raises PrintPage, which runs OnPrintPage; if the dialog
				    // is cancelled, nothing prints.
				    if (result == DialogResult.OK) pd.Print();
                    // Any exception in this block, whether from the dialog, printing or the
                    // callback, is caught and discarded below, so callers get no failure signal.
                    pd.Dispose();
                }
                catch (Exception) { }
            }
            #endregion
        }
        #endregion
        #region *** delegate
        /// <summary>
        /// Receives the target Graphics, an area at (0,0) with the control's size in hundredths of
        /// an inch, and the point factor (1,1).
        /// </summary>
        internal delegate void RenderCallback(Graphics graphics, Rectangle area, SizeF pointFactor);
        #endregion
    }
}
