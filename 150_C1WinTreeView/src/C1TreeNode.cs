// Written from the callers (TreeModel, its search services, C1TreeNodeCollection, C1TreeNodeConverter, the data
// connectors, the presenters): a node of the tree, which stands in no part. It holds its value (the data item
// when bound), one value a column, its child nodes, and its check, expand, select and enabled states; each
// change is told to the TreeModel of the collection it is in.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    [TypeConverter(typeof(C1TreeNodeConverter))]
    public class C1TreeNode
    {
        private object _value;
        private readonly Dictionary<int, object> _cells = new Dictionary<int, object>();
        private readonly C1TreeNodeCollection _nodes;
        private C1TreeNodeCollection _parent;
        private CheckState _checkState;
        private bool _expanded;
        private bool _selected;
        private bool _enabled = true;
        private TreeNodeSellaRexs _styles;
        private Dictionary<int, TreeNodeSellaRexs> _cellStyles;

        public C1TreeNode()
        {
            _nodes = new C1TreeNodeCollection(null, this);
        }

        public C1TreeNode(object value)
            : this()
        {
            _value = value;
        }

        internal C1TreeNode(object value, C1TreeNodeCollection parent)
            : this(value)
        {
            Parent = parent;
        }

        public C1TreeNodeCollection Nodes
        {
            get { return _nodes; }
        }

        /// <summary>The collection the node is in; setting it hands the node's children the collection's model.</summary>
        internal C1TreeNodeCollection Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                _nodes.SetTreeModel(value == null ? null : value.TreeModel);
            }
        }

        public C1TreeNodeCollection ParentCollection
        {
            get { return _parent; }
        }

        public C1TreeNode ParentNode
        {
            get { return _parent == null ? null : _parent.Parent; }
        }

        internal TreeModel TreeModel
        {
            get { return _parent == null ? null : _parent.TreeModel; }
        }

        public int Level
        {
            get { return ParentNode == null ? 0 : ParentNode.Level + 1; }
        }

        public bool HasChildren
        {
            get { return _nodes.Count > 0; }
        }

        #region Values

        /// <summary>The node's own value: the data item of a bound node, else the value it was made with.</summary>
        public object GetValue()
        {
            return _value;
        }

        public void SetValue(object value)
        {
            _value = value;
            OnChanged();
        }

        /// <summary>
        /// The value of a column: one set for it, else the display field of a bound node's item, else (in the first
        /// column) the node's own value.
        /// </summary>
        public object GetValue(int columnIndex)
        {
            object value;
            if (_cells.TryGetValue(columnIndex, out value))
            {
                return value;
            }
            string field = DisplayField(columnIndex);
            if (!string.IsNullOrEmpty(field) && _value != null)
            {
                var pd = TypeDescriptor.GetProperties(_value).Find(field, true);
                if (pd != null)
                {
                    return pd.GetValue(_value);
                }
            }
            return columnIndex == 0 ? _value : null;
        }

        public void SetValue(object value, int columnIndex)
        {
            _cells[columnIndex] = value;
            OnChanged();
        }

        private string DisplayField(int columnIndex)
        {
            var model = TreeModel;
            if (model == null || columnIndex < 0 || columnIndex >= model.Columns.Count)
            {
                return null;
            }
            return TreeModel.GetValueByLevelOrPrev(model.Columns[columnIndex].DisplayFieldName, Level);
        }

        private void OnChanged()
        {
            TreeModel?.OnTreeChanged(new C1TreeViewChangedEventArgs { Action = C1TreeViewChangedAction.NodeChanged, Node = this });
        }

        /// <summary>Writes the node's column values and check state into its bound data item (TwoWay binding).</summary>
        internal void UpdateBinding()
        {
            var model = TreeModel;
            if (model == null || !model.IsBoundMode || model.BindingInfo.BindingMode != BindingMode.TwoWay || _value == null)
            {
                return;
            }
            var props = TypeDescriptor.GetProperties(_value);
            foreach (var cell in _cells)
            {
                string field = DisplayField(cell.Key);
                var pd = string.IsNullOrEmpty(field) ? null : props.Find(field, true);
                if (pd != null && !pd.IsReadOnly && !model.Columns[cell.Key].IsExpressionColumn)
                {
                    pd.SetValue(_value, cell.Value);
                }
            }
            var checkedPd = FieldProperty(model.GetCheckedFieldByLevel(Level));
            if (checkedPd != null && !checkedPd.IsReadOnly)
            {
                checkedPd.SetValue(_value, Checked);
            }
        }

        private PropertyDescriptor FieldProperty(string field)
        {
            if (string.IsNullOrEmpty(field) || _value == null)
            {
                return null;
            }
            return TypeDescriptor.GetProperties(_value).Find(field, true);
        }

        /// <summary>Drops the computed values of an expression column here and in the node's children.</summary>
        internal void ClearCalcData(C1TreeColumn column)
        {
            var model = TreeModel;
            if (model != null)
            {
                _cells.Remove(model.Columns.IndexOf(column));
            }
            foreach (var node in _nodes)
            {
                node.ClearCalcData(column);
            }
        }

        internal void RemoveExpressionEditor(C1TreeColumn column)
        {
            ClearCalcData(column);
        }

        #endregion

        #region Enabled, checked

        public bool Enabled
        {
            get
            {
                var model = TreeModel;
                var pd = model == null ? null : FieldProperty(model.GetDisabledFieldByLevel(Level));
                if (pd != null && pd.GetValue(_value) is bool)
                {
                    return !(bool)pd.GetValue(_value);
                }
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    TreeModel?.OnNodeEnabledChanged(new C1TreeViewEventArgs(this));
                }
            }
        }

        public bool Checked
        {
            get { return CheckState != CheckState.Unchecked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        /// <summary>
        /// The check state; a bound node reads it from its checked field. A change may be cancelled by
        /// CheckStateChanging; with AutoCheckChildNodes the children follow and the parents show the mix.
        /// </summary>
        public CheckState CheckState
        {
            get
            {
                var model = TreeModel;
                var pd = model == null ? null : FieldProperty(model.GetCheckedFieldByLevel(Level));
                if (pd != null && pd.GetValue(_value) is bool)
                {
                    return (bool)pd.GetValue(_value) ? CheckState.Checked : CheckState.Unchecked;
                }
                return _checkState;
            }
            set
            {
                if (CheckState == value)
                {
                    return;
                }
                var model = TreeModel;
                if (model != null)
                {
                    var e = new C1TreeViewCancelEventArgs(this);
                    model.OnCheckStateChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                }
                _checkState = value;
                if (model != null)
                {
                    var pd = FieldProperty(model.GetCheckedFieldByLevel(Level));
                    if (pd != null && !pd.IsReadOnly)
                    {
                        pd.SetValue(_value, value != CheckState.Unchecked);
                    }
                    model.OnCheckStateChanged(new C1TreeViewEventArgs(this));
                    if (model.AutoCheckChildNodes && value != CheckState.Indeterminate)
                    {
                        SetHierarchicalCheckState(value);
                        ParentNode?.UpdateCheckStateFromChildren();
                    }
                    model.OnTreeChanged(new C1TreeViewChangedEventArgs { Action = C1TreeViewChangedAction.UpdateCheckBoxes, Node = this });
                }
            }
        }

        public void Check(bool recursive)
        {
            CheckState = CheckState.Checked;
            if (recursive)
            {
                SetHierarchicalCheckState(CheckState.Checked);
            }
        }

        public void Uncheck(bool recursive)
        {
            CheckState = CheckState.Unchecked;
            if (recursive)
            {
                SetHierarchicalCheckState(CheckState.Unchecked);
            }
        }

        /// <summary>Gives every descendant the state.</summary>
        internal void SetHierarchicalCheckState(CheckState state)
        {
            foreach (var node in _nodes)
            {
                node.CheckState = state;
                node.SetHierarchicalCheckState(state);
            }
        }

        private void UpdateCheckStateFromChildren()
        {
            int count = 0;
            int checkedCount = 0;
            bool mixed = false;
            foreach (var node in _nodes)
            {
                count++;
                var state = node.CheckState;
                if (state == CheckState.Checked) checkedCount++;
                if (state == CheckState.Indeterminate) mixed = true;
            }
            var newState = mixed || (checkedCount > 0 && checkedCount < count) ? CheckState.Indeterminate
                : checkedCount == count ? CheckState.Checked : CheckState.Unchecked;
            if (newState != _checkState)
            {
                _checkState = newState;
                TreeModel?.OnCheckStateChanged(new C1TreeViewEventArgs(this));
            }
            ParentNode?.UpdateCheckStateFromChildren();
        }

        #endregion

        #region Expand, select

        /// <summary>Setting it expands or collapses this node alone (as Expand(false) and Collapse(false)).</summary>
        public bool Expanded
        {
            get { return _expanded; }
            set
            {
                if (value)
                {
                    Expand(false);
                }
                else
                {
                    Collapse(false);
                }
            }
        }

        public void Expand(bool recursive)
        {
            if (!_expanded && HasChildren)
            {
                var model = TreeModel;
                var e = new C1TreeViewCancelEventArgs(this);
                model?.OnExpanding(e);
                if (e.Cancel)
                {
                    return;
                }
                _expanded = true;
                model?.Evaluate(this);
                model?.OnExpanded(new C1TreeViewEventArgs(this));
                model?.OnTreeChanged(new C1TreeViewChangedEventArgs { Action = C1TreeViewChangedAction.ExpandedNode, Node = this });
            }
            if (recursive)
            {
                foreach (var node in _nodes)
                {
                    node.Expand(true);
                }
            }
        }

        public void Collapse(bool recursive)
        {
            if (recursive)
            {
                foreach (var node in _nodes)
                {
                    node.Collapse(true);
                }
            }
            if (_expanded)
            {
                var model = TreeModel;
                var e = new C1TreeViewCancelEventArgs(this);
                model?.OnCollapsing(e);
                if (e.Cancel)
                {
                    return;
                }
                _expanded = false;
                model?.OnCollapsed(new C1TreeViewEventArgs(this));
                model?.OnTreeChanged(new C1TreeViewChangedEventArgs { Action = C1TreeViewChangedAction.ExpandedNode, Node = this });
            }
        }

        /// <summary>
        /// Selecting asks the model's selection mode first (which may clear the other nodes), then lets
        /// SelectionChanging cancel; the model keeps its list of selected nodes from SelectionChanged.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                if (_selected == value)
                {
                    return;
                }
                var model = TreeModel;
                if (model != null)
                {
                    if (value && !model.CheckSelectedMode(this))
                    {
                        return;
                    }
                    var e = new C1TreeViewCancelEventArgs(this);
                    model.OnSelectionChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                }
                _selected = value;
                model?.RaiseSelectionChanged(new C1TreeViewEventArgs(this));
                model?.OnTreeChanged(new C1TreeViewChangedEventArgs { Action = C1TreeViewChangedAction.Invalidate, Node = this });
            }
        }

        #endregion

        #region Styles

        internal bool HasInternalStyles
        {
            get { return _styles != null; }
        }

        internal TreeNodeSellaRexs GetNodeStyles()
        {
            return _styles;
        }

        internal void SetStyles(TreeNodeSellaRexs styles)
        {
            _styles = styles;
        }

        internal void ResetStyles()
        {
            _styles = null;
        }

        internal bool HasInternalSellaRexs(int columnIndex)
        {
            return _cellStyles != null && _cellStyles.ContainsKey(columnIndex);
        }

        internal TreeNodeSellaRexs GetNodeSellaRexs(int columnIndex)
        {
            TreeNodeSellaRexs styles = null;
            _cellStyles?.TryGetValue(columnIndex, out styles);
            return styles;
        }

        internal void SetSellaRexs(TreeNodeSellaRexs styles, int columnIndex)
        {
            if (_cellStyles == null)
            {
                _cellStyles = new Dictionary<int, TreeNodeSellaRexs>();
            }
            _cellStyles[columnIndex] = styles;
        }

        internal void ResetSellaRexs(int columnIndex)
        {
            _cellStyles?.Remove(columnIndex);
        }

        #endregion

        public override string ToString()
        {
            return Convert.ToString(GetValue(0));
        }
    }
}
