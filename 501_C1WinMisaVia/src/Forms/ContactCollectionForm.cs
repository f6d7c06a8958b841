/*
 * Lets the user edit a ContactCollection through a sorted list box that holds the contacts until
 * OK. The constructor loads each contact into the box. Add creates a Contact whose text and menu
 * caption are the trimmed input, skipping blank input and case-insensitive duplicates. Remove
 * deletes the selected entry and selects a neighbour. OK removes from the collection each contact
 * missing from the box, then adds each box item the collection lacks, so Cancel leaves the
 * collection as it was.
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
    using C1.Win.MisaVia.Properties;

    /// <summary>
    /// Provides a UI in which you can add, remove, and reset contacts in the master list.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EndUserLocalizeOptions()]
    public class ContactCollectionForm : global::System.Windows.Forms.Form
    {
        /// <summary>
        /// The collection being edited. Only btnOk_Click writes to it.
        /// </summary>
        private ContactCollection _collection;
        /// <summary>
        /// Optional schedule that supplies the right-to-left setting and the culture for
        /// localization. It is null with the one-argument constructor.
        /// </summary>
        [EndUserLocalizeOptions(true)]
        private MisaVia _schedule;

        private IContainer components;
        private TextBox txtNewItem;
        private ListBox lstItems;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnOk;
        private Button btnCancel;

		public ContactCollectionForm(ContactCollection collection)
            : this(null, collection)
        {
        }

        public ContactCollectionForm(MisaVia schedule, ContactCollection collection)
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
            // Stretches the list to 10 pixels above OK: 300 - 52 - 10 = 238 with the designer
            // positions.
            this.lstItems.Height = this.btnOk.Location.Y - this.lstItems.Location.Y - 10;

            this.Initialize();
        }
        /// <summary>
        /// Builds and localizes the controls only. No collection is set and the list stays empty.
        /// </summary>
        internal ContactCollectionForm()
        {
            InitializeComponent();

            StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType());
        }

        /// <summary>
        /// Called once, from the constructor, on a freshly built box. Both buttons stay off until
        /// text is typed or an item is selected.
        /// </summary>
        private void Initialize()
        {
            this.btnAdd.Enabled = false;
            this.btnRemove.Enabled = false;
            foreach(Contact cur in _collection)
            {
                this.lstItems.Items.Add(cur);
            }            
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The trimmed text feeds both the duplicate test and the new contact, so "  Ann " is
            // stored as "Ann", or dropped if "ann" is already listed.
            string text = this.txtNewItem.Text.Trim();
            if (text.Length > 0)
            {
                foreach (Contact cur in this.lstItems.Items)
                {
                    if (cur.Text.ToLowerInvariant() == text.ToLowerInvariant())
                    {
                        this.txtNewItem.Clear();
                        return;
                    }
                }
                Contact c = new Contact();
                c.Text = text;
                c.MenuCaption = text;
                // Items.Add returns the sorted position, so the new contact becomes selected and
                // Remove is enabled.
                this.lstItems.SelectedIndex = this.lstItems.Items.Add(c);
            }
            this.txtNewItem.Clear();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            int index = this.lstItems.SelectedIndex;
            this.lstItems.Items.RemoveAt(index);
            // Keeps a neighbour selected. Removing index 2 of 3 leaves Count 2 < 3, so index 1 is
            // selected. Emptying the box sets -1.
            if (this.lstItems.Items.Count >= index + 1)
                this.lstItems.SelectedIndex = index;
            else
                this.lstItems.SelectedIndex = index - 1;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Walks backwards so RemoveAt does not shift contacts still to be checked.
            for (int i = _collection.Count - 1; i >= 0; i--)
            {
                if (!this.lstItems.Items.Contains(_collection[i]))
                    _collection.RemoveAt(i);
            }
            // The Contains test skips contacts the collection already holds, so only contacts
            // created by Add are appended here.
            foreach (Contact cur in this.lstItems.Items)
            {
                if (!_collection.Contains(cur))
                    _collection.Add(cur);
            }
            // Closes the dialog with OK only after the collection has been brought in line with
            // the box.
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
        /// The box is sorted, so indexes used by Remove follow text order.
        /// </summary>
        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            this.txtNewItem = new TextBox();
            this.lstItems = new ListBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // txtNewItem
            // 
            this.txtNewItem.Location = new Point(14, 14);
            this.txtNewItem.Margin = new Padding(4);
            this.txtNewItem.Name = "txtNewItem";
            this.txtNewItem.Size = new Size(280, 20);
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
            this.lstItems.TabIndex = 3;
            this.lstItems.SelectedIndexChanged += new EventHandler(this.lstItems_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(302, 11);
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
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(14, 300);
            this.btnOk.Margin = new Padding(4);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 25);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSize = true;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(110, 300);
            this.btnCancel.Margin = new Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ContactCollectionForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(394, 334);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.txtNewItem);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = Resources.contacts;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContactCollectionForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Master Contact List";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
