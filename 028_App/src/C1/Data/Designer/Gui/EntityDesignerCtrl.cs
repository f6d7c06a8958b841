/*
 * Edits one table with a property grid for the table above a modeless field collection editor,
 * beside a data preview panel. Setting SchemaObject stores the table, hands it to the preview
 * control and calls RefreshObjectInfo. RefreshObjectInfo rebinds the grid and loads entity.Fields
 * into fieldsEditor through a FieldCollectionEditor. Property changes in either grid trigger
 * follow-up work, and the splitter position is kept as a fraction of the control height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Data;
using C1.Data.SchemaObjects;
using C1.Util.Localization;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Designer control for editing a table, its fields and previewing its data.
	/// </summary>
	public class EntityDesignerCtrl : SchemaItemDesignerBaseCtrl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.PropertyGrid propGrid;
		private System.Windows.Forms.Splitter splitter1;
		
		/// <summary>
		/// This is the fraction of the control height given to propGrid; at 0.5 a 600-pixel control
		/// gives the grid 300.
		/// </summary>
		private double splitter1Pos=.5;	// position of splitter
		
		private TablePreviewCtrl tablePreviewCtrl;
		internal BaseCollectionEditorCtrl fieldsEditor;
		// field metadata editor
		private FieldCollectionEditor fieldsEditState;

		Table entity=null;
		public EntityDesignerCtrl()
		{
			InitializeComponent();
			ResourceLocalizer.LocalizeControl(this,components);
			// Manages TableField items and drives fieldsEditor in modeless mode through
			// ModelessEdit.
			fieldsEditState = new FieldCollectionEditor(typeof(TableField));

			// set it so it can apply to preview
			AllowPreview = true;

			// Changes made in the fields grid are watched as well as those in the table grid.
			fieldsEditor.PropertyGrid.PropertyValueChanged +=new PropertyValueChangedEventHandler(propertyGridKeys_PropertyValueChanged);
		}

		private void propertyGridKeys_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// A change to a field's PrimaryKey redraws the table's property grid so it shows
			// current values.
			if(e.ChangedItem.PropertyDescriptor.Name=="PrimaryKey")
				propGrid.Refresh(); 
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
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.fieldsEditor = new C1.Data.Designer.BaseCollectionEditorCtrl();
			this.propGrid = new System.Windows.Forms.PropertyGrid();
			this.tablePreviewCtrl = new C1.Data.Designer.Gui.TablePreviewCtrl();
			this.panelDesign.SuspendLayout();
			this.panelPreview.SuspendLayout();
			this.SuspendLayout();
			//
			// panelDesign
			//
			this.panelDesign.Controls.AddRange(new System.Windows.Forms.Control[] {
																																							fieldsEditor,
																																							this.splitter1,
																																							propGrid});
			//
			// panelPreview
			//
			this.panelPreview.Controls.AddRange(new System.Windows.Forms.Control[] {
																																								tablePreviewCtrl});
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 184);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(600, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
			// 
			// fieldsEditor
			// 
			fieldsEditor.Collection = null;
			fieldsEditor.CollectionEditor = null;
			fieldsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			fieldsEditor.Location = new System.Drawing.Point(0, 187);
			fieldsEditor.ModelessEditing = true;
			fieldsEditor.Name = "fieldsEditor";
			fieldsEditor.Size = new System.Drawing.Size(600, 181);
			fieldsEditor.SplitterPosition = 0.35f;
			fieldsEditor.TabIndex = 0;
			// 
			// propGrid
			// 
			propGrid.CommandsVisibleIfAvailable = true;
			propGrid.Dock = System.Windows.Forms.DockStyle.Top;
			propGrid.LargeButtons = false;
			propGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			propGrid.Name = "pgdProps";
			propGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			propGrid.Size = new System.Drawing.Size(600, 184);
			propGrid.TabIndex = 0;
			propGrid.Text = "propertyGrid1";
			propGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			propGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			propGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propGrid_PropertyValueChanged);
			//
			// tablePreviewCtrl1
			//
			this.tablePreviewCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tablePreviewCtrl.Name = "tablePreviewCtrl1";
			this.tablePreviewCtrl.Size = new System.Drawing.Size(288, 328);
			this.tablePreviewCtrl.TabIndex = 0;
			// 
			// EntityDesignerCtrl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																this.panelPreview,
																																this.panelDesign});
			this.Name = "EntityDesignerCtrl";
			this.Resize += new System.EventHandler(this.EntityDesignerCtrl_Resize);
			this.panelDesign.ResumeLayout(false);
			this.panelPreview.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#region public properties
		public override object SchemaObject{
			get{
				return base.SchemaObject;
			}
			set{
				// The base is set first, then the local table and the preview control are updated
				// before the refresh reads them; a non-null value that is not a Table throws.
				base.SchemaObject = value;
				if(value is Table)
					entity = (Table)value;
				else if(value!=null)
					throw new Exception("Entity designer can be used to edit entities only");
				tablePreviewCtrl.SchemaObject = value;	// the control requires setting schema 
				RefreshObjectInfo();
			}
		}
		#endregion

		#region public methods
		//
		// update data funcs
		//
		public override void RefreshObjectInfo(bool captionOnly)
		{
			base.RefreshObjectInfo (captionOnly); // this will setup control properties
			if(!captionOnly)
			{
				// InitDone is cleared while the grids are rebound and restored afterwards, so code
				// checking it treats the rebind as setup.
				bool oldInit = InitDone;
				InitDone = false;
				propGrid.SelectedObject = SchemaObject;
				if(entity!=null)
					fieldsEditState.ModelessEdit(fieldsEditor,entity,"Fields",entity.Fields);
				InitDone = oldInit;
			}
		}
		public void RefreshEntityField(TableField f)
		{
			// Only fields of the edited table count. A field still in Fields updates its node, and
			// a field no longer found there has its node removed.
			if(f.Table==entity)
			{
				int index = entity.Fields.IndexOf(f);
				if(index>-1)
					fieldsEditState.UpsertNode(f);	// refresh
				else
					fieldsEditState.RemoveNode(f);	// delete item
			}
		}
		#endregion
		#region event handlers
		private void EntityDesignerCtrl_Resize(object sender, System.EventArgs e)
		{
			// Heights under 30 pixels are ignored, so the grid is not squeezed to nothing.
			if(this.Height<30)
				return;
			propGrid.Height = (int)(splitter1Pos*this.Height);
		}

		private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Records the user's drag as a fraction; a 150-pixel grid in a 600-pixel control gives
			// 0.25, and later resizes keep it.
			splitter1Pos = (double)propGrid.Height/(double)this.Height;
		}

		#endregion
		private void propGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if(e.ChangedItem.PropertyDescriptor.Name=="Description")
			{
				// Reassigning the same object makes the description pane show the new text.
				if(MainForm.Instance.DescriptionCtrl.SelectedObject ==entity)
					MainForm.Instance.DescriptionCtrl.SelectedObject = entity;
			}
			else if(e.ChangedItem.PropertyDescriptor.Name == "Name")
			{
				// A rename that clashes is resolved against the schema's tables using the old
				// name.
				MainForm.SchemaDesigner.EnsureUniqueName(entity, entity.Schema.Tables, e.OldValue);
			}
			else if(entity is DbTable )
			{
				// The designer preview is refreshed only for a non-empty value, on a table with a
				// connection string, when the changed property matches the data mode:
				// SelectCommandText in SqlBased mode or DbTableName in Bound mode.
				if(e.ChangedItem.Value!=null && e.ChangedItem.Value.ToString().Length>0)
				{
					DbTable et = (DbTable)entity;
					if(et.Connection==null || et.Connection.ConnectionString.Length==0)
						return;
					// refresh preview data grid
					if((e.ChangedItem.PropertyDescriptor.Name == "SelectCommandText" && et.DataMode==DataModeEnum.SqlBased)
						|| (e.ChangedItem.PropertyDescriptor.Name == "DbTableName" && et.DataMode==DataModeEnum.Bound))
						MainForm.SchemaDesigner.RefreshDesigner(et,true);
				}
			}
		}
	}
}
