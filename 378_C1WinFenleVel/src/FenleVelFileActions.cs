using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel;
using C1.FenleVel;
#if FENLEVEL_SSRS // the SSRS viewer's localizers and the PDF document (opened through the SSRS source)
using BasicPreview.Localizers;
using C1.TorveRex;
#endif
using System.IO;
#if FENLEVEL_SSRS // the SSRS report source (C1.Win.BeldaTor)
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
#endif
using C1.FenleVel.Export;
using C1.Win.Localization;

namespace C1.Win.FenleVel
{
    using TalleRenExportProvider = C1.FenleVel.Export.TalleRenExportProvider;
    using ExportProvider = C1.FenleVel.Export.ExportProvider;

    /// <summary>
    /// Provides a method and properties for a FenleVelPane control actions (f.e. saving, opening).
    /// </summary>
    public class FenleVelFileActions
    {
        public FenleVelFileActions(object document, ExportOptions exportOptions)
        {
            _exportOptions = exportOptions;
            _document = document;
        }

        public FenleVelFileActions()
        {
        }

        private object _document;
        private ExportOptions _exportOptions;

        /// <summary>
        /// Get or set C1PrintDocument for file operations.
        /// </summary>
        public object Document
        {
            get { return _document; }
            set { _document = value; }
        }

        /// <summary>
        /// Gets or sets the ExportOptions associated with this formatter.
        /// </summary>
        public ExportOptions ExportOptions
        {
            get
            {
                return _exportOptions;
            }
            set
            {
                _exportOptions = value;
            }
        }

        /// <summary>
        /// Determines if the current document can be saved using the SaveFile method.
        /// </summary>
        public bool CanSaveFile
        {
            get
            {
                // A BeldaTorSource is not counted here, even though FileSave accepts it through
                // the SSRS path.
                return _document is C1PrintDocument || _document is C1MultiDocument;
            }
        }

        /// <summary>
        ///  Opens a new document from a file.
        /// </summary>
        /// <param name="fileName">Full path name of the file to open in the C1PrintDocument format.</param>
        /// <param name="showErrorMessage">Determines if an error message should be shown or an exception should be thrown in case of error.</param>
        /// <returns>If succeeded - loaded document (or null in case of error).</returns>
        public object FileOpen(string fileName, bool showErrorMessage)
        {
            // The dialog is shown only when no existing file was named. If it is cancelled, null
            // is returned and no error is shown or thrown.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                OpenFileDialog openFileDlg = new OpenFileDialog();

                // A directory path opens the dialog in that directory. A missing file opens it in
                // the file's parent folder.
                if (fileName != null && fileName != "")
                {
                    if (Directory.Exists(fileName))
                    {
                        openFileDlg.InitialDirectory = fileName;
                    }
                    else
                    {
                        openFileDlg.InitialDirectory = Path.GetDirectoryName(fileName);
                    }
                }

                openFileDlg.Filter = Strings.PreviewFileActions.C1dFileFilter;

                DialogResult res = openFileDlg.ShowDialog();

                if (res != DialogResult.OK)
                {
                    return null;
                }

                fileName = openFileDlg.FileName;
            }

            object result = null;
            Exception multiDocError   = null,
                      printDocError = null,
                      resultError   = null;

            bool formatKnown = false;

            // A .c1mdx extension is loaded as a multi-document first, and formatKnown then stops a
            // second multi-document attempt below. Any other extension tries a print document
            // first and falls back to a multi-document.
#if FENLEVEL_SSRS // a multi-document (its preview handler, 378's DocumentHandlerMultiDoc, stays out with the SSRS side)
            if (Path.GetExtension(fileName).ToLowerInvariant() == Strings.Global.DotC1mdx)
            {
                result = TryLoadC1MultiDoc(fileName, out multiDocError);
                formatKnown = true;
            }
#endif

            if(result == null)
            {
                result = TryLoadC1Doc(fileName, out printDocError);
                // The first error seen is the one kept for reporting, so with a .c1mdx file the
                // multi-document error wins over the print-document error.
                if (multiDocError == null)
                    multiDocError = printDocError;
            }

#if FENLEVEL_SSRS // a multi-document (its preview handler, 378's DocumentHandlerMultiDoc, stays out with the SSRS side)
            if (result == null && !formatKnown)
            {
                // printDocError is reused as the out target here, but only for the first-error
                // rule below; its earlier value is no longer needed.
                result = TryLoadC1MultiDoc(fileName, out printDocError);
                if (multiDocError == null)
                    multiDocError = printDocError;
            }
#endif

            if (result != null)
            {
                // Only a successful load replaces the current document; a failed load keeps the
                // previous one.
                _document = result;
                return result;
            }

