/*
 * Holds the state behind a tree view control: root nodes, columns, selection, styles, image lists,
 * data binding and per-column binding expressions. Nodes, columns and the data connector report
 * structural changes back through OnTreeChanged, which forwards them to the data connector when
 * two-way binding is on, rebuilds the selected-node list and raises TreeChanged. BeginUpdate and
 * EndUpdate bracket bulk work such as rebinding, so nothing is reported until a single Reset at
 * the end. Style, binding and header check box objects report changes through PropertyChanged
 * handlers that reload images, restyle columns or rebind. Expression editors are loaded from a
 * separate assembly and driven only through reflection, with one editor collection per node level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.C1Themes.Shared;
using C1.Reflection;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Owns the ImageList objects it creates and the event subscriptions it makes in the
    /// constructor, and releases them in Dispose.
    /// </summary>
    internal class TreeModel : IDisposable
    {
        /// <summary>
        /// Changing this through the SelectionMode setter first clears the current selection.
        /// </summary>
        private C1TreeViewSelectionMode _selectionMode;
        private C1TreeNodeCollection _nodes;
        private C1TreeColumnCollection _columns;
        /// <summary>
        /// Mirror of the nodes whose Selected flag is set, kept in step by OnSelectionChanged and
        /// rebuilt after structural changes; it holds no duplicates.
        /// </summary>
        private List<C1TreeNode> _selectedNodes;
        /// <summary>
        /// While true, OnTreeChanged returns at once, so neither TreeChanged nor the two-way data
        /// sync runs; set by BeginUpdate and cleared by EndUpdate.
        /// </summary>
        private bool _stopTreeChange;
        private TreeDataConnetorProvider _dataProvider;
        private TreeViewStyles _styles;
        private TreeStyleProvider _styleProvider;
        private ImageList _imageList;
        private ImageList _checkImageList;
        private ImageList _buttonImageList;
        private bool _checkBoxes;
        private ImageWorkerService _imageWorkerService;
        private bool _rightToLeft;
        /// <summary>
        /// Any non-null value here makes UseTheme true.
        /// </summary>
        private object _theme;
        /// <summary>
        /// True only while ResetThemedStyles runs, so that UpdateStyles resets column styles
        /// instead of merging the tree styles into them.
        /// </summary>
        private bool _applyTheme;
        private AutoSearchService _autoSearchService;
        private AllSearchService _allSearchService;
        /// <summary>
        /// Created lazily and reused across calls, so its last ExpressionInfo and location stay set
        /// until the next open; disposed in Dispose.
        /// </summary>
        private UI.ExpressionsForm _expressionsDialog;
        private bool _canSelectHeader;

        /// <summary>
        /// The order of setup matters: BindingInfo must exist before the data provider that takes
        /// it, and the style provider must exist before the Styles setter, which asks it for
        /// defaults. The check box and expand button image lists get fixed image sizes of 13 by 13
        /// and 9 by 9 pixels. They get handlers so a handle rebuild triggers a repaint, and so a
        /// Dispose from outside clears the field. A placeholder column is added last so a new tree
        /// always shows one column; EndInit removes the first column flagged IsDefault.
        /// </summary>
        public TreeModel()
        {
            // Ctrl is the default, so in List selection mode Control adds to the selection unless
            // this is changed to Shift.
            SelectionModifier = SelectionModifier.Ctrl;
            _canSelectHeader = false;
            HeaderCheckBox = new CheckBoxInfo();
            HeaderCheckBox.PropertyChanged += HeaderCheckBox_PropertyChanged;
            BindingInfo = new BindingInfo();
            BindingInfo.PropertyChanged += BindingInfo_PropertyChanged;            
            _imageWorkerService = new ImageWorkerService();
            _autoSearchService = new AutoSearchService(this);
            _allSearchService = new AllSearchService(this);
            AllowUserToResizeColumns = true;
            IsFocusSynchronizedWithSelection = true;
            _stopTreeChange = false;
            _selectionMode = C1TreeViewSelectionMode.Single;
            _nodes = new C1TreeNodeCollection(this, null);
            _columns = new C1TreeColumnCollection(this);
            _selectedNodes = new List<C1TreeNode>();

            _dataProvider = new TreeDataConnetorProvider(BindingInfo);
            _dataProvider.ConnectorChanged += DataProvider_ConnectorChanged;

            _styleProvider = new TreeStyleProvider();
            _checkImageList = new ImageList();
            _checkImageList.ImageSize = new Size(13, 13);
            _checkImageList.RecreateHandle += ImageList_RecreateHandle;
            _checkImageList.Disposed += CheckImageList_Disposed;
            _buttonImageList = new ImageList();
            _buttonImageList.ImageSize = new Size(9, 9);
            _buttonImageList.RecreateHandle += ImageList_RecreateHandle;
            _buttonImageList.Disposed += ButtonImageList_Disposed;
            Styles = new TreeViewStyles();
            ResetStyles();
            _imageWorkerService.LoadCheckBoxImages(Styles.CheckBoxStyle);
            _imageWorkerService.LoadExpandButtonImages(Styles.ExpandButtonStyle, _rightToLeft);
            _columns.Add(new C1TreeColumn(true) { Name = "Column1", HeaderText = "Column1" });
        }

        public SelectionModifier SelectionModifier { get; set; }

        public bool AllowUserToResizeColumns { get; set; }

        public bool IsFocusSynchronizedWithSelection { get; set; }

        /// <summary>
        /// Detaches every handler attached in the constructor or the Styles setter before disposing
        /// the lists, so the Disposed handlers of the owned lists do not run during their own
        /// disposal. Setting ImageList to null goes through its setter, which unhooks that list and
        /// raises an UpdateImages change; the external list itself is not disposed. Clearing
        /// DataSource last happens after BindingInfo_PropertyChanged is detached, so this model
        /// does not rebind in response.
        /// </summary>
        public void Dispose()
        {
            _expressionsDialog?.Dispose();

            if (BindingInfo != null)
            {
                BindingInfo.PropertyChanged -= BindingInfo_PropertyChanged;
            }

            if (HeaderCheckBox != null)
            {
                HeaderCheckBox.PropertyChanged -= HeaderCheckBox_PropertyChanged;
            }

            if (_styles != null)
            {
                _styles.UnbindStyles();
                _styles.PropertyChanged -= Styles_PropertyChanged;
            }

            if (_dataProvider != null)
            {
                _dataProvider.ConnectorChanged -= DataProvider_ConnectorChanged;

                _dataProvider.Dispose();
            }

            if (ImageList != null)
            {
                ImageList = null;
            }
            
            if (CheckImageList != null)
            {
                _checkImageList.RecreateHandle -= ImageList_RecreateHandle;
                _checkImageList.Disposed -= CheckImageList_Disposed;
                _checkImageList.Dispose();
            }
            
            if (ButtonImageList != null)
            {
                _buttonImageList.RecreateHandle -= ImageList_RecreateHandle;
                _buttonImageList.Disposed -= ButtonImageList_Disposed;
                _buttonImageList.Dispose();
            }

            BindingInfo.DataSource = null;
        }

        /// <summary>
        /// CanSelectHeaderChanged is raised only when the value really changes; assigning the
        /// current value does nothing.
        /// </summary>
        public bool CanSelectHeader
        {
            get
            {
                return _canSelectHeader;
            }
            set
            {
                if (value != _canSelectHeader)
                {
                    _canSelectHeader = value;
                    OnCanSelectHeaderChanged(EventArgs.Empty);
                }
            }
        }

        public CheckBoxInfo HeaderCheckBox { get; set; }

        public BindingInfo BindingInfo { get; set; }

        public bool AutoCheckChildNodes { get; set; }

        public bool UseTheme
        {
            get { return _theme != null; }
        }

        public bool EnableDragDrop { get; set; }

        public C1TreeViewEditMode EditMode { get; set; }

        public bool AllowEditing { get; set; }

        /// <summary>
        /// Toggling raises an UpdateCheckBoxes change so views redraw; setting the same value
        /// raises nothing.
        /// </summary>
        public bool CheckBoxes
        {
            get
            {
                return _checkBoxes;
            }
            set
            {
                if (_checkBoxes != value)
                {
                    _checkBoxes = value;
                    OnTreeChanged(new C1TreeViewChangedEventArgs
                    {
                        Action = C1TreeViewChangedAction.UpdateCheckBoxes
                    });
                }
            }
        }

        /// <summary>
        /// The setter moves the RecreateHandle and Disposed handlers from the old list to the new
        /// one, so only the current list can trigger a refresh. Assigning the same reference
        /// returns early; any real change, including to null, raises UpdateImages.
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                return _imageList;
            }
            set
            {
                if (ReferenceEquals(_imageList, value))
                {
                    return;
                }

                if (_imageList != null)
                {
                    _imageList.RecreateHandle -= ImageList_RecreateHandle;
                    _imageList.Disposed -= ImageList_Disposed;
                }

                _imageList = value;
                if (_imageList != null)
                {
                    _imageList.RecreateHandle += ImageList_RecreateHandle;
                    _imageList.Disposed += ImageList_Disposed;
                }

                OnTreeChanged(new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.UpdateImages
                });
            }
        }

        /// <summary>
        /// Read-only and created by the constructor; returns null once the list has been disposed,
        /// because CheckImageList_Disposed clears the field.
        /// </summary>
        public ImageList CheckImageList
        {
            get { return _checkImageList; }
        }

        public ImageList ButtonImageList
        {
            get { return _buttonImageList; }
        }

        public TreeStyleProvider TreeStyleProvider
        {
            get { return _styleProvider; }
        }

        public C1TreeNodeCollection Nodes
        {
            get { return _nodes; }
        }

        public C1TreeColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// Clearing before the switch means nodes chosen under the old rules are deselected, with
        /// one MultipleSelectionChanged, before the new mode applies.
        /// </summary>
        public C1TreeViewSelectionMode SelectionMode
        {
            get
            {
                return _selectionMode;
            }
            set
            {
                if (_selectionMode != value)
                {
                    ClearSelectedNodes();
                    _selectionMode = value;
                }
            }
        }

        /// <summary>
        /// Returns a new array on each call, so callers may change the selection while looping over
        /// the result.
        /// </summary>
        public C1TreeNode[] SelectedNodes
        {
            get { return _selectedNodes.ToArray(); }
        }

        /// <summary>
        /// A null assignment is ignored, so Styles never goes back to null after construction. The
        /// old object is unbound and detached before the new one is bound, given the provider's
        /// defaults and watched for property changes.
        /// </summary>
        public TreeViewStyles Styles
        {
            get
            {
                return _styles;
            }
            internal set
            {
                if (value != null)
                {
                    if (_styles != null)
                    {
                        _styles.PropertyChanged -= Styles_PropertyChanged;
                        _styles.UnbindStyles();
                    }

                    _styles = value;
                    _styles.BindStyles();
                    var defaultStyles = _styleProvider.GetDefaultTreeViewStyles();
                    _styles.SetDefaultStyles(defaultStyles, false);
                    _styles.PropertyChanged += Styles_PropertyChanged;
                }
            }
        }

        public bool ShouldSerializeStyles()
        {
            return _styles.ShouldSerialize();
        }

        /// <summary>
        /// Does nothing when the current Styles already equal the provider defaults; otherwise the
        /// defaults are refreshed before ResetStyles clears the local values.
        /// </summary>
        public void ResetStyles()
        {
            var defaultStyles = _styleProvider.GetDefaultTreeViewStyles();
            if (!defaultStyles.Equals(Styles))
            {
                Styles.SetDefaultStyles(defaultStyles, false);
                Styles.ResetStyles();
            }
        }

        public event EventHandler MultipleSelectionChanged;

        public void OnMultipleSelectionChanged(EventArgs e)
        {
            MultipleSelectionChanged?.Invoke(this, e);
        }

        public event EventHandler CanSelectHeaderChanged;

        public void OnCanSelectHeaderChanged(EventArgs e)
        {
            CanSelectHeaderChanged?.Invoke(this, e);
        }

        public event C1TreeViewEventHandler NodeEnabledChanged;

        public void OnNodeEnabledChanged(C1TreeViewEventArgs e)
        {
            NodeEnabledChanged?.Invoke(this, e);
        }

        public event C1TreeViewNodeCellCancelEventHandler CellBeginEdit;

        public void OnCellBeginEdit(C1TreeViewNodeCellCancelEventArgs e)
        {
            CellBeginEdit?.Invoke(this, e);
        }

        public event C1TreeViewNodeCellEventHandler CellEndEdit;

        public void OnCellEndEdit(C1TreeViewNodeCellEventArgs e)
        {
            CellEndEdit?.Invoke(this, e);
        }

        public event C1TreeViewToolTipTextEventHandler ApplyNodeCellToolTipText;
        
        public void OnApplyNodeCellToolTipText(C1TreeViewToolTipTextEventArgs e)
        {
            ApplyNodeCellToolTipText?.Invoke(this, e);
        }

        public event C1TreeViewItemDragEventHandler ItemDrag;

        public void OnItemDrag(C1TreeViewItemDragEventArgs e)
        {
            ItemDrag?.Invoke(this, e);
        }

        public event C1TreeViewNodeSellaRexsEventHandler ApplyNodeSellaRexs;

        public void OnApplyNodeSellaRexs(C1TreeViewNodeSellaRexsEventArgs e)
        {
            ApplyNodeSellaRexs?.Invoke(this, e);
        }

        /// <summary>
        /// Lets a handler adjust the styles of one node cell before use. If the node already holds
        /// styles for that column, the handler edits that object in place. Otherwise it gets a
        /// fresh object that starts from the tree styles, and that object is stored on the node
        /// only if the handler left something serializable in it. Only in that case an
        /// UpdateStyleNode change is raised. In both cases the defaults point at the tree Styles,
        /// so unset values fall back to them.
        /// </summary>
        public void RaiseApplyNodeSellaRexs(C1TreeNode node, int columnIndex)
        {
            C1TreeViewNodeSellaRexsEventArgs e = new C1TreeViewNodeSellaRexsEventArgs();
            e.Node = node;
            e.ColumnIndex = columnIndex;
            bool hasStyles = node.HasInternalSellaRexs(columnIndex);
            if (hasStyles)
            {
                e.NodeSellaRexs = node.GetNodeSellaRexs(columnIndex);
            }
            else
            {
                e.NodeSellaRexs = new TreeNodeSellaRexs();
                e.NodeSellaRexs.BindStyles();
                e.NodeSellaRexs.Merge(Styles);
            }

            e.NodeSellaRexs.SetDefaultStyles(Styles, false);
            OnApplyNodeSellaRexs(e);

            if (!hasStyles && e.NodeSellaRexs.ShouldSerialize())
            {
                node.SetSellaRexs(e.NodeSellaRexs, columnIndex);
                OnTreeChanged(new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.UpdateStyleNode,
                    Node = node
                });
            }
        }

        public event C1TreeViewNodeStylesEventHandler ApplyNodeStyles;

        public void OnApplyNodeStyles(C1TreeViewNodeStylesEventArgs e)
        {
            ApplyNodeStyles?.Invoke(this, e);
        }

        /// <summary>
        /// Same flow as RaiseApplyNodeSellaRexs but for the node as a whole. Existing node styles
        /// are edited in place; a temporary object merged from the tree styles is kept with
        /// SetStyles only when the handler changed it, and that is reported as UpdateStyleNode.
        /// </summary>
        public void RaiseApplyNodeStyles(C1TreeNode node)
        {
            C1TreeViewNodeStylesEventArgs e = new C1TreeViewNodeStylesEventArgs();
            e.Node = node;
            bool hasStyles = node.HasInternalStyles;
            if (hasStyles)
            {
                e.NodeStyles = node.GetNodeStyles();
            }
            else
            {
                e.NodeStyles = new TreeNodeSellaRexs();
                e.NodeStyles.BindStyles();
                e.NodeStyles.Merge(Styles);
            }

            e.NodeStyles.SetDefaultStyles(Styles, false);
            OnApplyNodeStyles(e);

            if (!hasStyles && e.NodeStyles.ShouldSerialize())
            {
                node.SetStyles(e.NodeStyles);
                OnTreeChanged(new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.UpdateStyleNode,
                    Node = node
                });
            }
        }

        public event C1TreeViewCancelEventHandler Expanding;

        public void OnExpanding(C1TreeViewCancelEventArgs e)
        {
            Expanding?.Invoke(this, e);
        }

        public event C1TreeViewEventHandler Expanded;

        public void OnExpanded(C1TreeViewEventArgs e)
        {
            Expanded?.Invoke(this, e);
        }

        public event C1TreeViewCancelEventHandler Collapsing;

        public void OnCollapsing(C1TreeViewCancelEventArgs e)
        {
            Collapsing?.Invoke(this, e);
        }

        public event C1TreeViewEventHandler Collapsed;

        public void OnCollapsed(C1TreeViewEventArgs e)
        {
            Collapsed?.Invoke(this, e);
        }

        public event C1TreeViewCancelEventHandler CheckStateChanging;

        public void OnCheckStateChanging(C1TreeViewCancelEventArgs e)
        {
            CheckStateChanging?.Invoke(this, e);
        }

        public event C1TreeViewEventHandler CheckStateChanged;

        public void OnCheckStateChanged(C1TreeViewEventArgs e)
        {
            CheckStateChanged?.Invoke(this, e);
        }

        public event C1TreeViewCancelEventHandler SelectionChanging;

        public void OnSelectionChanging(C1TreeViewCancelEventArgs e)
        {
            SelectionChanging?.Invoke(this, e);
        }

        public event C1TreeViewEventHandler SelectionChanged;

        /// <summary>
        /// Syncs _selectedNodes with the node's current Selected flag before notifying listeners,
        /// so handlers already see the updated SelectedNodes. The Contains checks keep the list
        /// free of duplicates when the same change is reported twice.
        /// </summary>
        protected void OnSelectionChanged(C1TreeViewEventArgs e)
        {
            if (e.Node.Selected && !_selectedNodes.Contains(e.Node))
            {
                _selectedNodes.Add(e.Node);
            }

            if (!e.Node.Selected && _selectedNodes.Contains(e.Node))
            {
                _selectedNodes.Remove(e.Node);
            }

            SelectionChanged?.Invoke(this, e);
        }

        public event EventHandler DataBindingComplete;

        public void OnDataBindingComplete(EventArgs e)
        {
            DataBindingComplete?.Invoke(this, e);
        }

        public event C1TreeViewChangedEventHandler TreeChanged;

        /// <summary>
        /// Central sink for structural and visual changes. While suppressed by BeginUpdate, the
        /// event is dropped entirely, including the two-way push to the data connector. Bulk
        /// updates therefore rely on EndUpdate's Reset and on the data being rebound rather than
        /// mirrored node by node.
        /// </summary>
        public void OnTreeChanged(C1TreeViewChangedEventArgs e)
        {
            if (_stopTreeChange)
            {
                return;
            }

            switch (e.Action)
            {
                // A newly added or inserted column gets the current theme on its default editor,
                // if a theme is set.
                case C1TreeViewChangedAction.AddedColunm:
                case C1TreeViewChangedAction.InsertColumn:
                    {
                        if (UseTheme && e.Column.GetDefaultEditor() != null)
                        {
                            ((IC1ThemeControl)e.Column.GetDefaultEditor()).ThemeChanged(_theme);
                        }
                    }
                    break;
                // In two-way bound mode, node edits in the tree are written back through the data
                // connector before listeners hear of them.
                case C1TreeViewChangedAction.AddedNode:
                    {
                        if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
                        {
                            _dataProvider.DataConnector.AddNode(e.Node);
                        }

                        // After add, insert, remove, clear and reset, the selection mirror is
                        // rebuilt from the Selected flags by a full tree walk rather than patched,
                        // because removed subtrees may have taken selected nodes with them.
                        _selectedNodes.Clear();
                        ResetSelectedNodes();
                    }

                    break;
                case C1TreeViewChangedAction.InsertedNode:
                    {
                        if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
                        {
                            _dataProvider.DataConnector.InsertNode(e.Node, e.NewIndex);
                        }

                        _selectedNodes.Clear();
                        ResetSelectedNodes();
                    }

                    break;
                case C1TreeViewChangedAction.RemovedNode:
                    {
                        if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
                        {
                            _dataProvider.DataConnector.RemoveNode(e.Node, e.ParentNode);
                        }

                        _selectedNodes.Clear();
                        ResetSelectedNodes();
                    }

                    break;
                // A move changes no node's Selected flag, so the selection mirror is not rebuilt
                // here.
                case C1TreeViewChangedAction.MovedNode:
                    {
                        if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
                        {
                            _dataProvider.DataConnector.MoveNode(e.Node, e.OldIndex, e.NewIndex);
                        }
                    }

                    break;
                case C1TreeViewChangedAction.ClearedNode:
                    {
                        if (IsBoundMode && BindingInfo.BindingMode == BindingMode.TwoWay)
                        {
                            _dataProvider.DataConnector.ClearNodes(e.ParentNode, e.NodeChilds);
                        }

                        _selectedNodes.Clear();
                        ResetSelectedNodes();
                    }

                    break;
                case C1TreeViewChangedAction.Reset:
                    {
                        _selectedNodes.Clear();
                        ResetSelectedNodes();
                    }

                    break;
                // Refreshes the node's bound data from its current values.
                case C1TreeViewChangedAction.NodeChanged:
                    {
                        e.Node.UpdateBinding();
                    }

                    break;
            }

            TreeChanged?.Invoke(this, e);
        }

        public event EventHandler StylesChanged;

        public void OnStylesChanged(EventArgs e)
        {
            StylesChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Nesting depth of BeginMultiSelection calls; while above zero, RaiseSelectionChanged does
        /// not raise MultipleSelectionChanged.
        /// </summary>
        private int _stopMultipleSelectionChanged;
        /// <summary>
        /// Remembers that some node changed during a batch, so EndMultiSelection raises
        /// MultipleSelectionChanged once and only if needed.
        /// </summary>
        private bool _selectionWasChanged;

        public void BeginMultiSelection()
        {
            _stopMultipleSelectionChanged++;
        }

        /// <summary>
        /// Calls must pair with BeginMultiSelection. Example: Begin, Begin, two nodes change, End,
        /// End: the counter goes 2, 1, 0 and only the last End raises MultipleSelectionChanged,
        /// once. If nothing changed, no event is raised; the counter is reset to zero only when the
        /// event fires.
        /// </summary>
        public void EndMultiSelection()
        {
            _stopMultipleSelectionChanged--;
            if (_stopMultipleSelectionChanged <= 0 && _selectionWasChanged)
            {
                _stopMultipleSelectionChanged = 0;
                _selectionWasChanged = false;
                OnMultipleSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises SelectionChanged for every node change, but MultipleSelectionChanged only when no
        /// batch is open; inside a batch the flag defers it to EndMultiSelection.
        /// </summary>
        public void RaiseSelectionChanged(C1TreeViewEventArgs args)
        {
            _selectionWasChanged = true;
            OnSelectionChanged(args);
            if (_stopMultipleSelectionChanged == 0)
            {
                OnMultipleSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Deselects every selected node except excludeNode, batched so listeners get at most one
        /// MultipleSelectionChanged. It loops over the SelectedNodes snapshot because deselecting
        /// updates _selectedNodes. When excludeNode is given it ends up selected even if it was not
        /// selected before.
        /// </summary>
        public void ClearSelectedNodes(C1TreeNode excludeNode = null)
        {
            BeginMultiSelection();

            foreach (var node in SelectedNodes)
            {
                if (excludeNode == null || !excludeNode.Equals(node))
                {
                    node.Selected = false;
                }
            }

            if (excludeNode != null) 
            {
                excludeNode.Selected = true;
            }

            EndMultiSelection();
        }

        /// <summary>
        /// True whenever the data provider currently has a connector, that is after a data source
        /// was bound successfully.
        /// </summary>
        public bool IsBoundMode
        {
            get
            {
                return _dataProvider?.DataConnector != null;
            }
        }

        public void SetDefaultStyles(TreeViewStyles styles)
        {
            _styleProvider.SetDefaultStyles(styles);
        }

        /// <summary>
        /// DFS and the comparison type are stored on the shared search service and stay in effect
        /// for later searches through it.
        /// </summary>
        public bool Search(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal, bool dfs = true)
        {
            _autoSearchService.DFS = dfs;
            _autoSearchService.ComparisonType = comparisonType;
            return _autoSearchService.Search(value, columnIndex);
        }

        public bool SearchAll(string value, int columnIndex = 0, ComparisonType comparisonType = ComparisonType.Equal)
        {
            _allSearchService.ComparisonType = comparisonType;
            return _allSearchService.Search(value, columnIndex);
        }

        /// <summary>
        /// Acts on each root node only; what the true argument does to descendants is decided
        /// inside C1TreeNode.
        /// </summary>
        public void CheckAll()
        {
            foreach (C1TreeNode node in Nodes)
            {
                node.Check(true);
            }
        }

        public void UncheckAll()
        {
            foreach (C1TreeNode node in Nodes)
            {
                node.Uncheck(true);
            }
        }

        public void ExpandAll()
        {
            foreach (C1TreeNode rootNode in Nodes)
            {
                rootNode.Expand(true);
            }
        }

        public void CollapseAll()
        {
            foreach (C1TreeNode rootNode in Nodes)
            {
                rootNode.Collapse(true);
            }
        }

        /// <summary>
        /// Asks the image service to flip its images on each call without comparing against the
        /// previous value; _rightToLeft is then used the next time expand button images are loaded.
        /// </summary>
        public void OnRightToLeftChanged(bool rightToLeft)
        {
            _rightToLeft = rightToLeft;
            _imageWorkerService.Rotate180FlipY();
        }

        public void ResetNodeStyles(C1TreeNode node)
        {
            node.ResetStyles();
        }

        public void ResetNodeSellaRexs(C1TreeNode node, int columnIndex)
        {
            node.ResetSellaRexs(columnIndex);
        }

        /// <summary>
        /// Not a counter: one EndUpdate ends suppression no matter how many BeginUpdate calls came
        /// before.
        /// </summary>
        public void BeginUpdate()
        {
            _stopTreeChange = true;
        }

        /// <summary>
        /// Raises a Reset so views redraw once and the selection mirror is rebuilt from the node
        /// flags.
        /// </summary>
        public void EndUpdate()
        {
            _stopTreeChange = false;
            OnTreeChanged(new C1TreeViewChangedEventArgs { Action = C1TreeViewChangedAction.Reset });
        }

        /// <summary>
        /// The _applyTheme flag is on only during SetDefaultStyles, so a style change raised
        /// synchronously from it resets column styles in UpdateStyles instead of merging tree
        /// styles over the themed ones.
        /// </summary>
        internal void ResetThemedStyles()
        {
            _applyTheme = true;
            var defaultStyles = _styleProvider.GetDefaultTreeViewStyles();
            if (!defaultStyles.Equals(Styles))
            {
                Styles.SetDefaultStyles(defaultStyles, useTheme: true);
            }
            _applyTheme = false;
        }

        internal void ApplyThemeToEditor(IC1TreeEditor defaultEditor)
        {
            if (defaultEditor != null)
            {
                ((IC1ThemeControl)defaultEditor).ThemeChanged(_theme);
            }
        }

        internal bool IsDesignMode { get; set; }

        internal void BeginInit(bool designMode)
        {
            IsDesignMode = designMode;
        }

        /// <summary>
        /// Runs after designer initialization: drops the placeholder column if one is still flagged
        /// IsDefault, so a designer-defined column set does not keep the constructor's column. At
        /// run time, column editor controls start hidden.
        /// </summary>
        internal void EndInit()
        {
            if (Columns.Where(x => x.IsDefault).Count() > 0)
            {
                Columns.Remove(Columns.Where(x => x.IsDefault).First());
            }

            if (!IsDesignMode)
            {
                foreach (var control in Columns.Where(x => x.Editor != null).Select(x => x.Editor))
                {
                    control.Visible = false;
                }
            }
        }

        /// <summary>
        /// Picks the image for a check box state in order: an image keyed by the exact state name,
        /// then a Normal image for the state group, then an image by group index when no list entry
        /// has a key, and finally the service's built-in image. The VisualStyles CheckBoxState
        /// values run 1 to 12 in groups of four (unchecked, checked, mixed), so (state - 1) / 4
        /// gives the group: CheckedHot = 6 gives 1, MixedDisabled = 12 gives 2.
        /// </summary>
        internal Image GetCurrentImageCheckBox(CheckBoxState state)
        {
            if (CheckImageList != null)
            {
                if (CheckImageList.Images.ContainsKey(state.ToString()))
                {
                    return CheckImageList.Images[state.ToString()];
                }

                int staticState = (((int)state) - 1) / 4;
                if (CheckImageList.Images.Keys.Contains("UncheckedNormal") && staticState == 0)
                {
                    return CheckImageList.Images["UncheckedNormal"];
                }

                if (CheckImageList.Images.Keys.Contains("CheckedNormal") && staticState == 1)
                {
                    return CheckImageList.Images["CheckedNormal"];
                }

                if (CheckImageList.Images.Keys.Contains("MixedNormal") && staticState == 2)
                {
                    return CheckImageList.Images["MixedNormal"];
                }

                // The index fallback is used only when no image in the list has a key, so a partly
                // keyed list never falls back to positional images.
                int count = CheckImageList.Images.Keys.Cast<string>().ToList().Where(x => !string.IsNullOrEmpty(x)).Count();
                if (staticState < CheckImageList.Images.Count && count == 0)
                {
                    return CheckImageList.Images[staticState];
                }
            }

            return _imageWorkerService.GetCheckBoxStateImage(state);
        }

        /// <summary>
        /// Same lookup as GetCurrentImageCheckBox, with expand button names: the unchecked group
        /// stands for collapsed and the checked group for expanded. For example UncheckedHot
        /// becomes the key CollapsedHot and CheckedPressed becomes ExpandedPressed. There is no
        /// keyed Normal fallback for the mixed group, so such states use an index image or the
        /// service image.
        /// </summary>
        internal Image GetCurrentImageExpandButton(CheckBoxState state)
        {
            if (ButtonImageList != null)
            {
                string key = state.ToString().Replace("Unchecked", "Collapsed").Replace("Checked", "Expanded");
                if (ButtonImageList.Images.ContainsKey(key))
                {
                    return ButtonImageList.Images[key];
                }

                int staticState = (((int)state) - 1) / 4;
                if (ButtonImageList.Images.Keys.Contains("CollapsedNormal") && staticState == 0)
                {
                    return ButtonImageList.Images["CollapsedNormal"];
                }

                if (ButtonImageList.Images.Keys.Contains("ExpandedNormal") && staticState == 1)
                {
                    return ButtonImageList.Images["ExpandedNormal"];
                }

                int count = ButtonImageList.Images.Keys.Cast<string>().ToList().Where(x => !string.IsNullOrEmpty(x)).Count();
                if (staticState < ButtonImageList.Images.Count && count == 0)
                {
                    return ButtonImageList.Images[staticState];
                }
            }

            return _imageWorkerService.GetExpandButtonStateImage(state);
        }

        /// <summary>
        /// Prepares the selection for node being selected under the current mode and returns
        /// whether selection may go on. Multi keeps everything and Single clears all. MultiSibling
        /// clears only when node has a different parent than the first selected node, so a
        /// selection never spans parents. An unknown mode returns false.
        /// </summary>
        internal bool CheckSelectedMode(C1TreeNode node)
        {
            switch (SelectionMode)
            {
                case C1TreeViewSelectionMode.Multi:
                    return true;
                case C1TreeViewSelectionMode.Single:
                    ClearSelectedNodes();
                    break;
                case C1TreeViewSelectionMode.List:
                    // a list: a pick replaces the selection unless the modifier key adds to it
                    if ((Control.ModifierKeys & (SelectionModifier == SelectionModifier.Shift ? Keys.Shift : Keys.Control)) == 0)
                    {
                        ClearSelectedNodes();
                    }
                    break;
                case C1TreeViewSelectionMode.MultiSibling:
                    if (_selectedNodes.Count > 0 && !Equals(node.Parent, _selectedNodes[0].Parent))
                    {
                        ClearSelectedNodes();
                    }

                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Level-based field names are backslash separated, one per level; the checked and disabled
        /// fields reuse the last entry for deeper levels, while key field and data member return
        /// empty past their last entry.
        /// </summary>
        internal string GetCheckedFieldByLevel(int level)
        {
            return GetValueByLevelOrPrev(BindingInfo.CheckedFieldName, level);
        }
        
        internal string GetDisabledFieldByLevel(int level)
        {
            return GetValueByLevelOrPrev(BindingInfo.DisabledFieldName, level);
        }

        internal string GetKeyFieldByLevel(int level)
        {
            return GetValueByLevel(BindingInfo.KeyField, level);
        }

        internal string GetDataMemberByLevel(int level)
        {
            return GetValueByLevel(BindingInfo.DataMember, level);
        }

        internal C1TreeNode GetNodeByValue(object value)
        {
            return GetNodeByValue(value, Nodes);
        }

        /// <summary>
        /// Stores the theme for later columns and editors, applies it to each column's existing
        /// default editor, and passes the proxy to the style provider for default styles.
        /// </summary>
        internal void SetTheme(C1ThemeProxy themeProxy, object theme)
        {
            _theme = theme;

            foreach (var column in Columns)
            {
                IC1TreeEditor defaultEditor = column.GetDefaultEditor();
                if (defaultEditor != null)
                {
                    ((IC1ThemeControl)defaultEditor).ThemeChanged(_theme);
                }
            }

            _styleProvider.SetThemeProxy(themeProxy);
        }

        /// <summary>
        /// Sets the connector's EventsLook flag while data is updated in bulk; EndUpdateData clears
        /// it. Both do nothing when unbound.
        /// </summary>
        internal void BeginUpdateData()
        {
            if (_dataProvider.DataConnector != null)
            {
                _dataProvider.DataConnector.EventsLook = true;
            }
        }

        internal void EndUpdateData()
        {
            if (_dataProvider.DataConnector != null)
            {
                _dataProvider.DataConnector.EventsLook = false;
            }
        }

        /// <summary>
        /// Rebinds inside BeginUpdate and EndUpdate, so clearing and reloading nodes raises one
        /// Reset instead of per-node changes. A self-referencing connector with AutoGenerateColumns
        /// first clears the columns so it can create its own. If no connector results, nodes are
        /// kept and DataBindingComplete is not raised.
        /// </summary>
        internal void SetDataSource(object dataSource)
        {
            BeginUpdate();
            _dataProvider.SetDataConnetor(dataSource, BindingInfo.KeyField, BindingInfo.ParentKeyField);
            if (_dataProvider.DataConnector != null)
            {
                if (_dataProvider.DataConnector is BaseSelfReferencingDataConnector && BindingInfo.AutoGenerateColumns)
                {
                    Columns.Clear();
                }

                Nodes.Clear();
                _dataProvider.DataConnector.BindDataSource(dataSource, this);
                OnDataBindingComplete(EventArgs.Empty);
            }
            EndUpdate();
        }

        #region ** private
        /// <summary>
        /// For a checked node, marks its parent Indeterminate and applies Checked down the subtree.
        /// For an unchecked node, it recurses into the children so checked nodes further down are
        /// handled the same way.
        /// </summary>
        private void ApplyAutoCheckChildNodes(C1TreeNode node)
        {
            if (node.Checked)
            {
                if (node.ParentCollection.Parent != null)
                {
                    node.ParentCollection.Parent.CheckState = CheckState.Indeterminate;
                }

                node.SetHierarchicalCheckState(CheckState.Checked);
            }
            else
            {
                foreach (C1TreeNode childNode in node.Nodes)
                {
                    ApplyAutoCheckChildNodes(childNode);
                }
            }
        }

        /// <summary>
        /// Searches iteratively with a stack of child collections: each collection is scanned in
        /// full before the most recently pushed child collection is taken. Example: roots A
        /// (children B, C) and D (child E) are visited A, D, E, B, C. Returns the first node whose
        /// GetValue equals value, or null.
        /// </summary>
        private C1TreeNode GetNodeByValue(object value, C1TreeNodeCollection nodes)
        {
            var cStack = new Stack<C1TreeNodeCollection>();
            var collection = nodes;
            do
            {
                foreach (var node in collection)
                {
                    if (node.GetValue().Equals(value))
                    {
                        return node;
                    }

                    if (node.HasChildren)
                    {
                        cStack.Push(node.Nodes);
                    }
                }

                if (cStack.Count > 0)
                {
                    collection = cStack.Pop();
                }
                else
                {
                    collection = null;
                }
            }
            while (collection != null);
            return null;
        }

        /// <summary>
        /// Splits on backslash and returns the entry for level. Example: "Orders\Details" gives
        /// "Details" for level 1 and an empty string for level 2; null or empty input gives an
        /// empty string.
        /// </summary>
        private string GetValueByLevel(string values, int level)
        {
            if (string.IsNullOrEmpty(values))
            {
                return string.Empty;
            }

            string[] value = values.Split(new[] { '\\' });
            if (value.Length <= level)
            {
                return string.Empty;
            }

            return value[level];
        }

        /// <summary>
        /// Appends every selected node in the tree in pre-order; it does not clear the list, so
        /// callers clear _selectedNodes first to avoid duplicates.
        /// </summary>
        private void ResetSelectedNodes()
        {
            foreach (C1TreeNode node in Nodes)
            {
                if (node.Selected)
                {
                    _selectedNodes.Add(node);
                }

                ResetSelectedNodes(node);
            }
        }

        private void ResetSelectedNodes(C1TreeNode parentNode)
        {
            foreach (C1TreeNode node in parentNode.Nodes)
            {
                if (node.Selected)
                {
                    _selectedNodes.Add(node);
                }

                ResetSelectedNodes(node);
            }
        }

        /// <summary>
        /// When the tree styles hold serialized values and no theme is being applied, they are
        /// merged into each column's styles; otherwise each column is reset to its defaults. Check
        /// box and expand button images are reloaded only when the style differs from the one the
        /// image service last loaded.
        /// </summary>
        private void UpdateStyles()
        {
            if (Styles.ShouldSerialize() && !_applyTheme)
            {
                foreach (C1TreeColumn column in Columns)
                {
                    column.Styles.Merge(Styles);
                }
            }
            else
            {
                foreach (C1TreeColumn column in Columns)
                {
                    column.ResetStyles();
                }
            }

            if (Styles.CheckBoxStyle != _imageWorkerService.CurrentCheckBoxStyle)
            {
                _imageWorkerService.LoadCheckBoxImages(Styles.CheckBoxStyle);
            }

            if (Styles.ExpandButtonStyle != _imageWorkerService.CurrentExpandButtonStyle)
            {
                _imageWorkerService.LoadExpandButtonImages(Styles.ExpandButtonStyle, _rightToLeft);
            }
        }

        /// <summary>
        /// Check box and expand button style changes only reload images, and border and line
        /// properties need no column update; every other property restyles the columns.
        /// StylesChanged is raised for all of them.
        /// </summary>
        private void Styles_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "CheckBoxStyle":
                    if (Styles.CheckBoxStyle != _imageWorkerService.CurrentCheckBoxStyle)
                    {
                        _imageWorkerService.LoadCheckBoxImages(Styles.CheckBoxStyle);
                    }
                    break;
                case "ExpandButtonStyle":
                    if (Styles.ExpandButtonStyle != _imageWorkerService.CurrentExpandButtonStyle)
                    {
                        _imageWorkerService.LoadExpandButtonImages(Styles.ExpandButtonStyle, _rightToLeft);
                    }
                    break;
                case "BorderStyle":
                case "Border":
                case "BorderColor":
                case "LinesWidth":
                case "LinesStyle":
                case "ShowLines":
                case "LinesColor":
                    break;
                default:
                    UpdateStyles();
                    break;
            }

            OnStylesChanged(e);
        }

        /// <summary>
        /// Runs if the owned list is disposed from elsewhere; clearing the field makes
        /// CheckImageList return null, and GetCurrentImageCheckBox then uses the service images.
        /// </summary>
        private void CheckImageList_Disposed(object sender, EventArgs e)
        {
            _checkImageList.RecreateHandle -= ImageList_RecreateHandle;
            _checkImageList.Disposed -= CheckImageList_Disposed;
            _checkImageList = null;
        }

        private void ButtonImageList_Disposed(object sender, EventArgs e)
        {
            _buttonImageList.RecreateHandle -= ImageList_RecreateHandle;
            _buttonImageList.Disposed -= ButtonImageList_Disposed;
            _buttonImageList = null;
        }

        /// <summary>
        /// Drops the external list once it is disposed and raises UpdateImages so nodes stop
        /// drawing from it.
        /// </summary>
        private void ImageList_Disposed(object sender, EventArgs e)
        {
            if (_imageList != null)
            {
                _imageList.Disposed -= ImageList_Disposed;
            }

            _imageList = null;
            OnTreeChanged(new C1TreeViewChangedEventArgs
            {
                Action = C1TreeViewChangedAction.UpdateImages
            });
        }

        /// <summary>
        /// Shared by the node, check box and button image lists: any handle rebuild refreshes node
        /// images, check boxes and the header of the first visible column, since it is not known
        /// which list changed.
        /// </summary>
        private void ImageList_RecreateHandle(object sender, EventArgs e)
        {
            OnTreeChanged(new C1TreeViewChangedEventArgs
            {
                Action = C1TreeViewChangedAction.UpdateImages
            });

            OnTreeChanged(new C1TreeViewChangedEventArgs
            {
                Action = C1TreeViewChangedAction.UpdateCheckBoxes
            });

            var column = Columns.FirstOrDefault(x => x.Visible);
            if (column != null)
            {
                OnTreeChanged(new C1TreeViewChangedEventArgs
                {
                    Action = C1TreeViewChangedAction.UpdateColumnHeader,
                    Column = column
                });
            }
        }
        
        /// <summary>
        /// A change of data source or member rebinds and then resyncs the expression editors. The
        /// non-short-circuit | makes both the source and the data member update run even when the
        /// first reports a change. Key field changes rebind but only the source is rechecked.
        /// Checked and disabled field changes need only a redraw.
        /// </summary>
        private void BindingInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DataSource":
                case "DataMember":
                    {
                        SetDataSource(BindingInfo.DataSource);
                        if (UpdateExpressionSource() | UpdateExpressionDataMember())
                        {
                            UpdateExpressions();
                        }
                    }

                    break;
                case "ParentKeyField":
                case "KeyField":
                    {
                        SetDataSource(BindingInfo.DataSource);
                        if (UpdateExpressionSource())
                        {
                            UpdateExpressions();
                        }
                    }

                    break;
                case "CheckedFieldName":
                    {
                        OnTreeChanged(new C1TreeViewChangedEventArgs
                        {
                            Action = C1TreeViewChangedAction.UpdateCheckBoxes
                        });
                    }

                    break;
                case "DisabledFieldName":
                    {
                        OnTreeChanged(new C1TreeViewChangedEventArgs
                        {
                            Action = C1TreeViewChangedAction.Invalidate
                        });
                    }

                    break;
            }
        }

        /// <summary>
        /// The header check box is drawn in the first visible column, so visibility changes refresh
        /// that header. A definite header check state is pushed to every node when
        /// AutoCheckChildNodes is on; Indeterminate is ignored, so the header's mixed state does
        /// not overwrite the nodes.
        /// </summary>
        private void HeaderCheckBox_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Visible":
                    {
                        var column = Columns.FirstOrDefault(x => x.Visible);
                        if (column != null)
                        {
                            OnTreeChanged(new C1TreeViewChangedEventArgs
                            {
                                Action = C1TreeViewChangedAction.UpdateColumnHeader,
                                Column = column
                            });
                        }
                    }

                    break;
                case "CheckState":
                    {
                        if (AutoCheckChildNodes && HeaderCheckBox.CheckState != CheckState.Indeterminate)
                        {
                            foreach (var node in Nodes)
                            {
                                node.CheckState = HeaderCheckBox.CheckState;
                                node.SetHierarchicalCheckState(HeaderCheckBox.CheckState);
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Unlike SetDataSource, this clears the nodes and raises DataBindingComplete even when the
        /// new connector is null, so losing the connector empties the tree.
        /// </summary>
        private void DataProvider_ConnectorChanged(object sender, EventArgs e)
        {
            BeginUpdate();
            Nodes.Clear();
            if (_dataProvider.DataConnector != null)
            {
                if (_dataProvider.DataConnector is BaseSelfReferencingDataConnector && BindingInfo.AutoGenerateColumns)
                {
                    Columns.Clear();
                }

                _dataProvider.DataConnector.BindDataSource(BindingInfo.DataSource, this);
            }
            OnDataBindingComplete(EventArgs.Empty);
            EndUpdate();
        }

        /// <summary>
        /// Like GetValueByLevel, but a level past the last entry reuses the last one. Example:
        /// "Active\Enabled" gives "Enabled" for level 5.
        /// </summary>
        internal static string GetValueByLevelOrPrev(string values, int level)
        {
            if (string.IsNullOrEmpty(values))
            {
                return string.Empty;
            }

            string[] value = values.Split(new[] { '\\' });
            if (value.Length <= level)
            {
                return value.Length == 0 ? string.Empty : value[value.Length - 1];
            }

            return value[level];
        }
        #endregion

        #region Binding Expression Support

        #region *** Expression Editor Counting
        /// <summary>
        /// One editor collection per node level, created through reflection from the expression
        /// editor assembly; null means that assembly was never loaded, which makes
        /// IsExpressionSupported false.
        /// </summary>
        [Obfuscation(Exclude = true)]
        internal List<object> ExpressionEditors
        {
            get;
            set;
        }

        /// <summary>
        /// Expressions are handled only after the editor assembly is loaded and either a data
        /// source exists or the designer is active.
        /// </summary>
        internal bool IsExpressionSupported
        {
            get { return ExpressionEditors != null && (BindingInfo.DataSource != null || IsDesignMode); }
        }
        #endregion

        #region Evaluations
        /// <summary>
        /// Recomputes every expression column for one node and, through the column overload, for
        /// its expanded descendants.
        /// </summary>
        internal void Evaluate(C1TreeNode node)
        {
            if (IsExpressionSupported)
            {
                foreach (var column in Columns)
                {
                    if (column.IsExpressionColumn)
                    {
                        Evaluate(node, column);
                    }
                }
            }
        }

        private void Evaluate(C1TreeColumn column)
        {
            if (IsExpressionSupported)
            {
                foreach (var node in Nodes)
                {
                    Evaluate(node, column);
                }
            }
        }

        /// <summary>
        /// Stores the computed value in the node's cell for the column. Children of an expanded
        /// node are evaluated recursively, while children of a collapsed node only have their
        /// computed data cleared.
        /// </summary>
        private void Evaluate(C1TreeNode node, C1TreeColumn column)
        {
            if (IsExpressionSupported)
            {
                object value = Evaluate(node, column.Name);
                node.SetValue(value, Columns.IndexOf(column));

                if (node.Expanded)
                {
                    foreach (var subnode in node.Nodes)
                    {
                        Evaluate(subnode, column);
                    }
                }
                else
                {
                    foreach (var subnode in node.Nodes)
                    {
                        subnode.ClearCalcData(column);
                    }
                }
            }
        }

        /// <summary>
        /// Binds the editor collection for the node's level to the node's data item through
        /// ItemContext, then calls its Evaluate(string) with the column name. Returns null when the
        /// collection has no ItemContext property.
        /// </summary>
        private object Evaluate(C1TreeNode node, string columnName)
        {
            if (IsExpressionSupported)
            {
                object editors = GetLevelEditors(node.Level);
                Type type = editors.GetType();
                PropertyInfo itemContextProperty = type.GetProperty("ItemContext");

                if (itemContextProperty != null)
                {
                    itemContextProperty.SetValue(editors, node.GetValue(), null);
                    return type.GetMethod("Evaluate", new Type[]  {typeof(string)}).Invoke(editors, new object[] { columnName });
                }
            }
            return null;
        }
        #endregion

        #region Other methods

        /// <summary>
        /// Levels deeper than the editor list reuse the last collection. Example: with two
        /// collections, level 5 gets index 1. Returns null when there are none.
        /// </summary>
        private object GetLevelEditors(int nodeLevel)
        {
            if (ExpressionEditors == null || ExpressionEditors.Count == 0)
            {
                return null;
            }

            int levelIndex = nodeLevel < ExpressionEditors.Count ? nodeLevel : ExpressionEditors.Count - 1;
            return ExpressionEditors[levelIndex];
        }

        /// <summary>
        /// Creates the empty editor list only if the assembly loads, which turns on expression
        /// support; later calls do nothing once the list exists.
        /// </summary>
        internal void CheckExpressionReference()
        {
            if (ExpressionEditors == null && new AssemblyLoader().LoadAssembly("C1.Win.ExpressionEditor.4"))
            {
                ExpressionEditors = new List<object>();
            }
        }

        /// <summary>
        /// Creates count new editor collections and gives each the current data source and the data
        /// member for its level, which is its index in the list. A count of zero or less does
        /// nothing; a failed creation is skipped.
        /// </summary>
        internal void AttachExpressionEditor(int count = 1)
        {
            if (count < 1)
            {
                return;
            }

            AssemblyLoader helper = new AssemblyLoader("C1.Win.ExpressionEditor.4");
            for (int i = 0; i < count; i++)
            {
                object expressionEditor = helper.CreateNamedInstance("C1.Win.ExpressionEditor.ExpressionEditorCollection", null);
                if (expressionEditor != null)
                {
                    if (ExpressionEditors == null)
                    {
                        ExpressionEditors = new List<object>();
                    }

                    ExpressionEditors.Add(expressionEditor);
                    UpdateExpressionSource(expressionEditor);
                    UpdateExpressionDataMember(ExpressionEditors.Count - 1);
                }
            }
        }

        /// <summary>
        /// Builds a collection for one level, set to the current data source and that level's data
        /// member, without adding it to ExpressionEditors.
        /// </summary>
        private object GetExpressionEditor(int lvl)
        {
            AssemblyLoader helper = new AssemblyLoader("C1.Win.ExpressionEditor.4");
            object result = helper.CreateNamedInstance("C1.Win.ExpressionEditor.ExpressionEditorCollection", null);

            Type type = result.GetType();
            PropertyInfo propertyInfo = type.GetProperty("DataSource");
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(result, BindingInfo.DataSource, null);
            }

            propertyInfo = type.GetProperty("DataMember");
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(result, GetDataMemberByLevel(lvl), null);
            }

            return result;
        }

        private bool IsValidColumnName(string name)
        {
            return name != null && name != "";
        }

        #endregion

        #region Update Expression

        /// <summary>
        /// Reapplies each expression column's expressions, for example after the data source
        /// changed.
        /// </summary>
        private void UpdateExpressions()
        {
            if (IsExpressionSupported)
            {
                foreach (var column in Columns)
                {
                    if (column.IsExpressionColumn)
                    {
                        UpdateExpression(column);
                    }
                }
            }
        }

        /// <summary>
        /// A rename to a null or empty name removes the old name's expressions instead. Otherwise
        /// the result comes from the first collection that exposes Rename.
        /// </summary>
        internal bool RenameExpressionEditor(string oldName, string newName)
        {
            if (IsExpressionSupported)
            {
                if (IsValidColumnName(newName))
                {
                    foreach (var editors in ExpressionEditors)
                    {
                        MethodInfo renameMethodInfo = editors.GetType().GetMethod("Rename");
                        if (renameMethodInfo != null)
                        {
                            return (bool)renameMethodInfo.Invoke(editors, new object[] { oldName, newName });
                        }
                    }
                } 
                else
                {
                    return RemoveExpressionEditor(oldName);
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the column's expression data on each root node, then removes the column's
        /// expressions from every collection.
        /// </summary>
        internal bool RemoveExpressionEditor(C1TreeColumn column)
        {
            if (IsExpressionSupported)
            {
                foreach (var node in Nodes)
                {
                    node.RemoveExpressionEditor(column);
                }

                return RemoveExpressionEditor(column.Name);
            }

            return false;
        }

        internal void ClearExpressionEditors()
        {
            if (IsExpressionSupported)
            {
                foreach (var editors in ExpressionEditors)
                {
                    ClearExpressionEditors(editors);
                }

                ExpressionEditors.Clear();
            }
        }

        private void ClearExpressionEditors(object editorsCollection)
        {
            MethodInfo removeMethodInfo = editorsCollection.GetType().GetMethod("Clear");
            if (removeMethodInfo != null)
            {
                removeMethodInfo.Invoke(editorsCollection, null);
            }
        }

        /// <summary>
        /// Calls Remove on every collection; the |= does not short-circuit, so all of them are
        /// visited and the result is true if any removed the name.
        /// </summary>
        private bool RemoveExpressionEditor(string name)
        {
            bool retval = false;
            if (IsExpressionSupported)
            {
                foreach (var editors in ExpressionEditors)
                {
                    MethodInfo removeMethodInfo = editors.GetType().GetMethod("Remove");
                    if (removeMethodInfo != null)
                    {
                        retval |= (bool)removeMethodInfo.Invoke(editors, new object[] { name });
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Loads the editor assembly on first use, then grows the editor list to one collection per
        /// expression. Example: three expressions and one collection attach two more; a negative
        /// difference attaches none. Collection i gets expression i, and extra collections get the
        /// last expression. An empty column name throws ExpressionException. Values are recomputed
        /// only if some collection took the update.
        /// </summary>
        internal void UpdateExpression(C1TreeColumn column)
        {
            if (ExpressionEditors == null)
            {
                CheckExpressionReference();
            }

            if (IsExpressionSupported)
            {
                if (IsValidColumnName(column.Name))
                {
                    bool isUpdate = false;
                    int i = 0;
                    string[] expressions = column.ExpressionInfo.Expressions;

                    AttachExpressionEditor(expressions.Length - ExpressionEditors.Count);

                    foreach (var editors in ExpressionEditors)
                    {
                        MethodInfo updateMethodInfo = editors.GetType().GetMethod("Update");
                        if (updateMethodInfo != null)
                        {
                            string expression = i < expressions.Length ? expressions[i] : expressions[expressions.Length - 1];
                            updateMethodInfo.Invoke(editors, new object[] { column.Name, expression });
                            isUpdate = true;
                        }
                        i++;
                    }
                    if (isUpdate)
                    {
                        Evaluate(column);
                    }
                }
                else
                {
                    throw new ExpressionException(Localization.Strings.Errors.InvalidExpressionColumnName);
                }
            }
        }

        /// <summary>
        /// The call is placed before || so every collection is updated even after one reported a
        /// change.
        /// </summary>
        internal bool UpdateExpressionSource()
        {
            bool isUpdate = false;

            if (IsExpressionSupported)
            {
                foreach (var editors in ExpressionEditors)
                {
                    isUpdate = UpdateExpressionSource(editors) || isUpdate;
                }
            }
            return isUpdate;
        }

        /// <summary>
        /// Compares by reference and sets the data source only when it differs, returning true only
        /// in that case.
        /// </summary>
        internal bool UpdateExpressionSource(object editors)
        {
            if (IsExpressionSupported)
            {
                PropertyInfo propertyInfo = editors.GetType().GetProperty("DataSource");
                if (propertyInfo != null)
                {
                    if (propertyInfo.GetValue(editors, null) != BindingInfo.DataSource)
                    {
                        propertyInfo.SetValue(editors, BindingInfo.DataSource, null);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The index is also the node level, so collection i gets the data member for level i.
        /// </summary>
        internal bool UpdateExpressionDataMember(int index)
        {
            if (IsExpressionSupported)
            {
                string dataMember = GetDataMemberByLevel(index);
                object editors = ExpressionEditors[index];

                PropertyInfo propertyInfo = editors.GetType().GetProperty("DataMember");
                if (propertyInfo != null)
                {
                    if ((string)propertyInfo.GetValue(editors, null) != dataMember)
                    {
                        propertyInfo.SetValue(editors, dataMember, null);
                        return true;
                    }
                }
            }
            return false;
        }

        internal bool UpdateExpressionDataMember()
        {
            bool isUpdate = false;
            if (IsExpressionSupported)
            {
                for (int i = 0; i < ExpressionEditors.Count; i++)
                {
                    isUpdate = UpdateExpressionDataMember(i) || isUpdate;
                }
            }
            return isUpdate;
        }

        #endregion

        #region Expression Editor Open

        /// <summary>
        /// With exactly one editable expression, the editor form for that level opens directly; a
        /// changed result is stored, reapplied and reported through the column's ExpressionChanged.
        /// Otherwise the reused ExpressionsForm opens for all levels and its expressions are copied
        /// back on OK. An empty column name throws ExpressionException.
        /// </summary>
        internal void OpenExpressionEditorForm(C1TreeColumn column)
        {
            if (IsExpressionSupported)
            {
                string columnName = column.Name;
                if (IsValidColumnName(columnName))
                {
                    Point location = new Point(Cursor.Position.X, Cursor.Position.Y);
                    ExpressionInfo expressionInfo = column.ExpressionInfo;

                    if (expressionInfo.EditableExpressionCount == 1)
                    {
                        int editableExpressionLevel = expressionInfo.FirstEditableExpressionLevel;
                        if (editableExpressionLevel >= 0)
                        {
                            object editors = GetLevelEditors(editableExpressionLevel);
                            MethodInfo methodInfo = editors.GetType().GetMethod("OpenExpressionEditorForm");
                            if (methodInfo != null)
                            {
                                string caption = string.Format(Localization.Strings.DesignStrings.EditExpression, columnName);
                                string expression = (string)methodInfo.Invoke(editors,
                                    new object[] { columnName, caption, false, location });

                                if (column.ExpressionInfo.Expressions[editableExpressionLevel] != expression)
                                {
                                    column.ExpressionInfo.Expressions[editableExpressionLevel] = expression;

                                    UpdateExpression(column);
                                    column.OnExpressionChanged(EventArgs.Empty);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (_expressionsDialog == null)
                        {
                            _expressionsDialog = new UI.ExpressionsForm(this, column.ExpressionInfo);
                        }
                        else
                        {
                            _expressionsDialog.ExpressionInfo = column.ExpressionInfo;
                        }

                        _expressionsDialog.OpenLocation = location;
                        if (_expressionsDialog.ShowDialog() == DialogResult.OK)
                        {
                            column.ExpressionInfo.Expressions = _expressionsDialog.Expressions;
                        }
                    }
                }
                else
                {
                    throw new ExpressionException(Localization.Strings.Errors.InvalidExpressionColumnName);
                }
            }
        }

        /// <summary>
        /// Opens the editor for one level and returns the chosen expression, or an empty string
        /// when unsupported. A new collection is created only when none exists, since
        /// GetLevelEditors clamps to the last one. At run time that new collection is kept with
        /// null padding: for level 2 and an empty list the result is null, null, then the
        /// collection.
        /// </summary>
        internal string OpenExpressionEditorForm(C1TreeColumn column, int level)
        {
            if (IsExpressionSupported)
            {
                string columnName = column == null ? "" : column.Name;
                if (IsValidColumnName(columnName) || IsDesignMode)
                {
                    bool isNew = false;
                    Point location = new Point(Cursor.Position.X, Cursor.Position.Y);
                    object editors = GetLevelEditors(level);
                    if (editors == null)
                    {
                        editors = GetExpressionEditor(level);
                        isNew = true;
                    }

                    MethodInfo methodInfo = editors.GetType().GetMethod("OpenExpressionEditorForm");
                    if (methodInfo != null)
                    {
                        string caption = string.Format(Localization.Strings.DesignStrings.EditExpression, columnName);
                        string expression = (string)methodInfo.Invoke(editors, new object[] { columnName, caption, false, location });

                        if (isNew && expression != null && !IsDesignMode)
                        {
                            for (int i = ExpressionEditors.Count; i < level; i++)
                            {
                                ExpressionEditors.Add(null);
                            }
                            ExpressionEditors.Add(editors);
                        }
                        return expression;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Opens the editor on a given expression text rather than a column's. The method is looked
        /// up with non-public flags too, and a collection created here is not stored.
        /// </summary>
        internal string OpenCustomExpressionEditorForm(string columnName, string expression, int level)
        {
            if (IsExpressionSupported)
            {
                Point location = new Point(Cursor.Position.X, Cursor.Position.Y);
                object editors = GetLevelEditors(level);
                if (editors == null)
                {
                    editors = GetExpressionEditor(level);
                }

                BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;

                MethodInfo methodInfo = editors.GetType().GetMethod("OpenCustomExpressionEditorForm", bindingFlags);
                if (methodInfo != null)
                {
                    string caption = string.Format(Localization.Strings.DesignStrings.EditExpression, columnName);
                    return (string)methodInfo.Invoke(editors, new object[] { expression, caption, false, location });
                }
            }
            return "";
        }

        #endregion

        #region Expression Editor Theme


        /// <summary>
        /// Passes the theme to every editor collection and to the expressions dialog, creating the
        /// dialog first so it is themed before it is ever shown.
        /// </summary>
        internal void ExpressionEditorThemeChanged(object theme)
        {
            if (IsExpressionSupported)
            {
                foreach (var editors in ExpressionEditors)
                {
                    MethodInfo method = editors.GetType().GetMethod("ThemeChanged");
                    if (method != null)
                    {
                        method.Invoke(editors, new object[] { theme });
                    }
                }

                if (_expressionsDialog == null)
                {
                    _expressionsDialog = new UI.ExpressionsForm(this);
                }

                _expressionsDialog.ThemeChanged(theme);
            }
        }
        #endregion

        #endregion

    }

}
