using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Preview page of the data set designer: filter conditions, each for a table view picked
	/// from a combo, then the filled data set in a grid, whose changes can be committed. Written
	/// from its caller DataSetDefDesignerCtrl after TablePreviewCtrl; no part declares it.
	/// </summary>
	public class DataSetPreviewCtrl : PreviewDataCtrl
	{
		private DataGrid resultGrid = new DataGrid();
		private DataGrid filterGrid = new DataGrid();
		private Panel topPanel = new Panel();
		private Button fillButton = new Button();
		private Button commitButton = new Button();
		private Label filterLabel = new Label();
		private DataTable conditionsTable = new DataTable("FilterConditions");
		internal DataGridComboBoxColumn tableViewNameComboColumn = new DataGridComboBoxColumn();

		public DataSetPreviewCtrl()
		{
			conditionsTable.Columns.Add("Condition", typeof(string));
			conditionsTable.Columns.Add("TableView", typeof(string));
			DataGridTableStyle style = new DataGridTableStyle();
			style.MappingName = conditionsTable.TableName;
			DataGridTextBoxColumn conditionColumn = new DataGridTextBoxColumn();
			conditionColumn.MappingName = "Condition";
			conditionColumn.HeaderText = "Filter Conditions";
			conditionColumn.Width = 300;
			tableViewNameComboColumn.MappingName = "TableView";
			tableViewNameComboColumn.HeaderText = "Table View";
			tableViewNameComboColumn.Width = 150;
			style.GridColumnStyles.AddRange(new DataGridColumnStyle[] { conditionColumn, tableViewNameComboColumn });
			filterGrid.TableStyles.Add(style);
			filterGrid.DataSource = conditionsTable;
			filterGrid.SetBounds(8, 32, 456, 96);
			filterGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			filterGrid.KeyDown += new KeyEventHandler(OnGridKeyDown);
			filterLabel.SetBounds(8, 8, 416, 23);
			filterLabel.Text = "Filter SQL conditions (as in C1DataSet.Fill):";
			fillButton.SetBounds(8, 136, 176, 23);
			fillButton.Text = "Fill resultset";
			fillButton.Click += new EventHandler(OnFillClick);
			commitButton.SetBounds(8, 168, 176, 23);
			commitButton.Text = "Commit changes";
			commitButton.Click += new EventHandler(OnCommitClick);
			topPanel.Dock = DockStyle.Top;
			topPanel.Height = 200;
			topPanel.Controls.AddRange(new Control[] { filterLabel, filterGrid, fillButton, commitButton });
			resultGrid.Dock = DockStyle.Fill;
			Controls.AddRange(new Control[] { resultGrid, topPanel });
			Size = new Size(472, 360);
			AllowKeyDownWork(filterGrid, true);
		}

		private void OnFillClick(object sender, EventArgs e)
		{
			PreviewDataCtrl.filterTable = conditionsTable;
			DoPreview();
			resultGrid.DataSource = null;
			resultGrid.DataSource = DataSet;
			if (DataSet != null && DataSet.TableViews.Count > 0)
				resultGrid.DataMember = DataSet.TableViews[0].Name;
			AllowKeyDownWork(resultGrid);
		}

		private void OnCommitClick(object sender, EventArgs e)
		{
			DoUpdate();
		}
	}

	/// <summary>
	/// Grid column edited through a drop-down list of the values in its ComboBox.
	/// </summary>
	internal class DataGridComboBoxColumn : DataGridTextBoxColumn
	{
		private ComboBox comboBox = new ComboBox();

		internal DataGridComboBoxColumn()
		{
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox.Visible = false;
			comboBox.SelectionChangeCommitted += new EventHandler(OnSelectionChangeCommitted);
		}

		internal ComboBox ComboBox
		{
			get { return comboBox; }
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			base.SetDataGridInColumn(value);
			if (comboBox.Parent != value && value != null)
				value.Controls.Add(comboBox);
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
			base.Edit(source, rowNum, bounds, readOnly, displayText, cellIsVisible);
			if (readOnly || !cellIsVisible)
				return;
			TextBox.Visible = false;
			comboBox.Bounds = bounds;
			comboBox.SelectedItem = TextBox.Text;
			comboBox.Visible = true;
			comboBox.BringToFront();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			comboBox.Visible = false;
			return base.Commit(dataSource, rowNum);
		}

		private void OnSelectionChangeCommitted(object sender, EventArgs e)
		{
			TextBox.Text = (string)comboBox.SelectedItem;
			ColumnStartedEditing(comboBox);
		}
	}
}
