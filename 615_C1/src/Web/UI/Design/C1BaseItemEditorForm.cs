// Written from its callers (the multipage, tooltip and tab control editor forms of this folder): the item editor
// dialog's base, a tree of the control's items, a property grid for the selected item, a preview page, and the
// commands (add, insert, delete, rename, move, cut, copy, paste, load and save XML) that each derived form enables in
// SyncUI and carries out in its CreateNodeInfo, Insert, Delete, Copy and Paste overrides.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// Base of the item editor dialogs: the left side shows the control as a tree of items, the right side the
    /// selected item's properties and a preview of the control.
    /// </summary>
    public class C1BaseItemEditorForm : Form
    {
        protected const string NEW_LINE = "\r\n";

        private readonly object _control;
        private List<C1ItemInfo> _itemsInfo;
        private bool _loaded;

        private TreeView _treeView;
        private PropertyGrid _propertyGrid;
        private TabControl _mainTabControl;
        private TabPage _propertiesPage;
        private TabPage _previewPage;
        private C1WebBrowser _previewer;
        private ImageList _imageList;
        private ToolStrip _toolStrip;
        private ToolStripButton _addButton, _insertButton, _deleteButton, _renameButton,
            _moveUpButton, _moveDownButton, _loadXmlButton, _saveXmlButton, _cutButton, _copyButton, _pasteButton;
        private Button _okButton, _cancelButton;

        private bool _allowAdd, _allowInsert, _allowDelete, _allowRename, _allowMoveUp, _allowMoveDown, _allowSaveXML;

        /// <summary>
        /// True while an item editor opens a dialog of its own modally: the client handler editor then adds the new
        /// handler to the page without switching the document to its source view (read by C1ClientHandlerUITypeEditor).
        /// </summary>
        internal static bool isInModalMode;

        public C1BaseItemEditorForm(object control)
        {
            _control = control;
            InitializeBaseComponent();
            _itemsInfo = FillAvailableControlItems() ?? new List<C1ItemInfo>();
            foreach (C1ItemInfo info in _itemsInfo)
            {
                _imageList.Images.Add(info.NodeImage ?? new Bitmap(16, 16));
            }
        }

        #region layout

        private void InitializeBaseComponent()
        {
            SuspendLayout();
            _imageList = new ImageList();

            _addButton = NewButton("Add", Properties.Resources.AddItemIco, delegate { AddItem(false); });
            _insertButton = NewButton("Insert", Properties.Resources.InsertItemIco, delegate { AddItem(true); });
            _deleteButton = NewButton("Delete", Properties.Resources.DeleteIco, delegate { DeleteSelected(); });
            _renameButton = NewButton("Rename", Properties.Resources.RenameIco, delegate { RenameSelected(); });
            _moveUpButton = NewButton("MoveUp", Properties.Resources.ArrowUpIco, delegate { MoveSelected(-1); });
            _moveDownButton = NewButton("MoveDown", Properties.Resources.ArrowDownIco, delegate { MoveSelected(1); });
            _loadXmlButton = NewButton("LoadXML", Properties.Resources.XmlLoadIco, delegate { LoadXml(); });
            _saveXmlButton = NewButton("SaveXML", Properties.Resources.XmlSaveIco, delegate { SaveXml(); });
            _cutButton = NewButton("Cut", Properties.Resources.CutIco, delegate { CutSelected(); });
            _copyButton = NewButton("Copy", Properties.Resources.CopyIco, delegate { CopySelected(); });
            _pasteButton = NewButton("Paste", Properties.Resources.PasteIco, delegate { PasteToSelected(); });
            _toolStrip = new ToolStrip(new ToolStripItem[] { _addButton, _insertButton, _deleteButton, _renameButton,
                _moveUpButton, _moveDownButton, new ToolStripSeparator(), _cutButton, _copyButton, _pasteButton,
                new ToolStripSeparator(), _loadXmlButton, _saveXmlButton });
            _toolStrip.Name = "toolStrip";

            _treeView = new TreeView();
            _treeView.Name = "treeView";
            _treeView.Dock = DockStyle.Fill;
            _treeView.HideSelection = false;
            _treeView.LabelEdit = true;
            _treeView.ImageList = _imageList;
            _treeView.AfterSelect += delegate { SyncSelection(); };
            _treeView.BeforeLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) { e.CancelEdit = !_allowRename; };
            _treeView.AfterLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) { OnTreeViewAfterLabelEdit(e, _treeView.SelectedNode); };

            _propertyGrid = new PropertyGrid();
            _propertyGrid.Name = "propertyGrid";
            _propertyGrid.Dock = DockStyle.Fill;
            _propertyGrid.PropertyValueChanged += delegate(object s, PropertyValueChangedEventArgs e)
            {
                if (_treeView.SelectedNode != null)
                    OnPropertyGridPropertyValueChanged(e.ChangedItem, _treeView.SelectedNode);
            };

            _propertiesPage = new TabPage("Properties");
            _propertiesPage.Controls.Add(_propertyGrid);
            _previewPage = new TabPage("Preview");
            _mainTabControl = new TabControl();
            _mainTabControl.Name = "mainTabControl";
            _mainTabControl.Dock = DockStyle.Fill;
            _mainTabControl.TabPages.Add(_propertiesPage);
            _mainTabControl.TabPages.Add(_previewPage);
            _mainTabControl.SelectedIndexChanged += delegate { ShowPreview(); };

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(_treeView);
            split.Panel1.Controls.Add(_toolStrip);
            split.Panel2.Controls.Add(_mainTabControl);

            _okButton = new Button();
            _okButton.Name = "okButton";
            _okButton.Text = "OK";
            _okButton.DialogResult = DialogResult.OK;
            _cancelButton = new Button();
            _cancelButton.Name = "cancelButton";
            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 34;
            buttons.Controls.Add(_cancelButton);
            buttons.Controls.Add(_okButton);

            Controls.Add(split);
            Controls.Add(buttons);
            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ResumeLayout(false);
        }

        private ToolStripButton NewButton(string name, Image image, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(name, image, click, name);
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            return button;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            EnsureLoaded();
        }

        private void EnsureLoaded()
        {
            if (_loaded)
                return;
            _loaded = true;
            LoadControl(_treeView);
            SyncSelection();
        }

        #endregion

        #region what derived forms use

        /// <summary>The item types this editor knows, as filled by <see cref="FillAvailableControlItems"/>.</summary>
        protected List<C1ItemInfo> ItemsInfo
        {
            get { return _itemsInfo; }
        }

        /// <summary>The tab control of the right side: the properties page and the preview page.</summary>
        protected TabControl MainTabControl
        {
            get { return _mainTabControl; }
        }

        protected bool AllowAdd { get { return _allowAdd; } set { _allowAdd = value; } }
        protected bool AllowInsert { get { return _allowInsert; } set { _allowInsert = value; } }
        protected bool AllowDelete { get { return _allowDelete; } set { _allowDelete = value; } }
        protected bool AllowRename { get { return _allowRename; } set { _allowRename = value; } }
        protected bool AllowMoveUp { get { return _allowMoveUp; } set { _allowMoveUp = value; } }
        protected bool AllowMoveDown { get { return _allowMoveDown; } set { _allowMoveDown = value; } }
        protected bool AllowSaveXML { get { return _allowSaveXML; } set { _allowSaveXML = value; } }
        // Set by the derived forms; this editor has no change-type, clipboard or outdent commands.
        protected bool AllowChangeType { get; set; }
        protected bool AllowCopy { get; set; }
        protected bool AllowPaste { get; set; }
        protected bool AllowCut { get; set; }
        protected bool AllowMoveLeft { get; set; }
        protected bool AllowMoveRight { get; set; }

        /// <summary>Fills the tree with the control and its items.</summary>
        protected virtual void LoadControl(TreeView mainTreeView)
        {
        }

        /// <summary>Describes every item type the tree can hold.</summary>
        protected virtual List<C1ItemInfo> FillAvailableControlItems()
        {
            return new List<C1ItemInfo>();
        }

        /// <summary>Creates the element of a new item of the given type, named after its siblings.</summary>
        protected virtual C1NodeInfo CreateNodeInfo(C1ItemInfo itemInfo, TreeNodeCollection nodesList)
        {
            return null;
        }

        /// <summary>Puts an item into the destination element's collection at the index.</summary>
        protected virtual void Insert(object item, object destinationItem, int destinationIndex)
        {
        }

        /// <summary>Removes an item from the control.</summary>
        protected virtual void Delete(object item)
        {
        }

        /// <summary>Keeps a copy of the item (of the kind itemInfo) for a later Paste; sets ClipboardData.</summary>
        protected virtual void Copy(object item, C1ItemInfo itemInfo)
        {
        }

        /// <summary>Adds the copied item under the destination node.</summary>
        protected virtual void Paste(TreeNode destinationNode)
        {
        }

        /// <summary>True once an item has been copied: Paste has something to add.</summary>
        protected bool ClipboardData { get; set; }

        protected virtual void SaveToXML(string fileName)
        {
        }

        protected virtual void LoadFromXML(string fileName)
        {
        }

        protected virtual void OnPropertyGridPropertyValueChanged(GridItem changedGridItem, TreeNode selectedNode)
        {
        }

        protected virtual void OnTreeViewAfterLabelEdit(NodeLabelEditEventArgs e, TreeNode selectedNode)
        {
        }

        /// <summary>Applies the Allow... flags that the derived form set for the selected item to the commands.</summary>
        protected virtual void SyncUI(C1ItemInfo itemInfo, C1ItemInfo parentItemInfo, C1ItemInfo previousItemInfo)
        {
            _addButton.Enabled = _allowAdd && itemInfo != null && itemInfo.EnableChildItems;
            _insertButton.Enabled = _allowInsert;
            _deleteButton.Enabled = _allowDelete;
            _renameButton.Enabled = _allowRename;
            _moveUpButton.Enabled = _allowMoveUp;
            _moveDownButton.Enabled = _allowMoveDown;
            _saveXmlButton.Enabled = _allowSaveXML;
            _loadXmlButton.Enabled = _allowSaveXML;
        }

        /// <summary>Shows the control's design-time markup in the preview page.</summary>
        internal virtual void ShowPreviewHtml(C1WebBrowser previewer)
        {
            System.Web.UI.Control control = _control as System.Web.UI.Control;
            if (control == null)
                return;
            StringWriter sw = new StringWriter();
            System.Web.UI.HtmlTextWriter writer = new System.Web.UI.HtmlTextWriter(sw);
            control.RenderControl(writer);
            previewer.DocumentWrite(sw.ToString(), control);
        }

        /// <summary>Returns defaultText followed by the first number from 1 on that no node of the list shows.</summary>
        protected virtual string GetNextItemTextId(string defaultText, TreeNodeCollection nodesList)
        {
            for (int i = 1; ; i++)
            {
                string text = defaultText + i.ToString();
                bool used = false;
                foreach (TreeNode node in nodesList)
                {
                    if (node.Text == text)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                    return text;
            }
        }

        protected void SetNodeAttributes(TreeNode node, C1NodeInfo nodeInfo)
        {
            SetNodeAttributes(node, nodeInfo.NodeText, nodeInfo);
        }

        protected void SetNodeAttributes(TreeNode node, string nodeText, object nodeInfoObject)
        {
            C1NodeInfo nodeInfo = (C1NodeInfo)nodeInfoObject;
            node.Text = nodeText;
            node.Tag = nodeInfo;
            int index = nodeInfo.ItemInfo == null ? -1 : _itemsInfo.IndexOf(nodeInfo.ItemInfo);
            if (index >= 0)
            {
                node.ImageIndex = index;
                node.SelectedImageIndex = index;
            }
        }

        protected void RefreshPropertyGrid()
        {
            _propertyGrid.Refresh();
        }

        #endregion

        #region commands

        private static C1ItemInfo InfoOf(TreeNode node)
        {
            return node == null ? null : ((C1NodeInfo)node.Tag).ItemInfo;
        }

        private void SyncSelection()
        {
            TreeNode node = _treeView.SelectedNode;
            _propertyGrid.SelectedObject = node == null ? null : ((C1NodeInfo)node.Tag).Element;
            if (node != null)
                SyncUI(InfoOf(node), InfoOf(node.Parent), InfoOf(node.PrevNode));
        }

        private C1ItemInfo DefaultItemInfo()
        {
            foreach (C1ItemInfo info in _itemsInfo)
            {
                if (info.Visible && info.Default)
                    return info;
            }
            return null;
        }

        // Add puts the new item last under the selected node; insert puts it before the selected node.
        private void AddItem(bool insert)
        {
            TreeNode selected = _treeView.SelectedNode;
            if (selected == null || !(insert ? _allowInsert : _allowAdd))
                return;
            TreeNode parent = insert ? selected.Parent : selected;
            if (parent == null)
                return;
            C1ItemInfo info = DefaultItemInfo();
            if (info == null)
                return;
            C1NodeInfo nodeInfo = CreateNodeInfo(info, parent.Nodes);
            if (nodeInfo == null)
                return;
            int index = insert ? selected.Index : parent.Nodes.Count;
            TreeNode node = new TreeNode();
            SetNodeAttributes(node, nodeInfo);
            Insert(nodeInfo.Element, ((C1NodeInfo)parent.Tag).Element, index);
            parent.Nodes.Insert(index, node);
            parent.Expand();
            _treeView.SelectedNode = node;
        }

        private void DeleteSelected()
        {
            TreeNode selected = _treeView.SelectedNode;
            if (selected == null || selected.Parent == null || !_allowDelete)
                return;
            Delete(((C1NodeInfo)selected.Tag).Element);
            TreeNode parent = selected.Parent;
            selected.Remove();
            _treeView.SelectedNode = parent;
            SyncSelection();
        }

        private void RenameSelected()
        {
            if (_treeView.SelectedNode != null && _allowRename)
                _treeView.SelectedNode.BeginEdit();
        }

        private void MoveSelected(int step)
        {
            TreeNode selected = _treeView.SelectedNode;
            if (selected == null || selected.Parent == null || !(step < 0 ? _allowMoveUp : _allowMoveDown))
                return;
            TreeNode parent = selected.Parent;
            int index = selected.Index + step;
            if (index < 0 || index >= parent.Nodes.Count)
                return;
            object element = ((C1NodeInfo)selected.Tag).Element;
            Delete(element);
            Insert(element, ((C1NodeInfo)parent.Tag).Element, index);
            selected.Remove();
            parent.Nodes.Insert(index, selected);
            _treeView.SelectedNode = selected;
        }

        // Cut copies the selected item and then deletes it; paste adds the copy under the selected node.
        private void CopySelected()
        {
            TreeNode selected = _treeView.SelectedNode;
            if (selected == null || selected.Parent == null || !AllowCopy)
                return;
            Copy(((C1NodeInfo)selected.Tag).Element, InfoOf(selected));
        }

        private void CutSelected()
        {
            TreeNode selected = _treeView.SelectedNode;
            if (selected == null || selected.Parent == null || !AllowCut)
                return;
            object element = ((C1NodeInfo)selected.Tag).Element;
            Copy(element, InfoOf(selected));
            Delete(element);
            TreeNode parent = selected.Parent;
            selected.Remove();
            _treeView.SelectedNode = parent;
            SyncSelection();
        }

        private void PasteToSelected()
        {
            TreeNode selected = _treeView.SelectedNode;
            if (selected == null || !AllowPaste || !ClipboardData)
                return;
            Paste(selected);
            SyncSelection();
        }

        private void LoadXml()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                LoadFromXML(dlg.FileName);
            }
            LoadControl(_treeView);
            SyncSelection();
        }

        private void SaveXml()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    SaveToXML(dlg.FileName);
            }
        }

        // The browser is made only when the preview page is first shown.
        private void ShowPreview()
        {
            if (_mainTabControl.SelectedTab != _previewPage)
                return;
            if (_previewer == null)
            {
                _previewer = new C1WebBrowser();
                _previewer.Dock = DockStyle.Fill;
                _previewPage.Controls.Add(_previewer);
            }
            ShowPreviewHtml(_previewer);
        }

        #endregion
    }
}
