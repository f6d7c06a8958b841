/*
 * Lets the user type filter conditions into a one-column grid, preview the matching rows in a
 * lower grid bound to the inherited DataSet, and send edits made there back through the base
 * class's DoUpdate.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Data.Designer.Gui
{
	public class TablePreviewCtrl : PreviewDataCtrl
	{
		private DataGrid resultGrid;
		private Panel topPanel;
		private Button fillButton;
		private Label fillHintLabel;
		private Label filterLabel;
		private DataGrid filterGrid;
		private DataSet filterDataSet;
		private DataTable conditionsTable;
		private DataColumn conditionColumn;
		private DataGridTableStyle filterTableStyle;
		private DataGridTextBoxColumn conditionTextBoxColumn;
		private Label commitHintLabel;
		private Button commitButton;
		private System.ComponentModel.Container components = null;
		
		public TablePreviewCtrl()
		{
			this.InitializeComponent();
			C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);
			AllowKeyDownWork( filterGrid, true );
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() 
		{
			this.resultGrid = new DataGrid();
			this.topPanel = new Panel();
			this.commitHintLabel = new Label();
			this.commitButton = new Button();
			this.filterGrid = new DataGrid();
			this.conditionsTable = new DataTable();
			this.conditionColumn = new DataColumn();
			this.filterTableStyle = new DataGridTableStyle();
			this.conditionTextBoxColumn = new DataGridTextBoxColumn();
			this.filterLabel = new Label();
			this.fillHintLabel = new Label();
			this.fillButton = new Button();
			this.filterDataSet = new DataSet();
			((ISupportInitialize)(this.resultGrid)).BeginInit();
			this.topPanel.SuspendLayout();
			((ISupportInitialize)(this.filterGrid)).BeginInit();
			((ISupportInitialize)(this.conditionsTable)).BeginInit();
			((ISupportInitialize)(this.filterDataSet)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.resultGrid.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right))));
			this.resultGrid.DataMember = "";
			this.resultGrid.HeaderForeColor = SystemColors.ControlText;
			this.resultGrid.Location = new Point(0, 200);
			this.resultGrid.Name = "dataGrid1";
			this.resultGrid.Size = new Size(472, 160);
			this.resultGrid.TabIndex = 0;
			// 
			// panel1
			// 
			this.topPanel.Controls.AddRange(new Control[] {
														this.commitHintLabel,
														this.commitButton,
														this.filterGrid,
														this.filterLabel,
														this.fillHintLabel,
														this.fillButton});
			this.topPanel.Dock = DockStyle.Top;
			this.topPanel.Name = "panel1";
			this.topPanel.Size = new Size(472, 200);
			this.topPanel.TabIndex = 0;
			// 
			// label3
			// 
			this.commitHintLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.commitHintLabel.Location = new Point(200, 168);
			this.commitHintLabel.Name = "label3";
			this.commitHintLabel.Size = new Size(256, 23);
			this.commitHintLabel.TabIndex = 5;
			this.commitHintLabel.Text = "Press \'Commit changes\' to commit your changes to the database.";
			// 
			// buttonUpdate
			// 
			this.commitButton.Location = new Point(8, 168);
			this.commitButton.Name = "buttonUpdate";
			this.commitButton.Size = new Size(176, 23);
			this.commitButton.TabIndex = 4;
			this.commitButton.Text = "Commit changes";
			this.commitButton.Click += new EventHandler(this.OnCommitClick);
			// 
			// dataGrid2
			// 
			this.filterGrid.DataMember = "";
			this.filterGrid.DataSource = this.conditionsTable;
			this.filterGrid.HeaderForeColor = SystemColors.ControlText;
			this.filterGrid.Location = new Point(8, 32);
			this.filterGrid.Name = "dataGrid2";
			this.filterGrid.Size = new Size(456, 96);
			this.filterGrid.TabIndex = 1;
			this.filterGrid.TableStyles.AddRange(new DataGridTableStyle[] {
																	   this.filterTableStyle});
			this.filterGrid.KeyDown += new KeyEventHandler(this.OnFilterGridKeyDown);
			// 
			// dataTable1
			// 
			this.conditionsTable.Columns.AddRange(new DataColumn[] {
														 this.conditionColumn});
			this.conditionsTable.TableName = "FilterConditions";
			// 
			// dataColumn1
			// 
			this.conditionColumn.Caption = "Filter Conditions";
			this.conditionColumn.ColumnName = "Condition";
			// 
			// dataGridTableStyle1
			// 
			this.filterTableStyle.DataGrid = this.filterGrid;
			this.filterTableStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
																		   this.conditionTextBoxColumn});
			this.filterTableStyle.HeaderForeColor = SystemColors.ControlText;
			this.filterTableStyle.MappingName = "FilterConditions";
			// 
			// dataGridTextBoxColumn1
			// 
			this.conditionTextBoxColumn.Format = "";
			this.conditionTextBoxColumn.FormatInfo = null;
			this.conditionTextBoxColumn.HeaderText = "Filter Conditions";
			this.conditionTextBoxColumn.MappingName = "Condition";
			this.conditionTextBoxColumn.Width = 395;
			// 
			// label2
			// 
			this.filterLabel.Location = new Point(8, 8);
			this.filterLabel.Name = "label2";
			this.filterLabel.Size = new Size(416, 23);
			this.filterLabel.TabIndex = 0;
			this.filterLabel.Text = "Filter SQL conditions (as in C1DataSet.Fill):";
			// 
			// label1
			// 
			this.fillHintLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
				| AnchorStyles.Right)));
			this.fillHintLabel.Location = new Point(200, 136);
			this.fillHintLabel.Name = "label1";
			this.fillHintLabel.Size = new Size(264, 23);
			this.fillHintLabel.TabIndex = 3;
			this.fillHintLabel.Text = "Press \'Fill resultset\' to preview data.";
			// 
			// button1
			// 
			this.fillButton.Location = new Point(8, 136);
			this.fillButton.Name = "button1";
			this.fillButton.Size = new Size(176, 23);
			this.fillButton.TabIndex = 2;
			this.fillButton.Text = "Fill resultset";
			this.fillButton.Click += new EventHandler(this.OnFillClick);
			// 
			// dataSet1
			// 
			this.filterDataSet.DataSetName = "NewDataSet";
			this.filterDataSet.Locale = new System.Globalization.CultureInfo("en-US");
			this.filterDataSet.Tables.AddRange(new DataTable[] {
													   this.conditionsTable});
			this.Controls.AddRange(new Control[] {
													 this.topPanel,
													 this.resultGrid});
			this.Name = "TablePreviewCtrl";
			this.Size = new Size(472, 360);
			((ISupportInitialize)(this.resultGrid)).EndInit();
			this.topPanel.ResumeLayout(false);
			((ISupportInitialize)(this.filterGrid)).EndInit();
			((ISupportInitialize)(this.conditionsTable)).EndInit();
			((ISupportInitialize)(this.filterDataSet)).EndInit();
			this.ResumeLayout(false);
		}
	
		private void OnFillClick( object sender, EventArgs e )
		{
			// The conditions reach DoPreview through a static field of PreviewDataCtrl, so every
			// instance shares that slot and it must be set before DoPreview runs.
			PreviewDataCtrl.filterTable = conditionsTable;
			DoPreview();
			// Clearing the source first makes the grid rebind even when DataSet is the same object
			// as before.
			resultGrid.DataSource = null;
			resultGrid.DataSource = DataSet;
			if( DataSet.TableViews.Count > 0 ) 
				resultGrid.DataMember = DataSet.TableViews[ 0 ].Name;
			AllowKeyDownWork( resultGrid );
		}

		private void OnCommitClick( object sender, EventArgs e )
		{
			DoUpdate();
		}

		private void OnFilterGridKeyDown( object sender, KeyEventArgs e )
		{
			OnGridKeyDown( sender, e );
		}
	}
}
