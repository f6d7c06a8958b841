// Written from the callers (the designer C1TreeViewDesigner, CustomContentPresenter.Owner, DynamizentaToerProvider,
// the model's members): the tree view control, which stands in no part. It hosts a NodeTreePanel over its TreeModel
// in the element view of the shared framework (XView), hands on the model's members and events, and selects,
// checks and expands nodes with the mouse. Like the suite's other controls it asks for its licence first.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.TreeView
{
    [DefaultProperty("Nodes")]
    [DefaultEvent("SelectionChanged")]
    [LicenseProvider(typeof(LicenseProvider))]
    public class C1TreeView : XView, ISupportInitialize
    {
        private readonly TreeModel _model;
        private readonly NodeTreePanel _panel;

        static C1TreeView()
        {
            TypeDescriptor.AddProvider(new DynamizentaToerProvider(TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        public C1TreeView()
        {
            // Runs before any other setup, so a failed check happens before the control is built.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1TreeView), this);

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
            if (e.Button != MouseButtons.Left)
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
            if (_model.CheckBoxes && _panel.IsCheckBoxAt(pt))
            {
                node.Checked = !node.Checked;
                return;
            }
            bool add = _model.SelectionMode != C1TreeViewSelectionMode.Single
                && (ModifierKeys & (_model.SelectionModifier == SelectionModifier.Ctrl ? Keys.Control : Keys.Shift)) != 0;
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
