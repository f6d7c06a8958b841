/*
 * Borderless form holding a docked multiline, non-wrapping text box for editing EditorText in
 * EditorFont. It captures the mouse when loaded, and a mouse press outside its bounds closes it.
 * In OnKeyDown, Return without Control closes it if CanClose allows, and every other key goes to
 * the base handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.VeldeRix.Designer
{
	class TextEditorForm : DialogFormBase
	{
		System.Windows.Forms.TextBox textBox1;
		System.ComponentModel.Container components;
	
		// public and protected members
		public Font EditorFont
		{
			get { return textBox1.Font; }
			set { textBox1.Font = value; }
		}
		public string EditorText
		{
			get { return textBox1.Text; }
			set { textBox1.Text = value; }
		}
		
		public TextEditorForm() : base(null)
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public DialogResult RunDialog()
		{
			InteractiveEditEnd();
			return DialogResult;
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// A masked value of zero means Control is not held, so Return and Shift+Return both
			// close the form.
			if (e.KeyCode == Keys.Return && (e.Modifiers & Keys.Control) <= 0 && CanClose())
			{
				Close();
			}
			else
			{
				base.OnKeyDown(e);
			}
		}
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			// always capture ourselves
			this.Capture = true;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The form's Location is in screen coordinates, like Control.MousePosition, so the two
			// can be compared directly.
			Rectangle r = new Rectangle(this.Location, this.Size);
			if (!r.Contains(Control.MousePosition))
			{
				this.Close();
			}
			
			base.OnMouseDown (e);
		}

		void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.AcceptsReturn = true;
			this.textBox1.AcceptsTab = true;
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(136, 144);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "textBox1";
			this.textBox1.WordWrap = false;
			// 
			// TextEditorForm
			// 
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		 this.textBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "TextForm";
			this.ShowInTaskbar = false;
			((Form)this).ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}
	}
}
