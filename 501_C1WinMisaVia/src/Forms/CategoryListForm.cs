/*
 * Lets the user choose which categories of a master collection apply to a CategoryList. The
 * constructor copies the passed list into a working list and fills a sorted checked list box from
 * the passed list's Owner collection. It then checks the entries that the copy contains. Checking
 * and unchecking change only the copy and the read-only summary text box. OK clears the passed
 * list and refills it from the copy, so Cancel leaves it unchanged. The master-list button opens
 * CategoryCollectionForm and then reloads the box.
 */
namespace C1.Win.MisaVia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;
    using C1.MisaVia;

    using SmartAssembly.Attributes;
    using C1.Win.Localization;

	/// <summary>
	/// Provides a UI in which you can apply a category to an item.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
    [EndUserLocalizeOptions()]
    public class CategoryListForm : global::System.Windows.Forms.Form
	{
		/// <summary>
		/// The list passed in. It is returned by List and changed only by btnOk_Click.
		/// </summary>
		private CategoryList _listInit;
		/// <summary>
		/// Working copy built from the passed list. All check changes land here first.
		/// </summary>
		private CategoryList _listEdited;
        /// <summary>
        /// Optional schedule that supplies the right-to-left setting, the culture and the two
        /// category permission settings. It is null with the one-argument constructor.
        /// </summary>
        [EndUserLocalizeOptions(true)]
		private MisaVia _schedule;

        private IContainer components;
        private TextBox txtList;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblCategories;
        private CheckedListBox chkCollection;
        private Button btnOk;
        private Button btnCancel;
        private Button btnCollection;

        public CategoryListForm(CategoryList list)
            : this(null, list)
        {
        }

        public CategoryListForm(MisaVia schedule, CategoryList list)
		{
			_listInit = list;
			_listEdited = new CategoryList(list);
            _schedule = schedule;
			InitializeComponent();

            // Without a schedule, several categories may be checked and the master-list button
            // keeps its designer visibility.
            if (_schedule == null)
            {
                StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType());
                this.AllowMultiSelection = true;
            }
            else
            {
                this.RightToLeft = _schedule.RightToLeft;
                this.AllowMultiSelection = _schedule.Settings.AllowCategoriesMultiSelection;
                this.AllowMasterListEditing = _schedule.Settings.AllowCategoriesEditing;
                StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
            }
            // Stretches the checked list box to 10 pixels above the buttons: 356 - 142 - 10 = 204
            // with the designer positions.
            this.chkCollection.Height = this.btnOk.Location.Y - this.chkCollection.Location.Y - 10;

			this.Initialize();
		}
        /// <summary>
        /// Builds and localizes the controls only. No list is stored, so List returns null and
        /// Initialize is not run.
        /// </summary>
        internal CategoryListForm()
        {
            InitializeComponent();

            StringsManager.LocalizeControl(typeof(Localization.Strings), this, this.GetType());
        }

        /// <summary>
        /// Gets a reference to the CategoryList object being edited.
        /// </summary>
        public CategoryList List
        {
            get { return this._listInit; }
        }

        /// <summary>
        /// Stored as the master-list button's visibility, so the getter and the setter share that
        /// one state.
        /// </summary>
        public bool AllowMasterListEditing
        {
            get { return this.btnCollection.Visible; }
            set { this.btnCollection.Visible = value; }
        }

        /// <summary>
        /// Read on every check. When false, checking one item unchecks all the others.
        /// </summary>
        public bool AllowMultiSelection
        { get; set; }

		private void Initialize()
		{
			this.chkCollection.Items.Clear();
			CategoryCollection collection = _listInit.Owner;
			foreach (Category cur in collection)
			{
                int id = this.chkCollection.Items.Add(cur);
				// SetItemChecked raises ItemCheck, so loading goes through
				// chkCollection_ItemCheck. When multi-selection is off, each newly checked item
				// unchecks those loaded before it.
				this.chkCollection.SetItemChecked(id, _listEdited.Contains(cur));
			}
            // Drops entries of the copy that the master collection no longer holds, such as
            // categories removed in the master-list form. The loop runs backwards so RemoveAt does
            // not shift entries not yet visited.
            for (int i = _listEdited.Count - 1; i >= 0; i--)
            {
                if (!collection.Contains(_listEdited[i]))
                    _listEdited.RemoveAt(i);
            }
			this.txtList.Text = this._listEdited.ToString();
		}

		private void btnCollection_Click(object sender, EventArgs e)
		{
			CategoryCollectionForm form = new CategoryCollectionForm(_schedule, _listEdited.Owner);
			form.ShowDialog();

			// Runs whatever result the master dialog returned. It rebuilds the boxes and prunes
			// the copy against the current collection.
			this.Initialize();
		}

		/// <summary>
		/// ItemCheck fires before the state changes, so e.NewValue, not the box's current state,
		/// shows which way the item is going.
		/// </summary>
		private void chkCollection_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (e.NewValue == CheckState.Checked)
			{
				int current = e.Index;
				if (!this.AllowMultiSelection)
				{
					for (int i = 0; i < this.chkCollection.Items.Count; i++)
					{
						if (i != current)
						{
							this.chkCollection.SetItemChecked(i, false);
						}
					}
				}
				Category cur = (Category)this.chkCollection.Items[e.Index];
				// The Contains test keeps the copy free of duplicates when an item already in it
				// is checked, as happens during Initialize.
				if (!_listEdited.Contains(cur))
					_listEdited.Add(cur);
			}
			else
			{
				_listEdited.Remove((Category)this.chkCollection.Items[e.Index]);
			}
			this.txtList.Text = this._listEdited.ToString();
		}

        /// <summary>
        /// Refills the passed list object in place, so every holder of that object sees the new
        /// categories. The button's DialogResult closes the form.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            _listInit.Clear();
            foreach (Category cur in this._listEdited)
            {
                _listInit.Add(cur);                
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            this.txtList = new TextBox();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblCategories = new System.Windows.Forms.Label();
            this.chkCollection = new CheckedListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnCollection = new Button();
            this.SuspendLayout();
            // 
            // txtList
            // 
            this.txtList.Location = new Point(19, 31);
            this.txtList.Margin = new Padding(4);
            this.txtList.Multiline = true;
            this.txtList.Name = "txtList";
            this.txtList.ReadOnly = true;
            this.txtList.ScrollBars = ScrollBars.Vertical;
            this.txtList.Size = new Size(369, 75);
            this.txtList.TabIndex = 0;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new Point(15, 11);
            this.lblMessage.Margin = new Padding(4, 0, 4, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(177, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Item(s) belong to these categories:";
            // 
            // lblCategories
            // 
            this.lblCategories.AutoSize = true;
            this.lblCategories.Location = new Point(15, 122);
            this.lblCategories.Margin = new Padding(4, 0, 4, 0);
            this.lblCategories.Name = "lblCategories";
            this.lblCategories.Size = new Size(107, 13);
            this.lblCategories.TabIndex = 2;
            this.lblCategories.Text = "A&vailable categories:";
            // 
            // chkCollection
            // 
            this.chkCollection.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.chkCollection.CheckOnClick = true;
            this.chkCollection.FormattingEnabled = true;
            this.chkCollection.IntegralHeight = false;
            this.chkCollection.Location = new Point(19, 142);
            this.chkCollection.Margin = new Padding(4);
            this.chkCollection.Name = "chkCollection";
            this.chkCollection.Size = new Size(369, 206);
            this.chkCollection.Sorted = true;
            this.chkCollection.TabIndex = 3;
            this.chkCollection.ItemCheck += new ItemCheckEventHandler(this.chkCollection_ItemCheck);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(19, 356);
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
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(114, 356);
            this.btnCancel.Margin = new Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnCollection
            // 
            this.btnCollection.Location = new Point(209, 356);
            this.btnCollection.Margin = new Padding(4);
            this.btnCollection.Name = "btnCollection";
            this.btnCollection.Size = new Size(180, 25);
            this.btnCollection.TabIndex = 6;
            this.btnCollection.Text = "&Master Category List...";
            this.btnCollection.UseVisualStyleBackColor = true;
            this.btnCollection.Click += new EventHandler(this.btnCollection_Click);
            // 
            // CategoryListForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(404, 394);
            this.Controls.Add(this.btnCollection);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkCollection);
            this.Controls.Add(this.lblCategories);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtList);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CategoryListForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Categories";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
