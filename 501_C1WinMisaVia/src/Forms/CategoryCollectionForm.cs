/*
 * Lets the user edit a CategoryCollection through a sorted list box, which serves as a working
 * copy until OK is clicked. The constructor loads the collection into the box. Add, Remove and
 * Reset change only the box. Add drops blank text and text that matches a listed item without
 * regard to case. OK removes from the collection each entry no longer in the box, then gives each
 * box item its text as menu caption and passes it to the collection's Add. Nothing is written to
 * the collection before OK, so Cancel leaves it as it was.
 */
namespace C1.Win.MisaVia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using C1.MisaVia;

    using SmartAssembly.Attributes;
    using C1.Win.Localization;

	/// <summary>
	/// Provides a UI in which you can add, remove, and reset categories in the master list.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
    [EndUserLocalizeOptions]
    public class CategoryCollectionForm : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// The collection being edited. Initialize and btnReset_Click read it; only btnOk_Click
		/// writes to it.
		/// </summary>
		private CategoryCollection _collection;
        /// <summary>
        /// Optional schedule that supplies the right-to-left setting and the culture used for
        /// localization. It is null when the one-argument constructor is used.
        /// </summary>
        [EndUserLocalizeOptions(true)]
		private MisaVia _schedule;

        private IContainer components;
        private TextBox txtNewItem;
        private ListBox lstItems;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnReset;
        private Button btnOk;
        private Button btnCancel;

        public CategoryCollectionForm(CategoryCollection collection)
            : this(null, collection)
        {
        }
        
        /// <summary>
        /// Localization runs after InitializeComponent because it works on controls that already
        /// exist. With a schedule, the schedule's culture and right-to-left setting are applied.
        /// </summary>
        public CategoryCollectionForm(MisaVia schedule, CategoryCollection collection)
		{
			_collection = collection;
            _schedule = schedule;
			InitializeComponent();

            if (_schedule == null) StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType());
            else
            {
                this.RightToLeft = _schedule.RightToLeft;
                StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
            }
            
            // Stretches the list box down to 10 pixels above the OK button. With the designer
            // positions this gives 300 - 52 - 10 = 238, the designer height.
            this.lstItems.Height = this.btnOk.Location.Y - this.lstItems.Location.Y - 10;

            this.Initialize();
		}
		/// <summary>
		/// Builds and localizes the controls only. _collection stays null and Initialize is not
		/// called, so the box starts empty.
		/// </summary>
		internal CategoryCollectionForm()
        {
            InitializeComponent();

            StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType());
        }

        /// <summary>
        /// Refills the box from the collection and disables Add and Remove until the user types
        /// text or selects an item.
        /// </summary>
        private void Initialize()
		{
            this.lstItems.Items.Clear();
            this.btnAdd.Enabled = false;
            this.btnRemove.Enabled = false;
			foreach (Category cur in _collection)
            {
                this.lstItems.Items.Add(cur);
            }
		}

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string text = this.txtNewItem.Text.Trim();
            // Whitespace-only input is dropped. The duplicate test compares the trimmed text
            // case-insensitively, so "  Work " is discarded when "work" is already listed.
            if (text.Length > 0)
            {
                foreach (Category cur in this.lstItems.Items)
                {
                    if (cur.Text.ToLowerInvariant() == text.ToLowerInvariant())
                    {
                        this.txtNewItem.Clear();
                        return;
                    }
                }
                // Items.Add returns the new item's position in the sorted box. Selecting that
                // position highlights the new entry and enables Remove through the selection
                // handler.
                this.lstItems.SelectedIndex = this.lstItems.Items.Add(new Category(this.txtNewItem.Text));
            }
            this.txtNewItem.Clear();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            int index = this.lstItems.SelectedIndex;
            this.lstItems.Items.RemoveAt(index);
            // Keeps a neighbour selected after removal. With 5 items and index 4 removed, Count is
            // 4 < 5, so index 3 is selected. Removing the only item sets -1, which clears the
            // selection.
            if (this.lstItems.Items.Count >= index + 1)
                this.lstItems.SelectedIndex = index;
            else
                this.lstItems.SelectedIndex = index - 1;
        }

        /// <summary>
        /// Replaces the box contents with the collection's defaults. The collection itself is
        /// untouched until OK.
        /// </summary>
        private void btnReset_Click(object sender, EventArgs e)
        {
            this.lstItems.Items.Clear();
            this.btnAdd.Enabled = false;
            this.btnRemove.Enabled = false;
            foreach(Category cur in this._collection.GetDefaults())
            {
                this.lstItems.Items.Add(cur);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Uses a manual index because RemoveAt shifts later entries down, so i advances only
            // when the entry at i is kept.
            int i = 0;
            while (i < _collection.Count)
            {
                if (!this.lstItems.Items.Contains(_collection[i]))
                    _collection.RemoveAt(i);
                else
                    i++;
            }
            // Every box item, whether new or already present, gets MenuCaption set to its Text
            // before it is passed to Add.
            foreach (Category cur in this.lstItems.Items)
            {
                cur.MenuCaption = cur.Text;
                _collection.Add(cur);
            }
            this.DialogResult = DialogResult.OK;
        }

        private void txtNewItem_TextChanged(object sender, EventArgs e)
        {
            if (this.txtNewItem.Text.Length > 0)
                this.btnAdd.Enabled = true;
        }

        /// <summary>
        /// Remove is enabled exactly while an item is selected.
        /// </summary>
        private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lstItems.SelectedIndex >= 0)
                this.btnRemove.Enabled = true;
            else
                this.btnRemove.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// lstItems is sorted, so item indexes follow text order rather than insertion order.
        /// </summary>
        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            this.txtNewItem = new TextBox();
            this.lstItems = new ListBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.btnReset = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // txtNewItem
            // 
            this.txtNewItem.Location = new Point(14, 14);
            this.txtNewItem.Margin = new Padding(4);
            this.txtNewItem.Name = "txtNewItem";
            this.txtNewItem.Size = new Size(280, 21);
            this.txtNewItem.TabIndex = 0;
            this.txtNewItem.TextChanged += new EventHandler(this.txtNewItem_TextChanged);
            // 
            // lstItems
            // 
            this.lstItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lstItems.FormattingEnabled = true;
            this.lstItems.Location = new Point(14, 52);
            this.lstItems.Margin = new Padding(4);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new Size(280, 238);
            this.lstItems.Sorted = true;
            this.lstItems.TabIndex = 4;
            this.lstItems.SelectedIndexChanged += new EventHandler(this.lstItems_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(302, 14);
            this.btnAdd.Margin = new Padding(4);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(80, 25);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new Point(302, 52);
            this.btnRemove.Margin = new Padding(4);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(80, 25);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new Point(302, 90);
            this.btnReset.Margin = new Padding(4);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new Size(80, 25);
            this.btnReset.TabIndex = 3;
            this.btnReset.Text = "R&eset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new EventHandler(this.btnReset_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(14, 300);
            this.btnOk.Margin = new Padding(4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 25);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(110, 300);
            this.btnCancel.Margin = new Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 25);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // CategoryCollectionForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(394, 334);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.txtNewItem);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CategoryCollectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Master Category List";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
