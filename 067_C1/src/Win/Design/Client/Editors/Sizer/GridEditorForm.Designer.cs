using C1.Win.Design.Protocol.Endpoints.Sizer;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.Sizer
{
    partial class GridEditorForm
    {
        public GridEditorForm()
        {
            Font = SystemInformation.MenuFont;
            InitializeComponent();
        }

        private TabControl tabControl1;
        private TabPage _tabRows;
        private TabPage _tabCols;
        private ListBox _listRows;
        private ListBox _listCols;
        private System.ComponentModel.IContainer components;
        private Button _btnInsert;
        private Button _btnDelete;
        private Button _btnEven;
        private PropertyGrid propertyGrid1;
        private Button _btnClear;
        private Button _btnAuto;
        private Button _btnOk;
        private ToolTip toolTip1;
        private Button _btnAdd;

        Band[] _rows;
        Band[] _cols;
        readonly ComponentProxy _proxy;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this._tabRows = new System.Windows.Forms.TabPage();
            this._listRows = new System.Windows.Forms.ListBox();
            this._tabCols = new System.Windows.Forms.TabPage();
            this._listCols = new System.Windows.Forms.ListBox();
            this._btnInsert = new System.Windows.Forms.Button();
            this._btnDelete = new System.Windows.Forms.Button();
            this._btnEven = new System.Windows.Forms.Button();
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this._btnClear = new System.Windows.Forms.Button();
            this._btnAuto = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this._btnAdd = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this._tabRows.SuspendLayout();
            this._tabCols.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this._tabRows);
            this.tabControl1.Controls.Add(this._tabCols);
            this.tabControl1.Location = new System.Drawing.Point(9, 9);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(199, 225);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.SelectedListValueChanged);
            // 
            // _tabRows
            // 
            this._tabRows.Controls.Add(this._listRows);
            this._tabRows.Location = new System.Drawing.Point(4, 22);
            this._tabRows.Name = "_tabRows";
            this._tabRows.Size = new System.Drawing.Size(191, 199);
            this._tabRows.TabIndex = 0;
            this._tabRows.Text = "Rows";
            // 
            // _listRows
            // 
            this._listRows.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listRows.IntegralHeight = false;
            this._listRows.Location = new System.Drawing.Point(0, 0);
            this._listRows.Name = "_listRows";
            this._listRows.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._listRows.Size = new System.Drawing.Size(191, 199);
            this._listRows.TabIndex = 0;
            this._listRows.SelectedValueChanged += new System.EventHandler(this.SelectedListValueChanged);
            // 
            // _tabCols
            // 
            this._tabCols.Controls.Add(this._listCols);
            this._tabCols.Location = new System.Drawing.Point(4, 22);
            this._tabCols.Name = "_tabCols";
            this._tabCols.Size = new System.Drawing.Size(191, 199);
            this._tabCols.TabIndex = 1;
            this._tabCols.Text = "Columns";
            // 
            // _listCols
            // 
            this._listCols.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listCols.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listCols.IntegralHeight = false;
            this._listCols.Location = new System.Drawing.Point(0, 0);
            this._listCols.Name = "_listCols";
            this._listCols.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._listCols.Size = new System.Drawing.Size(191, 199);
            this._listCols.TabIndex = 0;
            this._listCols.SelectedValueChanged += new System.EventHandler(this.SelectedListValueChanged);
            // 
            // _btnInsert
            // 
            this._btnInsert.Location = new System.Drawing.Point(9, 242);
            this._btnInsert.Name = "_btnInsert";
            this._btnInsert.Size = new System.Drawing.Size(64, 28);
            this._btnInsert.TabIndex = 1;
            this._btnInsert.Text = "&Insert";
            this.toolTip1.SetToolTip(this._btnInsert, "Insert a new band at the selection");
            this._btnInsert.Click += new System.EventHandler(this._btnInsert_Click);
            // 
            // _btnDelete
            // 
            this._btnDelete.Location = new System.Drawing.Point(146, 242);
            this._btnDelete.Name = "_btnDelete";
            this._btnDelete.Size = new System.Drawing.Size(64, 28);
            this._btnDelete.TabIndex = 3;
            this._btnDelete.Text = "&Delete";
            this.toolTip1.SetToolTip(this._btnDelete, "Delete the selected bands");
            this._btnDelete.Click += new System.EventHandler(this._btnDelete_Click);
            // 
            // _btnEven
            // 
            this._btnEven.Location = new System.Drawing.Point(9, 276);
            this._btnEven.Name = "_btnEven";
            this._btnEven.Size = new System.Drawing.Size(64, 28);
            this._btnEven.TabIndex = 4;
            this._btnEven.Text = "&Even";
            this.toolTip1.SetToolTip(this._btnEven, "Make all bands the same size");
            this._btnEven.Click += new System.EventHandler(this._btnEven_Click);
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.propertyGrid1.Location = new System.Drawing.Point(223, 11);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.Size = new System.Drawing.Size(215, 292);
            this.propertyGrid1.TabIndex = 7;
            this.propertyGrid1.ToolbarVisible = false;
            this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
            // 
            // _btnClear
            // 
            this._btnClear.Location = new System.Drawing.Point(77, 276);
            this._btnClear.Name = "_btnClear";
            this._btnClear.Size = new System.Drawing.Size(64, 28);
            this._btnClear.TabIndex = 5;
            this._btnClear.Text = "&Clear";
            this.toolTip1.SetToolTip(this._btnClear, "Remove all bands");
            this._btnClear.Click += new System.EventHandler(this._btnClear_Click);
            // 
            // _btnAuto
            // 
            this._btnAuto.Location = new System.Drawing.Point(146, 276);
            this._btnAuto.Name = "_btnAuto";
            this._btnAuto.Size = new System.Drawing.Size(64, 28);
            this._btnAuto.TabIndex = 6;
            this._btnAuto.Text = "A&uto";
            this.toolTip1.SetToolTip(this._btnAuto, "Create bands based on child controls");
            this._btnAuto.Click += new System.EventHandler(this._btnAuto_Click);
            // 
            // _btnOk
            // 
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnOk.Location = new System.Drawing.Point(329, 314);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(109, 28);
            this._btnOk.TabIndex = 8;
            this._btnOk.Text = "&OK";
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _btnAdd
            // 
            this._btnAdd.Location = new System.Drawing.Point(77, 242);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(64, 28);
            this._btnAdd.TabIndex = 2;
            this._btnAdd.Text = "&Add";
            this.toolTip1.SetToolTip(this._btnAdd, "Add a new band to the collection");
            this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
            // 
            // GridEditorForm
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this._btnOk;
            this.ClientSize = new System.Drawing.Size(447, 350);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this._btnInsert);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this._btnDelete);
            this.Controls.Add(this._btnEven);
            this.Controls.Add(this._btnClear);
            this.Controls.Add(this._btnAuto);
            this.Controls.Add(this._btnOk);
            this.Controls.Add(this._btnAdd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "C1Sizer Grid Editor";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.GridEditor_Closing);
            this.tabControl1.ResumeLayout(false);
            this._tabRows.ResumeLayout(false);
            this._tabCols.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
