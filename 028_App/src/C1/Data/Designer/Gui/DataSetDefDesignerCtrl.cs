/*
 * Edits one DataSetDef through a Diagram tab, a Properties tab holding a PropertyGrid, and a
 * preview panel. Setting SchemaObject gives the same DataSetDef to the diagram designer, the grid
 * and the preview control. Grid edits to Name are checked for uniqueness among the schema's data
 * sets, and the data-set tree nodes are refreshed after property changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.XPath;

using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
    /// <summary>
    /// DataSet editor control.
    /// </summary>
    public class DataSetDefDesignerCtrl : SchemaItemDesignerBaseCtrl
    {
        #region Class member declaration.

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDiagram;
        private System.Windows.Forms.TabPage tabProperties;
        private System.Windows.Forms.Panel panel1;
        private DiagramDesignerCtrl diagramDesigner;
        private System.Windows.Forms.PropertyGrid diagramProperties;
        private DataSetPreviewCtrl dataSetPreviewCtrl1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Backing value of SchemaObject, and the object that RefreshDiagram hands to the diagram
		/// designer.
		/// </summary>
		private C1.Data.SchemaObjects.DataSetDef mdataset = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
		public DataSetDefDesignerCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);

            // Preview is allowed on this control, while the embedded diagram designer has
            // AllowPreview set to false.
            AllowPreview = true;
		}

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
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


        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabDiagram = new System.Windows.Forms.TabPage();
			this.diagramDesigner = new C1.Data.Designer.Gui.DiagramDesignerCtrl();
			this.tabProperties = new System.Windows.Forms.TabPage();
			this.diagramProperties = new System.Windows.Forms.PropertyGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.dataSetPreviewCtrl1 = new C1.Data.Designer.Gui.DataSetPreviewCtrl();
			this.panelDesign.SuspendLayout();
			this.panelPreview.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabDiagram.SuspendLayout();
			this.tabProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDesign
			// 
			this.panelDesign.Controls.Add(this.tabControl1);
			// 
			// panelPreview
			// 
			this.panelPreview.Controls.Add(this.dataSetPreviewCtrl1);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabDiagram);
			this.tabControl1.Controls.Add(this.tabProperties);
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
			this.diagramDesigner.ComplexEntityMode = false;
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
			// tabProperties
			// 
			this.tabProperties.Controls.Add(this.diagramProperties);
			this.tabProperties.Controls.Add(this.panel1);
			this.tabProperties.Location = new System.Drawing.Point(4, 22);
			this.tabProperties.Name = "tabProperties";
			this.tabProperties.Size = new System.Drawing.Size(592, 342);
			this.tabProperties.TabIndex = 1;
			this.tabProperties.Text = "Properties";
			// 
			// diagramProperties
			// 
			this.diagramProperties.CommandsVisibleIfAvailable = true;
			this.diagramProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagramProperties.ImeMode = System.Windows.Forms.ImeMode.On;
			this.diagramProperties.LargeButtons = false;
			this.diagramProperties.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.diagramProperties.Location = new System.Drawing.Point(0, 3);
			this.diagramProperties.Name = "diagramProperties";
			this.diagramProperties.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.diagramProperties.Size = new System.Drawing.Size(592, 339);
			this.diagramProperties.TabIndex = 1;
			this.diagramProperties.Text = "PropertyGrid";
			this.diagramProperties.ViewBackColor = System.Drawing.SystemColors.Window;
			this.diagramProperties.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.diagramProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(592, 3);
			this.panel1.TabIndex = 0;
			// 
			// dataSetPreviewCtrl1
			// 
			this.dataSetPreviewCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataSetPreviewCtrl1.Name = "dataSetPreviewCtrl1";
			this.dataSetPreviewCtrl1.Size = new System.Drawing.Size(288, 328);
			this.dataSetPreviewCtrl1.TabIndex = 0;
			// 
			// DataSetDefDesignerCtrl
			// 
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panelDesign);
			this.Name = "DataSetDefDesignerCtrl";
			this.Size = new System.Drawing.Size(452, 364);
			this.panelDesign.ResumeLayout(false);
			this.panelPreview.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabDiagram.ResumeLayout(false);
			this.tabProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Public Function/Property

        /// <summary>
        /// RefreshObjectInfo
        /// </summary>
        public override void RefreshObjectInfo(bool captionOnly)
        {
            base.RefreshObjectInfo(captionOnly);
            if (!captionOnly)
            {
                // InitDone is false only while the diagram is reassigned, and its previous value
                // is restored afterwards.
                bool oldInitDone = this.InitDone;
                this.InitDone = false;
                RefreshDiagram();
                this.InitDone = oldInitDone;
            }
        }

        /// <summary>
        /// EditViewHasChanged
        /// </summary>
        protected internal override void EditorViewChanged(object sender, EventArgs e)
        {
            base.EditorViewChanged(sender, e);

            // Only in Both mode is the preview's table-view combo refilled, with the names of this
            // data set's TableViews.
            if (EditorMode == EditorModeKind.Both)
            {
                ComboBox comboBox = this.dataSetPreviewCtrl1.tableViewNameComboColumn.ComboBox;

                comboBox.Items.Clear();
                DataSetDef dataSetDef = (DataSetDef)this.SchemaObject;
                if (comboBox != null)
                {
                    for (int i = 0; i < dataSetDef.TableViews.Count; i++)
                    {
                        comboBox.Items.Add(dataSetDef.TableViews[i].Name);
                    }
                }
            }
        }

        /// <summary>
        /// SchemaObject
        /// </summary>
        public override object SchemaObject
        {
            get { return mdataset; }
            set
            {
                // A different object is spread to the base class, diagram, grid and preview.
                // Assigning the same instance again only redraws the diagram, so the setter can
                // also serve as a refresh. mdataset is set first because RefreshDiagram reads it,
                // and the cast fails for any object that is not a DataSetDef.
                if (value != mdataset)
                {
                    mdataset = (DataSetDef)value;
                    base.SchemaObject = value;
                    RefreshDiagram();
                    diagramProperties.SelectedObject = mdataset;
                    dataSetPreviewCtrl1.SchemaObject = mdataset;
                    RefreshObjectInfo();
                }
                else
                {
                    RefreshDiagram();
                }
            }
        }

        /// <summary>
        /// This method redraws the diagram.
        /// Call this to redraw the dataset editor when the catalog has changed.
        /// </summary>
        public void RefreshDiagram()
        {
            // Assigning mdataset again to the diagram designer is how the diagram is redrawn.
            this.diagramDesigner.SchemaObject = mdataset;
        }

		#endregion

        #region Misc

        /// <summary>
        /// On PropertyValueChanged
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // A Name change that EnsureUniqueName rejects returns before the node refresh. Any
            // other property change refreshes the data-set nodes.
            if (e.ChangedItem.PropertyDescriptor.Name == "Name")
            {
                if (!MainForm.SchemaDesigner.EnsureUniqueName(mdataset, MainForm.SchemaInfo.DataSetDefs, e.OldValue))
                    return;
            }
            MainForm.SchemaDesigner.RefreshDataSetDefNodes();
        }

		#endregion
        /// <summary>
        /// Exposes the embedded diagram designer of the Diagram tab.
        /// </summary>
        public DiagramDesignerCtrl DiagramDesigner
        {
            get { return this.diagramDesigner; }
        }


    }
}
