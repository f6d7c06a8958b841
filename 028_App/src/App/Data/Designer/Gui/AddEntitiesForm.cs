/*
 * Lets the user choose which schema tables appear in a diagram, using two list views: tables that
 * can be added on the left and tables already in the diagram on the right. Setting TheDiagram
 * fills both lists from the diagram's table views and the schema's tables. The arrow buttons and
 * double-click only move items between the lists. Nothing changes in the diagram until OK, which
 * creates views for newly selected tables and removes views for tables moved back to the left
 * list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data.Design;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Summary description for AddEntitiesForm.
	/// </summary>
	public class AddEntitiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.CheckBox checkApplyRelationships;
		private System.Windows.Forms.Button btnRemoveAll;
		private System.Windows.Forms.Button btnAddAll;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ListView listExisting;
		private System.Windows.Forms.ListView listSelected;
		private System.Windows.Forms.ColumnHeader colSelected;
		private System.Windows.Forms.ColumnHeader colExisting;
		/// <summary>
		/// Diagram being edited. It must be set through TheDiagram before OK runs, since OK and the
		/// list filling read it without a null check.
		/// </summary>
		private Diagram	theDiagram;

		private System.ComponentModel.Container components = null;

		public AddEntitiesForm()
		{
			InitializeComponent();
			C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);
			
			if(MainForm.Instance != null)
			{
				// Both lists share the main form's image list, so the entity image indexes set
				// when filling them point to the same icons.
				this.listSelected.SmallImageList = listExisting.SmallImageList = MainForm.Instance.tabImages;
			}
		}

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
		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnHelp = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.listSelected = new System.Windows.Forms.ListView();
			this.colSelected = new System.Windows.Forms.ColumnHeader();
			this.listExisting = new System.Windows.Forms.ListView();
			this.colExisting = new System.Windows.Forms.ColumnHeader();
			this.checkApplyRelationships = new System.Windows.Forms.CheckBox();
			this.btnAddAll = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.btnAdd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(256, 312);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(232, 40);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(32, 23);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = ">";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(416, 312);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.TabIndex = 11;
			this.btnHelp.Text = "Help";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Existing tables:";
			// 
			// listSelected
			// 
			this.listSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.colSelected});
			this.listSelected.FullRowSelect = true;
			this.listSelected.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listSelected.Location = new System.Drawing.Point(280, 32);
			this.listSelected.Name = "listSelected";
			this.listSelected.Size = new System.Drawing.Size(208, 224);
			this.listSelected.TabIndex = 7;
			this.listSelected.View = System.Windows.Forms.View.Details;
			// 
			// colSelected
			// 
			this.colSelected.Text = "";
			this.colSelected.Width = 200;
			// 
			// listExisting
			// 
			this.listExisting.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.colExisting});
			this.listExisting.FullRowSelect = true;
			this.listExisting.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listExisting.Location = new System.Drawing.Point(8, 32);
			this.listExisting.Name = "listExisting";
			this.listExisting.Size = new System.Drawing.Size(208, 224);
			this.listExisting.TabIndex = 2;
			this.listExisting.View = System.Windows.Forms.View.Details;
			this.listExisting.DoubleClick += new System.EventHandler(this.listExisting_DoubleClick);
			// 
			// colExisting
			// 
			this.colExisting.Text = "";
			this.colExisting.Width = 200;
			// 
			// checkApplyRelationships
			// 
			this.checkApplyRelationships.Checked = true;
			this.checkApplyRelationships.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkApplyRelationships.Location = new System.Drawing.Point(16, 272);
			this.checkApplyRelationships.Name = "checkApplyRelationships";
			this.checkApplyRelationships.Size = new System.Drawing.Size(232, 24);
			this.checkApplyRelationships.TabIndex = 8;
			this.checkApplyRelationships.Text = "Create view relations";
			// 
			// btnAddAll
			// 
			this.btnAddAll.Location = new System.Drawing.Point(232, 72);
			this.btnAddAll.Name = "btnAddAll";
			this.btnAddAll.Size = new System.Drawing.Size(32, 23);
			this.btnAddAll.TabIndex = 4;
			this.btnAddAll.Text = ">>";
			this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(232, 104);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(32, 23);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.Text = "<";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.Location = new System.Drawing.Point(232, 136);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(32, 23);
			this.btnRemoveAll.TabIndex = 6;
			this.btnRemoveAll.Text = "<<";
			this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(336, 312);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(280, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(176, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "Selected tables:";
			// 
			// AddEntitiesForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(500, 343);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listSelected);
			this.Controls.Add(this.btnRemoveAll);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAddAll);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listExisting);
			this.Controls.Add(this.checkApplyRelationships);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddEntitiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add tables";
			this.Load += new System.EventHandler(this.AddEntitiesForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			ComCtrlServices.MoveSelectedItems(listExisting, listSelected);
		}

		private void btnAddAll_Click(object sender, System.EventArgs e)
		{
			ComCtrlServices.MoveAllItems(listExisting, listSelected);		
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			ComCtrlServices.MoveSelectedItems(listSelected, listExisting);
		}

		private void btnRemoveAll_Click(object sender, System.EventArgs e)
		{
			ComCtrlServices.MoveAllItems( listSelected, listExisting);		
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			((ISchemaDesigner)MainForm.SchemaDesigner).SetCurrentObject(theDiagram);

			bool oldApply = MainForm.Instance.Options.ApplyRelationships;
			// The option holds the checkbox value only while views are created and removed below,
			// and is put back before the form closes.
			MainForm.Instance.Options.ApplyRelationships = checkApplyRelationships.Checked;

			ArrayList entities = new ArrayList();			
			
			for(int i = 0; i < listSelected.Items.Count; i++)
			{
				TableView tv = null;
				for(int j = 0; j < theDiagram.TableViews.Count; j++)
				{
					// Matches by table object, looked up in the schema by the item's text, so a
					// table already in the diagram keeps its existing view.
					if(theDiagram.TableViews[j].Table == MainForm.SchemaInfo.Tables[listSelected.Items[i].Text] &&
						theDiagram.TableViews[j].Table != null)
					{
						tv = theDiagram.TableViews[j];
						break;
					}
				}
				if(tv == null)
				{
					// A composite definition gets CompositeDefView instances; any other diagram
					// gets plain TableView instances.
					tv = theDiagram is CompositeTableDef ? (TableView)new CompositeDefView(theDiagram, (Table)null) : new TableView(theDiagram, (Table)null);
					tv.Table = MainForm.SchemaInfo.Tables[listSelected.Items[i].Text];
					// New views are staggered diagonally; the third selected item (i = 2) lands at
					// 250, 250.
					tv.DesignInfo.Left = 50 + 100 * i;
					tv.DesignInfo.Top = 50 + 100 * i;
					// GetUniqueName is given the table name with a trailing underscore and the
					// table name itself, so the view name avoids names already in the diagram's
					// views.
					tv.Name = Schema.GetUniqueName(theDiagram.TableViews, MainForm.SchemaInfo.Tables[listSelected.Items[i].Text].Name + "_",
						MainForm.SchemaInfo.Tables[listSelected.Items[i].Text].Name);
				}
				entities.Add(tv);
			}

			// Remove table views corresponding to items from listExisting
			for(int i = 0; i < listExisting.Items.Count; i++)
			{
				for(int j = 0; j < theDiagram.TableViews.Count; j++)
				{
					if(theDiagram.TableViews[j].Table == MainForm.SchemaInfo.Tables[listExisting.Items[i].Text] &&
						theDiagram.TableViews[j].Table != null)
					{
						// Because of the break, only the first view found for each table is
						// removed.
						theDiagram.TableViews.RemoveAt(j);
						break;
					}
				}
			}
			((ISchemaDesigner)MainForm.SchemaDesigner).SetCurrentObject(null);

			// Restore ApplyRelationships flag
			MainForm.Instance.Options.ApplyRelationships = oldApply;

			Close();
		}

		public Diagram TheDiagram
		{
			get{return theDiagram;}
			set
			{
				theDiagram = value;
				listSelected.Items.Clear();
				for(int i = 0; i < theDiagram.TableViews.Count; i++)
				{
					// Views without a table are skipped, and a table shown by several views is
					// listed once.
					if( theDiagram.TableViews[i].Table != null &&
						ComCtrlServices.FindListViewItemByText(listSelected, 
						theDiagram.TableViews[i].Table.Name) == null)
					{
						ListViewItem lvi =  listSelected.Items.Add(theDiagram.TableViews[i].Table.Name);
						lvi.ImageIndex = theDiagram.TableViews[i].Table is CompositeTable?Consts.COMPLEX_ENTITY_IMAGEINDEX:Consts.ENTITY_IMAGEINDEX;
					}
				}
				for(int i = 0; i < MainForm.SchemaInfo.Tables.Count; i++)
				{
					if(ComCtrlServices.FindListViewItemByText(listSelected,
						MainForm.SchemaInfo.Tables[i].Name) == null)
					{
						// Composite tables are not offered when editing a composite definition.
						if(!(theDiagram is CompositeTableDef && MainForm.SchemaInfo.Tables[i] is CompositeTable))
						{
							ListViewItem lvi = listExisting.Items.Add(MainForm.SchemaInfo.Tables[i].Name);
							lvi.ImageIndex = MainForm.SchemaInfo.Tables[i] is CompositeTable ? Consts.COMPLEX_ENTITY_IMAGEINDEX : Consts.ENTITY_IMAGEINDEX;
						}
					}			
				}		
			}
		}

		private void listExisting_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking an existing table acts like the single-arrow add button.
			btnAdd_Click(null, null);
		}

		private void AddEntitiesForm_Load(object sender, System.EventArgs e)
		{
			// Replaces the checkbox's designer default (checked) with the stored option each time
			// the form loads.
			checkApplyRelationships.Checked = MainForm.Instance.Options.ApplyRelationships;
		}
	}
}
