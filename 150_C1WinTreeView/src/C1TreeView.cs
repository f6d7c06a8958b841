// Written from the callers (the designer C1TreeViewDesigner, CustomContentPresenter.Owner, DynamizentaToerProvider,
// the model's members): the tree view control, which stands in no part. It hosts a NodeTreePanel over its TreeModel
// in the element view of the shared framework (XView), hands on the model's members and events, and selects,
// checks and expands nodes with the mouse. Like the suite's other controls it asks for its licence first.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
    [DefaultProperty("Nodes")]
    [DefaultEvent("SelectionChanged")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1TreeView : XView, ISupportInitialize
    {
        private TreeModel _model;
        private NodeTreePanel _panel;
        private bool _extendLastColumn;

        static C1TreeView()
        {
            TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        public C1TreeView()
        {
            // Runs before any other setup, so a failed check happens before the control is built.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TreeView), this);
            Build();
        }

        /// <summary>
        /// The suite's other controls (the data filter's trees) create the tree view with their runtime key, which is
        /// checked against the calling assembly before the control is built.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1TreeView(string runtimeKey)
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TreeView), this, Assembly.GetCallingAssembly(), runtimeKey);
            Build();
        }

        private void Build()
        {
            _model = new TreeModel();
            _panel = new NodeTreePanel(_model);
            Element = _panel;
            BackColor = SystemColors.Window;
            _model.TreeChanged += (s, e) => Invalidate();
        }

        internal TreeModel TreeModel
        {
            get { return _model; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TreeNodeCollection Nodes
        {
            get { return _model.Nodes; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1TreeColumnCollection Columns
        {
            get { return _model.Columns; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BindingInfo BindingInfo
        {
            get { return _model.BindingInfo; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckBoxInfo HeaderCheckBox
        {
            get { return _model.HeaderCheckBox; }
        }

        public TreeViewStyles Styles
        {
            get { return _model.Styles; }
        }

        [DefaultValue(C1TreeViewSelectionMode.Single)]
        public C1TreeViewSelectionMode SelectionMode
        {
            get { return _model.SelectionMode; }
            set { _model.SelectionMode = value; }
        }

        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get { return _model.CheckBoxes; }
            set { _model.CheckBoxes = value; }
        }

        [DefaultValue(false)]
        public bool AutoCheckChildNodes
        {
            get { return _model.AutoCheckChildNodes; }
            set { _model.AutoCheckChildNodes = value; }
        }

        [DefaultValue(null)]
        public ImageList ImageList
        {
            get { return _model.ImageList; }
            set { _model.ImageList = value; }
        }

        [Browsable(false)]
        public C1TreeNode[] SelectedNodes
        {
            get { return _model.SelectedNodes; }
        }

        [Browsable(false)]
        public C1TreeNode SelectedNode
        {
            get { var nodes = _model.SelectedNodes; return nodes.Length > 0 ? nodes[0] : null; }
        }

        public event C1TreeViewEventHandler SelectionChanged
        {
            add { _model.SelectionChanged += value; }
            remove { _model.SelectionChanged -= value; }
        }

        public event C1TreeViewCancelEventHandler SelectionChanging
        {
            add { _model.SelectionChanging += value; }
            remove { _model.SelectionChanging -= value; }
        }

        public event C1TreeViewEventHandler Expanded
        {
            add { _model.Expanded += value; }
            remove { _model.Expanded -= value; }
        }

        public event C1TreeViewCancelEventHandler Expanding
        {
            add { _model.Expanding += value; }
            remove { _model.Expanding -= value; }
        }

        public event C1TreeViewEventHandler Collapsed
        {
            add { _model.Collapsed += value; }
            remove { _model.Collapsed -= value; }
        }

        public event C1TreeViewCancelEventHandler Collapsing
        {
            add { _model.Collapsing += value; }
            remove { _model.Collapsing -= value; }
        }

        public event C1TreeViewEventHandler CheckStateChanged
        {
            add { _model.CheckStateChanged += value; }
            remove { _model.CheckStateChanged -= value; }
        }

        public event C1TreeViewCancelEventHandler CheckStateChanging
        {
            add { _model.CheckStateChanging += value; }
            remove { _model.CheckStateChanging -= value; }
        }

        public event EventHandler DataBindingComplete
        {
            add { _model.DataBindingComplete += value; }
            remove { _model.DataBindingComplete -= value; }
        }

        // Written from the callers (the data filter's FilterTreeView and PropertyDropDown, FilterNodePresenter).

        [DefaultValue(false)]
        public bool AllowEditing
        {
            get { return _model.AllowEditing; }
            set { _model.AllowEditing = value; }
        }

        /// <summary>Whether nodes may be dragged; the data filter's tree shows its drag buttons only then.</summary>
        [DefaultValue(false)]
        public bool EnableDragDrop
        {
            get { return _model.EnableDragDrop; }
            set { _model.EnableDragDrop = value; }
        }

        /// <summary>Whether the header row of column captions is shown.</summary>
        [DefaultValue(true)]
        public bool ShowColumnHeaders
        {
            get { return _panel.ShowColumnHeaders; }
            set
            {
                if (_panel.ShowColumnHeaders != value)
                {
                    _panel.ShowColumnHeaders = value;
                    _panel.Rebuild();
                }
            }
        }

        /// <summary>
        /// Whether the columns fill the control's width: the panel then takes the client width and stretches its
        /// auto-width columns to it, instead of growing with its content.
        /// </summary>
        [DefaultValue(false)]
        public bool ExtendLastColumn
        {
            get { return _extendLastColumn; }
            set
            {
                if (_extendLastColumn != value)
                {
                    _extendLastColumn = value;
                    FitPanelWidth();
                }
            }
        }

        /// <summary>Whether a right click selects the node under the mouse as a left click does.</summary>
        [DefaultValue(true)]
        public bool RightClickSelect { get; set; } = true;

        /// <summary>The key that adds a node to the selection.</summary>
        [DefaultValue(SelectionModifier.Ctrl)]
        public SelectionModifier SelectionModifier
        {
            get { return _model.SelectionModifier; }
            set { _model.SelectionModifier = value; }
        }

        /// <summary>Whether moving the focus with the keys selects the focused node too.</summary>
        [DefaultValue(true)]
        public bool IsFocusSynchronizedWithSelection
        {
            get { return _model.IsFocusSynchronizedWithSelection; }
            set { _model.IsFocusSynchronizedWithSelection = value; }
        }

        /// <summary>Whether Enter moves the focus to the next node, as the Down key does.</summary>
        [DefaultValue(true)]
        public bool MoveDownByEnter { get; set; } = true;

        /// <summary>The node that has the keyboard focus, or null.</summary>
        public C1TreeNode GetFocusedNode()
        {
            return _panel.FocusedNode;
        }

        /// <summary>Puts the keyboard focus on a node (the tree has one focus a row: the column is not kept).</summary>
        public void FocusCell(C1TreeNode node, int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= Columns.Count)
            {
                throw new ArgumentOutOfRangeException("columnIndex");
            }
            _panel.FocusedNode = node;
            if (node != null && _model.IsFocusSynchronizedWithSelection && !node.Selected)
            {
                _model.ClearSelectedNodes(node);
                node.Selected = true;
            }
            _panel.Rebuild();
        }

        /// <summary>The nodes shown, top to bottom: the roots and the children of expanded nodes.</summary>
        

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Return:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Up and Down (and Enter, with MoveDownByEnter) move the focus over the shown nodes.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }
            int step = e.KeyCode == Keys.Up ? -1
                : e.KeyCode == Keys.Down || (e.KeyCode == Keys.Return && MoveDownByEnter) ? 1 : 0;
            if (step == 0)
            {
                return;
            }
            var shown = _panel.ShownNodes();
            if (shown.Count == 0)
            {
                return;
            }
            C1TreeNode current = _panel.FocusedNode ?? SelectedNode;
            int index = current == null ? (step > 0 ? -1 : shown.Count) : shown.IndexOf(current);
            int next = Math.Max(0, Math.Min(shown.Count - 1, index + step));
            FocusCell(shown[next], 0);
            e.Handled = true;
        }

        /// <summary>
        /// While a node is dragged over the rows, the drag data tells where it would land beside the node under the
        /// mouse (DragDropPosition), for the handlers of the drop.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (!_model.EnableDragDrop || e.Data == null || !e.Data.GetDataPresent(typeof(C1TreeNode)))
            {
                return;
            }
            var position = DragDropPosition.None;
            Point client = PointToClient(new Point(e.X, e.Y));
            for (C1.Framework.Element el = HitTest(client); el != null; el = el.Parent)
            {
                var row = el as NodeRow;
                if (row != null)
                {
                    Rectangle bounds = GetBounds(row);
                    position = NodeHelper.PositionInRow(client.Y - bounds.Top, bounds.Height);
                    break;
                }
            }
            e.Data.SetData(typeof(DragDropPosition), position);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitPanelWidth();
        }

        private void FitPanelWidth()
        {
            _panel.AutoWidth = !_extendLastColumn;
            if (_extendLastColumn)
            {
                _panel.Width = Math.Max(0, ClientSize.Width);
            }
            _panel.SetDirty(true);
            Invalidate();
        }

        public void CheckAll()
        {
            _model.CheckAll();
        }

        public void UncheckAll()
        {
            _model.UncheckAll();
        }

        public void ExpandAll()
        {
            _model.ExpandAll();
        }

        public void CollapseAll()
        {
            _model.CollapseAll();
        }

        public void BeginUpdate()
        {
            _model.BeginUpdate();
        }

        public void EndUpdate()
        {
            _model.EndUpdate();
        }

        public bool Search(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal, bool dfs = true)
        {
            return _model.Search(value, columnIndex, comparisonType, dfs);
        }

        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        public void BeginInit()
        {
            _model.BeginInit(DesignMode);
        }

        public void EndInit()
        {
            _model.EndInit();
        }

        /// <summary>A click on a check box toggles the node's check; elsewhere on a row it selects the node.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left && !(e.Button == MouseButtons.Right && RightClickSelect))
            {
                return;
            }
            Point pt = new Point(e.X + ScrollPosition.X, e.Y + ScrollPosition.Y);
            if (_panel.IsHeaderAt(pt))
            {
                if (_model.HeaderCheckBox.Visible && _panel.IsCheckBoxAt(pt))
                {
                    _model.HeaderCheckBox.Checked = !_model.HeaderCheckBox.Checked;
                }
                return;
            }
            C1TreeNode node = _panel.NodeAt(pt);
            if (node == null || !node.Enabled)
            {
                return;
            }
            _panel.FocusedNode = node;
            if (e.Button == MouseButtons.Left && _model.CheckBoxes && _panel.IsCheckBoxAt(pt))
            {
                node.Checked = !node.Checked;
                return;
            }
            bool add = _model.SelectionMode != C1TreeViewSelectionMode.Single
                && (ModifierKeys & (_model.SelectionModifier == SelectionModifier.Shift ? Keys.Shift : Keys.Control)) != 0;
            if (add)
            {
                node.Selected = !node.Selected;
            }
            else
            {
                _model.ClearSelectedNodes(node);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _model.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
