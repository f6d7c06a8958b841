using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using C1.Win.TreeView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

internal class PropertyPickerElement : TextElement
{
    internal const string EmptyPlaceholder = "[...]";

    private PropertyItem _selectedItem;
    private readonly PropertyDropDown _dropDown = new PropertyDropDown();

    public PropertyPickerElement()
    {
        HitTestable = true;
        Text = EmptyPlaceholder;

        _dropDown.Closed += OnDropDownClosed;
    }

    private void OnDropDownClosed(object sender, ToolStripDropDownClosedEventArgs e)
    {
        // A change is reported only when the tree's selection differs from the item last set
        // through SetSelectedPath or SetDataSource, so closing without a new pick raises nothing.
        if (_dropDown.SelectedItem != _selectedItem)
        {
            OnSelectedItemChanged();
        }
    }

    public void SetDataSource(IEnumerable<PropertyItem> properties)
    {
        // Clears the cached item before rebinding so a stale item from the old source is never
        // reported as selected.
        _selectedItem = null;
        _dropDown.SetDataSource(properties);
    }

    public void SetSelectedPath(string path)
    {
        // The cached item keeps the lookup result for comparison on close; it is null when the
        // path is empty or no longer matches the tree.
        _selectedItem = _dropDown.FindItem(path);
        if (string.IsNullOrEmpty(path))
        {
            Text = EmptyPlaceholder;
        }
        else
        {
            Text = $"[{path}]";
        }
    }

    public PropertyItem SelectedItem
    {
        // The tree's current selection wins; the cached item is used only while nothing is
        // selected in the tree.
        get { return _dropDown.SelectedItem ?? _selectedItem; }
    }

    public void ApplyStyle(BaseDropDownListStyle ddls)
    {
        if (Style == null)
        {
            Style = new Style();
        }
        ddls.ApplyToStyle(Style);
        // Padding, alignment and border are set after ApplyToStyle so that these fixed values
        // override whatever the style supplied.
        Style.Padding = new Thickness(4, 4);
        Style.HorizontalAlignment = Alignment.Near;
        Style.VerticalAlignment = Alignment.Near;
        Style.Border = new Thickness(1);

        // hot
        if (Style.Hot == null)
        {
            Style.Hot = new Style();
        }
        ddls.Hot.ApplyToStyle(Style.Hot);
        Style.Hot.Padding = new Thickness(4, 4);
        Style.Hot.HorizontalAlignment = Alignment.Near;
        Style.Hot.VerticalAlignment = Alignment.Near;
        Style.Hot.Border = new Thickness(1);

        // Corners and margins are copied from the normal style so that the hot state keeps the
        // same outline and does not shift the label.
        Style.Hot.Corners = Style.Corners;
        Style.Hot.Margins = Style.Margins;

        _dropDown.ApplyStyle(ddls);
    }

    internal PropertyDropDown DropDown
    {
        get { return _dropDown; }
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        bool rightToLeft = RightToLeft;
        XView view = (XView)HostControl;
        Rectangle rc = view.GetBounds(this);
        // The drop-down opens directly below the element, so its top edge is moved to the
        // element's bottom.
        rc.Y += rc.Height;

        ToolStripDropDownDirection direction = rightToLeft
            ? ToolStripDropDownDirection.BelowLeft
            : ToolStripDropDownDirection.BelowRight;
        Point loc = rc.Location;
        // In right-to-left mode the list grows leftwards from the element's right edge, so the
        // anchor moves to that edge to keep both aligned.
        if (rightToLeft)
        {
            loc.X = rc.Right;
        }

        _dropDown.Show(view, loc, direction);
    }

    protected override void OnRightToLeftChanged()
    {
        base.OnRightToLeftChanged();
        _dropDown.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
    }

    public event EventHandler SelectionChanged;
    protected void OnSelectedItemChanged()
    {
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }
}

internal class PropertyDropDown : ToolStripDropDown
{
    private readonly PropertyTreeView _treeView;
    private bool _isInSelectionSync;
    private Corners _dropDownCorners = Corners.Empty;

