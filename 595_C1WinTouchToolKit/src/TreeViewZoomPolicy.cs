/*
 * Zooms a TreeView's node fonts, item height and indent. ZoomFont walks the tree recursively,
 * scales every node that sets its own NodeFont, and then lets the base scale the tree's Font.
 * ZoomBounds scales ItemHeight only when it has been set explicitly. It keeps the unrounded result
 * for each tree, so later zooms start from that value rather than from the even value the control
 * receives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    public class TreeViewZoomPolicy : ControlZoomPolicy
    {
        /// <summary>
        /// The last zoomed item height for each tree, before even rounding. An entry is made on
        /// first use and removed when the tree is disposed.
        /// </summary>
        private Dictionary<TreeView, int> _alreadyItemHeight = new Dictionary<TreeView, int>();

        public override Type TargetType
        {
            get
            {
                return typeof(TreeView);
            }
        }

        public override void ZoomFont(Control control, ZoomFontInfo infos)
        {
            TreeView view = control as TreeView;
            if (view.Nodes == null)
                return;

            UpdateNodesFont(view, infos);
            base.ZoomFont(control, infos);
        }

        public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
        {
            TreeView view = control as TreeView;

            PropertyDescriptor dd = TypeDescriptor.GetProperties(typeof(TreeView))["ItemHeight"];
            // ShouldSerializeValue is true only when ItemHeight differs from its default, so a
            // tree on its default item height is not changed here.
            if (dd.ShouldSerializeValue(control))
            {
                int oldHeight = GetItemHeight(view);
                SetItemHeight(view, infos.Zoom(oldHeight));
            }

            view.Indent = infos.Zoom(view.Indent);

            base.ZoomBounds(control, infos);
        }

        void SetItemHeight(TreeView view, int height)
        {
            _alreadyItemHeight[view] = height;
            // Odd heights are rounded up to the next even number. For 17, 17 / 2.0 = 8.5 rounds
            // away from zero to 9, so ItemHeight becomes 18 while 17 stays recorded.
            view.ItemHeight = (height % 2 == 0)
                ? height
                : 2 * (int)Math.Round(height / 2.0, MidpointRounding.AwayFromZero);
        }

        int GetItemHeight(TreeView view)
        {
            int height;

            if (_alreadyItemHeight.TryGetValue(view, out height))
            {
                return height;
            }
            else
            {
                _alreadyItemHeight.Add(view, view.ItemHeight);
                view.Disposed += OnTreeViewDisposed;
                return view.ItemHeight;
            }            
        }

        void OnTreeViewDisposed(object sender, EventArgs e)
        {
            _alreadyItemHeight.Remove(sender as TreeView);
            (sender as TreeView).Disposed -= OnTreeViewDisposed;
        }

        void UpdateNodesFont(TreeView treeView,ZoomFontInfo model)
        {
            treeView.SuspendLayout();
            foreach (TreeNode node in treeView.Nodes)
            {
                // Top-level nodes with their own font are zoomed without the Text reset that
                // CalculateNodeFont applies to child nodes. Nodes with a null NodeFont use the
                // tree's Font.
                if (node.NodeFont != null) 
                    node.NodeFont = model.Zoom(node.NodeFont);

                CalculateNodeFont(node, model);
            }
            treeView.ResumeLayout(true); 
        }

        void CalculateNodeFont(TreeNode node, ZoomFontInfo model)
        {
            if (node.Nodes != null)
                foreach (TreeNode child in node.Nodes)
                {
                    if (child.NodeFont != null)
                    {
                        child.NodeFont = model.Zoom(child.NodeFont);
                        var s = child.Text;
                        child.Text = string.Empty;
                        child.Text = s;
                    }
                    CalculateNodeFont(child, model);
                }
        }
    }
}
