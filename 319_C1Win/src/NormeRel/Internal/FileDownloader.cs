/*
 * Downloads a remote file to a local path with WebClient while a modal progress dialog is shown.
 * The download starts when the dialog loads. Progress and completion events update the dialog's
 * bar, status text and button. The one button cancels while running and closes afterwards. Execute
 * reports success only when the dialog closes with OK.
 */
using System;
using System.Collections;			// ArrayList
using System.Windows.Forms;
using System.Net;
using System.ComponentModel;		// ProgressChangedEventArgs

namespace C1.Win.NormeRel.Internal
{
	internal class FileDownloader : IDisposable
	{
		private WebClient client;
		private string remotePath;
		private string localPath;
		private ProgressForm form;

		/// <summary>
		/// webPath must be an absolute URI string; form_Load builds a Uri from it, and the
		/// constructor throws otherwise.
		/// </summary>
		public FileDownloader(string webPath, string localPath)
		{
			this.remotePath = webPath;
			this.localPath = localPath;

			client = new WebClient();
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);

			form = new ProgressForm();
			form.Text = StringResources.sDownloadingFileForm;
			form.Load += new EventHandler(form_Load);
			form.ButtonClick += new EventHandler(form_ButtonClick);
			// The button's DialogResult starts as Cancel and is switched by the completion
			// handler, so the same button serves to cancel, close or dismiss an error.
			form.Button.DialogResult = DialogResult.Cancel;
			form.Button.Text = StringResources.sDownloadingFileFormCancelButton;

			form.SetStatus(StringResources.sDownloadingStatusInProgress);
		}

		public bool Execute()
		{
			// Blocks until the dialog closes; closing it any other way than the OK button after a
			// successful download returns false.
			return form.ShowDialog() == DialogResult.OK;
		}

		public void Dispose()
		{
			form.Load -= new EventHandler(form_Load);
			form.ButtonClick -= new EventHandler(form_ButtonClick);
			form.Dispose();
			client.Dispose();
		}

		private void form_Load(object sender, EventArgs e)
		{
            // Starting in Load ties the download to the dialog, so its events arrive while the
            // dialog is shown.
            Uri webUri = new Uri(remotePath);
            // web download
            client.DownloadFileAsync(webUri, (localPath));
		}

		private void form_ButtonClick(object sender, EventArgs e)
		{
			Button but = sender as Button;
			if (but == null) return;
			// After completion the button's DialogResult is OK or No, so clicks then no longer
			// cancel.
			if (but.DialogResult == DialogResult.Cancel)
			{
				client.CancelAsync();
			}
		}

        private void client_DownloadProgressChanged(object s, DownloadProgressChangedEventArgs e)
		{
			// WebClient events may arrive off the UI thread, so the call is re-posted to the
			// form's thread.
			if (form.InvokeRequired)
			{
                DownloadProgressChangedEventHandler del = new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
				form.Invoke(del, new object[] {s, e});
				return;
			}

            form.SetProgressValue(e.ProgressPercentage);
            form.SetStatus(StringResources.sDownloadingStatusInProgress);

        }

        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
            if (e.Error != null)
            {
                // No makes Execute return false; the button keeps its cancel caption.
                form.Button.DialogResult = DialogResult.No;
				form.SetStatus(string.Format(StringResources.sDownloadingStatusFinishedWithError, e.Error.Message));
            }
            else
			{
				form.Button.Text = StringResources.sDownloadingFileFormCloseButton;
                form.SetStatus(StringResources.sDownloadingStatusSuccessfullyCompleted);
			    form.Button.DialogResult = DialogResult.OK;
            }
		}
  
    }
}