    public PropertyDropDown()
    {
        AutoClose = true;
        AutoSize = true;
        Margin = new Padding(0);
        Padding = new Padding(2);

        _treeView = new PropertyTreeView
        {
            BindingInfo =
            {
                DataMember = "[NestedProperties]"
            }
        };
        var col = _treeView.Columns[0];
        col.DisplayFieldName = "DisplayName";
        _treeView.SelectionChanged += OnTreeViewSelectionChanged;
        var host = new ToolStripControlHost(_treeView)
        {
            Margin = Padding.Empty,
            Padding = Padding.Empty,
            AutoSize = false,
            AutoToolTip = false
        };
        Items.Clear();
        Items.Add(host);
    }

    private void OnTreeViewSelectionChanged(object sender, C1TreeViewEventArgs e)
    {
        // Only a user selection closes the list; selections made by FindItem are ignored while the
        // sync flag is set.
        if (!_isInSelectionSync && SelectedItem != null)
        {
            Close();
        }
    }

    public PropertyItem FindItem(string path)
    {
        // Any earlier selection is dropped first, so an unmatched path leaves nothing selected.
        _isInSelectionSync = true;
        foreach (var selected in _treeView.SelectedNodes.ToArray())
        {
            selected.Selected = false;
        }
        _isInSelectionSync = false;

        string[] segments = path?.Split('.');
        if (segments == null || segments.Length == 0)
        {
            return null;
        }

        var nodes = _treeView.Nodes;
        C1TreeNode node = null;
        for (int i = 0; i < segments.Length; i++)
        {
            // Assumes every node's value is a PropertyItem; any other value makes the cast yield
            // null and the lookup throws. Each segment is matched against the children of the last
            // node found, so "A.B" finds B under A.
            node = nodes.FirstOrDefault(x => (x.GetValue() as PropertyItem).Property.Name == segments[i]);
            // When a segment has no match, the search stays at the current level and the next
            // segment is tried there, so node ends up null whenever the last segment is missing.
            if (node != null)
            {
                nodes = node.Nodes;
            }
        }
        if (node != null)
        {
            // Selecting the node raises the tree's SelectionChanged; the flag keeps that handler
            // from closing the drop-down during a programmatic sync.
            _isInSelectionSync = true;
            node.Selected = true;
            // Walks up through the parent collections until the root is reached, expanding each
            // ancestor so the selected node is visible when the list opens.
            for (C1TreeNode p = node.ParentCollection.Parent; p != null; p = p.ParentCollection.Parent)
            {
                p.Expanded = true;
            }
            _isInSelectionSync = false;
            return node.GetValue() as PropertyItem;
        }

        return null;
    }

    public PropertyItem SelectedItem
    {
        get
        {
            if (_treeView.SelectedNodes.Length != 0)
            {
                return (PropertyItem)_treeView.SelectedNodes[0].GetValue();
            }
            return null;
        }
    }

    public void SetDataSource(IEnumerable<PropertyItem> properties)
    {
        _treeView.BindingInfo.DataSource = properties;
    }

    public void ApplyStyle(BaseDropDownListStyle ddls)
    {
        _dropDownCorners = ddls.DropDownCorners;
        DropShadowEnabled = ddls.DropDownShadow;

        _treeView.BackColor = ddls.Items.BackColor;

        BackColor = ddls.Items.BackColor;

        _treeView.Styles.BorderColor = ddls.DropDownBorderColor;
        _treeView.Styles.Border = 1;
        _treeView.Styles.ExpandButtonStyle = ExpandButtonStyle.TreeView;

        _treeView.Styles.LinesColor = ddls.Items.ForeColor;
        // The tree takes a single corner value, and the left-top corner of the item style is used
        // for it.
        _treeView.Styles.Corners = ddls.Items.Corners.LeftTop;

        _treeView.Styles.Margins = ddls.Items.Margins;
        _treeView.Styles.Padding = ddls.Items.Padding;
        _treeView.Styles.Default.BackColor = ddls.Items.BackColor;
        _treeView.Styles.Default.ForeColor = ddls.Items.ForeColor;
        _treeView.Styles.Hot.BackColor = ddls.Items.Hot.BackColor;
        _treeView.Styles.Hot.ForeColor = ddls.Items.Hot.ForeColor;

        // The selected, hot-selected and unfocused-selected states all use the hot colours, so a
        // chosen node looks the same whether or not the tree has focus.
        _treeView.Styles.Selected.BackColor = ddls.Items.Hot.BackColor;
        _treeView.Styles.Selected.ForeColor = ddls.Items.Hot.ForeColor;
        _treeView.Styles.HotSelected.BackColor = ddls.Items.Hot.BackColor;
        _treeView.Styles.HotSelected.ForeColor = ddls.Items.Hot.ForeColor;
        _treeView.Styles.UnfocusedSelected.BackColor = ddls.Items.Hot.BackColor;
        _treeView.Styles.UnfocusedSelected.ForeColor = ddls.Items.Hot.ForeColor;

        _treeView.Styles.Font = ddls.Font;
    }

