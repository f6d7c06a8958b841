// Written from its caller (C1DataView.ShowQueryBuilder): the view definition builder stands in no part.
// Its plainest working form: the view's definition statement (VDL) in a text box, applied on OK.
namespace C1.C1DataExtender
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Edits the definition of a <see cref="C1DataView"/>.
	/// </summary>
	internal class VDLBuilderForm : Form
	{
		private readonly C1DataView _view;
		private readonly TextBox _text = new TextBox();

		public VDLBuilderForm(C1DataView view)
		{
			if (view == null)
				throw new ArgumentNullException("view");
			_view = view;
			Text = "View Definition";
			Width = 560;
			Height = 320;
			_text.Multiline = true;
			_text.ScrollBars = ScrollBars.Both;
			_text.Dock = DockStyle.Fill;
			_text.Text = view.Definition;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			Controls.Add(_text);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The definition as edited.</summary>
		internal string DefinitionText
		{
			get { return _text.Text; }
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
				_view.Definition = _text.Text;
			base.OnFormClosed(e);
		}
	}
}
