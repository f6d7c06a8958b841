using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Win7Pack.Localization;

namespace C1.Win.C1Win7Pack.Design
{
	/// <summary>
	/// Drop-down of <see cref="MultilineStringEditor"/>: a multiline text box with Apply (Ctrl+Enter),
	/// Cancel (Esc) and, for the task dialog texts that take links, Insert Hyperlink (Ctrl+K).
	/// </summary>
	internal class MultilineStringEditorUI : UserControl
	{
		private TextBox _textBox;
		private Button _applyButton;
		private Button _cancelButton;
		private Button _linkButton;
		private bool _supportHyperlinks;

		public MultilineStringEditorUI()
		{
			_textBox = new TextBox();
			_textBox.Multiline = true;
			_textBox.AcceptsReturn = true;
			_textBox.AcceptsTab = true;
			_textBox.ScrollBars = ScrollBars.Both;
			_textBox.Dock = DockStyle.Fill;
			_textBox.KeyDown += OnTextBoxKeyDown;

			_applyButton = new Button();
			_applyButton.Text = DesignStrings.MultilineStringEditorUI.Apply;
			_applyButton.AutoSize = true;
			_applyButton.Click += delegate { Close(false); };
			_cancelButton = new Button();
			_cancelButton.Text = DesignStrings.MultilineStringEditorUI.Cancel;
			_cancelButton.AutoSize = true;
			_cancelButton.Click += delegate { Close(true); };
			_linkButton = new Button();
			_linkButton.Text = DesignStrings.MultilineStringEditorUI.InsertHyperlink;
			_linkButton.AutoSize = true;
			_linkButton.Visible = false;
			_linkButton.Click += delegate { InsertHyperlink(); };

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.AutoSize = true;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Controls.Add(_cancelButton);
			buttons.Controls.Add(_applyButton);
			buttons.Controls.Add(_linkButton);

			Controls.Add(_textBox);
			Controls.Add(buttons);
			Size = new Size(256, 149);
		}

		/// <summary>The text being edited.</summary>
		public string EditableText
		{
			get { return _textBox.Text; }
			set { _textBox.Text = value; }
		}

		/// <summary>Whether the edited property takes hyperlinks (shows Insert Hyperlink).</summary>
		public bool SupportHyperlinks
		{
			get { return _supportHyperlinks; }
			set
			{
				_supportHyperlinks = value;
				_linkButton.Visible = value;
			}
		}

		/// <summary>Whether the task dialog has its hyperlinks enabled (enables Insert Hyperlink).</summary>
		public bool EnableHyperlinks
		{
			get { return _linkButton.Enabled; }
			set { _linkButton.Enabled = value; }
		}

		/// <summary>The service that closes the drop-down.</summary>
		public IWindowsFormsEditorService EditorService { get; set; }

		/// <summary>Set when the edit is cancelled; the editor then keeps the old value.</summary>
		public bool Cancel { get; set; }

		private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter && e.Control)
			{
				e.SuppressKeyPress = true;
				Close(false);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.SuppressKeyPress = true;
				Close(true);
			}
			else if (e.KeyCode == Keys.K && e.Control && _supportHyperlinks && _linkButton.Enabled)
			{
				e.SuppressKeyPress = true;
				InsertHyperlink();
			}
		}

		/// <summary>
		/// Wraps the selected text in a task dialog link, &lt;a href="..."&gt;text&lt;/a&gt;, and selects
		/// the empty address for typing.
		/// </summary>
		private void InsertHyperlink()
		{
			int start = _textBox.SelectionStart;
			string link = "<a href=\"\">" + _textBox.SelectedText + "</a>";
			_textBox.SelectedText = link;
			_textBox.Select(start + 9, 0);
			_textBox.Focus();
		}

		private void Close(bool cancel)
		{
			Cancel = cancel;
			if (EditorService != null)
				EditorService.CloseDropDown();
		}
	}
}
