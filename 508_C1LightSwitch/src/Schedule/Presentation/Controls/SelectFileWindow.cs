/*
 * Child window that lets the user pick a file to read or write, then passes the opened stream and
 * its format to Handler. Mode selects between an open dialog and a save dialog. With automation
 * available, Show goes straight to the dialog and Handler runs as soon as a file is chosen.
 * Otherwise the window is shown and Handler runs on close, if OK was pressed and a stream exists.
 * InvokeHandler closes the stream right after Handler returns, so Handler must finish using it
 * before then.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.Automation;
using System.Windows;
using System.Windows.Controls;
using C1.MisaVia;
using Microsoft.LightSwitch.Presentation.Extensions;
using C1.LightSwitch.Schedule.Resources;
using System.Diagnostics.CodeAnalysis;
namespace C1.LightSwitch.Schedule.Presentation.Controls
{
    public partial class SelectFileWindow : ChildWindow
    {
        /// <summary>
        /// InvokeHandler calls this directly, so it must be assigned before a file is chosen.
        /// </summary>
        public Action<Stream, FileFormatEnum> Handler = null;
        /// <summary>
        /// Filter text from the "ImportExportFilter" resource, used by both dialogs.
        /// </summary>
        string SupportedFilters;
        public SelectFileWindow()
        {
            this.InitializeComponent();
            // Reading is the default. Any value other than Read selects the save dialog.
            this.Mode = FileAccess.Read;
            LocalizedStrings l = new LocalizedStrings();
            this.OKButton.Content = l["OK"];
            this.CancelButton.Content = l["Cancel"];
            this.BrowseButton.Content = l["Browse"];
            this.Title = l["SelectFileWindow"];
            this.SupportedFilters = l["ImportExportFilter"];
        }

        public FileAccess Mode { get; set; }
        /// <summary>
        /// Assigned when a file is chosen; null until then.
        /// </summary>
        public Stream FileStream { get; private set; }
        public FileFormatEnum FileFormat { get; private set; }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible",
            Justification = "Because Silverlight implementations for FileStream and Stream don't derive from MarshalByRefObject.")]
        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            if (Mode == FileAccess.Read)
            {
                OpenFileDialog ofd = new OpenFileDialog()
                {
                    Filter = this.SupportedFilters,
                    Multiselect = false
                };
                if (ofd.ShowDialog() == true)
                {
                    // Multiselect is off, so File is the single chosen file.
                    FileTextBox.Text = ofd.File.Name;
                    FileTextBox.IsReadOnly = true;
                    FileStream = ofd.File.OpenRead();
                    // The filter list has "All" first, so index 2 is ".ics" and is treated as iCal.
                    // Every other index is treated as XML.
                    FileFormat = ofd.FilterIndex == 2 ? FileFormatEnum.iCal : FileFormatEnum.XML;
                    // With automation available the window is never shown, so the handler is
                    // called here rather than on close.
                    if (AutomationFactory.IsAvailable)
                    {
                        InvokeHandler();
                    }
                }
            }
            else
            {
                SaveFileDialog sfd = new SaveFileDialog()
                {
                    Filter = this.SupportedFilters
                };
                if (sfd.ShowDialog() == true)
                {
                    // SafeFileName holds the file name without its folder path.
                    FileTextBox.Text = sfd.SafeFileName;
                    FileTextBox.IsReadOnly = true;
                    FileStream = sfd.OpenFile();
                    // Uses the same filter-index rule as the open dialog.
                    FileFormat = sfd.FilterIndex == 2 ? FileFormatEnum.iCal : FileFormatEnum.XML;
                    if (AutomationFactory.IsAvailable)
                    {
                        InvokeHandler();
                    }
                }
            }
        }

        private void InvokeHandler()
        {
            this.Handler(this.FileStream, this.FileFormat);
            this.FileStream.Close();
        }

        /// <summary>
        /// Subscribed only when the window itself is shown. The handler runs when OK set
        /// DialogResult to true and a file was opened.
        /// </summary>
        private void SelectFileWindow_Closed(object sender, EventArgs e)
        {
            if (this.DialogResult.Value && this.FileStream != null)
                this.InvokeHandler();
        }

        /// <summary>
        /// Hides ChildWindow.Show, so a call made through a ChildWindow reference runs the base
        /// method and skips this branching.
        /// </summary>
        public new void Show()
        {
            if (AutomationFactory.IsAvailable)
            {
                this.BrowseButton_Click(this, new RoutedEventArgs());
            }
            else
            {
                this.Closed += SelectFileWindow_Closed;
                base.Show();
            }
        }
    }
}
