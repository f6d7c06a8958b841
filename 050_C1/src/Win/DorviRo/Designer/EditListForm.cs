/*
 * Shows the items of an IList in a list box and edits the selected item in a property grid, with
 * virtual hooks that let subclasses create items, label them, paint a preview and act on OK or
 * Cancel. Assigning List rebuilds the labels through Init, which selects the first item. That
 * selection pushes the item into the grid and repaints the preview panel. Add and Remove change
 * the list and then rebuild every label. OK and Cancel each run their hook and then close the
 * form.
 */
namespace C1.Win.DorviRo.Designer
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using C1.Win.DorviRo;
	using System.Text;

	/// <summary>
	/// Summary description for EditListForm.
	/// </summary>
	internal class EditListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Panel panel1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Backing list read by every handler and changed in place by Remove; Init keeps list box
		/// index i matched to list item i.
		/// </summary>
		protected IList _list;
		public virtual IList List
		{
			get
			{
				return _list;
			}
			set
			{
				// Init reads _list.Count at once, so the assigned list must not be null.
				_list = value;
				Init();
			}
		}

		public object SelectedObject
		{
			get
			{
				// Gives null when nothing is selected or no list has been assigned.
				if(listBox1.SelectedIndex >= 0 && _list != null)
					return _list[listBox1.SelectedIndex];
				else
					return null;
			}
			set
			{
				// An object not in the list gives -1 and leaves the selection as it was; List must
				// be assigned before this setter is used.
				int n = _list.IndexOf(value);
				if(n >= 0)
					listBox1.SelectedIndex = n;
			}
		}

		/// <summary>
		/// Selecting index 0 raises SelectedIndexChanged, which loads the first item into the grid;
		/// an empty list ends with nothing selected.
		/// </summary>
		private void Init()
		{
			listBox1.Items.Clear();
			for(int i = 0; i < _list.Count; i++)
			{
				listBox1.Items.Add(GetLabel(i));
			}
			if(_list.Count > 0)
			{
				listBox1.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The default label is the item's ToString; subclasses override this to show other text.
		/// </summary>
		protected virtual string GetLabel(int i)
		{
			return _list[i].ToString();
		}

		public EditListForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The designer captions are replaced with localized strings after InitializeComponent
            // has run.
            this.Text = C1.Util.Localization.LocalizationManager.GetString("Edit labels");
            btnAdd.Text = C1.Util.Localization.LocalizationManager.GetString("Add");
            btnRemove.Text = C1.Util.Localization.LocalizationManager.GetString("Remove");
            btnOK.Text = C1.Util.Localization.LocalizationManager.GetString("OK");
            btnCancel.Text = C1.Util.Localization.LocalizationManager.GetString("Cancel");
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.listBox1.IntegralHeight = false;
			this.listBox1.Location = new System.Drawing.Point(8, 16);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(160, 147);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(192, 16);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(200, 248);
			this.propertyGrid1.TabIndex = 1;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAdd.Location = new System.Drawing.Point(8, 240);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRemove.Location = new System.Drawing.Point(96, 240);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(230, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(315, 272);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(8, 176);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(160, 56);
			this.panel1.TabIndex = 4;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// EditListForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 304);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this.listBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditLabelsForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.Text = "Edit labels";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Invalidating panel1 raises panel1_Paint, which calls PaintSelected so the preview
		/// matches the new selection.
		/// </summary>
		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listBox1.SelectedIndex >= 0)
			{
				propertyGrid1.SelectedObject = _list[listBox1.SelectedIndex];
			}
			else
				propertyGrid1.SelectedObject = null;

			panel1.Invalidate();
		}

		/// <summary>
		/// After Init rebuilds the labels the new item is reselected by reference; an object not in
		/// the list gives -1, which clears the selection.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			object o = Add();
			Init();
			listBox1.SelectedIndex = _list.IndexOf(o);
		}

		/// <summary>
		/// The base adds nothing and returns null; an override must insert into _list itself and
		/// return the new item.
		/// </summary>
		protected virtual object Add()
		{
			return null;
		}

		/// <summary>
		/// Example: removing index 2 of 4 items rebuilds 3 labels, which selects 0, then selects
		/// index 1, the item before the removed one; removing index 0 keeps Init's selection of the
		/// new first item.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			int n = listBox1.SelectedIndex;
			if(n >= 0)
			{
				_list.RemoveAt(n);
				Init();
				if(n > 0)
				{
					listBox1.SelectedIndex = n - 1;
				}
			}
			// After the only item is removed nothing is selected, so the grid is cleared here.
			if(listBox1.SelectedIndex < 0)
				propertyGrid1.SelectedObject = null;
		}

		/// <summary>
		/// The hook runs before Close, so a subclass can still read the list and the selection.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			OnAccept(sender);
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			OnCancel(sender);
			Close();
		}

		protected virtual void OnAccept(object sender)
		{
		}

		protected virtual void OnCancel(object sender)
		{
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			PaintSelected(e);
		}

		/// <summary>
		/// The base draws nothing; overrides paint a preview of the selected object into panel1.
		/// </summary>
		protected virtual void PaintSelected(PaintEventArgs e)
		{
		}

		/// <summary>
		/// Grid edits only repaint the preview; the list box labels keep their old text until Init
		/// runs again.
		/// </summary>
		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			panel1.Invalidate();
		}
	}
}
