using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing; 
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;

using C1.FenleVelClient;
using C1.Util.Localization;
using C1.Win.C1TrueDBGrid.Util.Localization;
using C1.Win.C1TrueDBGrid.Util;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Class, that stores user selected reporting settings. 
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Localizable(true)]
    public class PrintInfo
	{
        /// <summary>
        /// Defines how selected area is filled up to size of the page during the printing.
        /// </summary>
        public enum FillEmptyEnum
        {
            /// <summary>
            /// ExtendAll
            /// </summary>
            ExtendAll,
            /// <summary>
            /// None
            /// </summary>
            None,
            /// <summary>
            /// ExtendLast
            /// </summary>
            ExtendLast
        }

        /// <summary>
        /// Defines how the grid page is broken into horizontal pages when it is too wide.
        /// </summary>
        public enum PageBreaksEnum
        {
            /// <summary>
            /// FitIntoArea
            /// </summary>
            FitIntoArea,
            /// <summary>
            /// ClipInArea
            /// </summary>
            ClipInArea,
            /// <summary>
            /// OnSplit
            /// </summary>
            OnSplit,
            /// <summary>
            /// OnColumn
            /// </summary>
            OnColumn,
        }

        /// <summary>
        /// Specifies the appearance of grid lines.
        /// </summary>
        public enum GridLinesEnum
        {
            /// <summary>
            /// AlwaysShow grid lines.
            /// </summary>
            Always,
            /// <summary>
            /// No grid lines.
            /// </summary>
            None,
        }

		/// <summary>
		/// Indicates how column width is calculated for the printed grid.
		/// </summary>
		public enum MeasurementDeviceEnum 
		{
			/// <summary>
			/// Use printer resolution measurements to print the entire grid.
			/// </summary>
			Printer,
			/// <summary>
			/// Widths of the grid columns will match the widths (in pixels) of the columns displayed on the screen. 
			/// The grid may be clipped (either horizontally or vertically) during printing.
			/// </summary>
			Screen
		}

		/// <summary>
		/// Specifies ActionFlags.
		/// </summary>
		[Flags]
		public enum ActionFlags
		{
			///<summary>No action.</summary>
			None = 0x0000,
			///<summary>Print action.</summary>
			Print = 0x0001,
			///<summary>Preview action.</summary>
			Preview = 0x0002,
			///<summary>Export action.</summary>
			Export = 0x0004,
			///<summary>All available actions.</summary>
			MaskAll = unchecked((int)0xFFFFFFFF)
		}

		/// <summary>
		/// Indicates how the height of the printed rows is determined. The width of printed cells accounts for the current column settings of the grid.
		/// </summary>
		public enum RowHeightEnum
		{
			/// <summary>
			/// Most accurate - allow Word Wrap property to specify how row height should be calculated (default).
			/// </summary>
			StretchToFit,
			/// <summary>
			/// Avoid extra preview pages when row height is stretched.
			/// </summary>
			LikeGrid,
			/// <summary>
			/// Max possible preview speed - the row height is assumed to be one line (formatting flag DT_SINGLELINE) or
			/// identical to the column header height (if fixed) plus some row border padding.
			/// </summary>
			StretchToMax
		}

		/// <summary>
		/// Specifies how word wrap in grid cells is determined when the grid is printed.
		/// </summary>
		public enum WrapTextEnum 
		{
			/// <summary>
			/// Wrap text
			/// </summary>
			Wrap,
			/// <summary>
			/// NoWrap text
			/// </summary>
			NoWrap,
			/// <summary>
			/// Text wraps in accordance with the current column WordWrap setting.
			/// </summary>
			LikeColumn
		}

		/// <summary>
		/// Default is FitIntoArea.
		/// </summary>
		PrintInfo.PageBreaksEnum _pageBreaks = PrintInfo.PageBreaksEnum.FitIntoArea;
        PrintInfo.FillEmptyEnum _fillWidth;
        PageSettings _pageSettings;
		PrintInfo.WrapTextEnum _wrapText = PrintInfo.WrapTextEnum.Wrap;
		PrintInfo.RowHeightEnum _varRowHeight = PrintInfo.RowHeightEnum.StretchToFit;
		PrintInfo.GridLinesEnum _gridLines = PrintInfo.GridLinesEnum.Always;
		/// <summary>
		/// Heights are in hundredths of an inch, so the default of 30 is 0.3 inch.
		/// </summary>
		int _pageHeaderHeight = 30;
		string _pageHeader = "";

		internal Style _pageHeaderStyle, _pageFooterStyle;
		string _pageFooter = "";
		int _pageFooterHeight = 30;
		bool _repeatColumnFooters = false;
		bool _repeatColumnHeaders = true;
		bool _repeatGridHeader = false;
		bool _repeatSplitHeaders = false;
		bool _useGridColors = true;
		bool _useOwnerDrawPageHeader = false;
		bool _useOwnerDrawPageFooter = false;
		/// <summary>
		/// Maximum row height, also in hundredths of an inch. The options dialog allows 0 to 64000.
		/// </summary>
		int _maxRowHeight = 30;
		bool _showOptionsDialog = false;
		bool _showProgressForm = true;
		bool _showSelection = true;
		bool _printEmptyGrid;
		internal C1TrueDBGrid _grid;
		C1PrintProgress _progressDlg = null;
		bool _printHorizontalSplits = false;
		string _progressCaption = string.Empty;
		string _previewFormClassName = string.Empty;
		string _printOptionsFormClassName = string.Empty;
		ReflectedPreview _reflectedPreview = null;
		bool _oneFormPerPage = true;
		MeasurementDeviceEnum _measurementDevice = MeasurementDeviceEnum.Screen;
		bool _rowCanSplit = false;

		string _measurementPrinterName = null;
		internal PrintInfo(C1TrueDBGrid grid)
		{
			_grid = grid;
			createStyles();
			_pageSettings = new PageSettings();
			_previewFormClassName = PrintForm.GetDefaultPreviewFormType().FullName;
		}

		// copy all settings properties
		private PrintInfo(PrintInfo other)
		{
			// all settings properties
			this._pageHeaderHeight		= other._pageHeaderHeight;
			this._pageHeader			= other._pageHeader;
			this._pageFooter			= other._pageFooter;
			this._pageFooterHeight		= other._pageFooterHeight;
			this._repeatColumnFooters	= other._repeatColumnFooters;
			this._repeatGridHeader		= other._repeatGridHeader;
			this._repeatSplitHeaders	= other._repeatSplitHeaders;
			this._repeatColumnHeaders	= other._repeatColumnHeaders;
			this._useGridColors			= other._useGridColors;
			this._useOwnerDrawPageHeader= other._useOwnerDrawPageHeader;
			this._useOwnerDrawPageFooter= other._useOwnerDrawPageFooter;
			this._fillWidth				= other._fillWidth;
			this._pageBreaks			= other._pageBreaks;
			this._wrapText				= other._wrapText;
			this._varRowHeight			= other._varRowHeight;
			this._gridLines				= other._gridLines;
			this._maxRowHeight			= other._maxRowHeight;
			this._showOptionsDialog		= other._showOptionsDialog;
			this._showProgressForm		= other._showProgressForm;
			this._showSelection			= other._showSelection;
			this._printEmptyGrid		= other._printEmptyGrid;
			this._grid					= other._grid;
			this._progressDlg			= other._progressDlg;
			this._printHorizontalSplits	= other._printHorizontalSplits;
			this._progressCaption		= other._progressCaption;
			this._previewFormClassName	= other._previewFormClassName;
			this._printOptionsFormClassName	= other._printOptionsFormClassName;
			this._reflectedPreview = other._reflectedPreview;
			this._oneFormPerPage = other._oneFormPerPage;
		}

		internal void createStyles()
		{
            // Each style is registered with the grid and is not named.
            _pageHeaderStyle = new Style(_grid.AddStyle(null), _grid);
            _pageFooterStyle = new Style(_grid.AddStyle(null), _grid);
		}

		/// <summary>
		/// Attach.
		/// </summary>
		internal void Attach(C1TrueDBGrid grid)
		{
            // The styles are attached only when the header style carries a name. Both styles are
            // handled together, so the footer style is attached on the same condition.
            if (_pageHeaderStyle.m_name.Length > 0)
			{
                _pageHeaderStyle.Attach(grid);
                _pageFooterStyle.Attach(grid);
			}
		}


		/// <summary>
		/// Exports grid to a file.
		/// </summary>
		/// <example>
		/// This example opens a dialog box where the user can enter the name of the file.
		/// <code lang="VisualBasic">
		///Private Sub printButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrinterButton.Click
		///    Dim fileName As String
		///    Dim saveDialog As New SaveFileDialog()
		///    saveDialog.Title = "Export To File... (This example uses pdf format)"
		///    saveDialog.Filter = "Portable Document Format (*.pdf)|*.pdf"
		///    saveDialog.FileName = "test.pdf"
		///    If saveDialog.ShowDialog = DialogResult.OK Then
		///        fileName = saveDialog.FileName
		///        c1TrueDBGrid1.PrintInfo.Export(fileName)
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void printButton_Click(System.Object sender, System.EventArgs e)
		/// {
		///     string fileName;
		///     SaveFileDialog saveDialog = new SaveFileDialog();
		///     saveDialog.Title = "Export To File... (This example uses pdf format)";
		///     saveDialog.Filter = "Portable Document Format (*.pdf)|*.pdf";
		///     saveDialog.FileName = "test.pdf";
		///     if(saveDialog.ShowDialog() == DialogResult.OK)
		///     {
		///         fileName = saveDialog.FileName;
		///         c1TrueDBGrid1.PrintInfo.Export(fileName);
		///     }
		/// }
		/// </code>
		/// </example>
		/// <param name="outputFileName">Path to output file.</param>
		internal void Export(string outputFileName)
		{
			this._export(null, outputFileName);
		}

		/// <summary>
		/// Exports grid to the file specified by outputFileName (in html format).
		/// </summary>
		/// <example>
		/// This example opens a dialog box where the user can enter the name of the file.
		/// <code lang="VisualBasic">
		///Private Sub printButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrinterButton.Click
		///    Dim fileName As String
		///    Dim saveDialog As New SaveFileDialog()
		///    saveDialog.Title = "Export To File... (This example uses html format)"
		///    saveDialog.Filter = "HTML Format (*.htm)|*.htm"
		///    saveDialog.FileName = "test.htm"
		///    If saveDialog.ShowDialog = DialogResult.OK Then
		///        fileName = saveDialog.FileName
		///        c1TrueDBGrid1.PrintInfo.ExportToHtml(fileName)
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void printButton_Click(System.Object sender, System.EventArgs e)
		/// {
		///     string fileName;
		///     SaveFileDialog saveDialog = new SaveFileDialog();
		///     saveDialog.Title = "Export To File... (This example uses html format)";
		///     saveDialog.Filter = "HTML Format (*.htm)|*.htm";
		///     saveDialog.FileName = "test.htm";
		///     if(saveDialog.ShowDialog() == DialogResult.OK)
		///     {
		///         fileName = saveDialog.FileName;
		///         c1TrueDBGrid1.PrintInfo.ExportToHtml(fileName);
		///     }
		/// }
		/// </code>
		/// </example>
		/// <param name="outputFileName">Path to output file.</param>
		internal void ExportToHtml(string outputFileName)
		{
			this._export("htm", outputFileName);
		}

		/// <summary>
		/// Exports grid to the file specified by outputFileName (in pdf format).
		/// </summary>
		/// <example>
		/// This example opens a dialog box where the user can enter the name of the file.
		/// <code lang="VisualBasic">
		///Private Sub printButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrinterButton.Click
		///    Dim fileName As String
		///    Dim saveDialog As New SaveFileDialog()
		///    saveDialog.Title = "Export To File... (This example uses pdf format)"
		///    saveDialog.Filter = "Portable Document Format (*.pdf)|*.pdf"
		///    saveDialog.FileName = "test.pdf"
		///    If saveDialog.ShowDialog = DialogResult.OK Then
		///        fileName = saveDialog.FileName
		///        c1TrueDBGrid1.PrintInfo.ExportToPdf(fileName)
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void printButton_Click(System.Object sender, System.EventArgs e)
		/// {
		///     string fileName;
		///     SaveFileDialog saveDialog = new SaveFileDialog();
		///     saveDialog.Title = "Export To File... (This example uses pdf format)";
		///     saveDialog.Filter = "Portable Document Format (*.pdf)|*.pdf";
		///     saveDialog.FileName = "test.pdf";
		///     if(saveDialog.ShowDialog() == DialogResult.OK)
		///     {
		///         fileName = saveDialog.FileName;
		///         c1TrueDBGrid1.PrintInfo.ExportToPdf(fileName);
		///     }
		/// }
		/// </code>
		/// </example>
		/// <param name="outputFileName">Path to output file.</param>
		internal void ExportToPdf(string outputFileName)
		{
			this._export("pdf", outputFileName);
		}

		/// <summary>
		/// Exports grid to the file specified by outputFileName (in rtf format).
		/// </summary>
		/// <example>
		/// This example opens a dialog box where the user can enter the name of the file.
		/// <code lang="VisualBasic">
		///Private Sub printButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrinterButton.Click
		///    Dim fileName As String
		///    Dim saveDialog As New SaveFileDialog()
		///    saveDialog.Title = "Export To File... (This example uses rtf format)"
		///    saveDialog.Filter = "Rich Text Format (*.rtf)|*.rtf"
		///    saveDialog.FileName = "test.rtf"
		///    If saveDialog.ShowDialog = DialogResult.OK Then
		///        fileName = saveDialog.FileName
		///        c1TrueDBGrid1.PrintInfo.ExportToRtf(fileName)
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void printButton_Click(System.Object sender, System.EventArgs e)
		/// {
		///     string fileName;
		///     SaveFileDialog saveDialog = new SaveFileDialog();
		///     saveDialog.Title = "Export To File... (This example uses rtf format)";
		///     saveDialog.Filter = "Rich Text Format (*.rtf)|*.rtf";
		///     saveDialog.FileName = "test.rtf";
		///     if(saveDialog.ShowDialog() == DialogResult.OK)
		///     {
		///         fileName = saveDialog.FileName;
		///         c1TrueDBGrid1.PrintInfo.ExportToRtf(fileName);
		///     }
		/// }
		/// </code>
		/// </example>
		/// <param name="outputFileName">Path to output file.</param>
		internal void ExportToRtf(string outputFileName)
		{
			this._export("rtf", outputFileName);
		}

		/// <summary>
		/// Exports grid to the file specified by outputFileName (in Excel format).
		/// </summary>
		/// <example>
		/// This example opens a dialog box where the user can enter the name of the file.
		/// <code lang="VisualBasic">
		///Private Sub printButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrinterButton.Click
		///    Dim fileName As String
		///    Dim saveDialog As New SaveFileDialog()
		///    saveDialog.Title = "Export Xlsx Format"
		///    saveDialog.Filter = "Xlsx Format (*.xlsx)|*.xlsx"
		///    saveDialog.FileName = "test.xlsx"
		///    If saveDialog.ShowDialog = DialogResult.OK Then
		///        fileName = saveDialog.FileName
		///        c1TrueDBGrid1.PrintInfo.ExportToExcel(fileName)
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void printButton_Click(System.Object sender, System.EventArgs e)
		/// {
		///     string fileName;
		///     SaveFileDialog saveDialog = new SaveFileDialog();
		///     saveDialog.Title = "Export Xlsx Format";
		///     saveDialog.Filter = "Xlsx Format (*.xlsx)|*.xlsx";
		///     saveDialog.FileName = "test.xlsx";
		///     if(saveDialog.ShowDialog() == DialogResult.OK)
		///     {
		///         fileName = saveDialog.FileName;
		///         c1TrueDBGrid1.PrintInfo.ExportToExcel(fileName);
		///     }
		/// }
		/// </code>
        /// </example>
        /// <param name="outputFileName">Path to output file.</param>
        internal void ExportToExcel(string outputFileName)
        {
            this._export("xlsx", outputFileName);
        }

        /// <summary>
        /// Exports grid to the file specified by outputFileName (in Excel format).
        /// </summary>
        /// <param name="outputFileName">Path to output file.</param>
        /// <param name="onePagePerSheet">Indicates whether each page will be rendered on a separated Excel sheet.</param>
        internal void ExportToExcel(string outputFileName, bool onePagePerSheet)
        {
            this._export("xlsx", outputFileName, new ExportParameters(onePagePerSheet));
        }

		/// <summary>
		/// Sets the text displayed on the print progress dialog, if it is active.
		/// You can use this function to update progress to something more detailed than what the grid does by default.
		/// </summary>
		/// <param name="text">Text to show in the print progress dialog.</param>
		internal void SetProgressText(string text)
		{
			if (_progressDlg != null)
			{
				_progressDlg.TxtPrinting = text;
				// DoEvents lets the progress form repaint and register a Cancel click before
				// CancelClicked is read. Without it, the flag would not change while rendering
				// runs on the UI thread.
				Application.DoEvents();
				// An empty text means the operation has finished: the form is hidden but not
				// disposed. Any non-empty text is also a point where cancellation is checked.
				if (text == "") // signalling end of print operation
				{
					_progressDlg.Hide(); 
				}
				else if (_progressDlg.CancelClicked)
				{
					// PrintCancelException unwinds the tree build. RenderSourceTree catches it and
					// returns null, which every caller treats as "produce nothing".
					throw new PrintCancelException();
				}
			}
		}


		internal void DisposeProgressDlg()
		{
			if (_progressDlg != null)
			{
				_progressDlg.Close();
				_progressDlg.Dispose();
				_progressDlg = null;
			}
		}


		/// <summary>
		/// Exports grid to a file.
		/// </summary>
		internal void ExportTo()
		{
			object exporter = null;
			string export_outputfn = string.Empty;
			ActionFlags action = this.doShowOptionsDialog(ref exporter, ActionFlags.Export, ref export_outputfn);
			// Cancelling the dialog, or choosing a non-export action, leaves exporter null, and
			// then nothing is written.
			if (action == ActionFlags.None || exporter == null) return;
			this._exportToExporter(exporter, export_outputfn);
		}

		/// <summary>
		/// Exports grid to the file specified by outputFileName (format is determined by the file extension).
		/// </summary>
		/// <param name="outputFileName">Path to output file.</param>
		internal void ExportTo(string outputFileName)
		{
			// With no extension, the format cannot be chosen, so the call does nothing and does
			// not fail.
			string formatext = Path.GetExtension(outputFileName);
			if (formatext == null || formatext.Length == 0)
			{ 
				return;
			}
			formatext = formatext.ToLower();
			// For example, "Report.HTML" gives ".html", which becomes "html" and then "htm", the
			// key used for the HTML provider.
			if (formatext[0] == '.') formatext = formatext.Remove(0, 1);
			if (formatext == "html") formatext = "htm";
			this._export(formatext, outputFileName);
		}

		/// <summary>
		/// Sheet size limits for the two Excel formats, used to cap the rows and columns that get
		/// rendered.
		/// </summary>
		internal const int XlsMaxRows = 65536;
		internal const int XlsMaxColumns = 256;
		internal const int XlsxMaxColumns = 16384;
		internal const int XlsxMaxRows = 1048576;
        internal class ExportParameters
        {
            private bool _pagePerSheet;
            public ExportParameters(bool pagePerSheet)
            {
                PagePerSheet = pagePerSheet;
            }

            public bool PagePerSheet
            {
                get { return _pagePerSheet; }
                set { _pagePerSheet = value; }
            }
        }

        internal delegate void SetExportDocument(object exporter);

		internal string PageHeaderInternal
		{
			get
			{
				// A null header is read as an empty string, so renderers never have to handle
				// null.
				if (this.PageHeader == null)
				{
					return "";
				}
				else
				{
					return this.PageHeader;
				}
			}
		}

		internal string PageFooterInternal
		{
			get
			{
				// A null footer is read as an empty string, for the same reason.
				if (this.PageFooter == null)
				{
					return "";
				}
				else
				{
					return this.PageFooter;
				}
			}
		}

        internal static bool SelectExportFile(Form parent, List<Object> availableProviders, ref string name, ref Object ep)
        {
            bool ret = false;
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.FileName = name;
            saveDlg.Title = C1Localizer.GetString("Export To...");
            saveDlg.Filter = ReflectedPreview.ExportFilter(availableProviders);
            for (int i = 0; i < availableProviders.Count; ++i)
            {
                if (availableProviders[i] == ep)
                {
                    // FilterIndex is 1-based, so provider i in the list is filter entry i + 1. The
                    // same offset is undone after the dialog closes.
                    saveDlg.FilterIndex = i + 1;
                    break;
                }
            }
            if (saveDlg.ShowDialog(parent) == DialogResult.OK)
            {
                // The provider is taken from the filter the user picked, so it can differ from the
                // one that was preselected.
                ep = availableProviders[saveDlg.FilterIndex - 1];
                name = saveDlg.FileName;
                ret = true;
            }
            return ret;
        }

        internal static List<Object> GetExportProviders(string formatExt)
        {
            // Loading is tried once before use. If it still fails, an empty list is returned
            // instead of throwing.
            if (!ReflectedPreview.Loaded)
            {
                ReflectedPreview.Load();
            }
            if (ReflectedPreview.Loaded)
            {
                // A null or empty extension returns every available provider instead of a filtered
                // list.
                if (formatExt != null && formatExt.Length > 0)
                {
                    return ReflectedPreview.GetExportProviders(formatExt);
                }
                else
                {
                    return ReflectedPreview.GetExportProviders();
                }
            }
            else
            {
                return new List<Object>();
            }
        }

        internal static Object CreateExporter(Object exportProvider, ExportParameters exportParameters)
        {
            // The exporter is created by calling NewExporter through reflection on the provider
            // object. If the provider has no such method, GetMethod returns null and this line
            // throws.
            Object exporter = exportProvider.GetType().GetMethod("NewExporter").Invoke(exportProvider, null);
            // The extra properties are set only when page-per-sheet is requested. Exporters that
            // lack a property are skipped, and any failure while setting them is ignored so that
            // the export still goes ahead with default settings.
            if (exporter != null && exportParameters != null && exportParameters.PagePerSheet)
            {
                try
                {
                    PropertyInfo pi = exporter.GetType().GetProperty("PagePerSheet");
                    if (pi != null) pi.SetValue(exporter, exportParameters.PagePerSheet, null);
                    pi = exporter.GetType().GetProperty("Paginated");
                    // Page-per-sheet output also switches on paginated output and switches off
                    // EMF+ parsing.
                    if (pi != null) pi.SetValue(exporter, true, null);
                    pi = exporter.GetType().GetProperty("ParseEmfPlus");
                    if (pi != null) pi.SetValue(exporter, false, null);
                }
                catch
                {
                }
            }
            return exporter;
        }
        internal static Object CreateExporter(Object exportProvider)
        {
            return CreateExporter(exportProvider, null);
        }

        /// <summary>
        /// This method overrides ToString from base class.
        /// </summary>
		public override string ToString() 
		{
			// An empty string makes the expandable property row show no summary text in a property
			// grid.
			return "";
		}

		/// <summary>
		/// Returns true if any setting that affects the rendered document differs from the
		/// snapshot. ShowProgressForm is not compared, because it does not change the output.
		/// </summary>
		private bool UserOptionsChanged(PrintInfo other)
		{
			return (_pageHeaderHeight != other._pageHeaderHeight
				 || _pageHeader				!= other._pageHeader
				 || _pageFooter				!= other._pageFooter
				 || _pageFooterHeight		!= other._pageFooterHeight
				 || _repeatColumnFooters	!= other._repeatColumnFooters
				 || _repeatGridHeader		!= other._repeatGridHeader
				 || _repeatSplitHeaders		!= other._repeatSplitHeaders
				 || _repeatColumnHeaders	!= other._repeatColumnHeaders
				 || _useGridColors			!= other._useGridColors
				 || _useOwnerDrawPageHeader != other._useOwnerDrawPageHeader
				 || _useOwnerDrawPageFooter != other._useOwnerDrawPageFooter
				 || _fillWidth				!= other._fillWidth
				 || _pageBreaks				!= other._pageBreaks
				 || _wrapText				!= other._wrapText
				 || _varRowHeight			!= other._varRowHeight
				 || _gridLines				!= other._gridLines
				 || _maxRowHeight			!= other._maxRowHeight
				 || _showSelection			!= other._showSelection	
				 || _printEmptyGrid			!= other._printEmptyGrid
				 || _printHorizontalSplits	!= other._printHorizontalSplits
				 || !(_oneFormPerPage		== other._oneFormPerPage));
		}

		private void _setExportDocument(object exporter)
		{
            if (ReflectedPreviewLoaded())
			{
				// Called from the options dialog to attach a freshly rendered document to the
				// exporter. The progress form opened by the render is closed straight away.
				_reflectedPreview.SetExporterDocFromClient(exporter, RenderSourceTree(""));
				DisposeProgressDlg();
			}
		}

        private ActionFlags doShowOptionsDialog(ref object exporter, ActionFlags actionMask, ref string outputfn)
        {
            // The form type is looked up by name, so the name must include its namespace. The type
            // must derive from PrintOptionsForm and be creatable with a parameterless constructor.
            Type printOptionsFormType = FindTypeByName.Find(this.PrintOptionsFormClassName);
            if (printOptionsFormType == null)
            {
                throw new ArgumentException(String.Format(C1Localizer.GetString("Could not find type '{0}'. Make sure type name includes namespace."), this.PrintOptionsFormClassName));
            }
            if (!(typeof(PrintOptionsForm).IsAssignableFrom(printOptionsFormType)))
            {
                throw new ArgumentException(String.Format(C1Localizer.GetString("Print options form type must inherit from '{0}'."), typeof(PrintOptionsForm).FullName));
            }
            PrintOptionsForm dlg = Activator.CreateInstance(printOptionsFormType) as PrintOptionsForm;
            if (dlg == null)
            {
                throw new ArgumentException(String.Format(C1Localizer.GetString("Could not create print options form of type '{0}'."), printOptionsFormType.FullName));
            }
            dlg.Initilize(CultureInfo);
            dlg.Exporter = exporter;
            dlg.SetExportDocument = new SetExportDocument(this._setExportDocument);
            dlg.OutputFileName = outputfn;
            // The dialog starts with Print | Preview selected. ActionMask limits which actions it
            // offers, and the caller only proceeds if dlg.Action equals the one action it asked
            // for.
            dlg.Action = ActionFlags.Print | ActionFlags.Preview;
            dlg.ActionMask = actionMask;
			dlg.RowHeight = this.VarRowHeight;
			dlg.PageBreaks = this.PageBreak;
			dlg.FillEmpty = this.FillAreaWidth;
			dlg.WrapText = this.WrapText;

			dlg.m_chkColFooter.Checked			= this._repeatColumnFooters;
			dlg.m_chkColHeader.Checked			= this._repeatColumnHeaders;
			dlg.m_chkUseGridColors.Checked		= this._useGridColors;
			dlg.m_chkGridHeader.Checked			= this._repeatGridHeader;
			dlg.m_chkSplitHeader.Checked		= this._repeatSplitHeaders;
			dlg.m_chkPrintHorzSplits.Checked	= this._printHorizontalSplits;
			dlg.m_chkShowProgress.Checked		= this._showProgressForm;
			dlg.m_chkOneFormPerPage.Checked		= this._oneFormPerPage;
			// The combo boxes are indexed by the enum's numeric value, so the order of the
			// PageBreaksEnum, FillEmptyEnum and WrapTextEnum members must match the order of the
			// items in these combos.
			dlg.m_cmbHorzPageBreak.SelectedIndex= (int)this._pageBreaks;
			dlg.m_cmbStretchToWidth.SelectedIndex=(int)this._fillWidth;
			dlg.m_cmbWrapText.SelectedIndex		= (int)this._wrapText;
			dlg.m_txtFooter.Text				= this._pageFooter;
			dlg.m_txtHeader.Text				= this._pageHeader;
			dlg.m_numFooterHeight.Value			= this._pageFooterHeight;
			dlg.m_numHeaderHeight.Value			= this._pageHeaderHeight;
			// Maximum and Minimum are set before Value because NumericUpDown rejects a Value
			// outside its range. A MaxRowHeight below 0 or above 64000 would still throw
			// ArgumentOutOfRangeException at the Value assignment.
			dlg.m_numMaxRowHeight.Maximum		= 64000;
			dlg.m_numMaxRowHeight.Minimum		= 0;
			dlg.m_numMaxRowHeight.Value			= this._maxRowHeight;

			// This snapshot is taken before the dialog can change any field. UserOptionsChanged
			// compares against it afterwards to decide whether a document already attached to the
			// exporter is out of date.
			PrintInfo oldPrintInfo = new PrintInfo(this);
			DialogResult dlgResult = DialogResult.Cancel;
			try
			{
				// An exception while the dialog is shown becomes Abort, which the check below
				// treats the same as Cancel. The caller then gets ActionFlags.None and no settings
				// are copied back.
				dlgResult = dlg.ShowDialog();
			}
			catch
			{
				dlgResult = DialogResult.Abort;
			}
            // On any result other than OK, the dialog is disposed and none of its control values
            // are copied back, so the settings stay exactly as they were before the dialog opened.
            if (dlgResult != DialogResult.OK)
            {
                dlg.Dispose();
				return ActionFlags.None;
            }
            exporter = dlg.Exporter;
            outputfn = dlg.OutputFileName;
			this._repeatColumnFooters	= dlg.m_chkColFooter.Checked;
			this._repeatColumnHeaders	= dlg.m_chkColHeader.Checked;
			this._useGridColors			= dlg.m_chkUseGridColors.Checked;
			this._showProgressForm		= dlg.m_chkShowProgress.Checked;
			this._repeatGridHeader		= dlg.m_chkGridHeader.Checked;
			this._repeatSplitHeaders	= dlg.m_chkSplitHeader.Checked;
			this._printHorizontalSplits = dlg.m_chkPrintHorzSplits.Checked;
			this._oneFormPerPage		= dlg.m_chkOneFormPerPage.Checked;
			this._pageFooter			= dlg.m_txtFooter.Text;
			this._pageHeader			= dlg.m_txtHeader.Text;
			// The NumericUpDown values are decimal and are truncated to int here. The header,
			// footer and row heights are in hundredths of an inch.
			this._pageFooterHeight		= (int) dlg.m_numFooterHeight.Value;
			this._pageHeaderHeight		= (int) dlg.m_numHeaderHeight.Value;
			this._maxRowHeight			= (int) dlg.m_numMaxRowHeight.Value;
			// WrapText is assigned through its property, so its setter may overwrite VarRowHeight.
			// VarRowHeight is assigned afterwards, which means the value chosen in the dialog
			// wins.
			this.WrapText				= dlg.WrapText;
			this.FillAreaWidth			= dlg.FillEmpty;
			this.PageBreak				= dlg.PageBreaks;
			this.VarRowHeight			= dlg.RowHeight;

			ActionFlags action = dlg.Action;
			dlg.Dispose();
			// If the user changed any option, the exporter's document is cleared to null. That
			// makes _exportToExporter render a fresh document that reflects the new options
			// instead of exporting the stale one.
			if (exporter != null && this.UserOptionsChanged(oldPrintInfo))
			{
                if (ReflectedPreviewLoaded())
				{
					_reflectedPreview.SetExporterDocFromClient(exporter, null);
				}
			}
			return action;
		}

        private bool ReflectedPreviewLoaded()
        {
            if (!ReflectedPreview.Loaded)
            {
                ReflectedPreview.Load();
            }
            // The preview wrapper is created on first use and kept for later calls. True is
            // returned only when the preview library has actually loaded.
            if (_reflectedPreview == null) _reflectedPreview = new ReflectedPreview(this);
            if (_reflectedPreview != null && ReflectedPreview.Loaded)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private string GetFormatExt(string fileName)
        {
            string formatext = Path.GetExtension(fileName);
            if (formatext != null && formatext.Length > 0)
            {
                formatext = formatext.ToLower();
                if (formatext[0] == '.') formatext = formatext.Remove(0, 1);
            }
            return formatext;
        }

        /// <summary>
        /// Builds the printable document from the grid within the given column and row limits. It
        /// returns null when the user cancels from the progress form.
        /// </summary>
        private C1PrintDocument RenderSourceTree(string fileName = "", int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            using (C1PrintTrueDBGridNew p = new C1PrintTrueDBGridNew(this._grid))
            {
                p.Initialize();
                string formatext = GetFormatExt(fileName);
                // Excel targets ask the builder to turn images into text. The flag comes only from
                // the file name, so the stream overloads that pass no name never set it.
                p.IsBuildImageToText = formatext == "xlsx" || formatext == "xls";
                C1PrintDocument acdf = null;
                Form parentForm = null;
                try
                {
                    if (this.ShowProgressForm)
                    {
                        // The progress form is kept in _progressDlg after this method returns.
                        // Callers close it through DisposeProgressDlg once printing, previewing or
                        // exporting has finished.
                        _progressDlg = new C1PrintProgress(CultureInfo);
                        if (this.ProgressCaption.Length > 0) _progressDlg.TxtTitle = this.ProgressCaption;
                        _progressDlg.Show();
                        parentForm = _grid.FindForm();
                        if (parentForm != null)
                        {
                            // While the progress form is shown, every activation of the grid's
                            // form brings the progress form back to the front, so it does not get
                            // hidden behind its owner.
                            parentForm.Activated += new EventHandler(OnParentFormActivate);
                        }
                    }
                    acdf = p.PrintTreeBuild(_progressDlg, maxCols, maxRows);
                    // Once the tree is built, cancelling is disabled, because the later export or
                    // print steps do not check CancelClicked.
                    if (_progressDlg != null) _progressDlg.CanCancel = false;
                }
                catch (PrintCancelException)
                {
                    return null;
                }
                finally
                {
                    if (_progressDlg != null && parentForm != null)
                    {
                        // The handler is removed in finally so that a cancelled or failed build
                        // does not leave the form subscribed. A new delegate built from the same
                        // target and method compares equal, so the removal matches the one added
                        // above.
                        parentForm.Activated -= new EventHandler(OnParentFormActivate);
                    }
                }
                return acdf;
            }
        }

        void OnParentFormActivate(object sender, EventArgs e)
        {
            if (_progressDlg != null)
            {
                _progressDlg.Activate();
            }
        }

        bool HaveSomethingToPrint
        {
            get
            {
                // Printing needs a current view, and either at least one row or PrintEmptyGrid set
                // to true.
                return (this._grid.m_views.CurrentView != null && (this._grid.getMaxRows() > 0 || this._printEmptyGrid));
            }
        }

        private void _export(string formatExt, string outputFileName, ExportParameters exportParameters)
        {
            // With no Excel extension, no row or column limit applies.
            int maxRows = int.MaxValue;
            int maxCols = int.MaxValue;
            string outputFileExt = Path.GetExtension(outputFileName);
            // Only the exact lower-case extensions ".xlsx" and ".xls" select the sheet size
            // limits, and they override whatever format the caller passed.
            if (outputFileExt == ".xlsx")
            {
                // A worksheet holds at most XlsxMaxRows by XlsxMaxColumns cells, which is 1048576
                // rows by 16384 columns. Rendering is capped to that.
                maxRows = XlsxMaxRows;
                maxCols = XlsxMaxColumns;
                formatExt = "xlsx";
            }
            else if (outputFileExt == ".xls")
            {
                // The older format holds at most 65536 rows by 256 columns.
                maxRows = XlsMaxRows;
                maxCols = XlsMaxColumns;
                formatExt = "xls";
            }
            // Nothing is exported when there is no current view, or when the grid is empty and
            // PrintEmptyGrid is false.
            if (!HaveSomethingToPrint) return;
            if (!ReflectedPreviewLoaded()) return;
            List<Object> availableProviders = ReflectedPreview.GetExportProviders(formatExt);
            // When a format is given, exactly one provider must match it. Both none and several
            // are treated as a failure, because the first entry is used without asking the user.
            // With no format, any non-empty list is accepted so that one can be selected below.
            if (availableProviders == null || availableProviders.Count == 0 || (formatExt != null && availableProviders.Count != 1))
            {
                throw new Exception(C1Localizer.GetString("Could not create an export provider"));
            }
            // - if null, export type is selected by file extension, or shown in a dialog
            Object exporter = availableProviders[0];
            // The save dialog appears only when the options dialog is off and no usable file name
            // or format was given. Returning false from it means the user cancelled, and the
            // export stops.
            if (!this._showOptionsDialog && (outputFileName == null || outputFileName.Length == 0 || formatExt == null)
                && !SelectExportFile(_grid.FindForm(), availableProviders, ref outputFileName, ref exporter))
            {
                return;
            }
            object exporterInstance = CreateExporter(exporter, exportParameters);
            string ofn = outputFileName;
            // With the options dialog on, export continues only if the user chose Export. The
            // dialog may also replace the exporter and the file name through ofn.
            if (this._showOptionsDialog && this.doShowOptionsDialog(ref exporterInstance, ActionFlags.Export, ref ofn) != ActionFlags.Export)
            {
                return;
            }
            this._exportToExporter(exporterInstance, ofn, maxCols, maxRows);
        }

        private void _export(string formatExt, string outputFileName)
        {
            _export(formatExt, outputFileName, null);
        }

        private void _exportToExporter(Object exporter, String filename, int maxCols = int.MaxValue, int maxRows = int.MaxValue)
		{
            if (ReflectedPreviewLoaded())
			{
				// do not create an acdf if raw (IExport) document is already attached to the provider
                if (exporter.GetType().GetProperty("Document").GetValue(exporter, null) == null)
				{
					C1PrintDocument acdf = RenderSourceTree(filename, maxCols, maxRows);
					if (acdf != null)
					{
						_reflectedPreview.SetExporterDocFromClient(exporter, acdf);
					}
				}

                // Document is read again instead of trusting the render above. RenderSourceTree
                // returns null when the user cancels, and in that case nothing is attached and
                // nothing is exported.
                if (exporter.GetType().GetProperty("Document").GetValue(exporter, null) != null)
                {
					_reflectedPreview.Export(exporter, filename);
				}
				DisposeProgressDlg();
			}
		}

		/// <summary>
		/// Specifies device for measurements.
		/// </summary>
		public MeasurementDeviceEnum MeasurementDevice
		{
			get
			{
				return this._measurementDevice;
			}
			set
			{
				this._measurementDevice = value;
			}
		}

		/// <summary>
		/// The printer's name that is used for measurements when MeasurmentDevice
		/// is set to <see cref="C1.Win.C1TrueDBGrid.PrintInfo.MeasurementDeviceEnum.Printer"/>.
		/// </summary>
		public string MeasurementPrinterName
		{
			get
			{
				return _measurementPrinterName;
			}
			set
			{
				_measurementPrinterName = value;
			}
		}

		/// <summary>
		/// Specifies whether the grid rows can split between pages.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("Indicates whether the grid rows can split between pages.")]
		public bool RowCanSplit
		{
			get
			{
				return this._rowCanSplit;
			}
			set
			{
				this._rowCanSplit = value;
			}
		}

		/// <summary>Specifies whether grid colors are used for printing.</summary>
		[DefaultValue(true), Localizable(true)]
		[C1Description("Indicates whether the grid's color scheme is used when printing the grid.")]
		public bool UseGridColors
		{
			set { _useGridColors = value; }
			get { return _useGridColors; }
		}

		/// <summary>Sets or retrieves whether the page header is owner-drawn.</summary>
		[DefaultValue(false), Localizable(true)]
		[C1Description("Sets or retrieves whether the page header is owner-drawn.")]
		public bool OwnerDrawPageHeader
		{
			set { _useOwnerDrawPageHeader = value; }
			get { return _useOwnerDrawPageHeader; }
		}

		/// <summary>Sets or retrieves whether the page footer is owner-drawn.</summary>
		[DefaultValue(false), Localizable(true)]
		[C1Description("Sets or retrieves whether the page footer is owner-drawn.")]
		public bool OwnerDrawPageFooter
		{
			set { _useOwnerDrawPageFooter = value; }
			get { return _useOwnerDrawPageFooter; }
		}

		/// <summary>
		/// Style for printing page header.
		/// </summary>
		/// <example>
		/// This example sets the <see cref="Style"/> for printing the page header to blue.
		/// <code lang="VisualBasic">
		///Private Sub PrintPropertiesButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrintPropertiesButton.Click
		///    If c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.Blue Then
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.White
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.White
		///    Else
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.Blue
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.Blue
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void PrintPropertiesButton_Click(object sender, System.EventArgs e)
		///{
		///    if(c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor == Color.Blue)
		///    {
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.White;
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.White;
		///    }
		///    else
		///    {
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.Blue;
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.Blue;
		///    }
		///}
		/// </code>
		/// </example>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Style for printing page header.")]
		public Style PageHeaderStyle 
		{
			get { return _pageHeaderStyle; }
			set { _pageHeaderStyle = value; }
		}
		
		/// <summary>Sets or retrieves a string to be printed at the top of each page. </summary>
		/// <example>
		/// This example sets the <see cref="PageHeader"/> string and the <see cref="PageFooter"/> string of the printed grid's output.
		/// <code lang="VisualBasic">
		///Private Sub PrintPropertiesButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrintPropertiesButton.Click
		///    c1TrueDBGrid1.PrintInfo.PageHeader = "Grid Header"
		///    c1TrueDBGrid1.PrintInfo.PageFooter = "Grid Footer"
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void PrintPropertiesButton_Click(object sender, System.EventArgs e)
		///{
		///    c1TrueDBGrid1.PrintInfo.PageHeader = "Grid Header";
		///    c1TrueDBGrid1.PrintInfo.PageFooter = "Grid Footer";
		///}
		/// </code>
		/// </example>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("Sets or retrieves a string to be printed at the top of each page.")]
		public string PageHeader
		{
			get { return _pageHeader; }
			set { _pageHeader = value; }
		}

		/// <summary>
		/// Height of page header in hundreds of an inch.
		/// <para>The default value for this property is 30.</para>
		/// </summary>
		[DefaultValue(30)]
		[Localizable(true)]
		[C1Description("Height of page header in hundreds of an inch.")]
		public int PageHeaderHeight
		{
			get { return _pageHeaderHeight; }
			set { _pageHeaderHeight = value; }
		}

		/// <summary>
		/// Style for printing page footer.
		/// </summary>
		/// <example>
		/// This example sets the <see cref="Style"/> for printing the page footer to blue.
		/// <code lang="VisualBasic">
		///Private Sub PrintPropertiesButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrintPropertiesButton.Click
		///    If c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.Blue Then
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.White
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.White
		///    Else
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.Blue
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.Blue
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void PrintPropertiesButton_Click(object sender, System.EventArgs e)
		///{
		///    if(c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor == Color.Blue)
		///    {
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.White;
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.White;
		///    }
		///    else
		///    {
		///        c1TrueDBGrid1.PrintInfo.PageHeaderStyle.BackColor = Color.Blue;
		///        c1TrueDBGrid1.PrintInfo.PageFooterStyle.BackColor = Color.Blue;
		///    }
		///}
		/// </code>
		/// </example>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Style for printing page footer.")]
		public Style PageFooterStyle 
		{
			get { return _pageFooterStyle; }
			set { _pageFooterStyle = value; }
		}

		/// <summary>
		/// Height of page footer in hundredths of an inch.
		/// <para>The default value for this property is 30.</para>
		/// </summary>
		[DefaultValue(30)]
		[Localizable(true)]
		[C1Description("Height of page footer in hundredths of an inch.")]
		public int PageFooterHeight
		{
			get { return _pageFooterHeight; }
			set { _pageFooterHeight = value; }
		}

		/// <summary>Sets or retrieves a string to be printed at the bottom of each page.</summary>
		/// <example>
		/// This example sets the <see cref="PageHeader"/> string and the <see cref="PageFooter"/> string of the printed grid's output.
		/// <code lang="VisualBasic">
		///Private Sub PrintPropertiesButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrintPropertiesButton.Click
		///    c1TrueDBGrid1.PrintInfo.PageHeader = "Grid Header"
		///    c1TrueDBGrid1.PrintInfo.PageFooter = "Grid Footer"
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void PrintPropertiesButton_Click(object sender, System.EventArgs e)
		///{
		///    c1TrueDBGrid1.PrintInfo.PageHeader = "Grid Header";
		///    c1TrueDBGrid1.PrintInfo.PageFooter = "Grid Footer";
		///}
		/// </code>
		/// </example>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("Sets or retrieves a string to be printed at the bottom of each page.")]
		public string PageFooter
		{
			get { return _pageFooter; }
			set { _pageFooter = value; }
		}

		/// <summary>Determines whether column footers should appear on each page.</summary>
		[DefaultValue(false), Localizable(true)]
		[C1Description("Determines whether column footers should appear on each page.")]
		public bool RepeatColumnFooters
		{
			set { _repeatColumnFooters = value; }
			get { return _repeatColumnFooters; }
		}

		/// <summary>Determines whether the grid caption should appear on each page.</summary>
		[DefaultValue(false), Localizable(true)]
		[C1Description("Determines whether the grid caption should appear on each page.")]
		public bool RepeatGridHeader
		{
			set { _repeatGridHeader = value; }
			get { return _repeatGridHeader; }
		}

		/// <summary>Determines whether split captions should appear on each page.</summary>
		[DefaultValue(false), Localizable(true)]
		[C1Description("Determines whether split captions should appear on each page.")]
		public bool RepeatSplitHeaders
		{
			set { _repeatSplitHeaders = value; }
			get { return _repeatSplitHeaders; }
		}

        /// <summary>
        /// Controls horizontal splits printing for getting a preview of the printed C1TrueDBGrid.
        /// The default value is <b>False</b>. 
        /// </summary>
		[DefaultValue(false), Localizable(true)]
		[C1Description("Controls the printing of horizontal splits when previewing and printing.")]
		public bool PrintHorizontalSplits
		{
			set { _printHorizontalSplits = value; }
			get { return _printHorizontalSplits; }
		}

		/// <summary>Determines whether column headers should appear on each page.</summary>
		[DefaultValue(true), Localizable(true)]
		[C1Description("Determines whether column headers should appear on each page.")]
		public bool RepeatColumnHeaders
		{
			set { _repeatColumnHeaders = value; }
			get { return _repeatColumnHeaders; }
		}

		/// <summary>
		/// Indicates how empty space left on a printed page is handled.
		/// When empty space arises at the right or at the bottom of printed page, it might be 
		/// filled up by the grids' cell background color.
		/// <para>The default value for this property is <see cref="C1.Win.C1TrueDBGrid.PrintInfo.FillEmptyEnum.ExtendAll"/>.</para>
		/// </summary>
		[DefaultValue(FillEmptyEnum.ExtendAll)]
		[C1Description("Indicates how empty space left on a printed page is handled.")]
		public FillEmptyEnum FillAreaWidth
		{
			get { return _fillWidth; }
			set { _fillWidth = value; }
		}

		/// <summary>Indicates how grid is broken into horizontal pages when it is too wide.</summary>
		[DefaultValue(PageBreaksEnum.FitIntoArea)]
		[C1Description("Indicates how grid is broken into horizontal pages when it is too wide.")]
		public PageBreaksEnum PageBreak
		{
			get
			{
				return this._pageBreaks;
			}
			set
			{
				this._pageBreaks = value;
			}
		}

		/// <summary>
		/// Specifies how word wrap in grid cells is determined when the grid is printed.
		/// </summary>
		/// <example>
		/// This example enables text to be wrapped in a grid's cell when editing.
		/// <code lang="VisualBasic">
		///Private Sub c1TrueDBGrid1_FirstLoad(ByVal sender As Object, ByVal e As ByVal sender As Object, ByVal e As System.EventArgs Handles c1TrueDBGrid1.FirstPaint
		///    TrueDBGrid1.Splits(0).DisplayColumns(3).WordWrap = True
		///    c1TrueDBGrid1.PrintInfo.WrapText = PrintInfo.WrapTextEnum.Wrap
		///    TrueDBGrid1.PrintInfo.VarRowHeight = PrintInfo.RowHeightEnum.StretchToFit
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void c1TrueDBGrid1_FirstLoad(object sender, System.EventArgs e)
		///{
		///    TrueDBGrid1.Splits[0].DisplayColumns[3].WordWrap = true;
		///    c1TrueDBGrid1.PrintInfo.WrapText = PrintInfo.WrapTextEnum.Wrap;
		///    TrueDBGrid1.PrintInfo.VarRowHeight = PrintInfo.RowHeightEnum.StretchToFit;
		///}
		/// </code>
		/// </example>
		[DefaultValue(WrapTextEnum.Wrap)]
		[C1Description("Specifies how word wrap in grid cells is determined when the grid is printed.")]
		public WrapTextEnum WrapText
		{
			get { return _wrapText; }
			set 
			{
				_wrapText = value;
				// Setting WrapText outside grid initialization also resets VarRowHeight: Wrap
				// gives StretchToFit and NoWrap gives LikeGrid. During initialization the row
				// height is left alone, so a deserialized VarRowHeight is not overwritten.
				if (!_grid.Initializing)
				{
					SetVarRowHeight(value);
				}
			}
		}

		/// <summary>
		/// Indicates whether to print the grid if it has no data rows.
		/// </summary>
		/// <example>
		/// This example sets the <see cref="PrintEmptyGrid"/> to <b>false</b> which means an empty grid will not be printed.
		/// <code lang="VisualBasic">
		///Public Sub New()
		///    MyBase.New()
		///    
		///    'This call is required by the Windows Form Designer.
		///    InitializeComponent()
		///    TrueDBGrid1.Splits(0).DisplayColumns(3).WordWrap = True
		///    TrueDBGrid1.PrintInfo.WrapText = PrintInfo.WrapTextEnum.Wrap
		///    TrueDBGrid1.PrintInfo.VarRowHeight = PrintInfo.RowHeightEnum.StretchToFit
		///    TrueDBGrid1.PrintInfo.PrintEmptyGrid = False
		///End Sub
		/// </code>
		/// <code lang="CS">
		///public myForm()
		///{
		///    InitializeComponent();
		///    c1TrueDBGrid1.Splits[0].DisplayColumns[3].WordWrap = true;
		///    c1TrueDBGrid1.PrintInfo.WrapText = PrintInfo.WrapTextEnum.Wrap;
		///    c1TrueDBGrid1.PrintInfo.PrintEmptyGrid = false;
		///}
		/// </code>
		/// </example>
		[DefaultValue(false)]
		[C1Description("Indicates whether to print the grid if it has no data rows.")]
		public bool PrintEmptyGrid
		{
			get { return this._printEmptyGrid; }
			set { this._printEmptyGrid = value; }
		}

		/// <summary>Maximum row height in hundredths of an inch.</summary>
		[DefaultValue(30), Localizable(true)]
		[C1Description("Maximum row height in hundredths of an inch.")]
		public int MaxRowHeight
		{
			get { return _maxRowHeight; }
			set { _maxRowHeight = value; }
		}

		/// <summary>
		/// Specifies how row height of the printed grid is determined.
		/// <para>The default value for this property is <see cref="C1.Win.C1TrueDBGrid.PrintInfo.RowHeightEnum.StretchToFit"/>.</para>
		/// </summary>
		[DefaultValue(RowHeightEnum.StretchToFit)]
		[C1Description("Specifies how row height of the printed grid is determined.")]
		public RowHeightEnum VarRowHeight
		{
			get { return _varRowHeight; }
			set { _varRowHeight = value; }
		}

		/// <summary>
		/// Specifies how grid lines are rendered.
		/// <para>The default value for this property is <see cref="C1.Win.C1TrueDBGrid.PrintInfo.GridLinesEnum.Always"/>.</para>
		/// </summary>
		[DefaultValue(GridLinesEnum.Always)]
		[C1Description("Specifies how grid lines are rendered.")]
		public GridLinesEnum GridLines
		{
			get { return _gridLines; }
			set { _gridLines = value; }
		}

		/// <summary>Specifies whether the options dialog is displayed when the grid is printed or exported.</summary>
		/// <example>
		/// This example calls the <see cref="ShowOptionsDialog"/> to display an options dialog box before printing the grid.
		/// <code lang="VisualBasic">
		///Private Sub UsePrintDialogButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles UsePrintDialogButton.Click
		///    TrueDBGrid1.PrintInfo.ShowOptionsDialog = True
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void UsePrintDialogButton_Click(object sender, System.EventArgs e)
		/// {
		///     TrueDBGrid1.PrintInfo.ShowOptionsDialog = true;
		/// }
		/// </code>
		/// </example>
		[DefaultValue(false)]
		[Localizable(true)]
		[C1Description("Specifies whether the options dialog is displayed when the grid is printed or exported.")]
		public bool ShowOptionsDialog
		{
			get { return _showOptionsDialog; }
			set { _showOptionsDialog = value; }
		}

		/// <summary>Specifies whether the progress dialog is displayed when the grid is printed or exported.</summary>
		/// <example>
		/// This example sets <see cref="ShowProgressForm"/> to <b>false</b> for both printing and exporting.
		/// <code lang="VisualBasic">
		///Private Sub c1TrueDBGrid1_FirstLoad(ByVal sender As Object, ByVal e As System.EventArgs) Handles c1TrueDBGrid1.FirstLoad
		///    c1TrueDBGrid1.PrintInfo.ShowProgressForm = False
		///End Sub
		///Private Sub PrinterButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrinterButton.Click
		///    Dim fileName As String
		///    Dim saveDialog As New SaveFileDialog()
		///    saveDialog.Title = "Export To File... (This example uses pdf format)"
		///    saveDialog.Filter = "Portable Document Format (*.pdf)|*.pdf"
		///    saveDialog.FileName = "test.pdf"
		///    If saveDialog.ShowDialog = DialogResult.OK Then
		///        fileName = saveDialog.FileName
		///        c1TrueDBGrid1.PrintInfo.Export(fileName)
		///    End If
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void Form1_Load(object sender, System.EventArgs e)
		/// {
		///     c1TrueDBGrid1.PrintInfo.ShowProgressForm = false;
		/// }
		/// private void printButton_Click(System.Object sender, System.EventArgs e)
		/// {
		///     string fileName;
		///     SaveFileDialog saveDialog = new SaveFileDialog();
		///     saveDialog.Title = "Export To File... (This example uses pdf format)";
		///     saveDialog.Filter = "Portable Document Format (*.pdf)|*.pdf";
		///     saveDialog.FileName = "test.pdf";
		///     if(saveDialog.ShowDialog() == DialogResult.OK)
		///     {
		///         fileName = saveDialog.FileName;
		///         c1TrueDBGrid1.PrintInfo.Export(fileName);
		///     }
		/// }
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[Localizable(true)]
		[C1Description("Specifies whether the progress dialog is displayed when the grid is printed or exported.")]
		public bool ShowProgressForm
		{
			get { return _showProgressForm; }
			set { _showProgressForm = value; }
		}

        /// <summary>
        /// Specifies whether the grid in the <see cref="SplitState.FormView"/> data view state is printed one record per page or continuously.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("Determines whether the grid in Form DataView is printed one record per page.")]
        public bool OneFormPerPage
        {
            get { return _oneFormPerPage; }
            set { _oneFormPerPage = value; }
        }

		/// <summary>
		/// Controls the visibility of selected cells for previewing and printing the grid.
		/// To disable the visibility of selected cells, set this property to <b>false</b>.
		/// </summary>
		/// <example>
		/// This examples sets the <see cref="ShowSelection"/> to <b>false</b> which disables the visibility of selected cells when printing.
		/// <code lang="VisualBasic">
		///Private Sub PrintPropertiesButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles PrintPropertiesButton.Click
		///    c1TrueDBGrid1.PrintInfo.ShowSelection = False
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void PrintPropertiesButton_Click(object sender, System.EventArgs e)
		///{
		///    c1TrueDBGrid1.PrintInfo.ShowSelection = false;
		///}
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[Localizable(true)]
		[C1Description("Controls the visibility of selected cells for previewing and printing the grid.")]
		public bool ShowSelection
		{
			get { return _showSelection; }
			set { _showSelection = value; }
		}

		/// <summary>
		/// Contains <see cref="System.Drawing.Printing.PageSettings"/> instance used for printing.
		/// </summary>
		/// <example>
		/// This example sets the <see cref="System.Drawing.Printing.PageSettings.Landscape"/> property to <b>true</b>.
		/// <code lang="VisualBasic">
		///Private Sub Form1_Load(ByVal sender As Object, ByVal e As System.EventArgs) Handles MyBase.Load
		///    TrueDBGrid1.PrintInfo.PageSettings.Landscape = True
		///End Sub
		/// </code>
		/// <code lang="CS">
		///private void Form1_Load(object sender, System.EventArgs e)
		///{
		///    TrueDBGrid1.PrintInfo.PageSettings.Landscape = true;
		///}
		/// </code>
		/// </example>
		[C1Description("Page settings for printing.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public PageSettings PageSettings
		{
			get { return _pageSettings;}
			set { _pageSettings = value; }
		}

		/// <summary>Returns true if property should be serialized.</summary>
		public bool ShouldSerializePageSettings()
		{
			// PageSettings is serialized only when it is not null.
			return this._pageSettings != null;
		}

		/// <summary>Specifies the caption of the print progress dialog.</summary>
		/// <example>
		/// This example sets the <see cref="ProgressCaption"/> of the progress dialog.
		/// <code lang="VisualBasic">
		///Private Sub UsePrintDialogButton_Click(ByVal sender As System.Object, ByVal e As System.EventArgs) Handles UsePrintDialogButton.Click
		///    TrueDBGrid1.PrintInfo.ProgressCaption = "Progress"
		///End Sub
		/// </code>
		/// <code lang="CS">
		/// private void UsePrintDialogButton_Click(object sender, System.EventArgs e)
		/// {
		///     TrueDBGrid1.PrintInfo.ProgressCaption = "Progress";
		/// }
		/// </code>
		/// </example>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Description("Specifies the caption of the print progress dialog.")]
		public string ProgressCaption
		{
			get { return _progressCaption; }
			set { _progressCaption = value; }
		}

		/// <summary>
		/// Specifies the class name of the form used as the print options dialog. The form type must derive from
		/// <see cref="PrintOptionsForm"/> class.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(C1TrueDBGridPrintOptionsFormDropDownEditor), typeof(UITypeEditor))]
		[C1Description("Specifies the class name of the form used as the print options dialog.")]
		public string PrintOptionsFormClassName
		{
			get
			{
				// An empty name, or the base form's own name, is reported as the base
				// PrintOptionsForm. Either way the property is not serialized.
				if (!ShouldSerializePrintOptionsFormClassName())
				{
					return typeof(PrintOptionsForm).FullName;
				}
				return _printOptionsFormClassName;
			}
			set
			{
				_printOptionsFormClassName = value;
			}
		}

		private void SetVarRowHeight(WrapTextEnum wrapText)
		{
			// LikeColumn leaves VarRowHeight unchanged.
			if (wrapText == PrintInfo.WrapTextEnum.Wrap)
				this.VarRowHeight = PrintInfo.RowHeightEnum.StretchToFit;
			if (wrapText == PrintInfo.WrapTextEnum.NoWrap)
				this.VarRowHeight = PrintInfo.RowHeightEnum.LikeGrid;
		}

		/// <summary>Returns true if property should be serialized.</summary>
		protected bool ShouldSerializePrintOptionsFormClassName()
		{
			// Empty, null or base-form names count as the default, so the designer writes nothing
			// for them.
			return _printOptionsFormClassName != null && _printOptionsFormClassName.Length > 0 && _printOptionsFormClassName != typeof(PrintOptionsForm).FullName;
		}

		/// <summary>Resets PrintOptionsFormClassName property to default value.</summary>
		protected void ResetPrintOptionsFormClassName()
		{
			_printOptionsFormClassName = string.Empty;
		}

		/// <summary>
		/// Specifies the class name of the form used as the preview form. The form type must derive from
		/// <see cref="PrintForm"/> class.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Editor(typeof(C1TrueDBGridPreviewFormDropDownEditor), typeof(UITypeEditor))]
		[C1Description("Specifies the class name of the form used as the preview form.")]
		public string PreviewFormClassName
		{
			get
			{
				// Any name other than the default preview form is returned as stored. Otherwise
				// the current default type's name is returned, even after a reset to the empty
				// string.
				if (ShouldSerializePreviewFormClassName())
				{
					return _previewFormClassName;
				}
				return PrintForm.GetDefaultPreviewFormType().FullName;
			}
			set
			{
				_previewFormClassName = value;
			}
		}


		/// <summary>Returns true if property should be serialized.</summary>
		protected bool ShouldSerializePreviewFormClassName()
		{
			return _previewFormClassName != null && _previewFormClassName.Length > 0 && _previewFormClassName != PrintForm.GetDefaultPreviewFormType().FullName;
		}

		/// <summary>Resets PreviewFormClassName property to default value.</summary>
		protected void ResetPreviewFormClassName()
		{
			_previewFormClassName = string.Empty;
		}

		/// <summary>
		/// The <see cref="C1.Win.C1TrueDBGrid.PrintInfo.PrintPreview"/> method is used to preview the printed grid.
		/// </summary>
		public void PrintPreview()
		{
            // With an empty grid, or no view, previewing does nothing. When the options dialog is
            // shown, the preview runs only if the user chose Preview.
            if (!HaveSomethingToPrint) return;
			object exporter = null;
			ActionFlags action = ActionFlags.Preview;
			string outputfn = string.Empty;
			if( _showOptionsDialog )
			{
				action = this.doShowOptionsDialog(ref exporter, ActionFlags.Preview, ref outputfn);
			}
			if(action == ActionFlags.Preview && ReflectedPreviewLoaded())
			{
				C1PrintDocument acdf = RenderSourceTree(outputfn);
				if (acdf != null)
				{
					_reflectedPreview.Preview(acdf);
				}
				// The progress form is closed whether or not a document was produced.
				DisposeProgressDlg();
			}
		}

		/// <summary>
		/// Prints the grid using printer settings of the <see cref="C1.Win.C1TrueDBGrid.PrintInfo.PageSettings"/> object.
		/// </summary>
		public void Print()
		{
			// The printer settings come from PageSettings, so this overload depends on
			// PageSettings having been set.
			Print(this.PageSettings.PrinterSettings);
		}

        /// <summary>
        /// Prints the grid using the specified <see cref="PrinterSettings"/>.
        /// </summary>
        public void Print(PrinterSettings printerSettings)
        {
            if (!HaveSomethingToPrint) return;
            ActionFlags action = ActionFlags.Print;
            object exporter = null;
            string outputfn = string.Empty;
            if (_showOptionsDialog)
            {
                action = this.doShowOptionsDialog(ref exporter, ActionFlags.Print, ref outputfn);
            }
            // The print goes ahead only if Print is the chosen action. Any other choice made in
            // the dialog is ignored here.
            if (action == ActionFlags.Print && this.ReflectedPreviewLoaded())
            {
                C1PrintDocument acdf = RenderSourceTree(outputfn);
                if (acdf != null)
                {
                    _reflectedPreview.Print(acdf, printerSettings);
                }
                DisposeProgressDlg();
            }
        }

        /// <summary>
        /// Prints grid to a stream in c1d format. Ignores options dialog and progress form settings.
        /// After processing stream position is reset to 0.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        /// <param name="binaryFormat">Indicates whether .c1d document will be saved in binary format.</param>
        public void Print(Stream stream, bool binaryFormat)
        {
            bool showProgressForm = ShowProgressForm;
            // The progress form is switched off for the stream overloads and the caller's setting
            // is put back in the finally block. Without the finally, a failed save would leave
            // ShowProgressForm false for every later print or export.
            ShowProgressForm = false;
            try
            {
                SaveAs(stream, binaryFormat);
            }
            finally
            {
                // The stream is rewound even when SaveAs returns false or throws, so callers can
                // always read it from the start. The stream must therefore support seeking.
                stream.Position = 0;
                ShowProgressForm = showProgressForm;
            }
        }

        /// <summary>
        /// Prints grid to a stream in c1d format. Ignores options dialog and progress form settings.
        /// After processing stream position is reset to 0.
        /// </summary>
        /// <param name="binaryFormat">Indicates whether .c1d document will be saved in binary format.</param>
        /// <returns>Resulting stream.</returns>
        public Stream PrintToStream(bool binaryFormat)
        {
            // The caller owns the returned MemoryStream, which is rewound to position 0.
            Stream new_stream = new MemoryStream();
            Print(new_stream, binaryFormat);
            return new_stream;
        }

        /// <summary>
        /// Prints grid to a stream in c1d format. Ignores options dialog and progress form settings.
        /// After processing stream position is reset to 0.
        /// </summary>
        public void Print(Stream stream)
        {
            Print(stream, false);
        }

        /// <summary>
        /// Prints grid to a stream in c1d format. Ignores options dialog and progress form settings.
        /// After processing stream position is reset to 0.
        /// </summary>
        /// <returns>Resulting stream.</returns>
        public Stream PrintToStream()
        {
            return PrintToStream(false);
        }

        /// <summary>
        /// Saves grid to file specified by outputFileName in c1d format. Ignores options dialog settings.
        /// </summary>
        /// <param name="outputFileName">Output file name.</param>
        public bool SaveAsC1d(string outputFileName)
        {
            return SaveAs(outputFileName, false);
        }

        /// <summary>
        /// Saves grid to file specified by outputFileName in c1d format. Ignores options dialog settings.
        /// </summary>
        /// <param name="outputFileName">Output file name.</param>
        /// <param name="binaryFormat">Specifies document format: binary or text.</param>
        public bool SaveAs(string outputFileName, bool binaryFormat)
        {
            try
            {
                // Returns false with no file written when there is nothing to print or the render
                // was cancelled. The progress form is closed in every case.
                if (!HaveSomethingToPrint) return false;
                C1PrintDocument acdf = RenderSourceTree(outputFileName);
                if (acdf == null) return false;
                acdf.Save(outputFileName, binaryFormat ? C1.FenleVelClient.BeldaTorFormatEnum.C1db : C1.FenleVelClient.BeldaTorFormatEnum.C1d);
                return true;
            }
            finally
            {
                DisposeProgressDlg();
            }
        }

        /// <summary>
        /// Saves grid to a stream. Ignores options dialog settings.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        public bool SaveAsC1d(Stream stream)
        {
            return SaveAs(stream, false);
        }

        /// <summary>
        /// Saves grid to a stream. Ignores options dialog settings.
        /// </summary>
        /// <param name="stream">Output stream.</param>
        /// <param name="binaryFormat">Specifies document format: binary or text.</param>
        public bool SaveAs(Stream stream, bool binaryFormat)
        {
            try
            {
                if (!HaveSomethingToPrint) return false;
                // No file name is passed, so the Excel image-to-text option is never set for
                // stream output.
                C1PrintDocument acdf = RenderSourceTree();
                if (acdf == null) return false;
                acdf.Save(stream, binaryFormat ? C1.FenleVelClient.BeldaTorFormatEnum.C1db : C1.FenleVelClient.BeldaTorFormatEnum.C1d);
                return true;
            }
            finally
            {
                DisposeProgressDlg();
            }
        }

		internal System.Globalization.CultureInfo CultureInfo
		{
			get 
			{
				// Without a grid, the default language decides the culture used for dialogs and
				// progress text.
				if (_grid != null)
				{
					return XmlLocalizer.GetCultureInfo(_grid.Language);
				}
				return XmlLocalizer.GetCultureInfo(Util.Localization.Language.Default);
			}
		}
	}
}
