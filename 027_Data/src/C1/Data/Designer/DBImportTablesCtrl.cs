/*
 * A designer panel for choosing tables: two sorted, multi-select list boxes hold available and
 * chosen items, and four buttons plus a double-click move items between them. Moves always copy
 * items first and then remove them from the source list. Resizing recentres the buttons and splits
 * the remaining width evenly between the two lists.
 */
namespace C1.Data.Designer
{
	using System.Windows.Forms;
	using System.ComponentModel;


	/// <summary>
	/// Summary description for DBImportTablesCtrl.
	/// </summary>
	/// 	
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class DBImportTablesCtrl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		internal System.Windows.Forms.ListBox availableList;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnAddAll;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnRemoveAll;
		internal System.Windows.Forms.ListBox selectedList;
		internal System.Windows.Forms.CheckBox createRelationsCheck;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Ctor.
		/// </summary>
		public DBImportTablesCtrl()
		{
			// InitializeComponent must run first, because localization looks up this control's
			// Name and translates the texts it sets.
			InitializeComponent();
			C1.Util.Localization.Localizer.LocalizeControl(this, components);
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnAdd = new System.Windows.Forms.Button();
			this.createRelationsCheck = new System.Windows.Forms.CheckBox();
			this.btnAddAll = new System.Windows.Forms.Button();
			this.selectedList = new System.Windows.Forms.ListBox();
			this.availableList = new System.Windows.Forms.ListBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Available tables:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(248, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(144, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "Create schema tables:";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(208, 32);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(32, 32);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = ">";
			this.btnAdd.Click += new System.EventHandler(this.EventHandlerAdd);
			// 
			// createRelationsCheck
			// 
			this.createRelationsCheck.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.createRelationsCheck.Location = new System.Drawing.Point(8, 264);
			this.createRelationsCheck.Name = "checkBox1";
			this.createRelationsCheck.Size = new System.Drawing.Size(320, 24);
			this.createRelationsCheck.TabIndex = 8;
			this.createRelationsCheck.Text = "Create relations from foreign key information";
			// 
			// btnAddAll
			// 
			this.btnAddAll.Location = new System.Drawing.Point(208, 72);
			this.btnAddAll.Name = "btnAddAll";
			this.btnAddAll.Size = new System.Drawing.Size(32, 32);
			this.btnAddAll.TabIndex = 3;
			this.btnAddAll.Text = ">>";
			this.btnAddAll.Click += new System.EventHandler(this.EventHandlerAddAll);
			// 
			// selectedList
			// 
			this.selectedList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.selectedList.IntegralHeight = false;
			this.selectedList.Location = new System.Drawing.Point(248, 32);
			this.selectedList.Name = "listSelTables";
			this.selectedList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.selectedList.Size = new System.Drawing.Size(180, 216);
			this.selectedList.Sorted = true;
			this.selectedList.TabIndex = 7;
			// 
			// availableList
			// 
			this.availableList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.availableList.IntegralHeight = false;
			this.availableList.Location = new System.Drawing.Point(8, 32);
			this.availableList.Name = "listTables";
			this.availableList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.availableList.Size = new System.Drawing.Size(192, 216);
			this.availableList.Sorted = true;
			this.availableList.TabIndex = 1;
			this.availableList.DoubleClick += new System.EventHandler(this.listTables_DoubleClick);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(208, 112);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(32, 32);
			this.btnRemove.TabIndex = 4;
			this.btnRemove.Text = "<";
			this.btnRemove.Click += new System.EventHandler(this.EventHandlerRemove);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Location = new System.Drawing.Point(208, 152);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(32, 32);
			this.btnRemoveAll.TabIndex = 5;
			this.btnRemoveAll.Text = "<<";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// DBImportTablesCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																this.label2,
																																this.createRelationsCheck,
																																this.selectedList,
																																this.label1,
																																this.btnRemoveAll,
																																this.btnRemove,
																																this.btnAddAll,
																																this.btnAdd,
																																this.availableList});
			this.Name = "DBImportTablesCtrl";
			this.Size = new System.Drawing.Size(440, 296);
			this.Resize += new System.EventHandler(this.DBTables_Resize);
			this.Load += new System.EventHandler(this.DBImportTablesCtrl_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void EventHandlerAdd(object sender, System.EventArgs e)
		{
			// Items are copied while the selection is intact, since removing them first would
			// shift the indices being read.
			for(int i=0; i<availableList.SelectedIndices.Count; i++){
				selectedList.Items.Add(availableList.SelectedItems[i]);
			}

			// Removing the first selected index each time avoids the index shift a forward loop
			// over SelectedIndices would suffer.
			while(availableList.SelectedItems.Count > 0){
				availableList.Items.RemoveAt(availableList.SelectedIndices[0]);
			}
		}

		private void EventHandlerAddAll(object sender, System.EventArgs e)
		{
			for(int i=0; i<availableList.Items.Count; i++){
				selectedList.Items.Add(availableList.Items[i]);
			}
			availableList.Items.Clear();
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i<selectedList.Items.Count; i++){
				availableList.Items.Add(selectedList.Items[i]);
			}
			selectedList.Items.Clear();
		}

		private void EventHandlerRemove(object sender, System.EventArgs e)
		{

			for(int i=0; i<selectedList.SelectedIndices.Count; i++){
				availableList.Items.Add(selectedList.SelectedItems[i]);
			}

			while(selectedList.SelectedItems.Count > 0){
				selectedList.Items.RemoveAt(selectedList.SelectedIndices[0]);
			}
		}

		private void DBTables_Resize(object sender, System.EventArgs e)
		{
			// For a width of 440 and 32-pixel buttons, the buttons sit at 204, the left list gets
			// 204-10-8=186, and the right list starts at 246 with the same width.
			btnAdd.Left = Width/2 - btnAdd.Width/2;
			btnAddAll.Left = btnAdd.Left;
			btnRemove.Left = btnAdd.Left;
			btnRemoveAll.Left = btnAdd.Left;
			
			availableList.Width = btnAdd.Left - 10 - availableList.Left;
			selectedList.Left = btnAdd.Left + btnAdd.Width + 10;
			label2.Left = selectedList.Left;

			selectedList.Width = availableList.Width;
		}

		private void listTables_DoubleClick(object sender, System.EventArgs e)
		{
			EventHandlerAdd(sender, e);
		}

		private void DBImportTablesCtrl_Load(object sender, System.EventArgs e)
		{
		}
	}
}
