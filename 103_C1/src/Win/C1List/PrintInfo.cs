using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

using C1.Util;
using C1.Util.Localization;
using C1.FenleVel;
namespace C1.Win.C1List
{
    /// <summary>
    /// Allows you to set print options in one place and reuse them.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [Localizable(true)]
    public class PrintInfo
    {
        /// <summary>
        /// Carries options for a single export. Only PagePerSheet is read, and only when it is
        /// true.
        /// </summary>
        internal class ExportParameters
        {
            bool _pagePerSheet;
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

        /// <summary>
        /// These limits are passed as the maxRows and maxCols caps for every .xls export.
        /// </summary>
        const int XlsMaxRows = 65536;
        const int XlsMaxColumns = 255;

        #region PrintInfo stuff

        int _pageHeaderHeight = 30;
        internal Style _pageHeaderStyle = null;
        string _pageHeader = "";
        string _pageFooter = "";
        int _pageFooterHeight = 30;
        internal Style _pageFooterStyle = null;
        bool _repeatColumnFooters = false;
        bool _repeatGridHeader = false;
        bool _repeatSplitHeaders = false;

        bool _repeatColumnHeaders = true;
        bool _useGridColors = true;
        bool _useOwnerDrawPageHeader = false;
        bool _useOwnerDrawPageFooter = false;

        FillEmptyEnum _fillWidth = FillEmptyEnum.ExtendAll;
        PageBreaksEnum _pageBreaks = PageBreaksEnum.FitIntoArea;
        PageSettings _pageSettings = null;
        WrapTextEnum _wrapText = WrapTextEnum.Wrap;
        int _maxRowHeight = 30;

        RowHeightEnum _varRowHeight = RowHeightEnum.StretchToFit;
        bool _showProgressForm = true;
        bool _showOptionsDialog = false;
        GridLinesEnum _gridLines = GridLinesEnum.Always;
        bool _showSelection = true;
        bool _printEmptyGrid = false;
        internal C1List _grid = null;
        C1PrintProgress _progressDlg = null;
        bool _printHorizontalSplits = false;
        string _progressCaption = string.Empty;
        string _previewFormClassName = string.Empty;
        string _printOptionsFormClassName = string.Empty;
        ReflectedPreview _reflectedPreview = null;
        bool _oneFormPerPage = true;
        bool _rowCanSplit = false;

        /// <summary>
        /// Indicates whether the grid rows can split between pages.
        /// </summary>
        [C1Description("Indicates whether the grid rows can split between pages.")]
        [DefaultValue(false)]
        public bool RowCanSplit
        {
            get
            {
                return _rowCanSplit;
            }
            set
            {
                _rowCanSplit = value;
            }
        }

        /// <summary>
        /// Determines whether grid colors should be used for printing.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true),
        C1Description("Indicates whether the grid's color scheme is used when printing the grid.")]
        public bool UseGridColors
        {
            get { return _useGridColors; }
            set { _useGridColors = value; }
        }

        /// <summary>
        /// Sets or retrieves whether the page header is owner-drawn or not and
        /// contains controls used to draw the header.
        /// </summary>
        [DefaultValue(false),
        Localizable(true),
        C1Description("Sets or retrieves whether the page header is owner-drawn.")]
        public bool OwnerDrawPageHeader
        {
            get { return _useOwnerDrawPageHeader; }
            set { _useOwnerDrawPageHeader = value; }
        }
        
        /// <summary>
        /// Sets or retrieves whether the page footer is owner-drawn or not and
        /// contains controls used to draw the page footer.
        /// </summary>
        [DefaultValue(false),
        Localizable(true),
        C1Description("Sets or retrieves whether the page footer is owner-drawn.")]
        public bool OwnerDrawPageFooter
        {
            get { return _useOwnerDrawPageFooter; }
            set { _useOwnerDrawPageFooter = value; }
        }

