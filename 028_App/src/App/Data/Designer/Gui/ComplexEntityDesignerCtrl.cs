/*
 * Designer for a composite table that combines a diagram of its definition, a property editor for
 * the table and a preview pane. Assigning SchemaObject hands the table to all three sub-controls
 * and refreshes them. The public Refresh methods let changes made in one editor be shown in the
 * other.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Data.SchemaObjects;
using C1.Data.Design;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Summary description for ComplexEntityDesignerCtrl.
	/// </summary>
	public class ComplexEntityDesignerCtrl : SchemaItemDesignerBaseCtrl
	{
		private System.ComponentModel.Container components = null;
		private TablePreviewCtrl completeProjectionCtrl;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabDiagram;
		private System.Windows.Forms.TabPage tabFields;
		internal DiagramDesignerCtrl diagramDesigner;
		private CompositeTable mComplexEntity;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private EntityDesignerCtrl entityPropsDesigner;
		private System.Windows.Forms.ToolBarButton toolBarButton4;

		public ComplexEntityDesignerCtrl()
		{
			InitializeComponent();
			C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);

			diagramDesigner.ComplexEntityMode = true;
			// Set after InitializeComponent, which assigns null to this property.
			diagramDesigner.ComplexEntityDesigner = this;
			// Turning preview on also makes the base class lay out the design and preview panels.
			base.AllowPreview = true;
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
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabDiagram = new System.Windows.Forms.TabPage();
			this.diagramDesigner = new C1.Data.Designer.Gui.DiagramDesignerCtrl();
			this.tabFields = new System.Windows.Forms.TabPage();
			this.entityPropsDesigner = new C1.Data.Designer.Gui.EntityDesignerCtrl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.completeProjectionCtrl = new TablePreviewCtrl();
			this.panelDesign.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabDiagram.SuspendLayout();
			this.tabFields.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDesign
			// 
			this.panelDesign.Controls.Add(this.tabControl1);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabDiagram);
			this.tabControl1.Controls.Add(this.tabFields);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(600, 368);
			this.tabControl1.TabIndex = 0;
			// 
			// tabDiagram
			// 
			this.tabDiagram.Controls.Add(this.diagramDesigner);
			this.tabDiagram.Location = new System.Drawing.Point(4, 22);
			this.tabDiagram.Name = "tabDiagram";
			this.tabDiagram.Size = new System.Drawing.Size(592, 342);
			this.tabDiagram.TabIndex = 0;
			this.tabDiagram.Text = "Diagram";
			// 
			// diagramDesigner
			// 
			this.diagramDesigner.AllowDrop = true;
			this.diagramDesigner.AllowPreview = false;
			this.diagramDesigner.ComplexEntityDesigner = null;
			this.diagramDesigner.ComplexEntityMode = true;
			this.diagramDesigner.DiagramMode = true;
			this.diagramDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramDesigner.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.diagramDesigner.InitDone = false;
			this.diagramDesigner.Name = "diagramDesigner";
			this.diagramDesigner.SchemaObject = null;
			this.diagramDesigner.Size = new System.Drawing.Size(592, 342);
			this.diagramDesigner.StartingEntity = null;
			this.diagramDesigner.TabIndex = 0;
			// 
			// tabFields
			// 
			this.tabFields.Controls.Add(this.entityPropsDesigner);
			this.tabFields.Controls.Add(this.panel1);
			this.tabFields.Location = new System.Drawing.Point(4, 22);
			this.tabFields.Name = "tabFields";
			this.tabFields.Size = new System.Drawing.Size(592, 342);
			this.tabFields.TabIndex = 1;
			this.tabFields.Text = "Properties";
			// 
			// entityPropsDesigner
			// 
			this.entityPropsDesigner.AllowPreview = false;
			this.entityPropsDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.entityPropsDesigner.InitDone = false;
			this.entityPropsDesigner.Location = new System.Drawing.Point(0, 3);
			this.entityPropsDesigner.Name = "entityPropsDesigner";
			this.entityPropsDesigner.SchemaObject = null;
			this.entityPropsDesigner.Size = new System.Drawing.Size(592, 339);
			this.entityPropsDesigner.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.toolBar1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(592, 3);
			this.panel1.TabIndex = 0;
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton1,
																						this.toolBarButton2,
																						this.toolBarButton3,
																						this.toolBarButton4});
			this.toolBar1.Divider = false;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(592, 23);
			this.toolBar1.TabIndex = 0;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 1;
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 16;
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 15;
			// 
			// completeProjectionCtrl
			// 
			this.completeProjectionCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPreview.Controls.Add(this.completeProjectionCtrl);
			// 
			// ComplexEntityDesignerCtrl
			// 
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panelDesign);
			this.Name = "ComplexEntityDesignerCtrl";
			this.Size = new System.Drawing.Size(504, 384);
			this.panelDesign.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabDiagram.ResumeLayout(false);
			this.tabFields.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public override object SchemaObject
		{
			get
			{
				return base.SchemaObject;
			}
			set
			{
				base.SchemaObject = value;
				// A null value only clears the base object; the sub-controls keep what they had.
				if(value is CompositeTable)
				{
					mComplexEntity = (CompositeTable)value;
					entityPropsDesigner.SchemaObject = value;
					diagramDesigner.SchemaObject = mComplexEntity.CompositeTableDef;
					completeProjectionCtrl.SchemaObject = mComplexEntity;
					this.RefreshObjectInfo();
				}
				else if (value != null)
				{
					throw new Exception("CE designer can be used to edit complex entities only");
				}
			}
		}

		public override void RefreshObjectInfo(bool captionOnly)
		{
			base.RefreshObjectInfo (captionOnly);
			if(captionOnly)
				return;
			bool oldInit = this.InitDone;
			// InitDone is false while the diagram and field list are rebuilt, then restored to its
			// previous value.
			InitDone = false;
			RefreshDiagram();
			entityPropsDesigner.RefreshObjectInfo();
			InitDone = oldInit;
		}

		public void RefreshFieldsList()
		{
			entityPropsDesigner.RefreshObjectInfo();
		}

		public void RefreshFieldsList(CompositeTableField f)
		{
			entityPropsDesigner.RefreshEntityField(f);
			// A changed field is refreshed in both the property editor and the diagram so they
			// stay in step.
			diagramDesigner.RefreshFieldOwner(f);
		}

		public void RefreshDiagramEntity(TableView de)
		{
			DiagramEntityCtrl ent = diagramDesigner.FindByEntity(de);
			// Does nothing when the diagram has no control for that view.
			if(ent != null)
				ent.RefreshFieldsList();
		}

		public void RefreshDiagram()
		{
			// Reassigning the definition rebuilds the diagram. This needs a composite table to
			// have been assigned through SchemaObject first.
			diagramDesigner.SchemaObject = mComplexEntity.CompositeTableDef;
		}
	}
}