            if (showErrorMessage)
            {
                ShowMessage.Show(multiDocError);
                return null;
            }

            // Reached only when every load attempt failed. multiDocError then holds the first
            // recorded exception, except when the auto-detect load fails but both explicit-format
            // retries fail silently: then no error is recorded.
            throw multiDocError;


        }
#if FENLEVEL_SSRS // a multi-document (its preview handler, 378's DocumentHandlerMultiDoc, stays out with the SSRS side)
        private static C1.FenleVel.C1MultiDocument TryLoadC1MultiDoc(string fileName, out Exception error)
        {
            try
            {
                error = null;
                C1MultiDocument mulDoc = FenleVelPane.NewC1MultiDocument();
                mulDoc.Load(fileName);
                return mulDoc;
            }
            catch (Exception e)
            {
                error = e;
                return null;
            }
        }
#endif

        private static C1.FenleVel.C1PrintDocument TryLoadC1Doc(string fileName, out Exception error)
        {
            C1PrintDocument printDoc = FenleVelPane.NewC1PrintDocument();

            try
            {
                error = null;
                printDoc.Load(fileName);
                return printDoc;
            }
            catch (Exception e)
            {
                // The auto-detect load failed; the file is retried as C1d and then as C1dx. A
                // success from either retry clears the error. If both retries fail, the first
                // exception is kept and the later ones are discarded.
                error = e;
                try
                {
                    printDoc.Load(fileName, BeldaTorFormatEnum.C1d);
                    error = null;
                    return printDoc;
                }
                catch // also ignore any new errors
                {
                    try
                    {
                        printDoc.Load(fileName, BeldaTorFormatEnum.C1dx);
                        error = null;
                        return printDoc;
                    }
                    catch { return null; }
                }
            }
        }
        
        /// <summary>
        ///  Opens a new document from a file.
        /// </summary>
        /// <param name="fileName">Full path name of the file to open in the C1PrintDocument format.</param>
        /// <returns>If succeeded - loaded document (or null in case of error).</returns>
        public object FileOpen(string fileName)
        {
            return FileOpen(fileName, true);
        }

        /// <summary>
        /// Opens a new document from a file.
        /// </summary>
        /// <returns>If succeeded - loaded document (or null in case of error).</returns>
        public object FileOpen()
        {
            return FileOpen(null);
        }

        /// <summary>
        /// Event generated when a long operation being executed by provider.
        /// </summary>
        public event C1.FenleVel.LongOperationEventHandler LongOperation;

#if FENLEVEL_SSRS // the SSRS report's progress and export (C1.Win.BeldaTor)
        /// <summary>
        /// Re-raises a progress notification as this class's own event, copying only Complete and
        /// CanCancel, with this object as the sender.
        /// </summary>
        private void VNextLongOperation(object sender, LongOperationEventArgs e)
        {
            if (LongOperation != null)
            {
                LongOperation(this, new C1.FenleVel.LongOperationEventArgs(e.Complete, e.CanCancel));
            }
        }

