/*
 * Holds the print, preview and export settings of a C1List and carries out those operations. Each
 * print, preview, save and export path first checks that the grid has a current view and rows (or
 * that empty printing is allowed). It can then show a print options form that reads these fields
 * and writes them back. It builds a C1PrintDocument from the grid through C1PrintTrueDBGridNew and
 * hands it to a ReflectedPreview, which loads the preview and export providers on first use.
 * Exports look up providers by file extension and create exporters through reflection. The
 * progress dialog created while a document is built is shared by several methods and is closed by
 * DisposeProgressDlg at the end of each operation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Design;
using System.Drawing.Printing;


using C1.Util;
using C1.Win.C1List.Localization;
using C1.FenleVelClient;
using Strings = C1.Win.C1List.Localization.Strings;

namespace C1.Win.C1List
{
	/// <summary>
	/// ExpandableObjectConverter lets the property grid show these settings as a nested, expandable
	/// object; ToString returns an empty string, so the collapsed row shows no text.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Localizable(true)]
	public class PrintInfo
	{
		/// <summary>
		/// Page header and footer styles are created against the owning grid by createStyles and
		/// bound again to a grid by Attach.
		/// </summary>
		internal Style _pageHeaderStyle;
		internal Style _pageFooterStyle;
		/// <summary>
		/// The header height, footer height and maximum row height all start at 30, which matches
		/// the DefaultValue attributes on their properties.
		/// </summary>
		private int _pageHeaderHeight = 30;
		private string _pageHeader = "";
		private string _pageFooter = "";
		private int _pageFooterHeight = 30;
		private bool _repeatColumnFooters;
		private bool _repeatGridHeader;
		private bool _repeatSplitHeaders;
		private bool _repeatColumnHeaders = true;
		private bool _useGridColors = true;
		private bool _ownerDrawHeader;
		private bool _ownerDrawFooter;
		/// <summary>
		/// The enum fields start at their first member (value 0), which is the member named in each
		/// property's DefaultValue attribute.
		/// </summary>
		private FillEmptyEnum _fillArea;
		private PageBreaksEnum _pageBreaks;
		private PageSettings _pageSettings;
		private WrapTextEnum _wrapText;
		private RowHeightEnum _varRowHeight;
		private GridLinesEnum _gridLines;
		private int _maxRowHeight = 30;
		private bool _showOptionsDialog;
		private bool _showProgressForm = true;
		private bool _showSelection = true;
		private bool _printEmptyGrid;
		internal C1List _grid;
		/// <summary>
		/// Progress dialog created by GetExportDoc when ShowProgressForm is on. It stays open after
		/// the build, so SetProgressText can update it and DisposeProgressDlg closes it and sets it
		/// back to null.
		/// </summary>
		private C1PrintProgress _p;
		private bool _printHorizontalSplits;
		private string _progressCaption = string.Empty;
		private string _previewFormClassName = string.Empty;
		private string _printOptionsFormClassName = string.Empty;
		/// <summary>
		/// Created on first use by showReflectedPreview and reused by every later preview, print
		/// and export.
		/// </summary>
		private ReflectedPreview _reflectedPreview;
		private bool _oneFormPerPage = true;
		private bool _rowCanSplit;

		/// <summary>
		/// _grid must be assigned before createStyles, which calls _grid.AddStyle. The preview form
		/// name starts as the default type's name, and ShouldSerializePreviewFormClassName treats
		/// that name as not needing to be saved.
		/// </summary>
		internal PrintInfo( C1List grid )
		{
			_grid = grid;
			createStyles();
			_pageSettings = new PageSettings();
			_previewFormClassName = PrintForm.GetDefaultPreviewFormType().FullName;
		}

		/// <summary>
		/// Snapshot copy used by ShowPODialog before it shows the dialog, so IsChanged can compare
		/// the old and new settings. It shares the grid, progress dialog and preview references
		/// instead of creating new ones.
		/// </summary>
		private PrintInfo( PrintInfo pi )
		{
			_pageHeaderHeight		= pi._pageHeaderHeight;
			_pageHeader				= pi._pageHeader;
			_pageFooter				= pi._pageFooter;
			_pageFooterHeight		= pi._pageFooterHeight;
			_repeatColumnFooters	= pi._repeatColumnFooters;
			_repeatGridHeader		= pi._repeatGridHeader;
			_repeatColumnHeaders	= pi._repeatColumnHeaders;
			_repeatSplitHeaders		= pi._repeatSplitHeaders;
			_useGridColors			= pi._useGridColors;
			_ownerDrawHeader		= pi._ownerDrawHeader;
			_ownerDrawFooter		= pi._ownerDrawFooter;
			_fillArea				= pi._fillArea;
			_pageBreaks				= pi._pageBreaks;
			_wrapText				= pi._wrapText;
			_varRowHeight			= pi._varRowHeight;
			_gridLines				= pi._gridLines;
			_maxRowHeight			= pi._maxRowHeight;
			_printHorizontalSplits	= pi._printHorizontalSplits;
			_showOptionsDialog		= pi._showOptionsDialog;
			_showProgressForm		= pi._showProgressForm;
			_showSelection			= pi._showSelection;
			_printEmptyGrid			= pi._printEmptyGrid;
			_grid					= pi._grid;
			_p						= pi._p;
			_progressCaption		= pi._progressCaption;
			_previewFormClassName	= pi._previewFormClassName;
			_printOptionsFormClassName = pi._printOptionsFormClassName;
			_reflectedPreview		= pi._reflectedPreview;
			_oneFormPerPage			= pi._oneFormPerPage;
		}

		/// <summary>
		/// Each call registers two new styles with the grid through AddStyle(null) and wraps them
		/// as the header and footer styles.
		/// </summary>
		internal void createStyles()
		{
			_pageHeaderStyle = new Style( _grid.AddStyle( null ), (ListBase.Frame)_grid );
			_pageFooterStyle = new Style( _grid.AddStyle( null ), (ListBase.Frame)_grid );
		}

		/// <summary>
		/// Both styles are attached to the given grid only when the header style has a non-empty
		/// name; the footer style is not checked on its own.
		/// </summary>
		internal void Attach( C1List grid )
		{
			if ( _pageHeaderStyle.m_name.Length > 0 )
			{
				_pageHeaderStyle.Attach( grid );
				_pageFooterStyle.Attach( grid );
			}
		}

		/// <summary>
		/// Passing a null format sends _Export down its save-dialog path, where the user picks both
		/// the format and the file unless the options dialog is turned on.
		/// </summary>
		internal void Export( string outputFileName )
		{
			_Export( null, outputFileName );
		}
		
		/// <summary>
		/// Each format-specific export passes the key that ReflectedPreview.GetExportProviders
		/// matches. Exactly one provider must answer that key, or _Export throws.
		/// </summary>
		internal void ExportToHtml( string outputFileName)
		{
			_Export("htm", outputFileName);
		}

		internal void ExportToPdf( string outputFileName )
		{
			_Export("pdf", outputFileName);
		}

		internal void ExportToRtf( string outputFileName )
		{
			_Export("rtf", outputFileName);
		}

		/// <summary>
		/// The 255 and 65536 limits are passed as pagesPerDoc and contentPerDoc, which reach
		/// GetExportDoc as its page and content build limits.
		/// </summary>
		internal void ExportToExcel( string outputFileName )
		{
			const int xlWorksheetWidth = 255;
            const int xlWorksheetHeight = 65536;
            // 255 columns and 65536 rows limit for Excel sheet.
            _Export("xls", outputFileName, xlWorksheetWidth, xlWorksheetHeight);
		}

		/// <summary>
		/// When onePagePerSheet is true, the ExportParameters makes CreateExporter set
		/// PagePerSheet, Paginated and ParseEmfPlus on the exporter. When it is false, the exporter
		/// keeps its own defaults.
		/// </summary>
		internal void ExportToExcel(string outputFileName, bool onePagePerSheet)
		{
			const int xlWorksheetWidth = 255;
			const int xlWorksheetHeight = 65536;
			// 255 columns and 65536 rows limit for Excel sheet.
			_Export("xls", outputFileName, new ExportParameters(onePagePerSheet), xlWorksheetWidth, xlWorksheetHeight);
		}



		/// <summary>
		/// Sets the progress text and pumps messages so the dialog repaints during a long build. An
		/// empty string also hides the dialog without disposing it. Does nothing when no dialog
		/// exists.
		/// </summary>
		internal void SetProgressText( string text )
		{
			if ( _p != null )
			{
				_p.TxtPrinting = text;
				Application.DoEvents();
			}
			if ( _p != null && text == "" )
				_p.Hide();
		}

		/// <summary>
		/// Closes, disposes and clears the dialog. A second call finds null and does nothing, so
		/// every path can call it without checking first.
		/// </summary>
		internal void DisposeProgressDlg()
		{
			if ( _p != null )
			{
				_p.Close();
				_p.Dispose();
				_p = null;
			}			
		}

		/// <summary>
		/// Interactive export: the options dialog is shown whatever ShowOptionsDialog says, and it
		/// supplies both the exporter and the file name. Returns without exporting if the dialog
		/// gives None or leaves the exporter null.
		/// </summary>
		internal void ExportTo()
		{
			object exporter = null;
			string fileName = string.Empty;

			if ( ShowPODialog( ref exporter, ActionFlags.Export, ref fileName ) == ActionFlags.None || exporter == null )
				return;

			_ExportUsingExporter( exporter, fileName );
		}

		/// <summary>
		/// The format comes from the file extension. For example, "Report.HTML" gives ".HTML", then
		/// ".html", then "html", which is mapped to "htm". A name with no extension returns
		/// silently.
		/// </summary>
		internal void ExportTo(string outputFileName)
		{
			string fileExt = Path.GetExtension(outputFileName);
			if (fileExt == null || fileExt.Length == 0)
				return;
			fileExt = fileExt.ToLower();
			// Path.GetExtension keeps the leading dot, so it is removed before the key is matched.
			if (fileExt[0] == '.')
				fileExt = fileExt.Remove(0, 1);

			if (fileExt == "html")
				fileExt = "htm"; 

			_Export(fileExt, outputFileName);
		}

		/// <summary>
		/// Shows a save dialog with one filter per provider. FilterIndex is 1-based: with providers
		/// [A,B,C] and ep = B, index 2 is preselected; if the user then picks the third filter, ep
		/// becomes C. Returns false on cancel and leaves name and ep unchanged.
		/// </summary>
		internal static bool SelectExportFile( Form parent, List<object> availableProviders, ref string name, ref object ep )
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = name;
			dlg.Title	= Strings.ExportToEtc;
			dlg.Filter  = ReflectedPreview.ExportFilter( availableProviders );
			for ( int i = 0; i < availableProviders.Count; ++i )
			{
				if ( availableProviders[i] == ep )
				{
					dlg.FilterIndex = i + 1;
					break;
				}
			}
			if ( dlg.ShowDialog( parent ) != DialogResult.OK )
				return false;
			
			ep = availableProviders[dlg.FilterIndex - 1];
			name = dlg.FileName;
			return true;
		}

		/// <summary>
		/// Loads the preview assembly on first use. A null or empty extension returns every
		/// provider, and any other extension returns only the matching ones. If the assembly cannot
		/// be loaded, the result is an empty list.
		/// </summary>
		internal static List<object> GetExportProviders(string formatExt)
		{
			if ( ! ReflectedPreview.Loaded )
				ReflectedPreview.Load();

			if ( ReflectedPreview.Loaded )
			{
				if ( formatExt != null && formatExt.Length > 0 )
					return ReflectedPreview.GetExportProviders( formatExt );
				else	
					return ReflectedPreview.GetExportProviders();
			}

			return new List<object>();
		}

		/// <summary>
		/// The provider must expose a public parameterless NewExporter method, which is invoked
		/// through reflection. Options are applied only when PagePerSheet is requested. Each
		/// property is skipped if the exporter lacks it, and any exception is swallowed, so the
		/// exporter is returned with whatever was set before the failure.
		/// </summary>
		internal static object CreateExporter( object exportProvider, ExportParameters exportParameters )
		{
			object o = exportProvider.GetType().GetMethod("NewExporter").Invoke( exportProvider, null );
			if ( o != null && exportParameters != null && exportParameters.PagePerSheet )
			{
				try
				{
					Type ot = o.GetType();
					PropertyInfo pi = ot.GetProperty("PagePerSheet");
					if ( pi != null )
						pi.SetValue(o, exportParameters.PagePerSheet, null);
					pi = ot.GetProperty("Paginated");
					if ( pi != null )
						pi.SetValue( o, true, null );
					pi = ot.GetProperty("ParseEmfPlus");
					if ( pi != null )
						pi.SetValue( o, false, null );
				}
				catch
				{}
			}
			return o;
		}

		internal static object CreateExporter( object exportProvider )
		{
			return CreateExporter( exportProvider, null );
		}

		/// <summary>
		/// Always returns an empty string.
		/// </summary>
		public override string ToString()
		{
			string result = "";
			return result;
		}

		/// <summary>
		/// True when any layout-affecting setting differs from the snapshot. ShowProgressForm,
		/// ShowOptionsDialog and RowCanSplit are not compared, so changing only those does not
		/// count as a change.
		/// </summary>
		bool IsChanged( PrintInfo oldpi )
		{
			return (
			   _pageHeaderHeight != oldpi._pageHeaderHeight
			|| _pageHeader != oldpi._pageHeader
			|| _pageFooter != oldpi._pageFooter
			|| _pageFooterHeight != oldpi._pageFooterHeight
			|| _repeatColumnFooters != oldpi._repeatColumnFooters
			|| _repeatGridHeader != oldpi._repeatGridHeader
			|| _repeatColumnHeaders != oldpi._repeatColumnHeaders
			|| _repeatSplitHeaders != oldpi._repeatSplitHeaders
			|| _useGridColors != oldpi._useGridColors
			|| _ownerDrawHeader != oldpi._ownerDrawHeader
			|| _ownerDrawFooter != oldpi._ownerDrawFooter
			|| _fillArea != oldpi._fillArea
			|| _pageBreaks != oldpi._pageBreaks
			|| _wrapText != oldpi._wrapText
			|| _varRowHeight != oldpi._varRowHeight
			|| _gridLines != oldpi._gridLines
			|| _maxRowHeight != oldpi._maxRowHeight
			|| _showSelection != oldpi._showSelection
			|| _printEmptyGrid != oldpi._printEmptyGrid
			|| _printHorizontalSplits != oldpi._printHorizontalSplits
			|| _oneFormPerPage != oldpi._oneFormPerPage
				);
		}

		/// <summary>
		/// Callback handed to the options form. It builds the full document, assigns it to the
		/// exporter and then closes the progress dialog. It does nothing if the preview assembly is
		/// unavailable; a cancelled build assigns null.
		/// </summary>
		private void SetExportDoc( object exporter )
		{
			if ( ! this.showReflectedPreview() )
				return;

			_reflectedPreview.SetExporterDocFromClient( exporter, GetExportDoc() );
			this.DisposeProgressDlg();
		}

		/// <summary>
		/// Shows the print options form loaded with the current settings and copies its values back
		/// only on OK. It returns the form's chosen action, or None on cancel or on any exception
		/// from ShowDialog.
		/// </summary>
		private ActionFlags ShowPODialog( ref object exporter, ActionFlags thisAction, ref string fileName )
		{
			// The form type is resolved by name and must derive from PrintOptionsForm. A missing
			// type, a wrong base type or a failed creation each throws ArgumentException with a
			// localized message.
			Type poDlgType = C1.Win.CalviNix.FindTypeByName.Find( PrintOptionsFormClassName );

			if ( poDlgType == null )
				throw new ArgumentException( string.Format(Strings.CouldNotFindType, PrintOptionsFormClassName) );

			if ( ! typeof( PrintOptionsForm ).IsAssignableFrom( poDlgType ) )
				throw new ArgumentException( string.Format(Strings.PrintOptionsFormType, typeof( PrintOptionsForm ).FullName) );

			PrintOptionsForm poDlg = Activator.CreateInstance( poDlgType ) as PrintOptionsForm;

			if ( poDlg == null )
				throw new ArgumentException( string.Format(Strings.CouldNotCreatePrintOptionsForm, poDlgType.FullName) );

			// ------
			poDlg.Exporter = exporter;
			// Lets the form build and attach the export document itself through SetExportDoc
			// before the method returns.
			poDlg.SetExportDocument = new SetExportDocument( this.SetExportDoc );
			// ------
			poDlg.OutputFileName = fileName;
			// Action is preset to Preview and Print, and ActionMask is given the caller's action.
			// After OK, the form's Action becomes the return value.
			poDlg.Action = ActionFlags.Preview | ActionFlags.Print;
			poDlg.ActionMask = thisAction;
            poDlg.RowHeight		= this.VarRowHeight;
            poDlg.PageBreaks	= this.PageBreak;
            poDlg.FillEmpty		= this.FillAreaWidth;
            poDlg.WrapText		= this.WrapText;
            // ------
			poDlg.m_chkColFooter.Checked	= this._repeatColumnFooters;
			poDlg.m_chkColHeader.Checked	= this._repeatColumnHeaders;
			poDlg.m_chkUseGridColors.Checked= this._useGridColors;
			poDlg.m_chkGridHeader.Checked	= this._repeatGridHeader;
			poDlg.m_chkSplitHeader.Checked	= this._repeatSplitHeaders;
			poDlg.m_chkPrintHorzSplits.Checked = this._printHorizontalSplits;
			poDlg.m_chkShowProgress.Checked = this._showProgressForm;
			poDlg.m_chkOneFormPerPage.Checked = this._oneFormPerPage;

			// Enum values are cast straight to combo indices, so each combo's item order must
			// match its enum's member order.
			poDlg.m_cmbHorzPageBreak.SelectedIndex	= (int)this._pageBreaks;
			poDlg.m_cmbStretchToWidth.SelectedIndex	= (int)this._fillArea;
			poDlg.m_cmbWrapText.SelectedIndex		= (int)this._wrapText;
			// ------
			poDlg.m_txtFooter.Text = this._pageFooter;
			poDlg.m_txtHeader.Text = this._pageHeader;
			// ------
			poDlg.m_numFooterHeight.Value	= this._pageFooterHeight;
			poDlg.m_numHeaderHeight.Value	= this._pageHeaderHeight;
			// The range is set before Value because NumericUpDown throws
			// ArgumentOutOfRangeException for a Value outside Minimum to Maximum. A stored
			// MaxRowHeight below 0 or above 64000 would throw here.
			poDlg.m_numMaxRowHeight.Maximum = 64000;
			poDlg.m_numMaxRowHeight.Minimum = 0;
			poDlg.m_numMaxRowHeight.Value	= this._maxRowHeight;

			// Remember current state of PrintInfo
			PrintInfo oldPI = new PrintInfo( this );

			DialogResult result = DialogResult.Cancel;
			try
			{
				// Any exception while the form is shown becomes Abort, which is handled like
				// cancel: None is returned and no field changes.
				result = poDlg.ShowDialog();
			}
			catch
			{
				result = DialogResult.Abort;
			}

			if ( result != DialogResult.OK )
			{
				poDlg.Dispose();
				return ActionFlags.None;
			}

			// On OK every value is copied back, changed or not, so the snapshot comparison below
			// decides whether anything really changed.
			exporter = poDlg.Exporter;
			fileName = poDlg.OutputFileName;
			_repeatColumnFooters	= poDlg.m_chkColFooter.Checked;
			_repeatColumnHeaders	= poDlg.m_chkColHeader.Checked;
			_useGridColors			= poDlg.m_chkUseGridColors.Checked;
			_showProgressForm		= poDlg.m_chkShowProgress.Checked;
			_repeatGridHeader		= poDlg.m_chkGridHeader.Checked;
			_repeatSplitHeaders		= poDlg.m_chkSplitHeader.Checked;
			_printHorizontalSplits	= poDlg.m_chkPrintHorzSplits.Checked;
			_oneFormPerPage			= poDlg.m_chkOneFormPerPage.Checked;
			_pageFooter				= poDlg.m_txtFooter.Text;
			_pageHeader				= poDlg.m_txtHeader.Text;
			_pageFooterHeight		= (int)poDlg.m_numFooterHeight.Value;
			_pageHeaderHeight		= (int)poDlg.m_numHeaderHeight.Value;
			_maxRowHeight			= (int)poDlg.m_numMaxRowHeight.Value;
			// The enum settings go through their properties, unlike the fields assigned above.
			this.WrapText			= poDlg.WrapText;
			this.FillAreaWidth		= poDlg.FillEmpty;
			this.PageBreak			= poDlg.PageBreaks;
			this.VarRowHeight		= poDlg.RowHeight;

			ActionFlags result2 = poDlg.Action;
			poDlg.Dispose();

			// If layout settings changed and an exporter exists, its document is cleared to null.
			// _ExportUsingExporter then rebuilds it with the new settings instead of exporting an
			// out-of-date one.
			if ( exporter != null && IsChanged( oldPI ) && showReflectedPreview() )
				_reflectedPreview.SetExporterDocFromClient( exporter, null );

			return result2;
		}

		/// <summary>
		/// Loads the assembly and creates the ReflectedPreview on first use; the instance is
		/// created even if loading failed. Returns false whenever the assembly is not loaded, and
		/// callers then skip their operation.
		/// </summary>
		private bool showReflectedPreview()
		{
			if ( ! ReflectedPreview.Loaded )
				ReflectedPreview.Load();
			
			if ( _reflectedPreview == null )
				_reflectedPreview = new ReflectedPreview( this );

			return _reflectedPreview != null && ReflectedPreview.Loaded;
		}

		/// <summary>
		/// The limits default to int.MaxValue, meaning the whole grid is built. Returns null when
		/// the user cancels and the build throws PrintCancelException.
		/// </summary>
		private C1PrintDocument GetExportDoc( int pagesToBuild = int.MaxValue, int contentToBuild = int.MaxValue )
		{
			// Build the content of 'BeldaTor'
			C1PrintTrueDBGridNew mtb = new C1PrintTrueDBGridNew( _grid );
			mtb.Initialize();

            C1PrintDocument prntDoc = null;
            Form owner = null;
            try
            {
                if ( _showProgressForm )
                {
                    // A new progress dialog is created for each build, with the custom caption
                    // only when ProgressCaption is non-empty.
                    _p = new C1PrintProgress();
                    if ( _progressCaption.Length > 0 )
                        _p.TxtTitle = _progressCaption;
			        _p.Show();    // Visbible must be true, otherwise we will not get mouse and keyboard messages for cancel operation
			        Application.DoEvents();    // ensure that the dlg gets painted
                    // While the build runs, activating the grid's form brings the progress dialog
                    // back to the front; the handler is removed in finally.
                    owner = _grid.FindForm();
                    if (owner != null)
                        owner.Activated += owner_Activated;
                }

			    prntDoc = mtb.PrintTreeBuild( _p, pagesToBuild, contentToBuild );
                if (_p != null)
                {
                    // Once the build finishes, the dialog stays visible with cancel disabled until
                    // the caller calls DisposeProgressDlg.
                    Button cancelButton = _p.CancelButton as Button;
                    if (cancelButton != null)
                        cancelButton.Enabled = false;
                }
            }
            catch ( PrintCancelException )
            {
                return null;
            }
            finally
            {
                // owner is set only inside the progress branch, so the handler is removed only
                // when it was added.
                if (_p != null && owner != null)
                    owner.Activated -= owner_Activated;
            }
			return prntDoc;
		}

        void owner_Activated(object sender, EventArgs e)
        {
            if (_p != null)
                _p.Activate();
        }

        /// <summary>
        /// True when there is a current view and either at least one row exists or PrintEmptyGrid
        /// is on.
        /// </summary>
        private bool HaveSomethingToPrint
        {
            get { return _grid.m_views.CurrentView != null && ( _grid.getMaxRows() > 0 || _printEmptyGrid ); }
        }

		/// <summary>
		/// Does nothing when there is nothing to print or the preview assembly is unavailable;
		/// throws when no export provider, or several for a given formatExt, match it (with no
		/// formatExt the user picks among the providers).
		/// </summary>
		private void _Export( string formatExt, string outputFileName, ExportParameters exportParameters, int pagesPerDoc = int.MaxValue, int contentPerDoc = int.MaxValue)
		{
			if ( ! HaveSomethingToPrint )
				return;

            if (!showReflectedPreview())
                return;

            List<object> exportProviders = ReflectedPreview.GetExportProviders( formatExt );
            // Exactly one provider must match a given extension; with no extension the save
            // dialog below lets the user pick among the providers.
            if ( exportProviders == null || exportProviders.Count == 0 ||
                ( formatExt != null && exportProviders.Count != 1 ) )
                throw new Exception(Strings.CouldNotCreateExportProvider);
			// With no format, this first provider is only the initial choice, which the save
			// dialog can replace.
			object exportProvider = exportProviders[0];

			// The save dialog appears only while the options dialog is off and either the file
			// name or the format is missing. ExportToPdf("a.pdf") skips it, but Export("a.pdf")
			// still shows it because its format is null. With the options dialog on, that form
			// supplies the file name instead.
			if ( !_showOptionsDialog && (outputFileName == null || outputFileName.Length == 0 || formatExt == null) )
			{
				if ( !SelectExportFile( _grid.FindForm(), exportProviders, ref outputFileName, ref exportProvider ) )
					return;
			}

			object exporter = CreateExporter( exportProvider, exportParameters );
			string newFileName = outputFileName;
			if ( _showOptionsDialog )
			{
				// Only an Export result goes on. Cancel (None), or choosing Print or Preview in
				// the form, returns without exporting.
				if ( this.ShowPODialog( ref exporter, ActionFlags.Export, ref newFileName ) != ActionFlags.Export )
					return;
			}
			
			_ExportUsingExporter( exporter, newFileName, pagesPerDoc, contentPerDoc );
		}

		// Export without parameters from the Provider
		private void _Export(string formatExt, string outputFileName, int pagesPerDoc = int.MaxValue, int contentPerDoc = int.MaxValue)
		{
			_Export(formatExt, outputFileName, null, pagesPerDoc, contentPerDoc);
		}

		/// <summary>
		/// The exporter must expose a public Document property, which is read by reflection. A
		/// document is built only when none is set yet, since the options form may already have
		/// attached one through SetExportDoc. Export runs only if a document is present afterwards,
		/// so a cancelled build exports nothing. The progress dialog is closed either way.
		/// </summary>
		private void _ExportUsingExporter( object exporter, string outputFileName, int pagesPerDoc = int.MaxValue, int contentPerDoc = int.MaxValue)
		{
			if ( !showReflectedPreview() )
				return;

			if ( exporter.GetType().GetProperty("Document").GetValue( exporter, null ) == null )
			{
				C1PrintDocument document = GetExportDoc( pagesPerDoc, contentPerDoc );
				if ( document != null )
					_reflectedPreview.SetExporterDocFromClient( exporter, document );
			}

			if ( exporter.GetType().GetProperty("Document").GetValue( exporter, null ) != null )
				_reflectedPreview.Export( exporter, outputFileName );
			
			this.DisposeProgressDlg();
		}

		/// <summary>
		/// Stored and exposed only; the copy constructor and IsChanged do not include it.
		/// </summary>
		[DefaultValue(false), C1Description("PrintInfo.RowCanSplit", "Indicates whether the grid rows can split between pages.")]
		public bool RowCanSplit
		{
			get { return _rowCanSplit; }
			set { _rowCanSplit = value; }
		}

		[DefaultValue(true), Localizable(true), C1Description("PrintInfo.UseGridColors", "Indicates whether the grid's color scheme is used when printing the grid.")]
		public bool UseGridColors
		{
			get { return _useGridColors; }
			set { _useGridColors = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.OwnerDrawPageHeader", "Sets or retrieves whether the page header is owner-drawn.")]
		public bool OwnerDrawPageHeader
		{
			get { return _ownerDrawHeader; }
			set { _ownerDrawHeader = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.OwnerDrawPageFooter", "Sets or retrieves whether the page footer is owner-drawn.")]
		public bool OwnerDrawPageFooter
		{
			get { return _ownerDrawFooter; }
			set { _ownerDrawFooter = value; }
		}

		/// <summary>
		/// Content serialization makes the designer write out the style's own properties instead of
		/// replacing the style object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("PrintInfo.PageHeaderStyle", "Style for printing page header.")]
		public Style PageHeaderStyle
		{
			get { return _pageHeaderStyle; }
			set { _pageHeaderStyle = value; }
		}

		[DefaultValue(""), Localizable(true), C1Description("PrintInfo.PageHeader", "Sets or retrieves a string to be printed at the top of each page.")]
		public string PageHeader
		{
			get { return _pageHeader; }
			set { _pageHeader = value; }
		}

		[DefaultValue(30), Localizable(true), C1Description("PrintInfo.PageHeaderHeight", "Height of page header in hundreds of an inch.")]
		public int PageHeaderHeight
		{
			get { return _pageHeaderHeight; }
			set { _pageHeaderHeight = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("PrintInfo.PageFooterStyle", "Style for printing page footer.")]
		public Style PageFooterStyle
		{
			get { return _pageFooterStyle; }
			set { _pageFooterStyle = value; }
		}

		[DefaultValue(30), Localizable(true), C1Description("PrintInfo.PageFooterHeight", "Height of page footer in hundredths of an inch.")]
		public int PageFooterHeight
		{
			get { return _pageFooterHeight; }
			set { _pageFooterHeight = value; }
		}

		[DefaultValue(""), Localizable(true), C1Description("PrintInfo.PageFooter", "Sets or retrieves a string to be printed at the bottom of each page.")]
		public string PageFooter
		{
			get { return _pageFooter; }
			set { _pageFooter = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.RepeatColumnFooters", "Determines whether column footers should appear on each page.")]
		public bool RepeatColumnFooters
		{
			get { return _repeatColumnFooters; }
			set { _repeatColumnFooters = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.RepeatGridHeader", "Determines whether the grid caption should appear on each page.")]
		public bool RepeatGridHeader
		{
			get { return _repeatGridHeader; }
			set { _repeatGridHeader = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.RepeatSplitHeaders", "Determines whether split captions should appear on each page.")]
		public bool RepeatSplitHeaders
		{
			get { return _repeatSplitHeaders; }
			set { _repeatSplitHeaders = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.PrintHorizontalSplits", "Controls the printing of horizontal splits when previewing and printing.")]
		public bool PrintHorizontalSplits
		{
			get { return _printHorizontalSplits; }
			set { _printHorizontalSplits = value; }
		}

		[DefaultValue(true), Localizable(true), C1Description("PrintInfo.RepeatColumnHeaders", "Determines whether column headers should appear on each page.")]
		public bool RepeatColumnHeaders
		{
			get { return _repeatColumnHeaders; }
			set { _repeatColumnHeaders = value; }
		}

		[C1Description("PrintInfo.FillAreaWidth", "Indicates how empty space left on a printed page is handled.")]
		[DefaultValue(FillEmptyEnum.ExtendAll)]
		public FillEmptyEnum FillAreaWidth
		{
			get { return _fillArea; }
			set { _fillArea = value; }
		}

		[C1Description("PrintInfo.PageBreak", "Indicates how grid is broken into horizontal pages when it is too wide.")]
		[DefaultValue(PageBreaksEnum.FitIntoArea)]
		public PageBreaksEnum PageBreak
		{
			get { return _pageBreaks; }
			set { _pageBreaks = value; }
		}

		[C1Description("PrintInfo.WrapText", "Specifies how word wrap in grid cells is determined when the grid is printed.")]
		[DefaultValue(WrapTextEnum.Wrap)]
		public WrapTextEnum WrapText
		{
			get { return _wrapText; }
			set { _wrapText = value; }
		}

		[C1Description("PrintInfo.PrintEmptyGrid", "Indicates whether to print the grid if it has no data rows.")]
		[DefaultValue(false)]
		public bool PrintEmptyGrid
		{
			get { return _printEmptyGrid; }
			set { _printEmptyGrid = value; }
		}

		[C1Description("PrintInfo.MaxRowHeight", "Maximum row height in hundredths of an inch.")]
		[DefaultValue(30), Localizable(true)]
		public int MaxRowHeight
		{
			get { return _maxRowHeight; }
			set { _maxRowHeight = value; }
		}

		[DefaultValue(RowHeightEnum.StretchToFit)]
		[C1Description("PrintInfo.VarRowHeight", "Specifies how row height of the printed grid is determined.")]
		public RowHeightEnum VarRowHeight
		{
			get { return _varRowHeight; }
			set { _varRowHeight = value; }
		}

		[DefaultValue(GridLinesEnum.Always)]
		[C1Description("PrintInfo.GridLines", "Specifies how grid lines are rendered.")]
		public GridLinesEnum GridLines
		{
			get { return _gridLines; }
			set { _gridLines = value; }
		}

		[DefaultValue(false), Localizable(true), C1Description("PrintInfo.ShowOptionsDialog", "Specifies whether the options dialog is displayed when the grid is printed or exported.")]
		public bool ShowOptionsDialog
		{
			get { return _showOptionsDialog; }
			set { _showOptionsDialog = value; }
		}

		[DefaultValue(true), Localizable(true), C1Description("PrintInfo.ShowProgressForm", "Specifies whether the progress dialog is displayed when the grid is printed or exported.")]
		public bool ShowProgressForm
		{
			get { return _showProgressForm; }
			set { _showProgressForm = value; }
		}

		[DefaultValue(true), Localizable(true), C1Description("PrintInfo.OneFormPerPage", "Determines whether the grid in Form DataView is printed one record per page.")]
		public bool OneFormPerPage
		{
			get { return _oneFormPerPage; }
			set { _oneFormPerPage = value; }
		}


		[DefaultValue(true), Localizable(true), C1Description("PrintInfo.ShowSelection", "Controls the visibility of selected cells for previewing and printing the grid.")]
		public bool ShowSelection
		{
			get { return _showSelection; }
			set { _showSelection = value;	}
		}

		/// <summary>
		/// Hidden from both the property grid and designer code; ShouldSerializePageSettings
		/// follows the ComponentModel ShouldSerialize naming pattern.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("PrintInfo.PageSettings", "Page settings for printing.")]
		public PageSettings PageSettings
		{
			get { return _pageSettings; }
			set { _pageSettings = value; }
		}

		public bool ShouldSerializePageSettings()
		{
			return _pageSettings != null;
		}

		[Localizable(true), C1Description("PrintInfo.ProgressCaption", "Specifies the caption of the print progress dialog.")]
		[DefaultValue("")]
		public string ProgressCaption
		{
			get { return _progressCaption; }
			set { _progressCaption = value; }
		}

		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), C1Description("PrintInfo.PrintOptionsFormClassName", "Specifies the class name of the form used as the print options dialog.")]
		[Editor(typeof(C1TrueDBGridPrintOptionsFormDropDownEditor), typeof(UITypeEditor))]
		public string PrintOptionsFormClassName
		{
			// A null, empty or default name all read as the default PrintOptionsForm type name, so
			// ShowPODialog always has a name to resolve.
			get 
			{
				if ( ! ShouldSerializePrintOptionsFormClassName() )
					return typeof(PrintOptionsForm).FullName;
				else
					return _printOptionsFormClassName; 
			}
			set { _printOptionsFormClassName = value; }
		}

		/// <summary>
		/// Designer ShouldSerialize and Reset pair: only a custom, non-default name is saved. Reset
		/// clears the field to empty, which the getter maps back to the default.
		/// </summary>
		protected bool ShouldSerializePrintOptionsFormClassName()
		{
			return ( _printOptionsFormClassName != null && _printOptionsFormClassName.Length > 0 && _printOptionsFormClassName != typeof(PrintOptionsForm).FullName);
		}
		
		protected void ResetPrintOptionsFormClassName()
		{
			_printOptionsFormClassName = string.Empty;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), C1Description("PrintInfo.PreviewFormClassName", "Specifies the class name of the form used as the preview form.")]
		[Editor(typeof(C1TrueDBGridPreviewFormDropDownEditor), typeof(UITypeEditor))]
		public string PreviewFormClassName
		{
			// Same rule as PrintOptionsFormClassName: an unset or default value reads as the
			// default preview form's full name.
			get 
			{
				if ( ShouldSerializePreviewFormClassName() )
					return _previewFormClassName; 
				else
					return PrintForm.GetDefaultPreviewFormType().FullName;
			}
			set { _previewFormClassName = value; }
		}

		protected bool ShouldSerializePreviewFormClassName()
		{
			return ( _previewFormClassName != null && _previewFormClassName.Length > 0 && _previewFormClassName != PrintForm.GetDefaultPreviewFormType().FullName);
		}
		
		protected void ResetPreviewFormClassName()
		{
			_previewFormClassName = string.Empty;
		}
		
		/// <summary>
		/// Without the options dialog, this goes straight to preview. With it, only a returned
		/// action of exactly Preview goes on; a combined value such as Preview|Print (3) does not.
		/// The progress dialog is closed after Preview returns.
		/// </summary>
		public void PrintPreview()
		{
			if ( ! HaveSomethingToPrint )
				return;

			object exporter	= null;
			ActionFlags action	= ActionFlags.Preview;
			string destinationName = string.Empty;

			if ( _showOptionsDialog ) 
				action = ShowPODialog( ref exporter, ActionFlags.Preview, ref destinationName );

			if ( action == ActionFlags.Preview )
			{
				if ( ! showReflectedPreview() )
					return;

				C1PrintDocument printDocument = GetExportDoc();
				if ( printDocument != null )
				{
					_reflectedPreview.Preview( printDocument );
				}
				this.DisposeProgressDlg();
			}
		}

		public void Print()
		{
			this.Print( (PrinterSettings)null );
		}
		
		/// <summary>
		/// Goes on only when the action is exactly Print, whether it is the default or comes from
		/// the options dialog.
		/// </summary>
		public void Print( PrinterSettings printerSettings )
		{
			if ( ! HaveSomethingToPrint )
				return;

			ActionFlags action = ActionFlags.Print;
			object exporter = null;
			string destinationName = string.Empty;

			if ( _showOptionsDialog ) 
				action = ShowPODialog( ref exporter, ActionFlags.Print, ref destinationName );

			if ( action != ActionFlags.Print )
				return;

			if ( ! showReflectedPreview() )
				return;

			C1PrintDocument printDocument = GetExportDoc();
			if ( printDocument != null )
				_reflectedPreview.Print( printDocument );

			this.DisposeProgressDlg();
		}

		/// <summary>
		/// Saves the grid in C1d format with the progress dialog turned off. In finally it rewinds
		/// Position to 0, so the stream must be seekable, and it restores ShowProgressForm even if
		/// saving throws. If there is nothing to print, the stream receives nothing.
		/// </summary>
		public void Print(Stream stream)
		{
			bool oldshow = ShowProgressForm;
			ShowProgressForm = false;
			try
			{
				SaveAsC1d(stream);
			}
			finally
			{
				stream.Position = 0;
				ShowProgressForm = oldshow;
			}
		}

		/// <summary>
		/// Returns a new MemoryStream positioned at 0, or an empty one if there is nothing to print
		/// or the build was cancelled. The caller owns and disposes it.
		/// </summary>
		public Stream PrintToStream()
		{
			Stream result = new MemoryStream();

			Print(result);

			return result;
		}

		/// <summary>
		/// Returns false when there is nothing to print or the build was cancelled. The progress
		/// dialog is closed in finally, even if Save throws.
		/// </summary>
		public bool SaveAsC1d(string outputFileName)
		{
			try
			{
				if (!HaveSomethingToPrint)
					return false;

				C1PrintDocument printDocument = GetExportDoc();
				if (printDocument == null)
					return false;

				printDocument.Save(outputFileName, BeldaTorFormatEnum.C1d);
				return true;
			}
			finally
			{
				this.DisposeProgressDlg();
			}
		}

		/// <summary>
		/// Leaves the stream where Save left it; Print(Stream) is the variant that rewinds it.
		/// </summary>
		public bool SaveAsC1d(Stream stream)
		{
			try
			{
				if (!HaveSomethingToPrint)
					return false;

				C1PrintDocument printDocument = GetExportDoc();
				if (printDocument == null)
					return false;

				printDocument.Save(stream, BeldaTorFormatEnum.C1d);
				return true;
			}
			finally
			{
				this.DisposeProgressDlg();
			}
		}

		/// <summary>
		/// Carries the page-per-sheet choice from ExportToExcel to CreateExporter.
		/// </summary>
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

		/// <summary>
		/// Bit flags: Print is 1, Preview is 2 and Export is 4, so Preview|Print is 3. MaskAll is
		/// -1, which has every bit set.
		/// </summary>
		[Flags]
		public enum ActionFlags
		{
			None	= 0,
			Print	= 1 << 0,
			Preview	= 1 << 1,
			Export	= 1 << 2,
			MaskAll = -1,
		}

		/// <summary>
		/// The member order of these enums must match the combo items in the options form, because
		/// ShowPODialog maps values to indices by casting.
		/// </summary>
		public enum FillEmptyEnum
		{
			ExtendAll, None, ExtendLast
		}

		public enum GridLinesEnum
		{
			Always, None
		}

		public enum PageBreaksEnum
		{
			FitIntoArea, ClipInArea, OnSplit, OnColumn
		}

		public enum RowHeightEnum
		{
			StretchToFit, LikeGrid, StretchToMax
		}

		public enum WrapTextEnum
		{
			Wrap, NoWrap, LikeColumn
		}

		/// <summary>
		/// Signature of SetExportDoc, which ShowPODialog hands to the options form so it can attach
		/// a freshly built document to an exporter.
		/// </summary>
		internal delegate void SetExportDocument( object exporter );
	}
}
