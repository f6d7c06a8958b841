/*
 * Edits a caller-owned list of dates in place. The list box is filled from the list on Load; after
 * that the date picker adds days and the remove button deletes selected ones, and each change is
 * applied to both the list box and _list, so the caller's list reflects edits at once with no OK
 * step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using C1.MisaVia;
using C1.Win.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Summary description for DayCollectionForm.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DayCollectionForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The caller's list, changed directly; null after the parameterless constructor.
		/// </summary>
		private List<DateTime> 	_list;
		/// <summary>
		/// The date last taken from the picker, so closing the picker again on the same day adds
		/// nothing.
		/// </summary>
		private DateTime			_lastDate;

		private System.ComponentModel.IContainer components;
        private ListBox _lst;
        private Button _btnRemove;
        private System.Windows.Forms.Label label1;
        private DateTimePicker _dtp;

		internal DayCollectionForm() : base()
		{
			InitializeComponent();

			StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, this.GetType());
		}

		public DayCollectionForm(List<DateTime> list) : base()
		{
			_list = list;

			InitializeComponent();

			StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, this.GetType());

			// Picker and _lastDate both start at yesterday, so closing the picker on yesterday
			// adds nothing until another date has been picked first.
			_lastDate = _dtp.Value = DateTime.Today.AddDays(-1);

			// Stretches the list box down to 10 pixels above the remove button.
			_lst.Height = _btnRemove.Location.Y - _lst.Location.Y - 10;
		}

		private void _btnRemove_Click(object sender, System.EventArgs e)
		{
			// Always takes the first selected item, because each removal shrinks the selection;
			// several items may be selected at once.
			while (_lst.SelectedItems.Count > 0)
			{
				_list.Remove((DateTime)_lst.SelectedItems[0]);
				_lst.Items.Remove(_lst.SelectedItems[0]);
			}
		}

		private void DayCollectionForm_Load(object sender, System.EventArgs e)
		{
			foreach (DateTime day in _list)
			{
				_lst.Items.Add(day);
			}
		}

		private void _dtp_CloseUp(object sender, System.EventArgs e)
		{
			// Only the date part is compared and stored; the time of day is dropped.
			if (_lastDate != _dtp.Value.Date)
			{
				_lastDate = _dtp.Value.Date;

				// A day already in the list is not added again.
				if (!_list.Contains(_lastDate))
				{
					_lst.Items.Add(_lastDate);
					_list.Add(_lastDate);
				}
			}
		}
		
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._dtp = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this._lst = new System.Windows.Forms.ListBox();
            this._btnRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _dtp
            // 
            this._dtp.Location = new System.Drawing.Point(107, 14);
            this._dtp.Margin = new System.Windows.Forms.Padding(2);
            this._dtp.Name = "_dtp";
            this._dtp.Size = new System.Drawing.Size(248, 21);
            this._dtp.TabIndex = 1;
            this._dtp.CloseUp += new System.EventHandler(this._dtp_CloseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 18);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Add day:";
            // 
            // _lst
            // 
            this._lst.FormatString = "D";
            this._lst.FormattingEnabled = true;
            this._lst.Location = new System.Drawing.Point(11, 45);
            this._lst.Margin = new System.Windows.Forms.Padding(2);
            this._lst.Name = "_lst";
            this._lst.ScrollAlwaysVisible = true;
            this._lst.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._lst.Size = new System.Drawing.Size(344, 147);
            this._lst.Sorted = true;
            this._lst.TabIndex = 2;
            // 
            // _btnRemove
            // 
            this._btnRemove.AutoSize = true;
            this._btnRemove.Location = new System.Drawing.Point(220, 202);
            this._btnRemove.Margin = new System.Windows.Forms.Padding(2);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(135, 25);
            this._btnRemove.TabIndex = 3;
            this._btnRemove.Text = "&Remove selected";
            this._btnRemove.UseVisualStyleBackColor = true;
            this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
            // 
            // DayCollectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(366, 234);
            this.Controls.Add(this._lst);
            this.Controls.Add(this._dtp);
            this.Controls.Add(this._btnRemove);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DayCollectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DayCollectionForm";
            this.Load += new System.EventHandler(this.DayCollectionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
