/*
 * Lets the user export the viewer's current document to one of its supported formats, pick where
 * to save it, and optionally open the result. SetViewer has to run first: it stores the viewer,
 * fills the format combo box from the document source's export providers and hooks up the
 * handlers. When the selection changes, the single-zip option is turned on only for the image
 * formats bmp, jpg, png and gif. The export click builds an exporter and a suggested name, then
 * asks for a zip file, a folder or a typed file. It then exports asynchronously, shows progress
 * and result in the pane's status text, and launches the output if asked.
 */
namespace C1.Xaml.FlexViewer.Views
{
    using System;

    using Windows.UI.Popups;
    using Windows.Storage;
    using Windows.Storage.Pickers;
    using Windows.System;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using System.Text.RegularExpressions;
    using C1.Xaml.Document;
    using C1.Xaml.Document.Export;
    using R = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer;

    internal sealed partial class ExportView : Page, IFlexViewerToolPanel
    {
        #region ** fields

        /// <summary>
        /// Set by SetViewer; the event handlers dereference it without a null check, so they depend
        /// on SetViewer having run.
        /// </summary>
        private C1FlexViewer _fv;

        #endregion

        #region ** ctor

        public ExportView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region ** public members

        /// <summary>
        /// The SelectionChanged handler is attached before the items are added and SelectedIndex is
        /// set to 0, so it runs for the first provider and sets the zip checkbox's enabled state
        /// from the start.
        /// </summary>
        void IFlexViewerToolPanel.SetViewer(C1FlexViewer fv)
        {
            _fv = fv;

            // If it is a phone, hide the option to "Open it after the export"
            if (EnvInfo.IsPhoneDevice)
            {
                showPreviewCheck.Visibility = Visibility.Collapsed;
            }
            else
            {
                showPreviewCheck.IsChecked = true;
            }

            // filter
            this.exportFilterCombo.SelectionChanged += this.ExportFilterCombo_SelectionChanged;
            // Combo item positions match indexes into SupportedExportProviders, and both handlers
            // rely on that to map the selection back to a provider.
            foreach (var provider in fv.Pane.DocumentSourceInternal.SupportedExportProviders)
            {
                this.exportFilterCombo.Items.Add(provider.FormatName);
            }
            this.exportFilterCombo.SelectedIndex = 0;

            // button
            this.exportButton.Click += this.ExportButton_Click;
        }

        /// <summary>
        /// A negative index (no selection) or one past the provider array is ignored. Otherwise the
        /// checkbox is enabled only for the four image extensions, the same ones the export handler
        /// treats as zip-or-folder output.
        /// </summary>
        private void ExportFilterCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int index = exportFilterCombo.SelectedIndex;
            if (index < 0)
                return;