    // 透け対策
    protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
    {
        // Any region from an earlier opening is released first; the clip must match the current
        // size and corner setting.
        Region?.Dispose();
        Region = null;

        var corners = _dropDownCorners;
        if (!corners.IsEmpty)
        {
            // An empty client rectangle cannot give a clip path, so in that case the drop-down
            // opens without a region.
            if (!ClientRectangle.IsEmpty)
            {
                using (var path = DrawUtil.CreatePath(corners, false, ClientRectangle))
                {
                    // The region clips the window to the rounded outline so nothing shows through
                    // outside the corners.
                    Region = new Region(path);
                }
            }
        }

        base.OnOpening(e);
    }

    protected override void OnOpened(EventArgs e)
    {
        base.OnOpened(e);
        // Focus moves to the tree so the keyboard works at once and OnGotFocus can put the focus
        // on the selected node.
        _treeView.Focus();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // Clears whatever the base drew, then paints the border over the whole surface.
        e.Graphics.Clear(BackColor);

        int border = _treeView.Styles.Border;
        var corners = _dropDownCorners;
        if (corners.IsEmpty)
        {
            using (var pen = new Pen(_treeView.Styles.BorderColor, border))
            {
                // A pen is centred on its line, so half the border width is subtracted on each
                // side to keep the stroke inside the window. With border 1, border / 2 is 0 and
                // the rectangle is Width - 1 by Height - 1.
                e.Graphics.DrawRectangle(pen, border / 2, border / 2, Width - border, Height - border);
            }
        }
        else
        {
            using (var brush = new SolidBrush(_treeView.Styles.BorderColor))
            using (var path = DrawUtil.CreateBorderPath(corners, false, ClientRectangle, border))
            {
                e.Graphics.FillPath(brush, path);
            }
        }
    }

    private class PropertyTreeView : C1TreeView
    {
        public PropertyTreeView() : base("c1v01w5bCq8W3wqMkwrbCrsOBJ8OOWMO6w7U=")
        {
            SelectionMode = C1TreeViewSelectionMode.List;
            ShowColumnHeaders = false;
            RightClickSelect = false;
            SelectionModifier = SelectionModifier.OneOrMoreWithCtrlKey;
            BorderStyle = BorderStyle.None;
            Width = 150;
            // Focus and selection are kept apart so that moving with the arrow keys does not
            // select a node, which would close the drop-down.
            IsFocusSynchronizedWithSelection = false;
            MoveDownByEnter = false;
            // the tree view raises DataBindingComplete and has no method to override for it
            DataBindingComplete += (sender, e) => OnDataBindingComplete(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Enter selects the focused node, and that selection closes the drop-down. It is
            // marked handled so it does not move down a row.
            if (e.KeyData == Keys.Return)
            {
                var node = GetFocusedNode();
                if (node != null)
                {
                    node.Selected = true;
                }
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // When no node has focus yet, focus goes to the current selection so the arrow keys
            // start there.
            if (GetFocusedNode() == null)
            {
                var node = SelectedNodes.FirstOrDefault();
                if (node != null)
                {
                    FocusCell(node, 0);
                }
            }
        }

        private void OnDataBindingComplete(EventArgs e)
        {

            // Lines are shown only when at least one top-level node has children. A flat list is
            // drawn without lines.
            Styles.ShowLines = true;
            foreach (var node in Nodes)
            {
                if (node.HasChildren)
                {
                    return;
                }
            }
            Styles.ShowLines = false;
        }
    }
}
