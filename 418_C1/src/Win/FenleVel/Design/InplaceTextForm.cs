/*
 * Shows a borderless form over a design surface so a multiline text box can edit one string
 * property in place. The caller sets TargetPropName, SetBounds and SetFont before the form loads.
 * OnLoad reads that property through GetValue into the box. When the form closes it writes the
 * text back through SetValue and repositions the glyphs, unless Escape cancelled the edit. Magenta
 * is both the back colour and the transparency key, so only the text box shows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Summary description for InplaceTextForm.
	/// </summary>
	internal class InplaceTextForm : ToolFormBase
	{
		#region ** fields
		private TextBox _textBox;
		private bool _cancel;
		/// <summary>
		/// When this is empty, Commit writes nothing.
		/// </summary>
		private string _targetPropName = string.Empty;
		#endregion

		#region ** initialize
		/// <summary>
		/// Initializes a new instance of the <see cref="InplaceTextForm"/> class.
		/// </summary>
		public InplaceTextForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Commits text editing.
		/// </summary>
		private void Commit()
		{
			if( !string.IsNullOrEmpty(_targetPropName) )
			{
				try 
				{
					// Any exception from writing the value or from updating the glyphs is caught
					// and dropped, so closing the form always completes.
					this.SetValue(_targetPropName, _textBox.Text);

					// update
					GlyphManager gm = this.Glyph.Manager;
					gm.UpdateGlyphsPositions();
					gm.GlyphUnderMouse = this.Glyph;
				}
				catch{}
			}
		}
		#endregion

		#region ** overridden methods
		override protected void OnLoad(EventArgs e)
		{
			// Cleared on every load so that an Escape from an earlier showing of the same instance
			// does not block this commit.
			_cancel = false;

			base.OnLoad (e);

			// Only a non-empty string replaces the box text; a null or non-string value leaves the
			// text as it was.
			string s = GetValue(_targetPropName) as string;
			if (!string.IsNullOrEmpty(s))
				this.Text = s;
		}

		override protected void OnClosing(CancelEventArgs e)
		{
			base.OnClosing (e);

			// Commits only when no base handler cancelled the close and Escape did not start it.
			if (!e.Cancel && !_cancel)
				Commit();
		}
		#endregion

		#region ** public methods
		public void SetBounds(Rectangle bounds)
		{
			// The text box is given the whole form size, so it covers the form.
			this.Size = _textBox.Size = bounds.Size;
			this.Location = bounds.Location;
		}

		public void SetFont(Font font)
		{
			_textBox.Font = font;
		}
		#endregion

		#region ** public properties
		public string TargetPropName
		{
			get {return _targetPropName;}
			set {_targetPropName = value;}
		}

		public string Text
		{
			get { return _textBox.Text;}
			set {_textBox.Text = value;}
		}
		#endregion

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// KeyPreview lets the form see keys before the text box. Unmodified Escape closes
			// without committing, and unmodified Return closes and commits. Any modified key, such
			// as Shift+Return, goes on to the multiline box.
			if(e.KeyCode == Keys.Escape && !e.Alt && !e.Control && !e.Shift)
			{
				_cancel = true;
				this.Close();
			}
			else if (e.KeyCode == Keys.Return && !e.Alt && !e.Control && !e.Shift)
			{
				this.Close();
			}
			else
				base.OnKeyDown(e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				// Clears the window border style bit so no frame is drawn around the text box.
				cp.Style &= ~0x800000;	// WS_BORDER
				return cp;
			}
		}

		private System.ComponentModel.IContainer components;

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
			// 
			// InplaceTextForm
			// 
			this.Controls.Add(this._textBox);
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
