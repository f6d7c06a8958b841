/*
 * A modal dialog that edits the relations of one express connection in place. Assigning
 * ExpressConnection opens a SchemaImporter, fills the parent and child combos with the
 * connection's table names, lists the existing relations and selects the first one. Selecting a
 * relation makes it _currentRelation, and Refresh copies its state into the editors. Editor change
 * handlers write back to that relation and call Refresh again. The _initalized flag makes those
 * handlers ignore the events that Refresh and the setter raise when they set control values
 * themselves. Joins are picked through an AddJoinForm prepared by ShowJoinForm, and OK keeps the
 * dialog open until Validate accepts every relation.
 */
namespace C1.Data.Express.Designers
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;
	using System.Data.Common;
	using C1.Data.SchemaObjects;
	using System.Data.OleDb;
	using C1.Data.Design;
	using C1.Util.Localization;

	/// <summary>
	/// Dialog for editing the relations of an express connection.
	/// </summary>
	public class RelationDesignerForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox comboParent;
		private System.Windows.Forms.ComboBox comboChild;
		private System.Windows.Forms.ComboBox comboParentTable;
		private System.Windows.Forms.ComboBox comboChildTable;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.ListView listRelations;
		private System.Windows.Forms.ListBox listJoins;
		private System.Windows.Forms.CheckBox checkRefInt;
		private System.Windows.Forms.CheckBox checkMD;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonAddJoin;
		private System.Windows.Forms.Button buttonEditJoin;
		private System.Windows.Forms.Button buttonRemoveJoin;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ComboBox comboUpdateRule;
		private System.Windows.Forms.ComboBox comboDeleteRule;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelParentTable;
		private System.Windows.Forms.Label labelChildTable;
		private System.Windows.Forms.Button buttonUp;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemRemove;
		private System.Windows.Forms.CheckBox checkGRE;
		/// <summary>
		/// Owns the tool tip and image list; it is disposed in Dispose and passed to
		/// Localizer.Apply.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Connection whose Relations collection is changed directly by add, remove and reorder;
		/// assigned through ExpressConnection.
		/// </summary>
		private C1ExpressConnection	_expressCon;
		/// <summary>
		/// Relation shown in the right-hand editors, or null when nothing is selected in
		/// listRelations.
		/// </summary>
		private C1ExpressRelation	_currentRelation;
		/// <summary>
		/// False while Refresh or the ExpressConnection setter write control values, so the change
		/// handlers return early instead of writing those values back and calling Refresh again.
		/// </summary>
		private bool _initalized = false;
		/// <summary>
		/// Opened against the connection string in the setter. Its InternalDataSet supplies column
		/// names in ShowJoinForm, and it is passed to RefreshSimpleTable when a join is added.
		/// </summary>
		private SchemaImporter _schemaImporter;
		/// <summary>
		/// Message of the exception raised when the importer failed to open, or empty when it
		/// opened; buttonAddJoin_Click checks it.
		/// </summary>
		private string _errorMessage = "";

		public RelationDesignerForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent, so the controls and components it receives already
			// exist.
			Localizer.Apply(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RelationDesignerForm));
			this.label1 = new System.Windows.Forms.Label();
			this.listRelations = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemRemove = new System.Windows.Forms.MenuItem();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboParent = new System.Windows.Forms.ComboBox();
			this.comboChild = new System.Windows.Forms.ComboBox();
			this.labelParentTable = new System.Windows.Forms.Label();
			this.labelChildTable = new System.Windows.Forms.Label();
			this.comboParentTable = new System.Windows.Forms.ComboBox();
			this.comboChildTable = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.listJoins = new System.Windows.Forms.ListBox();
			this.checkRefInt = new System.Windows.Forms.CheckBox();
			this.checkMD = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAddJoin = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonEditJoin = new System.Windows.Forms.Button();
			this.buttonRemoveJoin = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.comboUpdateRule = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.comboDeleteRule = new System.Windows.Forms.ComboBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.buttonUp = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.checkGRE = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.TabIndex = 1;
			this.label1.Text = "Relations:";
			// 
			// listRelations
			// 
			this.listRelations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeader1});
			this.listRelations.ContextMenu = this.contextMenu1;
			this.listRelations.FullRowSelect = true;
			this.listRelations.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listRelations.HideSelection = false;
			this.listRelations.Location = new System.Drawing.Point(8, 24);
			this.listRelations.MultiSelect = false;
			this.listRelations.Name = "listRelations";
			this.listRelations.Size = new System.Drawing.Size(208, 352);
			this.listRelations.TabIndex = 1;
			this.listRelations.View = System.Windows.Forms.View.Details;
			this.listRelations.SelectedIndexChanged += new System.EventHandler(this.listRelations_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 204;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.menuItemAdd,
																						  this.menuItemRemove});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			this.menuItemAdd.Text = "Add";
			this.menuItemAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// menuItemRemove
			// 
			this.menuItemRemove.Index = 1;
			this.menuItemRemove.Text = "Remove";
			this.menuItemRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(264, 56);
			this.label3.Name = "label3";
			this.label3.TabIndex = 4;
			this.label3.Text = "Parent:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(456, 56);
			this.label4.Name = "label4";
			this.label4.TabIndex = 5;
			this.label4.Text = "Child:";
			// 
			// comboParent
			// 
			this.comboParent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboParent.Location = new System.Drawing.Point(264, 72);
			this.comboParent.Name = "comboParent";
			this.comboParent.Size = new System.Drawing.Size(184, 21);
			this.comboParent.TabIndex = 5;
			this.comboParent.SelectedIndexChanged += new System.EventHandler(this.comboParent_SelectedIndexChanged);
			// 
			// comboChild
			// 
			this.comboChild.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboChild.Location = new System.Drawing.Point(456, 72);
			this.comboChild.Name = "comboChild";
			this.comboChild.Size = new System.Drawing.Size(184, 21);
			this.comboChild.TabIndex = 6;
			this.comboChild.SelectedIndexChanged += new System.EventHandler(this.comboChild_SelectedIndexChanged);
			// 
			// labelParentTable
			// 
			this.labelParentTable.Location = new System.Drawing.Point(264, 104);
			this.labelParentTable.Name = "labelParentTable";
			this.labelParentTable.Size = new System.Drawing.Size(176, 23);
			this.labelParentTable.TabIndex = 8;
			this.labelParentTable.Text = "using fields of:";
			// 
			// labelChildTable
			// 
			this.labelChildTable.Location = new System.Drawing.Point(456, 104);
			this.labelChildTable.Name = "labelChildTable";
			this.labelChildTable.Size = new System.Drawing.Size(176, 23);
			this.labelChildTable.TabIndex = 9;
			this.labelChildTable.Text = "using fields of:";
			// 
			// comboParentTable
			// 
			this.comboParentTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboParentTable.Location = new System.Drawing.Point(264, 120);
			this.comboParentTable.Name = "comboParentTable";
			this.comboParentTable.Size = new System.Drawing.Size(184, 21);
			this.comboParentTable.TabIndex = 7;
			this.comboParentTable.SelectedIndexChanged += new System.EventHandler(this.comboParentTable_SelectedIndexChanged);
			// 
			// comboChildTable
			// 
			this.comboChildTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboChildTable.Location = new System.Drawing.Point(456, 120);
			this.comboChildTable.Name = "comboChildTable";
			this.comboChildTable.Size = new System.Drawing.Size(184, 21);
			this.comboChildTable.TabIndex = 8;
			this.comboChildTable.SelectedIndexChanged += new System.EventHandler(this.comboChildTable_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(264, 160);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 23);
			this.label7.TabIndex = 12;
			this.label7.Text = "Joins:";
			// 
			// listJoins
			// 
			this.listJoins.Location = new System.Drawing.Point(264, 176);
			this.listJoins.Name = "listJoins";
			this.listJoins.Size = new System.Drawing.Size(376, 95);
			this.listJoins.TabIndex = 9;
			this.listJoins.DoubleClick += new System.EventHandler(this.listJoins_DoubleClick);
			// 
			// checkRefInt
			// 
			this.checkRefInt.Location = new System.Drawing.Point(264, 344);
			this.checkRefInt.Name = "checkRefInt";
			this.checkRefInt.Size = new System.Drawing.Size(136, 24);
			this.checkRefInt.TabIndex = 15;
			this.checkRefInt.Text = "Enforce constraints";
			this.checkRefInt.CheckedChanged += new System.EventHandler(this.checkRefInt_CheckedChanged);
			// 
			// checkMD
			// 
			this.checkMD.Location = new System.Drawing.Point(408, 344);
			this.checkMD.Name = "checkMD";
			this.checkMD.TabIndex = 16;
			this.checkMD.Text = "Master-detail";
			this.checkMD.CheckedChanged += new System.EventHandler(this.checkMD_CheckedChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(504, 400);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 17;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(584, 400);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 18;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonAdd
			// 
			this.buttonAdd.Location = new System.Drawing.Point(24, 392);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.TabIndex = 2;
			this.buttonAdd.Text = "Add";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Location = new System.Drawing.Point(120, 392);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.TabIndex = 3;
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonAddJoin
			// 
			this.buttonAddJoin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonAddJoin.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonAddJoin.Image")));
			this.buttonAddJoin.ImageIndex = 1;
			this.buttonAddJoin.ImageList = this.imageList1;
			this.buttonAddJoin.Location = new System.Drawing.Point(644, 176);
			this.buttonAddJoin.Name = "buttonAddJoin";
			this.buttonAddJoin.Size = new System.Drawing.Size(24, 24);
			this.buttonAddJoin.TabIndex = 10;
			this.toolTip1.SetToolTip(this.buttonAddJoin, "Add join");
			this.buttonAddJoin.Click += new System.EventHandler(this.buttonAddJoin_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// buttonEditJoin
			// 
			this.buttonEditJoin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonEditJoin.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonEditJoin.Image")));
			this.buttonEditJoin.ImageIndex = 0;
			this.buttonEditJoin.ImageList = this.imageList1;
			this.buttonEditJoin.Location = new System.Drawing.Point(644, 200);
			this.buttonEditJoin.Name = "buttonEditJoin";
			this.buttonEditJoin.Size = new System.Drawing.Size(24, 24);
			this.buttonEditJoin.TabIndex = 11;
			this.toolTip1.SetToolTip(this.buttonEditJoin, "Edit selected join");
			this.buttonEditJoin.Click += new System.EventHandler(this.buttonEditJoin_Click);
			// 
			// buttonRemoveJoin
			// 
			this.buttonRemoveJoin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonRemoveJoin.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonRemoveJoin.Image")));
			this.buttonRemoveJoin.ImageIndex = 2;
			this.buttonRemoveJoin.ImageList = this.imageList1;
			this.buttonRemoveJoin.Location = new System.Drawing.Point(644, 224);
			this.buttonRemoveJoin.Name = "buttonRemoveJoin";
			this.buttonRemoveJoin.Size = new System.Drawing.Size(24, 24);
			this.buttonRemoveJoin.TabIndex = 12;
			this.toolTip1.SetToolTip(this.buttonRemoveJoin, "Remove selected join");
			this.buttonRemoveJoin.Click += new System.EventHandler(this.buttonRemoveJoin_Click);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(264, 288);
			this.label8.Name = "label8";
			this.label8.TabIndex = 24;
			this.label8.Text = "Update rule:";
			// 
			// comboUpdateRule
			// 
			this.comboUpdateRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboUpdateRule.Items.AddRange(new object[] {
																 "Cascade",
																 "None",
																 "Set default value",
																 "Set null"});
			this.comboUpdateRule.Location = new System.Drawing.Point(264, 304);
			this.comboUpdateRule.Name = "comboUpdateRule";
			this.comboUpdateRule.Size = new System.Drawing.Size(136, 21);
			this.comboUpdateRule.TabIndex = 13;
			this.comboUpdateRule.SelectedIndexChanged += new System.EventHandler(this.comboUpdateRule_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(408, 288);
			this.label9.Name = "label9";
			this.label9.TabIndex = 26;
			this.label9.Text = "Delete rule:";
			// 
			// comboDeleteRule
			// 
			this.comboDeleteRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboDeleteRule.Items.AddRange(new object[] {
																 "Cascade",
																 "None",
																 "Set default value",
																 "Set null"});
			this.comboDeleteRule.Location = new System.Drawing.Point(408, 304);
			this.comboDeleteRule.Name = "comboDeleteRule";
			this.comboDeleteRule.Size = new System.Drawing.Size(136, 21);
			this.comboDeleteRule.TabIndex = 14;
			this.comboDeleteRule.SelectedIndexChanged += new System.EventHandler(this.comboDeleteRule_SelectedIndexChanged);
			// 
			// buttonUp
			// 
			this.buttonUp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonUp.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonUp.Image")));
			this.buttonUp.ImageIndex = 3;
			this.buttonUp.ImageList = this.imageList1;
			this.buttonUp.Location = new System.Drawing.Point(224, 24);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(24, 24);
			this.buttonUp.TabIndex = 30;
			this.toolTip1.SetToolTip(this.buttonUp, "Move up");
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonDown.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonDown.Image")));
			this.buttonDown.ImageIndex = 4;
			this.buttonDown.ImageList = this.imageList1;
			this.buttonDown.Location = new System.Drawing.Point(224, 48);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(24, 24);
			this.buttonDown.TabIndex = 31;
			this.toolTip1.SetToolTip(this.buttonDown, "Move down");
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(368, 30);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(192, 20);
			this.textBoxName.TabIndex = 4;
			this.textBoxName.Text = "";
			this.textBoxName.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxName_Validating);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(320, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 29;
			this.label2.Text = "Name:";
			// 
			// checkGRE
			// 
			this.checkGRE.Location = new System.Drawing.Point(552, 344);
			this.checkGRE.Name = "checkGRE";
			this.checkGRE.Size = new System.Drawing.Size(120, 24);
			this.checkGRE.TabIndex = 32;
			this.checkGRE.Text = "GetRowsEvent";
			this.checkGRE.CheckedChanged += new System.EventHandler(this.checkGRE_CheckedChanged);
			// 
			// RelationDesignerForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(674, 431);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.checkGRE,
																		  this.buttonDown,
																		  this.buttonUp,
																		  this.label2,
																		  this.textBoxName,
																		  this.comboDeleteRule,
																		  this.label9,
																		  this.comboUpdateRule,
																		  this.label8,
																		  this.buttonRemoveJoin,
																		  this.buttonEditJoin,
																		  this.buttonAddJoin,
																		  this.buttonRemove,
																		  this.buttonAdd,
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.checkMD,
																		  this.checkRefInt,
																		  this.listJoins,
																		  this.label7,
																		  this.comboChildTable,
																		  this.comboParentTable,
																		  this.labelChildTable,
																		  this.labelParentTable,
																		  this.comboChild,
																		  this.comboParent,
																		  this.label4,
																		  this.label3,
																		  this.listRelations,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RelationDesignerForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Relations";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Adds the TableName of each C1ExpressTable in ExpressTables to both the parent and child
		/// combos in the same order, skipping entries of any other type. It appends without
		/// clearing either combo first.
		/// </summary>
		private void FillTableLists()
		{
			for (int i = 0; i < _expressCon.ExpressTables.Count; i++)
			{
				C1.Data.Express.C1ExpressTable expressTable = _expressCon.ExpressTables[i] as C1.Data.Express.C1ExpressTable;
				if (expressTable != null)
				{
					comboParent.Items.Add(expressTable.TableName);
					comboChild.Items.Add(expressTable.TableName);
				}
			}
		}

		private void Refresh()
		{
			// Cleared first so the programmatic selections and checks below do not trigger the
			// handlers' write-back.
			_initalized = false;

			bool b = _currentRelation != null;

			comboParent.Enabled = b;
			comboChild.Enabled	= b;
			comboParentTable.Enabled	= b;
			comboChildTable.Enabled		= b;
			checkMD.Enabled		= b;
			checkGRE.Enabled	= b;
			checkRefInt.Enabled = b;
			comboUpdateRule.Enabled	= b;
			comboDeleteRule.Enabled	= b;
			textBoxName.Enabled	= b;
			buttonRemove.Enabled = b;

			// With no relation, the editors are blanked and the method returns early, so
			// _initalized stays false until a later Refresh with a relation or the setter sets it
			// again.
			if (_currentRelation == null)
			{
				buttonAddJoin.Enabled	= false;
				buttonRemoveJoin.Enabled = false;
				buttonEditJoin.Enabled = false;

				textBoxName.Text = "";
				comboParent.SelectedIndex = -1;
				comboChild.SelectedIndex = -1;
				comboParentTable.Items.Clear();
				comboChildTable.Items.Clear();
				listJoins.Items.Clear();
				checkMD.Checked			= false;
				checkGRE.Checked		= false;
				checkRefInt.Checked		= false;
				buttonUp.Enabled = false;
				buttonDown.Enabled = false;
				return;
			}
			else
			{
				// Up is enabled only above the first item and Down only above the last; with 3
				// relations and index 2 selected, Up is on and Down is off.
				buttonUp.Enabled = listRelations.SelectedItems.Count > 0? listRelations.SelectedItems[0].Index > 0 : false;
				buttonDown.Enabled = listRelations.SelectedItems.Count > 0? listRelations.SelectedItems[0].Index < listRelations.Items.Count - 1 : false;
				// Called before SchemaRelationName is copied into the name box and list item at
				// the end of this branch.
				C1ExpressDesignTimeHelper.RefreshSchemaRelationName(_currentRelation);

				// When the relation has no parent table, the lookup normally matches no item and
				// the combo shows no selection.
				comboParent.SelectedIndex = comboParent.Items.IndexOf(_currentRelation.ParentTable != null ? _currentRelation.ParentTable.TableName : "");
				comboChild.SelectedIndex = comboChild.Items.IndexOf(_currentRelation.ChildTable != null ? _currentRelation.ChildTable.TableName : "");
				// The main-table combo is enabled only for a composite parent. Its items are
				// rebuilt from the composite's table views before MainParentTableName is selected
				// in it.
				comboParentTable.Enabled = _currentRelation.ParentTable != null ? C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ParentTable) : false;
				labelParentTable.Enabled = comboParentTable.Enabled;
				if (comboParentTable.Enabled)
				{
					UpdateMainTableListParent();
					comboParentTable.SelectedIndex = comboParentTable.Items.IndexOf(_currentRelation.MainParentTableName);
				}
				else
				{
					comboParentTable.SelectedIndex = -1;
				}
				comboChildTable.Enabled = _currentRelation.ChildTable != null ? C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ChildTable) : false;
				labelChildTable.Enabled = comboChildTable.Enabled;
				if (comboChildTable.Enabled)
				{
					UpdateMainTableListChild();
					comboChildTable.SelectedIndex = comboChildTable.Items.IndexOf(_currentRelation.MainChildTableName);
				}
				else
				{
					comboChildTable.SelectedIndex = -1;
				}
				// Each join is shown as parent.field = child.field; a parent Customers with field
				// ID and a child Orders with field CustomerID give "Customers.ID =
				// Orders.CustomerID".
				listJoins.Items.Clear();
				for (int i = 0; i < _currentRelation.Joins.Count; i++)
				{
					listJoins.Items.Add(C1ExpressDesignTimeHelper.ParentTableName(_currentRelation) 
						+ "." + _currentRelation.Joins[i].ParentFieldName 
						+ " = "
						+ C1ExpressDesignTimeHelper.ChildTableName(_currentRelation) 
						+ "." + _currentRelation.Joins[i].ChildFieldName);
				}

				// A join can be added only when both tables are chosen and, for each composite
				// side, a main table is chosen as well.
				buttonAddJoin.Enabled = comboParent.SelectedIndex != -1  &&
					(comboParentTable.Enabled? comboParentTable.SelectedIndex > -1 : true) &&
					comboChild.SelectedIndex != -1  &&
					(comboChildTable.Enabled? comboChildTable.SelectedIndex > -1 : true);

				// The first join is selected so that Edit and Remove have a target.
				if (listJoins.Items.Count > 0)
					listJoins.SelectedIndex = 0;
				buttonEditJoin.Enabled = listJoins.SelectedIndex > -1;
				buttonRemoveJoin.Enabled = listJoins.SelectedIndex > -1;

				checkMD.Checked			= _currentRelation.MasterDetail;
				checkGRE.Checked		= _currentRelation.GetRowsEvent;
				checkRefInt.Checked		= _currentRelation.EnforceConstraints;
				// The rule combos map by position: the enum's integer value is used as the item
				// index here, and the handlers cast the index back.
				comboUpdateRule.SelectedIndex = (int)_currentRelation.UpdateRule;
				comboDeleteRule.SelectedIndex = (int)_currentRelation.DeleteRule;
				textBoxName.Text = _currentRelation.SchemaRelationName;
				if (listRelations.SelectedItems.Count == 1)
				{
					listRelations.SelectedItems[0].Text = _currentRelation.SchemaRelationName;
				}
			}
               
			_initalized = true;
		}

		/// <summary>
		/// Returns an AddJoinForm whose combos list the field names of each side, or null when
		/// either table is missing or its field-owning table cannot be resolved. A selectedIndex of
		/// -1 gives a blank form for a new join. Any other index preselects that join's parent and
		/// child fields.
		/// </summary>
		private AddJoinForm ShowJoinForm(int selectedIndex)
		{
			AddJoinForm form = new AddJoinForm();
			if (_currentRelation.ParentTable != null)
			{
				Table table = null;
				// For a composite table, the fields come from the table view named by
				// MainParentTableName; otherwise they come from the schema table itself.
				if (C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ParentTable))
				{
					CompositeTable ct = C1ExpressDesignTimeHelper.Schema(_currentRelation.ParentTable).Tables[_currentRelation.ParentTable.SchemaTableName] as CompositeTable;
					TableView tv = ct.CompositeTableDef.TableViews[_currentRelation.MainParentTableName];
					if (tv != null)
						table = tv.Table;
				}
				else
				{
					table = C1ExpressDesignTimeHelper.Schema(_currentRelation.ParentTable).Tables[_currentRelation.ParentTable.SchemaTableName];
				}
				if (table == null)
					return null;
				// The database name of the table keys the importer's data set.
				string dbTableName = (table as DbTable).DbTableName;
				DataTable internalTable = this._schemaImporter.InternalDataSet.Tables[dbTableName];
				// Columns loaded by the importer are preferred; the schema table's own Fields are
				// used when the data set has no table of that name.
				if (internalTable != null)
				{
					for (int i = 0; i < internalTable.Columns.Count; i++)
						form.comboParent.Items.Add(internalTable.Columns[i].ColumnName);
				}
				else
				{
					for (int i = 0; i < table.Fields.Count; i++)
						form.comboParent.Items.Add(table.Fields[i].Name);
				}
			}
			else
				return null;
			
			if (_currentRelation.ChildTable != null)
			{
				Table table = null;
				if (C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ChildTable))
				{
					CompositeTable ct = C1ExpressDesignTimeHelper.Schema(_currentRelation.ChildTable).Tables[_currentRelation.ChildTable.SchemaTableName] as CompositeTable;
					TableView tv = ct.CompositeTableDef.TableViews[_currentRelation.MainChildTableName];
					if (tv != null)
						table = tv.Table;
				}
				else
				{
					table = C1ExpressDesignTimeHelper.Schema(_currentRelation.ChildTable).Tables[_currentRelation.ChildTable.SchemaTableName];
				}
				if (table == null)
					return null;
				string dbTableName = (table as DbTable).DbTableName;
				DataTable internalTable = this._schemaImporter.InternalDataSet.Tables[dbTableName];
				if (internalTable != null)
				{
					for (int i = 0; i < internalTable.Columns.Count; i++)
						form.comboChild.Items.Add(internalTable.Columns[i].ColumnName);
				}
				else
				{
					for (int i = 0; i < table.Fields.Count; i++)
						form.comboChild.Items.Add(table.Fields[i].Name);
				}
			}
			else
				return null;
			
			// IndexOf gives -1 for a field name that is no longer listed, which leaves that combo
			// with no selection.
			if (selectedIndex > -1)
			{
				form.comboParent.SelectedIndex = form.comboParent.Items.IndexOf(_currentRelation.Joins[selectedIndex].ParentFieldName);
				form.comboChild.SelectedIndex = form.comboChild.Items.IndexOf(_currentRelation.Joins[selectedIndex].ChildFieldName);
			}
			return form;
		}

		/// <summary>
		/// Refills comboParentTable with the table-view names of a composite parent table; the
		/// combo is left empty when there is no relation, no parent, or a non-composite parent.
		/// </summary>
		private void UpdateMainTableListParent()
		{
			if (_currentRelation == null)
				return;
			this.comboParentTable.Items.Clear();
			CompositeTable ct = null;
			if (_currentRelation.ParentTable != null && C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ParentTable))
			{
				ct = C1ExpressDesignTimeHelper.Schema(_currentRelation.ParentTable).Tables[_currentRelation.ParentTable.SchemaTableName] as CompositeTable;
			}
			if (ct == null)
				return;
			for (int i = 0; i < ct.CompositeTableDef.TableViews.Count; i++)
			{
				this.comboParentTable.Items.Add(ct.CompositeTableDef.TableViews[i].Name);
			}
		}

		/// <summary>
		/// Child-side counterpart of UpdateMainTableListParent, refilling comboChildTable.
		/// </summary>
		private void UpdateMainTableListChild()
		{
			if (_currentRelation == null)
				return;
			this.comboChildTable.Items.Clear();
			CompositeTable ct = null;
			if (_currentRelation.ChildTable != null && C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ChildTable))
			{
				ct = C1ExpressDesignTimeHelper.Schema(_currentRelation.ChildTable).Tables[_currentRelation.ChildTable.SchemaTableName] as CompositeTable;
			}
			if (ct == null)
				return;
			for (int i = 0; i < ct.CompositeTableDef.TableViews.Count; i++)
			{
				this.comboChildTable.Items.Add(ct.CompositeTableDef.TableViews[i].Name);
			}
		}

		private void ShowErrorMessage(string message)
		{
			MessageBox.Show(message, DesignStrings.RelationErrorMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Validate all the definitions.
		/// </summary>
		/// <returns>true if valid</returns>
		private bool Validate()
		{
			for (int i = 0; i < this._expressCon.Relations.Count; i++)
			{
				C1ExpressRelation rel = this._expressCon.Relations[i];
				if (rel.ParentTable == null || C1ExpressDesignTimeHelper.ChildTableName(rel) == null)
				{
					ShowErrorMessage(string.Format(System.Globalization.CultureInfo.CurrentUICulture, DesignStrings.ErrorRelationTable, rel.SchemaRelationName));
					return false;
				}
				if (rel.ParentTable != null && C1ExpressDesignTimeHelper.IsComposite(rel.ParentTable) && rel.MainParentTableName.Length == 0)
				{
					ShowErrorMessage(string.Format(System.Globalization.CultureInfo.CurrentUICulture, DesignStrings.ErrorRelationCompositeTable, rel.SchemaRelationName));
					return false;
				}
				if (rel.ChildTable != null && C1ExpressDesignTimeHelper.IsComposite(rel.ChildTable) && rel.MainChildTableName.Length == 0)
				{
					ShowErrorMessage(string.Format(System.Globalization.CultureInfo.CurrentUICulture, DesignStrings.ErrorRelationCompositeTable, rel.SchemaRelationName));
					return false;
				}
				if (rel.Joins.Count == 0 && !rel.GetRowsEvent)
				{
					ShowErrorMessage(string.Format(System.Globalization.CultureInfo.CurrentUICulture, DesignStrings.ErrorRelationJoin, rel.SchemaRelationName));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Also wired to the context menu's Add item. Selecting the new item raises
		/// listRelations_SelectedIndexChanged, which calls Refresh. Removal and reordering rely on
		/// list positions matching positions in the connection's Relations.
		/// </summary>
		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			this._currentRelation = new C1ExpressRelation(this._expressCon);
			ListViewItem item = listRelations.Items.Add(_currentRelation.ToString());
			item.Tag = _currentRelation;
			item.Selected = true;
		}

		/// <summary>
		/// Finds the express table whose name matches the chosen item and makes it the parent.
		/// Refresh then rebuilds the main-table list and the join button state. If no name matches,
		/// the relation is left unchanged.
		/// </summary>
		private void comboParent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_initalized)
				return;
			for (int i = 0; i < C1ExpressDesignTimeHelper.ExpressTablesArray(this._expressCon).Count; i++)
			{
				C1.Data.Express.C1ExpressTable expressTable = C1ExpressDesignTimeHelper.ExpressTablesArray(this._expressCon)[i] as C1.Data.Express.C1ExpressTable;
				if (expressTable != null && expressTable.TableName == this.comboParent.SelectedItem.ToString())
				{
					this._currentRelation.ParentTable = expressTable;
					break;
				}
			}
			Refresh();
		}

		private void comboChild_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_initalized)
				return;
			for (int i = 0; i < C1ExpressDesignTimeHelper.ExpressTablesArray(this._expressCon).Count; i++)
			{
				C1.Data.Express.C1ExpressTable expressTable = C1ExpressDesignTimeHelper.ExpressTablesArray(this._expressCon)[i] as C1.Data.Express.C1ExpressTable;
				if (expressTable.TableName == this.comboChild.SelectedItem.ToString())
				{
					this._currentRelation.ChildTable = expressTable;
					break;
				}
			}
			Refresh();
		}

		/// <summary>
		/// May be raised with an empty selection, which clears _currentRelation and blanks the
		/// editors.
		/// </summary>
		private void listRelations_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listRelations.SelectedItems.Count == 0)
				this._currentRelation = null;
			else
				this._currentRelation = listRelations.SelectedItems[0].Tag	as C1ExpressRelation;
			Refresh();
		}

		private void comboParentTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_initalized)
				return;
			// The chosen table-view name decides which table supplies the parent fields for joins.
			_currentRelation.MainParentTableName = comboParentTable.SelectedItem.ToString();
			Refresh();
		}

		private void comboChildTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_initalized)
				return;
			_currentRelation.MainChildTableName = comboChildTable.SelectedItem.ToString();
			Refresh();
		}

		private void buttonAddJoin_Click(object sender, System.EventArgs e)
		{
			if (this._currentRelation == null)
				return;
			// The inner test runs only when the importer failed to open. It then blocks adding a
			// join only if a side is missing or has no fields, and reports the stored failure
			// message.
			if (this._errorMessage.Length > 0)
				if (this._currentRelation.ParentTable == null || this._currentRelation.ChildTable == null
					|| this._currentRelation.ParentTable.Fields.Count == 0 || this._currentRelation.ChildTable.Fields.Count == 0)
				{
					ShowErrorMessage(string.Format(DesignStrings.ErrorCannotAccessSourceField, this._errorMessage));
					return;
				}
			AddJoinForm form = ShowJoinForm(-1);
			
			// After OK, the underlying table of each side is resolved the same way as in
			// ShowJoinForm. RefreshSimpleTable is called for the chosen field on both sides before
			// the join is added and the list rebuilt.
			if (form != null && form.ShowDialog() == DialogResult.OK)
			{
				string parentFieldName = form.comboParent.SelectedItem.ToString();
				string childFieldName = form.comboChild.SelectedItem.ToString();
				Table table = null;
				if (C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ParentTable))
				{
					CompositeTable ct = C1ExpressDesignTimeHelper.Schema(_currentRelation.ParentTable).Tables[_currentRelation.ParentTable.SchemaTableName] as CompositeTable;
					TableView tv = ct.CompositeTableDef.TableViews[_currentRelation.MainParentTableName];
					if (tv != null)
						table = tv.Table;
				}
				else
				{
					table = C1ExpressDesignTimeHelper.Schema(_currentRelation.ParentTable).Tables[_currentRelation.ParentTable.SchemaTableName];
				}
				string dbTableName = (table as DbTable).DbTableName;
				C1.Data.Express.InternalImpl.C1ExpressServices.RefreshSimpleTable(C1ExpressDesignTimeHelper.Schema(this._expressCon), this._schemaImporter, dbTableName, parentFieldName);
				if (C1ExpressDesignTimeHelper.IsComposite(_currentRelation.ChildTable))
				{
					CompositeTable ct = C1ExpressDesignTimeHelper.Schema(_currentRelation.ChildTable).Tables[_currentRelation.ChildTable.SchemaTableName] as CompositeTable;
					TableView tv = ct.CompositeTableDef.TableViews[_currentRelation.MainChildTableName];
					if (tv != null)
						table = tv.Table;
				}
				else
				{
					table = C1ExpressDesignTimeHelper.Schema(_currentRelation.ChildTable).Tables[_currentRelation.ChildTable.SchemaTableName];
				}
				dbTableName = (table as DbTable).DbTableName;
				C1.Data.Express.InternalImpl.C1ExpressServices.RefreshSimpleTable(C1ExpressDesignTimeHelper.Schema(this._expressCon), this._schemaImporter, dbTableName, childFieldName);
				_currentRelation.Joins.Add(parentFieldName, childFieldName);
				Refresh();
			}
		}

		/// <summary>
		/// Removes the relation from the connection and its list item at the same index. The first
		/// remaining item is then selected, which refreshes through the selection event. With none
		/// left, the editors are cleared by an explicit Refresh.
		/// </summary>
		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			if (this.listRelations.SelectedItems.Count == 0)
				return;
			int index = this._expressCon.Relations.IndexOf(_currentRelation);
			if (index > -1)
			{
				this._expressCon.Relations.RemoveAt(index);
				this.listRelations.Items.RemoveAt(index);
				if (this.listRelations.Items.Count > 0)
				{
					this.listRelations.Items[0].Selected = true;
				}
				else
				{
					this._currentRelation = null;
					Refresh();
				}
			}
		}

		/// <summary>
		/// The three check boxes write their flag to the relation and call Refresh; the Checked
		/// values that Refresh sets back are ignored because _initalized is false at that point.
		/// </summary>
		private void checkRefInt_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initalized || this._currentRelation == null)
				return;
			this._currentRelation.EnforceConstraints = this.checkRefInt.Checked;
			Refresh();
		}

		private void checkGRE_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initalized || this._currentRelation == null)
				return;
			this._currentRelation.GetRowsEvent = this.checkGRE.Checked;
			Refresh();
		}

		private void checkMD_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initalized || this._currentRelation == null)
				return;
			this._currentRelation.MasterDetail = this.checkMD.Checked;
			Refresh();
		}

		/// <summary>
		/// Replaces both field names of the selected join with the dialog's choices. Refresh
		/// selects the first join, so the original index is selected again afterwards.
		/// </summary>
		private void buttonEditJoin_Click(object sender, System.EventArgs e)
		{
			int index = listJoins.SelectedIndex;
			if (index == -1)
				return;

			AddJoinForm form = ShowJoinForm(this.listJoins.SelectedIndex);
			if (form != null &&  form.ShowDialog() == DialogResult.OK)
			{
				this._currentRelation.Joins[this.listJoins.SelectedIndex].ParentFieldName =
					 form.comboParent.SelectedItem.ToString();
				this._currentRelation.Joins[this.listJoins.SelectedIndex].ChildFieldName =
					 form.comboChild.SelectedItem.ToString();
				Refresh();
				listJoins.SelectedIndex = index;
			}
		}

		private void buttonRemoveJoin_Click(object sender, System.EventArgs e)
		{
			if (this.listJoins.SelectedItem == null)
				return;
			// Refresh rebuilds the join list and selects the first remaining join, if any.
			this._currentRelation.Joins.RemoveAt(listJoins.SelectedIndex);
			Refresh();
		}

		/// <summary>
		/// Only the rule is stored; no other editor depends on it, so no Refresh is needed.
		/// </summary>
		private void comboDeleteRule_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_initalized || this._currentRelation == null)
				return;
			this._currentRelation.DeleteRule = (C1.Data.SchemaObjects.ReferentialIntegrityRuleEnum)this.comboDeleteRule.SelectedIndex;
		}

		private void comboUpdateRule_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_initalized || this._currentRelation == null)
				return;
			this._currentRelation.UpdateRule = (C1.Data.SchemaObjects.ReferentialIntegrityRuleEnum)this.comboUpdateRule.SelectedIndex;
		}

		/// <summary>
		/// buttonOK carries DialogResult.OK; setting None here keeps the dialog open when Validate
		/// fails.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (!Validate())
				this.DialogResult = DialogResult.None;
		}

		/// <summary>
		/// Forwards to the Edit handler, which does not read its arguments.
		/// </summary>
		private void listJoins_DoubleClick(object sender, System.EventArgs e)
		{
			if (this.listJoins.SelectedIndex > -1)
				buttonEditJoin_Click(null, null);
		}

		/// <summary>
		/// The name is committed when the text box validates, usually as focus leaves it, not on
		/// every keystroke; the selected list item's text is updated with it.
		/// </summary>
		private void textBoxName_Validating(object sender, CancelEventArgs e)
		{
			if (!_initalized || this._currentRelation == null)
				return;
			this._currentRelation.SchemaRelationName = textBoxName.Text;
			if (listRelations.SelectedItems.Count == 1)
			{
				listRelations.SelectedItems[0].Text = textBoxName.Text;
			}
		}

		/// <summary>
		/// Swaps the relation in the connection, then rebuilds the list item one slot higher. With
		/// [A,B,C] and B at 1, the swap gives [B,A,C]. Inserting a copy of B at 0 gives [B',A,B,C].
		/// The original B, now at index 2, supplies the Tag and image and is removed, leaving
		/// [B',A,C] with B' selected.
		/// </summary>
		private void buttonUp_Click(object sender, System.EventArgs e)
		{
			if (listRelations.SelectedItems.Count == 0 || listRelations.SelectedIndices[0] == 0)
				return;
			int index = listRelations.SelectedIndices[0];
			C1ExpressDesignTimeHelper.Swap(this._expressCon.Relations, index, index - 1);
			ListViewItem item = listRelations.Items.Insert(index - 1, listRelations.Items[index].Text);
			item.Tag = listRelations.Items[index + 1].Tag;
			item.ImageIndex = listRelations.Items[index + 1].ImageIndex;
			listRelations.Items.RemoveAt(index + 1);
			item.Selected = true;
		}

		/// <summary>
		/// Same rebuild one slot lower. With [A,B,C] and A at 0, the swap gives [B,A,C]. Inserting
		/// a copy of B at 0 gives [B',A,B,C], and the original B at index 2 is removed. A stays
		/// selected at index 1, and Refresh updates the Up and Down buttons.
		/// </summary>
		private void buttonDown_Click(object sender, System.EventArgs e)
		{
			if (listRelations.SelectedItems.Count == 0 || listRelations.SelectedIndices[0] == listRelations.Items.Count - 1)
				return;
			int index = listRelations.SelectedIndices[0];
			C1ExpressDesignTimeHelper.Swap(this._expressCon.Relations, index, index + 1);
			ListViewItem item = listRelations.Items.Insert(index, listRelations.Items[index + 1].Text);
			item.Tag = listRelations.Items[index + 2].Tag;
			item.ImageIndex = listRelations.Items[index + 2].ImageIndex;
			listRelations.Items.RemoveAt(index + 2);
			Refresh();
		}

		/// <summary>
		/// Enables the menu's Remove item only when the Remove button is enabled.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			menuItemRemove.Enabled = buttonRemove.Enabled;
		}

		internal C1ExpressConnection ExpressConnection
		{
			get { return	_expressCon; }
			// Handlers read _expressCon, so this is expected to be assigned before the dialog is
			// shown. A failure to open the importer is kept in _errorMessage instead of being
			// thrown, so the dialog still opens and join fields fall back to schema fields. Each
			// existing relation is marked as not newly added.
			set
			{
				_errorMessage = "";
				_initalized = false;
				this._expressCon = value;
				_schemaImporter = new SchemaImporter(C1ExpressDesignTimeHelper.Schema(this._expressCon), this._expressCon.ConnectionType);
				try
				{
					_schemaImporter.Open(this._expressCon.ConnectionString);
				}
				catch (Exception e)
				{
					_errorMessage = e.Message;
				}
				this.FillTableLists();
				listRelations.Items.Clear();
				for (int i = 0; i < value.Relations.Count; i++)
				{
					C1ExpressRelation rel = value.Relations[i];
					C1ExpressDesignTimeHelper.SetNewlyAdded(rel, false);
					ListViewItem item = this.listRelations.Items.Add(rel.SchemaRelationName);
					item.Tag = value.Relations[i];
				}
				// Selecting the first item raises the selection event, which calls Refresh. With
				// no relations there is no event, so Refresh is called directly.
				if (listRelations.Items.Count > 0)
				{
					this._currentRelation = listRelations.Items[0].Tag	as C1ExpressRelation;
					listRelations.Items[0].Selected = true;
				}
				else
				{
					this._currentRelation = null;
					Refresh();
				}
				_initalized = true;
			}
		}

	}
}
