/*
 * Modal dialog that chooses which resources belong to a ResourceList. It edits a copy and writes
 * that copy back into the original list only on OK, so Cancel discards the changes. The checked
 * list shows every resource in the list's owner collection, and a read-only box shows the current
 * selection as text. In single-selection mode, checking one resource unchecks the rest. The
 * master-list button opens ResourceCollectionForm on the owner collection and then rebuilds the
 * checklist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using C1.MisaVia;

namespace C1.Win.MisaVia.Forms
{
	/// <summary>
	/// Dialog box used to set the <see cref="P:C1.MisaVia.CalenderBaseItem.Resources"/> collection.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class ResourceListForm : Form
	{
		#region Fields and Constructors

		private ResourceList _listInit;
		private ResourceList _listEdited;
		[C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
		private MisaVia _schedule;

		private System.ComponentModel.IContainer components;
		[C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
		private System.Windows.Forms.TextBox txtList;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Label lblResources;
		private System.Windows.Forms.CheckedListBox chkCollection;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCollection;

		/// <summary>
		/// Creates instance of ResourceListForm.
		/// </summary>
		public ResourceListForm(ResourceList list)
			: this(null, list)
		{ }

		/// <summary>
		/// Creates localized instance of ResourceListForm.
		/// </summary>
		/// <param name="schedule">Schedule used to localize the ResourceListForm</param>
		/// <param name="list">Resources</param>
		public ResourceListForm(MisaVia schedule, ResourceList list)
		{
			// The original list is kept aside while all edits go to the copy made by the
			// ResourceList constructor.
			_listInit = list;
			this._listEdited = new ResourceList(list);
			this._schedule = schedule;

			InitializeComponent();

			if (_schedule == null)
			{
				C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
				// Without a schedule, multiple selection is allowed and the master-list button
				// keeps its default visibility.
				AllowMultiSelection = true;
			}
			else
			{
				this.RightToLeft = _schedule.RightToLeft;
				// Both options come from the schedule's settings.
				this.AllowMultiSelection = _schedule.Settings.AllowResourcesMultiSelection;
				this.AllowMasterListEditing = _schedule.Settings.AllowResourcesEditing;

				C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(),
					_schedule.CalendarInfo.CultureInfo);
			}

			// The checklist is stretched to end 10 pixels above the OK button.
			this.chkCollection.Height = this.btnOk.Location.Y - this.chkCollection.Location.Y - 10;

			Initialize();
		}

		/// <summary>
		/// Creates instance of ResourceListForm.
		/// </summary>
		internal ResourceListForm()
		{
			// This constructor builds and localizes the layout only; no lists are set and
			// Initialize is not called.
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
		}

		#endregion

		#region Properties 

		/// <summary>
		/// Gets ResourceList.
		/// </summary>
		public ResourceList List
		{
			// Returns the original list, which reflects the user's choices only after OK.
			get { return _listInit; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can modify contents of the master resources list.
		/// </summary>
		public bool AllowMasterListEditing
		{
			// The button's visibility itself stores this setting.
			set { this.btnCollection.Visible = value; }
			get { return this.btnCollection.Visible; }
		}

		/// <summary>
		/// Gets or sets a value indicating when the user can select multiple resources.
		/// </summary>
		public bool AllowMultiSelection { set; get; }
		#endregion

		#region Methods

		private void Initialize()
		{
			this.chkCollection.Items.Clear();
			// Choices are limited to the owner collection of the original list.
			C1.MisaVia.ResourceCollection col = _listInit.Owner;
			foreach (Resource r in col)
			{
				int itemIndex = this.chkCollection.Items.Add(r);
				// SetItemChecked raises ItemCheck, so chkCollection_ItemCheck may run here; its
				// Contains check keeps the copy free of duplicates.
				this.chkCollection.SetItemChecked(itemIndex, this._listEdited.Contains(r));
			}
			// Entries no longer in the owner collection, such as resources removed in the master
			// dialog, are dropped; iterating backwards keeps RemoveAt safe.
			for (int i = _listEdited.Count - 1; i >= 0; i--)
			{
				if (!col.Contains(_listEdited[i]))
				{
					_listEdited.RemoveAt(i);
				}
			}
			this.txtList.Text = _listEdited.ToString();
		}

		#endregion

		#region Events

		private void btnCollection_Click(object sender, EventArgs e)
		{
			// This dialog edits the owner collection directly, so changes it commits with its own
			// OK stay even if this dialog is later cancelled.
			ResourceCollectionForm form = new ResourceCollectionForm(this._schedule, _listEdited.Owner);
			form.ShowDialog();
			// The checklist is rebuilt whatever the result, so it matches the current owner
			// collection.
			Initialize();
		}

		private void chkCollection_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the state changes, so the new state is read from e.NewValue.
			if (e.NewValue == CheckState.Checked)
			{
				int selidx = e.Index;
				// Unchecking the other items raises ItemCheck for each one, which removes those
				// resources from the copy.
				if (!AllowMultiSelection)
				{
					for (int i = 0; i < chkCollection.Items.Count; i++)
					{
						if (i != selidx) chkCollection.SetItemChecked(i, false);
					}
				}
				Resource r = (Resource)chkCollection.Items[selidx];
				if (!_listEdited.Contains(r))
				{
					_listEdited.Add(r);
				}
			}
			else
			{
				this._listEdited.Remove((Resource)chkCollection.Items[e.Index]);
			}
			this.txtList.Text = _listEdited.ToString();
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Clearing and refilling keeps the caller's list object, copying the entries in the
			// copy's order.
			_listInit.Clear();
			foreach (Resource r in _listEdited)
			{
				_listInit.Add(r);
			}
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.RightToLeftLayout = true;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceListForm));
			this.SuspendLayout();
			// 
			// txtList
			// 
			this.txtList = new System.Windows.Forms.TextBox();
			this.txtList.Location = new System.Drawing.Point(19, 31);
			this.txtList.Margin = new System.Windows.Forms.Padding(4);
			this.txtList.Multiline = true;
			this.txtList.Name = "txtList";
			this.txtList.ReadOnly = true;
			this.txtList.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtList.Size = new System.Drawing.Size(369, 75);
			this.txtList.TabIndex = 0;
			// 
			// lblMessage
			// 
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point(15, 11);
			this.lblMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(163, 13);
			this.lblMessage.TabIndex = 2;
			this.lblMessage.Text = "Item(s) require these resources:";
			// 
			// lblResources
			// 
			this.lblResources = new System.Windows.Forms.Label();
			this.lblResources.AutoSize = true;
			this.lblResources.Location = new System.Drawing.Point(15, 122);
			this.lblResources.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblResources.Name = "lblResources";
			this.lblResources.Size = new System.Drawing.Size(104, 13);
			this.lblResources.TabIndex = 3;
			this.lblResources.Text = "Available resources:";
			// 
			// chkCollection
			// 
			this.chkCollection = new System.Windows.Forms.CheckedListBox();
			this.chkCollection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
			this.chkCollection.CheckOnClick = true;
			this.chkCollection.FormattingEnabled = true;
			this.chkCollection.IntegralHeight = false;
			this.chkCollection.Location = new System.Drawing.Point(19, 142);
			this.chkCollection.Margin = new System.Windows.Forms.Padding(4);
			this.chkCollection.Name = "chkCollection";
			this.chkCollection.Size = new System.Drawing.Size(369, 208);
			this.chkCollection.Sorted = true;
			this.chkCollection.TabIndex = 4;
			this.chkCollection.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chkCollection_ItemCheck);
			// 
			// btnOk
			// 
			this.btnOk = new System.Windows.Forms.Button();
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(19, 358);
			this.btnOk.Margin = new System.Windows.Forms.Padding(4);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 25);
			this.btnOk.TabIndex = 5;
			this.btnOk.Text = "&OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(114, 358);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnCollection
			// 
			this.btnCollection = new System.Windows.Forms.Button();
			this.btnCollection.Location = new System.Drawing.Point(209, 358);
			this.btnCollection.Margin = new System.Windows.Forms.Padding(4);
			this.btnCollection.Name = "btnCollection";
			this.btnCollection.Size = new System.Drawing.Size(180, 25);
			this.btnCollection.TabIndex = 7;
			this.btnCollection.Text = "&Master Resource List...";
			this.btnCollection.UseVisualStyleBackColor = true;
			this.btnCollection.Click += new System.EventHandler(this.btnCollection_Click);
			// 
			// ResourceListForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(404, 394);
			this.Controls.Add(this.btnCollection);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.chkCollection);
			this.Controls.Add(this.lblResources);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtList);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Icon = C1.Win.MisaVia.Properties.Resources.resources;
			this.Margin = new Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResourceListForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Resources";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