        /// <summary>
        /// Determines the header's style.
        /// </summary>
        [C1Description("Style for printing page header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PageHeaderStyle
        {
            get { return _pageHeaderStyle; }
            set { _pageHeaderStyle = value; }
        }

        /// <summary>
        /// Sets or retrieves a string to be printed at the top of each page.
        /// </summary>
        [DefaultValue("")]
        [C1Description("Sets or retrieves a string to be printed at the top of each page.")]
        [Localizable(true)]
        public string PageHeader
        {
            get { return _pageHeader; }
            set { _pageHeader = value; }
        }

        /// <summary>
        /// Height of a page header in hundreds of an inch.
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
        /// Determines the footer's style.
        /// </summary>
        [C1Description("Style for printing page footer.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PageFooterStyle
        {
            get { return _pageFooterStyle; }
            set { _pageFooterStyle = value; }
        }
        /// <summary>
        /// Height of a page footer in hundredths of an inch.
        /// </summary>
        [DefaultValue(30)]
        [C1Description("Height of page footer in hundredths of an inch.")]
        [Localizable(true)]
        public int PageFooterHeight
        {
            get { return _pageFooterHeight; }
            set { _pageFooterHeight = value; }
        }

        /// <summary>
        /// Sets or retrieves a string to be printed at the bottom of each page.
        /// </summary>
        [C1Description("Sets or retrieves a string to be printed at the bottom of each page.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string PageFooter
        {
            get { return _pageFooter; }
            set { _pageFooter = value; }
        }

        /// <summary>
        /// Determines whether a column's footer should appear on each page.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Determines whether column footers should appear on each page.")]
        [Localizable(true)]
        public bool RepeatColumnFooters
        {
            get { return _repeatColumnFooters; }
            set { _repeatColumnFooters = value; }
        }
        
        /// <summary>
        /// Determines whether the grid caption should appear on each page.
        /// </summary>
        [C1Description("Determines whether the grid caption should appear on each page.")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool RepeatGridHeader
        {
            get { return _repeatGridHeader; }
            set { _repeatGridHeader = value; }
        }

        /// <summary>
        /// indicates whether we wish to repeat horizontal splits on each page
        /// </summary>

        [DefaultValue(false)]
        [C1Description("Determines whether split captions should appear on each page.")]
        [Localizable(true)]
        public bool RepeatSplitHeaders
        {
            get { return _repeatSplitHeaders; }
            set { _repeatSplitHeaders = value; }
        }

        /// <summary>
        /// indicates whether we wish to print horizontal splits when previewing/printing
        /// </summary>

        [DefaultValue(false)]
        [C1Description("Controls the printing of horizontal splits when previewing and printing.")]
        [Localizable(true)]
        public bool PrintHorizontalSplits
        {
            get { return _printHorizontalSplits; }
            set { _printHorizontalSplits = value; }
        }

        /// <summary>
        /// Determines whether column headers appear on each page. Since column
        /// headers take the width of the columns they describe, this may mean
        /// specified column headers appear twice on the page.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(true)]
        [C1Description("Determines whether column headers should appear on each page.")]
        public bool RepeatColumnHeaders
        {
            get { return _repeatColumnHeaders; }
            set { _repeatColumnHeaders = value; }
        }

        /// <summary>
        /// Determines how an empty page area is handled after the last column was printed.
        /// </summary>
        [DefaultValue(FillEmptyEnum.ExtendAll)]
        [C1Description("Indicates how empty space left on a printed page is handled.")]
        public FillEmptyEnum FillAreaWidth
        {
            get { return _fillWidth; }
            set { _fillWidth = value; }
        }

        /// <summary>
        /// Determines whether page breaks are done according to print contents or intelligently clipped to fit width of the available area. 
        /// </summary>
        [DefaultValue(PageBreaksEnum.FitIntoArea)]
        [C1Description("Indicates how grid is broken into horizontal pages when it is too wide.")]
        public PageBreaksEnum PageBreak
        {
            get { return _pageBreaks; }
            set { _pageBreaks = value; }
        }


        /// <summary>
        /// Determines what happens with the text when it does not fit into the cell.
        /// </summary>
        [C1Description("Specifies how word wrap in grid cells is determined when the grid is printed.")]
        [DefaultValue(WrapTextEnum.Wrap)]
        public WrapTextEnum WrapText
        {
            get { return _wrapText; }
            set { _wrapText = value; }
        }

        /// <summary>
        /// Print the gird even if it has no data rows. 
        /// </summary>
        [C1Description("Indicates whether to print the grid if it has no data rows.")]
        [DefaultValue(false)]
        public bool PrintEmptyGrid
        {
            get { return _printEmptyGrid; }
            set { _printEmptyGrid = value; }
        }

        /// <summary>
        /// Maximum row height in hundredths of an inch.
        /// </summary>
        [Localizable(true)]
        [C1Description("Maximum row height in hundredths of an inch.")]
        [DefaultValue(30)]
        public int MaxRowHeight
        {
            get { return _maxRowHeight; }
            set { _maxRowHeight = value; }
        }
        /// <summary>
        /// Determines whether all rows have the same height, fit page height or
        /// whether variable row heights are in effect.
        /// </summary>
        [DefaultValue(RowHeightEnum.StretchToFit)]
        [C1Description("Specifies how row height of the printed grid is determined.")]
        public RowHeightEnum VarRowHeight
        {
            get { return _varRowHeight; }
            set { _varRowHeight = value; }
        }

        /// <summary>
        /// Determines how grid lines are printed.
        /// </summary>
        [C1Description("Specifies how grid lines are rendered.")]
        [DefaultValue(GridLinesEnum.Always)]
        public GridLinesEnum GridLines
        {
            get { return _gridLines; }
            set { _gridLines = value; }
        }

        /// <summary>
        /// Should the print options dialog be shown or should we print right away? Applies to both Preview and Print Commands.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(false)]
        [C1Description("Specifies whether the options dialog is displayed when the grid is printed or exported.")]
        public bool ShowOptionsDialog
        {
            get { return _showOptionsDialog; }
            set { _showOptionsDialog = value; }
        }

        /// <summary>
        /// Should the page preparing progress form be shown or should we not care?
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("Specifies whether the progress dialog is displayed when the grid is printed or exported.")]
        public bool ShowProgressForm
        {
            get { return _showProgressForm; }
            set { _showProgressForm = value; }
        }

        /// <summary>
        /// Should a grid in the form DataView be printed one record per page?
        /// </summary>
        [Localizable(true)]
        [DefaultValue(true)]
        [C1Description("Determines whether the grid in Form DataView is printed one record per page.")]
        public bool OneFormPerPage
        {
            get { return _oneFormPerPage; }
            set { _oneFormPerPage = value; }
        }

        /// <summary>
        /// Should we print with selected cells? By default, the grid has selected cells
        /// colored with reverse colors. If we wish to print grid "as it appears", we must
        /// turn selection off.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(true)]
        [C1Description("Controls the visibility of selected cells for previewing and printing the grid.")]
        public bool ShowSelection
        {
            get { return _showSelection; }
            set { _showSelection = value; }
        }
        /// <summary>
        /// The page settings used when printing.
        /// </summary>
        [C1Description("Page settings for printing.")]
        public System.Drawing.Printing.PageSettings PageSettings
        {
            get { return _pageSettings; }
            set { _pageSettings = value; }
        }

        /// <summary>
        /// Specifies whether the PageSettings property should be serialized.
        /// </summary>
        /// <returns>true if the PageSettings property should be serialized; otherwise, false.</returns>
        public bool ShouldSerializePageSettings()
        {
            return _pageSettings != null;
        }

        /// <summary>
        /// Specifies the caption of the print progress dialog.
        /// </summary>
        [Localizable(true),
        DefaultValue(""),
        C1Description("Specifies the caption of the print progress dialog.")]
        public string ProgressCaption
        {
            get { return _progressCaption; }
            set { _progressCaption = value; }
        }

        /// <summary>
        /// Specifies the class name of the form used as the print options dialog.
        /// </summary>
        [Browsable(true),
        C1Description("Specifies the class name of the form used as the print options dialog."),
        Editor(typeof(C1TrueDBGridPrintOptionsFormDropDownEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string PrintOptionsFormClassName
        {
            // An empty value, or one equal to the default, reads as the built-in PrintOptionsForm,
            // so the getter never returns an empty string.
            get
            {
                if (!ShouldSerializePrintOptionsFormClassName())
                    return typeof(PrintOptionsForm).FullName;
                return _printOptionsFormClassName;
            }
            set
            {
                _printOptionsFormClassName = value;
            }
        }

        /// <summary>
        /// Specifies whether the PrintOptionsFormClassName property should be serialized.
        /// </summary>
        /// <returns>true if the PrintOptionsFormClassName property should be serialized; otherwise, false.</returns>
        protected bool ShouldSerializePrintOptionsFormClassName()
        {
            // Serialized only for a custom form. The default type name counts as unset, so
            // designer code does not store it.
            return _printOptionsFormClassName != null && _printOptionsFormClassName.Length > 0 && _printOptionsFormClassName != typeof(PrintOptionsForm).FullName;
        }

        /// <summary>
        /// Resets the PrintOptionsFormClassName property to its default value.
        /// </summary>
        protected void ResetPrintOptionsFormClassName()
        {
            _printOptionsFormClassName = string.Empty;
        }

        /// <summary>
        /// Specifies the class name of the form used as the preview form.
        /// </summary>
        [Browsable(true),
        C1Description("Specifies the class name of the form used as the preview form."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Editor(typeof(C1TrueDBGridPreviewFormDropDownEditor), typeof(UITypeEditor))]
        public string PreviewFormClassName
        {
            get
            {
                // Same rule as the options form. An empty value reads as the default preview form
                // type.
                if (ShouldSerializePreviewFormClassName())
                    return _previewFormClassName;
                return PrintForm.GetDefaultPreviewFormType().FullName;

            }
            set
            {
                _previewFormClassName = value;
            }
        }

        /// <summary>
        /// Specifies whether the PreviewFormClassName property should be serialized.
        /// </summary>
        /// <returns>true if the PreviewFormClassName property should be serialized; otherwise, false.</returns>
        protected bool ShouldSerializePreviewFormClassName()
        {
            return _previewFormClassName != null && _previewFormClassName.Length > 0 && _previewFormClassName != PrintForm.GetDefaultPreviewFormType().FullName;
        }

        /// <summary>
        /// Resets the PreviewFormClassName property to its default value.
        /// </summary>
        protected void ResetPreviewFormClassName()
        {
            _previewFormClassName = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal PrintInfo(C1List grid)
        {
            _grid = grid;
            createStyles();
            _pageSettings = new PageSettings();

            _previewFormClassName = PrintForm.GetDefaultPreviewFormType().FullName;
        }

        internal void createStyles()
        {
            _pageHeaderStyle = new Style(_grid.AddStyle(null), (C1.Win.C1List.ListBase.Frame)_grid);
            _pageFooterStyle = new Style(_grid.AddStyle(null), (C1.Win.C1List.ListBase.Frame)_grid);
        }

        internal void Attach(C1List grid)
        {
            // Styles are re-attached only when they carry a name. The footer style is attached
            // under the same check as the header style.
            if (_pageHeaderStyle.m_name.Length > 0)
            {
                _pageHeaderStyle.Attach(grid);
                _pageFooterStyle.Attach(grid);
            }
        }

        /// <summary>
        /// Copies the settings that UserOptionsChanged compares. _grid, the progress window and the
        /// preview wrapper are shared with the original, not copied. The styles, page settings and
        /// row split flag are not copied.
        /// </summary>
        private PrintInfo(PrintInfo other)
        {
            this._pageHeaderHeight = other._pageHeaderHeight;
            this._pageHeader = other._pageHeader;
            this._pageFooter = other._pageFooter;
            this._pageFooterHeight = other._pageFooterHeight;
            this._repeatColumnFooters = other._repeatColumnFooters;
            this._repeatGridHeader = other._repeatGridHeader;
            this._repeatSplitHeaders = other._repeatSplitHeaders;
            this._repeatColumnHeaders = other._repeatColumnHeaders;
            this._useGridColors = other._useGridColors;
            this._useOwnerDrawPageHeader = other._useOwnerDrawPageHeader;
            this._useOwnerDrawPageFooter = other._useOwnerDrawPageFooter;
            this._fillWidth = other._fillWidth;
            this._pageBreaks = other._pageBreaks;
            this._wrapText = other._wrapText;
            this._varRowHeight = other._varRowHeight;
            this._gridLines = other._gridLines;
            this._maxRowHeight = other._maxRowHeight;
            this._showOptionsDialog = other._showOptionsDialog;
            this._showProgressForm = other._showProgressForm;
            this._showSelection = other._showSelection;
            this._printEmptyGrid = other._printEmptyGrid;
            this._grid = other._grid;
            this._progressDlg = other._progressDlg;
            this._printHorizontalSplits = other._printHorizontalSplits;
            this._progressCaption = other._progressCaption;
            this._previewFormClassName = other._previewFormClassName;
            this._printOptionsFormClassName = other._printOptionsFormClassName;
            this._reflectedPreview = other._reflectedPreview;
            this._oneFormPerPage = other._oneFormPerPage;
        }

        /// <summary>
        /// Returns an empty string.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        #region public PrintInfo interface

        /// <summary>
        /// Immediate printing in one step
        /// </summary>
        public void Print()
        {
            Print((PrinterSettings)null);
        }

        /// <summary>
        /// Immediate printing in one step
        /// </summary>
        public void Print(PrinterSettings printerSettings)
        {
            if (!HaveSomethingToPrint)
                return;

            ActionFlags action = PrintInfo.ActionFlags.Print;
            object exporter = null;
            string filename = string.Empty;
            if (_showOptionsDialog)
            {
                action = doShowOptionsDialog(ref exporter, PrintInfo.ActionFlags.Print, ref filename);
            }
            // Continues only when the final action is still Print. Cancelling the options dialog,
            // or choosing another action in it, prints nothing.
            if (action != PrintInfo.ActionFlags.Print) return;
            if (ReflectedPreviewLoaded())
            {
                C1.FenleVelClient.C1PrintDocument printdoc = RenderSourceTree();
                // A null document means the user cancelled in the progress window, so nothing is
                // printed. The progress window is still closed either way.
                if (printdoc != null)
                    _reflectedPreview.Print(printdoc);
                DisposeProgressDlg();
            }
        }

        /// <summary>
        /// Print to stream
        /// </summary>
        /// <param name="stream">Stream for the Print Document</param>
        /// <remarks>Progress window is not shown</remarks>
        public void Print(Stream stream)
        {
            // The progress window is turned off only for this call and is always restored in
            // finally. The stream is rewound even when saving fails, so the caller can read it
            // from the start.
            bool show = ShowProgressForm;
            ShowProgressForm = false;
            try
            {
                SaveAsC1d(stream);
            }
            finally
            {
                stream.Position = 0;
                ShowProgressForm = show;
            }
        }

        /// <summary>
        /// Print to a memory stream
        /// </summary>
        /// <returns>memory stream object</returns>
        public Stream PrintToStream()
        {
            // The caller owns the returned MemoryStream and must dispose it. Its position is 0.
            Stream stream = new MemoryStream();
            Print(stream);
            return stream;
        }

        /// <summary>
        /// Shows a 'Print Options' dialog, if there is one. Then it allows you to view the document before printing.
        /// </summary>
        public void PrintPreview()
        {
            if (!HaveSomethingToPrint)
                return;
            object exporter = null;
            ActionFlags action = PrintInfo.ActionFlags.Preview;
            string filename = string.Empty;
            if (_showOptionsDialog)
            {
                action = doShowOptionsDialog(ref exporter, PrintInfo.ActionFlags.Preview, ref filename);
            }
            // Unlike Print, the check for the preview library is in the same condition. A library
            // that fails to load leaves the call doing nothing.
            if (action == PrintInfo.ActionFlags.Preview && ReflectedPreviewLoaded())
            {
                C1.FenleVelClient.C1PrintDocument printdoc = RenderSourceTree();
                if (printdoc != null)
                    _reflectedPreview.Preview(printdoc);
                DisposeProgressDlg();
            }
        }

        /// <summary>
        /// Save as .C1D file
        /// </summary>
        /// <param name="outputFileName">full path of .C1D file</param>
        /// <returns>true if save is successful, otherwise false</returns>
        public bool SaveAsC1d(string outputFileName)
        {
            try
            {
                if (!HaveSomethingToPrint)
                    return false;
                C1.FenleVelClient.C1PrintDocument printdoc = this.RenderSourceTree();

                if (printdoc == null)
                    return false;
                // The finally block closes the progress window even when rendering or Save throws.
                // Exceptions from Save reach the caller, and false is returned only for no data or
                // a cancel.
                printdoc.Save(outputFileName, C1.FenleVelClient.BeldaTorFormatEnum.C1d);
                return true;
            }
            finally
            {
                DisposeProgressDlg();
            }
        }

        /// <summary>
        /// Save as .C1D file
        /// </summary>
        /// <param name="stream">C1D output stream</param>
        /// <returns>true if save is successful, otherwise false</returns>
        public bool SaveAsC1d(Stream stream)
        {
            try
            {
                if (!HaveSomethingToPrint)
                    return false;
                C1.FenleVelClient.C1PrintDocument printdoc = this.RenderSourceTree();

                if (printdoc == null)
                    return false;
                printdoc.Save(stream, C1.FenleVelClient.BeldaTorFormatEnum.C1d);
                return true;
            }
            finally
            {
                DisposeProgressDlg();
            }
        }

        #endregion

        #region Progress dialog handling

        /// <summary>
        /// DoEvents lets the progress text repaint during a render that blocks the UI thread. An
        /// empty string hides the window but does not dispose it.
        /// </summary>
        internal void SetProgressText(string text)
        {
            if (_progressDlg != null)
            {
                _progressDlg.TxtPrinting = text;
                Application.DoEvents();
                if (text == "")
                {
                    _progressDlg.Hide();
                }
            }
        }

        /// <summary>
        /// Calling this twice, or before any window was made, is harmless, because the field is set
        /// to null after disposal.
        /// </summary>
        internal void DisposeProgressDlg()
        {
            if (_progressDlg != null)
            {
                _progressDlg.Close();
                _progressDlg.Dispose();
                _progressDlg = null;
            }
        }
        #endregion

        #region Export methods

        /// <summary>
        /// Export to an exporter chosen by the user.
        /// </summary>
        internal void ExportTo()
        {
            object exporter = null;
            string outputFileName = string.Empty;
            // Here the dialog always runs, whatever ShowOptionsDialog says. A null exporter means
            // the user made no usable choice.
            ActionFlags action = doShowOptionsDialog(ref exporter, PrintInfo.ActionFlags.Export, ref outputFileName);
            if (action == ActionFlags.None || exporter == null)
                return;

            _exportToExporter(exporter, outputFileName);
        }

        /// <summary>
        /// The output filename extension determines the format.
        /// </summary>
        /// <param name="outputFileName"></param>
        internal void ExportTo(string outputFileName)
        {
            // Only the extension chooses the format. "Report.HTML" becomes "htm", the same key
            // ExportToHtml uses. A name with no extension returns without exporting or reporting
            // anything.
            string ext = Path.GetExtension(outputFileName);
            if (ext == null || ext.Length == 0)
                return;
            ext = ext.ToLower();
            // Path.GetExtension includes the leading dot, so it is removed to match the bare keys
            // such as "pdf".
            if (ext[0] == '.')
                ext = ext.Remove(0, 1);
            if (ext == "html")
                ext = "htm";
            _export(ext, outputFileName);
        }

        /// <summary>
        /// Export without a preset format.
        /// </summary>
        /// <param name="outputFileName">full path of the output file</param>
        internal void Export(string outputFileName)
        {
            _export(null, outputFileName);
        }

        /// <summary>
        /// Export to .htm/.html file
        /// </summary>
        /// <param name="outputFileName">full path of .htm/.html file</param>
        internal void ExportToHtml(string outputFileName)
        {
            _export("htm", outputFileName);
        }

        /// <summary>
        /// Export to .pdf file
        /// </summary>
        /// <param name="outputFileName">full path of .PDF file</param>
        internal void ExportToPdf(string outputFileName)
        {
            _export("pdf", outputFileName);
        }

        /// <summary>
        /// Export to .rtf file
        /// </summary>
        /// <param name="outputFileName">full path of .rft file</param>
        internal void ExportToRtf(string outputFileName)
        {
            _export("rtf", outputFileName);
        }

        /// <summary>
        /// Export to .XLS file
        /// </summary>
        /// <param name="outputFileName">full path of .xls file</param>
        internal void ExportToExcel(string outputFileName)
        {
            // Caps the rendered grid at the .xls sheet limits: 255 columns and 65536 rows.
            _export("xls", outputFileName, XlsMaxColumns, XlsMaxRows);
        }

        /// <summary>
        /// Export to .XLS file
        /// </summary>
        /// <param name="outputFileName">full path of .xls file</param>
        /// <param name="onePagePerSheet">Place every print page on the new sheet in the resulting excel file</param>
        internal void ExportToExcel(string outputFileName, bool onePagePerSheet)
        {
            _export("xls", outputFileName, new ExportParameters(onePagePerSheet), XlsMaxColumns, XlsMaxRows);
        }

        /// <summary>
        /// Shows a file save dialog to select a file and export to a selected a format.
        /// </summary>
        /// <param name="maxCols">specifies the maximum grid cell columns to export</param>
        /// <param name="maxRows">specifies the maximum grid cell rows to export</param>
        void _export(string formatExt, string outputFileName, ExportParameters exportParameters, int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            // When no export provider is found, this throws. The first provider is the default.
            // With a null format, as passed by Export, the save dialog lets the user pick among
            // the providers.
            if (!HaveSomethingToPrint)
                return;

            if (!ReflectedPreviewLoaded())
                return;
            List<object> exportProviders = ReflectedPreview.GetExportProviders(formatExt);
            if (exportProviders == null || exportProviders.Count == 0)
                throw new Exception(C1Localizer.GetString("Could not create an export provider"));
            object theProvider = exportProviders[0]; ;
            // The save file dialog is shown only when the options dialog is off and either the
            // file name or the format is missing. When the options dialog is on, it is expected to
            // collect the file name itself.
            bool select = !_showOptionsDialog && (outputFileName == null || outputFileName.Length == 0 || formatExt == null);
            // Cancelling the save dialog ends the export quietly. The provider picked through the
            // filter index replaces the default one.
            if (select && !SelectExportFile(_grid.FindForm(), exportProviders, ref outputFileName, ref theProvider))
                return;

            object exporter = CreateExporter(theProvider, exportParameters);

            ActionFlags action = PrintInfo.ActionFlags.Export;

            // The options dialog may change the file name. The changed name is used only for this
            // export and does not replace outputFileName.
            string tempOutputFileName = outputFileName;
            if (_showOptionsDialog)
            {
                action = doShowOptionsDialog(ref exporter, PrintInfo.ActionFlags.Export, ref tempOutputFileName);
                if (action != PrintInfo.ActionFlags.Export)
                    return;
            }
            _exportToExporter(exporter, tempOutputFileName, maxCols, maxRows);
        }

        /// <summary>
        /// Shows a file save dialog to select a file and export to a selected a format.
        /// </summary>
        /// <param name="maxCols">specifies the maximum grid cell columns to export</param>
        /// <param name="maxRows">specifies the maximum grid cell rows to export</param>
        void _export(string formatExt, string outputFileName, int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            _export(formatExt, outputFileName, null, maxCols, maxRows);
        }

        /// <summary>
        /// Exports the C1List with the given exporter.
        /// </summary>
        /// <param name="exporter">The exporter</param>
        /// <param name="filename">output filename</param>
        /// <param name="maxCols">specifies the maximum grid cell columns to export</param>
        /// <param name="maxRows">specifies the maximum grid cell rows to export</param>
        void _exportToExporter(object exporter, string filename, int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            if (ReflectedPreviewLoaded())
            {
                // Document is read by reflection, so any exporter type must have a public Document
                // property. A missing property causes a NullReferenceException. The document is
                // rendered only when none is attached yet, so a document set earlier by the
                // options dialog is used again.
                object doc = exporter.GetType().GetProperty("Document").GetValue(exporter, null);
                if (doc == null)
                {
                    C1.FenleVelClient.C1PrintDocument printdoc = this.RenderSourceTree(maxCols, maxRows);
                    if (printdoc != null)
                        _reflectedPreview.SetExporterDocFromClient(exporter, printdoc);
                }
                // Read again after the assignment, because rendering can return null on cancel. In
                // that case nothing is exported.
                doc = exporter.GetType().GetProperty("Document").GetValue(exporter, null);
                if (doc != null)
                {
                    this._reflectedPreview.Export(exporter, filename);
                }
                DisposeProgressDlg();
            }
        }

        #endregion

        #region Internal helpers
        /// <summary>
        /// Passed to the options dialog as a SetExportDocument callback, so the dialog can attach a
        /// freshly rendered document to its exporter, for example for a preview.
        /// </summary>
        void _setExportDocument(object exporter)
        {
            if (ReflectedPreviewLoaded())
            {
                _reflectedPreview.SetExporterDocFromClient(exporter, RenderSourceTree());
                DisposeProgressDlg();
            }
        }
        internal delegate void SetExportDocument(object exporter);

        [System.Flags]
        public enum ActionFlags
        {
            /// <summary>
            /// Perform no action
            /// </summary>
            None = 0,
            /// <summary>
            /// Perform printing action
            /// </summary>
            Print = 1,
            /// <summary>
            /// Perform preview action
            /// </summary>
            Preview = 2,
            /// <summary>
            /// Perform export action
            /// </summary>
            Export = 4,
            /// <summary>
            /// All actions
            /// </summary>
            MaskAll = ~None
        }

        /// <summary>
        /// Specifies how empty space left on a printed page is handled.
        /// </summary>
        public enum FillEmptyEnum
        {
            /// <summary>
            /// Extend all columns
            /// </summary>
            ExtendAll = 0,
            /// <summary>
            /// Leave the space empty
            /// </summary>
            None = 1,
            /// <summary>
            /// Extend the last column
            /// </summary>
            ExtendLast = 2,
        }

        /// <summary>
        /// Specifies how grid lines are rendered.
        /// </summary>
        public enum GridLinesEnum
        {
            /// <summary>
            /// Always render grid lines
            /// </summary>
            Always = 0,
            /// <summary>
            /// Render no grid lines
            /// </summary>
            None = 1,
        }

        /// <summary>
        /// Specifies how the grid is broken into horizontal pages.
        /// </summary>
        public enum PageBreaksEnum
        {
            /// <summary>
            /// Fit into the available area
            /// </summary>
            FitIntoArea = 0,
            /// <summary>
            /// Clip in the available area
            /// </summary>
            ClipInArea = 1,
            /// <summary>
            /// Break on splits
            /// </summary>
            OnSplit = 2,
            /// <summary>
            /// Break on columns
            /// </summary>
            OnColumn = 3,
        }

        /// <summary>
        /// Specifies how row height of the printed grid is determined.
        /// </summary>
        public enum RowHeightEnum
        {
            /// <summary>
            /// Stretch to fit the contents
            /// </summary>
            StretchToFit = 0,
            /// <summary>
            /// Same height as in the grid
            /// </summary>
            LikeGrid = 1,
            /// <summary>
            /// Stretch up to the maximum row height
            /// </summary>
            StretchToMax = 2,
        }

        /// <summary>
        /// Specifies how word wrap in grid cells is determined.
        /// </summary>
        public enum WrapTextEnum
        {
            /// <summary>
            /// Wrap text
            /// </summary>
            Wrap = 0,
            /// <summary>
            /// Do not wrap text
            /// </summary>
            NoWrap = 1,
            /// <summary>
            /// Wrap as the column does
            /// </summary>
            LikeColumn = 2,
        }

        /// <summary>
        /// Builds the options form named by PrintOptionsFormClassName, loads it with the current
        /// settings and copies them back only when the user confirms with OK. Cancel, a closed
        /// dialog or an exception thrown while it is shown all return ActionFlags.None, and then no
        /// setting is changed.
        /// </summary>
        private ActionFlags doShowOptionsDialog(ref object exporter, PrintInfo.ActionFlags actionMask, ref string outputfn)
        {
            // The name must include the namespace. A type that cannot be found, or one that does
            // not derive from PrintOptionsForm, throws ArgumentException before any form is
            // created.
            System.Type t = FindTypeByName.Find(PrintOptionsFormClassName);
            if (t == null)
                throw new ArgumentException(string.Format(C1Localizer.GetString("Could not find type '{0}'. Make sure type name includes namespace."), PrintOptionsFormClassName));
            if (!typeof(PrintOptionsForm).IsAssignableFrom(t))
                throw new ArgumentException(string.Format(C1Localizer.GetString("Print options form type must inherit from '{0}'."), typeof(PrintOptionsForm).FullName));
            PrintOptionsForm dlg = System.Activator.CreateInstance(t) as PrintOptionsForm;

            if (dlg == null)
                throw new ArgumentException(string.Format(C1Localizer.GetString("Could not create print options form of type '{0}'."), t.FullName));

            dlg.Exporter = exporter;
            dlg.SetExportDocument = new SetExportDocument(_setExportDocument);
            dlg.OutputFileName = outputfn;
            // The requested action is preset as the dialog's action. The caller then compares
            // the returned action with the one it asked for, so a dialog that leaves this value
            // alone carries on with the requested action.
            dlg.Action = actionMask;
            dlg.ActionMask = actionMask;

            dlg.RowHeight = VarRowHeight;
            dlg.PageBreaks = PageBreak;
            dlg.FillEmpty = FillAreaWidth;
            dlg.WrapText = WrapText;
            dlg.m_chkColFooter.Checked = _repeatColumnFooters;
            dlg.m_chkColHeader.Checked = _repeatColumnHeaders;
            dlg.m_chkUseGridColors.Checked = _useGridColors;
            dlg.m_chkGridHeader.Checked = _repeatGridHeader;
            dlg.m_chkSplitHeader.Checked = _repeatSplitHeaders;
            dlg.m_chkPrintHorzSplits.Checked = _printHorizontalSplits;
            dlg.m_chkShowProgress.Checked = _showProgressForm;
            dlg.m_chkOneFormPerPage.Checked = _oneFormPerPage;

            // The combo box indexes are set from the enum values cast to int. This relies on the
            // item order matching the enum values, which run from 0 with no gaps (FitIntoArea=0 …
            // OnColumn=3, ExtendAll=0 … ExtendLast=2, Wrap=0 … LikeColumn=2).
            dlg.m_cmbHorzPageBreak.SelectedIndex = (int)_pageBreaks;
            dlg.m_cmbStretchToWidth.SelectedIndex = (int)_fillWidth;
            dlg.m_cmbWrapText.SelectedIndex = (int)_wrapText;
            dlg.m_txtFooter.Text = _pageFooter;
            dlg.m_txtHeader.Text = _pageHeader;
            dlg.m_numFooterHeight.Value = (decimal)_pageFooterHeight;
            dlg.m_numHeaderHeight.Value = (decimal)_pageHeaderHeight;
            // The range is set before Value, because NumericUpDown throws
            // ArgumentOutOfRangeException when Value lies outside Minimum..Maximum. The allowed
            // range for the maximum row height is 0 to 64000 hundredths of an inch.
            dlg.m_numMaxRowHeight.Maximum = 64000;
            dlg.m_numMaxRowHeight.Minimum = 0;
            dlg.m_numMaxRowHeight.Value = (decimal)_maxRowHeight;
            // This snapshot is taken before the dialog can change anything. It is compared
            // afterwards to decide whether a document already attached to the exporter is now out
            // of date.
            PrintInfo clone = new PrintInfo(this);
            DialogResult res = DialogResult.Cancel;
            try
            {
                res = dlg.ShowDialog();
            }
            catch // Handle exceptions for simple print/export dialog, dialog shouldn't popup error message.
            {
                res = DialogResult.Abort;
            }
            if (res != DialogResult.OK)
            {
                dlg.Dispose();
                return ActionFlags.None;
            }
            exporter = dlg.Exporter;

            outputfn = dlg.OutputFileName;

            _repeatColumnFooters = dlg.m_chkColFooter.Checked;
            _repeatColumnHeaders = dlg.m_chkColHeader.Checked;
            _useGridColors = dlg.m_chkUseGridColors.Checked;
            _showProgressForm = dlg.m_chkShowProgress.Checked;
            _repeatGridHeader = dlg.m_chkGridHeader.Checked;
            _repeatSplitHeaders = dlg.m_chkSplitHeader.Checked;
            _printHorizontalSplits = dlg.m_chkPrintHorzSplits.Checked;
            _oneFormPerPage = dlg.m_chkOneFormPerPage.Checked;
            _pageFooter = dlg.m_txtFooter.Text;
            _pageHeader = dlg.m_txtHeader.Text;
            // The NumericUpDown decimals are truncated to int. The header and footer heights are
            // in hundredths of an inch, the same unit as the properties.
            _pageFooterHeight = (int)dlg.m_numFooterHeight.Value;
            _pageHeaderHeight = (int)dlg.m_numHeaderHeight.Value;
            _maxRowHeight = (int)dlg.m_numMaxRowHeight.Value;

            // These four go through their properties, while the fields above are written directly.
            // The properties here are plain field wrappers, so both ways have the same effect.
            this.WrapText = dlg.WrapText;
            this.FillAreaWidth = dlg.FillEmpty;
            this.PageBreak = dlg.PageBreaks;
            this.VarRowHeight = dlg.RowHeight;
            ActionFlags action = dlg.Action;

            dlg.Dispose();
            // When an option changed, the exporter's document is cleared with null.
            // _exportToExporter then finds Document null and renders again with the new settings
            // instead of exporting a stale document.
            if (exporter != null && UserOptionsChanged(clone) && ReflectedPreviewLoaded())
                _reflectedPreview.SetExporterDocFromClient(exporter, null);

            return action;
        }

        /// <summary>
        /// Compares every option that affects rendering. The dialog class names, the progress
        /// caption and the progress form flag are not compared, because they do not change the
        /// rendered output.
        /// </summary>
        private bool UserOptionsChanged(PrintInfo other)
        {
            if (_pageHeaderHeight != other._pageHeaderHeight ||
                _pageHeader != other._pageHeader ||
                _pageFooter != other._pageFooter ||
                _pageFooterHeight != other._pageFooterHeight ||
                _repeatColumnFooters != other._repeatColumnFooters ||
                _repeatGridHeader != other._repeatGridHeader ||
                _repeatSplitHeaders != other._repeatSplitHeaders ||
                _repeatColumnHeaders != other._repeatColumnHeaders ||
                _useGridColors != other._useGridColors ||
                _useOwnerDrawPageHeader != other._useOwnerDrawPageHeader ||
                _useOwnerDrawPageFooter != other._useOwnerDrawPageFooter ||
                _fillWidth != other._fillWidth ||
                _pageBreaks != other._pageBreaks ||
                _wrapText != other._wrapText ||
                _varRowHeight != other._varRowHeight ||
                _gridLines != other._gridLines ||
                _maxRowHeight != other._maxRowHeight ||
                _showSelection != other._showSelection ||
                _printEmptyGrid != other._printEmptyGrid ||
                _printHorizontalSplits != other._printHorizontalSplits ||
                _oneFormPerPage != other._oneFormPerPage)
                return true;
            return false;
        }

        #region exporting helpers

        internal static bool SelectExportFile(Form parent, List<object> availableProviders, ref string name, ref object ep)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = name;
            dlg.Title = C1Localizer.GetString("Export To...");
            dlg.Filter = ReflectedPreview.ExportFilter(availableProviders);
            for (int i = 0; i < availableProviders.Count; i++)
            {
                if (availableProviders[i] == ep)
                {
                    // FilterIndex counts from 1, so the provider at index i matches filter i + 1.
                    // This assumes ExportFilter writes one filter entry per provider, in list
                    // order.
                    dlg.FilterIndex = i + 1;
                    break;
                }
            }
            if (dlg.ShowDialog(parent) == DialogResult.OK)
            {
                // The user may pick another format in the dialog, so the provider is taken again
                // from the chosen filter.
                ep = availableProviders[dlg.FilterIndex - 1];
                name = dlg.FileName;
                return true;
            }
            return false;
        }

        internal static List<object> GetExportProviders(string formatExt)
        {
            // Unlike the instance check, this static helper returns an empty list when the library
            // cannot be loaded, so it never gives null.
            if (!ReflectedPreview.Loaded)
                ReflectedPreview.Load();
            if (ReflectedPreview.Loaded)
            {
                if (formatExt != null && formatExt.Length > 0)
                    return ReflectedPreview.GetExportProviders(formatExt);
                else
                    return ReflectedPreview.GetExportProviders();
            }
            else
            {
                return new List<object>();
            }
        }

        /// <summary>
        /// NewExporter is called by reflection on the provider. The Excel-only properties are set
        /// only when each one exists on the exporter and PagePerSheet was requested. Any failure
        /// while setting them is ignored, and the exporter then keeps its default paging.
        /// </summary>
        internal static object CreateExporter(object exportProvider, ExportParameters exportParameters)
        {
            object exporter = exportProvider.GetType().GetMethod("NewExporter").Invoke(exportProvider, null);
            if (exporter != null && exportParameters != null)
            {
                if (exportParameters.PagePerSheet)
                {
                    try
                    {
                        PropertyInfo pi = exporter.GetType().GetProperty("PagePerSheet");
                        if (pi != null)
                            pi.SetValue(exporter, exportParameters.PagePerSheet, null);
                        // A page per sheet needs paginated output, so Paginated is turned on
                        // together with PagePerSheet.
                        pi = exporter.GetType().GetProperty("Paginated");
                        if (pi != null)
                            pi.SetValue(exporter, true, null);
                        pi = exporter.GetType().GetProperty("ParseEmfPlus");
                        if (pi != null)
                            pi.SetValue(exporter, false, null);
                    }
                    catch
                    {
                    }
                }
            }
            return exporter;
        }

        internal static object CreateExporter(object exportProvider)
        {
            return CreateExporter(exportProvider, null);
        }

        #endregion

        /// <summary>
        /// Allow printing requests only if we actually have a source view and some data.
        /// </summary>
        bool HaveSomethingToPrint
        {
            // Printing needs a current view, and either at least one row or PrintEmptyGrid set to
            // true. When this is false, Print, PrintPreview and export return at once, and
            // SaveAsC1d returns false.
            get
            {
                return _grid.m_views.CurrentView != null &&
                    (_grid.getMaxRows() > 0 || _printEmptyGrid);
            }
        }

        private void OnParentFormActivate(object sender, EventArgs e)
        {
            if (_progressDlg != null)
                _progressDlg.Activate();
        }

        /// <summary>
        /// Builds the print document from the grid's current view. maxCols and maxRows cap the
        /// exported cell columns and rows, for example 255 and 65536 for Excel. Returns null when
        /// the user cancels from the progress window.
        /// </summary>
        private C1.FenleVelClient.C1PrintDocument RenderSourceTree(int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            C1PrintTrueDBGridNew snapshotter = new C1PrintTrueDBGridNew(_grid);
            snapshotter.Initialize();
            C1.FenleVelClient.C1PrintDocument result = null;
            Form parentForm = null;
            try
            {
                // The progress window is created here, but it is not closed here. Every caller
                // must call DisposeProgressDlg afterwards, or the window stays open.
                if (ShowProgressForm)
                {
                    _progressDlg = new C1PrintProgress();
                    if (ProgressCaption.Length > 0)
                        _progressDlg.TxtTitle = ProgressCaption;
                    _progressDlg.Show();
                    // Lets the new window paint before the long PrintTreeBuild call blocks the UI
                    // thread.
                    Application.DoEvents();
                    parentForm = _grid.FindForm();
                    // While rendering, activating the parent form brings the progress window back
                    // to the front. The handler is removed in finally, so a failure or a cancel
                    // does not leave it attached.
                    if (parentForm != null)
                        parentForm.Activated += new EventHandler(OnParentFormActivate);
                }
                result = snapshotter.PrintTreeBuild(_progressDlg, maxCols, maxRows);
                // The cancel button is disabled once the tree is built, because cancelling only
                // works during the build, through PrintCancelException.
                if (_progressDlg != null && _progressDlg.CancelButton is Button)
                    ((Button)_progressDlg.CancelButton).Enabled = false;
            }
            catch (PrintCancelException)
            {
                return null;
            }
            finally
            {
                if (_progressDlg != null && parentForm != null)
                    parentForm.Activated -= new EventHandler(OnParentFormActivate);
            }
            return result;
        }

        /// <summary>
        /// Loads the preview library once for the whole process and creates this instance's wrapper
        /// on first use. It returns false when the library could not be loaded, and every print,
        /// preview and export path then does nothing without an error.
        /// </summary>
        private bool ReflectedPreviewLoaded()
        {
            if (!ReflectedPreview.Loaded)
                ReflectedPreview.Load();
            if (_reflectedPreview == null)
                _reflectedPreview = new ReflectedPreview(this);
            if (_reflectedPreview != null && ReflectedPreview.Loaded)
                return true;
            return false;
        }

        #endregion

        #endregion
    }
}
