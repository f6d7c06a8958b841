/*
 * Builds a dialog where each grid row picks a grouping type, an optional custom field name and a
 * sort order, and turns the rows into group models for the view. The designer wires the grid's
 * row, column and editing events to handlers here, and the handlers keep each row's cells in step.
 * Each row gets a type combo set to None, a read-only field cell and a read-only order combo.
 * Choosing a type unlocks the matching cells. OK walks the rows top-down, builds one model per
 * non-None row and hands the list to a GroupCommand.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Win.RenvaLin.Localization;
using System.Drawing;

namespace C1.Win.RenvaLin
{
	public partial class GroupForm : Form
	{
		/// <summary>
		/// Source of the dialog font, the starting hierarchy setting and the status date; also the
		/// target of the command. Not set by the parameterless constructor.
		/// </summary>
		private RenvaLin _view;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private DataGridView _dataGridView;
		private Button btnOk;
		private Button btnCancel;
		private CheckBox chkMaintainHierarchy;

		/// <summary>
		/// Leaves _view unset and skips Localize and the hierarchy checkbox setup.
		/// </summary>
		internal GroupForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent, because the grid and its event handlers only
			// exist once it has run.
			InitializeDataGridView();
		}

		public GroupForm(RenvaLin ganttView)
		{
			_view = ganttView;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Font = _view.GetDialogFont();
            InitializeDataGridView();
			// Reads the grid's starting hierarchy setting from the view's current group
			// definition, so the dialog opens showing what is in effect.
			chkMaintainHierarchy.Checked = _view.GroupDefinition.MaintainHierarchy;
			Localize();
		}

		private void Localize()
		{
			this.Text = Strings.Group.Title_Group;
			btnOk.Text = Strings.Common.OK;
			btnCancel.Text = Strings.Common.Cancel;
			chkMaintainHierarchy.Text = Strings.Group.MaintainHierarchy;
		}

		private void InitializeDataGridView()
		{
			// The row is created before the columns. _dataGridView_ColumnAdded then sets up cells
			// for columns added after that row already exists.
			_dataGridView.RowCount = 1;
			_dataGridView.ColumnCount = 3;
			_dataGridView.RowHeadersWidth = 70;
			_dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

			_dataGridView.Columns[0].HeaderText = Strings.Group.GroupType;
			_dataGridView.Columns[0].Width = 190;
			_dataGridView.Columns[1].HeaderText = Strings.Group.FieldName;
			_dataGridView.Columns[1].Width = 100;
			_dataGridView.Columns[2].HeaderText = Strings.Group.Order;
			// Header text is drawn in dataGridView_RowPostPaint rather than by the grid's default
			// header painting.
			_dataGridView.RowHeadersDefaultSellaRex.Padding = new Padding(_dataGridView.RowHeadersWidth);

		}

		/// <summary>
		/// Maps a selected type to a new model with the flag true. Status uses the view's status
		/// date, or today when it has none. Only CustomField uses fieldName.
		/// </summary>
		private BaseGroup GetGroupModel(GroupType type, string fieldName)
		{
			switch (type)
			{
				case GroupType.TaskMode:
					return new TaskModeGroup(true);
				case GroupType.TaskComplete:
					return new TaskCompleteGroup(true);
				case GroupType.ConstraintType:
					return new ConstraintTypeGroup(true);
				case GroupType.Duration:
					return new DurationGroup(true);
				case GroupType.Milestones:
					return new MilestonesGroup(true);
				case GroupType.Resource:
					return new ResourceGroup(true);
				case GroupType.Status:
					return new StatusGroup(_view.ProgressLine.StatusDate ?? DateTime.Today, true);
				case GroupType.CustomField:
					return new CustomFieldGroup(fieldName, true);
				default:
					return null;
			}
		}

		/// <summary>
		/// Builds a fresh combo per row. The dictionary entries bind as key/value pairs, so the
		/// cell shows the localized text while its Value holds the OrderType.
		/// </summary>
		private DataGridViewComboBoxCell GetOrderComboBox()
		{
			DataGridViewComboBoxCell comboBoxCell = new DataGridViewComboBoxCell();
			Dictionary<OrderType, string> dict = new Dictionary<OrderType, string>();
			dict[OrderType.Ascending] = Strings.Common.Ascending;
			dict[OrderType.Descending] = Strings.Common.Descending;
			comboBoxCell.DataSource = new BindingSource(dict, null);
			comboBoxCell.DisplayMember = "Value";
			comboBoxCell.ValueMember = "Key";
			return comboBoxCell;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			List<BaseGroup> modelsList = new List<BaseGroup>();
			// The loop stops at the first row whose type cell is empty. Rows set to None are
			// skipped, so the list keeps the order of the grid rows that remain.
			for (int i = 0; i < _dataGridView.RowCount; i++)
			{
				DataGridViewCell cell = _dataGridView[0, i];
				if (cell.Value == null)
				{
					break;
				}
				GroupType type = (GroupType)cell.Value;
				if (type != GroupType.None)
				{
					DataGridViewCell fieldCell = _dataGridView[1, i];
					string fieldName = fieldCell.Value as string;
					BaseGroup model = GetGroupModel(type, fieldName);
					// Compares against the enum because the order combo stores OrderType keys, not
					// display text.
					model.IsAscending = _dataGridView[2, i].Value.Equals(OrderType.Ascending);
					modelsList.Add(model);
				}
			}
			GroupCommand cmd = new GroupCommand(_view);
			cmd.SaveNewGroupModels(modelsList, chkMaintainHierarchy.Checked);
			// Models are saved into the command before Execute. Setting DialogResult afterwards
			// closes the dialog only once the command has run.
			cmd.Execute();
			this.DialogResult = DialogResult.OK;
		}

		private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			object owner = _dataGridView.Rows[e.RowIndex].HeaderCell.Value;
			string headerText = owner != null ? owner.ToString() : "";
			TextFormatFlags flags =
			TextFormatFlags.GlyphOverhangPadding |
			TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;

			// Text is placed 2 px right of and 4 px below the row's top-left corner, which falls
			// inside the row header.
			Point point = new Point(e.RowBounds.Left + 2, e.RowBounds.Top + 4);
			TextRenderer.DrawText(e.Graphics, headerText, _dataGridView.Font, point, _dataGridView.RowHeadersDefaultSellaRex.ForeColor, flags);
			// Only row 0 resizes the header, and only upward. For example, 80 px of text gives 90,
			// and the width becomes max(70, 90) = 90.
			if (e.RowIndex == 0)
			{
				int width = TextRenderer.MeasureText(headerText, _dataGridView.Font).Width + 10;
				_dataGridView.RowHeadersWidth = Math.Max(_dataGridView.RowHeadersWidth, width);
			}
		}

		/// <summary>
		/// Gives each new row a type combo showing None and, once all three columns exist, a
		/// read-only order combo. The field cell is also made read-only.
		/// </summary>
		private void dataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			int rowIndex = e.RowIndex;

			_dataGridView.Rows[rowIndex].HeaderCell.Value = Strings.Group.GroupBy;

			Dictionary<GroupType, string> dict = new Dictionary<GroupType,string>();
			dict[GroupType.None] = Strings.Common.None;
			dict[GroupType.TaskMode] = Strings.GanttView.GroupBy_TaskMode;
			dict[GroupType.TaskComplete] = Strings.GanttView.GroupBy_TaskCompleteVsTaskIncomplete;
			dict[GroupType.Duration] = Strings.GanttView.GroupBy_Duration;
			dict[GroupType.Milestones] = Strings.GanttView.GroupBy_Milestones;
			dict[GroupType.Resource] = Strings.GanttView.GroupBy_Resource;
			dict[GroupType.Status] = Strings.GanttView.GroupBy_Status;
			dict[GroupType.ConstraintType] = Strings.GanttView.GroupBy_ConstraintType;
			dict[GroupType.CustomField] = Strings.Group.CustomField;

			DataGridViewComboBoxCell typeCell = new DataGridViewComboBoxCell();
			typeCell.DataSource = new BindingSource(dict, null);
			typeCell.DisplayMember = "Value";
			typeCell.ValueMember = "Key";
			typeCell.Value = GroupType.None;
			_dataGridView[0, rowIndex] = typeCell;
			// While fewer columns exist the order cell cannot be set here.
			// _dataGridView_ColumnAdded covers that case for row 0.
			if (_dataGridView.ColumnCount == 3)
			{
				_dataGridView[2, rowIndex] = GetOrderComboBox();
				_dataGridView[1, rowIndex].ReadOnly = true;
				_dataGridView[2, rowIndex].ReadOnly = true;
			}
            
		}

		private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			// Remove an existing event-handler, if present, to avoid 
			// adding multiple handlers when the editing control is reused.
			ComboBox combo = e.Control as ComboBox;
			if (combo != null)
			{
				combo.SelectedIndexChanged -= new EventHandler(combo_SelectedIndexChanged);
				combo.SelectedIndexChanged += new EventHandler(combo_SelectedIndexChanged);
			}
		}

		/// <summary>
		/// Every combo editor gets this handler. Order combos hold OrderType values and fail the
		/// GroupType test, so only type changes act here.
		/// </summary>
		private void combo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox combo = sender as ComboBox;
			if (combo != null && combo.SelectedValue is GroupType)
			{
				GroupType type = (GroupType)combo.SelectedValue;
				// FullRowSelect with MultiSelect off means the single selected row is the row
				// being edited.
				int rowIndex = _dataGridView.SelectedRows[0].Index;

				// The field name is editable only for CustomField. The order cell is editable for
				// any type except None.
				_dataGridView[1, rowIndex].ReadOnly = (type != GroupType.CustomField);
				_dataGridView[2, rowIndex].ReadOnly = (type == GroupType.None);
				DataGridViewComboBoxCell orderCell = _dataGridView[2, rowIndex] as DataGridViewComboBoxCell;
				if (type != GroupType.None)
				{
					// A newly chosen type defaults to Ascending, while an order the user already
					// picked is kept. None clears the order.
					if (orderCell.Value == null)
					{
						orderCell.Value = OrderType.Ascending;
					}
				}
				else
				{
					orderCell.Value = null;
				}
			}
		}

		/// <summary>
		/// Handles columns added after row 0 exists. Column 1 is locked, and column 2 gets an order
		/// combo unless it already has one.
		/// </summary>
		private void _dataGridView_ColumnAdded(object sender, DataGridViewColumnEventArgs e)
		{
			int columnIndex = e.Column.Index;
			if (columnIndex == 1)
			{
				_dataGridView[columnIndex, 0].ReadOnly = true;
			}
			if (columnIndex == 2 && !(_dataGridView[columnIndex, 0] is DataGridViewComboBoxCell))
			{
				_dataGridView[columnIndex, 0] = GetOrderComboBox();
				_dataGridView[columnIndex, 0].ReadOnly = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
