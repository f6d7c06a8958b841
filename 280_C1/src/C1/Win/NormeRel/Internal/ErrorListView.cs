/*
 * Shows validation errors in a details-style list with one row per error, each row tagged with its
 * ValidationError. Double-click, Enter and the context menu's Go to error item all raise
 * ErrorActivated with the first selected error. The Copy item writes the selected rows to the
 * clipboard as tab-separated text. The designer part builds the context menu and its items, so the
 * constructor must run InitializeComponent before any step that touches them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.NormeRel.Resources;
using System.Drawing;
using System.Text;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	internal partial class ErrorListView : ListView
	{
		/// <summary>
		/// Raised by double-click, Enter and Go to error; the args carry null when no row is
		/// selected.
		/// </summary>
		public event ErrorActivatedEventHandler ErrorActivated;

		internal const string WarningKey = "Warning";

		internal const string GenericErrorKey = "GenericError";

		internal const string FatalErrorKey = "FatalError";

		public ErrorListView()
		{
			// Must run first because InitializeContextMenu uses _miGotoError and
			// _contextMenuStrip, which are created here.
			this.InitializeComponent();
			this.InitializeImages();
			this.InitializeColumns();
			this.InitializeContextMenu();
		}

		public void ShowErrors(List<ValidationError> errors)
		{
			Items.Clear();
			// Clears the list first, so each call replaces the previous errors instead of
			// appending to them.
			foreach (ValidationError validateErrorDescription in errors)
			{
				// The image key depends only on the error's severity: ParseMode.V2 shows the fatal
				// icon and every other value shows the generic error icon.
				ListViewItem listViewItem = Items.Add(
					validateErrorDescription.Message, 
					((validateErrorDescription.Severity == ParseMode.V2) ? "FatalError" : "GenericError"));
				// A zero or negative error code or column is shown as an empty cell instead of a
				// number.
				listViewItem.SubItems.Add((validateErrorDescription.ErrorCode > 0) ? validateErrorDescription.ErrorCode.ToString() : "");
				listViewItem.SubItems.Add((validateErrorDescription.Column > 0) ? validateErrorDescription.Column.ToString() : "");
				// The Tag keeps the whole error so that SelectedError and CopyToClipboard can read
				// it back from the row.
				listViewItem.Tag = validateErrorDescription;
			}
		}

		public ValidationError SelectedError()
		{
			if (SelectedItems.Count > 0)
			{
				// With multi-selection, only the first selected row is returned.
				return SelectedItems[0].Tag as ValidationError;
			}
			return null;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (ErrorActivated != null)
			{
				this.ErrorActivated(this, new ErrorSelectedEventArgs(this.SelectedError()));
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// A handler that already set Handled in base.OnKeyDown stops Enter from raising
			// ErrorActivated.
			if (e.Handled)
			{
				return;
			}
			if (e.KeyCode == Keys.Return && ErrorActivated != null)
			{
				this.ErrorActivated(this, new ErrorSelectedEventArgs(this.SelectedError()));
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// Only the first column is resized, and it is kept 10 pixels narrower than the client
			// area; for example, a client width of 300 gives a column of 290.
			Columns[0].Width = ClientSize.Width - 10;
		}

		private void InitializeImages()
		{
			ImageList small = new ImageList();
			small.ColorDepth = ColorDepth.Depth24Bit;
			ImageList.ImageCollection images = small.Images;
			
			// The keys match WarningKey, GenericErrorKey and FatalErrorKey, which ShowErrors uses
			// to choose a row's icon.
			images.Add("Warning", Resources.Resources.warning);
			images.Add("GenericError", Resources.Resources.error);
			images.Add("FatalError", Resources.Resources.fatal_error);
			SmallImageList = small;
		}

		private void InitializeColumns()
		{
			Columns.Add(StringResources.Error);
		}

		private void InitializeContextMenu()
		{
			// Go to error is shown in bold because it raises the same ErrorActivated event as
			// double-click and Enter.
			_miGotoError.Font = new Font(_miGotoError.Font, FontStyle.Bold);
			this._contextMenuStrip.ItemClicked +=
				new ToolStripItemClickedEventHandler(this.OnContextMenuStripItemClicked);
			this._contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuStripOpening);
		}

		private void CopyToClipboard()
		{
			// The clipboard is cleared before the text is built, so an empty selection leaves the
			// clipboard empty.
			Clipboard.Clear();
			StringBuilder stringBuilder = new StringBuilder();
			foreach (ListViewItem listViewItem in SelectedItems)
			{
				ValidationError validateErrorDescription = listViewItem.Tag as ValidationError;
				if (listViewItem != null)
				{
					// Each selected row adds one line that holds the message, error code and
					// column, formatted with CopyText.
					stringBuilder.Append(string.Format(CopyText,
						validateErrorDescription.Message, validateErrorDescription.ErrorCode, validateErrorDescription.Column));
				}
			}
			if (stringBuilder.Length > 0)
				Clipboard.SetText(stringBuilder.ToString());
		}

		/// <summary>
		/// The menu is cancelled when nothing is selected, so the menu never offers Go to error or
		/// Copy without a row; Copy's Ctrl+C shortcut can still run with none.
		/// </summary>
		private void OnContextMenuStripOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (SelectedItems.Count == 0)
			{
				e.Cancel = true;
			}
		}

		private void OnContextMenuStripItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == _miGotoError)
			{
				if (ErrorActivated != null)
				{
					this.ErrorActivated(this, new ErrorSelectedEventArgs(this.SelectedError()));
					return;
				}
			}
			else if (e.ClickedItem == _miCopy)
			{
				CopyToClipboard();
			}
		}

		/// <summary>
		/// Built once when the type initializes, from resource labels; each entry is tab-separated
		/// and ends with CRLF.
		/// </summary>
		private static string CopyText = "{0}\t" + StringResources.Line + ":{1}\t" + StringResources.Column + ":{2}\r\n";
	}
}