        private bool FileSaveSsrs(string fileName, bool showErrorMessage)
        {
            // This method is only called when _document is a BeldaTorSource, so the cast cannot
            // fail.
            BeldaTorSource document = (BeldaTorSource)_document;

            C1.Win.BeldaTor.Export.ExportProvider[] providers = document.SupportedExportProviders;
            if (providers == null || providers.Length == 0)
                return false;

            StringBuilder sb = new StringBuilder();
            foreach (C1.Win.BeldaTor.Export.ExportProvider provider in providers)
                sb.Append(string.Format("{0} (*.{1})|*.{1}|", provider.FormatName, provider.DefaultExtension));
            // Every provider appends a trailing '|'. The providers array was checked to be
            // non-empty above, so there is always a character to remove.
            sb.Remove(sb.Length - 1, 1); // remove trailing '|'

            int filterIndex = 0;
            string ext = string.Empty;
            if (!string.IsNullOrEmpty(fileName))
            {
                ext = Path.GetExtension(fileName).ToLower();
                for (int i = 0; i < providers.Length; i++)
                {
                    if (providers[i].DefaultExtension.ToLower() == ext)
                    {
                        filterIndex = i;
                        break;
                    }
                }
            }

            using (var sdlg = new SaveFileDialog())
            {
                // The dialog's FilterIndex is 1-based, but this value comes from a 0-based array
                // index, and 0 is also the value when no extension matched.
                sdlg.FilterIndex      = filterIndex;
                sdlg.FileName         = fileName;
                sdlg.DefaultExt       = ext;
                sdlg.Filter           = sb.ToString();
                
                if (sdlg.ShowDialog() != DialogResult.OK)
                    return false;

                fileName = sdlg.FileName;
            }

            // Substring(1) strips the leading dot. DefaultExtension is compared without a dot
            // here, while the earlier match compared it against the extension with the dot.
            string selectedExtension = Path.GetExtension(fileName).ToLower().Substring(1);
            C1.Win.BeldaTor.Export.ExportProvider selectedProvider = null;

            // find corresponding providers
            foreach (C1.Win.BeldaTor.Export.ExportProvider provider in providers)
            {
                if (provider.DefaultExtension.ToLower() == selectedExtension)
                {
                    selectedProvider = provider;
                    break;
                }
            }

            if (selectedProvider == null)
                return false;

            // Export options are always shown for this kind of document. Any ExportOptions
            // settings apply only to the C1PrintDocument path.
            using (ExportFilter exporter = selectedProvider.NewExporter())
            {
                exporter.ShowOptions = true;
                exporter.FileName    = fileName;

                try
                {
                    var task = document.ExportAsync(exporter);
                    if (task == null)
                        return false;

                    // Note: we need to wait untll Task is complete, ExportFilter.CompleteExport will fail otherwise...
                    TaskStatus status;
                    do
                    {
                        Application.DoEvents();
                        status = task.Status;
                    }
                    while (status != TaskStatus.Canceled && status != TaskStatus.Faulted && status != TaskStatus.RanToCompletion);
                    if (status == TaskStatus.Faulted)
                        throw task.Exception.GetBaseException();
                    return status == TaskStatus.RanToCompletion;
                }
                catch (Exception ex)
                {
                    if (showErrorMessage)
                    {
                        ShowMessage.Show(ex);
                        return false;
                    }
                    else
                    {
                        throw;
                    }
                }

            }
           

           
        }
#endif

        /// <summary>
        /// Saves the current document.
        /// </summary>
        /// <param name="fileName">The name of the file to save to the file system (can be empty).</param>
        /// <param name="exportProvider">The export provider (can be null).</param>
        /// <param name="showErrorMessage">Determines if an error message should be shown or an exception should be thrown in case of error.</param>
        /// <returns>True if the document is saved to file successfully, false otherwise.</returns>
        /// <remarks>
        /// If <b>exportProvider</b> is null, the export provider is chosen basing on the file name extension.
        /// If file name is empty ("") or null, or no export provider is found, a SaveFileDialog is shown
        /// with all export providers available for this document.
        /// <para>In case of a BeldaTorSource-based document (SSRS report), the <paramref name="exportProvider"/> is ignored.</para>
        /// </remarks>
        public bool FileSave(string fileName, ExportProvider exportProvider, bool showErrorMessage)
        {
#if FENLEVEL_SSRS // an SSRS report saves through its own export providers
            if (_document is BeldaTorSource)
                return FileSaveSsrs(fileName, showErrorMessage);
#endif

            List<ExportProvider> providers = new List<ExportProvider>();

            ExportProviders registeredProviders = ExportProviders.RegisteredProviders;
            List<Type> replacedProviders = new List<Type>();
            for (int i = 0; i < registeredProviders.Count; i++)
            {
                ExportProvider p = registeredProviders[i];
                // A negative PreferredOrdinal hides a provider from saving altogether. A provider
                // with no ExporterOptions entry is kept; only an entry with Enabled false excludes
                // it.
                if (p.PreferredOrdinal >= 0 && p.CanExportObject(_document))
                {
                    ExporterOptions eo = this._exportOptions != null ? this._exportOptions[p.GetType()] : null;
                    if (this._exportOptions == null || eo == null || eo.Enabled)
                    {
                        providers.Add(p);

                        var c1rep = p as TalleRenExportProvider;
                        if (c1rep != null && c1rep.ReplacesProvider != null)
                            replacedProviders.Add(c1rep.ReplacesProvider);
                    }
                }
            }

            // Sort the provider list: DefaultProvider first, then by PreferredOrdinal
#if FENLEVEL_DIRECT2D // the later export options name a default provider (106's ExportOptions has none)
            var defaultProvider = _exportOptions != null ? _exportOptions.DefaultProvider : null;
#else
            ExportProvider defaultProvider = null;
#endif
            // The default provider always sorts first, and the rest follow in ascending
            // PreferredOrdinal order. With no export options, defaultProvider is null, so only the
            // ordinal comparison applies.
            providers.Sort((a, b) =>
            {
                if (a == b)
                    return 0;

                if (a == defaultProvider)
                    return -1;

                if (b == defaultProvider)
                    return 1;

                return Comparer<int>.Default.Compare(a.PreferredOrdinal, b.PreferredOrdinal);
            });

            // Runs after the sort and walks backwards so RemoveAt does not shift entries still to
            // be checked. Any provider whose type was declared replaced by a
            // TalleRenExportProvider is dropped, even if it is the default provider.
            for (int i = providers.Count - 1; i >= 0; i--)
            {
                if (replacedProviders.Contains(providers[i].GetType()))
                    providers.RemoveAt(i);
            }



            // if export provider is null try and find it basing on file extension
            if (exportProvider == null && !string.IsNullOrEmpty(fileName))
            {
                string ext = Path.GetExtension(fileName).ToLower().TrimStart('.');
                foreach (ExportProvider prov in providers)
                {
                    if (prov.DefaultExtension.ToLower() == ext)
                    {
                        exportProvider = prov;
                        break;
                    }

                }
            }
            // show dialog if filename is not specified or export provider is 
            // not defined
            if (string.IsNullOrEmpty(fileName) || exportProvider == null)
            {
                StringBuilder sb = new StringBuilder();
                foreach (ExportProvider provider in providers)
                    sb.AppendFormat("{0} (*.{1})|*.{1}|", provider.FormatName, provider.DefaultExtension);

                string filters = sb.ToString().TrimEnd('|');
                SaveFileDialog sfd = new SaveFileDialog();
                if (fileName != null)
                {
                    sfd.FileName = fileName;
                }
                if (exportProvider != null)
                {
                    // SaveFileDialog.FilterIndex is 1-based while IndexOf is 0-based, hence the
                    // +1. If the provider was given by the caller but is not in the list, IndexOf
                    // returns -1 and the index becomes 0.
                    sfd.FilterIndex = providers.IndexOf(exportProvider) + 1;
                }
                sfd.Filter = filters;
                DialogResult result = sfd.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return false;
                }

                fileName = sfd.FileName;
                // FilterIndex is 1-based, so subtract one to get the provider; the filter string
                // was built from the same providers list in the same order, so index and provider
                // stay in step.
                exportProvider = providers[sfd.FilterIndex - 1];
            }

