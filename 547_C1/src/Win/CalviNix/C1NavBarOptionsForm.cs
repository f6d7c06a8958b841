/*
 * Lets the user reorder a navigation bar's panels and toggle their visibility, without changing
 * the bar itself. On load, the bar's panels are copied into a local list, and each panel's text is
 * shown in a checked list box. Move Up and Move Down swap entries in the list, the visibility bits
 * and the list box together. Reset reorders them from the bar's DefaultArrangement string.
 * CurrentArrangement encodes the result as the same "id|flag|" text for the caller to apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>Dialog that lets the user rearrange, show or hide the buttons of a C1NavBar.</summary>
	public class C1NavBarOptionsForm : Form
	{
		private C1NavBar _NavBar = null;
		private List<C1NavBarPanel> _panels;
		private BitArray _bits;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox buttonsCheckedList;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.Button moveDownButton;

		private System.Windows.Forms.Button resetButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label label3;
		private System.ComponentModel.IContainer components;

		#region Initialization

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonsCheckedList = new System.Windows.Forms.CheckedListBox();
			this.moveUpButton = new System.Windows.Forms.Button();
			this.moveDownButton = new System.Windows.Forms.Button();
			this.resetButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Rearrange Buttons";
            // 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(116, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(222, 2);
			this.label2.TabIndex = 1;
			// 
			// buttonsCheckedList
			// 
			this.buttonsCheckedList.Location = new System.Drawing.Point(12, 28);
			this.buttonsCheckedList.Name = "buttonsCheckedList";
			this.buttonsCheckedList.Size = new System.Drawing.Size(214, 132);
			this.buttonsCheckedList.TabIndex = 2;
			this.buttonsCheckedList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.buttonsCheckedList_ItemCheck);
			this.buttonsCheckedList.SelectedIndexChanged += new System.EventHandler(this.buttonsCheckedList_SelectedIndexChanged);
			// 
			// moveUpButton
			// 
			this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.moveUpButton.Enabled = false;
			this.moveUpButton.Location = new System.Drawing.Point(236, 28);
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.Size = new System.Drawing.Size(102, 34);
			this.moveUpButton.TabIndex = 3;
			this.moveUpButton.Text = "Move Up";
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
			// 
			// moveDownButton
			// 
			this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.moveDownButton.Enabled = false;
			this.moveDownButton.Location = new System.Drawing.Point(236, 68);
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.Size = new System.Drawing.Size(102, 34);
			this.moveDownButton.TabIndex = 4;
			this.moveDownButton.Text = "Move Down";
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
			// 
			// resetButton
			// 
			this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.resetButton.Location = new System.Drawing.Point(236, 126);
			this.resetButton.Name = "resetButton";
			this.resetButton.Size = new System.Drawing.Size(102, 34);
			this.resetButton.TabIndex = 5;
			this.resetButton.Text = "Reset";
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(172, 180);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(79, 23);
			this.okButton.TabIndex = 7;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)
                (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(259, 180);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(79, 23);
			this.cancelButton.TabIndex = 8;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label3.Location = new System.Drawing.Point(12, 170);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(326, 2);
			this.label3.TabIndex = 6;
			// 
			// C1NavBarOptionsForm
			// 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(348, 210);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.buttonsCheckedList);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "C1NavBarOptionsForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Navigation Panel Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Creates instance of the C1NavBarOptionsForm.
		/// </summary>
		public C1NavBarOptionsForm()
		{
			InitializeComponent();
			label1.Text = Localization.Strings.OptionsFormLabelText;
			moveUpButton.Text = Localization.Strings.OptionsFormMoveUpButtonText;
			moveDownButton.Text = Localization.Strings.OptionsFormMoveDownButtonText;
			resetButton.Text = Localization.Strings.OptionsFormResetButtonText;
			okButton.Text = Localization.Strings.OptionsFormOkButonText;
			cancelButton.Text = Localization.Strings.OptionsFormCancelText;
			this.Text = Localization.Strings.OptionsFormText;
		}

		#region internals
		
		internal C1NavBarOptionsForm(C1NavBar NavBar)
			: this()
		{
			// Places the dialog 10 pixels right of the bar with its bottom level with the bar's
			// bottom, then pulls it left if it would pass the screen's working area. For example,
			// with a working area right edge of 1920, X 1800 and width 348, 2148 exceeds 1920, so
			// X becomes 1572.
			System.Drawing.Point pt = NavBar.Parent.PointToScreen(NavBar.Location);
			pt.Offset(NavBar.Width + 10, NavBar.Height - this.Height);
			System.Drawing.Rectangle r = System.Windows.Forms.Screen.FromPoint(pt).WorkingArea;
			if (pt.X + this.Width > r.Right)
				pt.X = r.Right - this.Width;
			this.Location = pt;

			_NavBar = NavBar;
			// _panels and _bits are parallel by index, so every reorder must swap both at the same
			// positions.
			_panels = new List<C1NavBarPanel>(NavBar.Panels.Count);
			_bits = new BitArray(NavBar.Panels.Count);

			// Replaces the localized defaults set by the parameterless constructor with the bar's
			// own UI strings.
			label1.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuLabelText);
            moveUpButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText);
            moveDownButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText);
            resetButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuResetButtonText);
            okButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuOkButtonText);
            cancelButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuCancelButtonText);
            this.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuText);
		}

		internal string CurrentArrangement
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i = 0; i < _panels.Count; ++i)
				{
					sb.Append(_panels[i].ID.ToString());
					// For panel 3 visible and panel 5 hidden, the loop builds "3|1|5|0|", and the
					// trim below yields "3|1|5|0".
					sb.Append(_bits[i] ? "|1|" : "|0|");
				}
				if (sb.Length > 0)
				{
					sb.Length = sb.Length - 1;  // remove extra '|' from end
				}
				return sb.ToString();
			}
		}

		#endregion

		#region Event handlers

		private void OptionsForm_Load(object sender, EventArgs e)
		{
			if (_NavBar != null)
			{
				C1NavBarPanel.PanelCollection panels = _NavBar.Panels;
				buttonsCheckedList.BeginUpdate();
				for (int i = 0; i < panels.Count; ++i)
				{
					C1NavBarPanel panel = panels[i];
					_panels.Add(panel);
					// List box rows follow the bar's panel order, so a row index is also an index
					// into _panels and _bits.
					buttonsCheckedList.Items.Add(panel.Button.Text, panel.PanelVisible);
				}
				if (_panels.Count > 0)
				{
					buttonsCheckedList.SelectedIndex = 0;
				}
				buttonsCheckedList.EndUpdate();
			}
		}

		private void buttonsCheckedList_SelectedIndexChanged(object sender, EventArgs e)
		{
			int nIdx = buttonsCheckedList.SelectedIndex;
			// With no selection the index is -1, which disables both buttons; Up is off on the
			// first row and Down on the last.
			this.moveUpButton.Enabled = (nIdx > 0);
			this.moveDownButton.Enabled = (nIdx >= 0 && nIdx < _panels.Count - 1);
		}

		private void moveUpButton_Click(object sender, EventArgs e)
		{
			int nIdx = buttonsCheckedList.SelectedIndex;
			if (nIdx > 0)
			{
				C1NavBarPanel panel = _panels[nIdx];
				_panels[nIdx] = _panels[nIdx - 1];
				_panels[nIdx - 1] = panel;

				bool fvisible = _bits[nIdx];
				_bits[nIdx] = _bits[nIdx - 1];
				_bits[nIdx - 1] = fvisible;

				buttonsCheckedList.BeginUpdate();
				// Reinserting the text creates an unchecked row, so the swapped visibility flag is
				// reapplied right after and the selection follows the moved item.
				buttonsCheckedList.Items.RemoveAt(nIdx);
				--nIdx;
				buttonsCheckedList.Items.Insert(nIdx, panel.Button.Text);
				buttonsCheckedList.SetItemChecked(nIdx, fvisible);
				buttonsCheckedList.SelectedIndex = nIdx;
				buttonsCheckedList.EndUpdate();
			}
		}

		private void moveDownButton_Click(object sender, EventArgs e)
		{
			int nIdx = buttonsCheckedList.SelectedIndex;
			if (nIdx >= 0 && nIdx < _panels.Count - 1)
			{
				C1NavBarPanel panel = _panels[nIdx];
				_panels[nIdx] = _panels[nIdx + 1];
				_panels[nIdx + 1] = panel;

				bool fvisible = _bits[nIdx];
				_bits[nIdx] = _bits[nIdx + 1];
				_bits[nIdx + 1] = fvisible;

				buttonsCheckedList.BeginUpdate();
				buttonsCheckedList.Items.RemoveAt(nIdx);
				++nIdx;
				buttonsCheckedList.Items.Insert(nIdx, panel.Button.Text);
				buttonsCheckedList.SetItemChecked(nIdx, fvisible);
				buttonsCheckedList.SelectedIndex = nIdx;
				buttonsCheckedList.EndUpdate();
			}
		}

		private void buttonsCheckedList_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the box changes, so the new state comes from NewValue rather
			// than the current check state.
			_bits[e.Index] = (e.NewValue == CheckState.Checked);
		}
	

		#endregion

		/// <summary>
		/// Linear search by panel ID over the local order; returns -1 when no panel has that ID.
		/// </summary>
		int IndexOf(int id)
		{
			for (int i = 0; i < _panels.Count; ++i)
			{
				if (_panels[i].ID == id)
				{
					return i;
				}
			}
			return -1;
		}

		private void resetButton_Click(object sender, EventArgs e)
		{
			string s = _NavBar.DefaultArrangement;
			int pos = 0;
			// len is two short of the length, so a bar is only accepted when a flag character
			// follows it. Tracing "3|1|5|0": the bar at 1 gives ID 3 and visible, and pos becomes
			// 4; the bar at 5 gives ID 5 and hidden, and pos becomes 8, ending the loop.
			int len = s.Length - 2;
			int dstIdx = 0;

			buttonsCheckedList.BeginUpdate();

			do
			{
				int i = s.IndexOf('|', pos);
				if (i < 0 || i > len)
					break;
				int id = int.Parse(s.Substring(pos, i - pos));
				bool visible = s[i + 1] == '1';
				pos = i + 3;

				i = IndexOf(id);

				// An ID with no matching panel is skipped, but dstIdx still advances, leaving that
				// slot as it is.
				if (i >= 0)
				{
					C1NavBarPanel panel = _panels[i];
					if (i == dstIdx)
					{
						buttonsCheckedList.SetItemChecked(i, visible);
					}
					else
					{
						// Swaps the panel into its target slot; the displaced panel takes slot i
						// along with the check flag stored at dstIdx.
						_panels[i] = _panels[dstIdx];
						buttonsCheckedList.Items[i] = _panels[dstIdx].Button.Text;
						buttonsCheckedList.SetItemChecked(i, _bits[dstIdx]);
						_panels[dstIdx] = panel;
						buttonsCheckedList.Items[dstIdx] = panel.Button.Text;
						buttonsCheckedList.SetItemChecked(dstIdx, visible);
				}
				}
				// The loop ends at the end of the string or once every slot has been filled.
				++dstIdx;
			}
			while (pos < len && dstIdx < _panels.Count);

			if (_panels.Count > 0)
			{
				buttonsCheckedList.SelectedIndex = 0;
			}
			buttonsCheckedList.EndUpdate();
		}
	}
}
