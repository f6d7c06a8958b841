/*
 * Lets the user reorder a nav bar's panels and toggle their visibility in a checked list, without
 * changing the nav bar itself. On Load, the panels are copied into a working list whose order
 * matches the list box row for row, with visibility flags kept in a parallel bit array. Move Up
 * and Move Down swap neighbouring entries in both. Reset reorders them from the nav bar's
 * DefaultArrangement string. The caller reads the result from CurrentArrangement, which uses the
 * same "id|flag|" format that Reset parses.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace C1.Win.CalviNix
{
    #region C1NavbarOptionsForm

    /// <summary>
	/// Summary description for OptionsForm.
	/// </summary>
	public class C1NavBarOptionsForm : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// Set only by the internal constructor; when null, Load adds no rows.
		/// </summary>
		private C1NavBar _NavBar = null;
		/// <summary>
		/// Working order: index i here is row i of buttonsCheckedList and flag i of _bits.
		/// </summary>
		private List<C1NavBarPanel> _panels;
		/// <summary>
		/// Visibility per working-order index; allocated all false, and written afterwards by the
		/// ItemCheck handler.
		/// </summary>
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

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Dispose, InitializeComponent

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#region Windows Form Designer generated code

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
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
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
            this.moveUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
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
            this.moveDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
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
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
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
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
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
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the OptionsForm class.
		/// </summary>
		public C1NavBarOptionsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			label1.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormLabelText;
			moveUpButton.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormMoveUpButtonText;
			moveDownButton.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormMoveDownButtonText;
			resetButton.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormResetButtonText;
			okButton.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormOkButonText;
			cancelButton.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormCancelText;
			this.Text = C1.Win.CalviNix.Localization.Strings.OptionsFormText;
		}

		/// <summary>
		/// The base constructor runs first, so the UI strings set below replace its localized
		/// defaults.
		/// </summary>
		internal C1NavBarOptionsForm(C1NavBar NavBar)
			: this()
		{
			// Places the dialog 10 pixels right of the nav bar with its bottom edge level with the
			// nav bar's bottom, then pulls it left if it would pass the screen's working area.
			// NavBar.Parent must be non-null here.
			Point p = NavBar.Parent.PointToScreen(NavBar.Location);
			p.Offset(NavBar.Width + 10, NavBar.Height - this.Height);
			Screen s = Screen.FromPoint(p);
			Rectangle wa = s.WorkingArea;
			if (p.X + this.Width > wa.Right)
				p.X = wa.Right - this.Width;
			this.Location = p;
			_NavBar = NavBar;
			_panels = new List<C1NavBarPanel>(NavBar.Panels.Count);
			_bits = new BitArray(NavBar.Panels.Count);

			label1.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuLabelText);
			moveUpButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText);
			moveDownButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText);
			resetButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuResetButtonText);
			okButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuOkButtonText);
			cancelButton.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuCancelButtonText);
			this.Text = NavBar.GetUIString(UIStringsEnum.NavBarOptionsMenuText);
		}

		#endregion

		#region Properties & Methods

		/// <summary>
		/// Example: IDs 3 and 5 with flags true and false build "3|1|5|0|", and the last '|' is
		/// trimmed to give "3|1|5|0". With no panels the result is empty.
		/// </summary>
		internal string CurrentArrangement
		{
			get
			{
				StringBuilder d = new StringBuilder();
				for (int i = 0; i < _panels.Count; i++)
				{
					d.Append(_panels[i].ID.ToString());
					d.Append(_bits[i] ? "|1|" : "|0|");
				}
				if (d.Length > 0)
					d.Length -= 1;
				return d.ToString();
			}
		}

		#endregion

		#region events handling

		/// <summary>
		/// Rows are checked from each panel's current PanelVisible.
		/// </summary>
		private void OptionsForm_Load(object sender, System.EventArgs e)
		{
			if (_NavBar != null)
			{
				C1NavBarPanel.PanelCollection Panels = _NavBar.Panels;
				buttonsCheckedList.BeginUpdate();
				for (int i = 0; i < Panels.Count; i++)
				{
					C1NavBarPanel panel = Panels[i];
					_panels.Add(panel);
					buttonsCheckedList.Items.Add(panel.Button.Text, panel.PanelVisible);
				}
				if (_panels.Count > 0)
					buttonsCheckedList.SelectedIndex = 0;
				buttonsCheckedList.EndUpdate();
			}
		}

		private void buttonsCheckedList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int p = this.buttonsCheckedList.SelectedIndex;
			// SelectedIndex is -1 when no row is selected, which disables both buttons.
			this.moveUpButton.Enabled = (p > 0);
			this.moveDownButton.Enabled = ((p >= 0) && (p < _panels.Count - 1));
		}

		#endregion

		/// <summary>
		/// The list box cannot swap items, so the row is removed and reinserted one place higher.
		/// Its check is then restored, after _panels and _bits have already been swapped.
		/// </summary>
		private void moveUpButton_Click(object sender, System.EventArgs e)
		{
			int p = buttonsCheckedList.SelectedIndex;
			if (p > 0)
			{
				C1NavBarPanel panel = _panels[p];
				_panels[p] = _panels[p - 1];
				_panels[p - 1] = panel;
				bool bvalue = _bits[p];
				_bits[p] = _bits[p - 1];
				_bits[p - 1] = bvalue;
				buttonsCheckedList.BeginUpdate();
				buttonsCheckedList.Items.RemoveAt(p);
				p--;
				buttonsCheckedList.Items.Insert(p, panel.Button.Text); 
				// The ItemCheck raised here writes bvalue back into _bits[p].
				buttonsCheckedList.SetItemChecked(p, bvalue);
				buttonsCheckedList.SelectedIndex = p;
				buttonsCheckedList.EndUpdate();
			}
		}

		private void moveDownButton_Click(object sender, System.EventArgs e)
		{
			int p = buttonsCheckedList.SelectedIndex;
			if ((p >= 0) && (p < _panels.Count - 1))
			{
				C1NavBarPanel panel = _panels[p];
				_panels[p] = _panels[p + 1];
				_panels[p + 1] = panel;
				bool bvalue = _bits[p];
				_bits[p] = _bits[p + 1];
				_bits[p + 1] = bvalue;
				buttonsCheckedList.BeginUpdate();
				buttonsCheckedList.Items.RemoveAt(p);
				p++;
				buttonsCheckedList.Items.Insert(p, panel.Button.Text); 
				buttonsCheckedList.SetItemChecked(p, bvalue);
				buttonsCheckedList.SelectedIndex = p;
				buttonsCheckedList.EndUpdate();
			}
		}

		/// <summary>
		/// Runs for every check change, including calls to SetItemChecked, so _bits follows the
		/// list box.
		/// </summary>
		private void buttonsCheckedList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			_bits[e.Index] = (e.NewValue == CheckState.Checked);
		}

		/// <summary>
		/// Linear search of the working order by panel ID; returns -1 when no panel has that ID.
		/// </summary>
		private int IndexOf(int id)
		{
			for (int i = 0; i < _panels.Count; i++)
				if (_panels[i].ID == id)
					return i;
			return -1;
		}

		/// <summary>
		/// Parses DefaultArrangement in the CurrentArrangement format. Each id is swapped into slot
		/// insertAt, so listed panels come first in string order, and IDs with no panel still use
		/// up a slot. Example: "5|1|3|0" with working order [3,5] swaps 5 into slot 0 and checks
		/// it, then finds 3 already in slot 1 and unchecks it.
		/// </summary>
		private void resetButton_Click(object sender, System.EventArgs e)
		{
			string s = _NavBar.DefaultArrangement;
			int start = 0;
			int last = s.Length - 2;
			int insertAt = 0;
			buttonsCheckedList.BeginUpdate();
			do
			{
				int p = s.IndexOf('|', start);
				if (p < 0 || p > last)
				{
					break;
				}
				int id = int.Parse(s.Substring(start, p - start));
				bool _visible = s[p + 1] == '1';
				// Skips the flag character and the '|' after it, landing on the next id.
				start = p + 3;
				p = IndexOf(id);
				if (p >= 0)
				{
					C1NavBarPanel panel = _panels[p];
					if (p == insertAt)
					{
						buttonsCheckedList.SetItemChecked(p, _visible);
					}
					else
					{
						// The panel currently at insertAt moves to p, taking its check state
						// along.
						_panels[p] = _panels[insertAt];
						buttonsCheckedList.Items[p] = _panels[insertAt].Button.Text;
						buttonsCheckedList.SetItemChecked(p, _bits[insertAt]);

						_panels[insertAt] = panel;
						buttonsCheckedList.Items[insertAt] = panel.Button.Text;
						buttonsCheckedList.SetItemChecked(insertAt, _visible);
					}
				}
				insertAt++;
			} while (start < last && insertAt < _panels.Count);
			if (_panels.Count > 0)
				buttonsCheckedList.SelectedIndex = 0;
			buttonsCheckedList.EndUpdate();
		}
	}


	#endregion
}
