// The layout of the property builder's Columns page, whose designer-made half no part holds: written from the panel's
// fields and handlers (a plain arrangement of the same controls: the available columns on the left, the grid's
// columns and the selected column's properties on the right).
using System.Windows.Forms;

namespace C1.Web.C1WebGrid.Design
{
	internal partial class ColumnsPanel
	{
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			label1 = new Label { Text = "Available columns:", Left = 8, Top = 56, Width = 160 };
			label2 = new Label { Text = "Selected columns:", Left = 208, Top = 56, Width = 160 };
			label3 = new Label { Text = "Create columns automatically at run time", Left = 28, Top = 24, Width = 300 };
			groupBox1 = new GroupBox { Text = "Column list", Left = 0, Top = 40, Width = 400, Height = 190 };
			groupBox2 = new GroupBox { Left = 0, Top = 0, Width = 400, Height = 40 };
			_chkAutoColumns = new CheckBox { Left = 8, Top = 12, Width = 18 };
			_imgList = new ImageList(components);
			_pickTree = new TreeView { Left = 8, Top = 72, Width = 160, Height = 150, HideSelection = false, ImageList = _imgList };
			_btnAdd = new Button { Text = ">", Left = 172, Top = 100, Width = 30 };
			_lstColumns = new TreeView { Left = 208, Top = 72, Width = 150, Height = 150, HideSelection = false, ImageList = _imgList };
			_btnMoveUp = new Button { Text = "Up", Left = 362, Top = 72, Width = 36 };
			_btnMoveDown = new Button { Text = "Down", Left = 362, Top = 100, Width = 36 };
			_btnDelete = new Button { Text = "X", Left = 362, Top = 128, Width = 36 };
			_lblColumnType = new Label { Left = 8, Top = 236, Width = 390 };
			_ppg = new PropertyGrid { Left = 8, Top = 254, Width = 390, Height = 160, ToolbarVisible = false, HelpVisible = false };

			_chkAutoColumns.CheckedChanged += _setDirty;
			_btnAdd.Click += _btnAdd_Click;
			_btnMoveUp.Click += _btnMoveUp_Click;
			_btnMoveDown.Click += _btnMoveDown_Click;
			_btnDelete.Click += _btnDelete_Click;
			_lstColumns.AfterSelect += _lstColumns_AfterSelect;
			_pickTree.AfterSelect += _pickTree_AfterSelect;
			_ppg.PropertyValueChanged += _ppg_PropertyValueChanged;

			Controls.AddRange(new Control[] { _chkAutoColumns, label3, groupBox2, label1, label2, _pickTree, _btnAdd, _lstColumns,
				_btnMoveUp, _btnMoveDown, _btnDelete, groupBox1, _lblColumnType, _ppg });
			groupBox1.SendToBack();
			groupBox2.SendToBack();
			Name = "ColumnsPanel";
			Size = new System.Drawing.Size(404, 420);
		}
	}
}
