// The modal script form that the script property editor (ScriptEditor) opens: written from that caller, which
// creates it, sets and reads Script and shows it modally; only an OK result gives the edited text back.
using System.Windows.Forms;

namespace C1.Win.TalleRen.Design
{
	/// <summary>The modal editor of a script or expression: a text box with OK and Cancel.</summary>
	internal partial class ScriptEditorForm : Form
	{
		readonly TextBox _text = new TextBox();

		public ScriptEditorForm()
		{
			Text = "Script";
			_text.Multiline = true;
			_text.Dock = DockStyle.Fill;
			Button ok = new Button(), cancel = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Dock = DockStyle.Bottom;
			Controls.Add(_text);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Script
		{
			get { return _text.Text; }
			set { _text.Text = value; }
		}
	}
}
