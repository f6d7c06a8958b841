// Written from its callers (501's StorageEditor and MisaViaActionList): the dialog that hosts one storage's mapping
// page. The page is added to Controls after construction; OK checks the page and writes it to its storage, as the
// data form's OK does for its seven pages; Cancel leaves the storage as it was.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design.Forms
{
	internal class StorageEditorForm : Form
	{
		private readonly Button _btnOk = new Button();
		private readonly Button _btnCancel = new Button();
		private Control _page;

		public StorageEditorForm()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			_btnOk.Text = "OK";
			_btnCancel.Text = "Cancel";
			_btnCancel.DialogResult = DialogResult.Cancel;
			_btnOk.Click += new EventHandler(_btnOk_Click);
			Controls.Add(_btnOk);
			Controls.Add(_btnCancel);
			AcceptButton = _btnOk;
			CancelButton = _btnCancel;
		}

		// The mapping page (a BaseMappingControl of its storage's type)
		internal Control Page
		{
			get { return _page; }
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control == _btnOk || e.Control == _btnCancel)
				return;
			_page = e.Control;
			// the buttons go in a row under the page, at its right
			ClientSize = new Size(_page.Right + 8, _page.Bottom + _btnOk.Height + 16);
			_btnCancel.Location = new Point(ClientSize.Width - _btnCancel.Width - 8, _page.Bottom + 8);
			_btnOk.Location = new Point(_btnCancel.Left - _btnOk.Width - 6, _btnCancel.Top);
		}

		protected virtual void _btnOk_Click(object sender, EventArgs e)
		{
			dynamic page = _page;
			if (page != null)
			{
				if (!page.Validate())
				{
					MessageBox.Show(Localization.DesignStrings.Misc.NotAllMappings, "MisaVia", MessageBoxButtons.OK);
					return;
				}
				page.UpdateStorage();
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
