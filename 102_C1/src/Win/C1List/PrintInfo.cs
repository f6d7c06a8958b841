/*
 * Holds the print and export settings of a C1List grid and runs printing, preview, export and C1d
 * saving with them. Most entry points first check that the grid has a current view and rows, or
 * that empty grids may print. They may then run a print options form that copies these settings in
 * and writes them back on OK. The grid is then rendered into a print document by RenderSourceTree,
 * and a lazily created ReflectedPreview prints, previews or exports that document. When the
 * preview library cannot be loaded, these operations return without doing anything. The progress
 * dialog that rendering may open is shared state, closed by the operation that caused it.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Printing;
using System.Collections.Generic;
using C1.Win.C1List.Util.Win;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.C1List
{
    /// <summary>
    /// Holds parameters for printing or exporting. 
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Localizable(true)]
    public class PrintInfo
    {
        /// <summary>
        /// Upper bounds on rows and columns that the xls exports pass down to RenderSourceTree, in
        /// place of the int.MaxValue defaults used by every other format.
        /// </summary>
        const int XlsMaxRows = 65536;
        const int XlsMaxColumns = 255;

        /// <summary>
        /// Initial values match the DefaultValue attributes on the matching properties, so a
        /// designer treats a fresh instance as unchanged; the enum fields start at 0, which is each
        /// enum's default member.
        /// </summary>
        private int _pageHeaderHeight = 30;
        /// <summary>
        /// Internal so grid code can reach it directly; it is created by createStyles and can be
        /// re-bound to another grid by Attach.
        /// </summary>
        internal Style _pageHeaderStyle;
        private string _pageHeader = "";
        private string _pageFooter = "";
        private int _pageFooterHeight = 30;
        internal Style _pageFooterStyle;
        private bool _repeatColumnFooters;
        private bool _repeatGridHeader;
        private bool _repeatSplitHeaders;
        private bool _repeatColumnHeaders = true;
        private bool _useGridColors = true;
        private bool _useOwnerDrawPageHeader;
        private bool _useOwnerDrawPageFooter;
        private FillEmptyEnum _fillWidth;
        private PageBreaksEnum _pageBreaks;
        PageSettings _pageSettings;
        private WrapTextEnum _wrapText;
        private RowHeightEnum _varRowHeight;
        private GridLinesEnum _gridLines;
        private int _maxRowHeight = 30;
        private bool _showOptionsDialog = false;
        private bool _showProgressForm = true;
        private bool _showSelection = true;
        private bool _printEmptyGrid = false;
        /// <summary>
        /// The grid being printed; createStyles, HaveSomethingToPrint and RenderSourceTree all read
        /// from it, so it must be set before any of them run.
        /// </summary>
        internal C1List _grid;
        /// <summary>
        /// Created by RenderSourceTree only when ShowProgressForm is true, and otherwise null. It
        /// stays open after rendering so SetProgressText can keep updating it. DisposeProgressDlg
        /// closes it and resets this field to null.
        /// </summary>
        private C1PrintProgress _progressDlg = null;
        private string _progressCaption = string.Empty;
        /// <summary>
        /// An empty value stands for the default: the class-name properties then return a built-in
        /// form type's full name instead.
        /// </summary>
        private string _previewFormClassName = string.Empty;
        private string _printOptionsFormClassName = string.Empty;
        private bool _printHorizontalSplits = false;
        private bool _oneFormPerPage = true;

        /// <summary>
        /// Created on first use by ReflectedPreviewLoaded and reused for every later preview, print
        /// or export made through this instance.
        /// </summary>
        private ReflectedPreview _reflectedPreview;
        private bool _rowCanSplit;

        /// <summary>
        /// createStyles calls AddStyle on the grid straight away, so grid must not be null. The
        /// preview form name starts as the default type's name, which the PreviewFormClassName
        /// getter treats as not customised.
        /// </summary>
        internal PrintInfo(C1List grid)
        {
            _grid = grid;
            createStyles();
            _pageSettings = new PageSettings();
            _previewFormClassName = PrintForm.GetDefaultPreviewFormType().FullName;
        }
        /// <summary>
        /// Snapshot constructor used by doShowOptionsDialog before the form can change anything, so
        /// UserOptionsChanged can compare afterwards. The grid, progress dialog and
        /// ReflectedPreview fields are assigned by reference, so the copy shares those objects with
        /// the source.
        /// </summary>
        private PrintInfo(PrintInfo other)
        {
            _pageHeaderHeight = other._pageHeaderHeight;
            _pageHeader = other._pageHeader;
            _pageFooter = other._pageFooter;
            _pageFooterHeight = other._pageFooterHeight;
            _repeatColumnFooters = other._repeatColumnFooters;
            _repeatGridHeader = other._repeatGridHeader;
            _repeatSplitHeaders = other._repeatSplitHeaders;
            _repeatColumnHeaders = other._repeatColumnHeaders;
            _useGridColors = other._useGridColors;
            _useOwnerDrawPageHeader = other._useOwnerDrawPageHeader;
            _useOwnerDrawPageFooter = other._useOwnerDrawPageFooter;
            _fillWidth = other._fillWidth;
            _pageBreaks = other._pageBreaks;
            _wrapText = other._wrapText;
            _varRowHeight = other._varRowHeight;
            _gridLines = other._gridLines;
            _maxRowHeight = other._maxRowHeight;
            _showOptionsDialog = other._showOptionsDialog;
            _showProgressForm = other._showProgressForm;
            _showSelection = other._showSelection;
            _printEmptyGrid = other._printEmptyGrid;
            _grid = other._grid;
            _progressDlg = other._progressDlg;
            _printHorizontalSplits = other._printHorizontalSplits;
            _progressCaption = other._progressCaption;
            _previewFormClassName = other._previewFormClassName;
            _printOptionsFormClassName = other._printOptionsFormClassName;
            _reflectedPreview = other._reflectedPreview;
            _oneFormPerPage = other._oneFormPerPage;
        }

        /// <summary>
        /// Adds two styles to the grid through AddStyle(null) and wraps each result, together with
        /// the grid, as the page header and page footer style. A second call replaces both fields
        /// with new styles.
        /// </summary>
        internal void createStyles()
        {
            _pageHeaderStyle = new Style(_grid.AddStyle(null), _grid);
            _pageFooterStyle = new Style(_grid.AddStyle(null), _grid);
        }

        /// <summary>
        /// Re-binds both page styles to the grid passed in, which may differ from _grid. The header
        /// style's name decides for both of them: when it is empty, neither style is attached.
        /// </summary>
        internal void Attach(C1List grid)
        {
            if (_pageHeaderStyle.m_name.Length > 0)
            {
                _pageHeaderStyle.Attach(grid);
                _pageFooterStyle.Attach(grid);
            }
        }
        #region Export methods
        /// <summary>
        /// A null format makes the provider lookup return every provider. With the options dialog
        /// off, the save dialog is then shown even when a file name is given, so the user can still
        /// choose the format.
        /// </summary>
        internal void Export(string outputFileName)
        {
            _export(null, outputFileName);
        }
        /// <summary>
        /// Each format-specific variant passes the extension used to find its single provider; HTML
        /// uses "htm", the same form ExportTo(string) normalises to.
        /// </summary>
        internal void ExportToHtml(string outputFileName)
        {
            _export("htm", outputFileName);
        }
        internal void ExportToPdf(string outputFileName)
        {
            _export("pdf", outputFileName);
        }
        internal void ExportToRtf(string outputFileName)
        {
            _export("rtf", outputFileName);
        }
        internal void ExportToExcel(string outputFileName)
        {
            // Caps the rendered document at XlsMaxColumns columns and XlsMaxRows rows.
            _export("xls", outputFileName, XlsMaxColumns, XlsMaxRows);
        }
        /// <summary>
        /// With onePagePerSheet true, CreateExporter also switches the exporter to paginated,
        /// one-page-per-sheet output; false leaves the exporter's own settings alone.
        /// </summary>
        internal void ExportToExcel(string outputFileName, bool onePagePerSheet)
        {
            _export("xls", outputFileName, 
                new ExportParameters(onePagePerSheet), XlsMaxColumns, XlsMaxRows);
        }
        #endregion

        /// <summary>
        /// Pumps pending window messages after the text change so the dialog repaints during long
        /// rendering. An empty string also hides the dialog without disposing it. With no dialog
        /// open, the call does nothing.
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
        /// Clearing the field makes a second call, or a call with no dialog open, do nothing.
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
        /// <summary>
        /// Carries extra options into CreateExporter. Only PagePerSheet is read there, and only a
        /// true value changes the exporter.
        /// </summary>
        internal class ExportParameters
        {
            private bool _pagePerSheet = false;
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
        /// doShowOptionsDialog passes one of these flags as the form's mask and returns the action
        /// the form holds on OK. None means the form was cancelled or failed to show. MaskAll sets
        /// every bit.
        /// </summary>
        [Flags]
        public enum ActionFlags
        {
            None = 0,
            Print = 1,
            Preview = 2,
            Export = 4,
            MaskAll = -1
        }

        /// <summary>
        /// Values are cast straight to a combo box index in doShowOptionsDialog, so their order
        /// must match that list's entries.
        /// </summary>
        public enum FillEmptyEnum
        {
            ExtendAll = 0,
            None = 1,
            ExtendLast = 2
        }

        public enum GridLinesEnum
        {
            Always = 0,
            None = 1
        }

        /// <summary>
        /// Used as a combo box index in the options form, e.g. OnSplit (2) selects the third entry,
        /// so the order must match the form's list.
        /// </summary>
        public enum PageBreaksEnum
        {
            FitIntoArea = 0,
            ClipInArea = 1,
            OnSplit = 2,
            OnColumn = 3
        }

        public enum RowHeightEnum
        {
            StretchToFit = 0,
            LikeGrid = 1,
            StretchToMax = 2
        }

        /// <summary>
        /// Also cast to a combo box index in doShowOptionsDialog; keep the order in step with the
        /// form's list.
        /// </summary>
        public enum WrapTextEnum
        {
            Wrap = 0,
            NoWrap = 1,
            LikeColumn = 2
        }

        /// <summary>
        /// Callback the options form can call to have the exporter's document built;
        /// doShowOptionsDialog binds it to _setExportDocument.
        /// </summary>
        internal delegate void SetExportDocument(object exporter);

        /// <summary>
        /// Shows the options form whatever ShowOptionsDialog is set to. It exports only when the
        /// form ends with an action other than None and has supplied an exporter; otherwise nothing
        /// happens.
        /// </summary>
        internal void ExportTo()
        {
            object ep = null;
            string filename = string.Empty;
            ActionFlags res = doShowOptionsDialog(ref ep, ActionFlags.Export, ref filename);
            if (res == ActionFlags.None || ep == null)
                return;
            _exportToExporter(ep, filename);
        }
        /// <summary>
        /// Picks the format from the file name's extension, lower-cased and without its dot. For
        /// example, "Report.HTML" gives ".HTML", then ".html", then "html", and finally "htm". A
        /// name without an extension exports nothing.
        /// </summary>
        internal void ExportTo(string outputFileName)
        {
            string ext = Path.GetExtension(outputFileName);
            if (ext == null || ext.Length == 0)
                return;
            ext = ext.ToLower();
            if (ext[0] == '.')
                ext = ext.Remove(0, 1);
            if (ext == "html")
                ext = "htm";
            _export(ext, outputFileName);
        }
        /// <summary>
        /// Shows a save dialog whose filter lists the providers in list order and preselects ep's
        /// entry when it is found. FilterIndex is 1-based, so list entry i is index i + 1 and the
        /// chosen index maps back by subtracting 1. Cancel returns false and leaves name and ep
        /// unchanged.
        /// </summary>
        internal static bool SelectExportFile(Form parent, List<object> availableProviders, ref string name, ref object ep)
        {
            SaveFileDialog dlgSaveFile = new SaveFileDialog();
            dlgSaveFile.FileName = name;
            dlgSaveFile.Title = C1Localizer.GetString("Export To...");
            dlgSaveFile.Filter = ReflectedPreview.ExportFilter(availableProviders);
            for (int i = 0; i < availableProviders.Count; i++)
                if (availableProviders[i] == ep)
                {
                    dlgSaveFile.FilterIndex = i + 1;
                    break;
                }

            if (dlgSaveFile.ShowDialog(parent) != DialogResult.OK)
                return false;

            ep = availableProviders[dlgSaveFile.FilterIndex - 1];
            name = dlgSaveFile.FileName;
            return true;
        }
        /// <summary>
        /// Loads the preview library if needed. A null or empty extension returns all providers; a
        /// library that still is not loaded yields an empty list rather than null.
        /// </summary>
        internal static List<object> GetExportProviders(string formatExt)
        {
            if (!ReflectedPreview.Loaded)
                ReflectedPreview.Load();
            if (ReflectedPreview.Loaded)
            {
                if (formatExt != null && formatExt.Length > 0)
                    return ReflectedPreview.GetExportProviders(formatExt);
                else
                    return ReflectedPreview.GetExportProviders();
            }
            return new List<object>();
        }
        /// <summary>
        /// Calls the provider's NewExporter method through reflection. When PagePerSheet is
        /// requested, it also sets the exporter's PagePerSheet to true, Paginated to true and
        /// ParseEmfPlus to false, each only if the exporter has that property. Any exception while
        /// setting them is swallowed, and the exporter is still returned.
        /// </summary>
        internal static object CreateExporter(object exportProvider, ExportParameters exportParameters)
        {
            Type type = exportProvider.GetType();
            object exporter =
                type.GetMethod("NewExporter").Invoke(exportProvider, null);
            if(exporter != null && exportParameters != null &&
                exportParameters.PagePerSheet)
            {
                try
                {
                    PropertyInfo pi = exporter.GetType().GetProperty("PagePerSheet");
                    if(pi != null)
                        pi.SetValue(exporter, exportParameters.PagePerSheet, null);
                    pi = exporter.GetType().GetProperty("Paginated");
                    if (pi != null)
                        pi.SetValue(exporter, true, null);
                    pi = exporter.GetType().GetProperty("ParseEmfPlus");
                    if (pi != null)
                        pi.SetValue(exporter, false, null);
                }
                catch { }
            }
            return exporter;
        }

        internal static object CreateExporter(object exportProvider)
        {
            return CreateExporter(exportProvider, null);
        }

        /// <summary>
        /// An empty string keeps a property grid from showing any summary text next to this
        /// expandable object.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// True when any setting the options form can change differs from the snapshot.
        /// doShowOptionsDialog uses this to decide whether an exporter's existing document must be
        /// thrown away and rendered again.
        /// </summary>
        private bool UserOptionsChanged(PrintInfo other)
        {
            return _pageHeaderHeight != other._pageHeaderHeight ||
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
                _oneFormPerPage != other._oneFormPerPage;
        }
        /// <summary>
        /// Target of the SetExportDocument callback: it renders the grid, gives the result to the
        /// exporter and closes the progress dialog. A cancelled render passes a null document. When
        /// the library cannot be loaded, nothing is rendered.
        /// </summary>
        private void _setExportDocument(
            object exporter)
        {
            if (! ReflectedPreviewLoaded())
                return;
            _reflectedPreview.SetExporterDocFromClient(exporter, RenderSourceTree());
            DisposeProgressDlg();
        }
        /// <summary>
        /// Creates the form named by PrintOptionsFormClassName and throws ArgumentException if that
        /// type cannot be found, does not derive from PrintOptionsForm, or cannot be created. It
        /// copies these settings into the form, and on OK copies the form's values back and returns
        /// its Action. Any other result, including an exception while showing, returns None and
        /// leaves every setting as it was.
        /// </summary>
        private ActionFlags doShowOptionsDialog(ref object exporter, ActionFlags actionMask, ref string outputfn)
        {
            Type optionForm = FindTypeByName.Find(PrintOptionsFormClassName);
            if (optionForm == null)
            {
                throw new ArgumentException(string.Format(C1Localizer.GetString("Could not find type '{0}'. Make sure type name includes namespace."), PrintOptionsFormClassName));
            }
            else if (!(typeof(PrintOptionsForm).IsAssignableFrom(optionForm)))
            {
                throw new ArgumentException(string.Format(C1Localizer.GetString("Print options form type must inherit from '{0}'."), typeof(PrintOptionsForm).FullName));
            }
            PrintOptionsForm dlg = Activator.CreateInstance(optionForm) as PrintOptionsForm;
            if (dlg == null)
            {
                throw new ArgumentException(string.Format(C1Localizer.GetString("Could not create print options form of type '{0}'."), optionForm.FullName));
            }
            // exporter and outputfn are in-out: the form may replace either one, and they are read
            // back only after OK.
            dlg.Exporter = exporter;
            dlg.SetExportDocument = new SetExportDocument(_setExportDocument);
            dlg.OutputFileName = outputfn;
            // Preset action; what reaches the caller is whatever Action holds when the form closes
            // with OK.
            dlg.Action = ActionFlags.Print | ActionFlags.Preview;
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
            // The enum values double as list positions, so these combo boxes are set from the same
            // fields as the enum properties above.
            dlg.m_cmbHorzPageBreak.SelectedIndex = (int)_pageBreaks;
            dlg.m_cmbStretchToWidth.SelectedIndex = (int)_fillWidth;
            dlg.m_cmbWrapText.SelectedIndex = (int)_wrapText;
            dlg.m_txtFooter.Text = _pageFooter;
            dlg.m_txtHeader.Text = _pageHeader;
            dlg.m_numFooterHeight.Value = _pageFooterHeight;
            dlg.m_numHeaderHeight.Value = _pageHeaderHeight;
            // The range is set before Value because NumericUpDown rejects a Value outside
            // Minimum..Maximum, so a stored height up to 64000 is accepted.
            dlg.m_numMaxRowHeight.Maximum = 64000;
            dlg.m_numMaxRowHeight.Minimum = 0;
            dlg.m_numMaxRowHeight.Value = _maxRowHeight;

            // Taken before the form runs so the changes it makes can be detected afterwards.
            PrintInfo oldSettings = new PrintInfo(this);

            DialogResult dres = DialogResult.Cancel;
            try
            {
                // A failure while showing the form is treated like a cancel.
                dres = dlg.ShowDialog();
            }
            catch
            {
                dres = DialogResult.Abort;
            }
            // The form is disposed on both paths; on OK, this happens only after all of its values
            // have been read.
            if (dres != DialogResult.OK)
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
            _pageFooterHeight = (int)dlg.m_numFooterHeight.Value;
            _pageHeaderHeight = (int)dlg.m_numHeaderHeight.Value;
            _maxRowHeight = (int)dlg.m_numMaxRowHeight.Value;
            // Enum settings go back through their properties and the rest straight to fields; both
            // store into the same backing fields.
            WrapText = dlg.WrapText;
            FillAreaWidth = dlg.FillEmpty;
            PageBreak = dlg.PageBreaks;
            VarRowHeight = dlg.RowHeight;
            ActionFlags actionFlags = dlg.Action;
            dlg.Dispose();

            // The settings just changed can make an existing document out of date, so null is
            // passed as the exporter's document. _exportToExporter renders again when it finds the
            // exporter's Document null.
            if(exporter != null && UserOptionsChanged(oldSettings) && ReflectedPreviewLoaded())
                _reflectedPreview.SetExporterDocFromClient(exporter, null);
            return actionFlags;
        }

        /// <summary>
        /// Loads the preview library on first need and creates this instance's ReflectedPreview.
        /// Returns true only when the library is loaded. The instance is created even when loading
        /// fails, so a later call only retries the load.
        /// </summary>
        private bool ReflectedPreviewLoaded()
        {
            if (!ReflectedPreview.Loaded)
                ReflectedPreview.Load();
            if (_reflectedPreview == null)
                _reflectedPreview = new ReflectedPreview(this);
            if(_reflectedPreview != null  && ReflectedPreview.Loaded)
                return true;
            return false;
        }

        /// <summary>
        /// Builds a print document for the grid, limited to maxCols columns and maxRows rows. When
        /// ShowProgressForm is true, a progress dialog is shown first and is brought forward each
        /// time the grid's form is activated. A PrintCancelException during the build makes this
        /// return null. The dialog stays open; each caller closes it.
        /// </summary>
        private FenleVelClient.C1PrintDocument RenderSourceTree(
            int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            C1PrintTrueDBGridNew printTree = new C1PrintTrueDBGridNew(_grid);
            printTree.Initialize();
            FenleVelClient.C1PrintDocument doc = null;
            Form parentForm = null;
            try
            {
                if (ShowProgressForm)
                {
                    _progressDlg = new C1PrintProgress();
                    if(ProgressCaption.Length > 0)
                        _progressDlg.TxtTitle = ProgressCaption;
                    _progressDlg.Show();
                    // Lets the dialog paint before the long build starts on this thread.
                    Application.DoEvents();
                    parentForm = _grid.FindForm();
                    if (parentForm != null)
                        parentForm.Activated += OnParentFormActivate;
                }
                doc = printTree.PrintTreeBuild(_progressDlg, maxCols, maxRows);
                // Cancelling is no longer possible once the document exists, so the Cancel button
                // is disabled while the caller prints or exports.
                if (_progressDlg != null)
                {
                    Button cancelBtn = _progressDlg.CancelButton as Button;
                    if (cancelBtn != null)
                        cancelBtn.Enabled = false;
                }
            }
            catch (PrintCancelException)
            {
                return null;
            }
            finally
            {
                // The Activated handler is removed on every exit path, including cancellation, so
                // it does not outlive the operation.
                if (_progressDlg != null && parentForm != null)
                    parentForm.Activated -= OnParentFormActivate;
            }
            return doc;
        }

        private void OnParentFormActivate(object sender, EventArgs e)
        {
            if (_progressDlg != null)
                _progressDlg.Activate();
        }


        /// <summary>
        /// Print, PrintPreview, SaveAsC1d and _export return early when this is false: the grid
        /// needs a current view, plus rows or PrintEmptyGrid set.
        /// </summary>
        private bool HaveSomethingToPrint
        {
            get
            {
                return _grid.m_views.CurrentView != null &&
                    (_grid.getMaxRows() > 0 || _printEmptyGrid);
            }
        }

        /// <summary>
        /// formatExt null means any format and the user picks among the providers; otherwise exactly
        /// one provider must match, or this throws.
        /// The save dialog is shown only when no file name or format was given and the options
        /// dialog is off; with the options dialog on, that dialog picks the file and only the
        /// Export action proceeds.
        /// </summary>
        private void _export(string formatExt, string outputFileName, ExportParameters exportParameters,
            int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            if (!HaveSomethingToPrint)
                return;

            if (!ReflectedPreviewLoaded())
                return;
            List<object> exportProviders = ReflectedPreview.GetExportProviders(formatExt);
            if (exportProviders == null || exportProviders.Count == 0 ||
                (formatExt != null && exportProviders.Count != 1))
                throw new Exception(C1Localizer.GetString("Could not create an export provider"));
            // The first match is only the default choice; the save dialog or the options form may
            // replace it.
            object ep = exportProviders[0];
            // Cancelling the save dialog ends the export without an error.
            if((!_showOptionsDialog) && 
                (outputFileName == null || outputFileName.Length == 0 || formatExt == null) &&
                !SelectExportFile(_grid.FindForm(), exportProviders, ref outputFileName, ref ep))
                    return;

            // The exporter is created before the options form runs so the form can work with it
            // and hand back a replacement.
            object exporter = CreateExporter(ep, exportParameters);
            string fn = outputFileName;
            if (_showOptionsDialog && doShowOptionsDialog(ref exporter, ActionFlags.Export, ref fn) != ActionFlags.Export)
                return;
            _exportToExporter(exporter, fn, maxCols, maxRows);
        }

        /// <summary>
        /// Overload without extra exporter options.
        /// </summary>
        private void _export(string formatExt, string outputFileName,
            int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            _export(formatExt, outputFileName, null, maxCols, maxRows);
        }

        /// <summary>
        /// Renders the grid only when the exporter has no document yet, such as one set through the
        /// options form callback, and then exports only if a document is present. A cancelled
        /// render leaves the exporter empty, so no file is written. The progress dialog is closed
        /// either way.
        /// </summary>
        private void _exportToExporter(object exporter, string filename,
            int maxCols = int.MaxValue, int maxRows = int.MaxValue)
        {
            if (!ReflectedPreviewLoaded())
                return;
            object srcDoc = exporter.GetType().GetProperty("Document").GetValue(exporter, null);
            if(srcDoc == null)
            {
                FenleVelClient.C1PrintDocument doc = RenderSourceTree(maxCols, maxRows);
                if (doc != null)
                    _reflectedPreview.SetExporterDocFromClient(exporter, doc);
            }
            if (exporter.GetType().GetProperty("Document").GetValue(exporter, null) != null)
                _reflectedPreview.Export(exporter, filename);
            DisposeProgressDlg();
        }
        [DefaultValue(false)]
        [C1Description("Indicates whether the grid rows can split between pages.")]
        public bool RowCanSplit
        {
            set { _rowCanSplit = value; }
            get { return _rowCanSplit; }
        }
        [DefaultValue(true)]
        [C1Description("Indicates whether the grid's color scheme is used when printing the grid.")]
        [Localizable(true)]
        public bool UseGridColors   
        {
            set { _useGridColors = value; }
            get { return _useGridColors; }
        }
        [Localizable(true)]
        [DefaultValue(false)]
        [C1Description("Sets or retrieves whether the page header is owner-drawn.")]
        public bool OwnerDrawPageHeader
        {
            set { _useOwnerDrawPageHeader = value; }
            get { return _useOwnerDrawPageHeader; }
        }
        [Localizable(true)]
        [DefaultValue(false)]
        [C1Description("Sets or retrieves whether the page footer is owner-drawn.")]
        public bool OwnerDrawPageFooter
        {
            set { _useOwnerDrawPageFooter = value; }
            get { return _useOwnerDrawPageFooter; }
        }
        [C1Description("Style for printing page header.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PageHeaderStyle
        {
            get { return _pageHeaderStyle; }
            set { _pageHeaderStyle = value; }
        }

        [DefaultValue("")]
        [Localizable(true)]
        [C1Description("Sets or retrieves a string to be printed at the top of each page.")]
        public string PageHeader
        {
            get { return _pageHeader; }
            set { _pageHeader = value; }
        }
        [DefaultValue(30)]
        [Localizable(true)]
        [C1Description("Height of page header in hundreds of an inch.")]
        public int PageHeaderHeight
        {
            get { return _pageHeaderHeight; }
            set { _pageHeaderHeight = value; }
        }

        [C1Description("Style for printing page footer.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Style PageFooterStyle
        {
            get { return _pageFooterStyle; }
            set { _pageFooterStyle = value; }
        }

        [DefaultValue(30)]
        [Localizable(true)]
        [C1Description("Height of page footer in hundredths of an inch.")]
        public int PageFooterHeight
        {
            get { return _pageFooterHeight; }
            set { _pageFooterHeight = value; }
        }

        [DefaultValue("")]
        [Localizable(true)]
        [C1Description("Sets or retrieves a string to be printed at the bottom of each page.")]
        public string PageFooter
        {
            get { return _pageFooter; }
            set { _pageFooter = value; }
        }
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("Determines whether column footers should appear on each page.")]
        public bool RepeatColumnFooters
        {
            get { return _repeatColumnFooters; }
            set { _repeatColumnFooters = value; }
        }

        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("Determines whether the grid caption should appear on each page.")]
        public bool RepeatGridHeader
        {
            get { return _repeatGridHeader; }
            set { _repeatGridHeader = value; }
        }

        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("Determines whether split captions should appear on each page.")]
        public bool RepeatSplitHeaders
        {
            get { return _repeatSplitHeaders; }
            set { _repeatSplitHeaders = value; }
        }
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("Controls the printing of horizontal splits when previewing and printing.")]
        public bool PrintHorizontalSplits
        {
            get { return _printHorizontalSplits; }
            set { _printHorizontalSplits = value; }
        }

        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("Determines whether column headers should appear on each page.")]
        public bool RepeatColumnHeaders
        {
            get { return _repeatColumnHeaders; }
            set { _repeatColumnHeaders = value; }
        }

        [C1Description("Indicates how empty space left on a printed page is handled.")]
        [DefaultValue(FillEmptyEnum.ExtendAll)]
        public FillEmptyEnum FillAreaWidth
        {
            get { return _fillWidth; }
            set { _fillWidth = value; }
        }

        [DefaultValue(PageBreaksEnum.FitIntoArea)]
        [C1Description("Indicates how grid is broken into horizontal pages when it is too wide.")]
        public PageBreaksEnum PageBreak
        {
            get { return _pageBreaks; }
            set { _pageBreaks = value; }
        }

        [DefaultValue(WrapTextEnum.Wrap)]
        [C1Description("Specifies how word wrap in grid cells is determined when the grid is printed.")]
        public WrapTextEnum WrapText
        {
            get { return _wrapText; }
            set { _wrapText = value; }
        }

        [C1Description("Indicates whether to print the grid if it has no data rows.")]
        [DefaultValue(false)]
        public bool PrintEmptyGrid
        {
            get { return _printEmptyGrid; }
            set { _printEmptyGrid = value; }
        }

        [DefaultValue(30)]
        [Localizable(true)]
        [C1Description("Maximum row height in hundredths of an inch.")]
        public int MaxRowHeight
        {
            get { return _maxRowHeight; }
            set { _maxRowHeight = value; }
        }

        [C1Description("Specifies how row height of the printed grid is determined.")]
        [DefaultValue(RowHeightEnum.StretchToFit)]
        public RowHeightEnum VarRowHeight
        {
            get { return _varRowHeight; }
            set { _varRowHeight = value; }
        }

        [C1Description("Specifies how grid lines are rendered.")]
        [DefaultValue(GridLinesEnum.Always)]
        public GridLinesEnum GridLines
        {
            get { return _gridLines; }
            set { _gridLines = value; }
        }
        [DefaultValue(false)]
        [C1Description("Specifies whether the options dialog is displayed when the grid is printed or exported.")]
        [Localizable(true)]
        public bool ShowOptionsDialog
        {
            get { return _showOptionsDialog; }
            set { _showOptionsDialog = value; }
        }

        [Localizable(true)]
        [DefaultValue(true)]
        [C1Description("Specifies whether the progress dialog is displayed when the grid is printed or exported.")]
        public bool ShowProgressForm
        {
            get { return _showProgressForm; }
            set { _showProgressForm = value; }
        }
        [Localizable(true)]
        [C1Description("Determines whether the grid in Form DataView is printed one record per page.")]
        [DefaultValue(true)]
        public bool OneFormPerPage
        {
            get { return _oneFormPerPage; }
            set { _oneFormPerPage = value; }
        }

        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("Controls the visibility of selected cells for previewing and printing the grid.")]
        public bool ShowSelection
        {
            get { return _showSelection; }
            set { _showSelection = value; }
        }

        /// <summary>
        /// Created in the grid constructor; it can be set to null, which
        /// ShouldSerializePageSettings reports as nothing to persist.
        /// </summary>
        [C1Description("Page settings for printing.")]
        public PageSettings PageSettings
        {
            get { return _pageSettings; }
            set { _pageSettings = value; }
        }

        /// <summary>
        /// Determines whether to persist <see cref="PageSettings"/> object.
        /// </summary>
        /// <returns>True if <see cref="PageSettings"/> object has value.</returns>
        public bool ShouldSerializePageSettings()
        {
            return _pageSettings != null;
        }

        [DefaultValue("")]
        [Localizable(true)]
        [C1Description("Specifies the caption of the print progress dialog.")]
        public string ProgressCaption
        {
            get { return _progressCaption; }
            set { _progressCaption = value; }
        }
        [Editor(typeof(C1TrueDBGridPrintOptionsFormDropDownEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Specifies the class name of the form used as the print options dialog.")]
        public string PrintOptionsFormClassName
        {
            // Returns the stored name only when it is non-empty and differs from
            // PrintOptionsForm's full name; otherwise it returns that full name. Readers therefore
            // always get a type name, and the default is never persisted.
            get { return ShouldSerializePrintOptionsFormClassName() ? _printOptionsFormClassName : typeof(PrintOptionsForm).FullName; }
            set { _printOptionsFormClassName = value; }
        }
        protected bool ShouldSerializePrintOptionsFormClassName()
        {
            return
                _printOptionsFormClassName != null &&
                _printOptionsFormClassName.Length > 0 &&
                _printOptionsFormClassName != typeof(PrintOptionsForm).FullName;
        }
        /// <summary>
        /// Clears to empty, which the getter maps back to PrintOptionsForm.
        /// </summary>
        protected void ResetPrintOptionsFormClassName()
        {
            _printOptionsFormClassName = string.Empty;
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(C1TrueDBGridPreviewFormDropDownEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [C1Description("Specifies the class name of the form used as the preview form.")]
        [Browsable(true)]
        public string PreviewFormClassName
        {
            get
            {
                // Same rule as PrintOptionsFormClassName, with the default preview form type in
                // place of PrintOptionsForm.
                return ShouldSerializePreviewFormClassName() ? _previewFormClassName : PrintForm.GetDefaultPreviewFormType().FullName;
            }
            set
            {
                _previewFormClassName = value;
            }
        }
        protected bool ShouldSerializePreviewFormClassName()
        {
            return 
                _previewFormClassName != null && 
                _previewFormClassName.Length > 0 && 
                _previewFormClassName != PrintForm.GetDefaultPreviewFormType().FullName;
        }
        /// <summary>
        /// Clears to empty, which the getter maps back to the default preview form type.
        /// </summary>
        protected void ResetPreviewFormClassName()
        {
            _previewFormClassName = string.Empty;
        }
        /// <summary>
        /// Previews unless the options form is on and returns something other than Preview. For
        /// example, a user choosing Print in that form ends with nothing done here.
        /// </summary>
        public void PrintPreview()
        {
            if (!HaveSomethingToPrint)
                return;
            object ep = null;
            ActionFlags res = ActionFlags.Preview;
            string filename = string.Empty;
            if (_showOptionsDialog)
                res = doShowOptionsDialog(ref ep, ActionFlags.Preview, ref filename);
            if (res == ActionFlags.Preview)
            {
                if (ReflectedPreviewLoaded())
                {
                    FenleVelClient.C1PrintDocument doc = RenderSourceTree();
                    if (doc != null)
                        _reflectedPreview.Preview(doc);
                    DisposeProgressDlg();
                }
            }
        }

        public void Print()
        {
            Print((PrinterSettings)null);
        }
        /// <summary>
        /// Same flow as PrintPreview, ending in a print; it runs only when the options form, if
        /// shown, returns Print.
        /// </summary>
        public void Print(PrinterSettings printerSettings)
        {
            if (!HaveSomethingToPrint)
                return;
            ActionFlags res = ActionFlags.Print;
            object ep = null;
            string filename = string.Empty;
            if (_showOptionsDialog)
                res = doShowOptionsDialog(ref ep, ActionFlags.Print, ref filename);
            if (res != ActionFlags.Print)
                return;
            if (ReflectedPreviewLoaded())
            {
                FenleVelClient.C1PrintDocument doc = RenderSourceTree();
                if (doc != null)
                    _reflectedPreview.Print(doc);
                DisposeProgressDlg();
            }
        }

        /// <summary>
        /// Writes the grid in C1d format with the progress dialog off, then restores
        /// ShowProgressForm and rewinds the stream to 0, even on failure. The stream must support
        /// seeking because Position is set. When there is nothing to print, nothing is written, and
        /// the false result is not passed on.
        /// </summary>
        public void Print(Stream stream)
        {
            bool showProgress = ShowProgressForm;
            ShowProgressForm = false;
            try
            {
                SaveAsC1d(stream);
            }
            finally
            {
                stream.Position = 0;
                ShowProgressForm = showProgress;
            }
        }
        /// <summary>
        /// Returns a MemoryStream positioned at 0. It is empty when there is nothing to print or
        /// the render was cancelled. The caller owns the stream and must dispose it.
        /// </summary>
        public Stream PrintToStream()
        {
            Stream stream = new MemoryStream();
            Print(stream);
            return stream;
        }
        /// <summary>
        /// Returns false when there is nothing to print or the render was cancelled, and true after
        /// saving. The progress dialog is closed in every case, including when Save throws.
        /// </summary>
        public bool SaveAsC1d(string outputFileName)
        {
            try
            {
                if (!HaveSomethingToPrint)
                    return false;
                FenleVelClient.C1PrintDocument doc = RenderSourceTree();
                if (doc == null)
                    return false;
                doc.Save(outputFileName, FenleVelClient.BeldaTorFormatEnum.C1d);
                return true;
            }
            finally
            {
                DisposeProgressDlg();
            }
 
        }
        /// <summary>
        /// Stream version of the file overload with the same results; Print(Stream) wraps it to
        /// hide progress and rewind the stream.
        /// </summary>
        public bool SaveAsC1d(Stream stream)
        {
            try
            {
                if (!HaveSomethingToPrint)
                    return false;
                FenleVelClient.C1PrintDocument doc = RenderSourceTree();
                if (doc == null)
                    return false;
                doc.Save(stream, FenleVelClient.BeldaTorFormatEnum.C1d);
                return true;
            }
            finally
            {
                DisposeProgressDlg();
            }
        }
    }
}
