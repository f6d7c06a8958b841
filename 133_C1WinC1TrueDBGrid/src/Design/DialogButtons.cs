// Written for the dialogs written here (GridColumnEditorForm2, StyleEditorForm, ValueListForm): their common frame.
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Design
{
	internal static class DialogButtons
	{
		/// <summary>Lays a dialog out: its body filling it, OK and Cancel below (Enter and Escape press them).</summary>
		internal static void Layout(Form form, string text, Size size, params Control[] body)
		{
			form.Text = text;
			form.ClientSize = size;
			form.StartPosition = FormStartPosition.CenterParent;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
			form.Controls.AddRange(body);
			form.Controls.Add(cancel);
			form.Controls.Add(ok);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
		}
	}
}
