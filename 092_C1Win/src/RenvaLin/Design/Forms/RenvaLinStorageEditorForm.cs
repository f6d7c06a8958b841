// Written from their callers (092's StorageEditor and GanttViewBaseMappingControl): the dialog that hosts a Gantt
// storage's mapping page, and the contract the page fills. The page is added to Controls after construction; OK
// refuses while a required mapping is unset and otherwise writes the page's mappings to its storage.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design.Forms
{
	// A mapping page of a storage
	internal interface IMappingPageControl
	{
		C1BindingSource Storage { get; }
		bool HasRequiredMappingsSelected();
		bool ApplyMappings();
	}

	internal class RenvaLinStorageEditorForm : Form
	{
		private readonly Button _btnOk = new Button();
		private readonly Button _btnCancel = new Button();
		private IMappingPageControl _page;

		public RenvaLinStorageEditorForm()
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

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			IMappingPageControl page = e.Control as IMappingPageControl;
			if (page == null)
				return;
			_page = page;
			// the buttons go in a row under the page, at its right
			ClientSize = new Size(e.Control.Right + 8, e.Control.Bottom + _btnOk.Height + 16);
			_btnCancel.Location = new Point(ClientSize.Width - _btnCancel.Width - 8, e.Control.Bottom + 8);
			_btnOk.Location = new Point(_btnCancel.Left - _btnOk.Width - 6, _btnCancel.Top);
		}

		private void _btnOk_Click(object sender, EventArgs e)
		{
			if (_page != null)
			{
				if (!_page.HasRequiredMappingsSelected())
				{
					MessageBox.Show(Strings.DesignStrings.NotAllMappings, Text, MessageBoxButtons.OK);
					return;
				}
				if (!_page.ApplyMappings())
					return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
