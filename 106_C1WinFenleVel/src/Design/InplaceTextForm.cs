/*
 * A borderless form with a magenta transparency key that shows only a multiline text box, placed
 * over a glyph to edit one string property in place. On load the box is filled from the inherited
 * GetValue for TargetPropName. Closing the form writes the text back through SetValue and
 * repositions the glyphs, unless Escape cancelled it. Callers set TargetPropName, bounds and font
 * before showing the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal class InplaceTextForm : ToolFormBase
	{
		private System.Windows.Forms.TextBox _textBox;
		private System.ComponentModel.IContainer components;
		private bool _cancel;

		protected override CreateParams CreateParams		
		{		
			get		
			{			
				CreateParams cp = base.CreateParams;
				// Clearing the WS_BORDER style bit keeps the window from drawing a thin border
				// around the text box.
				cp.Style &= ~0x00800000; // WS_BORDER
				return cp;		
			}	
		}

		#region ** fields
		private string _targetPropName = string.Empty;
		#endregion

		public InplaceTextForm() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void Commit()
		{
			// Errors while writing or repositioning are swallowed; after positions update, the
			// edited glyph is set again as the one under the mouse.
			if (!string.IsNullOrEmpty(_targetPropName))
			{
				try
				{
					SetValue(_targetPropName, _textBox.Text);
					GlyphManager manager = Glyph.Manager;
					manager.UpdateGlyphsPositions();
					manager.GlyphUnderMouse = Glyph;
				}
				catch { }
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			_cancel = false;

			base.OnLoad(e);
			string text = GetValue(_targetPropName) as string;
			if (!string.IsNullOrEmpty(text))
				this.Text = text;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);
			if (!e.Cancel && !_cancel)
				Commit();
		}

		public void SetBounds(Rectangle bounds)
		{
			this.Size = _textBox.Size = bounds.Size;
			this.Location = bounds.Location;
		}

		public void SetFont(Font font)
		{
			_textBox.Font = font;
		}

		public string TargetPropName
		{
			get	{ return _targetPropName; }
			set	{ _targetPropName = value; }
		}
		/// <summary>
		/// Hides Form.Text by reading and writing the text box, so assignments to Text inside this
		/// class fill the box, not the caption.
		/// </summary>
		public string Text
		{
			get	{ return _textBox.Text; }
			set	{ _textBox.Text = value; }
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyPreview lets these keys reach the form before the text box: plain Escape closes
			// without committing, plain Enter closes and commits, and either key with a modifier
			// falls through to base handling.
			if (e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
			{
				_cancel = true;
				Close();
				return;
			}
			if (e.KeyCode == Keys.Return && !e.Alt && !e.Control && !e.Shift)
			{
				Close();
				return;
			}
			base.OnKeyDown (e);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// _textBox
			// 
			this._textBox.AcceptsReturn = true;
			this._textBox.AcceptsTab = true;
			this._textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._textBox.Location = new System.Drawing.Point(0, 0);
			this._textBox.Name = "_textBox";
			this._textBox.Size = new System.Drawing.Size(2, 2);
			this._textBox.TabIndex = 0;
			this._textBox.Text = "";
			this._textBox.WordWrap = false;
			this._textBox.Multiline = true;
            this.Controls.Add( this._textBox );
			// 
			// InplaceTextForm
			// 
			this.ClientSize = new System.Drawing.Size(2, 3);
			this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.TransparencyKey = System.Drawing.Color.Magenta;
			this.BackColor = System.Drawing.Color.Magenta;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InplaceTextForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
