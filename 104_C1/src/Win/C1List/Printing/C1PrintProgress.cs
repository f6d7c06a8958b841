using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <summary>
	/// The window that shows how far the list's print document has been built and lets the user cancel it.
	/// Written from its callers, no list part holds it: PrintInfo shows it while it builds a document
	/// (TxtTitle from ProgressCaption, Show, Activate, disables its CancelButton once the document is built) and
	/// C1PrintTrueDBGridNew writes each row's progress to TxtPrinting and stops with PrintCancelException once
	/// CancelClicked is set.
	/// </summary>
	internal class C1PrintProgress : Form
	{
		private readonly Label _text;
		private readonly Button _cancel;
		private bool _cancelClicked;

		public C1PrintProgress()
		{
			_text = new Label();
			_text.AutoSize = false;
			_text.TextAlign = ContentAlignment.MiddleLeft;
			_text.SetBounds(12, 12, 300, 40);
			_text.Text = Localization.Strings.PreparingDocument;

			_cancel = new Button();
			_cancel.Text = "Cancel";
			_cancel.SetBounds(237, 60, 75, 23);
			_cancel.Click += new EventHandler(OnCancelClick);

			SuspendLayout();
			Text = "Printing";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(324, 95);
			Controls.Add(_text);
			Controls.Add(_cancel);
			CancelButton = _cancel;
			ResumeLayout(false);
		}

		/// <summary>The window's caption.</summary>
		public string TxtTitle
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>The line that says what is being done (the row being processed, the pass).</summary>
		public string TxtPrinting
		{
			get { return _text.Text; }
			set { _text.Text = value; _text.Refresh(); }
		}

		/// <summary>Set once the user has pressed Cancel (or Esc, or closed the window).</summary>
		public bool CancelClicked
		{
			get { return _cancelClicked; }
		}

		private void OnCancelClick(object sender, EventArgs e)
		{
			_cancelClicked = true;
			_cancel.Enabled = false;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// closed by the user while the document is built: that is a cancel too
			if (e.CloseReason == CloseReason.UserClosing)
				_cancelClicked = true;
			base.OnFormClosing(e);
		}
	}
}
