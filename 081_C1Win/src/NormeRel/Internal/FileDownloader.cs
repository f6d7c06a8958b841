/*
 * Downloads a file from a web address to a local path behind a modal progress dialog, and reports
 * whether the download succeeded. The constructor wires WebClient and ProgressForm events, and
 * Execute shows the dialog. The form's Load event starts the asynchronous download, and the
 * download's events update the form. On completion the handler switches the button's DialogResult,
 * which decides what ShowDialog returns.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.NormeRel.Internal
{
	internal class FileDownloader : IDisposable
	{
		private WebClient
			_webClient;
		private string
			_webPath,
			_localPath;
		private ProgressForm
			_progressForm;

		public FileDownloader(string webPath, string localPath)
		{
			_webPath = webPath;
			_localPath = localPath;

			_webClient = new WebClient();
			_webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompletedHandler);
			_webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChangedHandler);

			_progressForm = new ProgressForm();
			_progressForm.Text = StringResources.sDownloadingFileForm;
			_progressForm.Load += new EventHandler(ProgressFormLoadHandler);
			_progressForm.ButtonClick += new EventHandler(ProgressFormButtonClick);
			// Starting as Cancel means a click during the download closes the dialog with Cancel,
			// so Execute returns false and the click handler stops the transfer.
			_progressForm.Button.DialogResult = DialogResult.Cancel;
			_progressForm.Button.Text = StringResources.sDownloadingFileFormCancelButton;
			_progressForm.SetStatus(StringResources.sDownloadingStatusInProgress);
		}

		public bool Execute()
		{
			// Blocks until the button closes the dialog; only the OK result set on success gives
			// true.
			return _progressForm.ShowDialog() == DialogResult.OK;
		}

		public void Dispose()
		{
			_progressForm.Load -= new EventHandler(ProgressFormLoadHandler);
			_progressForm.ButtonClick -= new EventHandler(ProgressFormButtonClick);
			_progressForm.Dispose();

			_webClient.Dispose();
		}

		private void ProgressFormLoadHandler(object sender, EventArgs e)
		{
			// Starting here rather than in the constructor ensures the form exists before progress
			// or completion events try to update it.
			_webClient.DownloadFileAsync(new Uri(_webPath), _localPath);
		}

		private void ProgressFormButtonClick(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if (button == null)
				return;

			// After completion the button's result is OK or No, so a later click only closes the
			// dialog.
			if (button.DialogResult == DialogResult.Cancel)
			{
				_webClient.CancelAsync();
			}
		}

		private void DownloadProgressChangedHandler(object sender, DownloadProgressChangedEventArgs e)
		{
			// Progress can be raised off the UI thread, so the handler re-invokes itself on the
			// form's thread before touching controls.
			if (_progressForm.InvokeRequired)
			{
				DownloadProgressChangedEventHandler e1 = new DownloadProgressChangedEventHandler(DownloadProgressChangedHandler);
				_progressForm.Invoke(e1, new object[] { sender, e });
				return;
			}

			_progressForm.SetProgressValue(e.ProgressPercentage);
			_progressForm.SetStatus(StringResources.sDownloadingStatusInProgress);
		}

		private void DownloadFileCompletedHandler(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				// With No, the dialog closes as failed and Execute returns false.
				_progressForm.Button.DialogResult = DialogResult.No;
				_progressForm.SetStatus(string.Format(StringResources.sDownloadingStatusFinishedWithError, e.Error.Message));
				return;
			}

			_progressForm.Button.Text = StringResources.sDownloadingFileFormCloseButton;
			_progressForm.SetStatus(StringResources.sDownloadingStatusSuccessfullyCompleted);
			_progressForm.Button.DialogResult = DialogResult.OK;
		}
	}
}
