/*
 * Lets the user choose a file to save grid data to, opens it for writing and passes the stream to
 * a callback. When AutomationFactory is available, Show never displays the window: it opens the
 * save dialog with all four formats, reads the format from the chosen filter and calls the
 * callback at once. Otherwise the window is shown, the format is picked in the combo box before
 * browsing, and the callback runs when the window closes with OK.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices.Automation;
using C1.Silverlight.FlexGrid;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    public partial class SelectFileWindow : ChildWindow
    {
        /// <summary>
        /// Filters are SaveFileDialog label|pattern pairs. The order in SupportedFilters sets the
        /// 1-based indexes read back in BrowseButton_Click, so reordering it changes which format
        /// is chosen.
        /// </summary>
        string SupportedFilters;
        string CsvFilter;
        string HtmlFilter;
        string TextFilter;
        string ExcelFilter;

        /// <summary>
        /// Excel output goes to Exporter and every other format goes to Handler with its
        /// FileFormat. The callback for the chosen format must be set before a file is picked.
        /// </summary>
        public Action<Stream, FileFormat> Handler;
        public Action<Stream> Exporter;
        bool IsExcel;

        public SelectFileWindow()
        {
            InitializeComponent();
            Mode = FileAccess.Write;
            OKButton.Content = "OK";
            CancelButton.Content = "Cancel";
            BrowseButton.Content = "Browse";
            Title = "Select File Dialog";
            SupportedFilters = "CSV (*.csv)|*.csv|HTML (*.html)|*.html|Text (*.txt)|*.txt|Excel (*.xlsx)|*.xlsx";
            CsvFilter = "CSV (*.csv)|*.csv";
            HtmlFilter = "HTML (*.html)|*.html";
            TextFilter = "Text (*.txt)|*.txt";
            ExcelFilter = "Excel (*.xlsx)|*.xlsx";
            if (!AutomationFactory.IsAvailable)
            {
                FileTypeLabel.Visibility = Visibility.Visible;
                FileTypeCombo.Visibility = Visibility.Visible;
            }
        }

        public FileAccess Mode { get; set; }

        public Stream FileStream { get; private set; }

        public FileFormat FileFormat { get; private set; }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            if (Mode == FileAccess.Write)
            {
                var filter = SupportedFilters;
                // Index 4 preselects Excel in the full four-entry list.
                int filterIndex = 4;
                if(!AutomationFactory.IsAvailable)
                {
                    IsExcel = false;
                    filterIndex = 1;
                    // Combo index 0 is CSV, 1 is HTML and 2 is Text. Any other index, including -1
                    // when nothing is selected, falls to Excel, which leaves FileFormat unchanged
                    // because Exporter does not take it.
                    switch (FileTypeCombo.SelectedIndex)
                    {
                        case 0:
                            filter = CsvFilter;
                            FileFormat = FileFormat.Csv;
                            break;
                        case 1:
                            filter = HtmlFilter;
                            FileFormat = FileFormat.Html;
                            break;
                        case 2:
                            filter = TextFilter;
                            FileFormat = FileFormat.Text;
                            break;
                        default:
                            filter = ExcelFilter;
                            IsExcel = true;
                            break;
                    }
                }
                var dlg = new SaveFileDialog()
                {
                    Filter = filter,
                    FilterIndex = filterIndex
                };

                if (dlg.ShowDialog() == true)
                {
                    FileTextBox.Text = dlg.SafeFileName;
                    // Locking the name and the type keeps the selected format in step with the
                    // stream that is already open.
                    FileTextBox.IsReadOnly = true;
                    FileTypeCombo.IsEnabled = false;

                    FileStream = dlg.OpenFile();
                    if (AutomationFactory.IsAvailable)
                    {
                        IsExcel = false;
                        // For example, picking the HTML filter gives index 2, so FileFormat
                        // becomes Html.
                        switch (dlg.FilterIndex)
                        {
                            case 1:
                                FileFormat = FileFormat.Csv;
                                break;
                            case 2:
                                FileFormat = FileFormat.Html;
                                break;
                            case 3:
                                FileFormat = FileFormat.Text;
                                break;
                            case 4:
                                IsExcel = true;
                                break;
                        }
                        // No window is shown on this path, so the callback runs right away.
                        InvokeHandler();
                    }
                }
            }
        }

        private void InvokeHandler()
        {
            if (IsExcel)
            {
                Exporter.Invoke(FileStream);
            }
            else
            {
                Handler.Invoke(FileStream, FileFormat);
            }

            // The stream is closed here after the callback writes, so a callback must not keep it
            // for later use.
            FileStream.Close();
        }

        private void SelectFileWindow_Closed(object sender, EventArgs e)
        {
            // Writing happens only when the window closed through OK after Browse opened a file.
            if (DialogResult.Value && FileStream != null)
            {
                InvokeHandler();
            }
        }

        /// <summary>
        /// This hides ChildWindow.Show rather than overriding it, so a call through a ChildWindow
        /// reference skips this logic.
        /// </summary>
        public new void Show()
        {
            if (AutomationFactory.IsAvailable)
            {
                BrowseButton_Click(this, new RoutedEventArgs());
            }
            else
            {
                Closed += SelectFileWindow_Closed;
                base.Show();
            }
        }
    }
}
