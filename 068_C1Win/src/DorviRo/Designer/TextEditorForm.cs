/*
 * Borderless drop-down form with a multiline text box that edits BoxText in BoxFont. Enter closes
 * it. A mouse press outside its bounds also closes it, which the form receives because it captures
 * the mouse on load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.DorviRo.Designer
{
	internal class TextEditorForm : DropDownForm
	{
		private System.Windows.Forms.TextBox textBox1;
		private System.ComponentModel.Container components = null;

		public TextEditorForm():base(null)
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public DialogResult ShowEditor()
		{
			// The result of ShowAndWait is discarded, and the form's DialogResult property is
			// returned instead.
			ShowAndWait();
			return DialogResult;
		}
		/// <summary>
		/// Font.
		/// </summary>
		public System.Drawing.Font BoxFont
		{
			get{return textBox1.Font;}
			set{textBox1.Font = value;}
		}
		/// <summary>
		/// Text.
		/// </summary>
		public string BoxText
		{
			get{return textBox1.Text;}
			set{textBox1.Text = value;}
		}

		#region Service
		protected override void OnKeyDown(KeyEventArgs e) 
		{
			// Plain Enter closes only when CanClose allows it. With Ctrl held, or when CanClose is
			// false, the key goes to the base handler instead.
			if((e.KeyCode==Keys.Enter)&&((e.Modifiers&Keys.Control)<=0)&&CanClose) 
				this.Close();
			else 
				base.OnKeyDown(e);
		}
		protected override void OnLoad(EventArgs e) 
		{
			base.OnLoad (e);
			// Capturing the mouse routes presses outside the form to OnMouseDown.
			Capture = true;
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e) 
		{
			// Location, Size and MousePosition are all screen coordinates for this top-level form,
			// so a plain rectangle test decides whether the press was outside.
			Rectangle r = new Rectangle(Location, Size);
			if (!r.Contains(MousePosition))
				Close();
			base.OnMouseDown (e);
		}
		#endregion Service

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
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
			// TextForm
			// 
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "TextForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
