// Written from its callers: the preview's outline view, which stands in no part. Callers:
// C1PrintPreviewControl.generated.cs (its navigation panel's second tab: Dock, LineColor = Empty, Location, Name,
// PreviewPane, Size, TabIndex), 378's FenleVelToolsIntegrator.cs (PreviewPane, Parent, BorderStyle, EmptyOutline),
// 418's OutlineViewAppearanceForm and OutlineViewBehaviorForm (ExpandTree, FollowPreviewPage, the
// ShouldSerialize/Reset pairs of ForeColor, BackColor, LineColor, ItemHeight and Indent; their resets give the
// defaults) and 106's src/Design OutlineViewGlyph. A TreeView over the outline of the pane's document (155's
// C1PrintDocument.Outlines): a node leads the pane where its link target points, and with FollowPreviewPage the node
// of the pane's current page is selected.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.FenleVel;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// Shows the outline of the document of the attached <see cref="FenleVelPane"/>; clicking an entry shows its place.
    /// </summary>
    [ToolboxItem(true)]
    [Designer("C1.Win.FenleVel.Design.FenleVelOutlineViewDesigner, C1.Win.TalleRen.4.Design")]
    public class FenleVelOutlineView : TreeView
    {
        private FenleVelPane _pane;
        private PreviewPages _pages;
        private bool _expandTree;
        private bool _followPreviewPage;
        private bool _foreColorSet;
        private bool _backColorSet;
        private Color _lineColor = Color.Empty;
        private readonly Color _defaultLineColor;
        private bool _itemHeightSet;
        private readonly int _defaultIndent;
        private int _syncing;
        private int _outlineCount = -1;
        private readonly ImageList _icons = new ImageList();

        public FenleVelOutlineView()
        {
            _defaultLineColor = base.LineColor;
            _defaultIndent = base.Indent;
            HideSelection = true;
            _icons.ColorDepth = ColorDepth.Depth32Bit;
        }

        /// <summary>The pane whose document's outline is shown.</summary>
        [DefaultValue(null)]
        public FenleVelPane PreviewPane
        {
            get { return _pane; }
            set
            {
                if (_pane == value)
                    return;
                if (_pane != null)
                    _pane.PropertyChanged -= _pane_PropertyChanged;
                if (_pages != null)
                    _pages.PagesChanged -= _pages_PagesChanged;
                _pane = value;
                _pages = _pane != null ? _pane.Pages : null;
                if (_pane != null)
                    _pane.PropertyChanged += _pane_PropertyChanged;
                if (_pages != null)
                    _pages.PagesChanged += _pages_PagesChanged;
                RebuildNodes();
            }
        }

        /// <summary>Whether the document has no outline (no nodes are shown).</summary>
        [Browsable(false)]
        public bool EmptyOutline
        {
            get { return Nodes.Count == 0; }
        }

        /// <summary>Whether every node is shown expanded.</summary>
        [DefaultValue(false)]
        public bool ExpandTree
        {
            get { return _expandTree; }
            set
            {
                _expandTree = value;
                if (value)
                    ExpandAll();
                else
                    CollapseAll();
            }
        }

        /// <summary>Whether the node of the pane's current page is selected as the pane moves.</summary>
        [DefaultValue(false)]
        public bool FollowPreviewPage
        {
            get { return _followPreviewPage; }
            set
            {
                _followPreviewPage = value;
                if (value)
                    _selectPanePage();
            }
        }

        #region appearance that the designer writes only when set
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                _foreColorSet = !value.IsEmpty;
            }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                _backColorSet = !value.IsEmpty;
            }
        }

        public bool ShouldSerializeForeColor()
        {
            return _foreColorSet;
        }

        public bool ShouldSerializeBackColor()
        {
            return _backColorSet;
        }

        // Control's resets may clear the colour without its setter (Mono's do)
        public override void ResetForeColor()
        {
            ForeColor = Color.Empty;
        }

        public override void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>The colour of the lines between nodes; Empty gives the tree's own.</summary>
        public new Color LineColor
        {
            get { return _lineColor.IsEmpty ? base.LineColor : _lineColor; }
            set
            {
                _lineColor = value;
                base.LineColor = value.IsEmpty ? _defaultLineColor : value;
            }
        }

        public bool ShouldSerializeLineColor()
        {
            return !_lineColor.IsEmpty;
        }

        public void ResetLineColor()
        {
            LineColor = Color.Empty;
        }

        /// <summary>The height of a node; unless set, it follows the font.</summary>
        public new int ItemHeight
        {
            get { return base.ItemHeight; }
            set
            {
                base.ItemHeight = value;
                _itemHeightSet = true;
            }
        }

        public bool ShouldSerializeItemHeight()
        {
            return _itemHeightSet;
        }

        public void ResetItemHeight()
        {
            _itemHeightSet = false;
            base.ItemHeight = FontHeight + 3;
        }

        public bool ShouldSerializeIndent()
        {
            return base.Indent != _defaultIndent;
        }

        public void ResetIndent()
        {
            base.Indent = _defaultIndent;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (!_itemHeightSet)
                base.ItemHeight = FontHeight + 3;
        }
        #endregion

        /// <summary>Makes the nodes again from the outline of the pane's document.</summary>
        internal void RebuildNodes()
        {
            _syncing++;
            try
            {
                BeginUpdate();
                Nodes.Clear();
                _icons.Images.Clear();
                ImageList = null;
                OutlineNodeCollection outlines = _outlines();
                _outlineCount = outlines != null ? outlines.Count : -1;
                if (outlines != null)
                    _addNodes(Nodes, outlines);
                if (_icons.Images.Count > 0)
                    ImageList = _icons;
                if (_expandTree)
                    ExpandAll();
                _selectPanePage();
            }
            finally
            {
                EndUpdate();
                _syncing--;
            }
        }

        private OutlineNodeCollection _outlines()
        {
            C1PrintDocument doc = _pane != null ? _pane.Document as C1PrintDocument : null;
            return doc != null ? doc.Outlines : null;
        }

        private void _addNodes(TreeNodeCollection into, OutlineNodeCollection outlines)
        {
            foreach (OutlineNode node in outlines)
            {
                TreeNode treeNode = new TreeNode(node.Caption);
                treeNode.Tag = node;
                if (node.Icon != null)
                {
                    _icons.Images.Add(node.Icon);
                    treeNode.ImageIndex = treeNode.SelectedImageIndex = _icons.Images.Count - 1;
                }
                into.Add(treeNode);
                if (node.HasChildren)
                    _addNodes(treeNode.Nodes, node.Children);
            }
        }

        /// <summary>The index of the page an outline entry leads to, -1 when it leads to no page of the document.</summary>
        internal int PageIndexOf(OutlineNode node)
        {
            C1LinkTarget target = node != null ? node.LinkTarget : null;
            C1LinkTargetDocumentLocation location = target as C1LinkTargetDocumentLocation;
            if (location != null && location.DocumentLocation != null)
                return location.DocumentLocation.PageIndex;
            C1LinkTargetPage page = target as C1LinkTargetPage;
            if (page != null && page.PageJumpType == PageJumpTypeEnum.Specific)
                return page.PageNo - 1;
            C1LinkTargetAnchor anchor = target as C1LinkTargetAnchor;
            C1PrintDocument doc = _pane != null ? _pane.Document as C1PrintDocument : null;
            if (anchor != null && doc != null)
            {
                C1AnchorInfo info = doc.FindAnchor(anchor.AnchorName);
                if (info != null)
                    return info.PageIndex;
            }
            return -1;
        }

        /// <summary>Leads the pane where the node's entry points.</summary>
        private void _jump(TreeNode treeNode)
        {
            OutlineNode node = treeNode != null ? treeNode.Tag as OutlineNode : null;
            if (_pane == null || node == null || node.LinkTarget == null)
                return;
            _syncing++;
            try
            {
                _pane.DoLinkJump(node.LinkTarget, null);
            }
            finally
            {
                _syncing--;
            }
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button == MouseButtons.Left)
                _jump(e.Node);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            // a click jumps on NodeMouseClick; the keyboard's moves jump here
            if (_syncing == 0 && e.Action == TreeViewAction.ByKeyboard)
                _jump(e.Node);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter && SelectedNode != null)
            {
                _jump(SelectedNode);
                e.Handled = true;
            }
        }

        /// <summary>With FollowPreviewPage: selects the last node, in the outline's order, whose page is at or before
        /// the pane's current page.</summary>
        private void _selectPanePage()
        {
            if (!_followPreviewPage || _pane == null || Nodes.Count == 0)
                return;
            TreeNode found = _lastNodeUpTo(Nodes, _pane.StartPageIdx, null);
            if (found == null || found == SelectedNode)
                return;
            _syncing++;
            try
            {
                SelectedNode = found;
            }
            finally
            {
                _syncing--;
            }
        }

        private TreeNode _lastNodeUpTo(TreeNodeCollection nodes, int pageIdx, TreeNode found)
        {
            foreach (TreeNode treeNode in nodes)
            {
                int p = PageIndexOf(treeNode.Tag as OutlineNode);
                if (p >= 0 && p <= pageIdx)
                    found = treeNode;
                found = _lastNodeUpTo(treeNode.Nodes, pageIdx, found);
            }
            return found;
        }

        private void _pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Document")
                RebuildNodes();
            else if (e.PropertyName == "StartPageIdx" && _syncing == 0)
                _selectPanePage();
        }

        private void _pages_PagesChanged(object sender, PagesChangeEventArgs e)
        {
            // the document made its outline while generating: a reset, or pages appended that brought new entries
            if (e.PagesChangeType != PagesChangeTypeEnum.PageAppended)
                RebuildNodes();
            else
            {
                OutlineNodeCollection outlines = _outlines();
                if ((outlines != null ? outlines.Count : -1) != _outlineCount)
                    RebuildNodes();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreviewPane = null;
                _icons.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
