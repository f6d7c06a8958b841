// Written from the callers (TreeRow's ExpandButtonElement(node, row), TreePanel's virtual line settings, the
// model's TreeChanged): the pieces that join TreeModel to the drawing core TreePanel, which stand in no part.
// NodeTreePanel keeps one NodeRow for each shown node (the roots and the children of expanded nodes, depth first)
// and one GridColumn for each C1TreeColumn, below a header row of the column captions (TreePanel's row 0, which it
// does not indent), and builds them again whenever the model tells of a change.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;

namespace C1.Win.TreeView
{
    internal class NodeTreePanel : TreePanel
    {
        private readonly TreeModel _model;

        public NodeTreePanel(TreeModel model)
        {
            _model = model;
            Style = new C1.Framework.Style();
            AutoWidth = true;
            AutoHeight = true;
            _model.TreeChanged += (s, e) => Rebuild();
            _model.StylesChanged += (s, e) => Rebuild();
            Rebuild();
        }

        public TreeModel Model
        {
            get { return _model; }
        }

        /// <summary>Whether the header row of column captions is shown (C1TreeView.ShowColumnHeaders).</summary>
        public bool ShowColumnHeaders { get; set; } = true;

        /// <summary>The node that has the keyboard focus (C1TreeView.FocusCell); its row is drawn in the Hot state.</summary>
        public C1TreeNode FocusedNode { get; set; }

        public override Color LinesColor
        {
            get { return _model.Styles.LinesColor; }
        }

        public override bool IsShowLines
        {
            get { return _model.Styles.ShowLines; }
        }

        public override int LinesWidth
        {
            get { return _model.Styles.LinesWidth; }
        }

        public override DashStyle LinesStyle
        {
            get { return _model.Styles.LinesStyle; }
        }

        /// <summary>Makes the columns and the rows of the shown nodes again, and asks the host to repaint.</summary>
        public void Rebuild()
        {
            Columns.Clear();
            foreach (C1TreeColumn column in _model.Columns)
            {
                var gc = new GridColumn();
                gc.Visible = column.Visible;
                gc.Width = column.AutoWidth ? -1 : column.Width;
                gc.AutoWidth = column.AutoWidth;
                Columns.Add(gc);
            }
            Rows.Clear();
            if (ShowColumnHeaders)
            {
                Rows.Add(new HeaderRow(_model));
            }
            AddRows(_model.Nodes);
            // the frame round the tree (TreeViewStyles.Border, BorderColor)
            Style.Border = new Thickness(_model.Styles.Border);
            Style.BorderColor = _model.Styles.BorderColor;
            SetDirty(true);
            Invalidate();
        }

        private void AddRows(C1TreeNodeCollection nodes)
        {
            foreach (C1TreeNode node in nodes)
            {
                Rows.Add(new NodeRow(this, node));
                if (node.Expanded)
                {
                    AddRows(node.Nodes);
                }
            }
        }

                /// <summary>The nodes the rows show, top to bottom (the rows are made again on each change of the tree).</summary>
        public List<C1TreeNode> ShownNodes()
        {
            var list = new List<C1TreeNode>();
            foreach (var row in Rows)
            {
                var nodeRow = row as NodeRow;
                if (nodeRow != null)
                {
                    list.Add(nodeRow.Node);
                }
            }
            return list;
        }

        /// <summary>The node of the row under a point of the panel, or null.</summary>
        public C1TreeNode NodeAt(Point pt)
        {
            for (Element e = HitTest(pt); e != null; e = e.Parent)
            {
                var row = e as NodeRow;
                if (row != null)
                {
                    return row.Node;
                }
                var button = e as ExpandButtonElement;
                if (button != null)
                {
                    return button.Node;
                }
            }
            return null;
        }

        /// <summary>Whether the point falls on the check box of its row.</summary>
        public bool IsCheckBoxAt(Point pt)
        {
            return HitTest(pt) is CheckGlyph;
        }

