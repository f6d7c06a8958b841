/*
 * A text element showing a bracketed property path, which opens a ToolStripDropDown holding a
 * C1TreeView of PropertyItems. SetItems binds the tree, and SetSelectedItem selects the node for a
 * dotted path and records it. A user selection in the tree closes the popup. On close,
 * SelectedItemChanged fires if the tree's selection differs from the recorded item. The
 * _internalSelection flag keeps selection changes made by code from closing the popup.
 */
using C1.Win.DataFilter.Styles;
using C1.Win.TreeView;
using C1.Win.TreeView.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace C1.Win.DataFilter.View
{
    class DropDownTreeListElement : C1.Framework.TextElement
    {
        /// <summary>
        /// Text shown while no property is set.
        /// </summary>
        internal const string EMPTY_PROPERTY = "[...]";
        /// <summary>
        /// The item from the last SetSelectedItem. It is compared against the tree's selection on
        /// close, and it is the fallback when the tree has nothing selected.
        /// </summary>
        private PropertyItem _lastSelectedItem;

        internal DropDownTreeList DropDown { get; }

        public DropDownTreeListElement()
        {
            HitTestable = true;
            Text = EMPTY_PROPERTY;

            DropDown = new DropDownTreeList();
            DropDown.Closed += DropDownList_Closed;
        }

        /// <summary>
        /// The comparison is by reference, so picking the already recorded item raises nothing.
        /// </summary>
        private void DropDownList_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (DropDown.SelectedItem != _lastSelectedItem)
            {
                OnSelectedItemChanged();
            }
        }

        /// <summary>
        /// Rebinding clears the recorded item, so the next close with any node selected raises
        /// SelectedItemChanged.
        /// </summary>
        public void SetItems(IEnumerable<PropertyItem> items)
        {
            _lastSelectedItem = null;
            DropDown.SetItems(items);
        }

        /// <summary>
        /// Text comes from the given string even if no node matched. For example, "Customer.Name"
        /// shows "[Customer.Name]", while null or empty shows "[...]".
        /// </summary>
        public void SetSelectedItem(string propertyName)
        {
            _lastSelectedItem = DropDown.SelectItem(propertyName);
            if (string.IsNullOrEmpty(propertyName))
            {
                Text = EMPTY_PROPERTY;
            }
            else
            {
                Text = "[" + propertyName + "]";
            }
        }

        public PropertyItem SelectedItem
        {
            get
            {
                var item = DropDown.SelectedItem;
                return item ?? _lastSelectedItem;
            }
        }

        /// <summary>
        /// Creates the normal and hot styles if they are missing, then forces padding 4, near
        /// alignment and a 1-pixel border after the theme values.
        /// </summary>
        public void ApplyStyle(BaseDropDownListStyle style)
        {
            if (Style == null)
            {
                Style = new C1.Framework.Style();
            }
            style.ApplyToStyle(Style);
            Style.Padding = new C1.Framework.Thickness(4, 4);
            Style.HorizontalAlignment = C1.Framework.Alignment.Near;
            Style.VerticalAlignment = C1.Framework.Alignment.Near;
            Style.Border = new C1.Framework.Thickness(1);

            if (Style.Hot == null)
            {
                Style.Hot = new C1.Framework.Style();
            }
            style.Hot.ApplyToStyle(Style.Hot);
            Style.Hot.Padding = new C1.Framework.Thickness(4, 4);
            Style.Hot.HorizontalAlignment = C1.Framework.Alignment.Near;
            Style.Hot.VerticalAlignment = C1.Framework.Alignment.Near;
            Style.Hot.Border = new C1.Framework.Thickness(1);

            DropDown.ApplyStyle(style);
        }

        /// <summary>
        /// Opens beneath the element on every mouse up, anchored at the left edge, or at the right
        /// edge in right-to-left layout.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var rtl = RightToLeft;
            var xview = (C1.Framework.XView)HostControl;
            var r = xview.GetBounds(this);
            r.Y += r.Height;
            var dir = rtl ?
                        System.Windows.Forms.ToolStripDropDownDirection.BelowLeft :
                        System.Windows.Forms.ToolStripDropDownDirection.BelowRight;

            var point = r.Location;
            if (rtl)
            {
                point.X = r.Right;
            }
            DropDown.Show(xview, point, dir);
        }

        protected override void OnRightToLeftChanged()
        {
            base.OnRightToLeftChanged();
            DropDown.RightToLeft = RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
        }

        public event EventHandler SelectedItemChanged;
        protected void OnSelectedItemChanged()
        {
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    class DropDownTreeList : ToolStripDropDown
    {
        private readonly C1.Win.TreeView.C1TreeView _tree;
        /// <summary>
        /// Set while code changes the selection, so Tree_SelectionChanged ignores those changes.
        /// </summary>
        private bool _internalSelection;

        /// <summary>
        /// The first column shows DisplayName, and child levels come through the DataMember
        /// "[NestedProperties]".
        /// </summary>
        public DropDownTreeList()
        {
            AutoClose = true;
            AutoSize = true;
            Margin = Padding.Empty;
            Padding = Padding.Empty;

            _tree = new InternalTree();
            _tree.BindingInfo.DataMember = "[NestedProperties]";
            _tree.Columns[0].DisplayFieldName = nameof(PropertyItem.DisplayName);
            _tree.SelectionChanged += Tree_SelectionChanged;
            var host = new System.Windows.Forms.ToolStripControlHost(_tree)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false,
                AutoToolTip = false
            };

            Items.Clear();
            Items.Add(host);
        }

        /// <summary>
        /// Only a user-driven change that leaves a node selected closes the popup, so a deselection
        /// keeps it open.
        /// </summary>
        private void Tree_SelectionChanged(object sender, C1TreeViewEventArgs e)
        {
            if(!_internalSelection)
            {
                if(SelectedItem != null)
                {
                    Close();
                }
            }
        }

        public PropertyItem SelectItem(string property)
        {
            // Any earlier selection is dropped first, so an unmatched path leaves nothing selected.
            _internalSelection = true;
            foreach (var selected in _tree.SelectedNodes.ToArray())
            {
                selected.Selected = false;
            }
            _internalSelection = false;

            // The path is split at dots and resolved level by level by Property.Name. For example,
            // "Order.Customer.Name" finds Order among the roots, Customer under it, then Name.
            // Every node's value must be a PropertyItem for the lookup to work.
            var names = property?.Split('.');
            if (names == null || names.Length == 0)
            {
                return null;
            }

            var nodes = _tree.Nodes;
            C1TreeNode node = null;
            for (int i = 0; i < names.Length; i++)
            {
                node = nodes.FirstOrDefault(x =>
                    (x.GetValue() as PropertyItem).Property.Name == names[i]);
                if (node != null)
                {
                    nodes = node.Nodes;
                }
            }

            // The match is selected with the flag set, so the popup stays open. Every ancestor is
            // expanded so the node is visible, and the returned item becomes the caller's record.
            if (node != null)
            {
                _internalSelection = true;
                node.Selected = true;
                for (var parent = node.ParentCollection.Parent; parent != null; parent = parent.ParentCollection.Parent)
                {
                    parent.Expanded = true;
                }
                _internalSelection = false;
                return node.GetValue() as PropertyItem;
            }

            return null;
        }

        /// <summary>
        /// Only the first selected node counts; the tree is single-select.
        /// </summary>
        public PropertyItem SelectedItem
        {
            get
            {
                if (_tree.SelectedNodes.Length > 0)
                {
                    return (PropertyItem)_tree.SelectedNodes[0].GetValue();
                }

                return null;
            }
        }

        /// <summary>
        /// Replacing the data source rebinds the tree, which fires OnDataBindingComplete in the
        /// inner tree.
        /// </summary>
        public void SetItems(IEnumerable<PropertyItem> items)
        {
            _tree.BindingInfo.DataSource = items;
        }

        /// <summary>
        /// Selected, HotSelected and UnfocusedSelected all share the hot colours, so a selected row
        /// looks like a hovered one whether or not the tree has focus.
        /// </summary>
        public void ApplyStyle(BaseDropDownListStyle style)
        {
            _tree.BackColor = style.Items.BackColor;
            _tree.Styles.BorderColor = style.DropDownBorderColor;
            _tree.Styles.Border = 1;
            _tree.Styles.ExpandButtonStyle = C1.Win.TreeView.ExpandButtonStyle.Windows10;
            _tree.Styles.LinesColor = style.Items.ForeColor;
            _tree.Styles.Default.BackColor = style.Items.BackColor;
            _tree.Styles.Default.ForeColor = style.Items.ForeColor;
            // Hot Style
            _tree.Styles.Hot.BackColor = style.Items.Hot.BackColor;
            _tree.Styles.Hot.ForeColor = style.Items.Hot.ForeColor;
            _tree.Styles.Selected.BackColor = style.Items.Hot.BackColor;
            _tree.Styles.Selected.ForeColor = style.Items.Hot.ForeColor;
            _tree.Styles.HotSelected.BackColor = style.Items.Hot.BackColor;
            _tree.Styles.HotSelected.ForeColor = style.Items.Hot.ForeColor;
            _tree.Styles.UnfocusedSelected.BackColor = style.Items.Hot.BackColor;
            _tree.Styles.UnfocusedSelected.ForeColor = style.Items.Hot.ForeColor;
            _tree.Styles.Font = style.Font;
        }

        /// <summary>
        /// Focus moves to the tree as soon as the popup opens, so keys work without a click.
        /// </summary>
        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            _tree.Focus();
        }

        /// <summary>
        /// A single-select tree with no column headers and a fixed width of 150. Right click does
        /// not select, and Enter does not move down.
        /// </summary>
        class InternalTree : C1.Win.TreeView.C1TreeView
        {
            public InternalTree() : base("YOUR-LICENSE-KEY")
            {
                SelectionMode = C1TreeViewSelectionMode.SingleSelect;
                ShowColumnHeaders = false;
                RightClickSelect = false;
                SelectionModifier = SelectionModifier.Extended;

                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                Width = 150;
                IsFocusSynchronizedWithSelection = false;
                MoveDownByEnter = false;
            }

            /// <summary>
            /// Enter selects the focused node. Because that selection is not internal, it closes
            /// the popup through Tree_SelectionChanged. The key is marked handled before the base
            /// call.
            /// </summary>
            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (e.KeyData == Keys.Enter)
                {
                    var node = GetFocusedNode();
                    if(node != null)
                    {
                        node.Selected = true;
                    }
                    e.Handled = true;
                }
                base.OnKeyDown(e);
            }

            /// <summary>
            /// When focus arrives with no focused node, the first selected node is focused in
            /// column 0, so arrow keys start from the current selection.
            /// </summary>
            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                // Focus prev selected node
                if(GetFocusedNode() == null)
                {
                    var node = SelectedNodes.FirstOrDefault();
                    if (node != null)
                    {
                        FocusCell(node, 0);
                    }
                }
            }

            /// <summary>
            /// Only root nodes are checked. Lines stay on as soon as one root has children and are
            /// turned off when none do.
            /// </summary>
            protected override void OnDataBindingComplete(EventArgs e)
            {
                base.OnDataBindingComplete(e);
                // Show Lines((+) button) if has child
                Styles.ShowLines = true;
                foreach (C1TreeNode node in Nodes)
                {
                    if(node.HasChildren)
                    {
                        return;
                    }
                }
                Styles.ShowLines = false;
            }
        }
    }
}
