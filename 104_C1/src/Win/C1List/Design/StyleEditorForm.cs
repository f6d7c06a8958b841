using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List.Design
{
	/// <summary>
	/// The dialog of the column smart tag's heading and column style verbs: edits a copy of one style in
	/// a property grid; Style gives the edited copy, which the caller copies back on OK. It stood in no
	/// part (101_C1Win's StyleEditorForm edits the whole style collection); written from its callers in
	/// C1ColumnActionList.
	/// </summary>
	internal class StyleEditorForm : Form
	{
		private readonly Style _style;

		public StyleEditorForm(Style style)
		{
			_style = style.Clone();
			ClientSize = new Size(320, 400);
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;

			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = _style;

			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 36;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(ClientSize.Width - 170, 6);
			ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(ClientSize.Width - 85, 6);
			cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);

			Controls.Add(grid);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The edited copy of the style.</summary>
		public Style Style
		{
			get { return _style; }
		}
	}
}
