/*
 * Shows a borderless pop-up with a multiline, docked text box and exposes that box's font and
 * text. On load it captures the mouse so that a press outside the form's screen bounds closes it.
 * A plain Enter closes it when CanClose allows. ShowDialog returns the form's DialogResult and
 * ignores the value from ShowDialogInternal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	internal class TextForm : C1.Win.DorviRo.Designer.PanelForm
	{
		private TextBox textBox1;
		private System.ComponentModel.Container components = null;

		public Font TextFont
		{
			get { return this.textBox1.Font; }
			set { this.textBox1.Font = value; }
		}

		/// <summary>
		/// Text is redirected to the text box, so the form's own caption cannot be reached through
		/// this property.
		/// </summary>
		public string Text
		{
			get { return this.textBox1.Text; }
			set { this.textBox1.Text = value; }
		}

		public TextForm() : base (null)
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Public method to show dialog
		public DialogResult ShowDialog()
		{
			this.ShowDialogInternal();
			return DialogResult;
		}
		#endregion

		#region Keyboard and Mouse events
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// The masked test is zero only when Ctrl is not held, so Ctrl+Enter goes on to base
			// handling.
			if (e.KeyCode == Keys.Return && ((e.Modifiers & Keys.Control) <= 0) &&
				this.CanClose) 
			{
				this.Close();
				return;
			}
			base.OnKeyDown (e);
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Capture routes presses outside the form to OnMouseDown.
            this.Capture = true;
        }

        protected override void OnMouseDown(MouseEventArgs e)
		{
			// Both the form's Location and MousePosition are in screen coordinates, so they can be
			// compared directly.
			Rectangle rect = new Rectangle(this.Location, Size);
			if (!rect.Contains(MousePosition))
				Close();

			base.OnMouseDown (e);
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.textBox1 = new TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.BorderStyle = BorderStyle.FixedSingle;
			this.textBox1.Dock = DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(136, 144);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "textBox1";
			this.textBox1.WordWrap = false;
			// 
			// TextForm
			// 
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1});
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "TextForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.Manual;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
