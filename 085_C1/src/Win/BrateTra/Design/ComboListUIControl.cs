/*
 * Edits a combo-list string through a multi-line text box and four radio buttons choosing a plain
 * list, a pipe-prefixed combo list, or the fixed values "..." and "|...". The ComboList setter
 * parses a string into the controls through Initialize, and the getter rebuilds the string from
 * them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.BrateTra.Design
{
	internal class ComboListUIControl : System.Windows.Forms.UserControl
	{
		public ComboListUIControl()
			: base()
		{
			InitializeComponent();
		}

		#region Designer Generated Code
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbList;
		private System.Windows.Forms.RadioButton rbCombo;
		private System.Windows.Forms.TextBox txtData;
		private System.Windows.Forms.RadioButton rbEllipse;
		private System.Windows.Forms.RadioButton rbEditButton;

		private void InitializeComponent()
		{
			this.txtData = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rbList = new System.Windows.Forms.RadioButton();
			this.rbCombo = new System.Windows.Forms.RadioButton();
			this.rbEllipse = new System.Windows.Forms.RadioButton();
			this.rbEditButton = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// txtData
			// 
			this.txtData.AcceptsReturn = true;
			this.txtData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtData.Location = new System.Drawing.Point(0, 19);
			this.txtData.Multiline = true;
			this.txtData.Name = "txtData";
			this.txtData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtData.Size = new System.Drawing.Size(314, 147);
			this.txtData.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(-3, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(172, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Enter the string items  (one per line)";
			// 
			// rbList
			// 
			this.rbList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbList.AutoSize = true;
			this.rbList.Location = new System.Drawing.Point(7, 172);
			this.rbList.Name = "rbList";
			this.rbList.Size = new System.Drawing.Size(93, 17);
			this.rbList.TabIndex = 2;
			this.rbList.TabStop = true;
			this.rbList.Text = "Dropdown List";
			this.rbList.UseVisualStyleBackColor = true;
			this.rbList.CheckedChanged += new System.EventHandler(this.rbList_CheckedChanged);
			// 
			// rbCombo
			// 
			this.rbCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbCombo.AutoSize = true;
			this.rbCombo.Location = new System.Drawing.Point(148, 172);
			this.rbCombo.Name = "rbCombo";
			this.rbCombo.Size = new System.Drawing.Size(110, 17);
			this.rbCombo.TabIndex = 3;
			this.rbCombo.TabStop = true;
			this.rbCombo.Text = "Dropdown Combo";
			this.rbCombo.UseVisualStyleBackColor = true;
			this.rbCombo.CheckedChanged += new System.EventHandler(this.rbList_CheckedChanged);
			// 
			// rbEllipse
			// 
			this.rbEllipse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbEllipse.AutoSize = true;
			this.rbEllipse.Location = new System.Drawing.Point(7, 195);
			this.rbEllipse.Name = "rbEllipse";
			this.rbEllipse.Size = new System.Drawing.Size(90, 17);
			this.rbEllipse.TabIndex = 4;
			this.rbEllipse.TabStop = true;
			this.rbEllipse.Text = "Ellipsis Button";
			this.rbEllipse.UseVisualStyleBackColor = true;
			this.rbEllipse.CheckedChanged += new System.EventHandler(this.rbList_CheckedChanged);
			// 
			// rbEditButton
			// 
			this.rbEditButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rbEditButton.AutoSize = true;
			this.rbEditButton.Location = new System.Drawing.Point(148, 195);
			this.rbEditButton.Name = "rbEditButton";
			this.rbEditButton.Size = new System.Drawing.Size(141, 17);
			this.rbEditButton.TabIndex = 5;
			this.rbEditButton.TabStop = true;
			this.rbEditButton.Text = "TextBox && Ellipsis Button";
			this.rbEditButton.UseVisualStyleBackColor = true;
			this.rbEditButton.CheckedChanged += new System.EventHandler(this.rbList_CheckedChanged);
			// 
			// ComboListUIControl
			// 
			this.Controls.Add(this.rbEditButton);
			this.Controls.Add(this.rbEllipse);
			this.Controls.Add(this.rbCombo);
			this.Controls.Add(this.rbList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtData);
			this.Name = "ComboListUIControl";
			this.Size = new System.Drawing.Size(316, 215);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#region Methods
		public string ComboList
		{
			get
			{
				if (rbEllipse.Checked)
				{
					return "...";
				}
				if (rbEditButton.Checked)
				{
					return "|...";
				}
				// An empty box returns "" in either list or combo mode, and Initialize reads ""
				// back as list mode.
				if (txtData.Lines.Length == 0)
				{
					return "";
				}
				string comboList = "";
				foreach (string s in txtData.Lines)
				{
					if (s != null && s.Length > 0)
					{
						// Blank lines are skipped and each kept line gets a leading pipe, so lines
						// a, blank, b give "|a|b"; list mode then drops the first pipe to give
						// "a|b", while combo mode keeps "|a|b".
						comboList += "|" + s;
					}
				}
				if (rbList.Checked && comboList.Length > 0)
					comboList = comboList.Remove(0, 1);
				return comboList;
			}
			set
			{
				Initialize(value);
			}
		}

		private void Initialize(string value)
		{
			if (value == null || value.Length == 0)
			{
				rbList.Checked = true;
				return;
			}
			if (value == "...")
			{
				rbEllipse.Checked = true;
				return;
			}
			else if (value == "|...")
			{
				rbEditButton.Checked = true;
				return;
			}
			// A leading pipe is the only marker for combo mode; "|a|b" checks Dropdown Combo and
			// shows a and b on separate lines, with the trailing newline trimmed.
			if (value[0] == '|')
			{
				rbCombo.Checked = true;
			}
			else
			{
				rbList.Checked = true;
			}
			string lines = "";
			foreach (string s in value.Split('|'))
			{
				if (s.Length > 0)
					lines += s + System.Environment.NewLine;
			}
			if (lines.Length > 0)
				lines = lines.Remove(lines.Length - System.Environment.NewLine.Length);
			txtData.Text = lines;
			txtData.Select(0, 0);
		}

		private void rbList_CheckedChanged(object sender, EventArgs e)
		{
			// Shared by all four radio buttons, so the text box is disabled whenever either
			// ellipsis mode is chosen, since those strings ignore the lines.
			txtData.Enabled = !rbEllipse.Checked && !rbEditButton.Checked;
		}
		#endregion
	}
}