        /// <summary>Whether the point falls on the header row.</summary>
        public bool IsHeaderAt(Point pt)
        {
            for (Element e = HitTest(pt); e != null; e = e.Parent)
            {
                if (e is HeaderRow)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>The header row: the column captions, and the header check box in the first visible column.</summary>
    internal class HeaderRow : TreeRow
    {
        public HeaderRow(TreeModel model)
        {
            Height = -1;
            bool first = true;
            foreach (C1TreeColumn column in model.Columns)
            {
                var style = new C1.Framework.Style
                {
                    BackColor = SystemColors.Control,
                    ForeColor = SystemColors.ControlText,
                    Padding = new Thickness(2),
                    VerticalAlignment = Alignment.Center
                };
                var text = new TextElement(style, column.HeaderText);
                if (first && column.Visible && model.HeaderCheckBox.Visible)
                {
                    var state = model.HeaderCheckBox.CheckState == CheckState.Checked ? CheckBoxState.CheckedNormal
                        : model.HeaderCheckBox.CheckState == CheckState.Indeterminate ? CheckBoxState.MixedNormal : CheckBoxState.UncheckedNormal;
                    var cell = new StackPanel(new C1.Framework.Style { BackColor = SystemColors.Control }, true);
                    cell.Children.Add(new CheckGlyph(model.GetCurrentImageCheckBox(state)));
                    cell.Children.Add(text);
                    Children.Add(cell);
                }
                else
                {
                    Children.Add(text);
                }
                first &= !column.Visible;
            }
        }
    }

    /// <summary>
    /// The row of one node: one cell a column (a copy of the column's CustomContentPresenter, else the value's
    /// text); the first column also shows the check box.
    /// </summary>
    internal class NodeRow : TreeRow
    {
        public NodeRow(NodeTreePanel panel, C1TreeNode node)
            : base(node)
        {
            Node = node;
            Height = -1;
            var model = panel.Model;
            var styles = node.HasInternalStyles ? node.GetNodeStyles() : model.Styles;
            bool hot = node == panel.FocusedNode;
            NodeSellaRex state = !node.Enabled ? styles.Disabled : node.Selected ? (hot ? styles.HotSelected : styles.Selected)
                : hot ? styles.Hot : styles.Default;
            for (int j = 0; j < model.Columns.Count; j++)
            {
                var cellStyles = node.GetNodeSellaRexs(j);
                NodeSellaRex cellState = cellStyles == null ? state
                    : !node.Enabled ? cellStyles.Disabled : node.Selected ? cellStyles.Selected : cellStyles.Default;
                var treeStyles = model.Styles;
                var style = new C1.Framework.Style
                {
                    BackColor = cellState.BackColor,
                    ForeColor = cellState.ForeColor,
                    Padding = treeStyles.Padding,
                    Margins = treeStyles.Margins,
                    Corners = new Corners(treeStyles.Corners),
                    VerticalAlignment = Alignment.Center
                };
                if (treeStyles.Font != null)
                {
                    style.Font = treeStyles.Font;
                }
                var presenter = model.Columns[j].CustomContentPresenter;
                if (presenter != null)
                {
                    // A copy shares its source's style, so each cell gets a style of its own before SetStyle.
                    var cellPresenter = (CustomContentPresenter)presenter.Clone();
                    cellPresenter.Style = presenter.Style.Clone();
                    cellPresenter.Node = node;
                    cellPresenter.SetValue(node.GetValue(j));
                    cellPresenter.SetStyle(cellStyles ?? styles);
                    Children.Add(cellPresenter);
                    continue;
                }
                var text = new TextElement(style, Convert.ToString(node.GetValue(j)));
                if (j == 0 && model.CheckBoxes)
                {
                    var cell = new StackPanel(new C1.Framework.Style { BackColor = cellState.BackColor }, true);
                    cell.Children.Add(new CheckGlyph(model.GetCurrentImageCheckBox(CheckStateOf(node))));
                    cell.Children.Add(text);
                    Children.Add(cell);
                }
                else
                {
                    Children.Add(text);
                }
            }
        }

        public C1TreeNode Node { get; private set; }

        public override int Level
        {
            get { return Node.Level; }
        }

        private static CheckBoxState CheckStateOf(C1TreeNode node)
        {
            bool enabled = node.Enabled;
            switch (node.CheckState)
            {
                case CheckState.Checked:
                    return enabled ? CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled;
                case CheckState.Indeterminate:
                    return enabled ? CheckBoxState.MixedNormal : CheckBoxState.MixedDisabled;
                default:
                    return enabled ? CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled;
            }
        }
    }

    /// <summary>The check box image of a row.</summary>
    internal class CheckGlyph : ImageElement
    {
        public CheckGlyph(Image image)
            : base(new C1.Framework.Style { Margins = new Thickness(TreePanel.CHECKBOX_MARGIN, 0, 0, 0), VerticalAlignment = Alignment.Center }, image)
        {
            HitTestable = true;
        }
    }

    /// <summary>
    /// The expand button of a node's row: checked when the node is expanded; clicking it expands or collapses the
    /// node. It shows the model's expand button image for its state.
    /// </summary>
    internal class ExpandButtonElement : CheckButtonElement
    {
        private readonly ImageElement _image;

        public ExpandButtonElement(C1TreeNode node, TreeRow row)
        {
            Node = node;
            Row = row;
            Style = new C1.Framework.Style { HorizontalAlignment = Alignment.Center, VerticalAlignment = Alignment.Center };
            _image = new ImageElement();
            Children.Add(_image);
            UpdateImage();
        }

        public C1TreeNode Node { get; private set; }

        public TreeRow Row { get; private set; }

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            if (Checked != Node.Expanded)
            {
                if (Checked)
                {
                    Node.Expand(false);
                }
                else
                {
                    Node.Collapse(false);
                }
            }
            UpdateImage();
        }

        private void UpdateImage()
        {
            var model = Node.TreeModel;
            if (model != null)
            {
                _image.Image = model.GetCurrentImageExpandButton(Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
            }
        }
    }
}