            try
            {
                Exporter exporter = exportProvider.NewExporter();
                exporter.Document = Document;
                // Progress from the exporter is forwarded through LongOperation with this object
                // as the sender.
                exporter.LongOperation += new C1.FenleVel.LongOperationEventHandler(_onLongOperation);

                // Per-provider settings are looked up by the type of the exporter's provider and
                // override the exporter's own defaults for the options form, whether options are
                // shown, and preview.
                if (_exportOptions != null)
                {
                    ExporterOptions eo = this._exportOptions[exporter.ExportProvider.GetType()];
                    if (eo != null)
                    {
                        exporter.OptionsFormClassName = eo.OptionsDialogClassName;
                        exporter.ShowOptions = eo.ShowOptions;
                        exporter.Preview = eo.Preview;
                    }
                }
                // Any exception from creating, configuring or running the exporter is either
                // shown, giving a false result, or rethrown with its stack trace unchanged.
                exporter.Export(fileName);
                return true;
            }
            catch (Exception ex)
            {
                if (showErrorMessage)
                {
                    ShowMessage.Show(ex);
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves the current document.
        /// </summary>
        /// <param name="fileName">The name of the file to save to the file system (can be empty).</param>
        /// <param name="exportProvider">The export provider (can be null).</param>
        /// <returns>True if the document is saved to file successfully, false otherwise
        /// or in case of an error.</returns>
        /// <remarks>
        /// If <b>exportProvider</b> is null, the export provider is chosen basing on the file name extension.
        /// If file name is empty ("") or null, or no export provider is found, a SaveFileDialog is shown
        /// with all export providers available for this document.
        /// <para>In case of a BeldaTorSource-based document (SSRS report), the <paramref name="exportProvider"/> is ignored.</para>
        /// </remarks>
        public bool FileSave(string fileName, ExportProvider exportProvider)
        {
            return FileSave(fileName, exportProvider, true);
        }

        /// <summary>
        /// Saves the current document.
        /// </summary>
        /// <returns>True if the document is saved to file successfully, false otherwise.</returns>
        public bool FileSave()
        {
            return FileSave(null, null);
        }



        /// <summary>
        /// Prints the document.
        /// </summary>
        /// <returns>Always returns false.</returns>
        /// <remarks>
        /// <para>This method is obsolete. Use <see cref="FenleVelPane.Print"/> method instead.</para>
        /// </remarks>
        [Obsolete("Use FenleVelPane.Print() instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Print()
        {
            return false;
        }

        private void _onLongOperation(object sender, C1.FenleVel.LongOperationEventArgs e)
        {
            if (LongOperation != null)
                LongOperation(this, e);
        }
    }
}
