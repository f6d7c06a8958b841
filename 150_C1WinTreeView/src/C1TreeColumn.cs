// Written from the callers (TreeModel, C1TreeColumnCollection, ExpressionInfo, GlyphElement, the designer): a
// column of the tree, which stands in no part. It names the data field it shows (one a level, split by '\'),
// its header, width and visibility, its cell styles and its expressions.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    [ToolboxItem(false)]
    [DesignTimeVisible(false)]
    public class C1TreeColumn : Component
    {
        private readonly bool _isDefault;
        private string _headerText = string.Empty;
        private string _displayFieldName = string.Empty;
        private bool _visible = true;
        private int _width = 100;
        private bool _autoWidth = true;
        private readonly TreeNodeSellaRexs _styles;
        private TreeStyleProvider _styleProvider;
        private ExpressionInfo _expressionInfo;
        private CustomContentPresenter _customContentPresenter;

        public C1TreeColumn()
            : this(false)
        {
        }

        /// <summary>A default column is the placeholder a new tree starts with; TreeModel.EndInit removes it.</summary>
        internal C1TreeColumn(bool isDefault)
        {
            _isDefault = isDefault;
            _styles = new TreeNodeSellaRexs();
            _styles.BindStyles();
            _styles.PropertyChanged += (s, e) => Changed(C1TreeViewChangedAction.Invalidate);
            _expressionInfo = new ExpressionInfo(this);
        }

        internal bool IsDefault
        {
            get { return _isDefault; }
        }

        internal C1TreeColumnCollection Parent { get; set; }

        public string Name { get; set; }

        public string HeaderText
        {
            get { return _headerText; }
            set { _headerText = value; Changed(C1TreeViewChangedAction.UpdateColumnHeader); }
        }

        /// <summary>The data field shown, one a level separated by '\'; deeper levels use the last.</summary>
        public string DisplayFieldName
        {
            get { return _displayFieldName; }
            set { _displayFieldName = value ?? string.Empty; Changed(C1TreeViewChangedAction.Reset); }
        }

        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Changed(C1TreeViewChangedAction.Reset); }
        }

        [DefaultValue(100)]
        public int Width
        {
            get { return _width; }
            set { _width = value; Changed(C1TreeViewChangedAction.Reset); }
        }

        [DefaultValue(true)]
        public bool AutoWidth
        {
            get { return _autoWidth; }
            set { _autoWidth = value; Changed(C1TreeViewChangedAction.Reset); }
        }

        /// <summary>The element each cell of the column copies to show its value, if any (else the value's text).</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CustomContentPresenter CustomContentPresenter
        {
            get { return _customContentPresenter; }
            set { _customContentPresenter = value; Changed(C1TreeViewChangedAction.Reset); }
        }

        /// <summary>The control that edits the column's cells, if any.</summary>
        [DefaultValue(null)]
        public Control Editor { get; set; }

        public TreeNodeSellaRexs Styles
        {
            get { return _styles; }
        }

        public ExpressionInfo ExpressionInfo
        {
            get { return _expressionInfo; }
        }

        /// <summary>A column whose values its expressions compute.</summary>
        internal bool IsExpressionColumn
        {
            get { return _expressionInfo.Expressions != null && _expressionInfo.Expressions.Length > 0; }
        }

        internal IC1TreeEditor GetDefaultEditor()
        {
            return Editor as IC1TreeEditor;
        }

        internal void SetParentStyleProvider(TreeStyleProvider provider)
        {
            _styleProvider = provider;
            ResetStyles();
        }

        internal void ResetStyles()
        {
            if (_styleProvider != null)
            {
                _styles.SetDefaultStyles(_styleProvider.GetDefaultTreeViewStyles(), true);
            }
            _styles.ResetStyles();
        }

        public event EventHandler ExpressionChanged;

        internal void OnExpressionChanged(EventArgs e)
        {
            ExpressionChanged?.Invoke(this, e);
        }

        public event EventHandler AllowExpressionEditingChanged;

        internal void OnAllowExpressionEditingChanged(EventArgs e)
        {
            AllowExpressionEditingChanged?.Invoke(this, e);
        }

        private void Changed(C1TreeViewChangedAction action)
        {
            Parent?.TreeModel?.OnTreeChanged(new C1TreeViewChangedEventArgs { Action = action, Column = this });
        }

        public override string ToString()
        {
            return Name ?? base.ToString();
        }
    }
}
