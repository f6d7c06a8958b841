/*
 * Modal dialog for editing a collection of resources. At construction the list box is filled from
 * the collection. Add and Remove change only the list box, and OK writes the differences back into
 * the collection, so Cancel leaves it untouched. When a schedule is given, the dialog takes its
 * right-to-left setting and is localized in its culture.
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
	/// Dialog box used to edit <see cref="P:C1.MisaVia.MisaVia.MasterResources"/> collection.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public class ResourceCollectionForm : Form
	{
		#region Fields and Consts

		[C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
		private C1.MisaVia.ResourceCollection _collection;
		[C1.Win.Localization.EndUserLocalizeOptionsAttribute(true)]
		private C1.Win.MisaVia.MisaVia _schedule;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtNewItem;
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;

		#endregion

		#region Constructors 

		/// <summary>
		/// Creates instance of ResourceCollectionForm
		/// </summary>
		/// <param name="collection">Master resources</param>
		public ResourceCollectionForm(C1.MisaVia.ResourceCollection collection)
			: this(null, collection)
		{ }

		/// <summary>
		/// Creates localized instance of ResourceCollectionForm
		/// </summary>
		/// <param name="schedule">Schedule used to localize the ResourceCollectionForm</param>
		/// <param name="collection">Master resources</param>
		public ResourceCollectionForm(C1.Win.MisaVia.MisaVia schedule, C1.MisaVia.ResourceCollection collection)
		{
			_collection = collection;
			_schedule = schedule;

			InitializeComponent();
			if (_schedule == null)
			{
				// Without a schedule the form is localized with no explicit culture.
				C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
			}
			else
			{
				this.RightToLeft = _schedule.RightToLeft;
				C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(),
					_schedule.CalendarInfo.CultureInfo);
			}

			// The list is stretched to end 10 pixels above the OK button.
			lstItems.Height = this.btnOk.Location.Y - this.lstItems.Location.Y - 10;

			// Initialize reads _collection, so the public constructors need a non-null collection.
			Initialize();
		}

		/// <summary>
		/// Creates instance of ResourceCollectionForm
		/// </summary>
		internal ResourceCollectionForm()
		{
			// This constructor builds and localizes the layout only; Initialize is not called and
			// _collection stays null.
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
		}

		#endregion

		#region Methods

		private void Initialize()
		{
			// Add stays disabled until text is typed, and Remove until an item is selected.
			this.btnAdd.Enabled = false;
			this.btnRemove.Enabled = false;
			foreach (Resource r in this._collection)
			{
				this.lstItems.Items.Add(r);
			}
		}

		#endregion

		#region Events 

		private void btnAdd_Click(object sender, EventArgs e)
		{
			string str = txtNewItem.Text.Trim();
			if (str.Length > 0)
			{
				foreach (Resource item in lstItems.Items)
				{
					// The duplicate check ignores case, so typing "room a" when "Room A" is listed
					// only clears the box.
					if (item.Text.ToLowerInvariant() == str.ToLowerInvariant())
					{
						txtNewItem.Clear();
						return;
					}
				}
				// Text and MenuCaption both take the typed name. The list is sorted, so Add
				// returns the item's sorted position, which is then selected.
				Resource r = new Resource();
				r.Text = str;
				r.MenuCaption = str;
				this.lstItems.SelectedIndex = this.lstItems.Items.Add(r);
			}
			txtNewItem.Clear();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			int idx = this.lstItems.SelectedIndex;
			this.lstItems.Items.RemoveAt(idx);
			// After removal the same position is reselected, or the one before it when the last
			// item was removed: removing index 2 of 3 leaves 2 items and selects index 1.
			if (lstItems.Items.Count >= (idx + 1))
			{
				this.lstItems.SelectedIndex = idx;
			}
			else
			{
				this.lstItems.SelectedIndex = idx - 1;
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Iterating backwards keeps RemoveAt from shifting entries not yet checked; resources
			// no longer listed are removed before new ones are added.
			for (int i = _collection.Count - 1; i >= 0; i--)
			{
				if (!lstItems.Items.Contains(_collection[i]))
				{
					_collection.RemoveAt(i);
				}
			}
			foreach (Resource r in lstItems.Items)
			{
				if (!_collection.Contains(r))
				{
					_collection.Add(r);
				}
			}
			this.DialogResult = DialogResult.OK;
		}

		private void txtNewItem_TextChanged(object sender, EventArgs e)
		{
			// Clearing the box does not disable Add again; btnAdd_Click ignores blank text
			// instead.
			if (this.txtNewItem.Text.Length > 0)
			{
				this.btnAdd.Enabled = true;
			}
		}

		private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.lstItems.SelectedIndex >= 0)
			{
				btnRemove.Enabled = true;
			}
			else
			{
				btnRemove.Enabled = false;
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

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceCollectionForm));
			this.SuspendLayout();
			//
			// txtNewItem
			//
			this.txtNewItem = new System.Windows.Forms.TextBox();
			this.txtNewItem.Location = new System.Drawing.Point(14, 14);
			this.txtNewItem.Margin = new System.Windows.Forms.Padding(4);
			this.txtNewItem.Name = "txtNewItem";
			this.txtNewItem.Size = new System.Drawing.Size(280, 21);
			this.txtNewItem.TabIndex = 0;
			this.txtNewItem.TextChanged += new System.EventHandler(this.txtNewItem_TextChanged);
			//
			// lstItems
			//
			this.lstItems = new System.Windows.Forms.ListBox();
			this.lstItems.Anchor = (((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left));
			this.lstItems.FormattingEnabled = true;
			this.lstItems.Location = new System.Drawing.Point(14, 52);
			this.lstItems.Margin = new System.Windows.Forms.Padding(4);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(280, 238);
			this.lstItems.Sorted = true;
			this.lstItems.TabIndex = 3;
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			//
			// btnAdd
			//
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnAdd.Location = new System.Drawing.Point(301, 15);
			this.btnAdd.Margin = new System.Windows.Forms.Padding(4);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 25);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			//
			// btnRemove
			//
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnRemove.Location = new System.Drawing.Point(301, 52);
			this.btnRemove.Margin = new System.Windows.Forms.Padding(4);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(80, 25);
			this.btnRemove.TabIndex = 2;
			this.btnRemove.Text = "&Remove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			//
			// btnOk
			//
			this.btnOk = new System.Windows.Forms.Button();
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(14, 300);
			this.btnOk.Margin = new System.Windows.Forms.Padding(4);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 25);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "&OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			//
			// btnCancel
			//
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(110, 300);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// ResourceCollectionForm
			//
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(394, 334);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lstItems);
			this.Controls.Add(this.txtNewItem);
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = C1.Win.MisaVia.Properties.Resources.resources;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ResourceCollectionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Master Resource List";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