            var ds = _fv.Pane.DocumentSourceInternal;
            if (ds != null)
            {
                var providers = ds.SupportedExportProviders;
                if (index < providers.Length)
                {
                    string defExt = providers[index].DefaultExtension;
                    switch (defExt)
                    {
                        case "bmp":
                        case "jpg":
                        case "png":
                        case "gif":
                            this.singleZipCheck.IsEnabled = true;
                            break;
                        default:
                            this.singleZipCheck.IsEnabled = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Holds no state that needs releasing when the panel hides.
        /// </summary>
        void IFlexViewerToolPanel.OnHiding()
        {
        }

        #endregion

        #region ** private members (-event members)

        /// <summary>
        /// Returns without any message if the source is busy, there are no pages, or the selection
        /// doesn't map to a provider.
        /// </summary>
        private async void ExportButton_Click(object sender, RoutedEventArgs e)
        {
            var pane = _fv.Pane;
            var docSrv = pane.DocumentSourceInternal;
            if(docSrv.IsBusy || !pane.HasPages)
                return;

            var providers = docSrv.SupportedExportProviders;
            int selectedIndex = exportFilterCombo.SelectedIndex;
            if (selectedIndex < 0 || selectedIndex >= providers.Length)
                return;

            var selectedProvider = providers[selectedIndex];
            var filter = selectedProvider.NewExporter();

            string docName = docSrv.DocumentName;
            if (string.IsNullOrEmpty(docName))
            {
                docName = R.DefaultDocumentName;
            }
            else
            {
                // Each slash, colon, backslash, dot or double quote becomes an underscore, e.g.
                // "a/b.c" gives "a_b_c", so the extension added later is the only dot in the
                // suggested name.
                docName = Regex.Replace(docName, @"[/:\\\.""]", @"_");
            }

            // For image formats this flag picks the branch below: a single zip file when checked,
            // a destination folder when not.
            filter.UseZipForMultipleFiles = singleZipCheck.IsChecked.Value;

            // file name
            string ext = selectedProvider.DefaultExtension;
            string fileName = string.Empty;

            switch (ext)
            {
                case "bmp":
                case "jpg":
                case "png":
                case "gif":

                    // For example "Report" with png gives "Report.png.zip".
                    string newName = docName + '.' + ext + ".zip";
                    if (filter.UseZipForMultipleFiles)
                    {
                        // ask single filename
                        FileSavePicker fp = new FileSavePicker();
                        fp.DefaultFileExtension = ".zip";
                        fp.FileTypeChoices.Add(R.ZipFilesText, new string[] { ".zip" });
                        fp.SuggestedFileName = newName;
                        // A cancelled picker returns null, which leaves fileName empty so the
                        // export is skipped.
                        filter.StorageFile = await fp.PickSaveFileAsync();
                        if (filter.StorageFile != null)
                        {
                            fileName = filter.StorageFile.Path;
                        }
                    }
                    else
                    {
                        // Ask destination folder.
                        FolderPicker fp = new FolderPicker();
                        fp.FileTypeFilter.Add("." + selectedProvider.DefaultExtension);
                        // The folder path is stored in fileName so that the empty check and the
                        // status text work the same way for folders and files.
                        filter.StorageFolder = await fp.PickSingleFolderAsync();
                        if (filter.StorageFolder != null)
                        {
                            fileName = filter.StorageFolder.Path;
                        }
                    }

                    break;

                default:

                    // For example "Report" with a pdf provider suggests "Report.pdf"; the picker
                    // offers only that provider's extension and starts in the Documents library.
                    newName = docName + '.' + selectedProvider.DefaultExtension;

                    // Ask a file name and type.
                    FileSavePicker savePicker = new FileSavePicker();
                    savePicker.DefaultFileExtension = '.' + selectedProvider.DefaultExtension;
                    savePicker.FileTypeChoices.Add(selectedProvider.FormatName, new string[] { '.' + selectedProvider.DefaultExtension });
                    savePicker.SuggestedFileName = newName;
                    savePicker.SuggestedStartLocation = PickerLocationId.DocumentsLibrary;
                    filter.StorageFile = await savePicker.PickSaveFileAsync();
                    if (filter.StorageFile != null)
                    {
                        fileName = filter.StorageFile.Path;
                    }

                    break;
            }

            // nothing picked
            if (fileName.Length <= 0)
                return;

            // Progress status is set before exporting. On failure it is cleared, an error dialog
            // names the document and exception message, and the method returns before the success
            // status and the launch.
            try
            {
                // status display and export
                _fv.Pane.StatusText = string.Format(R.ExportingFmt, fileName);
                await docSrv.ExportAsync(filter);
            }
            catch (Exception ex)
            {
                _fv.Pane.StatusText = string.Empty;
                var dlg = new MessageDialog(string.Format(R.FailedToExportFormat, docName, ex.Message), R.ErrorText);
                await dlg.ShowAsync();
                return;
            }
            _fv.Pane.StatusText = string.Format(R.FileSavedFormat, fileName);

            // open after exporting
            if (showPreviewCheck.IsChecked.Value)
            {
                // A folder export opens the chosen folder; otherwise the exporter's PreviewFile is
                // launched.
                if (filter.StorageFolder == null)
                {
                    // previewFile
                    await Launcher.LaunchFileAsync(filter.PreviewFile);
                }
                else
                {
                    // storageFolder
                    await Launcher.LaunchFolderAsync(filter.StorageFolder);
                }
            }
        }

        #endregion

        #region ** private members (others)

        /// <summary>
        /// Hands the viewer this page's header element.
        /// </summary>
        ViewHeader IFlexViewerToolPanel.GetViewHeader()
        {
            return viewHeader;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // The viewer itself hides the panel, so this page keeps no visibility state of its
            // own.
            _fv.HideToolPanel();
        }

        #endregion
    }
}
